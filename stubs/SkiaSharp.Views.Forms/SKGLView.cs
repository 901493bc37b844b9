// Stand-in for SkiaSharp.Views.Forms' SKGLView and its controller, named by the app's generated event wrappers; there is no GL context here, so it never paints.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public interface ISKGLViewController : IViewController
    {
        event EventHandler SurfaceInvalidated;

        event EventHandler<GetPropertyValueEventArgs<SKSize>> GetCanvasSize;

        event EventHandler<GetPropertyValueEventArgs<GRContext>> GetGRContext;
    }

    public class SKPaintGLSurfaceEventArgs : EventArgs
    {
        public SKPaintGLSurfaceEventArgs(SKSurface surface, GRBackendRenderTarget renderTarget)
        {
            Surface = surface;
            BackendRenderTarget = renderTarget;
        }

        public SKSurface Surface { get; }

        public GRBackendRenderTarget BackendRenderTarget { get; }
    }

    public class SKGLView : View, ISKGLViewController
    {
        public event EventHandler<SKPaintGLSurfaceEventArgs> PaintSurface;

        public event EventHandler<SKTouchEventArgs> Touch;

        public event EventHandler SurfaceInvalidated;

        public event EventHandler<GetPropertyValueEventArgs<SKSize>> GetCanvasSize;

        public event EventHandler<GetPropertyValueEventArgs<GRContext>> GetGRContext;
    }
}
