/*
 * A 32 by 32 projectile that falls straight down with SpeedY 7 and no sideways speed. It deals 15
 * damage, has a TTL of 180, is removed by blocks but not by characters, and uses image 861.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class RakusekiBombStageObject : BombStageObject
    {
        public RakusekiBombStageObject(int x , int y , Stage stg , IStageObject character)
            : base(x, y, stg, character)
        {
            KilledByBlock = true;
            KilledByCharacter = false;
            Damage = 15;
            Visibility  = true;
            TTL = 180;
            sound = "";
            Width = 32;
            Height = 32;
            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new Rectangle(0, 0, 32, 32);
            SpeedY = 7;
            SpeedX = 0;
            picture = ImageManager.Search("861");
        }
    }
}
