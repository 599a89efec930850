/*
 * A slope block whose collision range is a line across its box. With right false it runs from the
 * lower-left corner 0,Height up to the upper-right Width,0. With right true it runs from the
 * upper-left 0,0 down to the lower-right Width,Height, in y-down drawing coordinates.
 */
using System.Drawing;

namespace renvoto
{


    /// <summary>
    /// Class of Slope Block Object.
    /// </summary>
    class SlopeTypeCBlockStageObject : BlockStageObject
    {
        /// <summary>
        /// the constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="imgName"></param>
        public SlopeTypeCBlockStageObject(int x, int y, string imgName, bool right)
            : base(x, y)
        {
            /// イメージを適応
            image = ImageManager.Search(imgName);

            // お邪魔開始点を初期化
            this.Range = new SlopeTypeACollideRange(this);
            // Only the two end points differ between the cases; both use the same
            // SlopeTypeACollideRange kind.
            if (!right)
            {
                ((SlopeTypeACollideRange)Range).P1 = new Point(0, Height);
                ((SlopeTypeACollideRange)Range).P2 = new Point(Width, 0);
            }
            else
            {
                ((SlopeTypeACollideRange)Range).P1 = new Point(0, 0);
                ((SlopeTypeACollideRange)Range).P2 = new Point(Width, Height);
            }
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            // Adds no behaviour; every event goes to the block base class.
            return base.EventProc(type, sender, direction);
            
        }

    }
}
