/*
 * Loads stages from text: an inline .stgai with scripts, symbols and properties, the .stage reader
 * called directly, the coded central square and swim race, and SaveData's rules for keys. Script
 * tests answer dialogs through Game.Answer and then read flags in StageManager.CurrentDataSet. The
 * file tests open a Debug window first, since warnings reach a test only through its text box.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace renvoto.Tests
{
    /// <summary>Stage scripts, the stage file formats, the central square and the swim race.</summary>
    public class StoryTests
    {
        [Fact]
        public void ScriptsShowMessagesAskSetFlagsShowObjectsAndChangeTheStage()
        {
            var form = Game.Start();
            // Q's script, marked Now, shows a message, a character message and a two-choice dialog
            // that stores its answer in the flag answer. R's script waits for ready and, if yes is
            // set, runs mori-ie1. A is block 233, tied to yes.
            var stage = Game.Run(form, "#Background=black\n:B=232\n:A=233::yes\n"
                + ":Q=999:Now,,\n|Message:はじめ\\n\n|CharacterMessage:thumb31,やあ\\n\n"
                + "|SelectDialog:どうする?,answer,はい,いいえ\n|OKFlag:yes,1\n|NGFlag:no,1\n"
                + ":R=999:Flag,ready,\n|FlagIf:yes\n|OKStage:mori-ie1\n"
                + "#CurrentY=13\n Q R    A\nBBBBBBBBBB\n");
            Assert.True(form.Widghets.HasModal);
            // A picture widget without a picture draws nothing.
            new PictureWidghet(20, 231).Draw(System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(64, 64)), 64, 64);
            Game.Answer(form);
            // Choice 0 is the OK branch: yes becomes 1, no stays 0 and answer is stored as an int.
            Assert.Equal(1, StageManager.CurrentDataSet.GetInt("yes"));
            Assert.Equal(0, StageManager.CurrentDataSet.GetInt("no"));
            Assert.True(StageManager.CurrentDataSet.IsInt("answer"));
            form.Tick(false);
            // One frame after yes is set, block A stands in row 13. Clearing yes removes it within
            // 2 frames.
            Assert.Contains(stage.Items, o => o.Y == 13 * 32 && o is FreeBlockStageObject);

            StageManager.CurrentDataSet.Set("yes", 0);
            Game.Ticks(form, 2);
            Assert.DoesNotContain(stage.Items, o => o.Y == 13 * 32 && o is FreeBlockStageObject);

            StageManager.CurrentDataSet.Set("yes", 1);
            StageManager.CurrentDataSet.Set("ready", 1);
            // With both ready and yes at 1, R's script changes the stage, and the new stage has a
            // door.
            Game.Ticks(form, 2 + Game.Wipe);
            Assert.NotSame(stage, StageManager.AvailableStage);
            Assert.NotNull(Game.Find<DoorItemStageObject>());
        }

        [Fact]
        public void AStgaiFileSetsPropertiesAndSymbolsAndWarnsOfWhatItCannotRead()
        {
            var debug = new Debug();
            debug.Show();
            var form = Game.Start();
            // #MainCharacterLocationX=100 sets x, but high is no number, so the Y line only warns.
            // #CurrentX=2 starts the row B?B in column 2, giving blocks at 2 * 32 = 64 and 4 * 32
            // = 128. The undefined ? is warned of and skipped.
            var stage = Game.Run(form, "#Background=black\n#MainCharacterLocationX=100\n#MainCharacterLocationY=high\n"
                + ":B=232\n#CurrentY=14\n#CurrentX=2\nB?B\n");
            // The stage has closed its file: it can be written again.
            File.AppendAllText(Path.Combine(Application.StartupPath, "stgs", "test.stgai"), "'\n");
            Assert.Equal(100, stage.MainCharacter.X);
            Assert.Equal(new[] { 64, 128 }, stage.Items.OfType<FreeBlockStageObject>().Where(b => b.Y == 14 * 32).Select(b => b.X));
            string text = debug.Controls["textBox1"].Text;
            Assert.Contains("STGAI Warning : MainCharacterLocationY", text);
            Assert.Contains("STGAI Warning : 定義されていないシンボル: ?", text);
            debug.Close();
        }

        [Fact]
        public void AStageFileGivesBlocksAndPlacementsAndUnknownIdsAPlaceholder()
        {
            var debug = new Debug();
            debug.Show();
            Game.Start();
            string path = Path.Combine(Application.StartupPath, "stgs", "rules.stage");
            // Size 64,64 gives 2 by 2 tiles. B=232 gives a FreeBlockStageObject at (0, 0), and X=5
            // gives a NormalBlockStageObject at (32, 32). 702:_,1,0,3,4 puts a heal item at (1 *
            // 32 + 3, 0 * 32 + 4) = (35, 4), and its extra parameter oops is reported in the Debug
            // window.
            File.WriteAllText(path, "64,64\n\nB=232\nX=5\n\nB \n X\n\n702:_,1,0,3,4,oops\n");
            int width, height;
            var items = ReadStgFile.ReadStageFile(path, out width, out height, StageManager.AvailableStage).ToList();
            Assert.Equal(2, width);
            Assert.Equal(2, height);
            Assert.IsType<FreeBlockStageObject>(items[0]);
            Assert.Equal(new[] { 0, 0 }, new[] { items[0].X, items[0].Y });
            Assert.IsType<NormalBlockStageObject>(items[1]);
            Assert.Equal(new[] { 32, 32 }, new[] { items[1].X, items[1].Y });
            Assert.IsType<HealItemStageObject>(items[2]);
            Assert.Equal(new[] { 35, 4 }, new[] { items[2].X, items[2].Y });
            Assert.Contains("param:oops", debug.Controls["textBox1"].Text);
            // A missing file gives null rather than an empty list.
            Assert.Null(ReadStgFile.ReadStageFile(Path.Combine(Application.StartupPath, "stgs", "none.stage"), out width, out height, StageManager.AvailableStage));

            // A size in pixels is rounded up to whole tiles, and a door takes a stage and a place.
            File.WriteAllText(path, "70,40\n\nB=232\n\n  B\n B\n\n923:_,0,0,0,0,laboNow,400,64\n");
            // 70 pixels become 3 tiles and 40 become 2. The rows '  B' and ' B' give blocks at x
            // 64, then 32, and the door keeps nextX 400 from its laboNow,400,64 parameters.
            items = ReadStgFile.ReadStageFile(path, out width, out height, StageManager.AvailableStage).ToList();
            Assert.Equal(new[] { 3, 2 }, new[] { width, height });
            Assert.Equal(new[] { 64, 32 }, items.OfType<FreeBlockStageObject>().Select(b => b.X));
            Assert.Equal(400, Game.Field(typeof(DoorItemStageObject), Assert.Single(items.OfType<DoorItemStageObject>()), "nextX"));
            debug.Close();
        }

        [Fact]
        public void TheCentralSquareTellsItsStoryFirstThenSlipsInTimeAndItsSignsLeadAway()
        {
            var form = Game.Start();
            // On the first visit the square must open with a story dialog, with the character at x
            // 1760.
            StageManager.RunStage(typeof(CentralSquareStageNow));
            Game.Ticks(form, Game.Wipe);
            Assert.True(form.Widghets.HasModal);
            Assert.Equal(1760, StageManager.AvailableStage.MainCharacter.X);

            form = Game.Start();
            // With taizaibokuFirstCalled set, the story is skipped. Down at the tree at (1760,
            // 400), once answered, leads to CentralSquareStagePast, and Down at x 2874 there, once
            // answered, runs an StgAiStage.
            StageManager.CurrentDataSet.Set("taizaibokuFirstCalled", 1);
            StageManager.RunStage(typeof(CentralSquareStageNow));
            Game.Ticks(form, Game.Wipe + 30);
            var character = StageManager.AvailableStage.MainCharacter;
            // The tree stands above the ground: the hero reaches it in a jump.
            character.X = 1760;
            character.Y = 400;
            Game.Press(form, Keys.Down);
            Game.Answer(form);
            Game.Ticks(form, Game.Wipe + 30);
            Assert.IsType<CentralSquareStagePast>(StageManager.AvailableStage);

            StageManager.AvailableStage.MainCharacter.X = 2874;
            Game.Press(form, Keys.Down);
            Game.Answer(form);
            Assert.IsType<StgAiStage>(StageManager.AvailableStage);
        }

        [Fact]
        public void TheSwimRaceSetsItsResultAndGoesToAfterswim()
        {
            var form = Game.Start();
            StageManager.RunStage(typeof(SwimraceStage));
            Game.Ticks(form, Game.Wipe);
            // Passing x 3001 must end the race within one frame: SwimOK becomes 1, SwimNG stays 0,
            // and the next stage runs as an StgAiStage.
            StageManager.AvailableStage.MainCharacter.X = 3001;
            form.Tick(false);
            Assert.Equal(1, StageManager.CurrentDataSet.GetInt("SwimOK"));
            Assert.Equal(0, StageManager.CurrentDataSet.GetInt("SwimNG"));
            Assert.IsType<StgAiStage>(StageManager.AvailableStage);
        }

        [Fact]
        public void AnIntAndAStringUnderOneKeyReplaceEachOther()
        {
            // One key holds one value of either kind. Setting "one" over 1 makes k a string, and
            // setting 2 over it makes k an int again, which Get returns as "2".
            var data = new SaveData();
            data.Set("k", 1);
            data.Set("k", "one");
            Assert.False(data.IsInt("k"));
            Assert.Equal("one", data.Get("k"));
            data.Set("k", 2);
            Assert.False(data.IsStr("k"));
            Assert.Equal("2", data.Get("k"));
        }

        [Fact]
        public void SerializeDropsTheTemporaryKeysAndDeserializeGivesTheFlagsBack()
        {
            // Serialize leaves out keys that start with @, so after a round trip a, b and s come
            // back while @a and @s do not.
            var data = new SaveData();
            data.Set("a", 1);
            data.Set("b", 2);
            data.Set("@a", 3);
            data.Set("s", "x");
            data.Set("@s", "y");
            var copy = new SaveData();
            copy.Deserialize(data.Serialize());
            Assert.Equal(1, copy.GetInt("a"));
            Assert.Equal(2, copy.GetInt("b"));
            Assert.Equal("x", copy.GetString("s"));
            Assert.False(copy.Contains("@a"));
            Assert.False(copy.Contains("@s"));
        }
    }
}
