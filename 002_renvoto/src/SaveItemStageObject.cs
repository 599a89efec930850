/*
 * A save point, used while the down key is held and the player overlaps it. If built with heal, it
 * first restores the player with a large SIGHEAL and a priority sound. It then runs a yes or no
 * storyboard whose yes branch calls StageManager.Store, plays the saved sound at priority and
 * shows a confirmation message.
 */
using System;
namespace renvoto
{

    class SaveItemStageObject : ItemStageObject
    {

        bool enableHeal;
        IStoryboard story;

        /// <summary>
        /// Shared by every save point. It stores first and then plays the given string as a
        /// priority effect sound; here it is built with saved.
        /// </summary>
        static Action<string> storeAndPlay = (s) =>{
            StageManager.Store();
            MainForm.PlayEffectSound(s, true);
        };

        public SaveItemStageObject(int x, int y, Stage stg, bool heal = false)
            : base(x, y, stg)
        {
            // Dialog text, plus the box position and size handed to SelectStoryBoard.
            string question = "セーブしますか?\n";
            int sx = 400;
            int sy = 150;
            int sw = 230;
            int sh = 140;
            var playResultBoard = new Storyboard(
                new ExecuteStoryBoard<string>(
                    storeAndPlay, "saved"),
                new MessageStoryBoard("セーブしました。     ")
                );

            story = new SelectStoryBoard(question
                , sx, sy, sw, sh, playResultBoard, null, "はい", "いいえ");
            enableHeal = heal;

            //イメージを設定する。
            image = ImageManager.Search("925");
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
                        // The heal happens in the same frame as story.Run, before the player
                        // answers yes or no.
                        if (enableHeal)
                        {
                            t.SignalProc(SignalType.SIGHEAL, 99999);
                            MainForm.PlayEffectSound("heal", true);
                        }
                        // Runs on the frame down is seen with the player overlapping; only the
                        // first player found triggers it.
                        story.Run();
                        break;
                    }
                }
            }
            base.Update(keyStatus, out vx, out vy);
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            return base.EventProc(type, sender, direction);
        }

        public override void Draw(System.Drawing.Graphics g, int width, int height)
        {
            base.Draw(g, width, height);
            if (enableHeal)
                g.DrawImage(ImageManager.Search("700-1"), 8, 15, 15, 15);
           
        }
    }
}
