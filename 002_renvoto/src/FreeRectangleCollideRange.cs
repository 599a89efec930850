/*
 * Gives a stage object a collision box that is a sub-rectangle of its sprite, offset from the
 * object's position, and tests that box against other objects' collision ranges. Both tests take a
 * position (x, y) for the owning object instead of its stored X and Y, then add the Rect offset.
 * They build corner pairs for the shared rectangle test in NormalCollideRange. Judge chooses the
 * other side's box by the concrete type of its range, and InCollideField always uses the other
 * item's full bounds.
 */
using System.Drawing;


namespace renvoto
{
    class FreeRectangleCollideRange: CollideRange
    {
        /// <summary>
        /// Offset of the box from the owning object's position, plus the box's size. For example,
        /// Rect (0, 10, 32, 12) at x = 100, y = 50 gives a box spanning 100..132 across and 60..72
        /// down.
        /// </summary>
        public RectangleF Rect { get; set; }

        public FreeRectangleCollideRange(IStageObject item)
        {
            this.StageItem = item;
            // The default box covers the whole item from its corner, using the item's size at
            // construction time; the box does not follow later size changes unless Rect is set
            // again.
            this.Rect = new RectangleF(0, 0, item.Width, item.Height);
        }

        /// <summary>
        /// Unlike Judge, the other side here is always the full bounds of range.StageItem, whatever
        /// kind of range it is, so that range's own Rect or slope shape is not used.
        /// </summary>
        public override bool InCollideField(double x, double y, CollideRange range)
        {
            x += this.Rect.X;
            y += this.Rect.Y;
            double x1 = x + this.Rect.Width;
            double y1 = y + this.Rect.Height;
            

            IStageObject obj = range.StageItem;
            double x0 = obj.X;
            double y0 = obj.Y;
            double x2 = obj.X + obj.Width;
            double y2 = obj.Y + obj.Height;
            return NormalCollideRange.JudgeByRectangle(x, y, x1, y1, x0, y0, x2, y2);
            
        }

        /// <summary>
        /// Returns true when this box, placed at (x, y), touches the other range; any range type
        /// not handled below gives false.
        /// </summary>
        public override bool Judge(double x, double y, CollideRange range)
        {
            x += this.Rect.X;
            y += this.Rect.Y;
            double x1 = x + this.Rect.Width;
            double y1 = y + this.Rect.Height;

            IStageObject obj;
            double x0, y0, x2, y2;

            if (range is NormalCollideRange)
            {
                obj = ((NormalCollideRange)range).StageItem;
                x0 = obj.X;
                y0 = obj.Y;
                x2 = x0 + obj.Width;
                y2 = y0 + obj.Height;
                return NormalCollideRange.JudgeByRectangle(x, y, x1, y1, x0, y0, x2, y2);
            }
            else if (range is SlopeTypeBCollideRange)
            {
                obj = ((SlopeTypeBCollideRange)range).StageItem;
                x0 = obj.X;
                // Against a type B slope only the lower half of that item counts, from Y + Height
                // / 2 down to Y + Height. For a block 32 high at Y = 64 that is 80..96.
                y0 = obj.Y + obj.Height / 2;
                x2 = obj.X + obj.Width;
                y2 = obj.Y + obj.Height;
                return NormalCollideRange.JudgeByRectangle(x, y, x1, y1, x0, y0, x2, y2);
            }
            else if (range is FreeRectangleCollideRange)
            {
                obj = ((FreeRectangleCollideRange)range).StageItem;
                RectangleF rect = ((FreeRectangleCollideRange)range).Rect;

                // The other free box is placed the same way as this one: item position plus its
                // Rect offset, with its Rect's size as the extent.
                x0 = obj.X + rect.X;
                y0 = obj.Y + rect.Y;
                x2 = x0 + rect.Width;
                y2 = y0 + rect.Height;
                return NormalCollideRange.JudgeByRectangle(x, y, x1, y1, x0, y0, x2, y2);
            }
            else if (range is SlopeTypeACollideRange)
            {
                SlopeTypeACollideRange rng = (SlopeTypeACollideRange)range;
                // For a type A slope, only the bottom edge of this box, from (x, y1) to (x1, y1),
                // is tested. It is treated as a segment against the slope's line P1 to P2, with
                // both points moved by the slope item's position.
                return SlopeTypeACollideRange.CrossLineJudge(new PointF((float)x, (float)y1), new PointF((float)x1, (float)y1), new PointF(rng.P1.X + rng.StageItem.X, (float)(rng.P1.Y + rng.StageItem.Y)), new PointF(rng.P2.X + rng.StageItem.X, (float)(rng.P2.Y + rng.StageItem.Y)));
            }
            else
            {
                return false;
            }
        }
    }
}
