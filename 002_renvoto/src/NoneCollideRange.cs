/*
 * A collision range whose Judge never reports a hit, so checks against its owner always fail.
 */
namespace renvoto
{
    class NoneCollideRange : CollideRange
    {
        public override bool Judge(double x, double y, CollideRange range)
        {
            return false;
        }
    }
}
