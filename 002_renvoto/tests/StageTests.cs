/*
 * Runs named and typed stages from a started game. It checks where the character lands and what a
 * stage contains, such as the door of mori-ie1 and each stage name the code starts.
 */
using System.Windows.Forms;
using Xunit;

namespace renvoto.Tests
{
    public class StageTests
    {
        [Fact]
        public void NewGameRunsMoriIe1AndThePlayerStandsOnItsFloor()
        {
            var form = Game.Start();
            // Z on the title menu starts a new game at once as an StgAiStage. After the wipe and
            // 60 frames the same stage still runs, and the character stands at Y 13 * 32.
            Game.Press(form, Keys.Z);
            var stage = Assert.IsType<StgAiStage>(StageManager.AvailableStage);
            Game.Ticks(form, Game.Wipe + 60);
            Assert.Same(stage, StageManager.AvailableStage);
            Assert.Equal(13 * 32, stage.MainCharacter.Y);
            form.Close();
        }

        [Fact]
        public void TheDoorOfMoriIe1LeadsToTheCentralSquare()
        {
            var form = Game.Start();
            StageManager.RunStage("mori-ie1");
            Game.Ticks(form, Game.Wipe);
            // The character is put on the door's tile, column 18 of row 13.
            StageManager.AvailableStage.MainCharacter.X = 18 * 32;
            StageManager.AvailableStage.MainCharacter.Y = 13 * 32;
            // Down opens the door; walking off it before the release closes it again.
            var door = Game.Find<DoorItemStageObject>();
            Game.Down(form, Keys.Down);
            Game.Ticks(form, 2);
            // The door's private image field shows its state: 923-2 while Down is held, and 923-1
            // after the character leaves and Down is released. A full press on the door then runs
            // the central square.
            Assert.Same(ImageManager.Search("923-2"), Game.Field(typeof(ItemStageObject), door, "image"));
            StageManager.AvailableStage.MainCharacter.X = 10 * 32;
            Game.Up(form, Keys.Down);
            Game.Ticks(form, 2);
            Assert.Same(ImageManager.Search("923-1"), Game.Field(typeof(ItemStageObject), door, "image"));
            StageManager.AvailableStage.MainCharacter.X = 18 * 32;
            Game.Press(form, Keys.Down);
            Game.Ticks(form, 2);
            Assert.IsType<CentralSquareStageNow>(StageManager.AvailableStage);
            form.Close();
        }

        [Fact]
        public void EveryStageTheCodeStartsByNameLoads()
        {
            var form = Game.Start();
            // Each name is run in turn, with a wipe between them, and each must load as an
            // StgAiStage.
            foreach (string name in new[] { "mori-ie1", "mori-short", "lastbattle1", "lastbattle7", "afterswim",
                "soragenzai1", "morigenzai1", "mizuumigenzai1", "yamagenzai1", "sorakako1", "morikako1", "mizuumikako1",
                "yamakako1", "soramirai1", "morimirai1", "mizuumimirai1", "yamamirai1", "laboNow", "laboPast", "laboFuture" })
            {
                StageManager.RunStage(name);
                Assert.IsType<StgAiStage>(StageManager.AvailableStage);
                Game.Ticks(form, Game.Wipe);
            }
            form.Close();
        }

        [Fact]
        public void MyStageReadsSorakakoStage()
        {
            var form = Game.Start();
            // MyStage must load with the character standing on row 13 after the wipe and 60
            // frames.
            StageManager.RunStage(typeof(MyStage));
            Game.Ticks(form, Game.Wipe + 60);
            Assert.Equal(13 * 32, StageManager.AvailableStage.MainCharacter.Y);
            form.Close();
        }
    }
}
