// Stand-in for the WPF members that musicPlayer.xaml.cs and MainForm.Designer.cs call. WPF does
// not run under Mono; this MediaElement plays nothing and keeps what is set on it.
using System;

namespace System.Windows
{
    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Controls
{
    public enum MediaState { Manual, Play, Close, Pause, Stop }

    public class UserControl { }

    public class MediaElement
    {
        public MediaState LoadedBehavior { get; set; }
        public double Balance { get; set; }
        public double BufferingProgress { get; private set; }
        public bool CanPause { get; private set; }
        public System.Windows.Media.MediaClock Clock { get; set; }
        /// <summary>
        /// Here HasAudio only tells whether a Source is set, whereas WPF reports it from the opened
        /// media.
        /// </summary>
        public bool HasAudio { get { return Source != null; } }
        public bool IsBuffering { get; private set; }
        public bool IsMuted { get; set; }
        public TimeSpan Position { get; set; }
        public bool ScrubbingEnabled { get; set; }
        public Uri Source { get; set; }
        public double SpeedRatio { get; set; } = 1;
        public double Volume { get; set; } = 0.5;

        public event RoutedEventHandler MediaEnded;

        /// <summary>
        /// Play does nothing and MediaEnded is never raised here, unlike WPF, which plays Source
        /// and raises MediaEnded at its end.
        /// </summary>
        public void Play() { }

        public void Pause() { }

        public void Stop() { Position = TimeSpan.Zero; }

        public void Close() { Source = null; }
    }

    namespace Primitives { }
}

namespace System.Windows.Media
{
    public class MediaClock { }
}

namespace System.Windows.Threading { }

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        public object Child { get; set; }
    }
}

namespace renvoto
{
    // What WPF's build generates from musicPlayer.xaml.
    public partial class musicPlayer
    {
        internal System.Windows.Controls.MediaElement mediaElement1;

        public void InitializeComponent()
        {
            mediaElement1 = new System.Windows.Controls.MediaElement();
            mediaElement1.MediaEnded += mediaElement1_MediaEnded;
        }
    }
}
