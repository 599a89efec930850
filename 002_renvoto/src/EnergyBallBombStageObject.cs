/*
 * Sets up a bomb that moves at the given per-axis speeds, deals 15 damage, has a TTL of 120, and
 * is flagged as killed by blocks but not by characters.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class EnergyBallBombStageObject : BombStageObject
    {
        public EnergyBallBombStageObject(int x, int y, Stage stg, IStageObject character, int speedX, int speedY)
            : base(x, y, stg, character)
        {
            KilledByBlock = true;
            KilledByCharacter = false;
            Damage = 15;
            Visibility = true;
            TTL = 120;
            sound = "";
            Width = 32;
            Height =32;
            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 0, 32, 32);
            SpeedX = speedX;
            SpeedY = speedY;
            picture = ImageManager.Search("883");
        }
    }
}
