/*
 * Keeps an ordered list of widgets, updates and draws them, and counts how many are modal. Update
 * walks a copy of the list, so widgets removed or added while another widget runs do not break the
 * loop. A widget whose Update returns true triggers the ended event and is then removed. Add,
 * Remove, RemoveAt and Clear each adjust modalCount along with the list, so HasModal stays in step
 * with the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace renvoto {
    /// <summary>
    /// Widghet枠を管理するクラス．
    /// </summary>
    public class WidghetsManager
    {
        /// <summary>
        /// モーダル枠の数
        /// </summary>
        private int modalCount = 0;

        /// <summary>
        /// Widghet枠のリスト．
        /// </summary>
        private List<IWidghet> widghets = new List<IWidghet>();

        /// <summary>
        /// Widghetsの処理がすべて完了したときにスローされるイベント．
        /// </summary>
        public event WidghetsEndedEventHandler OnWidghetsEnded;

        /// <summary>
        /// Widghetの処理がすべて完了したときイベントを発生させる．
        /// </summary>
        /// <param name="widghet">終了した処理</param>
        private void widghetsEndedEvent(IWidghet widghet)
        {
            // Each finished widget raises this once, before it is removed, so handlers can still
            // find it through Contains.
            if (OnWidghetsEnded != null) OnWidghetsEnded(widghet);
        }

        /// <summary>
        /// Widghetがすべて終了したときにスローされる委譲．
        /// </summary>
        public delegate void WidghetsEndedEventHandler(IWidghet widghet);

        /// <summary>
        /// モーダル枠があるかどうか．
        /// </summary>
        public bool HasModal
        {
            // This is true while at least one modal widget that was added is still in the list.
            get { return modalCount > 0; }
        }

        /// <summary>
        /// Widghetの更新処理を行う．
        /// </summary>
        /// <param name="keyStatus">キーの状態</param>
        /// <param name="onlyModal">モーダル枠のみかどうか</param>
        public void Update(int keyStatus, bool onlyModal)
        {
            // The loop walks a copy of the list. Widgets added during the loop wait until the next
            // call, and the Contains check skips any removed earlier in this pass.
            foreach (var item in widghets.ToArray())
            {
                if (widghets.Contains(item))
                {
                    // Sleeping widgets are never updated. When onlyModal is true, only modal
                    // widgets run; when it is false, every widget that is not sleeping runs.
                    if (!item.IsSleeping && !(onlyModal && !item.IsModal))
                    {
                        if (item.Update(keyStatus))
                        {
                            // The event fires before removal, so a handler can still see the
                            // widget.
                            widghetsEndedEvent(item);
                            this.Remove(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Widghetの描画を行う．
        /// </summary>
        /// <param name="g">描画に用いる<see cref="System.Drawing.Graphics"/>のインスタンス</param>
        public void Draw(System.Drawing.Graphics g)
        {
            // Drawing follows the live list in insertion order, so later widgets paint over
            // earlier ones. Hidden widgets are skipped here but are still updated.
            foreach (IWidghet item in widghets)
            {
                if (!item.Visibility) continue;
                // Each widget draws in its own coordinates, starting at its own X and Y.
                g.ResetTransform();
                g.TranslateTransform(item.X, item.Y);
                item.Draw(g, item.Width, item.Height);
            }
        }

        /// <summary>
        /// Widghetをリストに追加する．
        /// </summary>
        /// <param name="item">Widghet</param>
        public void Add(IWidghet item)
        {
            // A widget that is already in the list is ignored, so the list has no duplicates and a
            // modal widget is counted only once.
            if (!widghets.Contains(item))
            {
                widghets.Add(item);
                if (item.IsModal) ++modalCount;
            }
        }

        /// <summary>
        /// Widghetを配列として追加する．
        /// </summary>
        /// <param name="items">Widghetの配列</param>
        public void AddRange(IWidghet[] items)
        {
            // A null array is ignored. Each element goes through Add, so duplicates are dropped.
            if (items != null) Array.ForEach(items, (IWidghet p) => Add(p));
        }

        /// <summary>
        /// Widghetをすべて削除する．
        /// </summary>
        public void Clear()
        {
            widghets.Clear();
            // The list is emptied, so the modal count is reset to match it.
            modalCount = 0;
        }

        /// <summary>
        /// 要素が含まれているか
        /// </summary>
        /// <param name="item">要素</param>
        public bool Contains(IWidghet item)
        {
            return widghets.Contains(item);
        }

        /// <summary>
        /// 要素の数
        /// </summary>
        public int Count
        {
            // This uses LINQ Count(), which gives the same number as the list's own count.
            get { return widghets.Count(); }
        }

        /// <summary>
        /// Widghetを削除する．
        /// </summary>
        /// <param name="item">指定したWidghet</param>
        /// <returns>処理が成功すれば<c>true</c></returns>
        public bool Remove(IWidghet item)
        {
            // The count is lowered only for a widget that is actually in the list. The method
            // returns List.Remove's result, which is false when the widget was not found.
            if (widghets.Contains(item))
                if (item.IsModal) --modalCount;
            return widghets.Remove(item);
        }

        /// <summary>
        /// Widghetを削除する．
        /// </summary>
        /// <param name="index">削除するWidghetの番号</param>
        /// <returns>処理が成功すれば<c>true</c></returns>
        public bool RemoveAt(int index)
        {
            // Only the upper bound is checked. A negative index reaches widghets[index], which
            // throws ArgumentOutOfRangeException.
            if (index < this.Count)
            {
                if (widghets[index].IsModal) --modalCount;
                widghets.RemoveAt(index);
                return true;
            }
            else
                return false;
        }
    }
}
