/*
 * An item block whose collision area is only the bottom one-pixel row of its 32-pixel tile. When
 * the main character touches it, the block sends a push signal with a random strength.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class BananaBlockStageObject : ItemStageObject
    {
        Random r;

        public BananaBlockStageObject(int x, int y,Stage stg)
            : base(x, y, stg)
        {
            image = ImageManager.Search("935");

            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 31, 32, 1);
            r = new Random();
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            if (type == EventType.BeTouched && sender is MainCharacterStageObject)
            {
                // Random.Next excludes its upper bound, so the push is one of -3 through 2.
                sender.SignalProc(SignalType.SIGPUSH, r.Next(-3, 3), 0);
            }
            return base.EventProc(type, sender, direction);
        }
    }
}
