/*
 * The player's sword, a floating character object that draws and deals damage only while Swinging
 * is true. While it swings, a Touched or BeTouched event from any object other than the owning
 * MainCharacterStageObject sends that object SIGDAMAGE with 1. ImageDirection, Left or Right,
 * picks which image is drawn at the object's origin.
 */
using System.Drawing;

namespace renvoto
{
    class SwordWeaponCharacterStageObject : CharacterStageObject
    {
        public bool Swinging
        {
            get { return swinging; }
            set { swinging = value; }
        }

        /// <summary>
        /// Kept so the sword never damages the character that carries it.
        /// </summary>
        MainCharacterStageObject ownerCharacter = null;

        public SwordWeaponCharacterStageObject(int x, int y, Stage stg, MainCharacterStageObject character)
            : base(x, y, stg)
        {
            isFloating = true;
            // Starts idle, so it neither draws nor hits until something sets Swinging.
            Swinging = false;
            this.ownerCharacter = character;
        }

        public override void Draw(Graphics g, int width, int height)
        {
            if (!Swinging) return;
            // Each of the two Direction values draws one image at 0,0; there is no other case.
            switch (ImageDirection)
            {
                case Direction.Right:
                    g.DrawImage(ImageManager.Search("840-3"), 0, 0);
                    break;
                case Direction.Left:
                    g.DrawImage(ImageManager.Search("840-4"), 0, 0);
                    break;
            }
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            if (Swinging)
            {
                if (type == EventType.BeTouched || type == EventType.Touched)
                {
                    // 自分のキャラに当たったら, ノックバックしない。
                    if(!(sender == ownerCharacter))
                        sender.SignalProc(SignalType.SIGDAMAGE, 1);
                }
            }
            // The base handler gets every event, swinging or not.
            return base.EventProc(type, sender, direction);
        }

        public enum Direction
        {
            Left, Right,
        }

        private bool swinging;
        Direction imageDirection;

        public Direction ImageDirection
        {
            get { return imageDirection; }
            set { imageDirection = value; }
        }
    }


}
