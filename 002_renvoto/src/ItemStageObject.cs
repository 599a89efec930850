/*
 * Defines stationary, single-use items on a stage and three kinds built on them. The base never
 * moves, draws its bitmap stretched to the given size, and on SIGKILL sends itself lethal damage
 * and then leaves the stage. One subclass shows any bitmap at its own size. Another runs
 * storyboard commands when a trigger fires: a touch with the main character, a data-set flag
 * turning positive, down pressed while overlapping the main character, a number of updates, or the
 * first update. The last shows a message board while down is held over it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;


namespace renvoto
{
    /// <summary>
    /// 使い捨てのアイテムに適用するクラス
    /// </summary>
    abstract class ItemStageObject : IStageObject
    {
        protected const int KEY_DOWN = (int)MainForm.KEYBOARD.Down;
        protected Bitmap image;
        protected Stage owner;

        public int X
        {
            get;
            set;
        }

        public int Y
        {
            get;
            set;
        }

        public int Width
        {
            get;
            protected set;
        }

        public int Height
        {
            get;
            protected set;
        }

        public bool Visibility
        {
            get;
            private set;
        }

        public bool CanCrash
        {
            get;
            private set;
        }

        public CollideRange Range
        {
            get;
            protected set;
        }

        public ItemStageObject(int x, int y, Stage stage)
        {
            X = x;
            Y = y;
            Width = 32;
            Height = 32;
            Visibility = true;
            CanCrash = false;
            owner = stage;
            // Items use NormalCollideRange, while characters use a free rectangle.
            Range = new NormalCollideRange(this);
        }

        public virtual void Update(int keyStatus, out int vx, out int vy)
        {
            // Items never move, so their speeds are always zero.
            vx = 0;
            vy = 0;
        }

        public virtual void Draw(Graphics g, int width, int height)
        {
            if (image != null)
                g.DrawImage(image, 0, 0, width, height);
        }

        public virtual bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            return true;
        }

        public virtual void SignalProc(SignalType type, int arg1, int arg2)
        {
            if (type == SignalType.SIGKILL)
            {
                // This is a virtual call, so subclasses that handle damage see it before removal.
                this.SignalProc(SignalType.SIGDAMAGE, 99999, 0);
                owner.Remove(this);
            }
        }
    }

    class FreePictureItemStageObject : ItemStageObject
    {
        /// <summary>
        /// pic must not be null, because its size is read here to set Width and Height.
        /// </summary>
        public FreePictureItemStageObject(int x,int y,Stage stg,Bitmap pic)
            : base(x,y,stg)
        {
            image = pic;
            Width = pic.Width;
            Height = pic.Height;
        }

        public void SetImage(Bitmap pic)
        {
            image = pic;
            Width = pic.Width;
            Height = pic.Height;        
        }
    }

    class CommandableItemStageObject : ItemStageObject
    {
        //コマンドの自動実行のトリガー
        public enum CommandTiming
        {
            Touch,  //触るとき
            Flag,   //フラグが0から0以外になるとき
            DownKey,//下キーを押すとき
            Time,   //一定時間経過したとき
            Now     //いますぐ
        }

        /// <summary>
        /// One trigger entry: arg holds the flag key for Flag entries and the update count for Time
        /// entries; enabled turns false after a one-shot run.
        /// </summary>
        class aCommand
        {
            public CommandTiming timing;
            public IStoryboard cmd;
            public string arg; 
            public bool enabled = true;
        }

        List<aCommand> commandList = new List<aCommand>();

        /// <summary>
        /// Updates since creation: Now fires at 0, and Time compares against this count.
        /// </summary>
        long counter = 0;

        /// <summary>
        /// Starts true so that a down key already held when the item appears does not fire a
        /// DownKey command until it is released.
        /// </summary>
        bool downKeyPushed = true;

        //imgが""のとき，画像を設定しない．画像変更には AddCommandで設定する
        public CommandableItemStageObject(int x,int y, Stage stg ,string img = "")
            : base(x, y, stg)
        {
            // An empty name skips the lookup, leaving no image and the base 32x32 size.
            if(img != "")
                image = ImageManager.Search(img);
            if (image != null)
            {
                Width = image.Width;
                Height = image.Height;
            }
        }

        public void AddCommand(CommandTiming timing, IStoryboard cmd, string arg = "")
        {
            // Flag commands start disabled, and Update enables one only after its flag is seen at
            // 0 or below. A flag that is already positive at creation does not fire until it drops
            // first.
            commandList.Add(new aCommand { arg = arg, timing = timing, cmd = cmd, enabled = timing != CommandTiming.Flag});
        }

        public override void Update(int keyStatus, out int vx, out int vy)
        {
            base.Update(keyStatus, out vx, out vy);
            // Releasing the down key re-arms DownKey commands (edge trigger, not level).
            if ((keyStatus & KEY_DOWN) == 0)
                downKeyPushed = false;

            foreach (var j in commandList)
            { 
                if(j.enabled)
                {
                    switch (j.timing)
                    {
                        case CommandTiming.Flag:
                            // Worked order: a flag of 0 enables the entry, a flag of 1 on a later
                            // update runs and disables it, and it runs again only after the flag
                            // returns to 0 and then turns positive.
                            if (StageManager.CurrentDataSet.GetInt(j.arg) > 0)
                            {
                                j.cmd.Run();
                                j.enabled = false;
                            }
                            break;
                        case CommandTiming.DownKey:
                            // Fires once per press: the flag is set after the check whether or not
                            // the main character overlaps, and it is cleared only when the key is
                            // released.
                            if ((keyStatus & KEY_DOWN) != 0 && downKeyPushed == false)
                            {
                                foreach (var k in owner.GetCollidedStageObjects(this))
                                {
                                    if(k is MainCharacterStageObject)
                                    {
                                        j.cmd.Run();
                                        MainForm.form.ResetKey();
                                    }
                                }
                                downKeyPushed = true;
                            }
                            break; 
                        case CommandTiming.Time:
                            // arg must parse as an integer, or int.Parse throws. With "100", the
                            // command runs on the update where counter is 101 and then stays
                            // disabled.
                            if (counter > int.Parse(j.arg))
                            {
                                j.cmd.Run();
                                j.enabled = false;
                            }
                            break;
                        case CommandTiming.Now:
                            if (counter == 0)
                            {
                                j.cmd.Run();
                                j.enabled = false;
                            } 
                            break;
                    }
                }
                else
                {
                    // Only Flag entries are re-armed; Time and Now entries stay disabled after
                    // running.
                    if (j.timing == CommandTiming.Flag)
                    {
                        if (StageManager.CurrentDataSet.GetInt(j.arg) <= 0)
                            j.enabled = true;
                    }
                }
            }
            counter++;
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            if ((type == EventType.BeTouched || type == EventType.Touched)
                && sender is MainCharacterStageObject)
            {
                // Touch commands are never disabled, so they run in list order on every touch
                // event with the main character.
                commandList.Where((j, b) => j.timing == CommandTiming.Touch).ToList()
                    .ForEach((j) => j.cmd.Run());
            }

            return base.EventProc(type, sender, direction);
        }
    }

    class BulletinBoardItemObject : ItemStageObject
    {
        IStoryboard story;

        public BulletinBoardItemObject(int x, int y, Stage stg, string message0)
            : base(x, y, stg)
        {
            image = ImageManager.Search("911");
            // The message is wrapped in a selection storyboard with a single "▼" choice.
            story = new SelectStoryBoard(message0, 400, 150, 0, 0, null, null, new string[] { "▼" });
        }



        public override void Update(int keyStatus, out int vx, out int vy)
        {
            // Runs the board on every update while down is held and the main character overlaps
            // it; there is no release tracking here, and break stops after the first overlapping
            // main character.
            if ((keyStatus & KEY_DOWN) != 0 )
            {
                foreach (var j in owner.GetCollidedStageObjects(this))
                {
                    if(j is MainCharacterStageObject)
                    {
                       story.Run();
                       break;
                    }
                }
            }
            base.Update(keyStatus,out vx, out vy);
        }
    }
}
