/*
 * Runs a list of storyboards one after another, starting each one only after the previous one
 * raises OnStoryEnded. After the last one it raises its own end event and resets, so it can be run
 * again. Items can be added only while it is not running.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace renvoto
{
    class Storyboard : IStoryboard
    {
        public String Temp;

        List<IStoryboard> contents;

        public Storyboard(params IStoryboard[] content)
        {
            contents = new List<IStoryboard>();
            contents.AddRange(content);
            // Starts from index 0 even before the first Run.
            clear();
        }

        public void Add(IStoryboard item)
        {
            if (!isRunning)
            {
                contents.Add(item);
            }
        }

        int index = 0;

        bool isRunning = false;

        /// <summary>
        /// 画面準備が完了したときに発生するイベント。
        /// </summary>
        public event StoryEndedEventHandler OnStoryEnded;

        /// <summary>
        /// プロシージャを走らせる。
        /// </summary>
        public void Run()
        {
            if (!isRunning)
            {
                isRunning = true;
                next();
            }
        }

        /// <summary>
        /// Returns true once the list is exhausted; an empty list ends as soon as Run is called.
        /// With two items, Run starts item 0, its end starts item 1, and its end finds index 2 and
        /// finishes.
        /// </summary>
        private bool next()
        {
            if (!(index < contents.Count))
            {
                if (OnStoryEnded != null) OnStoryEnded(this);
                clear();
                isRunning = false;
                return true;
            }
            IStoryboard story = contents[index];
            index++;
            // Subscribing before Run matters because a step such as ExecuteStoryBoard raises its
            // end inside Run.
            story.OnStoryEnded += StoryBoard_StoryEnded;
            story.Run();
            return false;
        }

        private void clear()
        {
            isRunning = false;
            index = 0;
        }

        void StoryBoard_StoryEnded(IStoryboard story)
        {
            // Unsubscribing keeps a step that is reused or rerun from advancing this board twice.
            story.OnStoryEnded -= StoryBoard_StoryEnded;
            next();
        }
    }
}
