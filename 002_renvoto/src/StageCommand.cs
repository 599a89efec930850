/*
 * Relays three notifications to whatever handlers are subscribed: stage cleared, main character
 * position, and main character died. Each method raises its event only when it has subscribers, so
 * a call with none does nothing. ScrollStageCommand passes x and y through unchanged.
 */
namespace renvoto
{
    /// <summary>
    /// スーパーコマンド！
    /// </summary>
    class StageCommand
    {
        public event ClearStageEventHandler OnClearStageCommandCalled;
        public event ScrollStageEventHandler OnScrollStageCommandCalled;
        public event MainCharacterDiedEventHandler OnMainCharacerDiedCommandCalled;

        /// <summary>
        /// ステージクリアしたことを知らせます
        /// </summary>
        public void ClearStageCommand()
        {
            if (OnClearStageCommandCalled != null)
            {
                OnClearStageCommandCalled();
            }
        }

        /// <summary>
        /// メインキャラクターの座標を知らせます
        /// </summary>
        public void ScrollStageCommand(int x, int y)
        {
            if (OnScrollStageCommandCalled != null)
            {
                OnScrollStageCommandCalled(x, y);
            }
        }

        /// <summary>
        /// メインキャラクターの死を知らせます
        /// </summary>
        public void MainCharacterDiedCommand()
        {
            if (OnMainCharacerDiedCommandCalled != null)
            {
                OnMainCharacerDiedCommandCalled();
            }
        }
    }
}
