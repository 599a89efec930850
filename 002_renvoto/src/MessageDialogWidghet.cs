/*
 * Shows a message as typewriter text in a translucent dark box. Update is called repeatedly with
 * the key bits and reveals at most one character per 50 ms. It stops at each line break until Z is
 * pressed, and returns true once the whole message has been shown. Draw renders the characters
 * revealed so far, dropping the oldest lines or characters when the text would overflow the box,
 * and blinks a press sign while a line break is waiting. Draw reads the animIndex, isEndOfLine and
 * animCnt values that Update leaves, so it always shows the last Update's state.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class MessageDialogWidghet: IWidghet
    {
        private const string pressSign = "▼";

        private string message;
        private Font font;
        private Brush backBrush;

        public int X
        {
            get;
            private set;
        }

        public int Y
        {
            get;
            private set;
        }

        public int Width
        {
            get;
            private set;
        }

        public int Height
        {
            get;
            private set;
        }

        public bool IsModal
        {
            get;
            private set;
        }

        public bool IsSleeping
        {
            get { return false; }
        }

        public bool Visibility
        {
            get { return true; }
        }


        /// <summary>
        /// Number of characters of message revealed so far; Draw shows message from 0 up to this
        /// index.
        /// </summary>
        private int animIndex = 0;
        /// <summary>
        /// Blink counter that runs 0 to 60 and wraps to 0 after 60, giving a 61-call cycle.
        /// </summary>
        private int animCnt = 0;
        /// <summary>
        /// True while the reveal is stopped on a '\n', waiting for Z.
        /// </summary>
        private bool isEndOfLine = false;
        /// <summary>
        /// Tick count of the last reveal step. It is seeded in the constructor, so the first
        /// character appears no sooner than 50 ms after creation.
        /// </summary>
        private long lastTime = 0;


        /// <summary>
        /// コンストラクタ。X、Y、Width、Heightは指定しなければデフォルト
        /// </summary>
        public MessageDialogWidghet(string mes, bool showModal = true, int x = 10, int y = 300, int width = 620, int height = 170)
        {
            this.message = mes;

            this.IsModal = showModal;

            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;

            // Alpha 150 out of 255 on black, so the scene behind stays partly visible.
            backBrush = new SolidBrush(Color.FromArgb(150, 0, 0, 0));
            font = new Font("MS Gothic", 30);

            lastTime = Environment.TickCount;
        }

        public bool Update(int keyStatus)
        {

            //カウンター
            if (++animCnt > 60) animCnt = 0;

            //処理
            int tickCount = Environment.TickCount;
            // Steps are time based regardless of how often Update is called. For example, with
            // lastTime 1000, a call at 1049 does nothing and a call at 1050 steps.
            if (lastTime + 50 <= tickCount)
            {
                lastTime = tickCount;

                if (animIndex < message.Length)
                {
                    if (isEndOfLine)
                    {
                        // Z confirms the line. animIndex then steps past the '\n', so the
                        // next line starts showing.
                        if ((keyStatus & (int)MainForm.KEYBOARD.Z) != 0)
                        {
                            this.isEndOfLine = false;
                            animIndex++;
                            MainForm.PlayEffectSound("focus", false);
                        }
                    }
                    else
                    {
                        // The '\n' is not counted into animIndex here, so Draw does not show it
                        // until the player confirms the line.
                        if (this.message[animIndex] == '\n')
                        {
                            this.isEndOfLine = true;
                        }
                        else
                        {
                            animIndex++;
                        }
                    }
                }
                else
                {
                    //文字数が尽きたとき (=アニメが終わったとき)
                    animIndex = 0;
                    // Returning true tells the caller the message is finished, and animIndex is
                    // reset, so further Update calls would start the reveal again. Without a
                    // trailing '\n', the last line finishes one step after its final character and
                    // does not wait for Z.
                    animCnt = 0;
                    MainForm.form.ResetKey();
                    return true;
                }
            }

            //継続
            return false;
        }

        /// <summary>
        /// Draws at 0,0 using the given width and height as the box size. The fit test always
        /// includes the press sign, even while it is blinked off, so the text does not shift as the
        /// sign blinks. MeasureString wraps at width, so wrapped lines count toward the height. The
        /// sign is visible while animCnt is below 30, which is about half of each cycle.
        /// </summary>
        public void Draw(Graphics g, int width, int height)
        {
            //現在の文言を取得
            string nowLine = message.Substring(0, this.animIndex);

            //高さがオーバーしたときの対策
            while (g.MeasureString(nowLine + pressSign, this.font, width).Height > height)
            {
                //改行があるときは先頭の行を消す
                if (nowLine.Contains("\n"))
                {
                    // Removes everything up to and including the first line break. Once no break
                    // is left, one leading character is removed per pass until the text fits.
                    nowLine = nowLine.Substring(nowLine.IndexOf("\n") + 1);
                }
                else
                {
                    //改行がなければ一文字ずつ消す
                    nowLine = nowLine.Substring(1);
                }
            }

            //backBrush 黒バック
            g.FillRectangle(this.backBrush, 0, 0, width, height);

            //文言
            g.DrawString(nowLine + (this.isEndOfLine && animCnt < 30 ? pressSign : ""), this.font, Brushes.White, new Rectangle(0, 0, width, height));
        }
    }
}
