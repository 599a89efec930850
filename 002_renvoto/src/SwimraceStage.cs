/*
 * A swimming race stage: the player and the babble character start at the left of a 3000 px course
 * between two rows of blocks, with randomly placed jump blocks in between. When the player passes
 * x 3000, the result depends on who is further ahead. If the babble character gets beyond 6000
 * first, the player loses. Either way SwimOK and SwimNG are set opposite each other and the stage
 * "afterswim" runs. The background tiles at half the scroll speed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace renvoto
{
    class SwimraceStage : ScrollableStage
    {
        SwimmingBabbleCharacterStageObject babble;

        public SwimraceStage()
        {
            babble = new SwimmingBabbleCharacterStageObject(0, 32, this);
            MainCharacter = new SwimmingMainCharacterStageObject(0, 300, this);
            Add(babble);
            Add(MainCharacter);

            ScrollRangeX = 3000;
            ScrollRangeY = 480;

            // Block rows every 32 px at y 96 and y 448 bound the course vertically.
            for(int i = 0; i < 3000; i+=32)
            {
                Add(new NormalBlockStageObject(i, 96, null));
                Add(new NormalBlockStageObject(i, 448, null));
            }

            bool tight = (StageManager.CurrentDataSet.GetInt("event7") > 0);
            Random rnd = new Random();
            for (int i = 128; i < 3000; i += 32)
            {
                // Next excludes its upper bound, so each 32 px column gets a block with chance
                // 1/(bound-1). Normally that is 1/3 below x 1000 and 1/2 up to 2000, and from 2000
                // on every column gets a block. With event7 set it is 1/6, 1/5, then 1/4.
                if(rnd.Next(1, (tight ? 7 : 4) - i/1000) == 1)
                    Add(new JumpBlockStageObject(i, rnd.Next(100, 450), "821", 10));
            }

            MainForm.PlaySound("014");

        }

        public override void Update(int keyStatus)
        {
            base.Update(keyStatus);

            if (MainCharacter.X > ScrollRangeX)
            {
                // The babble character being strictly ahead counts as a loss; a tie counts as a
                // win.
                if (babble.X > MainCharacter.X)
                {
                    StageManager.CurrentDataSet.Set("SwimNG", 1);
                    StageManager.CurrentDataSet.Set("SwimOK", 0);
                }
                else
                {
                    StageManager.CurrentDataSet.Set("SwimOK", 1);
                    StageManager.CurrentDataSet.Set("SwimNG", 0);
                }
                StageManager.RunStage("afterswim");
            }
            else if (babble.X > ScrollRangeX * 2)
            {
                StageManager.CurrentDataSet.Set("SwimNG", 1);
                StageManager.CurrentDataSet.Set("SwimOK", 0);
                StageManager.RunStage("afterswim");
            }

        }

        public override void Draw(Graphics g, int width, int height)
        {
            // Example with ScrollX 1500 and width 640: -(750 % 640) is -110, so tiles start at
            // -110 and 530 and cover the view.
            Point loc = new Point(-(ScrollX / 2) % width, -(ScrollY / 2) % height);
            g.DrawImage(ImageManager.Search("back-lake-now"), loc.X, loc.Y, width, height);
            g.DrawImage(ImageManager.Search("back-lake-now"), loc.X + width, loc.Y, width, height);
            g.DrawImage(ImageManager.Search("back-lake-now"), loc.X, loc.Y + height, width, height);
            g.DrawImage(ImageManager.Search("back-lake-now"), loc.X + width, loc.Y + height, width, height);
            base.Draw(g, width, height);
        }
    }
}
