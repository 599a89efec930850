/*
 * A fixed-position widget that shows one bitmap. Its size either follows the image or is given
 * when it is made. It is not modal, reports itself visible and sleeping, and its Update never
 * reports that it is finished.
 */
using System.Drawing;
using System.Windows.Forms;


namespace renvoto
{
    class PictureWidghet : IWidghet
    {
        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        public int X { get; private set; }
        public int Y { get; private set; }
        /// <summary>
        /// A value of -1 means "use the image's size".
        /// </summary>
        int _width, _height;

        public int Width
        {
            get
            {
                // The size is worked out on every read, so replacing Image later changes the width
                // too. With the default -1 and a 100x50 image, Width is 100. With no image, it is
                // 0.
                if (_width == -1)
                {
                    if (Image != null)
                    {
                        return Image.Width;
                    }
                    else
                    {
                        return 0;
                    }
                }
                return _width;
            }
        }
        public int Height
        {
            get
            {
                // Same rule as Width: -1 follows the current image, otherwise the given height is
                // used.
                if (_height == -1)
                {
                    if (Image != null)
                    {
                        return Image.Height;
                    }
                    else
                    {
                        return 0;
                    }
                }
                return _height;
            }
        }

        public bool IsModal
        {
            get { return false; }
        }
        public bool IsSleeping
        {
            // Always true. The widget keeps no state that could change this.
            get { return true; }
        }
        public bool Visibility
        {
            get
            {
                return true;
            }
        }

        public Bitmap Image { get; set; }



        /// <summary>
        /// Leaving out the width and height gives the -1 sentinel, so the widget sizes itself to
        /// the image.
        /// </summary>
        public PictureWidghet(int x, int y, int width = -1, int height = -1, Bitmap img = null)
        {
            Image = img;

            X = x; Y = y;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// 引数：KEYINPUTの値
        /// 戻り値：処理が終了したのか
        /// </summary>
        public bool Update(int keyStatus)
        {
            // Key input is ignored, and the widget never reports that it has finished.
            return false;
        }
        /// <summary>
        /// ウィジェットを描画します
        /// </summary>
        public void Draw(Graphics g, int width, int height)
        {
            // Without an image there is nothing to draw; DrawImage does not accept null.
            if (Image != null)
                g.DrawImage(Image, 0, 0, Width, Height);
        }


    }
}
