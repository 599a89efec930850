/*
 * A switch, used while the down key is held and the player overlaps it. It writes a named flag in
 * StageManager.CurrentDataSet, plays a sound and shows a message. If the flag already equals its
 * value, it writes nothing and shows a different message. With the default empty name it does
 * nothing at all.
 */
using System;
namespace renvoto
{
    class SwitchItemStageObject : ItemStageObject
    {
        private String switchName;
        private int switchValue;

        /// <summary>
        /// Each switch builds its own pair of message storyboards: one for pressing it, one for an
        /// already pressed switch.
        /// </summary>
        Storyboard story = new Storyboard(
            new MessageStoryBoard("スイッチを押した。\n"));
        Storyboard story2 = new Storyboard(
            new MessageStoryBoard("スイッチはすでに押されている。\n"));

        public SwitchItemStageObject(int x, int y, Stage stg, String name = "", int value = 0)
            :base(x, y, stg)
        {
            switchName = name;
            switchValue = value;

            image = ImageManager.Search("926");
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            if ((keyStatus & KEY_DOWN) != 0)
            {
                foreach (IStageObject t in owner.GetCollidedStageObjects(this))
                {
                    // プレイヤキャラクタなら
                    if (t is MainCharacterStageObject)
                    {
                        // スイッチの設定が有効かどうか
                        if (switchName != "")
                        {
                            // Example: with value 0, any flag that GetInt reads as 0 counts as
                            // already pressed, so nothing is written.
                            if (StageManager.CurrentDataSet.GetInt(switchName) != switchValue)
                            {
                                StageManager.CurrentDataSet.Set(switchName, switchValue);
                                story.Run();
                                MainForm.PlayEffectSound("switch");
                            }
                            else
                            {
                                story2.Run();
                            }
                        }
                        // Stops at the first player found, whether or not the switch is
                        // configured.
                        break;
                    }
                }
            }
            base.Update(keyStatus, out vx, out vy);
        }
    }
}
