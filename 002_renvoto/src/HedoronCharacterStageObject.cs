/*
 * A stationary enemy that cycles between hidden and exposed. Update advances hideCount from 0 to
 * 200 and then wraps it; values under 100 mean hidden. Update zeroes vx and vy after base.Update,
 * so the enemy never moves. Only while exposed does it show the hp bar, hurt the main character on
 * touch and take damage. At hp 0 it removes itself and drops one SkillItemStageObject at its
 * position.
 */
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    class HedoronCharacterStageObject:CharacterStageObject
    {
        private const int DEFAULT_HP = 2;

        private int hp;

        private uint character_number = 41;

        private int hideCount = 0;

        int animationCount = 0;

        /// <summary>
        /// Keeps the skill item drop to one, even if further damage signals arrive after hp reaches
        /// 0.
        /// </summary>
        bool putskill = false;

        public HedoronCharacterStageObject(int x, int y, Stage stg):base(x,y,stg)
        {
            isFloating = false;
            hp = DEFAULT_HP;
            X = x;
            Y = y;

        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            // Zeroed after base.Update so the enemy stays put whatever the base computed.
            vx = 0;
            vy = 0;

            // hideCount takes the values 0 through 200, so one cycle is 201 frames: 100 hidden and
            // 101 exposed.
            hideCount ++;
            if (hideCount > 200) hideCount = 0;

        }

        public override void Draw(Graphics g, int width, int height)
        {
            string key = character_number.ToString();

            if (hideCount < 100)
            {
                key = "950-1";
            }
            else
            {
                // Image "950-2" is shown for the first and last five exposed counts (100–104 and
                // 196–200), and "950-3" in between.
                if (hideCount < 105 || hideCount > 195)
                {
                    key = "950-2";
                }
                else
                {
                    key = "950-3";
                }
            }

            //animation
            animationCount++;
            if (animationCount >= 30) animationCount = 0;

            g.DrawImage(ImageManager.Search(key), 0, 0);

            // The bar goes from green to red as hp falls. With hp 1: red 127, green 127,
            // half width. With hp 2: red 0, green 255, full width.
            if (hideCount >= 100)
            {
                g.FillRectangle(Brushes.White, 0, -10, width, 5);
                using (Brush bar = new SolidBrush(Color.FromArgb(
                    (int)(255 * (1 - (float)hp / DEFAULT_HP)),
                    (int)(255f * hp / DEFAULT_HP),
                    0)))
                    g.FillRectangle(bar, 0, -10, (float)width * hp / DEFAULT_HP, 5);
            }
        }




        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.BeTouched:
                    if (sender is MainCharacterStageObject)
                    {
                        // Touch deals 10 damage only while exposed. While hidden, touch does
                        // nothing to the player.
                        if(hideCount >= 100)
                            sender.SignalProc(SignalType.SIGDAMAGE, 10, 0);
                    }
                    break;

                case EventType.Touched:
                    if (sender is MainCharacterStageObject)
                    {
                        if (hideCount >= 100)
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
                // Hits while hidden are ignored, but the hp check below still runs.
                if (hideCount >= 100)
                    hp -= arg1;

                if (hp <= 0)
                {
                    owner.Remove(this);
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
