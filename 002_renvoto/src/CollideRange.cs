/*
 * Provides the base for collision shapes tied to a stage object, and a slope shape with two end
 * points and a static segment-crossing test.
 */
using System.Drawing;

namespace renvoto
{
    abstract class CollideRange
    {
        //オブジェクトと衝突しうる範囲を探す
        public abstract bool Judge(double x, double y, CollideRange range);
        public IStageObject StageItem
        {
            get;
            protected set;
        }
        /// <summary>
        /// By default every position counts as inside the field, so Judge alone decides.
        /// </summary>
        public virtual bool InCollideField(double x, double y, CollideRange range)
        {
            return true;
        }
        protected CollideRange()
        { }
    }

    class SlopeTypeACollideRange : CollideRange
    {
        public Point P1
        {
            get;
            set;
        }
        public Point P2
        {
            get;
            set;
        }

        public SlopeTypeACollideRange(IStageObject item)
        {
            this.StageItem = item;
            P1 = new Point(0, 0);
            // The default end points run along the item's top edge, from its left corner to its
            // width.
            P2 = new Point(item.Width, 0);
        }

        public override bool Judge(double x, double y, CollideRange range)
        {
            // This shape never reports a hit through Judge.
            return false;
        }


        /// <summary>
        /// Checks whether segments p1-p2 and q1-q2 meet. It first rejects on the bounding box of
        /// each axis, then runs two cross-product sign checks that fail when both end points of one
        /// segment lie strictly on the same side of the other. Touching counts as crossing.
        /// Example: (0,0)-(2,2) and (0,2)-(2,0) give a product of -16 in both checks, so the result
        /// is true.
        /// </summary>
        public static bool CrossLineJudge(PointF p1, PointF p2, PointF q1, PointF q2)
        {
            if (p1.X >=  p2.X)
            {
                if (p1.X < q1.X && p1.X < q2.X || p2.X > q1.X && p2.X > q2.X)
                    return false;
            }
            else
            {
                if (p2.X < q1.X && p2.X < q2.X || p1.X > q1.X && p1.X > q2.X)
                    return false;
            }

            if (p1.Y >= p2.Y)
            {
                if (p1.Y < q1.Y && p1.Y < q2.Y || p2.Y > q1.Y && p2.Y > q2.Y)
                    return false;
            }
            else
            {
                if (p2.Y < q1.Y && p2.Y < q2.Y || p1.Y > q1.Y && p1.Y > q2.Y)
                    return false;
            }

            if (((p1.X - p2.X) * (q1.Y - p1.Y) + (p1.Y - p2.Y) * (p1.X - q1.X))
              * ((p1.X - p2.X) * (q2.Y - p1.Y) + (p1.Y - p2.Y) * (p1.X - q2.X)) > 0.0f)
                return false;

            if (((q1.X - q2.X) * (p1.Y - q1.Y) + (q1.Y - q2.Y) * (q1.X - p1.X))
              * ((q1.X - q2.X) * (p2.Y - q1.Y) + (q1.Y - q2.Y) * (q1.X - p2.X)) > 0.0f)
                return false;

            return true;
        }
    }
}
