/*
 * A scrolling stage built from the stage file named in the static FileName field. It adds the main
 * character and an HP widget, and draws a black background under the stage.
 */
using System.Drawing;

namespace renvoto
{
    class FreeStage : ScrollableStage
    {
        /// <summary>
        /// Must be set before construction, because the constructor reads the file named here.
        /// </summary>
        public static string FileName;

        HPWidghet hpWidghet;
        public HPWidghet HPWidghet
        {
            get { return hpWidghet; }
            private set { hpWidghet = value; }
        }

        public FreeStage()
        {
            MainCharacter = new MainCharacterStageObject(32, 32, this);

            int w;
            int h;
            foreach(IStageObject block in ReadStgFile.ReadStageFile(FileName, out w, out h, this))
            {
                Add(block);
            }
            // Width and height come back as tile counts. For example, 20 tiles give a scroll range
            // of 640 pixels.
            ScrollRangeX = w*32;
            ScrollRangeY = h*32;

            Add(MainCharacter);


            HPWidghet = new HPWidghet((MainCharacterStageObject)MainCharacter);
            // The widget goes into the form's shared widget list, not into the stage.
            MainForm.form.Widghets.Add(HPWidghet);
        }

        public override void Draw(Graphics g, int width, int height)
        {
            g.FillRectangle(Brushes.Black, 0, 0, width, height);

            base.Draw(g, width, height);
        }
    }
}
