/*
 * A block whose SlopeTypeACollideRange runs from its top-left corner to half its width along the
 * top edge: for a 32-wide block, (0,0) to (16,0). EventProc only passes through to the base.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class SlopeTypeABlockStageObject : BlockStageObject
    {
        public SlopeTypeABlockStageObject(int x, int y, string imgName)
            : base(x, y)
        {
            image = ImageManager.Search(imgName);
            Range = new SlopeTypeACollideRange(this);
            ((SlopeTypeACollideRange)Range).P1 = new Point(0, 0);
            ((SlopeTypeACollideRange)Range).P2 = new Point(Width>>1, 0);
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            return base.EventProc(type, sender, direction);
        }
    }
}
