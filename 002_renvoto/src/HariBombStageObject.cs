/*
 * Builds a bomb that travels sideways at a speed of 10 in the direction chosen by right, with no
 * vertical speed. It deals 15 damage and has a TTL of 60. KilledByBlock is set and
 * KilledByCharacter is cleared.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class HariBombStageObject: BombStageObject
    {
        public HariBombStageObject(int x, int y, Stage stg, IStageObject character, bool right)
            : base(x, y, stg, character)
        {
            KilledByBlock = true;
            KilledByCharacter = false;
            Damage = 15;
            Visibility = true;
            TTL= 60;
            sound = "";
            Width = 32;
            Height = 32;

            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 10, 32, 12);
            SpeedY = 0;
            SpeedX = right ? 10 : -10;


            picture = ImageManager.Search("840-1");

        }
        
    }
}
