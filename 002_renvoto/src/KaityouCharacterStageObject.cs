/*
 * Controls a floating, stationary boss that cycles through three attacks after a short idle phase
 * and dies after enough damage. Update runs the base step with gravity off and then a state
 * machine. Each phase sets its length at count 1 and resets the count to 0 on exit, so the final
 * increment starts the next phase at 1. The phases run Non first, then Tornado, Thunder and
 * ShockWave repeating, and each attack spawns bombs through BombStageObject.Go. Contact hurts the
 * main character, and SignalProc accepts at most one hit per second, sets a data-set flag on death
 * and removes the boss.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


namespace renvoto
{
    class KaityouCharacterStageObject : CharacterStageObject
    {
        uint character_number = 53;
        bool findedEffect = false;                 //特殊効果に対応するflag
        const int DEFAULT_HP = 20;
        int hp = DEFAULT_HP;     //初期の体力量
        // 最後に damage(10)を受けた時間(ms)
        int damagedTime = 0;
        state attackState = state.Non;
        /// <summary>
        /// Starts at 1, the count every phase sees on its first update.
        /// </summary>
        int stateCount = 1;
        int stateCountLimit = 0;
        int animationCount = 0;//アニメーション用カウンタ



        System.Random rand = new Random();

        public KaityouCharacterStageObject(int x, int y, Stage stg)
            : base(x, y, stg)
        {
            // Floating turns off gravity in the base Update.
            isFloating = true;
            Width = 128;
            Height = 128;
            // A full 128x128 hit box replaces the base inset one.
            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 0, 128,128);
            hp = DEFAULT_HP;
            attackState = state.Non;
        }

        //更新関数
        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            // 状態遷移を変えるとき，stateCountは1にすること．
            // stateCountLimitも同じタイミングでやること．
            if (attackState == state.Non)
            {
                if (stateCount == 1)
                    stateCountLimit = 50;
                // The idle phase ends on its 50th update, at count 50.
                if (stateCount >= stateCountLimit)
                {
                    stateCount = 0;
                    attackState = state.Tornado;
                }
            }
            else if (attackState == state.Tornado)
            {
                if (stateCount == 1)
                    stateCountLimit = 500;
                if (stateCount == 1 || stateCount == 201)
                {
                    // Two volleys, at counts 1 and 201, each of 20 tornadoes within
                    // ±480 by ±240 of the boss.
                    for (int i = 0; i < 20; i++)
                        BombStageObject.Go(new TornadoBombStageObject(X + rand.Next(-480, 480), Y + rand.Next(-240, 240),
                            owner, this, 200));
                }
                // Each attack phase lasts 500 updates and ends at count 500.
                if (stateCount >= stateCountLimit)
                {
                    stateCount = 0;
                    attackState = state.Thunder;
                }
            }
            else if (attackState == state.Thunder)
            {
                if (stateCount == 1)
                    stateCountLimit = 500;
                // Counts start at 1, so bolts fall at 8, 16, ..., 392. That gives 49 per phase,
                // each at an X within -480..479 of the boss and a Y of 32.
                if (stateCount < 400 && stateCount % 8 == 0)
                    BombStageObject.Go(new KaminariBombStageObject(X + rand.Next(-480, 480), 32, owner, this));
                if (stateCount >= stateCountLimit)
                {
                    stateCount = 0;
                    attackState = state.ShockWave;
                }
            }
            else if (attackState == state.ShockWave)
            {
                if (stateCount == 1)
                    stateCountLimit = 500;
                // Uses the same 49-shot timing, fired from the boss's center with a vertical
                // offset of -240..239; the last argument tells whether the main character is to
                // the right of the boss.
                if (stateCount < 400 && stateCount % 8 == 0)
                    BombStageObject.Go(new ShockWaveBombStageObject(X + Width / 2, 
                        Y + Height / 2 + rand.Next(-240, 240), owner, 
                        this, owner.MainCharacter.X - X > 0));
                if (stateCount >= stateCountLimit)
                {
                    stateCount = 0;
                    // After ShockWave the cycle returns to Tornado, and Non is never entered
                    // again.
                    attackState = state.Tornado;
                }
            }

            if (MainForm.form.Effects.AvailableEffect is PEarthquakeEffect)
            {
                if (findedEffect == false)
                    speedY -= 5;
                findedEffect = true;
            }
            else
                findedEffect = false;

            // The returned speeds are always zero, so the boss stays in place whatever speedX and
            // speedY hold.
            vx = 0;
            vy = 0;

            stateCount++;
        }

        //アニメ付きの描画用
        public override void Draw(Graphics g, int width, int height)
        {
            string name;
            name = character_number.ToString();
            // Either branch appends "0-", so the names are "530-3" for animation counts 0..15 and
            // "530-2" for 16..29.
            if (this.X - owner.MainCharacter.X > 0)//向きで分ける
            {
                name += "0-";
            }
            else
            {
                name += "0-";
            }
            name += (animationCount > 15 ? "2" : "3");

            animationCount++;
            if (animationCount >= 30)
                animationCount = 0;

            g.DrawImage(ImageManager.Search(name), 0, 0);

            // The health bar works as in the other characters but over 20 points: at hp 10 it is
            // half the width, with red and green both 127.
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
                    break;
                // A touch in either direction sends the main character 10 damage.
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
                // Hits within 1000 ms of the last accepted one are ignored.
                if (System.Environment.TickCount - damagedTime > 1000) // 約 1000 ms 以上の間隔を空けずに damage を受けると体力がなくならないように
                {               // 調節
                    hp -= arg1;
                    damagedTime = System.Environment.TickCount;
                }
                if (hp <= 0)
                {
                    // Sets "@kaichoDie" to 1 in the current stage data set before the boss is
                    // removed.
                    StageManager.CurrentDataSet.Set("@kaichoDie", 1);
                    this.owner.Remove(this);
                }
            }
        }

        // 攻撃の状態列挙子
        enum state
        {
            Non, // 入っただけ状態
            Tornado, // 竜巻状態
            Thunder, // 雷状態
            ShockWave // 衝撃波状態
        }
    }
}
