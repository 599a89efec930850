/*
 * A floating enemy that chases the main character while it is within 192 pixels, moving 2 pixels
 * per frame on each axis. Its image turns to "970" when moving left and "971" when moving right.
 * It hurts the player on touch and shows an hp bar. It has no damage cooldown, and at hp 0 it
 * removes itself and drops one skill item.
 */
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    class ZoukinCharacterStageObject:CharacterStageObject
    {
        private const int DEFAULT_HP = 2;

        private int hp;

        private int movespeed_max = 2;

        /// <summary>
        /// Facing image base. It keeps the last direction when the player is level in X.
        /// </summary>
        private string pict = "970";

        enum Direction
        {
            Null = 0,
            Left = 2,
            Right = 1
        }
        
        int animationCount = 0;

        bool putskill = false;

        public ZoukinCharacterStageObject(int x, int y, Stage stg)
            : base(x, y, stg)
        {
            isFloating = true;
            hp = DEFAULT_HP;
            X = x;
            Y = y;
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            // Zeroed after base.Update so that it stands still unless the chase below sets a
            // speed.
            vx = 0;
            vy = 0;

            // Squared distances avoid a square root. A player 150 across and 100 down gives 32500,
            // which is under 36864 (192 squared), so it chases.
            if ((owner.MainCharacter.X - X) * (owner.MainCharacter.X - X) +
                (owner.MainCharacter.Y - Y) * (owner.MainCharacter.Y - Y) < 192 * 192)
            {
                // Each axis is handled separately. Diagonal chase moves 2 pixels on both axes, and
                // an axis where the coordinates are equal stays at 0.
                if (owner.MainCharacter.X < X)
                {
                    vx = -movespeed_max;
                    pict = "970";
                }
                else if (owner.MainCharacter.X > X)
                {
                    vx = movespeed_max;
                    pict = "971";
                }

                if (owner.MainCharacter.Y < Y)
                {
                    vy = -movespeed_max;
                }
                else if (owner.MainCharacter.Y > Y)
                {
                    vy = movespeed_max;
                }
            }
        }

        public override void Draw(Graphics g, int width, int height)
        {
            //animation
            animationCount++;
            if (animationCount >= 30) animationCount = 0;
            // The frame switches every 15 draws: counts 0–14 use "-1" and counts 15–29 use "-2",
            // as in "970-2".
            g.DrawImage(ImageManager.Search(pict + ((animationCount < 15) ? ("-1") : ("-2"))), 0, 0);

            g.FillRectangle(Brushes.White, 0, -10, width, 5);
            // The bar goes from green to red as hp falls. With hp 1: red 127, green 127, half width.
            using (Brush bar = new SolidBrush(Color.FromArgb(
                (int)(255 * (1 - (float)hp / DEFAULT_HP)),
                (int)(255f * hp / DEFAULT_HP),
                0)))
                g.FillRectangle(bar, 0, -10, (float)width * hp / DEFAULT_HP, 5);

            
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.BeTouched:
                    if (sender is MainCharacterStageObject)
                    {
                        sender.SignalProc(SignalType.SIGDAMAGE, 10, 0);
                    }
                    break;

                case EventType.Touched:
                    if (sender is MainCharacterStageObject)
                    {
                        sender.SignalProc(SignalType.SIGDAMAGE, 10, 0);
                    }
                    break;
            }

            return base.EventProc(type, sender, direction);
        }

        public override void SignalProc(SignalType type, int arg1, int arg2)
        {
            base.SignalProc(type, arg1, arg2);

            if (type == SignalType.SIGDAMAGE)
            {
                // Every damage signal counts, so two hits of 1 in the same frame bring DEFAULT_HP
                // 2 to 0.
                hp -= arg1;

                if (hp <= 0)
                {
                    owner.Remove(this);
                    // Keeps the drop to one item if damage signals arrive again after hp reaches
                    // 0.
                    if (!putskill)
                    {
                        putskill = true;
                        owner.Add(new SkillItemStageObject(X, Y, owner));
                    }
                }

            }
        }
    }
}
