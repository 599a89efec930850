/*
 * Defines the shared base for characters moving on a stage, plus one walking enemy built on it.
 * The base keeps position, size, speeds and a collision rectangle. Its Update adds gravity unless
 * the object stands on something or floats, and its EventProc stops vertical motion on up or down
 * collisions. SignalProc turns SIGKILL into lethal damage followed by removal, and SIGPUSH into a
 * change of speed. Subclasses call the base Update first and then set their own horizontal speed,
 * so gravity is already applied when they return speeds. AkudamaCharacterStageObject paces between
 * walls, hurts the main character on contact and drops a skill item when its health runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace renvoto
{
    abstract class CharacterStageObject : IStageObject
    {
        /// <summary>
        /// Cap on downward speed from gravity. The check comes before the add, so speed can pass
        /// the cap by one step, for example 99.9 + 0.5 = 100.4.
        /// </summary>
        const double MAX_SPEED_Y = 100;
        protected const int KEY_UP = (int)MainForm.KEYBOARD.Up;
        protected const int KEY_DOWN = (int)MainForm.KEYBOARD.Down;
        protected const int KEY_LEFT = (int)MainForm.KEYBOARD.Left;
        protected const int KEY_RIGHT = (int)MainForm.KEYBOARD.Right;
        protected const int KEY_Z = (int)MainForm.KEYBOARD.Z;
        protected const int KEY_X = (int)MainForm.KEYBOARD.X;
        /// <summary>
        /// Speeds per update are kept as doubles so that fractional gravity accumulates; Update
        /// hands back truncated integers.
        /// </summary>
        protected double speedX = 0;
        protected double speedY = 0;

        /// <summary>
        /// isSet is refreshed on each Update from whether something is directly below; isFloating,
        /// set by subclasses, turns gravity off.
        /// </summary>
        protected bool isSet = false;
        protected bool isFloating = false;

        /// <summary>
        /// Stage that holds this object; it is used for ground checks and removal, and subclasses
        /// use it to find the main character.
        /// </summary>
        protected Stage owner
        {
            get;
            private set;
        }

        
        public int X
        {
            get;
            set;
        }

        public int Y
        {
            get;
            set;
        }

        public int Width
        {
            get;
            protected set;
        }

        public int Height
        {
            get;
            protected set;
        }

        public bool Visibility
        {
            get;
            private set;
        }

        public bool CanCrash
        {
            get;
            private set;
        }

        public CollideRange Range
        {
            get;
            protected set;
        }

        public CharacterStageObject(int x, int y, Stage stg)
        {
            owner = stg;
            X = x;
            Y = y;
            Width = 32;
            Height = 32;
            Visibility = true;
            isFloating = false;
            CanCrash = false;
            // The default hit box is inset 3 pixels from the top-left corner of the 32x32 object;
            // subclasses with larger sprites replace it.
            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(3, 3, 29, 29);
        }

        public virtual void Update(int keyStatus, out int vx, out int vy)
        {
            // Standing on something leaves speedY unchanged here; EventProc sets it to zero on a
            // down collision.
            isSet = owner.IsOn(this, CollideDirection.Down);
            if (isSet)
            {
            }
            else
            {
                if (!isFloating)
                {
                    if (speedY < MAX_SPEED_Y)
                    {
                        // Gravity is weaker when the stage reports a lake: 0.3 per update instead
                        // of 0.5.
                        speedY += owner.IsLake ? 0.3 : 0.5;
                    }
                }
            }

            vx = (int)speedX;
            vy = (int)speedY;
        }
        /// <summary>
        /// Returns true for every event; subclasses return this value after their own handling.
        /// </summary>
        public virtual bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.Collided:
                    if (direction == CollideDirection.Down || direction == CollideDirection.Up)
                    {
                        speedY = 0;
                    }
                    break;
            }
            return true;
        }
        public virtual void SignalProc(SignalType type, int arg1, int arg2)
        {
            if (type == SignalType.SIGKILL)
            {
                // This goes through the virtual call, so a subclass override applies its own
                // damage rules and death handling first.
                this.SignalProc(SignalType.SIGDAMAGE, 99999, 0);

                // The damage above may already have removed this object, so removal happens only
                // if the stage still holds it.
                if(owner.Contains(this))
                    owner.Remove(this);
            }
            else if (type == SignalType.SIGPUSH)
            {
                // SIGPUSH adds arg1 and arg2 to the current speeds instead of replacing them.
                speedX += arg1;
                speedY += arg2;
            }
        }
        /// <summary>
        /// Fallback look for characters without their own drawing: a red box with both diagonals.
        /// </summary>
        public virtual void Draw(Graphics g, int width, int height)
        {
            g.DrawRectangle(Pens.Red, 0, 0, width, height);
            g.DrawLine(Pens.Red, 0, 0, width, height);
            g.DrawLine(Pens.Red, 0, height, width, 0);
        }
    }

    class AkudamaCharacterStageObject : CharacterStageObject
    {
        uint character_number = 41;
        double movespeed_max = 5;
        bool findedEffect = false;                 //特殊効果に対応するflag
        /// <summary>
        /// With only 2 points and no time gap between accepted hits, any damage of 2 or more in one
        /// signal kills.
        /// </summary>
        const int DEFAULT_HP = 2;   
        int hp = DEFAULT_HP;         //初期の体力量
        Direction moveDirection = Direction.Left; //左右どっち向いてるか保存しておくよ
        int animationCount = 0;//アニメーション用カウンタ
        /// <summary>
        /// Limits the skill item drop to one, even if more damage signals arrive after hp reaches
        /// zero.
        /// </summary>
        bool putskill = false;

        /// <summary>
        /// num sets the sprite-name prefix, so one class can show different characters; the default
        /// is 41.
        /// </summary>
        public AkudamaCharacterStageObject(int x, int y, Stage stg, int num = 41)
            : base(x, y, stg)
        {
            isFloating = false;
            hp = DEFAULT_HP;
            this.character_number = (uint)num;
            this.X = x;
            this.Y = y;
        }

        //更新関数
        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            // The enemy never stops: speed is always 5 in magnitude, and only the facing set by
            // collisions picks the sign.
            if (this.moveDirection == Direction.Left)
            {
                speedX = -movespeed_max;//移動速度を更新
            }
            else
            {
                speedX = movespeed_max;//移動速度を更新
            }

            if (MainForm.form.Effects.AvailableEffect is PEarthquakeEffect)
            {
                if (findedEffect == false)
                    speedY -= 5;
                findedEffect = true;
            }
            else
                findedEffect = false;

            vx = (int)speedX;
            vy = (int)speedY;
        }

        //アニメ付きの描画用
        public override void Draw(Graphics g, int width, int height)
        {
            string name;
            name = character_number.ToString();
            // Unlike the bosses, this enemy's facing follows its walking direction.
            if (moveDirection == Direction.Left)//向きで分ける
            {
                name += "0-";
            }
            else
            {
                name += "1-";
            }

            if (speedX == 0)//止まってたら
            {
                name += "1";
            }
            else
            {
                name += (animationCount > 15 ? "1" : "2");
            }
          
            animationCount++;
            if (animationCount >= 30)
                animationCount = 0;

            g.DrawImage(ImageManager.Search(name), 0, 0);

            g.FillRectangle(Brushes.White, 0, -10, width, 5);
            using (Brush bar = new SolidBrush(Color.FromArgb((int)(255 * (1 - (float)hp / DEFAULT_HP)), 
                (int)(255 * (float)hp / DEFAULT_HP), 0)))
                g.FillRectangle(bar, 0, -10, width * (float)hp / DEFAULT_HP, 5);
        }

        //イベント処理
        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.Collided:
                    // Turning around on a side collision makes the enemy pace between walls.
                    if (direction == CollideDirection.Left)
                    {
                        moveDirection = Direction.Right;
                    }
                    else if (direction == CollideDirection.Right)
                    {
                        moveDirection = Direction.Left;
                    }
                    break;
                // Either side of a touch with the main character sends it 10 damage, whichever of
                // the two moved into the other.
                case EventType.BeTouched:   //相手が触ったとき
                    if (sender is MainCharacterStageObject)
                    {
                        sender.SignalProc(SignalType.SIGDAMAGE, 10, 0);   //相手にダメージを与える
                    }
                    break;
                case EventType.BeCollided:
                    break;
                case EventType.Touched:     //相手に触れたとき
                    if (sender is MainCharacterStageObject)
                    {
                        sender.SignalProc(SignalType.SIGDAMAGE, 10, 0);   //相手にダメージを与える
                    }
                    break;
            }
            return base.EventProc(type, sender, direction);
        }

        //シグナル処理
        public override void SignalProc(SignalType type, int arg1, int arg2)   //自パーソンがダメージを受けたときの処理
        {
            base.SignalProc(type, arg1, arg2);
            if (type == SignalType.SIGDAMAGE)
            {
                hp -= arg1;
                if (hp <= 0)
                {
                    this.owner.Remove(this);
                    if (putskill == false)
                    {
                        putskill = true;
                        // The item appears at this enemy's last X and Y.
                        this.owner.Add(new SkillItemStageObject(X, Y, owner));   //アイテムを吐き出す
                        
                    }
                }

            }
        }

        //向きの列挙子
        enum Direction
        {
            Left = 2,
            Right = 1,
            Null = 0
        }
    }
}
