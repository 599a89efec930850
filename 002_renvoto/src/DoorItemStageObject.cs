/*
 * A door that moves the player to another stage. While the down key is held and a
 * MainCharacterStageObject overlaps the door, the door is armed and shows its pressed image. On
 * the first frame after down is released, if the player still overlaps, it calls
 * StageManager.RunStage with either a stage Type or a stage string. It then disarms and shows the
 * closed image again.
 */
using System;

namespace renvoto
{
    class DoorItemStageObject : ItemStageObject
    {
        /// <summary>
        /// Target stage as a Type. A null value makes Update use the string target in stageAi
        /// instead.
        /// </summary>
        Type stage;
        string stageAi;
        /// <summary>
        /// Entry position passed unchanged to StageManager.RunStage. Both default to -1 when the
        /// caller gives none.
        /// </summary>
        int nextX, nextY;
        
        /// <summary>
        /// ドア表示オブジェクト
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="stg"></param>
        /// <param name="nextStg"></param>
        /// <param name="nx"></param>
        /// <param name="ny"></param>
        public DoorItemStageObject(int x, int y, Stage stg, Type nextStg, int nx = -1, int ny = -1)
            : base(x, y, stg)
        {
            stage = nextStg;
            stageAi = "";
            image = ImageManager.Search("923-1");

            nextX = nx;
            nextY = ny;
        }

        public DoorItemStageObject(int x, int y, Stage stg, string nextStg, int nx = -1, int ny = -1)
            : base(x, y, stg)
        {
            stageAi = nextStg;
            // Leaving stage null is what routes Update to the string overload of RunStage.
            stage = null;
            image = ImageManager.Search("923-1");

            nextX = nx;
            nextY = ny;
        }

        /// <summary>
        /// Arms the door. It is set on any frame where down is held over the player, and read on
        /// the first frame without down.
        /// </summary>
        bool downKeyPushed = false;

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            if ((keyStatus & KEY_DOWN) != 0)
            {
                foreach (IStageObject t in owner.GetCollidedStageObjects(this))
                {
                    // プレイヤキャラクタなら
                    if (t is MainCharacterStageObject)
                    {
                        // The pressed image stays for as long as the door remains armed, not only
                        // on this frame.
                        image = ImageManager.Search("923-2");
                        downKeyPushed = true;
                        break;
                    }
                }
            }
            else
            {
                if (downKeyPushed)
                {
                    // ステージ切り替え
                    foreach (IStageObject t in owner.GetCollidedStageObjects(this))
                    {
                        // プレイヤキャラクタなら
                        if (t is MainCharacterStageObject)
                        {
                            if (stage == null)
                                StageManager.RunStage(stageAi, nextX, nextY);
                            else
                                StageManager.RunStage(stage, nextX, nextY);
                            break;
                        }
                    }
                    // Cleared even when the player has moved off the door, so leaving cancels the
                    // transition and the door closes again.
                    downKeyPushed = false;
                    image = ImageManager.Search("923-1");
                }
            }
            // The base update runs on every frame, armed or not, so vx and vy always come from
            // ItemStageObject.
            base.Update(keyStatus, out vx, out vy);
        }
    }
}
