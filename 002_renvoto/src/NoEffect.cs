/*
 * The default effect at the bottom of the EffectsManager stack. It sleeps, so it is never updated;
 * it is not modal; and its Draw copies the frame to the output.
 */
using System.Drawing;

namespace renvoto
{
    class NoEffect : IEffect
    {
        public bool IsSleeping
        {
            get { return true; }
        }

        public bool IsModal
        {
            get { return false;  }
        }

        public bool IsVisible
        {
            get { return true; }
        }

        public bool Update()
        {
            return false;
        }

        public void Draw(Bitmap inputImage, Graphics input, Graphics output,int inputWidth, int inputHeight, int outputWidth, int outputHeight)
        {
            
            // When sizes match, the frame is drawn at 0,0 unscaled. Otherwise it is stretched over
            // the whole output rectangle.
            if (inputWidth == outputWidth && inputHeight == outputHeight)
            {
                output.DrawImage(inputImage, 0, 0);
            }
            else
            {
                output.DrawImage(inputImage, new Rectangle(0,0,outputWidth,outputHeight));
            }
            
        }
    }
}
