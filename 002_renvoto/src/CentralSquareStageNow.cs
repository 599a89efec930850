/*
 * Sets up the present version of the central square and records WorldTense as 0. It keeps the base
 * class's background and time-slip story, whose two choices lead to the past and future stages. It
 * attaches DownKey commands to the tree and the four entrances and adds a door to "laboNow".
 */
namespace renvoto {
    /// <summary>
    /// 主人公がいる中心広場のステージのうち，現在のとき．
    /// </summary>
    class CentralSquareStageNow : CentralSquareStage {
        /// <summary>
        /// 初期化
        /// </summary>
        public CentralSquareStageNow()
            : base() {

            //世界の時間を設定
            StageManager.CurrentDataSet.Set("WorldTense", 0);

            //コマンド作成
            taizanboku.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, timeSlipStory);
            // Only "はい" has an action here, starting "soragenzai1". The null second handler leaves
            // "いいえ" without a storyboard.
            sora.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "空に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "soragenzai1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));
            // Unlike the other entrances, this one offers two forests. "最初の森" leads to
            // "mori-short", the same stage the refusing branch of the first tree conversation
            // sends the player to. "大きい森" leads to "morigenzai1", and the third label, "もどる", has
            // no handler.
            mori.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "どっちの森に進みますか?", //タイトル
                    300, //幅
                    150, //X位置
                    330, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "mori-short"),
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "morigenzai1"),
                    new string[]{
                            "最初の森",
                            "大きい森",
                            "もどる" 
                        }
                )));
            // Same yes/no pattern, leading to "mizuumigenzai1".
            mizuumi.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "湖に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "mizuumigenzai1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));
            // Same yes/no pattern, leading to "yamagenzai1".
            yama.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "山に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "yamagenzai1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));

            //扉
            Add(new DoorItemStageObject(1500, 416, this, "laboNow"));
        }
    }
}
