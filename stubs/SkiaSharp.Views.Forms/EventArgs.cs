// Stand-in for SkiaSharp.Views.Forms' event arguments and touch enums: SKPaintSurfaceEventArgs, SKTouchEventArgs, GetPropertyValueEventArgs, SKTouchAction, SKTouchDeviceType, SKMouseButton.
using System;

namespace SkiaSharp.Views.Forms
{
    public enum SKTouchAction
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Cancelled,
        Exited,
        WheelChanged
    }

    public enum SKTouchDeviceType
    {
        Touch,
        Mouse,
        Pen
    }

    public enum SKMouseButton
    {
        Unknown,
        Left,
        Middle,
        Right
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(long id, SKTouchAction type, SKMouseButton mouseButton, SKTouchDeviceType deviceType, SKPoint location, bool inContact)
        {
            Id = id;
            ActionType = type;
            MouseButton = mouseButton;
            DeviceType = deviceType;
            Location = location;
            InContact = inContact;
        }

        public bool Handled { get; set; }

        public long Id { get; }

        public SKTouchAction ActionType { get; }

        public SKTouchDeviceType DeviceType { get; }

        public SKMouseButton MouseButton { get; }

        public SKPoint Location { get; }

        public bool InContact { get; }
    }

    public class GetPropertyValueEventArgs<T> : EventArgs
    {
        public T Value { get; set; }
    }
}
