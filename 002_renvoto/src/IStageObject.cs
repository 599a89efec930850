using System;
using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// The abstract interface for stage objects
    /// </summary>
    interface IStageObject
    {
        /// <summary>
        /// The X-coord of the object, in pixels
        /// </summary>
        int X { get; set; }
        /// <summary>
        /// The Y-coord of the object, in pixels
        /// </summary>
        int Y { get; set; }
        /// <summary>
        /// The width of the object, in pixels
        /// </summary>
        int Width { get; }
        /// <summary>
        /// The height of the object, in pixels
        /// </summary>
        int Height { get; }
        /// <summary>
        /// If the object is visible
        /// </summary>
        bool Visibility { get; }
        /// <summary>
        /// Indicate if the object can crash with others
        /// </summary>
        bool CanCrash { get; }
        /// <summary>
        /// The collide range of the object
        /// </summary>
        CollideRange Range { get; }
        /// <summary>
        /// Update function, read the key settings of the main character and calculates the next frame status
        /// </summary>
        /// <param name="keyStatus">The key status returned by the GetAsyncKeyStatus of the gameform</param>
        /// <param name="vx">The X-vector of the object moving</param>
        /// <param name="vy">The Y-vector of the object moving</param>
        void Update(int keyStatus, out int vx, out int vy);
        /// <summary>
        /// The render callback function
        /// </summary>
        /// <param name="g">The render graphics object</param>
        /// <param name="width">The base width of the render</param>
        /// <param name="height">The base height of the render</param>
        void Draw(Graphics g, int width, int height);
        /// <summary>
        /// Evnet and message processer function
        /// </summary>
        /// <param name="type">The event type</param>
        /// <param name="sender">The object send the event</param>
        /// <param name="direction">The direction of the collided event, can be ignored</param>
        /// <returns>Returns true if the object is killed</returns>
        bool EventProc(EventType type, IStageObject sender, CollideDirection direction);
        /// <summary>
        /// Unix-like signal press function
        /// </summary>
        /// <param name="type">The signal type</param>
        /// <param name="arg1">The arg1 of the signal</param>
        /// <param name="arg2">The arg2 of the signal</param>
        void SignalProc(SignalType type, int arg1, int arg2 = 0);
    }
}
