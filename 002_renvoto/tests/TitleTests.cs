/*
 * Drives the title window end to end: each test starts a fresh MainForm with Game.Start, feeds it
 * key presses, releases and frames, then checks the form itself or the stage and data set that
 * StageManager now holds. The menu's entry order matters throughout. Up from the first entry wraps
 * to the quit entry, two Downs reach Edit, and one Down reaches Continue. The Continue test writes
 * a real save file and deletes it before and after, so no other run sees it. The Edit test has to
 * fill in the file dialog from a timer, because the Z press that opens the dialog comes after the
 * helper is set up.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace renvoto.Tests
{
    /// <summary>The title menu and the window.</summary>
    public class TitleTests
    {
        [Fact]
        public void TheArrowWrapsRepeatsWhenHeldAndZOnOwariQuits()
        {
            var form = Game.Start();
            // Up on the first entry wraps to the last one, and Z there must dispose the form.
            Game.Press(form, Keys.Up);
            Game.Down(form, Keys.Z);
            form.Tick(false);
            Assert.True(form.IsDisposed);

            // Held, the arrow moves at once, then every third frame past the fifteenth.
            form = Game.Start();
            // By the rule above, 21 held frames give one move at once and repeats at frames 18 and
            // 21. That is three moves from the first entry, which must reach the same quit entry.
            Game.Hold(form, Keys.Down, 21);
            Game.Down(form, Keys.Z);
            form.Tick(false);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void EscapeQuitsFromAStage()
        {
            var form = Game.Start();
            StageManager.RunStage("mori-ie1");
            // Only a release of Escape is sent, and that alone must close the form while a stage
            // runs.
            Game.Up(form, Keys.Escape);
            form.Tick(false);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ContinueRunsTheSavedStageAtTheSavedPlaceWithTheSavedFlags()
        {
            // With no save file, Continue shows a modal. Answering it leaves the start menu as the
            // stage.
            File.Delete(StageManager.SaveFileName);
            var form = Game.Start();
            Game.Press(form, Keys.Down);
            Game.Press(form, Keys.Z);
            Assert.True(form.Widghets.HasModal);
            Game.Answer(form);
            Assert.IsType<startMenuStage>(StageManager.AvailableStage);

            StageManager.RunStage("afterswim");
            StageManager.AvailableStage.MainCharacter.X = 300;
            StageManager.CurrentDataSet.Set("met", 7);
            // A flag named with a leading @ is stored here but must not come back after loading.
            StageManager.CurrentDataSet.Set("@now", 1);
            StageManager.Store();
            // The finally deletes the save so later tests again start with none.
            try
            {
                form = Game.Start();
                Game.Press(form, Keys.Down);
                Game.Press(form, Keys.Z);
                var stage = Assert.IsType<StgAiStage>(StageManager.AvailableStage);
                Assert.Equal(300, stage.MainCharacter.X);
                // Y was never set here, yet the loaded stage is expected to put the character at
                // 64.
                Assert.Equal(64, stage.MainCharacter.Y);
                Assert.Equal(7, StageManager.CurrentDataSet.GetInt("met"));
                Assert.False(StageManager.CurrentDataSet.Contains("@now"));
            }
            finally
            {
                File.Delete(StageManager.SaveFileName);
            }
        }

        [Fact]
        public void EditOpensAStageFileThroughFreeStageAndAStgaiFileByItsName()
        {
            var form = Game.Start();
            // Filter 1 is used for a .stage file and filter 2 for a .stgai file. The helper is
            // armed before the presses that open the dialog.
            ChooseInFileDialog(form, Path.Combine(Application.StartupPath, "stgs", "sorakako.stage"), 1);
            Game.Press(form, Keys.Down);
            Game.Press(form, Keys.Down);
            Game.Press(form, Keys.Z);
            Assert.IsType<FreeStage>(StageManager.AvailableStage);

            form = Game.Start();
            ChooseInFileDialog(form, Path.Combine(Application.StartupPath, "stgs", "mori-short.stgai"), 2);
            Game.Press(form, Keys.Down);
            Game.Press(form, Keys.Down);
            Game.Press(form, Keys.Z);
            Assert.IsType<StgAiStage>(StageManager.AvailableStage);
            form.Close();
        }

        /// <summary>Types a path into the game's file dialog once it is open, and presses Open.</summary>
        static void ChooseInFileDialog(MainForm form, string path, int filter)
        {
            // Reads the dialog's private form, combo box and button by name through Game.Field.
            var dialog = form.openFileDialog1;
            dialog.FilterIndex = filter;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var shown = (Form)Game.Field(typeof(FileDialog), dialog, "form");
                // Ticks every 100 ms until the dialog's form exists and is visible.
                if (shown == null || !shown.Visible) return;
                // Stopping first means the path is typed and Open clicked only once.
                timer.Stop();
                ((ComboBox)Game.Field(typeof(FileDialog), dialog, "fileNameComboBox")).Text = path;
                ((Button)Game.Field(typeof(FileDialog), dialog, "openSaveButton")).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void F11SwitchesFullScreenDoubleClickResetsTheSizeAndLosingFocusPauses()
        {
            var form = Game.Start();
            // F11 acts on release and toggles between a borderless and a sizable window.
            Game.Up(form, Keys.F11);
            Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
            Game.Up(form, Keys.F11);
            Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);

            var picture = (Control)Game.Field(typeof(MainForm), form, "pictureBox1");
            form.Size = new System.Drawing.Size(300, 200);
            // DoEvents lets the new size take effect before the double-click and again before the
            // check.
            Application.DoEvents();
            Game.Raise(picture, "OnDoubleClick", EventArgs.Empty);
            Application.DoEvents();
            Assert.Equal(new System.Drawing.Size(640, 480), picture.Size);

            var character = Game.Run(form, Game.Flat).MainCharacter;
            // While deactivated, ten frames must leave the character's Y unchanged. After
            // activation, Y must increase.
            Game.Raise(form, "OnDeactivate", EventArgs.Empty);
            int y = character.Y;
            Game.Ticks(form, 10);
            Assert.Equal(y, character.Y);
            Game.Raise(form, "OnActivated", EventArgs.Empty);
            Game.Ticks(form, 10);
            Assert.True(character.Y > y);
        }
    }
}
