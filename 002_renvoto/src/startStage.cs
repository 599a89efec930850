/*
 * A hard-coded stage with a 4512 by 480 scroll area. It has a floor and ceiling of blocks, two
 * block columns, one long platform, a lightning block and a spike block. It plays a sound, shows
 * an HP widget that is removed on the main character's death, and draws a half-speed parallax
 * forest background.
 */
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    class startStage : ScrollableStage
    {
        HPWidghet hpWidghet;
        public HPWidghet HPWidghet
        {
            get { return hpWidghet; }
            private set { hpWidghet = value; }
        }

        public startStage()
        {

            ScrollRangeX = 4512;
            ScrollRangeY = 480;

            MainCharacter = new MainCharacterStageObject(32, 32, this);

            // x runs from 0 to 4448, placing 140 blocks on the floor row (y 448) and 140 on the
            // ceiling row (y 0).
            for (int x = 0; x < 4512-32; x += 32)
            {
                Add(new NormalBlockStageObject(x, 480 - 32, null));
                Add(new NormalBlockStageObject(x, 0, null));
            }
            // Fifteen blocks per column. The second column stands at x 3808, inside the 4512
            // scroll range, so the floor and ceiling continue past it.
            for (int y = 0; y < 480; y += 32)
            {
                Add(new NormalBlockStageObject(0, y, null));
                Add(new NormalBlockStageObject(3808, y, null));
            }

            // The platform at y 300 spans x 256 to 1888, which is 52 blocks.
            for (int x = 256; x < 1920; x += 32)
                Add(new NormalBlockStageObject(x, 300, null));




            Add(new KaminariBlockStageObject(200,300 ,this));
            Add(new TogeBlockStageObject(300, 268, "865", -1));
            // The main character is added after all the blocks.
            Add(MainCharacter);

            MainForm.PlaySound("000");


            HPWidghet = new HPWidghet((MainCharacterStageObject)MainCharacter);
            MainForm.form.Widghets.Add(HPWidghet);


            // The handler is attached to a static event, so it stays reachable through that event
            // after the stage is built.
            Command.OnMainCharacerDiedCommandCalled += new MainCharacterDiedEventHandler(StageCommand_MainCharacterDied);
            Command.OnMainCharacerDiedCommandCalled += new MainCharacterDiedEventHandler(StageCommand_MainCharacterDied);
        }
        /// <summary>
        /// Takes the HP widget out of the form's shared list.
        /// </summary>
        public void StageCommand_MainCharacterDied()
        {
            MainForm.form.Widghets.Remove(HPWidghet);
        }

        public override void Draw(Graphics g, int width, int height)
        {
            // The background moves at half the scroll speed, wrapped to one screen. With ScrollX
            // 2000 and width 640, origin.X is -(1000) % 640 = -360, and the second copy covers the
            // rest.
            Point origin = new Point(-(ScrollX / 2) % width, -(ScrollY / 2) % height);
            g.DrawImage(ImageManager.Search("back-forest"), origin.X, origin.Y, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), origin.X + width, origin.Y, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), origin.X, origin.Y + height, width, height);
            g.DrawImage(ImageManager.Search("back-forest"), origin.X + width, origin.Y + height, width, height);

            base.Draw(g, width, height);
        }
    }
}
