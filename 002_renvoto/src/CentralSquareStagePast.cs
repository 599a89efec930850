/*
 * Sets up the past version of the central square and records WorldTense as -1. It swaps the
 * background and replaces the time-slip story with one that leads to the present or the future. It
 * attaches DownKey commands to the tree and the four entrances, each leading to a past-era stage,
 * and adds a door to "laboPast".
 */
namespace renvoto {
    /// <summary>
    /// 主人公がいる中心広場のステージのうち，過去のとき．
    /// </summary>
    class CentralSquareStagePast : CentralSquareStage {
        /// <summary>
        /// 初期化
        /// </summary>
        public CentralSquareStagePast()
            : base() {

            //世界の時間を設定
            StageManager.CurrentDataSet.Set("WorldTense", -1);

            //時渡りストーリー設定
            timeSlipStory = new Storyboard(
                new MessageStoryBoard("時を超えるのか?"),
                new SelectStoryBoard(
                    "時を超えるのか?", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<int>(i => StageManager.RunStage(typeof(CentralSquareStageNow), 1600 + 160, 16 * 26, null), 0), //現在
                    new ExecuteStoryBoard<int>(i => StageManager.RunStage(typeof(CentralSquareStageFuture), 1600 + 160, 16 * 26, null), 0), //未来
                    new string[]{
                        "現在",
                        "未来",
                        "やめる" 
                    })
                );

            //コマンド作成
            background = "back-central-past"; //背景を差し替える
            // This attaches the story built just above, not the base one. Both choices start the
            // target stage with the character at (1760, 416), the tree's spot.
            taizanboku.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, timeSlipStory);
            // Only "はい" has an action, starting "sorakako1". The second handler is null.
            sora.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "空に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "sorakako1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));
            // Same pattern, leading to "morikako1".
            mori.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "森に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "morikako1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));
            // Same pattern, leading to "mizuumikako1".
            mizuumi.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "湖に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "mizuumikako1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));
            // Same pattern, leading to "yamakako1".
            yama.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "山に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "yamakako1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));

            //扉
            Add(new DoorItemStageObject(1500, 416, this, "laboPast"));
        }
    }
}
