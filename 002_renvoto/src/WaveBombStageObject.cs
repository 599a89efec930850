/*
 * A 32 by 32 projectile that flies horizontally at speed 10 toward the given side. It deals 2
 * damage when strong and 1 otherwise, and is removed by blocks but not by characters.
 */
using System.Drawing;

namespace renvoto
{
    internal class WaveBombStageObject : BombStageObject
    {
        public WaveBombStageObject(int x, int y, Stage stg, IStageObject character , bool right , bool strong , int distance)
            :base(x,y,stg,character)
        {
            string picturename = "8";
            KilledByBlock = true;
            KilledByCharacter = false;
            Damage = strong ? 2 : 1;
            Visibility = true;
            Width = 32;
            Height = 32;
            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new Rectangle(0, 0, 32, 32);
            SpeedY = 0;
            SpeedX = right?10:-10;
            // TTL is the distance in 32-pixel tiles over the speed, so distance 5 gives 160 / 10 =
            // 16.
            TTL = distance * 32/ System.Math.Abs(SpeedX);
            sound = "";
            // The name is 8, then 12 for strong or 11 for weak, then -2 for right or -1 for left;
            // for example, 812-2 is strong and moving right.
            if (strong)
            {
                picturename += right ? "12-2" : "12-1";
            }
            else
            {
                picturename += right ? "11-2" : "11-1";
            }
            picture = ImageManager.Search(picturename);
        }


    }
}
