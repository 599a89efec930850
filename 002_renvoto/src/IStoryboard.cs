namespace renvoto
{
    /// <summary>
    /// The abstract interface of stroyboards objects
    /// </summary>
    interface IStoryboard
    {
        /// <summary>
        /// Run the storyboard
        /// </summary>
        void Run();
        /// <summary>
        /// If the storyboard is out of the endian event
        /// </summary>
        event StoryEndedEventHandler OnStoryEnded;
    }
}
