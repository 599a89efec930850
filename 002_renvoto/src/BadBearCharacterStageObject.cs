/*
 * Drives a large ground boss that switches between standing still while dropping
 * RakusekiBombStageObject bombs and walking toward the main character. Update first runs the base
 * gravity step, then advances a three-state machine on a shared update counter, turns the chosen
 * direction into horizontal speed and returns the truncated speeds. Draw picks a frame by facing
 * and motion and paints a health bar above the sprite. EventProc forces the stop state on side
 * collisions, and SignalProc accepts at most one hit per second, records the win in the stage data
 * set and removes the boss.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


namespace renvoto
{
    class BadBearCharacterStageObject : CharacterStageObject
    {
        /// <summary>
        /// Prefix of the sprite names built in Draw; for example, standing while to the right of
        /// the main character gives "52" + "0-" + "1" = "520-1".
        /// </summary>
        uint character_number = 52;
        double movespeed_max = 5;
        /// <summary>
        /// Set while a PEarthquakeEffect is active, so the upward kick in Update is applied only on
        /// the first update of each effect.
        /// </summary>
        bool findedEffect = false;                 //特殊効果に対応するflag
        const int DEFAULT_HP = 10;
        int hp = DEFAULT_HP;     //初期の体力量
        // 最後に damage(10)を受けた時間(ms)
        int damagedTime = 0;

        /// <summary>
        /// Current phase of the movement state machine; stateCount counts updates spent in it and
        /// stateCountLimit is the count at which it ends.
        /// </summary>
        state moveState = state.Stop;
        System.Random rand = new Random();
        int stateCount = 0;
        int stateCountLimit = 0;
        int animationCount = 0;//アニメーション用カウンタ
        /// <summary>
        /// Set on death so that Draw paints nothing for this object afterwards.
        /// </summary>
        bool isDead = false;
        direction moveDirection = direction.Left;

        public BadBearCharacterStageObject(int x, int y, Stage stg)
            : base(x, y, stg)
        {
            Width = 96;
            Height = 96;
            // Replaces the base class's inset 29x29 hit box with one covering the full 96x96
            // sprite.
            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 0, 96, 96);
            hp = DEFAULT_HP;
            moveState = state.Stop;
            moveDirection = direction.Left;
        }

        //更新関数
        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            if (moveState == state.Stop)
            {
                // Each state sets its limit at count 0. A change of state sets the count to -1, so
                // the increment at the end of this update makes it 0 for the next state.
                if (stateCount == 0)
                    stateCountLimit = 100;
                moveDirection = direction.Null;
                // While stopped, a bomb drops every fourth update at a random X within -480..479
                // of the boss and a fixed Y of 32; counts 0, 4, ..., 100 give 26 bombs per full
                // stop.
                if (stateCount % 4 == 0)
                    BombStageObject.Go(new RakusekiBombStageObject(X + rand.Next(-480, 480), 32, owner, this));
                if (stateCount >= stateCountLimit)
                {
                    stateCount = -1;
                    // Walks toward the main character: a boss to its right (positive X difference)
                    // walks left.
                    moveState = (X - owner.MainCharacter.X > 0) ? state.WalkLeft : state.WalkRight;
                }
            }
            else if (moveState == state.WalkLeft)
            {
                // rand.Next excludes the upper bound, so a walk lasts 500 to 1199 updates unless a
                // side collision ends it early.
                if (stateCount == 0)
                    stateCountLimit = rand.Next(500, 1200);
                moveDirection = direction.Left;
                if (stateCount >= stateCountLimit)
                {
                    stateCount = -1;
                    moveState = state.Stop;
                }
            }
            else if (moveState == state.WalkRight)
            {
                if (stateCount == 0)
                    stateCountLimit = rand.Next(500, 1200);
                moveDirection = direction.Right;
                if (stateCount >= stateCountLimit)
                {
                    stateCount = -1;
                    moveState = state.Stop;
                }
            }

            // direction.Null, which is set while stopped, falls through to zero horizontal speed.
            if (moveDirection == direction.Left)
            {
                speedX = -movespeed_max;//移動速度を更新
            }
            else if (moveDirection == direction.Right)
            {
                speedX = movespeed_max;//移動速度を更新
            }
            else
                speedX = 0;

            // Edge-triggered: the 5-unit upward kick to speedY happens once when the effect
            // appears, not on every update it stays active; clearing the flag when the effect ends
            // re-arms it.
            if (MainForm.form.Effects.AvailableEffect is PEarthquakeEffect)
            {
                if (findedEffect == false)
                    speedY -= 5;
                findedEffect = true;
            }
            else
                findedEffect = false;

            // Speeds are truncated toward zero, so a vertical speed of 0.5 returns 0 and -4.5
            // returns -4.
            vx = (int)speedX;
            vy = (int)speedY;

            stateCount++;
        }

        //アニメ付きの描画用
        public override void Draw(Graphics g, int width, int height)
        {
            if (isDead) return;
            string name;
            name = character_number.ToString();

            // Facing follows the main character's position, not the walking direction: a boss to
            // its right uses the "0-" frames.
            if (this.X - owner.MainCharacter.X > 0)//向きで分ける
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
                // While moving, frames alternate over the 30-update cycle: counts 0..15 show "2"
                // and 16..29 show "1".
                name += (animationCount > 15 ? "1" : "2");
            }

            animationCount++;
            if (animationCount >= 30)
                animationCount = 0;

            g.DrawImage(ImageManager.Search(name), 0, 0);

            // The 5-pixel white strip 10 pixels above the sprite is the empty health bar. The
            // filled part drawn over it shrinks with hp and shifts from green to red; at hp 5 of
            // 10 it is half the width, with red and green both 127.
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
                    // Hitting something on the left or right ends the walk by switching to Stop;
                    // the base handler still zeroes vertical speed for up and down hits.
                    if (direction == CollideDirection.Left)
                    {
                        moveState = state.Stop;
                        stateCount = 0;
                    }
                    else if (direction == CollideDirection.Right)
                    {
                        moveState = state.Stop;
                        stateCount = 0;
                    }
                    break;
                case EventType.BeCollided:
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
                // TickCount differences are in milliseconds, so any damage within 1000 ms of the
                // last accepted hit is dropped.
                if (System.Environment.TickCount - damagedTime > 1000) // 約 1000 ms 以上の間隔を空けずに damage を受けると体力がなくならないように
                {               // 調節
                    hp -= arg1;
                    damagedTime = System.Environment.TickCount;
                }
                if (hp <= 0)
                {
                    isDead = true;
                    // Records the defeat under the key "badBareWon" in the current stage data set
                    // before the boss leaves the stage.
                    StageManager.CurrentDataSet.Set("badBareWon", 1);
                    this.owner.Remove(this);
                }

            }
        }

        /// <summary>
        /// Facing values used only inside this class; Null means no horizontal movement.
        /// </summary>
        enum direction
        {
            Left = 2,
            Right = 1,
            Null = 0
        }

        enum state
        {
            WalkRight,
            WalkLeft,
            Stop
        }
    }
}
