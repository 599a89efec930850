/*
 * A modal transition that reveals the frame through a mask image. Draw, not Update, advances
 * animationCount by 10, then passes the old and new counts and float scale factors to
 * UniversalTrans.Trans. Update reports done once the count passes 255, which takes 26 draws (260).
 */
using System.Drawing;
using System.Drawing.Imaging;
using renvoto.Properties;

namespace renvoto
{
    class UniversalTransChangingEffect:IEffect
    {
        int animationCount = 0;
        // Resources.mask makes a new bitmap on each read, so it is read once.
        static readonly Bitmap mask = Resources.mask;

        public bool IsSleeping
        {
            get { return false; }
        }

        public bool IsVisible
        {
            get { return true; }
        }

        public bool IsModal
        {
            get { return true; }
        }

        public bool Update()
        {
            if (animationCount > 255)
                return true;
            return false;
        }

        public void Draw(Bitmap inputImage, Graphics input, Graphics output, int inputWidth, int inputHeight, int outputWidth, int outputHeight)
        {
            animationCount +=10;
            UniversalTrans.Trans(null, inputImage, mask, output, animationCount - 10, animationCount, (float)outputWidth / inputWidth, (float)outputHeight / inputHeight);
        }
    }
}
