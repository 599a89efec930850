/*
 * A modal choice list widget. Up and Down move a highlight and Z returns the highlighted index
 * through Result. Update returns true once a choice is made, or at once when there are no choices,
 * in which case Result stays -1. The keyPressed latch clears only on a frame with no keys held, so
 * a held key moves the highlight once and a Z held before the dialog opened is ignored.
 */
using System.Drawing;
using System.Windows.Forms;

namespace renvoto
{
    /// <summary>
    /// 選択肢用 ウィジェットクラス
    /// </summary>
    class SelectDialogWidghet : IWidghet
    {
        private string[] messages;
        Brush back, front;
        Font font;
        /// <summary>
        /// -1 until a choice is made.
        /// </summary>
        int result = -1;
        /// <summary>
        /// -1 means the list is empty; otherwise it is the highlighted index.
        /// </summary>
        int activeIndex = -1;

        int x, y, w, h;
        public int X
        {
            get { return x; }
            private set { x = value; }
        }

        public int Y
        {
            get { return y; }
            private set { y = value; }
        }

        public int Width
        {
            get { return w; }
            private set { w = value; }
        }

        public int Height
        {
            get { return h; }
            private set { h = value; }
        }

        public bool IsModal
        {
            get { return true; }
        }


        public bool IsSleeping
        {
            get { return false; }
        }

        public bool Visibility
        {
            get { return true;  }
        }

        public int Result
        {
            get { return result; }
        }

        /// <summary>
        /// Starts true, so the dialog needs a frame with no keys held before it reacts to any key.
        /// </summary>
        bool keyPressed = true; // z入力後を押し下げたままかどうかに使う
        public SelectDialogWidghet(int x, int y, int width, int height, params string[] msgs)
        {
            back = new SolidBrush(Color.FromArgb(200, Color.Red));
            front = new SolidBrush(Color.White);
            font = new Font("MS Gothic", 30F);

            // With both sizes non-zero, the box is measured from the messages: the widest line
            // sets the width, the summed line heights set the height. The box is then anchored so
            // its lower-right corner sits at x+width, y+height. Example: x 400, width 230,
            // measured width 100 gives X 630. If either size is zero, the arguments are used
            // unchanged.
            if (width != 0 && height != 0)
            {
                Width = 0;
                Height = 0;
                Bitmap bit = new Bitmap(640, 480);
                Graphics g = Graphics.FromImage(bit);
                // Fit them to contents
                foreach (string msg in msgs)
                {
                    // Lines wrap at 640 pixels for measuring.
                    var size = g.MeasureString(msg, font, 640);
                    if (size.Width > Width)
                        Width = (int)size.Width;
                    Height += (int)size.Height;
                }

                g.Dispose();
                bit.Dispose();

                X = x + width - Width;
                Y = y + height - Height;
            }
            else
            {
                Width = width;
                Height = height;
                X = x;
                Y = y;
            }


            this.messages = msgs;

            if (messages.Length > 0)
            activeIndex = 0;
        }

        public bool Update(int keyStatus)
        {
            if (activeIndex == -1) // out of choices
            {
                return true;
            }
            else if ((keyStatus & (int)MainForm.KEYBOARD.Z) != 0 && !keyPressed)
            {
                MainForm.PlayEffectSound("select");
                // select here.
                result = activeIndex;
                // Resetting the highlight to the top lets a reused dialog start from the first
                // item.
                activeIndex = 0;
                // Clears the form's key state so the Z that made the choice is not seen again by
                // the stage or the next widget.
                MainForm.form.ResetKey();
                return true;
            }
            else
            {
                if ((keyStatus & (int)MainForm.KEYBOARD.Up) != 0 && !keyPressed)
                {
                    MainForm.PlayEffectSound("focus");
                    activeIndex--;
                    // Clamps at the ends rather than wrapping: Up on the first item stays there,
                    // Down on the last stays there.
                    if (activeIndex < 0) activeIndex = 0;
                    keyPressed = true;
                }
                else if ((keyStatus & (int)MainForm.KEYBOARD.Down) != 0 && !keyPressed)
                {
                    MainForm.PlayEffectSound("focus");
                    activeIndex++;
                    if (activeIndex >= messages.Length)
                        activeIndex = messages.Length -1;
                    keyPressed = true;
                }
                else if (keyStatus == 0)
                {
                    keyPressed = false;
                }
            }

            return false;
        }

        public void Draw(Graphics g, int width, int height)
        {
            const int tab = 10;
            int lineContents = 0;

            // Draws from 0,0 in the size it is given, not at X and Y.
            g.FillRectangle(back, 0, 0, width, height);
            int my;
            string message;
            for (int i = 0; i < messages.Length; i++)
            {
                message = messages[i];
                my = (int)g.MeasureString(message, font).Height;
                // A line that does not fit is skipped, but lineContents still grows, so every
                // later line is skipped too.
                if (lineContents + my <= height)
                {
                    g.DrawString(message, font, front, tab, lineContents);
                    if (i == activeIndex)
                    {
                        // The selection marker is a bar filling the tab margin at the left of the
                        // active line.
                        g.FillRectangle(front, 0, lineContents, tab, my);
                    }
                }
                lineContents += my;
            }
        }
    }
}
