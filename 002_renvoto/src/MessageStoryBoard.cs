/*
 * Provides storyboard steps that each expose Run and raise OnStoryEnded when done. The
 * message-type steps add dialog widgets to MainForm.form.Widghets. They listen to its
 * OnWidghetsEnded event only between Run and the end of their own widget, ignoring widgets they
 * did not create. CharacterMessageStoryBoard also shows a picture and removes it once the message
 * ends. ExecuteStoryBoard runs an action and ends at once inside Run. SelectStoryBoard shows a
 * message and a choice dialog, then runs an optional follow-up story picked by the choice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace renvoto
{
    class MessageStoryBoard : IStoryboard
    {
        MessageDialogWidghet widghet;

        public MessageStoryBoard(String message)
        {
            // Dialog geometry 10, 300, 620, 170 is shared by the message and selection boards, so
            // their dialogs sit in the same place.
            widghet = new MessageDialogWidghet(message, true, 10, 300, 620, 170);
        }

        bool isRunning = false;

        /// <summary>
        /// プロシージャを走らせる。
        /// </summary>
        public void Run()
        {
            isRunning = true;
            MainForm.form.Widghets.OnWidghetsEnded += WidghetsManager_WidghetEnded;
            MainForm.form.Widghets.Add(widghet);
        }

        /// <summary>
        /// 画面準備が完了したときに発生するイベント。
        /// </summary>
        public event StoryEndedEventHandler OnStoryEnded;

        private void WidghetsManager_WidghetEnded(IWidghet instance)
        {
            // The isRunning flag and the identity check together ignore ends of widgets that
            // belong to other storyboards.
            if (isRunning)
            {
                if (instance == widghet)
                {
                    MainForm.form.Widghets.OnWidghetsEnded -= WidghetsManager_WidghetEnded;
                    // Listeners run before isRunning is cleared.
                    if(OnStoryEnded != null)OnStoryEnded(this);
                    isRunning = false;
                }
            }
        }
    }

    class CharacterMessageStoryBoard : IStoryboard
    {
        MessageDialogWidghet msgWidghet;
        PictureWidghet picWidghet;

        public CharacterMessageStoryBoard(String message,Bitmap img)
        {
            msgWidghet = new MessageDialogWidghet(message, true, 10, 300, 620, 170);
            // The picture sits just above the dialog: 231 + 64 = 295, five units above the
            // dialog's top at 300.
            picWidghet = new PictureWidghet(20, 231, 64, 64,img);
        }

        bool isRunning = false;

        /// <summary>
        /// プロシージャを走らせる。
        /// </summary>
        public void Run()
        {
            isRunning = true;
            MainForm.form.Widghets.OnWidghetsEnded += WidghetsManager_WidghetEnded;
            MainForm.form.Widghets.Add(msgWidghet);
            MainForm.form.Widghets.Add(picWidghet);
        }

        /// <summary>
        /// 画面準備が完了したときに発生するイベント。
        /// </summary>
        public event StoryEndedEventHandler OnStoryEnded;

        private void WidghetsManager_WidghetEnded(IWidghet instance)
        {
            if (isRunning)
            {
                // Only the message widget ends the story; the picture never ends on its own and is
                // removed here after listeners are notified.
                if (instance == msgWidghet)
                {
                    MainForm.form.Widghets.OnWidghetsEnded -= WidghetsManager_WidghetEnded;
                    if(OnStoryEnded != null)OnStoryEnded(this);
                    MainForm.form.Widghets.Remove(picWidghet);
                    isRunning = false;
                }
            }
        }
    }

    class ExecuteStoryBoard<T> : IStoryboard
    {
        public int Temp;
        System.Action<T> _cmd;
        T _arg;
        public ExecuteStoryBoard(System.Action<T> cmd,T arg)
        {
            this._cmd = cmd;
            this._arg = arg;
        }
        bool isRunning = false;
        /// <summary>
        /// プロシージャを走らせる。
        /// </summary>
        public void Run()
        {
            // isRunning stays true while _cmd runs, so a Run call made from inside the action does
            // nothing.
            if (!isRunning)
            {
                isRunning = true;
                this._cmd(this._arg);
                // The end is raised before Run returns, so a containing Storyboard starts its next
                // step synchronously.
                if (OnStoryEnded != null)OnStoryEnded(this);
                isRunning = false;
            }
        }
        public event StoryEndedEventHandler OnStoryEnded;
    }



    class SelectStoryBoard : IStoryboard
    {
        public String Temp;

        InformDialogWidghet mwidghet;
        SelectDialogWidghet swidghet;
        IStoryboard okStory;
        IStoryboard ngStory;

        bool isRunning = false;

        /// <summary>
        /// sx, sy, swid and shgh place and size the choice dialog, and ways supplies its options.
        /// </summary>
        public SelectStoryBoard(
            String message, 
            int sx = 400, int sy = 150, int swid = 230, int shgh = 140,
            IStoryboard okStoryBoard = null, IStoryboard ngStoryBoard = null,
            params String[] ways)
        {
            mwidghet = new InformDialogWidghet(message, true, 10, 300, 620, 170);
            swidghet = new SelectDialogWidghet(sx, sy, swid, shgh, ways);

            okStory = okStoryBoard;
            ngStory = ngStoryBoard;
        }

        int rslt;
        public int Result
        {
            get { return rslt; }
            private set { rslt = value; }
        }

        public void Run()
        {
            isRunning = true;
            MainForm.form.Widghets.OnWidghetsEnded += WidghetsManager_WidghetEnded;
            MainForm.form.Widghets.Add(mwidghet);
            MainForm.form.Widghets.Add(swidghet);
        }

        public event StoryEndedEventHandler OnStoryEnded;

        public void WidghetsManager_WidghetEnded(IWidghet widghet)
        {
            // The message dialog's end is ignored; the board ends with the choice dialog and
            // removes the message itself.
            if (
                isRunning &&
                widghet == swidghet
                )
            {
                MainForm.form.Widghets.OnWidghetsEnded -= WidghetsManager_WidghetEnded;
                MainForm.form.Widghets.Remove(mwidghet);
                Result = swidghet.Result;

                // Result 0 runs okStory and Result 1 runs ngStory; any other result, or a missing
                // story for the choice, ends this board at once, so Result 1 with no ngStory ends
                // immediately.
                if (
                swidghet.Result == 0 &&
                okStory != null
                )
                {
                    okStory.OnStoryEnded += Widghet_OnStoryEnded;
                    okStory.Run();
                }
                else if(
                    swidghet.Result == 1 &&
                    ngStory != null
                    )
                {
                    ngStory.OnStoryEnded += Widghet_OnStoryEnded;
                    ngStory.Run();
                }
                else
                {
                    if (OnStoryEnded != null) OnStoryEnded(this);
                    isRunning = false;
                }
            }
        }

        /// <summary>
        /// Forwards the end of the chosen follow-up story as this board's own end and drops the
        /// subscription.
        /// </summary>
        public void Widghet_OnStoryEnded(IStoryboard story)
        {
            story.OnStoryEnded -= Widghet_OnStoryEnded;
            if(OnStoryEnded != null)OnStoryEnded(this);
            isRunning = false;
        }
    }
}
