/*
 * Gates startup behind a key check: run hashes the key with repeated MD5 and compares the result
 * with two fixed hex digests. The constructor loads a key saved in key.txt beside the executable
 * into a disabled text box, and Activation_Shown checks that key automatically when the dialog
 * appears. If the saved key is rejected, or there is no file, the user types or pastes a key. A
 * key accepted through OK is written to key.txt and the dialog closes with DialogResult.OK. Cancel
 * closes it with DialogResult.Cancel.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace renvoto
{
    public partial class ActivationDialog : Form
    {
        public ActivationDialog()
        {
            InitializeComponent();

            String path = Application.StartupPath + @"\key.txt";
            if (File.Exists( path)) {
                String txt = File.ReadAllText(path);
                // Keeps only the first line: everything from the first carriage return onward is
                // cut, so a trailing CRLF or extra lines never reach the hash.
                if (txt.Contains('\r')) txt = txt.Remove(txt.IndexOf('\r'));
                textBox1.Text = txt;
                // The disabled box is the flag Activation_Shown reads to know that a saved key
                // should be checked automatically.
                textBox1.Enabled = false;
                button1.Enabled = false;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (run(textBox1.Text))
            {
                String path = Application.StartupPath + @"\key.txt";
                // Saves the accepted key so the next launch can pass without typing; any existing
                // file is overwritten.
                File.WriteAllText(path, textBox1.Text);
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("認証に失敗しました");
                textBox1.SelectAll();
                textBox1.Focus();
            }
        }

        /// <summary>
        /// ダイアログが見えるようになったときに呼び出されます
        /// </summary>
        private void Activation_Shown(object sender, EventArgs e)
        {
            
            // A disabled box means the constructor found and loaded key.txt.
            if (!textBox1.Enabled)
            {
                if (run(textBox1.Text))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // The saved key was rejected, so input falls back to manual entry.
                    textBox1.Enabled = true;
                    button1.Enabled = true;
                    textBox1.SelectAll();
                }
            }
            textBox1.Focus();
        }


        #region 認証に関する処理
        /// <summary>
        /// 認証を実行します。
        /// このメソッド、なんか処理重くしてあるので。逆解析するの大変かもしれませんよ:)
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>認証に成功したらtrue</returns>
        private Boolean run(String key)
        {
            // An empty key is refused before any hashing.
            if (key == "") return false;
            if (encrypt(key) == "8c9b1e8805cd00f904997e86ad521fb0") return true;
            if (encrypt(key) == "5efd981799bd526ad297fd348025fbac") return true;
            return false;
        }

        /// <summary>
        /// 便利マルチハッシュ
        /// </summary>
        private String encrypt(String value)
        {
            byte[] bs = System.Text.Encoding.UTF8.GetBytes(value);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Hashes ten times in a row: only the first round sees the UTF-8 text, and each later
            // round hashes the previous 16-byte digest.
            for (int k = 0; k < 10; k++)
            {
                bs = md5.ComputeHash(bs);
            }
            StringBuilder buf = new StringBuilder();
            foreach (byte b in bs)
            {
                // Two lowercase hex digits per byte give a 32-character string in the same form as
                // the literals in run.
                buf.Append(b.ToString("x2"));
            }
            return buf.ToString();
        }

        #endregion

        private void button2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Clipboard text replaces the whole box. Without text the box is left unchanged, but
            // it is still focused and selected.
            if (Clipboard.ContainsText())
            {
                textBox1.Text = Clipboard.GetText();
            }
            textBox1.Focus();
            textBox1.SelectAll();
        }
    }
}
