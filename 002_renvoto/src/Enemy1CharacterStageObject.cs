/*
 * A walking enemy that acts only while the main character is near its spawn point. Each Update
 * first decides activation and then, if active, sets the walking speed. The enemy walks at 5
 * pixels per frame and turns around on side collisions. It hops once when a PEarthquakeEffect
 * becomes the active effect, and it hurts the main character on touch. Damage is accepted at most
 * once per 1000 ms, and at hp 0 the enemy removes itself from its stage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    class Enemy1CharacterStageObject:CharacterStageObject
    {
        /// <summary>
        /// Also used as the full-scale value of the hp bar in Draw.
        /// </summary>
        private const int DEFAULT_HP = 2;
        private int hp;

        //look
        private int defaultX = 0;
        /// <summary>
        /// Together with defaultX, the spawn point. Activation measures the player's distance from
        /// here, and activation moves the enemy back here.
        /// </summary>
        private int defaultY = 0;

        private uint character_number = 41;

        private enum direction
        {
            Null = 0,
            Left = 2,
            Right = 1
        }

        private double movespeed_max = 5;
         
        /// <summary>
        /// Environment.TickCount at the last accepted hit. SignalProc ignores damage until more
        /// than 1000 ms have passed since then.
        /// </summary>
        private int damagedTime = 0;


        /// <summary>
        /// While false, Draw shows nothing and Update leaves vx and vy as base.Update set them.
        /// </summary>
        private bool actived = false;
        /// <summary>
        /// Records that the earthquake effect was already seen, so the hop is applied once per
        /// effect and not on every frame it stays active.
        /// </summary>
        private bool findedEffect = false;

        private direction moveDirection = direction.Left;

        int animationCount = 0;
        public Enemy1CharacterStageObject(int x, int y, Stage stg):base(x,y,stg)
        {
            isFloating = false;
            hp = DEFAULT_HP;
            defaultX = x;
            defaultY = y;
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            // The base update sets vx and vy first. They are overwritten below only while active.
            base.Update(keyStatus, out vx, out vy);



            //actived
            if (actived &&
                (Math.Abs(X - owner.MainCharacter.X) > 640 || Math.Abs(Y - owner.MainCharacter.Y) > 480)) actived = false;


            // Deactivation above tests the current position, while activation tests the spawn
            // point. The player must be within 640 by 480 of the spawn point but farther than 352
            // across or 272 down. For example, a player 400 pixels to the right activates the
            // enemy, and one 100 pixels away does not.
            if (!actived &&
                Math.Abs(defaultX - owner.MainCharacter.X) < 640 &&
                Math.Abs(defaultY - owner.MainCharacter.Y) < 480)
            {
                if (Math.Abs(defaultX - owner.MainCharacter.X) > 640 - 288 ||
                    Math.Abs(defaultY - owner.MainCharacter.Y) > 480 - 208)
                {
                    actived = true;
                    X = defaultX;
                    Y = defaultY;
                    moveDirection = direction.Left;
                }
            }





            if (actived)
            {

                //move
                if (moveDirection == direction.Left)
                {
                    speedX = -movespeed_max;
                }
                else
                {
                    speedX = movespeed_max;
                }

                // speedY is lowered by 5 only on the first active frame that finds this effect at
                // the front of the effect stack.
                if (MainForm.form.Effects.AvailableEffect is renvoto.PEarthquakeEffect)
                {
                    if (!findedEffect) speedY -= 5;
                    findedEffect = true;
                }
                else
                {
                    findedEffect = false;
                }

                // The cast truncates, so a speed of 5.0 moves exactly 5 pixels and any fraction is
                // dropped.
                vx = (int)(speedX);
                vy = (int)(speedY);
            }
        }

        public override void Draw(Graphics g, int width, int height)
        {
            if (actived)
            {
                string key = character_number.ToString();


                // The key is the character number, then 0 for left or 1 for right, a dash, then
                // the frame. Walking left with animationCount 20 gives "410-1". Standing still
                // always uses frame 1.
                if (moveDirection == direction.Left)
                {
                    key += "0-";
                }
                else
                {
                    key += "1-";
                }

                if (speedX == 0)
                {
                    key += "1";
                }
                else
                {
                    key += (animationCount > 15) ? ("1") : ("2");
                }

                //animation
                animationCount++;
                if (animationCount >= 30) animationCount = 0;

                g.DrawImage(ImageManager.Search(key), 0, 0);

                g.FillRectangle(Brushes.White, 0, -10, width, 5);
                // The bar goes from green to red as hp falls. With DEFAULT_HP 2 and hp 1: red 127,
                // green 127, half width.
                using (Brush bar = new SolidBrush(Color.FromArgb(
                    (int)(255 * (1 - (float)hp / DEFAULT_HP)),
                    (int)(255f * hp / DEFAULT_HP),
                    0)))
                    g.FillRectangle(bar, 0, -10, (float)width * hp / DEFAULT_HP, 5);
            }
        }




        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch(type)
            {
                case EventType.Collided:
                    // A collision on its left side sends it right, and one on its right side sends
                    // it left. Other directions keep its heading.
                    if (direction == CollideDirection.Left) { moveDirection = Enemy1CharacterStageObject.direction.Right; } 
                    else if(direction == CollideDirection.Right) { moveDirection = Enemy1CharacterStageObject.direction.Left; }
                    break;

                case EventType.BeTouched:
                    if (sender is MainCharacterStageObject)
                    {
                        // Touching in either direction deals 10 damage to the main character.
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

            if(type == SignalType.SIGDAMAGE)
            {
                // A hit within 1000 ms of the last accepted one is ignored, but the hp check below
                // still runs.
                if (Environment.TickCount - damagedTime > 1000)
                {
                    hp -= arg1;
                    damagedTime = Environment.TickCount;
                }
                
                // With DEFAULT_HP 2, a single accepted hit of 2 or more brings hp to 0 or below
                // and removes the enemy.
                if (hp <= 0)
                    owner.Remove(this);
            }
        }
    }
}
