/*
 * Sets up the future version of the central square on top of the shared base constructor. It
 * records WorldTense as 1, swaps the background, and replaces the time-slip story with one that
 * leads to the past or the present. It then attaches DownKey commands to the tree and the four
 * entrances and adds a door leading to "laboFuture".
 */
namespace renvoto {
    /// <summary>
    /// 主人公がいる中心広場のステージのうち，未来のとき．
    /// </summary>
    class CentralSquareStageFuture : CentralSquareStage {
        /// <summary>
        /// 初期化
        /// </summary>
        public CentralSquareStageFuture()
            : base() {

            //世界の時間を設定
            StageManager.CurrentDataSet.Set("WorldTense", 1);

            //時渡りストーリー設定
            timeSlipStory = new Storyboard(
                new MessageStoryBoard("時を超えるのか?"),
                new SelectStoryBoard(
                    "時を超えるのか?", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<int>(i => StageManager.RunStage(typeof(CentralSquareStagePast), 1600 + 160, 16 * 26, null), 0), //過去
                    new ExecuteStoryBoard<int>(i => StageManager.RunStage(typeof(CentralSquareStageNow), 1600 + 160, 16 * 26, null), 0), //現在
                    new string[]{
                        "過去",
                        "現在",
                        "やめる" 
                    })
                );

            //コマンド作成
            background = "back-central-future"; //背景を差し替える
            // timeSlipStory was reassigned just above; the base constructor attaches no time-slip
            // command of its own. Both choices start the target stage with the character at
            // (1600+160, 16*26) = (1760, 416), which is the tree's position in that era.
            taizanboku.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, timeSlipStory);
            // Each entrance asks a yes/no question, and only "はい" has an action, starting the
            // future version of that area ("soramirai1" here). The second handler is null, so
            // "いいえ" has no storyboard attached.
            sora.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "空に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "soramirai1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));
            // Same pattern as above, leading to "morimirai1".
            mori.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "森に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "morimirai1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));
            // Same pattern, leading to "mizuumimirai1".
            mizuumi.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "湖に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "mizuumimirai1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));
            // Same pattern, leading to "yamamirai1".
            yama.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, new Storyboard(
                new SelectStoryBoard(
                    "山に行きますか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "yamamirai1"),
                    null,
                    new string[]{
                            "はい",
                            "いいえ" 
                        }
                )));

            //扉
            Add(new DoorItemStageObject(1500, 416, this, "laboFuture"));
        }
    }
}
