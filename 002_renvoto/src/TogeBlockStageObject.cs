/*
 * A hazard block whose collision rectangle depends on its image name. "865" to "868" get a
 * 14-pixel strip along the bottom, left, right and top edge respectively, and any other name gets
 * a 22-pixel square inset by 5. A collision by the main character sends SIGKILL, or SIGDAMAGE with
 * the given damage when one was passed.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class TogeBlockStageObject:BlockStageObject
    {
        /// <summary>
        /// -1, the default, means no damage value was given, and a collision then kills instead of
        /// damaging.
        /// </summary>
        int _damage = -1;
        public TogeBlockStageObject(int x, int y, string imgName, int damage = -1)
            : base(x, y)
        {
            image = ImageManager.Search(imgName);
            Range = new FreeRectangleCollideRange(this);

            switch(imgName)
            {
                case "865":
                    ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 18, 32, 14);
                    break;
                case "866":
                    ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 0, 14, 32);
                    break;
                case "867":
                    ((FreeRectangleCollideRange)Range).Rect = new RectangleF(18, 0, 14, 32);
                    break;
                case "868":
                    ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 0, 32, 14);
                    break;
                default:
                    ((FreeRectangleCollideRange)Range).Rect = new RectangleF(5, 5, 22, 22);
                    break;
            }

            _damage = damage;
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.BeCollided:
                    // Other senders get only the base handling and no signal.
                    if (!(sender is MainCharacterStageObject)) return base.EventProc(type, sender, direction);

                    if (_damage == -1)
                    {
                        sender.SignalProc(SignalType.SIGKILL, 99999, 0);
                    }
                    else
                    {
                        sender.SignalProc(SignalType.SIGDAMAGE, _damage, 0);
                    }
                    break;
                }

            return base.EventProc(type, sender, direction);
        }
    }
}
