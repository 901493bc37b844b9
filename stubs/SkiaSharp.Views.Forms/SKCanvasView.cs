// Stand-in for SkiaSharp.Views.Forms' SKCanvasView: InvalidateSurface marks the view for a repaint, which is drawn on an offscreen raster surface of the view's size
// by the thread that asks for it, as a device draws its next frame on the UI thread; SendTouch draws a pending frame, then delivers a touch as the platform would.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public interface ISKCanvasViewController : IViewController
    {
        event EventHandler SurfaceInvalidated;

        event EventHandler<GetPropertyValueEventArgs<SKSize>> GetCanvasSize;

        void OnPaintSurface(SKPaintSurfaceEventArgs e);

        void OnTouch(SKTouchEventArgs e);
    }

    public class SKCanvasView : View, ISKCanvasViewController
    {
        public static readonly BindableProperty EnableTouchEventsProperty = BindableProperty.Create(nameof(EnableTouchEvents), typeof(bool), typeof(SKCanvasView), false);

        public static SKSizeI DefaultSize { get; set; } = new SKSizeI(400, 400);

        private readonly object _frame = new object();
        private bool _invalidated = true;

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public event EventHandler<SKTouchEventArgs> Touch;

        private event EventHandler SurfaceInvalidated;

        private event EventHandler<GetPropertyValueEventArgs<SKSize>> GetCanvasSize;

        event EventHandler ISKCanvasViewController.SurfaceInvalidated
        {
            add => SurfaceInvalidated += value;
            remove => SurfaceInvalidated -= value;
        }

        event EventHandler<GetPropertyValueEventArgs<SKSize>> ISKCanvasViewController.GetCanvasSize
        {
            add => GetCanvasSize += value;
            remove => GetCanvasSize -= value;
        }

        public bool EnableTouchEvents
        {
            get => (bool)GetValue(EnableTouchEventsProperty);
            set => SetValue(EnableTouchEventsProperty, value);
        }

        public SKSize CanvasSize
        {
            get
            {
                var args = new GetPropertyValueEventArgs<SKSize>();
                GetCanvasSize?.Invoke(this, args);
                // Without a renderer SkiaSharp returns an empty size; this stub falls back to
                // SurfaceSize instead, so a view whose Width is not above zero and whose
                // WidthRequest is 120.4 gets a width of 120.
                return args.Value != SKSize.Empty ? args.Value : SurfaceSize();
            }
        }

        /// <summary>
        /// In SkiaSharp a platform renderer repaints after this; here nothing paints until
        /// SendTouch draws the pending frame, on the thread that calls SendTouch.
        /// </summary>
        public void InvalidateSurface()
        {
            SurfaceInvalidated?.Invoke(this, EventArgs.Empty);
            _invalidated = true;
        }

        // Draws the frame when the surface was invalidated since the last one.
        private void Draw()
        {
            if (!_invalidated)
            {
                return;
            }

            _invalidated = false;
            var size = CanvasSize;
            var info = new SKImageInfo((int)size.Width, (int)size.Height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using (var surface = SKSurface.Create(info))
            {
                ((ISKCanvasViewController)this).OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
            }
        }

        public bool SendTouch(SKTouchAction actionType, SKPoint location, long id = 0)
        {
            var args = new SKTouchEventArgs(id, actionType, SKMouseButton.Left, SKTouchDeviceType.Touch, location,
                actionType == SKTouchAction.Pressed || actionType == SKTouchAction.Moved);
            lock (_frame)
            {
                Draw();
                ((ISKCanvasViewController)this).OnTouch(args);
            }

            return args.Handled;
        }

        void ISKCanvasViewController.OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            OnPaintSurface(e);
        }

        void ISKCanvasViewController.OnTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
            {
                OnTouch(e);
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected virtual void OnTouch(SKTouchEventArgs e)
        {
            Touch?.Invoke(this, e);
        }

        private SKSize SurfaceSize()
        {
            var width = Width > 0 ? Width : WidthRequest > 0 ? WidthRequest : DefaultSize.Width;
            var height = Height > 0 ? Height : HeightRequest > 0 ? HeightRequest : DefaultSize.Height;
            return new SKSize((float)Math.Round(width), (float)Math.Round(height));
        }
    }
}
