/*
 * A 32-by-32 projectile that moves 15 pixels per step, right or left per the right flag, showing
 * "812-2" or "812-1" to match. It has TTL 60 and Damage 15, and is set to be killed by blocks but
 * not by characters.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class ShockWaveBombStageObject:BombStageObject
    {
        public ShockWaveBombStageObject(int x, int y, Stage stg, IStageObject character, bool right)
            : base(x, y, stg, character)
        {
            KilledByBlock = true;
            KilledByCharacter = false;
            Damage = 15;
            Visibility = true;
            TTL = 60;

            sound = "";

            Width = 32;
            Height = 32;
            Range = new FreeRectangleCollideRange(this);

            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 0, 32, 32);
            SpeedY = 0;
            SpeedX = right ? 15 : -15;

            picture = ImageManager.Search(right? "812-2":"812-1");

        }

    }
}
