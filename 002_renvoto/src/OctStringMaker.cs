namespace renvoto
{
    /// <summary>
    /// 8進文字を作成する
    /// </summary>
    class OctStringMaker
    {
        /// <summary>
        /// Has no members beyond an empty constructor.
        /// </summary>
        public OctStringMaker() { }
    }
}
