/*
 * Lets the user record six key codes and keeps them in a settings file beside the executable. Each
 * of the six read-only WinForms text boxes shows the numeric code of the last key released while
 * it has focus. On load the boxes are placed into the XAML hosts textBox1 to textBox6, and an
 * existing file is parsed as six integer lines into them. On closing, the six texts are written
 * back one per line unless skipSave was set. skipSave is the only state shared between loading and
 * closing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace KeySetting
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// ReadOnly keeps typed characters out, so the text changes only through the KeyUp handler;
        /// "0" is what gets saved for a box that is neither loaded nor pressed.
        /// </summary>
        private TextBox winTextBox1 = new TextBox() { Text = "0", ReadOnly = true, ImeMode = ImeMode.Off };
        private TextBox winTextBox2 = new TextBox() { Text = "0", ReadOnly = true, ImeMode = ImeMode.Off };
        private TextBox winTextBox3 = new TextBox() { Text = "0", ReadOnly = true, ImeMode = ImeMode.Off };
        private TextBox winTextBox4 = new TextBox() { Text = "0", ReadOnly = true, ImeMode = ImeMode.Off };
        private TextBox winTextBox5 = new TextBox() { Text = "0", ReadOnly = true, ImeMode = ImeMode.Off };
        private TextBox winTextBox6 = new TextBox() { Text = "0", ReadOnly = true, ImeMode = ImeMode.Off };

        /// <summary>
        /// 読み込み失敗で初期化せずに終了する時は保存しない
        /// </summary>
        private bool skipSave = false;

        public MainWindow()
        {
            InitializeComponent();

            //イベントハンドラの登録
            winTextBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            // All six boxes share one handler, which uses sender to know which box to update;
            // releasing A, for example, stores 65, the value of Keys.A.
            winTextBox2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            winTextBox3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            winTextBox4.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            winTextBox5.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            winTextBox6.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
        }

        /// <summary>
        /// 保存ファイル名
        /// </summary>
        public string FileName
        {
            // The file is found from the entry assembly's folder, so the working directory does
            // not change where settings are read or written.
            get { return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\key.setting"; }
        }

        /// <summary>
        /// テキストボックスにキー番号を書き込む。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox1_KeyUp(Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            ((TextBox)sender).Text = ((int)e.KeyCode).ToString();
        }

        /// <summary>
        /// 最小化ボタンをクリックした時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
            textBlock1.Focus();
        }

        /// <summary>
        /// 閉じる（ばつボタン）をクリックした時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ウィンドウがロードされた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //テキストボックスの追加
            this.textBox1.Child = this.winTextBox1;
            this.textBox2.Child = this.winTextBox2;
            this.textBox3.Child = this.winTextBox3;
            this.textBox4.Child = this.winTextBox4;
            this.textBox5.Child = this.winTextBox5;
            this.textBox6.Child = this.winTextBox6;

            //設定ファイルがあれば、ロードする。
            if (File.Exists(FileName))
            {
                // Without a file, every box keeps its initial "0".
                StreamReader fp = new StreamReader(FileName);

                try
                {
                    // A missing line makes ReadLine return null and a non-numeric line fails to
                    // parse; both throw into the catch below, leaving earlier boxes loaded and
                    // later ones at "0".
                    this.winTextBox1.Text = int.Parse(fp.ReadLine()).ToString();
                    this.winTextBox2.Text = int.Parse(fp.ReadLine()).ToString();
                    this.winTextBox3.Text = int.Parse(fp.ReadLine()).ToString();
                    this.winTextBox4.Text = int.Parse(fp.ReadLine()).ToString();
                    this.winTextBox5.Text = int.Parse(fp.ReadLine()).ToString();
                    this.winTextBox6.Text = int.Parse(fp.ReadLine()).ToString();
                }
                catch (Exception)
                {
                    // Answering No closes the window with skipSave set, so the unreadable file is
                    // not overwritten; answering Yes keeps whatever loaded so far, and those
                    // values are saved on close.
                    if (System.Windows.MessageBox.Show("ファイルの読み込みに失敗しました。設定を初期化しますか?", "失敗", MessageBoxButton.YesNo) ==MessageBoxResult.No)
                    {
                        fp.Close();
                        this.skipSave = true;
                        this.Close();
                        return;
                    }
                }
                finally
                {
                    fp.Close();
                }
            }
        }

        /// <summary>
        /// ウィンドウが閉じる時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Set only when the user declined to reset after a failed read.
            if (this.skipSave)
            {
                return;
            }

            StreamWriter fp = null;

            try
            {
                // Opened inside the try, so a folder that cannot be written shows the error too.
                fp = new StreamWriter(FileName);
                // Writing in the same order and one value per line gives the six-line format that
                // Window_Loaded parses back.
                fp.WriteLine(this.winTextBox1.Text);
                fp.WriteLine(this.winTextBox2.Text);
                fp.WriteLine(this.winTextBox3.Text);
                fp.WriteLine(this.winTextBox4.Text);
                fp.WriteLine(this.winTextBox5.Text);
                fp.WriteLine(this.winTextBox6.Text);
            }
            catch (Exception)
            {
                // e.Cancel is never set here, so the window still closes after this message.
                System.Windows.MessageBox.Show("ファイルの書き込みに失敗しました。");
            }
            finally
            {
                // fp stays null when the StreamWriter constructor threw, so there is nothing to
                // close.
                if (fp != null) fp.Close();
            }
        }
    }
}
