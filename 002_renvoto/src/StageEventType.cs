namespace renvoto
{
    /// <summary>
    /// The type of the end message
    /// </summary>
    public enum StageEventType
    {
        /// <summary>
        /// Clear the stage, acts onlt the main character
        /// <paramref name="arg1">The time of the clear stage, in frames</paramref>
        /// </summary>
        Clear=1,
        /// <summary>
        /// Scroll the stage
        /// <paramref name="arg1">The X-value to scroll</paramref>
        /// <paramref name="arg2">The Y-value to scroll</paramref>
        /// </summary>
        Scroll=2
    }
}
