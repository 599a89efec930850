/*
 * A WPF user control that forwards most of its members straight to mediaElement1. Apart from
 * forwarding, it keeps a Repeat flag, which the MediaEnded handler reads to restart playback when
 * the media ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace renvoto
{
    /// <summary>
    /// musicPlayer.xaml の相互作用ロジック
    /// </summary>
    public partial class musicPlayer : UserControl
    {
        public musicPlayer()
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            mediaElement1.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
        }

        /// <summary>
        /// MediaElement balance runs from -1 for the left speaker to 1 for the right, with 0
        /// centred.
        /// </summary>
        public double Balance
        {
            get
            {
                return this.mediaElement1.Balance;
            }
            set
            {
                this.mediaElement1.Balance = value;
            }
        }
        public double BufferingProgress
        {
            get
            {
                return this.mediaElement1.BufferingProgress;
            }
        }
        public bool CanPause
        {
            get
            {
                return this.mediaElement1.CanPause;
            }
        }

        public System.Windows.Media.MediaClock Clock
        {
            get
            {
                return this.mediaElement1.Clock;
            }
            set
            {
                this.mediaElement1.Clock = value;
            }
        }

        public void Close()
        {
            this.mediaElement1.Close();
        }

        public bool HasAudio
        {
            get
            {
                return this.mediaElement1.HasAudio;
            }
        }

        public bool IsBuffering
        {
            get
            {
                return this.mediaElement1.IsBuffering;
            }
        }

        public bool IsMuted
        {
            get
            {
                return this.mediaElement1.IsMuted;
            }
            set
            {
                this.mediaElement1.IsMuted = value;
            }
        }

        public void Pause()
        {
            this.mediaElement1.Pause();
        }

        public void Play()
        {
            this.mediaElement1.Play();
        }

        public TimeSpan Position
        {
            get
            {
                return this.mediaElement1.Position;
            }
            set
            {
                this.mediaElement1.Position = value;
            }
        }

        /// <summary>
        /// Read only by mediaElement1_MediaEnded, so a change takes effect the next time the media
        /// reaches its end.
        /// </summary>
        bool repeat = false;
        public bool Repeat {
            get { return this.repeat; }
            set { this.repeat = value; } 
        }

        public bool ScrubbingEnabled
        {
            get
            {
                return this.mediaElement1.ScrubbingEnabled;
            }
        }

        /// <summary>
        /// Setting Source opens the new media; because LoadedBehavior is Manual, it does not start
        /// until Play is called.
        /// </summary>
        public Uri Source
        {
            get
            {
                return this.mediaElement1.Source;
            }
            set
            {
                this.mediaElement1.Source = value;
            }
        }

        public double SpeedRatio
        {
            get
            {
                return this.mediaElement1.SpeedRatio;
            }
            set
            {
                this.mediaElement1.SpeedRatio = value;
            }
        }

        public void Stop()
        {
            this.mediaElement1.Stop();
        }

        /// <summary>
        /// MediaElement volume ranges from 0 to 1.
        /// </summary>
        public double Volume
        {
            get
            {
                return this.mediaElement1.Volume;
            }
            set
            {
                this.mediaElement1.Volume = value;
            }
        }

        private void mediaElement1_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Stop returns the position to the start, so the following Play restarts the media
            // from the beginning. Without Repeat, the element simply stays at its end.
            if (repeat)
            {
                mediaElement1.Stop();
                mediaElement1.Play();
            }
        }


    }
}
