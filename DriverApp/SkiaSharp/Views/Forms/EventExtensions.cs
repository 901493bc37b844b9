#if !__WATCHOS__

using System;
using Xamarin.Forms;
using SkiaSharp;
using System.Reactive.Linq;

namespace SkiaSharp.Views.Forms
{
    public static class EventExtensions
    {
        public static RxISKCanvasViewControllerEvents Events(this ISKCanvasViewController item) => new RxISKCanvasViewControllerEvents(item);
        public static RxISKGLViewControllerEvents Events(this ISKGLViewController item) => new RxISKGLViewControllerEvents(item);
        public static RxSKCanvasViewEvents Events(this SKCanvasView item) => new RxSKCanvasViewEvents(item);
        public static RxSKGLViewEvents Events(this SKGLView item) => new RxSKGLViewEvents(item);
    }

    public class RxISKCanvasViewControllerEvents
    {
        private readonly ISKCanvasViewController _data;

        public RxISKCanvasViewControllerEvents(ISKCanvasViewController data)
        {
            _data = data;
        }

        public IObservable<GetPropertyValueEventArgs<global::SkiaSharp.SKSize>> GetCanvasSize => Observable.FromEvent<EventHandler<GetPropertyValueEventArgs<global::SkiaSharp.SKSize>>, GetPropertyValueEventArgs<global::SkiaSharp.SKSize>>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.GetCanvasSize += x,
            x => _data.GetCanvasSize -= x);

        public IObservable<System.EventArgs> SurfaceInvalidated => Observable.FromEvent<EventHandler, System.EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.SurfaceInvalidated += x,
            x => _data.SurfaceInvalidated -= x);
    }

    public class RxISKGLViewControllerEvents
    {
        private readonly ISKGLViewController _data;

        public RxISKGLViewControllerEvents(ISKGLViewController data)
        {
            _data = data;
        }

        public IObservable<GetPropertyValueEventArgs<global::SkiaSharp.SKSize>> GetCanvasSize => Observable.FromEvent<EventHandler<GetPropertyValueEventArgs<global::SkiaSharp.SKSize>>, GetPropertyValueEventArgs<global::SkiaSharp.SKSize>>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.GetCanvasSize += x,
            x => _data.GetCanvasSize -= x);

        public IObservable<GetPropertyValueEventArgs<global::SkiaSharp.GRContext>> GetGRContext => Observable.FromEvent<EventHandler<GetPropertyValueEventArgs<global::SkiaSharp.GRContext>>, GetPropertyValueEventArgs<global::SkiaSharp.GRContext>>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.GetGRContext += x,
            x => _data.GetGRContext -= x);

        public IObservable<System.EventArgs> SurfaceInvalidated => Observable.FromEvent<EventHandler, System.EventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.SurfaceInvalidated += x,
            x => _data.SurfaceInvalidated -= x);
    }

    public class RxSKCanvasViewEvents: RxVisualElementEvents
    {
        private readonly SKCanvasView _data;

        public RxSKCanvasViewEvents(SKCanvasView data): base(data)
        {
            _data = data;
        }

        public IObservable<SKPaintSurfaceEventArgs> PaintSurface => Observable.FromEvent<EventHandler<SKPaintSurfaceEventArgs>, SKPaintSurfaceEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PaintSurface += x,
            x => _data.PaintSurface -= x);

        public IObservable<SKTouchEventArgs> Touch => Observable.FromEvent<EventHandler<SKTouchEventArgs>, SKTouchEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Touch += x,
            x => _data.Touch -= x);
    }

    public class RxSKGLViewEvents: RxVisualElementEvents
    {
        private readonly SKGLView _data;

        public RxSKGLViewEvents(SKGLView data): base(data)
        {
            _data = data;
        }

        public IObservable<SKPaintGLSurfaceEventArgs> PaintSurface => Observable.FromEvent<EventHandler<SKPaintGLSurfaceEventArgs>, SKPaintGLSurfaceEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.PaintSurface += x,
            x => _data.PaintSurface -= x);

        public IObservable<SKTouchEventArgs> Touch => Observable.FromEvent<EventHandler<SKTouchEventArgs>, SKTouchEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.Touch += x,
            x => _data.Touch -= x);
    }
}
#endif
