// Stand-in for Xamarin.CommunityToolkit's BasePopup and its Opened/Dismissed events (named by the app's generated event wrappers).
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class PopupOpenedEventArgs : EventArgs
    {
    }

    public class PopupDismissedEventArgs : EventArgs
    {
        public PopupDismissedEventArgs(object result)
        {
            Result = result;
        }

        public object Result { get; }
    }

    public abstract class BasePopup : VisualElement
    {
        public event EventHandler<PopupOpenedEventArgs> Opened;

        public event EventHandler<PopupDismissedEventArgs> Dismissed;
    }
}
