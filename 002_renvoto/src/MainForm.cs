/*
 * The game window: it turns key events into a bit mask and runs one game frame per Tick call. Each
 * Tick updates the current stage unless a widget or effect is modal, then updates widgets and
 * effects and advances the key state. Unless the frame is skipped, it draws the stage and widgets
 * onto an off-screen canvas that Effects.Draw receives together with the window graphics. Effect
 * sounds are queued from any caller and played by one shared background worker. Lock and UnLock
 * pause the loop, and Kill closes the form at the end of the next Tick that runs fully.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;

namespace renvoto
{
    partial class MainForm : Form
    {
        /// <summary>
        /// Set by the constructor. The static Kill and PlaySound, and callers using
        /// MainForm.form.ResetKey(), reach the running form through it.
        /// </summary>
        public static MainForm form = null;

        /// <summary>
        /// Size of the off-screen canvas, and the size resetWindowSize gives the picture box.
        /// </summary>
        const int SCREEN_WIDTH = 640;
        const int SCREEN_HEIGHT = 480;

        // キーコード群
        Keys KEY_UP, KEY_DN;
        Keys KEY_R, KEY_L;
        Keys KEY_Z, KEY_X;

        /// <summary>
        /// keyStatus is what the stage and widgets see each Tick; keyStatusBack tracks the keys
        /// held now. KeyDown updates both, KeyUp only keyStatusBack, and Tick copies keyStatusBack
        /// over once after a KeyUp. A tap between two ticks is therefore still seen for one tick.
        /// Example: Z down makes both 16, Z up leaves keyStatus 16, the next Tick updates with 16
        /// and then sets keyStatus to 0.
        /// </summary>
        int keyStatus = 0;
        int keyStatusBack = 0;
        bool keyFrameSent = false;

        /// <summary>
        /// A single lock slot; Tick does nothing while it is non-null. Lock ignores null and
        /// replaces any holder, and UnLock clears it only when given the same object.
        /// </summary>
        object lockedObject = null;
        /// <summary>
        /// Set by Kill. The form closes only at the end of a Tick that gets past the early returns
        /// for no stage and for a lock.
        /// </summary>
        bool killed = false;

        /// <summary>
        /// The bits of the key status that KeyDown and KeyUp keep and that the stage, its objects
        /// and the widgets test.
        /// </summary>
        public enum KEYBOARD {

            Up = 1,
            Right = 2,
            Left = 4,
            Down = 8,
            Z = 16,
            X = 32
        }

        // -------------------------
        // 描画関係
        // -------------------------
        Graphics gw, gc;

        Bitmap canvas;
        public OpenFileDialog openFileDialog1;

        private System.Windows.Forms.PictureBox pictureBox1;

        public MainForm()
        {
            InitializeComponent();
            form = this;
        }

        /// <summary>
        /// キーを読み取る。
        /// 失敗したら, デフォルト値を使用する。
        /// </summary>
        void LoadKey()
        {
            // Expects six integer Keys values, one per line, in the order up, down, left, right,
            // Z, X. Any parse failure, including a missing line, resets all six to the defaults,
            // so a partly read file never leaves a mix.
            string keyfile = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\key.setting";
            if (File.Exists(keyfile))
            {
                var sr = new StreamReader(keyfile);

                try
                {
                    KEY_UP = (Keys)int.Parse(sr.ReadLine());
                    KEY_DN = (Keys)int.Parse(sr.ReadLine());
                    KEY_L = (Keys)int.Parse(sr.ReadLine());
                    KEY_R = (Keys)int.Parse(sr.ReadLine());
                    KEY_Z = (Keys)int.Parse(sr.ReadLine());
                    KEY_X = (Keys)int.Parse(sr.ReadLine());
                }
                catch (Exception q)
                {
                    Debug.WriteLine("ERROR: キー設定を読み込めませんでした err: " + q.Message);
                    SetDefaultKey();
                }
                finally
                {
                    sr.Close();
                }
            }
            else
            {
                SetDefaultKey();
            }
        }

        /// <summary>
        /// キーにデフォルト値を設定する。
        /// </summary>
        void SetDefaultKey()
        {
            KEY_UP = Keys.Up;
            KEY_DN = Keys.Down;
            KEY_R = Keys.Right;
            KEY_L = Keys.Left;
            KEY_Z = Keys.Z;
            KEY_X = Keys.X;
        }

        /// <summary>
        /// フォームで, キーが押された場合のイベントを受け取る。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Because of the else-if chain, one key sets at most one bit. If two bindings share a
            // key code, the one tested first wins.
            if (e.KeyCode == KEY_UP) keyStatusBack |= (int)KEYBOARD.Up;
            else if (e.KeyCode == KEY_DN) keyStatusBack |= (int)KEYBOARD.Down;
            else if (e.KeyCode == KEY_R) keyStatusBack |= (int)KEYBOARD.Right;
            else if (e.KeyCode == KEY_L) keyStatusBack |= (int)KEYBOARD.Left;
            else if (e.KeyCode == KEY_Z) keyStatusBack |= (int)KEYBOARD.Z;
            else if (e.KeyCode == KEY_X) keyStatusBack |= (int)KEYBOARD.X;
            keyStatus = keyStatusBack;
        }

        /// <summary>
        /// フォームで, キーが話された場合のイベントを受け取る。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape, F11, F12 and F1 act on release, and only when not bound to a game key, since
            // the game bindings are tested first.
            if (e.KeyCode == KEY_UP) keyStatusBack &= ~(int)KEYBOARD.Up;
            else if (e.KeyCode == KEY_DN) keyStatusBack &= ~(int)KEYBOARD.Down;
            else if (e.KeyCode == KEY_R) keyStatusBack &= ~(int)KEYBOARD.Right;
            else if (e.KeyCode == KEY_L) keyStatusBack &= ~(int)KEYBOARD.Left;
            else if (e.KeyCode == KEY_Z) keyStatusBack &= ~(int)KEYBOARD.Z;
            else if (e.KeyCode == KEY_X) keyStatusBack &= ~(int)KEYBOARD.X;
            else if (e.KeyCode == Keys.Escape)
            {
                // Exit (Escapeキー押下時)
                Kill();
            }
            else if (e.KeyCode == Keys.F11)
            {
                // フルスクリーン切り替え
                FullScreen = !FullScreen;
            }
            else if (e.KeyCode == Keys.F12)
            {
                // フラグ編集ダイアログ表示
                var ef = new EditFlag();
                ef.ShowDialog();
            }
            else if (e.KeyCode == Keys.F1)
            {
                // 保存されているフラグを確認する。
                StageManager.CurrentDataSet.Debug();
            }
            // Lets the next Tick copy keyStatusBack into keyStatus, after that Tick has run one
            // update with the old value.
            keyFrameSent = false;
        }

        /// <summary>
        /// キー状態を初期状態に戻します。
        /// </summary>
        public void ResetKey()
        {
            // Clearing both copies makes a key that is still held count as released until a new
            // KeyDown arrives for it.
            keyStatus = keyStatusBack = 0;
        }

        bool FullScreen
        {
            get
            {
                // A borderless window is what marks full screen; no other flag is kept.
                return FormBorderStyle == FormBorderStyle.None;
            }
            set
            {
                if (value)
                {
                    // Leaving Maximized first makes the later Maximized assignment a real state
                    // change once the border is gone.
                    if (WindowState == FormWindowState.Maximized) WindowState = FormWindowState.Normal;
                    FormBorderStyle = FormBorderStyle.None;
                    WindowState = FormWindowState.Maximized;
                    Cursor.Position = new Point(Width, Height);
                    Activate();
                }
                else
                {
                    WindowState = FormWindowState.Normal;
                    FormBorderStyle = FormBorderStyle.Sizable;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        // //////////////////////////////////////////////////
        // Untility
        // //////////////////////////////////////////////////

        // Initialize form
        public void init()
        {
            // Keys load first, and the canvas must exist before gc is made from it. Widghets and
            // Effects are created before StageManager.Init, and Tick uses both without null checks
            // once a stage is available.
            LoadKey();             // キーを読み込む
            resetWindowSize();     // ウインドウの大きさを初期化

            canvas = new Bitmap(SCREEN_WIDTH, SCREEN_HEIGHT);
            ImageManager.Init();   // 画像を読み込む
            gw = pictureBox1.CreateGraphics(); // 出力用グラフィック
            gc = Graphics.FromImage(canvas);  // バッファ

            // ##############################
            Widghets = new WidghetsManager();
            Effects = new EffectsManager();
            StageManager.Init();

            Debug.WriteLine("#### DEBUG KEY INFO####");
            Debug.WriteLine("F1: SHOW_FLAGS");
            Debug.WriteLine("F12: EDIT FLAG");
        }

        /// <summary>
        /// The picture box fills the client area, so growing the form by the gap between it and
        /// 640x480 makes the picture box exactly that size. With the designer's 634x443 picture
        /// box, the form grows by 6 and 37.
        /// </summary>
        private void resetWindowSize()
        {
            // ウインドウのサイズを調整
            this.Size = new Size(
                this.Width + SCREEN_WIDTH - pictureBox1.Width,
                this.Height + SCREEN_HEIGHT - pictureBox1.Height);
        }

        /// <summary>
        /// start the form. 
        /// </summary>
        public void start()
        {
            init();
        }

        public void Lock(object obj)
        {
            if (obj != null)
            {
                lockedObject = obj;
            }
        }

        public void UnLock(object obj)
        {
            if (lockedObject == obj)
            {
                lockedObject = null;
            }
        }

        WidghetsManager widghets;
        public WidghetsManager Widghets
        {
            get { return widghets; }
            private set { widghets = value; }
        }

        EffectsManager effects;
        public EffectsManager Effects
        {
            get { return effects; }
            private set { effects = value; }
        }

        /// <summary>
        /// タイマーイベントの内容を呼び出します.
        /// </summary>
        public void Tick(bool isDelay)
        {
            // ゲーム側のカレントステージがない場合をreturn
            if (StageManager.AvailableStage == null)
                return;
            // ロックされていた場合をreturn
            if (lockedObject != null) return;

            // While a widget or effect is modal the stage is frozen, but widgets and effects still
            // update.
            bool isModalWidghetOrEffect = Widghets.HasModal || Effects.HasModal;
            if(!isModalWidghetOrEffect) 
                StageManager.AvailableStage.Update(keyStatus);
            Widghets.Update(keyStatus, isModalWidghetOrEffect);
            Effects.Update();   

            // キーフレームを一つ先に進める
            if (!keyFrameSent)
            {
                // Runs after every update of this tick, so they all saw the same key state.
                keyStatus = keyStatusBack;
                keyFrameSent = true;
            }

            // FrameSkipを有効にしている場合, 描画をしない。
            if (!isDelay)
            {
                // 状態を消す
                gc.ResetTransform();
                // 背景色で塗りつぶす
                gc.Clear(pictureBox1.BackColor);

                // Draw Objects
                StageManager.AvailableStage.Draw(gc, canvas.Width, canvas.Height);

                Widghets.Draw(gc);

                gc.ResetTransform();
                // The transform is reset again after stage and widget drawing. The window graphics
                // gw is used only through Effects.Draw here, together with the canvas and both
                // sizes.
                Effects.Draw(canvas, gc, gw, SCREEN_WIDTH, SCREEN_HEIGHT, pictureBox1.Width, pictureBox1.Height);
            }

            // play 
            if (effectSoundBuf.Count > 0)
            {
                // The worker is static and created once. A busy worker is left running, because
                // its loop picks up entries queued while it plays.
                if (effectSoundWorker == null)
                {
                    effectSoundWorker = new BackgroundWorker();
                    effectSoundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
                }
                if (!effectSoundWorker.IsBusy)
                    effectSoundWorker.RunWorkerAsync();
            }

            if (killed)
                Close();
        }

        static BackgroundWorker effectSoundWorker = null;
        static List<string> effectSoundBuf = new List<string>();

        public static void Kill()
        {
            form.killed = true;
        }

        /// <summary>
        /// サウンドを流します。
        /// </summary>
        /// <param name="name"></param>
        public static void PlaySound(String name)
        {
            // An empty name stops the music. A name with no matching file returns without changing
            // what plays.
            if (name == "")
            {
                form.musicPlayer1.Stop();
                return;
            }

            // Tries the name as given under musics, then with .mid, .mp3 and .wav in that order.
            // The chosen file loops.
            string fs = Application.StartupPath + "\\musics\\" + name;
            // file not exists?
            if (!File.Exists(fs))
            {
                // if contains mid, mp3, wav ??
                if (File.Exists(fs + ".mid")) fs += ".mid";
                else if (File.Exists(fs + ".mp3")) fs += ".mp3";
                else if (File.Exists(fs + ".wav")) fs += ".wav";
                else return;
            }

            form.musicPlayer1.Repeat = true;
            form.musicPlayer1.Source = new Uri(fs);
            form.musicPlayer1.Play();
        }

        /// <summary>
        /// Players cached by full path; the sound worker adds each file the first time it plays.
        /// </summary>
        static Dictionary<string, SoundPlayer> effectSoundPlayerList = new Dictionary<string, SoundPlayer>();

        /// <summary>
        /// 効果音を流します。
        /// </summary>
        /// <param name="name"></param>
        public static void PlayEffectSound(String name, bool priority = false)
        {
            // A name is queued only if it is already cached, as given or with .wav, or if name.wav
            // exists on disk. Otherwise the call does nothing.
            string fs = Application.StartupPath + "\\sounds\\" + name;
            // The queue and the player cache are shared with the sound worker's thread.
            lock (effectSoundBuf)
            {
                if (!effectSoundPlayerList.ContainsKey(fs))
                {
                    if (effectSoundPlayerList.ContainsKey(fs + ".wav")) { fs += ".wav"; }
                    else if (File.Exists(fs + ".wav")) { fs += ".wav";  }
                    else return;
                }

                // The worker plays only the head of the queue and drops the rest, so priority
                // makes this the sound that plays from the current burst.
                if (priority)
                {
                    effectSoundBuf.Insert(0, fs);
                }
                else
                {
                    effectSoundBuf.Add(fs);
                }
            }
        }

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // The picture box resizes with the form, so its graphics object is recreated for the
            // new size.
            if (gw != null) gw.Dispose();
            gw = pictureBox1.CreateGraphics();
        }

        private void pictureBox1_DoubleClick(object sender, EventArgs e)
        {
            // サイズを戻す
            WindowState = FormWindowState.Normal;
            FullScreen = false;
            resetWindowSize();
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            // Pauses Tick while the window is inactive; Activated releases the same lock holder.
            Lock(this);
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            UnLock(this);
        }

        /// <summary>
        /// Runs on a worker thread; the queue and player cache are shared with the UI thread
        /// under a lock on the queue.
        /// </summary>
        private static void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (effectSoundBuf.Count > 0)
            {
                string name;
                lock (effectSoundBuf)
                {
                    name = effectSoundBuf[0];
                    // Only the head entry is played; everything queued with it is dropped, so at
                    // most one sound per burst plays. Sounds queued while it plays come next.
                    effectSoundBuf.Clear();
                }
                // Stop then PlaySync restarts a cached sound from the beginning. PlaySync blocks
                // this worker thread until the sound ends.
                if (effectSoundPlayerList.ContainsKey(name))
                {
                    effectSoundPlayerList[name].Stop();
                    effectSoundPlayerList[name].PlaySync();
                }
                else
                {
                    var player = new SoundPlayer(name);
                    lock (effectSoundBuf) effectSoundPlayerList.Add(name, player);
                    player.PlaySync();
                }
            }
        }
    }
}
