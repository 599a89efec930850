/*
 * Checks the title menu and the two debug keys, both acting on key release. F1 writes every flag
 * of StageManager.CurrentDataSet to the Debug window, and F12 opens the EditFlag dialog.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace renvoto.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsAtTheTitleMenuAndDrawsIt()
        {
            var form = Game.Start();
            Assert.IsType<startMenuStage>(StageManager.AvailableStage);
            Game.Ticks(form, 3);
            form.Close();
        }

        [Fact]
        public void F1WritesEveryFlagToTheDebugWindow()
        {
            // Debug is created first because its constructor makes it the window Debug.WriteLine
            // writes to. With no window open, the dump would go nowhere.
            var debug = new Debug();
            debug.Show();
            var form = Game.Start();
            StageManager.CurrentDataSet.Set("count", 3);
            StageManager.CurrentDataSet.Set("name", "mori");
            Game.Up(form, Keys.F1);
            string text = debug.Controls["textBox1"].Text;
            // Each flag is written as its key, a tab, ' : ', its type in brackets, a tab and its
            // value.
            Assert.Contains("count\t : (int)\t 3", text);
            Assert.Contains("name\t : (string)\t mori", text);
            debug.Close();
            form.Close();
        }

        [Fact]
        public void F12EditsAFlagOnOkAndLeavesItOnCancel()
        {
            var form = Game.Start();
            // Each answer is armed before F12 is released, and the timer finds the dialog from the
            // UI thread. OK stores "2" as the int 2 through int.TryParse, Cancel leaves level at
            // 2, and "rin", not a number, is stored as a string.
            AnswerEditFlag("level", "2", "button1");
            Game.Up(form, Keys.F12);
            AnswerEditFlag("level", "5", "button2");
            Game.Up(form, Keys.F12);
            AnswerEditFlag("who", "rin", "button1");
            Game.Up(form, Keys.F12);
            Assert.Equal(2, StageManager.CurrentDataSet.GetInt("level"));
            Assert.Equal("rin", StageManager.CurrentDataSet.GetString("who"));
            form.Close();
        }

        /// <summary>Fills in the flag dialog once it is open, and presses the named button.</summary>
        static void AnswerEditFlag(string key, string value, string button)
        {
            // Polls every 50 ms for a visible EditFlag and stops once it finds one, then fills
            // both boxes and clicks. button2 carries DialogResult.Cancel, so its click closes the
            // dialog without calling Set.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<EditFlag>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Stop();
                dialog.Controls["textBox1"].Text = key;
                dialog.Controls["textBox2"].Text = value;
                ((Button)dialog.Controls[button]).PerformClick();
            };
            timer.Start();
        }
    }
}
