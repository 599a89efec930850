using System.Reflection;
using System.Windows.Forms;
using renvoto;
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

        public static MainForm Start()
        {
            if (MainForm.form != null && !MainForm.form.IsDisposed) MainForm.form.Dispose();
            var form = new MainForm();
            form.Show();
            form.start();
            Ticks(form, Wipe);
            return form;
        }

        static void Raise(Form form, string method, Keys key)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { new KeyEventArgs(key) });
        }

        public static void Down(Form form, Keys key) { Raise(form, "OnKeyDown", key); }

        public static void Up(Form form, Keys key) { Raise(form, "OnKeyUp", key); }

        /// <summary>Presses and releases a key, with one frame between.</summary>
        public static void Press(MainForm form, Keys key)
        {
            Down(form, key);
            form.Tick(false);
            Up(form, key);
            form.Tick(false);
        }

        public static void Ticks(MainForm form, int count)
        {
            for (int i = 0; i < count; i++) form.Tick(false);
        }
    }
}
