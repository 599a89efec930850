/*
 * Shows a fixed 272x72 panel at (16,16) with the main character's thumbnail, life as rows of
 * icons, the level, an experience bar and a past/present/future label taken from WorldTense.
 * Update copies hp, skill, level and the next-level threshold from the owning character each frame
 * and always returns false. Draw renders only those copies, so it shows the values from the last
 * Update.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class HPWidghet : IWidghet
    {
        const int MAXVALUE = 100;

        const int MAXLV = 100;
        public int hp;
        public int level;
        public int exp;
        public int next_exp;
        Brush backc0;
        Brush backc1;

        MainCharacterStageObject ownerchar;

        public int X { get; private set; }
        public int Y { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public bool IsModal
        {
            get { return false; }
        }

        public bool IsSleeping
        {
            get { return false; }
        }

        public bool Visibility
        {
            get { return true; }
        }

        public HPWidghet(MainCharacterStageObject owner)
        {
            X = 16;
            Y = 16;
            Width = 272;
            Height = 72;

            backc0 = new SolidBrush(Color.FromArgb(128, 255, 255, 255));
            backc1 = new SolidBrush(Color.FromArgb(128, 128, 255, 128));
            ownerchar = owner;
        }

        public bool Update(int keyStatus)
        {
            hp = ownerchar.hp;
            exp = ownerchar.skill;
            level = ownerchar.level;
            next_exp = ownerchar.nextLevelSkill;
            // A zero threshold is replaced by 0x1000000 so that the bar's exp/next_exp ratio stays
            // finite, which leaves the bar practically empty.
            if (next_exp == 0)
            {
                next_exp = 0x1000000;
            }
            return false;
        }

        public void Draw(Graphics g, int width, int height)
        {
            Font f = new Font("MS Gothic", 16);
            g.FillRectangle(backc0, 0, 0, width, height);
            g.FillRectangle(backc1, 4, 4, width - 8, height - 8);
            g.DrawImage(ImageManager.Search("thumb" + ownerchar.character_number.ToString()), 4, 4, 64, 64);
            g.DrawString("LIFE", f, Brushes.Black, 72, 6);
            // Each started 10 hp gets one full icon, so hp 35 gives 4. Empty icons then fill up to
            // max_hp/10: with max_hp 100 that is 6 more. Icons are spaced 20 px apart starting at
            // x 68.
            int count = (int)System.Math.Ceiling((double)hp / 10);
            int i;
            for (i = 0; i < count; i++)
            {
                g.DrawImage(ImageManager.Search("700-0.gif"), i * 20 + 64 + 4, 24, 16, 16);
            }
            for (; i < ownerchar.max_hp / 10; i++)
            {
                g.DrawImage(ImageManager.Search("700-1.gif"), i * 20 + 64 + 4, 24, 16, 16);
            }
            // The bar is shown only below level 3; from level 3 on the panel shows MAX text
            // instead.
            if (level < 3)
            {
                g.FillRectangle(Brushes.White, 72, 60, width - 72 - 4 - 4, 6);
                // The inner bar width is width minus 82: with width 272 and exp 50 of 100, the
                // orange fill is 95 px.
                g.FillRectangle(Brushes.Orange, 73, 61, (float)exp / next_exp * (width - 72 - 4 - 4 - 1 - 1), 4);
                g.DrawString("EXP", f, Brushes.Black, 72, 40);
            }
            else
            {
                g.DrawString("EXP  --MAX--", f, Brushes.Black, 72, 40);
            }
            // Values other than -1, 0 and 1 draw no label.
            switch (StageManager.CurrentDataSet.GetInt("WorldTense"))
            {
                case -1:
                    g.DrawString("過去", f, Brushes.Black, width - 70, 40);
                    break;
                case 0:
                    g.DrawString("現在", f, Brushes.Black, width - 70, 40);
                    break;
                case 1:
                    g.DrawString("未来", f, Brushes.Black, width - 70, 40);
                    break;
            }
            g.DrawString("LV"+level.ToString(), f, Brushes.Black, 200, 6);
            f.Dispose();
        }
    }
}
