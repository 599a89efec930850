using System;
using System.Windows.Forms;

namespace renvoto
{
    /// <summary>
    /// デバッグ出力ウインドウ。
    /// Stage loading, stage-file warnings and the F1 flag dump are written to it.
    /// </summary>
    partial class Debug : Form
    {
        /// <summary>
        /// The window that WriteLine writes to; null until one is created.
        /// </summary>
        static Debug window = null;

        public Debug()
        {
            InitializeComponent();
            window = this;
        }

        /// <summary>
        /// Appends one line to the open window, and does nothing while none is open.
        /// </summary>
        public static void WriteLine(string text)
        {
            if (window == null || window.IsDisposed) return;
            window.textBox1.AppendText(text + Environment.NewLine);
        }
    }
}
