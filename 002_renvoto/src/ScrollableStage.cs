/*
 * A base stage whose camera follows the main character. Its position arrives through the scroll
 * command event rather than being read from the character. Draw eases the scroll toward centring
 * that point and keeps it within 150 px of the target and inside the scroll range. It then
 * translates the Graphics for each visible item. Update runs only objects near the horizontal
 * view, plus certain types anywhere, and kills anything more than 3000 px below the range.
 */
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    abstract class ScrollableStage : Stage
    {
        #region 属性
        protected int ScrollX { get; set; }
        protected int ScrollY { get; set; }
        protected int ScrollRangeX { get; set; }
        protected int ScrollRangeY { get; set; }

        #endregion
        const int SCROLL_LOCATION_MAX = 150;

        /// <summary>
        /// The last coordinates received from the scroll command; they stay 0 until the first one
        /// arrives.
        /// </summary>
        private int mainCharacterX;
        private int mainCharacterY;

        /// <summary>
        /// スクロールするステージのためのコンストラクタ
        /// </summary>
        public ScrollableStage()
        {
            ScrollX = 0;
            ScrollY = 0;
            ScrollRangeX = 0;
            ScrollRangeY = 0;
            mainCharacterX = 0;
            mainCharacterY = 0;

            //スクロールステージコマンドのため。
            Command.OnScrollStageCommandCalled += new ScrollStageEventHandler(StageCommand_Scroll);
        }

        /// <summary>
        /// メインキャラクターの座標情報を受け取る。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void StageCommand_Scroll(int x, int y)
        {
            mainCharacterX = x;
            mainCharacterY = y;
        }

        /// <summary>
        /// 更新。
        /// </summary>
        public override void Update(int keyStatus)
        {
            List<collidedRecord> list = new List<collidedRecord>();
            //更新
            int viewWidth = 640;
            // Objects up to 256 px past either side of the 640-wide view still update: with
            // ScrollX 1000, objects overlapping x 744 to 1896 run. The listed types update
            // anywhere, and vertical position is not tested.
            int viewKaizou = 256;//見える範囲の改造値
            foreach (IStageObject obj in stageObjects)
            {
                if (obj is MainCharacterStageObject || obj is CommandableItemStageObject || obj is SwimmingBabbleCharacterStageObject || obj is SwimmingMainCharacterStageObject
                    || (obj.X + obj.Width >= ScrollX - viewKaizou && obj.X <= ScrollX + viewWidth + viewKaizou))
                {
                    int vx;
                    int vy;
                    obj.Update(keyStatus, out vx, out vy);
                    // Collision records from every move are gathered and handed to base.Update
                    // together after the loop.
                    list.AddRange(move(obj, vx, vy));
                    // More than 3000 px below the bottom of the scroll range counts as having
                    // fallen out, so the object gets SIGKILL.
                    if (obj.Y > ScrollRangeY + 3000)
                    {
                        obj.SignalProc(SignalType.SIGKILL, 0, 0);
                    }

                }
            }
            base.Update(keyStatus, list, ScrollRangeY + 3000);

        }

        /// <summary>
        /// 描画をします
        /// </summary>
        public override void Draw(Graphics g, int width, int height)
        {
            //メインキャラの座標が中心にスクロールということです。

            //scrollX,scrollYのロジック実装
            double destinationScrollX = mainCharacterX - width / 2;
            double destinationScrollY = mainCharacterY - height / 2;

            //滑らかに移動する
            ScrollX += (int)((destinationScrollX - ScrollX) * 0.05);
            // Each frame moves by 5% of the remaining gap, truncated: a gap of 100 moves 5, and
            // any gap under 20 px in either direction moves nothing.
            ScrollY += (int)((destinationScrollY - ScrollY) * 0.05);

            if (ScrollX > (destinationScrollX + SCROLL_LOCATION_MAX)) ScrollX = (int)destinationScrollX + SCROLL_LOCATION_MAX;
            if (ScrollX < (destinationScrollX - SCROLL_LOCATION_MAX)) ScrollX = (int)destinationScrollX - SCROLL_LOCATION_MAX;
            if (ScrollY > (destinationScrollY + SCROLL_LOCATION_MAX)) ScrollY = (int)destinationScrollY + SCROLL_LOCATION_MAX;
            // Holds the camera within 150 px of its target, so a sudden jump leaves the character
            // at most 150 px off centre.
            if (ScrollY < (destinationScrollY - SCROLL_LOCATION_MAX)) ScrollY = (int)destinationScrollY - SCROLL_LOCATION_MAX;

            // The range clamps come last, so near the stage edges the character is drawn off
            // centre.
            if (ScrollX < 0) ScrollX = 0;
            if (ScrollY < 0) ScrollY = 0;
            if (ScrollX > ScrollRangeX - width) ScrollX = ScrollRangeX - width;
            if (ScrollY > ScrollRangeY - height) ScrollY = ScrollRangeY - height;
            //描画する前はかならず Trans メソッドを使って座標系を変形させる。
            //Transを行う前に ResetTransform を呼ぶ。

            foreach (IStageObject item in Items)
            {
                // Only items overlapping the view rectangle are drawn.
                if (item.X + item.Width >= ScrollX && item.Y + item.Height >= ScrollY && item.X <= ScrollX + width && item.Y <= ScrollY + height)
                {
                    // Resetting before each translate keeps the offsets from adding up across
                    // items; each item draws at its own origin.
                    g.ResetTransform();
                    g.TranslateTransform(item.X - ScrollX, item.Y - ScrollY);
                    //だからTranslateTransformで平行移動するだけのお仕事だったのです
                    //まあこうして見るとプログラムで視点移動してるだけというのが分かると思います。
                    item.Draw(g, item.Width, item.Height);
                }
            }
        }
    }

}
