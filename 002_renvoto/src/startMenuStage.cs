/*
 * The title menu. Update counts how many frames Up, Down and Z have been held, and moves a
 * wrapping selection on a fresh press or on auto-repeat. A fresh Z press acts on the selection:
 * new game, load save, open a stage file, or quit. Draw shows the title image and the four
 * entries, marks the selected one with an arrow, and greys "つづきから" when no save exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    class startMenuStage : Stage
    {
        Font font;
        /// <summary>
        /// Half-transparent black for the load entry when there is no save data.
        /// </summary>
        Brush disabledBrush = new SolidBrush(Color.FromArgb(128, 0, 0, 0));
        string[] menuElement = { "はじめから", "つづきから", "エディット", "おわり"};
        int selectedElement = 0;

        /// <summary>
        /// Starting at 1 means a key held when the menu appears counts 2 on the first Update. It
        /// then acts only after release and a new press.
        /// </summary>
        private int keyPressTime_Up = 1;
        private int keyPressTime_Down = 1;
        private int keyPressTime_Z = 1;

        public startMenuStage()
        {
            font = new Font("MS Gothic", 30);
            MainForm.PlaySound("006");
        }

        public override void Update(int keyStatus)
        {
            if ((keyStatus & (int)MainForm.KEYBOARD.Down) != 0)
                keyPressTime_Down++;
            else
                keyPressTime_Down = 0;

            if ((keyStatus & (int)MainForm.KEYBOARD.Up) != 0)
                keyPressTime_Up++;
            else
                keyPressTime_Up = 0;

            if ((keyStatus & (int)MainForm.KEYBOARD.Z) != 0)
                keyPressTime_Z++;
            else
                keyPressTime_Z = 0;

            // The selection moves on the first held frame, then from frame 18 on every third frame
            // (18, 21, 24…).
            if (keyPressTime_Down == 1 || (keyPressTime_Down > 15 && keyPressTime_Down % 3 == 0) )
            {
                MainForm.PlayEffectSound("focus", false);
                selectedElement++;
                // Wraps from the last entry back to the first. Up does the reverse below.
                if (selectedElement == menuElement.Length) selectedElement = 0;
            }

            if (keyPressTime_Up == 1 || (keyPressTime_Up > 15 && keyPressTime_Up % 3 == 0))
            {
                MainForm.PlayEffectSound("focus", false);
                selectedElement--;
                if (selectedElement == -1) selectedElement = menuElement.Length - 1;
            }

            if (keyPressTime_Z == 1)
            {
                Storyboard sb;
                MainForm.PlayEffectSound("select", false);
                switch (selectedElement)
                {
                    case 0:
                        // Clears the stage state before starting the first stage "mori-ie1".
                        StageManager.Clear();
                        StageManager.RunStage("mori-ie1");
                        break;
                    case 1:
                        // If Load returns false, a message storyboard is shown and the menu stays.
                        if (!StageManager.Load())
                        {
                            sb = new Storyboard(
                            new MessageStoryBoard("セーブデータのロードに失敗しました\n")
                            );
                            sb.Run();
                        }
                        break;

                    case 2:
                        // Lock is held around the modal file dialog, and UnLock runs whatever the
                        // dialog returns.
                        MainForm.form.Lock(this);
                        MainForm.form.openFileDialog1.InitialDirectory = ".\\stgs";
                        if (MainForm.form.openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            StageManager.Clear();
                            // Filter 2 runs a stage named by the file's name without its
                            // extension. Any other filter loads the file at its full path into
                            // FreeStage.
                            if (MainForm.form.openFileDialog1.FilterIndex == 2)
                            {
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(MainForm.form.openFileDialog1.FileName);

                                StageManager.RunStage(fileName);

                            }
                            else
                            {
                                FreeStage.FileName = MainForm.form.openFileDialog1.FileName;
                                StageManager.Clear();
                                StageManager.RunStage(typeof(FreeStage));
                            }
                        }
                        MainForm.form.UnLock(this);
                        break;
                    case 3:
                        MainForm.Kill();
                        break;
                }
            }

            // Base stage updating runs after the menu actions.
            base.Update(keyStatus);
        }

        public override void Draw(Graphics g, int width, int height)
        {
            g.DrawImage(ImageManager.Search("title"), 0, 0);

            
            for (int i = 0; i < menuElement.Length; i++)
            {
                // The save-data check runs on every draw, so the entry's shade follows the current
                // state.
                Brush brush = (menuElement[i] == "つづきから" && !StageManager.ExistsSaveData) ? disabledBrush : Brushes.Black;
                


                // Rows sit at y 300, 350, 400 and 450. Unselected rows get a full-width space in
                // place of the arrow.
                if(selectedElement == i)
                    g.DrawString("→" + menuElement[i], font, brush, new PointF(150, 300 + i*50));
                else
                    g.DrawString("　" + menuElement[i], font, brush, new PointF(150, 300 + i * 50));
            }

            base.Draw(g, width, height);
        }
    }
}
