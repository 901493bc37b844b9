// Stand-in for Mono.Android's Android.Views.Window, View and ViewGroup: an activity's window (its status bar colour is kept) and the view types.
using Android.Content;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        public int StatusBarColor { get; set; }

        public void SetStatusBarColor(Graphics.Color color) => StatusBarColor = color.ToArgb();
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
    }

    public abstract class ViewGroup : View
    {
        protected ViewGroup(Context context) : base(context)
        {
        }
    }
}
