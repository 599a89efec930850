using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// The abstract interface for widghets
    /// </summary>
    public interface IWidghet
    {
        /// <summary>
        /// The X-coord of the widghet
        /// </summary>
        int X { get; }
        /// <summary>
        /// The Y-coord of the widghet
        /// </summary>
        int Y { get; }
        /// <summary>
        /// The width of the widghet
        /// </summary>
        int Width { get; }
        /// <summary>
        /// The height of the widghet
        /// </summary>
        int Height { get; }
        /// <summary>
        /// Whether the active window is maskable for input controls, typically this is false.
        /// </summary>
        bool IsModal { get; }
        /// <summary>
        /// Whether the view is sleeping.
        /// </summary>
        bool IsSleeping { get; }
        /// <summary>
        /// Whether the view is visibility.
        /// </summary>
        bool Visibility { get; }
        /// <summary>
        /// The update callback function
        /// </summary>
        /// <param name="keyStatus">The key status returned by the GetAsyncKeyStatus of the gameform</param>
        /// <returns>Returns false indicates that the win is terminated</returns>
        bool Update(int keyStatus);
        /// <summary>
        /// The render callback function
        /// </summary>
        /// <param name="g">The render graphics object</param>
        /// <param name="width">The base width of the render</param>
        /// <param name="height">The base height of the render</param>
        void Draw(Graphics g, int width, int height);
    }
}
