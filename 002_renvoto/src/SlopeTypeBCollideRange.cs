/*
 * A slope range whose own Judge never reports a hit; NormalCollideRange tests against its lower
 * half instead. The constructor ignores x and y.
 */
namespace renvoto
{
    class SlopeTypeBCollideRange : CollideRange
    {
        public SlopeTypeBCollideRange(double x, double y, IStageObject item)
        {
            StageItem = item;
        }

        /// <summary>
        /// ゲームのスクリプトからこのクラスに対しては衝突判定がきません。
        /// </summary>
        public override bool Judge(double x, double y, CollideRange range)
        {
            return false;
        }
    }
}
