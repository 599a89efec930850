/*
 * Defines a block that shoves the main character away when that character runs into it. The
 * constructor sets a bitmap by name and a collide rectangle that defaults to the full 32×32 cell,
 * and stores the push strength. On a BeCollided event from the main character, EventProc picks the
 * push direction from the collide side, sends SIGPUSH and plays the "walk" sound. It then defers
 * to the base, so it always returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;


namespace renvoto
{
    class JumpBlockStageObject : BlockStageObject
    {
        /// <summary>
        /// Push strength used with a sign chosen by the collide direction.
        /// </summary>
        int _pwr;
        /// <summary>
        /// ジャンプブロックの初期化。
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="imgname">使用イメージ名</param>
        /// <param name="pwr">ノックバック量</param>
        public JumpBlockStageObject(int x, int y, string imgname, int pwr = 10, float rx = 0, float ry = 0, float rw = 32, float rh = 32)
            : base(x, y)
        {
            this.image = ImageManager.Search(imgname);
            // Replaces the normal range from the base constructor, so the hit area can be any
            // rectangle.
            this.Range = new FreeRectangleCollideRange(this);

            (this.Range as FreeRectangleCollideRange).Rect = new System.Drawing.RectangleF(rx, ry, rw, rh);
            this._pwr = pwr;
        }
        /// <summary>
        /// イベント処理。キャラクターが乗ったらのけぞりモーションを出す。
        /// </summary>
        /// <param name="type">種別</param>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="direction">方向</param>
        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.BeCollided:
                    // Other characters and bombs hit the block with no push.
                    if (sender is MainCharacterStageObject)
                    {
                        MainCharacterStageObject mc = (MainCharacterStageObject)sender;
                        switch(direction)
                        {
                            // With the default _pwr of 10, a Down collision sends SIGPUSH with (0,
                            // -10) and an Up collision sends (0, 10); Left and Right push along X
                            // with the same magnitude.
                            case CollideDirection.Down:
                                mc.SignalProc(SignalType.SIGPUSH, 0, -this._pwr);
                                break;
                            case CollideDirection.Up:
                                mc.SignalProc(SignalType.SIGPUSH, 0, this._pwr);
                                break;
                            case CollideDirection.Left:
                                mc.SignalProc(SignalType.SIGPUSH, this._pwr, 0);
                                break;
                            case CollideDirection.Right:
                                mc.SignalProc(SignalType.SIGPUSH, -this._pwr, 0);
                                break;
                            default:
                                break;
                        }
                        // Played for any direction, including ones the switch ignores.
                        MainForm.PlayEffectSound("walk", false);
                    }
                    break;
                default:
                    break;
            }
            return base.EventProc(type, sender, direction);
        }

    }
}
