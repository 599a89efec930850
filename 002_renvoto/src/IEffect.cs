using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// The abstract interface for effect views
    /// </summary>
    public interface IEffect
    {
        /// <summary>
        /// Check whether the effect view is sleeping
        /// </summary>
        bool IsSleeping { get; }
        /// <summary>
        /// Check whether the effect view is visible
        /// </summary>
        bool IsVisible { get; }
        /// <summary>
        /// Check whether the effect view is maskable
        /// </summary>
        bool IsModal { get; }
        /// <summary>
        /// The update callback function
        /// </summary>
        /// <returns>If the effect view callls update function</returns>
        bool Update();
        /// <summary>
        /// The render callback function
        /// </summary>
        /// <param name="inputImage">Use to paint into main input</param>
        /// <param name="input">The main input image</param>
        /// <param name="output">The main output image</param>
        /// <param name="inputWidth">The width of the main input image</param>
        /// <param name="inputHeight">The height of the main input image</param>
        /// <param name="outputWidth">The width of the main output image</param>
        /// <param name="outputHeight">The height of the main output image</param>
        void Draw(Bitmap inputImage, Graphics input, Graphics output, int inputWidth, int inputHeight, int outputWidth, int outputHeight);
    }
}
