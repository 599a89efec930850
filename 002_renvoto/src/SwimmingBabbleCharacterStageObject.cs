/*
 * A floating character that sets speedX to 6 before every base update and cycles through three
 * pictures as it is drawn.
 */
using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// モグモグマダムの味方、ベイブルさん キャラ
    /// </summary>
    class SwimmingBabbleCharacterStageObject: CharacterStageObject
    {
        private int animCount = 0;

        public SwimmingBabbleCharacterStageObject(int x, int y, Stage stg): base(x, y, stg)
        {
            isFloating = true;
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            speedX = 6;

            base.Update(keyStatus, out vx, out vy);
        }

        public override void Draw(System.Drawing.Graphics g, int width, int height)
        {
            string pictureName;
            // animCount advances once per Draw call, not per Update. Values 0 to 19 show the first
            // picture, 20 to 39 the second, and 40 to 60 the third, for 61 calls per cycle.
            if (animCount < 20)
            {
                pictureName = "333-1";
            }
            else if(animCount < 40)
            {
                pictureName = "333-2";
            }
            else
            {
                pictureName = "333-3";
            }

            Bitmap bmp = ImageManager.Search(pictureName);
            g.DrawImage(bmp, 0, 0);

            if (++animCount > 60) animCount = 0;
        }
    }
}
