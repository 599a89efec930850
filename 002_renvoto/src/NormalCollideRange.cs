/*
 * Gives a stage item box-shaped collision, sized by the item's Width and Height, with its top-left
 * corner at the x and y passed to Judge. Judge checks that box against the other range and
 * dispatches on the other range's runtime type. Range types it does not recognise give no hit.
 */
using System.Drawing;

namespace renvoto
{
    class NormalCollideRange : CollideRange
    {
        public NormalCollideRange(IStageObject item)
        {
            StageItem = item;
        }

        /// <summary>
        /// やりたい判定用オーバーライド
        /// </summary>
        public override bool InCollideField(double x, double y, CollideRange range)
        {
            // Always true, so the coarse field test never excludes this range.
            return true;
        }

        public override bool Judge(double x, double y, CollideRange range)
        {
            //左上の座標
            double x1 = x;
            double y1 = y;
            //右下の座標
            double x2 = x + StageItem.Width;
            double y2 = y + StageItem.Height;

            // The other box uses that item's current X and Y, while this box uses the x and y
            // given by the caller.
            if (range is NormalCollideRange)
            {
                NormalCollideRange item = (NormalCollideRange)range;
                return JudgeByRectangle(x1, y1, x2, y2,
                    item.StageItem.X, item.StageItem.Y, item.StageItem.X + item.StageItem.Width, item.StageItem.Y + item.StageItem.Height);
            }
            else if (range is SlopeTypeBCollideRange)
            {
                SlopeTypeBCollideRange item = (SlopeTypeBCollideRange)range;
                // A type B slope is treated as its lower half only.
                return JudgeByRectangle(x1, y1, x2, y2,
                    item.StageItem.X, item.StageItem.Y + item.StageItem.Height / 2, item.StageItem.X + item.StageItem.Width, item.StageItem.Y + item.StageItem.Height);
            }
            else if (range is FreeRectangleCollideRange)
            {
                // Rect is an offset relative to the owning item's position.
                FreeRectangleCollideRange item = (FreeRectangleCollideRange)range;
                RectangleF r = item.Rect;
                double left = item.StageItem.X + r.X;
                double top = item.StageItem.Y + r.Y;
                double right = left + r.Width;
                double bottom = top + r.Height;
                return JudgeByRectangle(x1, y1, x2, y2,
                    left, top, right, bottom);
            }
            else if (range is SlopeTypeACollideRange)
            {
                SlopeTypeACollideRange item = (SlopeTypeACollideRange)range;
                // Against a type A slope, only this box's bottom edge is tested, as a segment
                // crossing the line from P1 to P2.
                return SlopeTypeACollideRange.CrossLineJudge(new PointF((float)x, (float)y2), new PointF((float)x2, (float)y2),
                 new PointF((float)(item.P1.X + item.StageItem.X), (float)(item.P1.Y + item.StageItem.Y)), new PointF((float)(item.P2.X + item.StageItem.X), (float)(item.P2.Y + item.StageItem.Y)));
            }

            return false;
        }

        public static bool JudgeByRectangle(double x, double y, double x2, double y2, double ix, double iy, double ix2, double iy2)
        {
            // The comparisons are strict, so boxes that only share an edge do not overlap: one
            // ending at x 32 and one starting at 32 give false.
            return (x < ix2 && y < iy2 && x2 > ix && y2 > iy);
        }
    }
}
