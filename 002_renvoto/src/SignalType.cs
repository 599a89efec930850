namespace renvoto
{
    /// <summary>
    /// A type for signals in the game
    /// </summary>
    public enum SignalType
    {
        /// <summary>
        /// Terminate the process, like SIGTERM in Unix
        /// </summary>
        SIGTERM=1,
        /// <summary>
        /// Kill the process, like SIGKILL in Unix
        /// </summary>
        SIGKILL=2,
        /// <summary>
        /// Damage the arg1 hp power, will damage the time of arg2
        /// </summary>
        SIGDAMAGE=3,
        /// <summary>
        /// Heal the arg1 hp power, will heal the time of arg2
        /// </summary>
        SIGHEAL=4,
        /// <summary>
        /// Is the up speedsup signal of the speed, the arg1 is the augment times, and the arg2 is the time
        /// </summary>
        SIGUPSKILL=5,
        /// <summary>
        /// Push x and y
        /// </summary>
        SIGPUSH=6
    }
}
