using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace renvoto.Tests
{
    /// <summary>
    /// Starts the game as Program.Main does after the activation, and presses keys through the
    /// form's own KeyDown and KeyUp events.
    /// </summary>
    static class Game
    {
        /// <summary>Frames enough for the wipe that every stage change starts with (26 drawn frames).</summary>
        public const int Wipe = 30;

        /// <summary>A stage of one floor, 14 tiles down.</summary>
        public const string Flat = "#Background=black\n:B=232\n#CurrentY=14\nBBBBBBBBBBBBBBBBBBBB\n";

        public static MainForm Start()
        {
            if (MainForm.form != null && !MainForm.form.IsDisposed) MainForm.form.Dispose();
            var form = new MainForm();
            form.Show();
            form.start();
            Ticks(form, Wipe);
            return form;
        }

        /// <summary>Runs a stage written as a .stgai file, past its wipe.</summary>
        public static Stage Run(MainForm form, string stgai)
        {
            File.WriteAllText(Path.Combine(Application.StartupPath, "stgs", "test.stgai"), stgai);
            StageManager.RunStage("test");
            Ticks(form, Wipe);
            return StageManager.AvailableStage;
        }

        /// <summary>Raises a control's event through its protected On… method.</summary>
        public static void Raise(Control control, string method, EventArgs args)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { args });
        }

        public static void Down(Form form, Keys key) { Raise(form, "OnKeyDown", new KeyEventArgs(key)); }

        public static void Up(Form form, Keys key) { Raise(form, "OnKeyUp", new KeyEventArgs(key)); }

        /// <summary>Presses and releases a key, and lets one frame see no key.</summary>
        public static void Press(MainForm form, Keys key)
        {
            Down(form, key);
            form.Tick(false);
            Up(form, key);
            Ticks(form, 2);
        }

        /// <summary>Holds a key for some frames.</summary>
        public static void Hold(MainForm form, Keys key, int frames)
        {
            Down(form, key);
            Ticks(form, frames);
            Up(form, key);
            form.Tick(false);
        }

        public static void Ticks(MainForm form, int count)
        {
            for (int i = 0; i < count; i++) form.Tick(false);
        }

        /// <summary>
        /// Reads the messages and dialogs on the screen until none is left, taking the given
        /// choice in each select dialog. Messages show a character every 50 ms, so this waits.
        /// </summary>
        public static void Answer(MainForm form, int choice = 0)
        {
            var end = DateTime.Now.AddSeconds(20);
            var widghets = (System.Collections.Generic.List<IWidghet>)Field(typeof(WidghetsManager), form.Widghets, "widghets");
            while (form.Widghets.HasModal && DateTime.Now < end)
            {
                // A select dialog takes keys once it has seen a frame with none pressed.
                Ticks(form, 2);
                if (widghets.OfType<SelectDialogWidghet>().Any())
                    for (int i = 0; i < choice; i++) Press(form, Keys.Down);
                // A message steps at most once in 50 ms, on whichever frame comes first after that.
                Thread.Sleep(50);
                Press(form, Keys.Z);
            }
            Assert.False(form.Widghets.HasModal);
        }

        public static T Find<T>() where T : IStageObject
        {
            return StageManager.AvailableStage.Items.OfType<T>().FirstOrDefault();
        }

        /// <summary>Reads a private field of the game.</summary>
        public static object Field(Type type, object owner, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
        }
    }
}
