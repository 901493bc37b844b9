// Stand-in for Xamarin.CommunityToolkit's touch enums and event args: TouchStatus, TouchState, TouchInteractionStatus, HoverStatus, HoverState and the events' arguments.
using System;

namespace Xamarin.CommunityToolkit.Effects
{
    public enum TouchStatus
    {
        Started,
        Completed,
        Canceled
    }

    public enum TouchState
    {
        Normal,
        Pressed
    }

    public enum TouchInteractionStatus
    {
        Started,
        Completed
    }

    public enum HoverStatus
    {
        Entered,
        Exited
    }

    public enum HoverState
    {
        Normal,
        Hovered
    }

    public class TouchStatusChangedEventArgs : EventArgs
    {
        public TouchStatusChangedEventArgs(TouchStatus status)
        {
            Status = status;
        }

        public TouchStatus Status { get; }
    }

    public class TouchStateChangedEventArgs : EventArgs
    {
        public TouchStateChangedEventArgs(TouchState state)
        {
            State = state;
        }

        public TouchState State { get; }
    }

    public class TouchInteractionStatusChangedEventArgs : EventArgs
    {
        public TouchInteractionStatusChangedEventArgs(TouchInteractionStatus touchInteractionStatus)
        {
            TouchInteractionStatus = touchInteractionStatus;
        }

        public TouchInteractionStatus TouchInteractionStatus { get; }
    }

    public class HoverStatusChangedEventArgs : EventArgs
    {
        public HoverStatusChangedEventArgs(HoverStatus status)
        {
            Status = status;
        }

        public HoverStatus Status { get; }
    }

    public class HoverStateChangedEventArgs : EventArgs
    {
        public HoverStateChangedEventArgs(HoverState state)
        {
            State = state;
        }

        public HoverState State { get; }
    }

    public class TouchCompletedEventArgs : EventArgs
    {
        public TouchCompletedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }
    }

    public class LongPressCompletedEventArgs : EventArgs
    {
        public LongPressCompletedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }
    }
}
