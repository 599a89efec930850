/*
 * A modal screen transition: black slides in from the right to cover the frame, then the frame
 * slides back in from the right. Update adds 20 to count on each call. On the call that finds
 * count at 1280, it resets count to 0 and reports the effect finished. Draw picks its phase from
 * count alone.
 */
using System.Drawing;

namespace renvoto
{
    class ChangingEffect:IEffect
    {
        private int count = 0;
        public bool IsSleeping
        {
            get { return false; }
        }

        public bool IsModal
        {
            get { return true; }
        }

        public bool IsVisible
        {
            get { return true; }
        }

        public bool Update()
        {
            if (count >= 640 * 2 )
            {
                count = 0;
                return true;
            }
            else
            {
                count += 20;
                return false;
            }
        }

        public void Draw(Bitmap inputImage, Graphics input, Graphics output, int inputWidth, int inputHeight, int outputWidth, int outputHeight)
        {
            // With equal widths and count 200, the black rectangle starts at x 440. The width
            // ratio uses integer division.
            if (count < 640)
                output.FillRectangle(Brushes.Black, (640 - count) * (outputWidth / inputWidth), 0, outputWidth, outputHeight);
            else if (count == 640)
                output.FillRectangle(Brushes.Black, 0, 0, outputWidth, outputHeight);
            else
                output.DrawImage(inputImage, ((640 * 2) - count) * (outputWidth / inputWidth), 0, outputWidth, outputHeight);
        }
    }
}
