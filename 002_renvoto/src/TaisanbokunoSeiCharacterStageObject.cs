/*
 * A floating boss that drifts around its spawn point and cycles through attack phases: Non, then
 * Flower, EnergyBall, ShockWave, and back to Flower. It writes its phase and HP to
 * StageManager.CurrentDataSet and reads them back on creation, so a new instance picks up where
 * the last one left off. Update runs the current phase, reacts once to each earthquake effect, and
 * adds random circular drift with a pull back toward the start. Damage has a one-second cooldown,
 * and death sets a flag in the data set and removes the boss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace renvoto
{
    class TaisanbokunoSeiCharacterStageObject : CharacterStageObject
    {

        enum state{ Non, Flower, EnergyBall, ShockWave };
        const int DEFAULT_HP = 40;
        static double[] sin;
        static double[] cos;
        /// <summary>
        /// Builds sine and cosine tables for 32 steps of π/16, one full turn. For example, index 8
        /// is a quarter turn, with sin 1 and cos 0.
        /// </summary>
        static TaisanbokunoSeiCharacterStageObject()
        {
            sin = new double[32];
            cos = new double[32];
            for (int i = 0; i < 32; i++)
            {
                sin[i] = Math.Sin(Math.PI / 16.0 * i);
                cos[i] = Math.Cos(Math.PI / 16.0 * i);
            }
        }


        /// <summary>
        /// Prefix of the sprite key. Draw adds "0-" and a frame digit, giving "540-1" or "540-2".
        /// </summary>
        uint character_number = 54;
        int hp;

        /// <summary>
        /// Holds Environment.TickCount in milliseconds at the last damage that counted. It starts
        /// at 0.
        /// </summary>
        int damagedTime = 0;
        int angle = 0;
        /// <summary>
        /// Either 1 or -1. Collisions flip it, reversing the drift's turning direction.
        /// </summary>
        sbyte clockwiseTurn = 1;
        Random rand = new Random();
        bool findedEffect = false;

        state attackState;
        int startX;
        int startY;
        /// <summary>
        /// Starts at 1, so the first Update sets the first phase's limit. A phase change resets it
        /// to 0, and the increment at the end of Update makes it 1 again for the next phase.
        /// </summary>
        int stateCount = 1;
        int stateCountLimit = 0;

        int animationCount = 0;

        public TaisanbokunoSeiCharacterStageObject(int x, int y, Stage stg)
            : base(x, y, stg)
        {
            startX = x; startY = y;
            isFloating = true;

            Width = 64;
            Height = 64;

            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(-1f, -1f, 65f, 65f);


            // Saved values take priority over the defaults, so a boss built again keeps its damage
            // and phase.
            if (StageManager.CurrentDataSet.Contains("TaizanbokuHP"))
            {
                hp = StageManager.CurrentDataSet.GetInt("TaizanbokuHP");
            }
            else
            {
                hp = DEFAULT_HP;
            }
            if (StageManager.CurrentDataSet.Contains("TaizanbokuAttack"))
            {
                attackState = (state)StageManager.CurrentDataSet.GetInt("TaizanbokuAttack");
            }
            else
            {
                attackState = state.Non;
            }
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);
                        
            if (attackState == state.Non)
            {
                // The idle phase lasts 50 updates before the first attack.
                if (stateCount == 1) stateCountLimit = 50;
             
                if (stateCount >= stateCountLimit)
                {
                    stateCount = 0;
                    
                    attackState = state.Flower;
                    StageManager.CurrentDataSet.Set("TaizanbokuAttack", (int)attackState);
                }
            }
            else if (attackState == state.Flower)
            {
                if (stateCount == 1) stateCountLimit = 500;
                // Over counts 10 to 390, one flower every 10 updates gives 39 bombs. Each is
                // offset -320..319 in X and -320..99 in Y. Counts 400 to 499 are a quiet gap
                // before the switch.
                if (stateCount < 400 && stateCount % 10 == 0)
                {
                    BombStageObject.Go(new FlowerBombStageObject(X+rand.Next(-320, 320), Y+rand.Next(-320, 100), owner, this));
                }

                

                if (stateCount >= stateCountLimit)
                {
                    stateCount = 0;
                    
                    attackState = state.EnergyBall;
                    StageManager.CurrentDataSet.Set("TaizanbokuAttack", (int)attackState);
                }
            }
            else if (attackState == state.EnergyBall)
            {
                if (stateCount == 1) stateCountLimit = 500;
                if (stateCount < 400)
                {
                    // Axis-aligned volleys fire at counts 100, 200 and 300, and diagonal volleys
                    // at 50, 150, 250 and 350. That is 28 balls from the centre of the body.
                    if (stateCount % 100 == 0)
                    {
                        BombStageObject.Go(new EnergyBallBombStageObject(X+Width/2, Y+Height/2, owner, this, 3, 0));
                        BombStageObject.Go(new EnergyBallBombStageObject(X+Width/2, Y+Height/2, owner, this, -3, 0));
                        BombStageObject.Go(new EnergyBallBombStageObject(X+Width/2, Y+Height/2, owner, this, 0, 3));
                        BombStageObject.Go(new EnergyBallBombStageObject(X+Width/2, Y+Height/2, owner, this, 0, -3));
                    }
                    else if (stateCount % 100 == 50)
                    {
                        BombStageObject.Go(new EnergyBallBombStageObject(X+Width/2, Y+Height/2, owner, this, 3, 3));
                        BombStageObject.Go(new EnergyBallBombStageObject(X+Width/2, Y+Height/2, owner, this, -3, 3));
                        BombStageObject.Go(new EnergyBallBombStageObject(X+Width/2, Y+Height/2, owner, this, 3, -3));
                        BombStageObject.Go(new EnergyBallBombStageObject(X+Width/2, Y+Height/2, owner, this, -3, -3));
                    }
                }

                

                if (stateCount >= stateCountLimit)
                {
                    stateCount = 0;
                    
                    attackState = state.ShockWave;
                    StageManager.CurrentDataSet.Set("TaizanbokuAttack", (int)attackState);
                }
            }
            else if (attackState == state.ShockWave)
            {
                if (stateCount == 1) stateCountLimit = 500;
                // A stick bomb falls every 8 updates from y 32, within ±640 of the boss: 49 drops
                // over counts 8 to 392.
                if (stateCount < 400 && stateCount % 8 == 0)
                    BombStageObject.Go(new StickBombStageObject(X+rand.Next(-640,640), 32, owner, this));

                if (stateCount >= stateCountLimit)
                {
                    stateCount = 0;

                    // The cycle goes back to Flower and skips the idle phase.
                    attackState = state.Flower;
                    StageManager.CurrentDataSet.Set("TaizanbokuAttack", (int)attackState);
                }
            }

            

            // The upward kick of 5 is applied only on the first update that sees the earthquake
            // effect. Clearing the flag when the effect is gone lets the next earthquake kick
            // again.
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

            // In C#, -1 % 32 is -1, so the correction maps it to 31. The wrap also folds the +16
            // that collisions add, for example 20+16+1 = 37, which becomes 5.
            angle += clockwiseTurn;
            angle %= 32;
            if (angle < 0) angle += 32;

            // Adds a random push of 0 to 0.8 along the current angle, plus a constant 0.05 pull
            // toward the start point on each axis.
            double offset = 0.8 * rand.NextDouble();
            speedX += sin[angle] * offset;
            speedY += cos[angle] * offset;
            speedX += startX - X > 0 ? 0.05 : -0.05;
            speedY += startY - Y > 0 ? 0.05 : -0.05;



            // The fractional part of the speed stays in the fields and only the whole part moves
            // the boss.
            vx = (int)speedX;
            vy = (int)speedY;

            ++stateCount;
        }

        public override void Draw(Graphics g, int width, int height)
        {
            string filename = character_number.ToString();

            filename += "0-";
            // The frame alternates every 15 draws over a 30-draw cycle.
            filename += animationCount > 15 ? "1" : "2";

            animationCount++;
            if (animationCount >= 30) animationCount = 0;


            g.DrawImage(ImageManager.Search(filename), 0, 0);
            
            g.FillRectangle(Brushes.White, 0, -10, width, 5);
            // At hp 10 of 40 the bar is red 191, green 63, and a quarter of the width.
            using (Brush bar = new SolidBrush(Color.FromArgb((int)(255 * (1 - hp / (float)DEFAULT_HP)), (int)(255f * hp / (float)DEFAULT_HP), 0)))
                g.FillRectangle(bar, 0, -10, width * (hp / (float)DEFAULT_HP), 5);
        
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.Collided:
                case EventType.BeCollided:
                    // Half a turn reverses the drift heading, and the turning direction flips as
                    // well.
                    angle += 16;
                    clockwiseTurn *= -1;
                    break;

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
                // Hits within 1000 ms of the last counted hit are ignored. HP is saved only when
                // damage actually counts.
                if (Environment.TickCount - damagedTime > 1000)
                {
                    hp -= arg1;
                    StageManager.CurrentDataSet.Set("TaizanbokuHP", hp);
                    damagedTime = Environment.TickCount;
                }

                // The death check runs even when the hit fell inside the cooldown.
                if (0 >= hp)
                {
                    StageManager.CurrentDataSet.Set("@taizanbokuDied", 1);
                    owner.Remove(this);

                }
            }
        }
    }
}
