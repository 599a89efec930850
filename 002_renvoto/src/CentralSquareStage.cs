/*
 * Builds the central square stage that the past, present and future versions all start from. The
 * constructor lays the ground, places the taizanboku tree, six entrance objects, the main
 * character and its HP gauge, and prepares three storyboards in protected fields. Subclass
 * constructors run after it, then replace timeSlipStory or the background and attach commands to
 * the tree and the four named entrances. Each frame, Update keeps forcing the first conversation
 * with the tree until the flag "taizaibokuFirstCalled" is set, and then wraps the character around
 * a 16*160 pixel loop. Draw eases the camera toward the character, clamps it, and paints the
 * background twice before the visible items.
 */
using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// 勇者の本拠地となるステージのうち，中心にある場所．
    /// 主人公の移動が自由であり，様々なイベントの中心となる．
    /// </summary>
    class CentralSquareStage : ScrollableStage
    {
        /// <summary>
        /// キャラクタの横移動時の表示位置の上限．
        /// </summary>
        private const int SCROLL_LOCATION_MAX = 150;

        /// <summary>
        /// 背景画像．
        /// </summary>
        protected string background;
        /// <summary>
        /// 泰山木．
        /// </summary>
        protected CommandableItemStageObject taizanboku;
        /// <summary>
        /// 時渡りアイテムを使用したときに起こるイベントが記録されたストーリーボード．
        /// </summary>
        protected Storyboard timeSlipStory;
        /// <summary>
        /// 全4種族の代表が集まったときに強制的に起こるイベントが記録されたストーリーボード．
        /// </summary>
        protected Storyboard fightStory;
        /// <summary>
        /// 初めて主人公が泰山木に話しかけたときに起こるイベントが記録されたストーリーボード．
        /// </summary>
        protected Storyboard firstTaizanbokuStory;
        /// <summary>
        /// 「水辺に行く」コマンド．
        /// </summary>
        protected CommandableItemStageObject mizuumi;
        /// <summary>
        /// 「空に行く」コマンド．
        /// </summary>
        protected CommandableItemStageObject sora;
        /// <summary>
        /// 「山に行く」コマンド．
        /// </summary>
        protected CommandableItemStageObject yama;
        /// <summary>
        /// 「森に行く」コマンド．
        /// </summary>
        protected CommandableItemStageObject mori;
        /// <summary>
        /// ボス戦の際に表示される体力ゲージ．
        /// </summary>
        private HPWidghet hpWidghet;

        /// <summary>
        /// ボス戦の際に表示される体力ゲージを取得する．
        /// </summary>
        public HPWidghet HPWidghet
        {
            // The private setter is only used once, in the constructor, after the main character
            // exists.
            get { return hpWidghet; }
            private set { hpWidghet = value; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public CentralSquareStage()
            : base()
        {
            //ストーリーボード作成
            timeSlipStory = new Storyboard(
                new MessageStoryBoard("時を超えるのか?"),
                new SelectStoryBoard(
                    "時を超えるのか?", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new ExecuteStoryBoard<int>(i => StageManager.RunStage(typeof(CentralSquareStagePast), 1600 + 160, 16 * 26, null), 0), //過去
                    new ExecuteStoryBoard<int>(i => StageManager.RunStage(typeof(CentralSquareStageFuture), 1600 + 160, 16 * 26, null), 0), //未来
                    new string[]{
                "過去",
                "未来",
                "やめる" 
                })
                );

            // The fight story is attached to the tree only when all three event flags are set (see
            // below). Choosing "はい" starts the stage "lastbattle1", while "いいえ" only shows a
            // message and leaves the player on this stage.
            fightStory = new Storyboard(
                new MessageStoryBoard(
                    "これですべての種族が集まった。\n" +
                    "いよいよ決戦の時だ。\n" +
                    "覚悟はいいか！？\n"
                ),
                new SelectStoryBoard(
                    "覚悟はいいか？", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new Storyboard( //はい
                        new CharacterMessageStoryBoard(
                            "よし、\n" +
                            "では決戦の場に行くこととしよう。\n",
                            ImageManager.Search("thumb60")
                        ),
                        new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "lastbattle1") //終末の丘1へ
                    ),
                    new Storyboard( //いいえ
                        new MessageStoryBoard(
                            "では、準備ができるまで待っているぞ。\n"
                        )
                    ),
                    new string[]{
                        "はい",
                        "いいえ" 
                    })
                );
            // The "はい" branch ends by setting "taizaibokuFirstCalled" to 1, which stops Update
            // from moving the character back to the tree. The "いいえ" branch sends the player to
            // "mori-short" and never sets the flag, so the forced conversation starts again on the
            // next visit here.
            firstTaizanbokuStory = new Storyboard(
                new CharacterMessageStoryBoard(
                    "どうした、森の者よ。\n" +
                    "何かあったのか?\n",
                    ImageManager.Search("thumb60")
                ),
                new CharacterMessageStoryBoard(
                    "......(以下略)\n",
                    ImageManager.Search("thumb31")
                ),
                new CharacterMessageStoryBoard(
                    "...そうか。\n" +
                    "お前の親友が...。\n" +
                    "残念ながら、お前の親友はここには逃げてこなかったぞ。\n" +
                    "昨日、人間が森を荒らしに来たそうだ。\n" +
                    "お前の親友がいなくなったのも、人間の仕業に違いない。\n",
                    ImageManager.Search("thumb60")
                ),
                new CharacterMessageStoryBoard(
                    "人間どもは冷酷だ。\n" +
                    "自分たちの都合で、自然を壊している。\n" +
                    "このエリー島も、かつてはアクダマも出ず、\n" +
                    "それは平和な場所だったのだ...。\n" +
                    "アクダマが出るようになったのも、\n" +
                    "自然が汚れていくのも、すべて人間のせいだ。\n",
                    ImageManager.Search("thumb60")
                ),
                new CharacterMessageStoryBoard(
                    "そしてこのエリー島は今.... \n" +
                    " 危機にさらされている。\n" +
                    "目には見えなくとも、\n" +
                    "少しずつ、終末に近づいてきているのだ。\n" +
                    "今こそ自然の怒りを結集し\n" +
                    "....人間どもをこらしめてやる時だ!\n" +
                    "そのためには、エリー島を救う勇者が必要なのだが...。\n",
                    ImageManager.Search("thumb60")
                ),
                new CharacterMessageStoryBoard(
                    "わしにはわかるぞ。\n" +
                    "お前には、\n" +
                    "その勇者の素質がある。\n" +
                    "今より強くなれる。\n" +
                    "突然で悪いが...このエリー島を救ってくれないか?\n" +
                    "お前の親友のためにも....!\n",
                    ImageManager.Search("thumb60")
                ),
                new SelectStoryBoard(
                    "このエリー島を救ってくれないか?", //タイトル
                    400, //幅
                    150, //X位置
                    230, //Y位置
                    140, //文字数
                    new Storyboard( //はい
                        new CharacterMessageStoryBoard(
                            "よく言った。\n" +
                            "だが、一匹ではだめだろう。\n" +
                            "このエリー島には、\n" +
                            "ケモノ族、\n" +
                            "サカナ族、\n" +
                            "トカゲ族、\n" +
                            "トリ族の４つの種族が存在する。\n" +
                            "それぞれの種族から代表者を一匹ずつあつめ、\n" +
                            "決戦を望みに行くのだ。\n" +
                            "もちろん、\n" +
                            "ケモノ族の代表はお前だ。\n",
                            ImageManager.Search("thumb60")
                        ),
                        new CharacterMessageStoryBoard(
                            "そしてもうひとつ。\n" +
                            "私には、時を越えさせる力がある。\n" +
                            "何か役に立つだろうから、必要になったら言ってくれ。\n" +
                            "では、頑張ってくれたまえ。\n",
                            ImageManager.Search("thumb60")
                        ),
                        new ExecuteStoryBoard<int>(i => StageManager.CurrentDataSet.Set("taizaibokuFirstCalled", 1), 1)
                    ),
                    new Storyboard( //いいえ
                        new CharacterMessageStoryBoard(
                            "何を言う。\n" +
                            "お前がやらなくてどうするんだ。\n",
                            ImageManager.Search("thumb60")
                        ),
                        new CharacterMessageStoryBoard(
                            "お前には、勇者の素質があるんだ。\n" +
                            "エリー島を守るためには、お前の力が必要なのだが...。\n" +
                            "もう一回、ゆっくりと考えて来てほしい。\n",
                            ImageManager.Search("thumb60")
                        ),
                        new ExecuteStoryBoard<string>(s => StageManager.RunStage(s), "mori-short") //初期位置に戻る
                    ),
                    new string[]{
                        "はい",
                        "いいえ"
                    })
                );

            //サイズ設定
            ScrollRangeX = 24 * 160;
            // The stage is 24*160 = 3840 pixels wide and 3*160 = 480 pixels tall. Draw keeps
            // ScrollX between 0 and 3840 minus the view width.
            ScrollRangeY = 3 * 160;

            //土地全体の設定
            for (int x = -2 * 160; x < 20 * 160; x += 32)
            {
                // Ground blocks are placed every 32 pixels from x = -320 up to but not including
                // 3200, which gives 110 blocks at y = 448. This covers the whole band from 640 to
                // 3200 in which Update keeps the character.
                Add(new SlopeTypeBBlockStageObject(x, 448, "183"));
            }

            //背景画像
            background = "back-central-now";

            //泰山木の設定
            taizanboku = new CommandableItemStageObject(1600 + 160, 384, this, "600-1");
            // The tree stands at x = 1760, y = 384. Time-slip calls place the character at (1760,
            // 416), which is 32 pixels lower, level with the other objects at y = 416.
            Add(taizanboku);
            // The event flags are read only here, in the constructor. A flag set while this stage
            // is running therefore adds the fight command only the next time the stage is built.
            if (StageManager.CurrentDataSet.GetInt("event6") > 0 && StageManager.CurrentDataSet.GetInt("event9") > 0 && StageManager.CurrentDataSet.GetInt("event10") > 0)
            {
                taizanboku.AddCommand(CommandableItemStageObject.CommandTiming.DownKey, fightStory);
            }

            //各地への入口
            mizuumi = new CommandableItemStageObject(1202, 416, this, "911");
            // The four entrances share the image "911" and get their destination commands only in
            // the subclass constructors.
            Add(mizuumi);
            sora = new CommandableItemStageObject(2874, 416, this, "911");
            Add(sora);
            yama = new CommandableItemStageObject(752, 416, this, "911");
            Add(yama);
            mori = new CommandableItemStageObject(2338, 416, this, "911");
            Add(mori);

            // These two sit one loop length (2560) away from two named entrances: 3312 = 752 +
            // 2560 (yama) and 314 = 2874 - 2560 (sora). They have no commands, so they only show
            // the scene repeating near the loop's edges.
            Add(new CommandableItemStageObject(3312, 416, this, "911"));
            Add(new CommandableItemStageObject(314, 416, this, "911"));

            //主人公
            MainCharacter = new MainCharacterStageObject(304, 416, this);
            Add(MainCharacter);
            // The gauge is tied to the main character, so it must be created after MainCharacter
            // is assigned.
            this.HPWidghet = new HPWidghet((MainCharacterStageObject)MainCharacter);

            //曲の再生
            MainForm.PlaySound("003");
        }

        /// <summary>
        /// 更新処理．
        /// </summary>
        /// <param name="keyStatus">入力キーの情報</param>
        public override void Update(int keyStatus)
        {
            //一番最初の動作制御
            if (StageManager.CurrentDataSet.GetInt("taizaibokuFirstCalled") == 0)
            {
                // Until the first conversation is accepted, the character is pulled back to the
                // tree on every frame. This happens before base.Update, so any movement in the
                // frame starts from the tree.
                MainCharacter.X = this.taizanboku.X;
                MainCharacter.Y = this.taizanboku.Y + 32;
                // Timing Now adds the first story as a command that runs without a key press. It
                // is added again on each frame while the flag is still 0.
                this.taizanboku.AddCommand(CommandableItemStageObject.CommandTiming.Now, firstTaizanbokuStory);
            }

            //主人公の移動
            base.Update(keyStatus);

            //土地のループ
            if (MainCharacter.X > 20 * 160)
            {
                // The scroll moves by the same amount as the character, so the character's
                // position on screen does not change. For example, X = 3210 becomes 650, and
                // ScrollX falls by 2560 as well.
                MainCharacter.X -= 16 * 160;
                this.ScrollX -= 16 * 160;
            }
            // The band from 640 to 3200 is exactly 2560 wide, the same as the shift. So one shift
            // brings the character back inside the band after any step smaller than the band.
            if (MainCharacter.X < 4 * 160)
            {
                MainCharacter.X += 16 * 160;
                this.ScrollX += 16 * 160;
            }
        }

        /// <summary>
        /// 描画処理．
        /// </summary>
        /// <param name="g">描画に用いる<see cref="System.Drawing.Graphics"/>のインスタンス</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public override void Draw(Graphics g, int width, int height)
        {
            // dx and dy are the scroll values that would place the character at the centre of the
            // view.
            double dx = MainCharacter.X - width / 2;
            double dy = MainCharacter.Y - height / 2;
            // Each frame the scroll moves 5% of the remaining gap toward that centre. The int cast
            // drops the fraction, so a gap of 100 moves 5 pixels, and any gap under 20 moves
            // nothing.
            ScrollX += (int)((dx - ScrollX) * 0.05);
            ScrollY += (int)((dy - ScrollY) * 0.05);
            // These checks keep the character within 150 pixels of the view's centre. For example,
            // with dx = 1000 and ScrollX = 800, ScrollX is raised to 850.
            if (ScrollX > dx + CentralSquareStage.SCROLL_LOCATION_MAX)
                ScrollX = (int)dx + CentralSquareStage.SCROLL_LOCATION_MAX;
            if (ScrollX < dx - CentralSquareStage.SCROLL_LOCATION_MAX)
                ScrollX = (int)dx - CentralSquareStage.SCROLL_LOCATION_MAX;
            if (ScrollY > dy + CentralSquareStage.SCROLL_LOCATION_MAX)
                ScrollY = (int)dy + CentralSquareStage.SCROLL_LOCATION_MAX;
            if (ScrollY < dy - CentralSquareStage.SCROLL_LOCATION_MAX)
                ScrollY = (int)dy - CentralSquareStage.SCROLL_LOCATION_MAX;

            // The stage limits are checked after the follow limits, so they win. The upper limits
            // are applied last, so they win over zero if the view is larger than the stage.
            if (ScrollX < 0) ScrollX = 0;
            if (ScrollY < 0) ScrollY = 0;
            if (ScrollX > ScrollRangeX - width) ScrollX = ScrollRangeX - width;
            if (ScrollY > ScrollRangeY - height) ScrollY = ScrollRangeY - height;
            // The background is drawn a second time 2560 pixels to the right. This matches the
            // shift in Update, so the jump looks the same on both sides.
            g.DrawImage(ImageManager.Search(background), -ScrollX, -ScrollY);
            g.DrawImage(ImageManager.Search(background), -ScrollX + 16 * 160, -ScrollY);
            foreach (IStageObject item in this.Items)
            {
                // An item is skipped only when it lies wholly outside the view. An item whose edge
                // just touches the view is still drawn.
                if (item.X + item.Width < ScrollX) continue;
                if (item.Y + item.Height < ScrollY) continue;
                if (item.X > ScrollX + width) continue;
                if (item.Y > ScrollY + height) continue;
                // Resetting and then translating lets each item draw in its own coordinates
                // starting at (0,0), sized by its own width and height rather than the view's.
                g.ResetTransform();
                g.TranslateTransform(item.X - ScrollX, item.Y - ScrollY);
                item.Draw(g, item.Width, item.Height);
            }
        }
    }
}
