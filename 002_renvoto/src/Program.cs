/*
 * Starts the game. After the activation dialog, it opens a debug window and checks that the save
 * location can be written, offering the Personal folder if not. It then shows MainForm and runs a
 * fixed-rate loop. The loop calls MainForm.Tick on a schedule of 60 per second measured in tick
 * counts, pumps window messages between ticks, and stops when the form is no longer created.
 */
using System;
using System.Windows.Forms;
using System.Media;
using System.Resources;

namespace renvoto
{
    static class Program
    {
        const float INTERVAL = 16.6666666f;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The game starts only once the activation key passes.
            if (new ActivationDialog().ShowDialog() != DialogResult.OK) return;
            Debug debugWindow = new Debug();
            debugWindow.Show();

            //書き込みの確認
            var fname = StageManager.SaveFileName + ".testing";
            // A throwaway file next to the save name tests whether writing works. The finally
            // block removes it whether or not the write succeeded, and a failed delete is ignored.
            try
            {
                System.IO.File.WriteAllText(fname, "File System Checking...");
            }
            catch (Exception)
            {
                if(MessageBox.Show("アプリケーション ルートへの書き込みができません。\nセーブデータの作成先をマイドキュメントに設定しますか?", "確認", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The save path changes only on Yes; on No the game continues with the
                    // original path.
                    StageManager.SaveFileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\pcd-g1.save.dat";
                }
            }
            finally
            {
                try
                {
                    System.IO.File.Delete(fname);
                }
                catch(Exception){}
            }

            
            MainForm form = new MainForm();
            form.Show();
            form.start();

            loop(form);           
        }

        private static void loop(MainForm fm)
        {
            double t, nextTick;
            // nextTick is a double so the 16.67 ms step keeps its fraction; three ticks add up to
            // exactly 50 ms.
            nextTick = Environment.TickCount;
            while (fm.Created)
            {
                t = Environment.TickCount;
                //FormにUSERお知らせ
                if (t >= nextTick)
                {
                    nextTick += 1000.0 / 60;
                    // The argument is true when the schedule is still behind after this step. For
                    // example, with t = 100 and nextTick at 50, nextTick becomes 66.7, which is
                    // still at or before 100.
                    fm.Tick(nextTick <= t);

                    //処理落ち対策
                    // More than 20 frames behind: the schedule starts again from now.
                    if (nextTick + 1000.0 / 60 * 20 <= t)
                    {
                        // Ticks in the skipped gap are dropped, not made up later.
                        nextTick = t + 1000.0 / 60;
                    }

                }
                // Keeps the forms responsive; the loop does not sleep between ticks.
                Application.DoEvents();
            }
        }
    }
}
