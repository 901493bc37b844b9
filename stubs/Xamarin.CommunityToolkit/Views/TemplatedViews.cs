// Stand-in for Xamarin.CommunityToolkit's Expander, RangeSlider, Shield, TabView and TabViewItem with the events the app's generated event wrappers name.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class TabSelectionChangedEventArgs : EventArgs
    {
        public int NewPosition { get; set; }

        public int OldPosition { get; set; }
    }

    public class TabTappedEventArgs : EventArgs
    {
        public TabTappedEventArgs(int position)
        {
            Position = position;
        }

        public int Position { get; }
    }

    /// <summary>
    /// Nothing in this stub raises any of these views' events, where the toolkit's views raise them
    /// from user input and their templates.
    /// </summary>
    public class Expander : TemplatedView
    {
        public event EventHandler Tapped;
    }

    public class RangeSlider : TemplatedView
    {
        public event EventHandler ValueChanged;

        public event EventHandler LowerValueChanged;

        public event EventHandler UpperValueChanged;

        public event EventHandler DragStarted;

        public event EventHandler LowerDragStarted;

        public event EventHandler UpperDragStarted;

        public event EventHandler DragCompleted;

        public event EventHandler LowerDragCompleted;

        public event EventHandler UpperDragCompleted;
    }

    public class Shield : TemplatedView
    {
        public event EventHandler Tapped;
    }

    public class TabView : ContentView
    {
        public delegate void TabSelectionChangedEventHandler(object sender, TabSelectionChangedEventArgs e);

        public delegate void TabViewScrolledEventHandler(object sender, ItemsViewScrolledEventArgs e);

        public event TabSelectionChangedEventHandler SelectionChanged;

        public event TabViewScrolledEventHandler Scrolled;
    }

    public class TabViewItem : TemplatedView
    {
        public delegate void TabTappedEventHandler(object sender, TabTappedEventArgs e);

        public event TabTappedEventHandler TabTapped;
    }
}
