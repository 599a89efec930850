/*
 * A scrolling stage with the main character at (32,32), a 640 by 480 scroll range and a floor of
 * "131" blocks. It creates an HPWidghet for the main character and adds it to the form's widget
 * list. The widget is removed when the main-character-died command fires. Draw tiles the forest
 * background at half the scroll speed before the base stage draws.
 */
using System.Collections.Generic;
using System.Drawing;


namespace renvoto
{
    class TailIeStage : ScrollableStage
    {
        HPWidghet hpWidghet;

        public HPWidghet HPWidghet
        {
            get { return hpWidghet; }
            private set { hpWidghet = value; }
        }

        public TailIeStage()
        {
            MainCharacter = new MainCharacterStageObject(32, 32, this);
            ScrollRangeX = 640;
            ScrollRangeY = 480;

            // Twenty blocks at y 448, from x 0 to 608 in steps of 32.
            for (int i = 0; i < 640; i += 32) Add(new FreeBlockStageObject(i, 448, "131"));
            Add(MainCharacter);

            HPWidghet = new HPWidghet((MainCharacterStageObject)MainCharacter);
            MainForm.form.Widghets.Add(HPWidghet);

            Command.OnMainCharacerDiedCommandCalled += StageCommand_MainCharacterDied;

        }

        public void StageCommand_MainCharacterDied()
        {
            MainForm.form.Widghets.Remove(HPWidghet);

        }

        public override void Draw(Graphics g, int width, int height)
        {
            // Half-speed scrolling: with ScrollX 1000 and width 640, X is -500 % 640 = -500. The
            // copies at -500 and 140 then cover the visible 0 to 640.
            Point pos = new Point(-(ScrollX / 2) % width, -(ScrollY / 2) % height);
            g.DrawImage(ImageManager.Search("back-forest"), pos.X, pos.Y, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), pos.X + width, pos.Y, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), pos.X, pos.Y + height, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), pos.X + width, pos.Y + height, width, height);

            base.Draw(g, width, height);
        }
    }
}
