/*
 * Shows a message as a half-transparent black panel with white wrapped text; it is modal by
 * default and ignores input.
 */
using System.Drawing;
using System.Windows.Forms;


namespace renvoto
{
    class InformDialogWidghet : IWidghet
    {
        string message;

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

        /// <summary>
        /// IsSleeping and Visibility are fixed at true.
        /// </summary>
        public bool IsSleeping
        {
            get { return true;}
        }

        public bool Visibility
        {
            get { return true;}
        }

        Brush backBrush;
        Font font;        

        /// <summary>
        /// The defaults place a 620x170 panel at (10, 300); the brush and font are made once here
        /// and reused on every Draw.
        /// </summary>
        public InformDialogWidghet(string msg, bool isModal = true, int x = 10,int y = 300,int width = 620,int height = 170)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.message = msg;
            this.IsModal = isModal;

            // Alpha 150 of 255 keeps the scene behind the panel visible.
            backBrush = new SolidBrush(Color.FromArgb(150, 0, 0, 0));
            font = new Font("MS Gothic", 30);
        }

        /// <summary>
        /// Ignores keys and always returns false.
        /// </summary>
        public bool Update(int keyStatus)
        {
            return false;
        }


        public void Draw(Graphics g, int width, int height)
        {
            g.FillRectangle(backBrush, 0, 0, width, height);
            // Passing a rectangle makes DrawString wrap the message inside the given size.
            g.DrawString(message, font, Brushes.White, new Rectangle(0, 0, width, height));
        }




    }
}
