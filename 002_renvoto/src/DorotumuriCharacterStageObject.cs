/*
 * An enemy that patrols horizontally between two x bounds. It switches on only when the main
 * character is within 640 by 480 of its spawn point but more than 352 px away horizontally or 272
 * px vertically. While active it walks at a fixed speed and turns at rangeL or rangeR, or when it
 * bumps into something. It kicks upward once per earthquake effect and sends damage to the main
 * character on contact. Draw picks a two-frame sprite by direction and overlays an hp bar. Losing
 * its hp removes it and drops one skill item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace renvoto
{
    class DorotumuriCharacterStageObject : CharacterStageObject
    {
        enum Direction { Right = 1, Left = 2, Null = 0 }

        const int DEFAULT_HP = 2;

        int hp;
        int defaultX;
        int defaultY;
        int rangeL;
        int rangeR;
        /// <summary>
        /// Horizontal walking speed; each active frame sets speedX to plus or minus this value.
        /// </summary>
        double movespeed_max = 3;
        int damagedTime = 0;
        /// <summary>
        /// While false, Update leaves vx and vy as base.Update set them and Draw draws nothing.
        /// </summary>
        bool actived = false;
        /// <summary>
        /// Latches the earthquake effect so the upward kick happens on its first frame only, not on
        /// every frame it stays active.
        /// </summary>
        bool findedEffect = false;
        Direction moveDirection = DorotumuriCharacterStageObject.Direction.Left;
        int animationCount = 0;
        /// <summary>
        /// Guards the drop so that further SIGDAMAGE after death adds no second item.
        /// </summary>
        bool putskill = false;

        public DorotumuriCharacterStageObject(int x, int y, Stage stg, int range_L, int range_R)
            : base(x, y, stg)
        {
            isFloating = true;

            hp = DEFAULT_HP;
            defaultX = x;
            defaultY = y;
            rangeL = range_L;
            rangeR = range_R;
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            // Because && binds tighter than ||, the horizontal test applies only while active,
            // while a vertical gap over 480 clears the flag in any state.
            if (actived && Math.Abs(X - owner.MainCharacter.X) > 640 || Math.Abs(Y - owner.MainCharacter.Y) > 480) actived = false;

            if (!actived && Math.Abs(defaultX - owner.MainCharacter.X) < 640 && Math.Abs(defaultY - owner.MainCharacter.Y) < 480)
            {
                // Example: with the main character 400 px right of the spawn and level with it,
                // 400 is under 640 and over 352, so the enemy reappears at its spawn heading left;
                // at 300 px away it stays inactive.
                if (Math.Abs(defaultX - owner.MainCharacter.X) > 352 || Math.Abs(defaultY - owner.MainCharacter.Y) > 272)
                {
                    actived = true;
                    X = defaultX;
                    Y = defaultY;
                    moveDirection = Direction.Left;
                }
            }
            if (actived)
            {
                if (moveDirection == Direction.Left)
                {
                    // Past the left bound it turns at once, already moving right this frame.
                    if (X < rangeL)
                    {
                        speedX = movespeed_max;
                        moveDirection = Direction.Right;
                    }
                    else
                    {
                        speedX = (-movespeed_max);
                    }
                }
                else
                {
                    if (X > rangeR)
                    {
                        speedX = (-movespeed_max);
                        moveDirection = Direction.Left;
                    }
                    else
                    {
                        speedX = (movespeed_max);
                    }
                }

                if (MainForm.form.Effects.AvailableEffect is PEarthquakeEffect)
                {
                    // Subtracts 5 from speedY only on the first frame the earthquake is seen.
                    if(!findedEffect)speedY -= 5;
                    findedEffect = true;
                }
                else
                {
                    findedEffect = false;
                }
                
                // Speeds are truncated to int for the stage's move step, so fractions are dropped.
                vx = (int)speedX;
                vy = (int)speedY;
            }
        }

        public override void Draw(Graphics g, int width, int height)
        {
            if (!actived) return;
            string filename = "";
            if (moveDirection == Direction.Left)
            {
                // animationCount cycles from 0 to 29: frames 0 to 15 use the -1 image and 16 to 29
                // use the -2 image, so the first pose lasts slightly longer.
                if (animationCount < 16)
                {
                    filename = "940-1";
                }
                else
                {
                    filename = "940-2";
                }
            }
            if (moveDirection == Direction.Right)
            {
                if (animationCount < 16)
                {
                    filename = "941-1";
                }
                else
                {
                    filename = "941-2";
                }
            }
            animationCount++;
            if (animationCount >= 30) animationCount = 0;

            // Drawn at the origin because the stage has already translated the Graphics to this
            // object's position.
            g.DrawImage(ImageManager.Search(filename), 0, 0);
            g.FillRectangle(Brushes.White, 0, -10, width, 5);
            // The bar above the sprite is scaled by hp/DEFAULT_HP and goes from green toward red
            // as hp falls: at hp 1 the colour is (127,127,0) and the bar is half width.
            using (Brush bar = new SolidBrush(Color.FromArgb(
                (int)(255f * (1 - (float)hp / DEFAULT_HP)),
                (int)(255f * hp / DEFAULT_HP),
                0)))
                g.FillRectangle(bar, 0, -10, (float)width * hp / DEFAULT_HP, 5);
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.Collided:
                    // A hit on the left turns it right and a hit on the right turns it left; the
                    // speed follows on the next Update.
                    if (direction == CollideDirection.Left)
                    {
                        moveDirection = Direction.Right;
                    }
                    else if (direction == CollideDirection.Right)
                    {
                        moveDirection = Direction.Left;
                    }
                    break;
                // Contact in either direction, touching or being touched, sends SIGDAMAGE 10 to
                // the main character.
                case EventType.BeTouched:
                    if (sender is MainCharacterStageObject)
                    {
                        sender.SignalProc(SignalType.SIGDAMAGE, 10, 0);
                    }
                    break;
                case EventType.BeCollided:
                    break;
                case EventType.Touched:
                    if (sender is MainCharacterStageObject)
                    {
                        sender.SignalProc(SignalType.SIGDAMAGE, 10, 0);
                    }
                    break;
                default:
                    break;
            }
            return base.EventProc(type, sender, direction);
        }


        public override void SignalProc(SignalType type, int arg1, int arg2)
        {
            base.SignalProc(type, arg1, arg2);
            switch (type)
            {
                case SignalType.SIGDAMAGE:
                    // With DEFAULT_HP at 2, a single SIGDAMAGE whose arg1 is 2 or more removes it
                    // in one hit.
                    hp -= arg1;
                    damagedTime = Environment.TickCount;
                    Debug.WriteLine(hp.ToString());

                    if (hp <= 0)
                    {
                        // It is removed from the stage first, then a skill item is added at its
                        // last position.
                        owner.Remove(this);
                        if (!putskill)
                        {
                            putskill = true;
                            owner.Add(new SkillItemStageObject(X, Y, owner));
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
