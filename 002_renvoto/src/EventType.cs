namespace renvoto
{
    /// <summary>
    /// The event type in the game
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// Collided with an object
        /// </summary>
        Collided,
        /// <summary>
        /// Be collided with an object
        /// </summary>
        BeCollided,
        /// <summary>
        /// Touch the object but not collided
        /// </summary>
        Touched,
        /// <summary>
        /// Be touched by an object but not collided
        /// </summary>
        BeTouched,
        /// <summary>
        /// Send signals in end messages
        /// </summary>
        EndMessage
    }
}
