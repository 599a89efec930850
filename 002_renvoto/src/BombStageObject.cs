/*
 * Models a bomb that a character throws into a stage. After construction, Go plays the bomb's
 * sound if it has one and adds the bomb to its owner stage. Each Update reports the fixed speed
 * and counts TTL down, and the bomb removes itself from the stage when TTL reaches zero. EventProc
 * removes the bomb on a block collision when KilledByBlock is set. On a touch it damages a
 * character only when the bomb crosses sides between the main character and the others.
 * KaminariBombStageObject fills in one concrete set of these values.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// gameCharacter.Throwから委譲するBombの定義をするクラス。
    /// </summary>
    class BombStageObject : IStageObject
    {
        /// <summary>
        /// Stage the bomb is added to by Go and removed from by Die.
        /// </summary>
        protected Stage owner;
        /// <summary>
        /// The thrower; touches from it neither take damage nor remove the bomb.
        /// </summary>
        protected IStageObject ownerCharacter;

        /// <summary>
        /// Must run after the subclass constructor has set sound, because an empty sound skips
        /// playback.
        /// </summary>
        public static void Go(BombStageObject bomb)
        {
            if (bomb.sound != "") MainForm.PlayEffectSound(bomb.sound, false);
            bomb.owner.Add(bomb);
        }

        int x;
        public int X
        {
            get { return x; }
            set { x = value; }
        }

        int y;
        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        int width;
        public int Width
        {
            get { return width; }
            protected set { width = value; }
        }

        int height;
        public int Height
        {
            get { return height; }
            protected set { height = value; }
        }

        bool visibility;
        public bool Visibility
        {
            get { return visibility; }
            protected set { visibility = value; }
        }

        /// <summary>
        /// Always false for every bomb.
        /// </summary>
        public bool CanCrash
        {
            get { return false; }
        }
        bool killedByBlock;

        public bool KilledByBlock
        {
            get { return killedByBlock; }
            protected set { killedByBlock = value; }
        }

        bool killedByCharacter;

        public bool KilledByCharacter
        {
            get { return killedByCharacter; }
            protected set { killedByCharacter = value; }
        }
        int damage;
        public int Damage 
        {
            get { return damage; }
            set { damage = value; }
        }
        /// <summary>
        /// Counted in Update calls, not time: with 10000 the bomb dies on its 10000th Update unless
        /// something removes it sooner.
        /// </summary>
        protected int TTL = 10000;
        protected string sound = "";
        protected int SpeedX = 0;
        protected int SpeedY = 0;
        private CollideRange range = null;
        public CollideRange Range
        {
            get { return range; }
            protected set { range = value;}
        }
        protected Bitmap picture = null;
        public BombStageObject(int x, int y, Stage stg, IStageObject character)
        {
            X = x;
            Y = y;
            owner = stg;
            ownerCharacter = character;
        }

        /// <summary>
        /// Velocity is still reported for the update in which TTL reaches zero; for example TTL 1
        /// becomes 0, Die removes the bomb, and vx, vy keep SpeedX, SpeedY.
        /// </summary>
        public virtual void Update(int keyStatus, out int vx, out int vy)
        {
            vx = SpeedX;
            vy = SpeedY;
            if ((--TTL) <= 0) Die();
        }

        public virtual void Draw(System.Drawing.Graphics g, int width, int height)
        {
            // Drawn unscaled at the origin; the width and height arguments are ignored here.
            if (picture != null)
            {
                g.DrawImage(picture, 0, 0);
            }
        }

        public virtual bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                // A collision from either side is handled the same way.
                case EventType.Collided:
                case EventType.BeCollided:
                    if(KilledByBlock)
                    {
                        Die();
                    }
                    break;
                case EventType.Touched:
                case EventType.BeTouched:
                    // Only characters other than the thrower can be damaged.
                    if (sender != ownerCharacter && sender is CharacterStageObject)
                    {
                        // Damage is sent only when exactly one of thrower and sender is the main
                        // character: a bomb from the main character hurts other characters, and
                        // any other thrower's bomb hurts only the main character, so two non-main
                        // characters never damage each other.
                        if ((ownerCharacter is MainCharacterStageObject && !(sender is MainCharacterStageObject))||(!(ownerCharacter is MainCharacterStageObject)&&sender is MainCharacterStageObject))(sender as CharacterStageObject).SignalProc(SignalType.SIGDAMAGE, this.Damage, 0);
                    }
                    // Checked apart from the damage test, so any non-thrower sender, even a
                    // non-character, removes the bomb when KilledByCharacter is set.
                    if (KilledByCharacter && sender != ownerCharacter)
                    {
                        Die();
                    }
                    break;
                default:
                    break;
            }
            return true;
        }

        public virtual void SignalProc(SignalType type, int arg1, int arg2)
        {

        }

        /// <summary>
        /// Removal from the owner stage is the only cleanup.
        /// </summary>
        protected void Die()
        {
            owner.Remove(this);
        }
    }

    class KaminariBombStageObject : BombStageObject
    {
        public KaminariBombStageObject(int x, int y, Stage stg, IStageObject character)
            : base(x, y, stg, character)
        {
            KilledByBlock = true;
            KilledByCharacter = false;
            Damage = 15;
            Visibility = true;
            TTL = 10000;
            sound = "";
            Width = 32;
            Height = 32;
            // The hit box is narrower than the 32×32 picture: it spans x 10 to 22 and the full
            // height.
            Range = new FreeRectangleCollideRange(this);
            (Range as FreeRectangleCollideRange).Rect = new System.Drawing.RectangleF(10, 0, 12, 32);
            SpeedX = 0;
            // Moves 15 units along Y per update with no X movement.
            SpeedY = 15;
            picture = ImageManager.Search("872");
        }
    }

}
