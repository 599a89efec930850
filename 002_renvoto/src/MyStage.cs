/*
 * A scrolling stage loaded from a fixed stage file. It adds the main character and an HP widget,
 * and takes the widget off the form when the character dies. Draw lays a forest background that
 * scrolls at half the stage's speed under the stage objects.
 */
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    class MyStage : ScrollableStage
    {
        HPWidghet hpWidghet;
        public HPWidghet HPWidghet
        {
            get { return hpWidghet; }
            private set { hpWidghet = value; }
        }

        public MyStage ()
        {
            MainCharacter = new MainCharacterStageObject(32, 32, this);

            int w;
            int h;
            // Blocks from the file are added before the main character.
            foreach(IStageObject block in ReadStgFile.ReadStageFile("./stgs/sorakako.stage", out w, out h, this))
            {
                Add(block);
            }
            // Tile counts become pixel ranges at 32 pixels per tile.
            ScrollRangeX = w * 32;
            ScrollRangeY = h * 32;

            Add(MainCharacter);

            HPWidghet = new HPWidghet((MainCharacterStageObject)MainCharacter);
            MainForm.form.Widghets.Add(HPWidghet);

            // The HP widget is taken off when the main character dies.
            Command.OnMainCharacerDiedCommandCalled += new MainCharacterDiedEventHandler(StageCommand_MainCharacterDied);
        }

        /// <summary>
        /// Takes the widget out of the form's list. It is registered on the static death event in
        /// the constructor.
        /// </summary>
        public void StageCommand_MainCharacterDied()
        {
            MainForm.form.Widghets.Remove(HPWidghet);
        }

        public override void Draw(Graphics g, int width, int height)
        {
            // Halving the scroll gives a parallax effect, and the modulo wraps the offset into one
            // screen. With ScrollX 1400 and width 640, origin.X is -(700) % 640 = -60.
            Point origin = new Point(-(ScrollX / 2) % width, -(ScrollY / 2) % height);
            // Four copies in a 2x2 grid cover the viewport wherever the wrapped origin falls
            // between minus one screen and zero.
            g.DrawImage(ImageManager.Search("back-forest"), origin.X, origin.Y, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), origin.X + width, origin.Y, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), origin.X, origin.Y + height, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), origin.X + width, origin.Y + height, width, height);

            base.Draw(g, width, height);
        }
    }
}
