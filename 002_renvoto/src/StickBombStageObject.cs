/*
 * A fast vertical projectile that falls at 15 per update. It is destroyed by blocks but not by
 * characters, and its TTL is set to 300.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace renvoto
{
    class StickBombStageObject : BombStageObject
    {
        public StickBombStageObject(int x, int y, Stage stg, IStageObject character)
            : base(x, y, stg, character)
        {

            KilledByBlock = true;
            KilledByCharacter = false;
            Damage = 15; // 撃った時は 15 ダメージ
            Visibility = true;
            TTL = 300;
            sound = "";

            Width = 32;
            Height = 32;

            // The hit area is a 12-pixel strip from x 10 to 22, centred in the 32-pixel sprite.
            // The transparent sides therefore do not collide.
            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(10, 0, 12, 32);

            SpeedX = 0;
            // There is no Update override, so the speeds set here are the whole of its motion in
            // this class.
            SpeedY = 15;

            

            picture = ImageManager.Search("884");
        }
    }
}
