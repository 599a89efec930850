/*
 * A block whose SlopeTypeACollideRange spans its full width and changes by half its height. With
 * right false it runs from (0, Height/2) to (Width, 0). With right true it runs from (0,0) to
 * (Width, Height/2). For a 32-square block these are (0,16)–(32,0) and (0,0)–(32,16). EventProc
 * only passes through to the base.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class SlopeTypeDBlockStageObject : BlockStageObject
    {
        public SlopeTypeDBlockStageObject(int x, int y, string imgName, bool right)
            : base(x, y)
        {
            image = ImageManager.Search(imgName);
            Range = new SlopeTypeACollideRange(this);
            if (!right)
            {
                ((SlopeTypeACollideRange)Range).P1 = new Point(0, Height >> 1);
                ((SlopeTypeACollideRange)Range).P2 = new Point(Width, 0);
            }
            else
            {
                ((SlopeTypeACollideRange)Range).P1 = new Point(0, 0);
                ((SlopeTypeACollideRange)Range).P2 = new Point(Width, Height >> 1);
            }
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            return base.EventProc(type, sender, direction);
        }
    }
}
