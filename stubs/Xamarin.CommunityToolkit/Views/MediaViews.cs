// Stand-in for Xamarin.CommunityToolkit's CameraView, DrawingView and MediaElement with the events the app's generated event wrappers name.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class MediaCapturedEventArgs : EventArgs
    {
    }

    public class DrawingLineCompletedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Nothing here raises these events, unlike the toolkit's camera-driven CameraView.
    /// </summary>
    public class CameraView : View
    {
        public event EventHandler<MediaCapturedEventArgs> MediaCaptured;

        public event EventHandler<string> MediaCaptureFailed;

        public event EventHandler<bool> OnAvailable;
    }

    public class DrawingView : View
    {
        public event EventHandler<DrawingLineCompletedEventArgs> DrawingLineCompleted;
    }

    public class MediaElement : View
    {
        public event EventHandler MediaEnded;

        public event EventHandler MediaFailed;

        public event EventHandler MediaOpened;

        public event EventHandler SeekCompleted;
    }
}
