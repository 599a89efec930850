/*
 * A ground enemy that waits out a counter, leaps forward in its facing direction, then brakes to a
 * stop. Update drives the leap timer and the braking. EventProc turns it around when it hits a
 * side wall, flags a landing, and hurts the main character on contact. SignalProc takes damage,
 * and at zero HP removes the object and drops one skill item. Draw picks the sprite from the
 * facing direction, the landing flag and the counter, and puts a health bar above it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace renvoto
{
    class BanakeCharacterStageObject : CharacterStageObject
    {
        enum Direction
        {
            Left = 2, Right = 1, Null = 0
        }

        /// <summary>
        /// Starting HP, and also the full-scale value for the health bar ratio in Draw.
        /// </summary>
        const int DEFAULT_HP = 5;
        int hp;
        double movespeed_max = 8;
        double jump_max = 8;
        double brake_max = 0.2;
        /// <summary>
        /// The enemy starts facing left, and only side collisions in EventProc change this.
        /// </summary>
        Direction moveDirection = Direction.Left;
        /// <summary>
        /// Counts updates between leaps; after Update it always lies in 0..150, which Draw reads to
        /// choose the wind-up frames.
        /// </summary>
        private int actionCount = 0;
        /// <summary>
        /// Set by a downward collision and cleared by the next Draw, so a landing resets the sprite
        /// exactly once.
        /// </summary>
        bool falled = false;
        string imageName = "960-1";
        /// <summary>
        /// Keeps the skill item to a single drop, even if more damage signals arrive after HP
        /// reaches zero.
        /// </summary>
        bool putskill = false;

        public BanakeCharacterStageObject(int x, int y, Stage stg)
            : base(x, y, stg)
        {
            isFloating = false;
            hp = DEFAULT_HP;
            X = x; Y = y;
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            // The counter reaches 151 once every 151 updates; it is then reset and the leap speeds
            // are set in one step.
            if (++actionCount > 150)
            {                
                    actionCount = 0;

                    if (moveDirection == Direction.Left)
                    {
                        speedX = -movespeed_max;
                    }
                    else
                    {
                        speedX = movespeed_max;
                    }
                    // Negative Y points up on screen, so this launches the jump.
                    speedY = -jump_max;
                
            }

            // Friction pulls the horizontal speed toward zero by 0.2 each update, and the clamp
            // stops it from crossing zero. A leap at -8 stops after 40 updates. If a wall flips
            // the direction mid-leap, a speed of -5 becomes -5.2 under the Right branch and is
            // clamped to 0 at once.
            if (moveDirection == Direction.Left)
            {
                speedX += brake_max;
                if (speedX > 0) speedX = 0;           
                
            }
            else
            {
                speedX -= brake_max;
                if (speedX < 0) speedX = 0;                   
            }


            // The cast truncates toward zero, so speeds under 1 in size give no movement.
            vx = (int)speedX;
            vy = (int)speedY;
        }

        public override void Draw(Graphics g, int width, int height)
        {
            if (falled)
            {
                if (moveDirection == Direction.Left)
                {
                    imageName = "960-1";

                }
                else
                {
                    imageName = "961-1";
                }
                falled = false;
            }
            else if (moveDirection == Direction.Left)
            {
                // Frame 3 shows on the update before the leap (counter 150), and frame 2 shows for
                // counters 121 to 149. After that, the name stays as it is until a landing resets
                // it.
                if (actionCount == 150)
                {
                    imageName = "960-3";
                }
                else if(actionCount>120)
                {
                    imageName = "960-2";
                }
            }
            else
            {
                if (actionCount == 150)
                {
                    imageName = "961-3";
                }
                else if (actionCount > 120)
                {
                    imageName = "961-2";
                }
            }

                 
                    

            
            g.DrawImage(ImageManager.Search(imageName), 0, 0);

            
            g.FillRectangle(Brushes.White, 0, -10, width, 5);
            // Red grows and green shrinks as HP falls. At hp 2 of 5 the colour is red 153, green
            // 102, and the bar fills 40% of the width.
            g.FillRectangle(new SolidBrush(Color.FromArgb((int)(255 * (1 - hp / (float)DEFAULT_HP)), (int)(255 * hp / (float)DEFAULT_HP), 0)),
                0, -10, width * (hp / (float)DEFAULT_HP), 5);
        
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.Collided:
                    // Being blocked on the left turns the enemy right, and being blocked on the
                    // right turns it left.
                    if (direction == CollideDirection.Left)
                    {
                        moveDirection = Direction.Right;
                    }
                    else if (direction == CollideDirection.Right)
                    {
                        moveDirection = Direction.Left;
                    }
                    else if (direction == CollideDirection.Down)
                    {
                        falled = true;
                    }
                    break;

                case EventType.BeTouched:
                    // Either touch direction deals 10 damage to the main character. Contact with
                    // any other object does nothing.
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
            }

            return base.EventProc(type, sender, direction);
        }

        public override void SignalProc(SignalType type, int arg1, int arg2)
        {
            base.SignalProc(type, arg1, arg2);

            if (type == SignalType.SIGDAMAGE)
            {
                hp -= arg1;
                // Removal happens before the item is added. The item appears at the enemy's last X
                // and Y.
                if (0 >=hp)
                {
                    owner.Remove(this);                 

                    if (!putskill)
                    {
                        putskill = true;
                        owner.Add(new SkillItemStageObject(X,Y, owner));
                    }
                }
            }
        }
    }
}
