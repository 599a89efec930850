/*
 * Writes a failing key to key.txt and expects the activation dialog, whose text box starts
 * disabled, to stay visible once shown and its pending events have run, with its text box and
 * button enabled.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace renvoto.Tests
{
    public class ActivationTests
    {
        [Theory]
        [InlineData("not-a-key")]
        [InlineData("")]
        public void AKeyFileThatFailsIsRejectedAndTheInputUnlocked(string key)
        {
            string path = Path.Combine(Application.StartupPath, "key.txt");
            File.WriteAllText(path, key);
            try
            {
                var dialog = new ActivationDialog();
                Assert.False(dialog.Controls["textBox1"].Enabled);
                dialog.Show();
                Application.DoEvents();
                Assert.True(dialog.Visible);
                Assert.True(dialog.Controls["textBox1"].Enabled);
                Assert.True(dialog.Controls["button1"].Enabled);
                dialog.Close();
            }
            finally
            {
                // Runs even when an assert fails, so no key file is left behind for later tests.
                File.Delete(path);
            }
        }
    }
}
