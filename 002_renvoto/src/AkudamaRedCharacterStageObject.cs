/*
 * An enemy that walks left or right at a fixed speed, turns around when it collides on its left or
 * right side, and fires a HariBombStageObject toward the side it faces every 101 updates. Contact
 * with the main character, in either touch direction, sends that character 10 damage. Its own hp
 * drops by each SIGDAMAGE amount, and at zero or below it leaves the stage and drops one
 * SkillItemStageObject. Draw builds a sprite name from character_number, facing and walk frame,
 * then draws an hp bar above the sprite.
 */
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// 凶暴な紫アクダマ（凶アクダマ）
    /// </summary>
    class AkudamaRedCharacterStageObject : CharacterStageObject
    {
        const int DEFAULT_HP = 2; /*紫アクダマのHP=2*/

        /// <summary>
        /// num becomes the numeric prefix of every sprite name that Draw builds, so a different num
        /// selects a different image set.
        /// </summary>
        public AkudamaRedCharacterStageObject(int x, int y, Stage stg, int num=45)
            : base(x, y, stg)
        {
            isFloating = false;
            character_number = (uint)num;
            hp = DEFAULT_HP;
            X = x;
            Y = y;
        }

        uint character_number = 45;
        int hp;

        /// <summary>
        /// 紫アクダマの最大速度
        /// </summary>
        double movespeed_max = 5;

        bool findedEffect = false;
        Direction moveDirection = Direction.Left;

        int actionCount = 0;

        int animationCount = 0;

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            if (moveDirection == Direction.Left)
            {
                speedX = -movespeed_max;
            }
            else
            {
                speedX = movespeed_max;
            }

            // The latch makes the earthquake change to speedY happen once per active effect, not
            // once per frame. When the effect is gone the latch clears, so the next earthquake
            // applies the change again.
            if (MainForm.form.Effects.AvailableEffect is PEarthquakeEffect)
            {
                if (!findedEffect)
                    speedY -= 5;

                findedEffect = true;
            }
            else
            {
                findedEffect = false;
            }

            vx = (int)speedX;
            vy = (int)speedY;

            // The pre-increment fires the bomb when the count reaches 101, and the reset to 0
            // repeats that every 101 updates. The bomb starts one Width beyond the side the enemy
            // faces.
            if(++actionCount>100)
            {
                if(moveDirection==Direction.Right)
                {
                    BombStageObject.Go(new HariBombStageObject(X + Width, Y, owner, this, true));
                }else
                {
                    BombStageObject.Go(new HariBombStageObject(X - Width, Y, owner, this, false));
                }
                actionCount = 0;
            }
        }

        public override void Draw(Graphics g, int width, int height)
        {
            string picturename = character_number.ToString();

            if (moveDirection == Direction.Left)
            {
                picturename += "0-";
            }
            else
            {
                picturename += "1-";
            }

            // A stationary enemy always shows frame 1. While moving, animationCount 0 to 15 picks
            // frame 2 and 16 to 29 picks frame 1. With num 45 facing right, the name runs 451-2
            // and then 451-1 over a 30-draw cycle.
            if (speedX == 0)
            {
                picturename += "1";
            }
            else
            {
                picturename += animationCount > 15 ? "1" : "2";
            }

            animationCount++;

            if (animationCount >= 30)
                animationCount = 0;

            g.DrawImage(ImageManager.Search(picturename), 0 , 0);

            g.FillRectangle(Brushes.White, 0, -10, width, 5);
            // The bar width is hp/2 of the full width, for HP 2. The red part is 0 for hp 2, 127 for
            // hp 1 and 255 for hp 0.
            using (Brush bar = new SolidBrush(Color.FromArgb((int)(255 * (1 - hp / (float)DEFAULT_HP)), (int)(255 * hp / (float)DEFAULT_HP), 0)))
                g.FillRectangle(bar, 0, -10, width * hp / (float)DEFAULT_HP, 5);
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {

            switch (type)
            {
                case EventType.Collided:
                    // A hit on the left side sends it right and a hit on the right sends it left;
                    // other collision directions leave the heading unchanged.
                    if (direction == CollideDirection.Left)
                    {
                        moveDirection = Direction.Right;
                    }
                    else if (direction == CollideDirection.Right)
                    {
                        moveDirection = Direction.Left;
                    }
                    break;
                // Both touch events damage the main character by 10, so the hit lands whichever of
                // the two events is raised.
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
            }
            return base.EventProc(type, sender, direction);
        }

        enum Direction
        {
            Null = 0,
            Right = 1,
            Left = 2
        }

        bool putskill = false;
        public override void SignalProc(SignalType type, int arg1, int arg2)
        {
            base.SignalProc(type, arg1, arg2);
            
            if(type==SignalType.SIGDAMAGE)
            {
                // With DEFAULT_HP 2, two signals of 1 or one signal of 2 bring hp to 0 and trigger
                // removal.
                hp-=arg1;

               if(hp <= 0)
               {
                   owner.Remove(this);
                   // putskill stops a further damage signal arriving after removal from adding a
                   // second item.
                   if(!putskill)
                   {
                       putskill = true;
                       owner.Add(new SkillItemStageObject(X, Y, owner));
                   }
               }
            }
        }


    }
}
