using System;
using System.Windows.Forms;

namespace renvoto
{
    /// <summary>
    /// フラグ編集ダイアログ。
    /// OK sets one flag of StageManager.CurrentDataSet; Cancel closes without a change.
    /// </summary>
    partial class EditFlag : Form
    {
        public EditFlag()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A whole number is stored as an int, anything else as a string.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            int value;
            if (int.TryParse(textBox2.Text, out value))
                StageManager.CurrentDataSet.Set(textBox1.Text, value);
            else
                StageManager.CurrentDataSet.Set(textBox1.Text, textBox2.Text);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
