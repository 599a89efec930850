/*
 * A block with a diagonal slope collision range. It is drawn as a red diagonal inside a blue tile
 * outline, and it leaves all event handling to the base block.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace renvoto
{
    class SlopeBlockStageObject : BlockStageObject
    {
        public SlopeBlockStageObject(int x, int y)
            : base(x, y)
        {
            // The range's second point is the tile's bottom-right corner, which matches the
            // diagonal drawn in Draw.
            Range = new SlopeTypeACollideRange(this);
            ((SlopeTypeACollideRange)Range).P2 = new Point(32, 32);
        }

        public override void Draw(Graphics g, int width, int height)
        {
            g.DrawLine(Pens.Red, new Point(0, 0), new Point(32, 32));
            g.DrawRectangle(Pens.Blue, 0, 0, 32, 32);
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            // Adds no behaviour of its own; every event goes straight to the base class.
            return base.EventProc(type, sender, direction);
        }
    }
}
