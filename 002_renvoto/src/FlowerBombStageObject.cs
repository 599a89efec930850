/*
 * A falling flower projectile that drops at a steady 2 per update while its sideways speed
 * wanders. It is destroyed by blocks but not by characters, and its TTL is set to 1000.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace renvoto
{
    class FlowerBombStageObject : BombStageObject
    {
        /// <summary>
        /// A private horizontal speed, kept apart from the SpeedX property, which is set to 0. It
        /// builds up across updates.
        /// </summary>
        private double speedX;
        private sbyte direction = 1;
        static Random rand = new Random();

        public FlowerBombStageObject(int x, int y, Stage stg, IStageObject character)
            : base(x, y, stg, character)
        {

            KilledByBlock = true;
            KilledByCharacter = false;
            Damage = 15; // 撃った時は 15 ダメージ
            Visibility = true;
            TTL = 1000;
            sound = "";

            Width = 32;
            Height = 32;

            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 0, 32, 32);

            SpeedX = 0;
            SpeedY = 2;

            

            picture = ImageManager.Search("883");
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);

            // There is a one-in-ten chance each update to reverse the sideways acceleration, so
            // the drift swings back and forth at random.
            if (rand.Next(10) == 0)
                direction *= -1;

            speedX += 0.1 * direction;

            // Truncation means the bomb only moves sideways once the accumulated speed reaches 1
            // in size.
            vx = (int)speedX;
            // The vertical output comes from SpeedY and replaces whatever the base Update
            // produced.
            vy = SpeedY;
        }
    }
}
