/*
 * Shows an SVG picture on a Skia canvas and lets the user tap it to place damage markers that are
 * colored by damage type. Each paint centers the picture, scales it to 90% of the best fit and
 * saves the resulting transform. The touch handler uses that saved transform to find where the
 * picture was drawn, so taps are ignored until a paint with an image has run. While the page is
 * active, changes to the marker collection or to SvgImage trigger a redraw.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DriverApp.Domain;
using DriverApp.Extensions;
using DriverApp.Models.DamageScreen;
using DriverApp.ViewModels.DamageTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using SkiaSharp.Views.Forms;
using static System.Reactive.Disposables.DisposableMixins;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DamageCanvasPopupPage : ReactiveContentPage<DamageCanvasPopupViewModel>
    {
        /// <summary>
        /// Canvas transform captured by the last paint that had an image; it stays default until
        /// then, and the touch handler ignores input while it is default.
        /// </summary>
        private SKMatrix _matrix;

        public DamageCanvasPopupPage()
        {
            InitializeComponent();

            this.WhenActivated(
                    d =>
                    {
                        ViewModel.Markers.WhenCollectionChanged()
                            .ObserveOn(RxApp.MainThreadScheduler)
                            .Subscribe(_ => CanvasView.InvalidateSurface())
                            .DisposeWith(d);

                        this.WhenAnyValue(x => x.ViewModel.SvgImage)
                            .Subscribe(_ => CanvasView.InvalidateSurface())
                            .DisposeWith(d);

                        // Checks the first radio button on every activation so a marker type
                        // starts out selected; nothing happens if the group has no radio buttons.
                        RadioButtonGroupView.Children.OfType<RadioButton>()
                            .FirstOrDefault()
                            .IfValue(x => x.IsChecked=true);

                        this.CancelOnPopped(ViewModel.Cancel);
                    });
        }

        private void CanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKSurface surface = e.Surface;
            SKCanvas canvas = surface.Canvas;
            canvas.Clear();

            SKSvg svgImage = ViewModel?.SvgImage;

            if (svgImage is null)
                return;

            SKImageInfo info = e.Info;
            var canvasRect = info.Rect;
          
            var picture = svgImage.Picture;
            var pictureRect = picture.CullRect;

            canvas.Translate(canvasRect.Width / 2, canvasRect.Height / 2);
            // Uses the smaller axis ratio so the whole picture fits. For example, a 1000x800
            // canvas and a 200x100 picture give min(5, 8) * 0.9 = 4.5, so the picture is drawn
            // 900x450 and centered.
            canvas.Scale(0.9f * Math.Min(canvasRect.Width / pictureRect.Width, canvasRect.Height / pictureRect.Height));
            canvas.Translate(-pictureRect.MidX, -pictureRect.MidY);

            // Captured before ResetMatrix, so it maps picture coordinates to canvas pixels.
            _matrix = canvas.TotalMatrix;

            canvas.DrawPicture(picture);
            // Markers are drawn in untransformed canvas pixels, which are the same coordinates the
            // touch handler stores.
            canvas.ResetMatrix();

            foreach (var marker in ViewModel.Markers)
            {
                canvas.DrawCircle(marker.XPositionInPixels, marker.YPositionInPixels, ViewModel.MarkerSize,
                    StrokeCircleMarker(marker));
                // The fill has the same radius as the stroke and is drawn after it, so it covers
                // the inner half of the 10-pixel ring.
                canvas.DrawCircle(marker.XPositionInPixels, marker.YPositionInPixels, ViewModel.MarkerSize,
                    FillCircleMarker());
            }
        }

        private void CanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            if (_matrix == default)
                return;

            // Only a release adds a marker, so each tap places at most one.
            if (e.ActionType == SKTouchAction.Released)
            {
                var pictureRect = ViewModel.SvgImage.Picture.CullRect;
                var transformedCullRect = _matrix.MapRect(pictureRect);

                // Taps outside the drawn picture's bounding rectangle add nothing.
                if (transformedCullRect.Contains(e.Location.X, e.Location.Y))
                {
                    var marker = new DamageMarker
                    {
                        XPositionInPixels = e.Location.X,
                        YPositionInPixels = e.Location.Y,
                        XPositionInPercentage = PositionInPercentage(e.Location.X - transformedCullRect.Left, transformedCullRect.Width),
                        YPositionInPercentage = PositionInPercentage(e.Location.Y - transformedCullRect.Top, transformedCullRect.Height),
                        DamageType = ViewModel.SelectedMarkerType
                    };

                    ViewModel.Markers.Add(marker);
                    // Redraws right away, without waiting for the collection-change subscription.
                    CanvasView.InvalidateSurface();
                }
            }

            // Set for every action type, not only Released, so the press is claimed and the later
            // release still reaches this handler.
            e.Handled = true;
        }

        private static float PositionInPercentage(float numberToDivide, float numberToDivideWith) => 100 * numberToDivide / numberToDivideWith;

        /// <summary>
        /// Dent is red, Scratch is orange, and any other type is dark blue; a new paint object is
        /// built on every call.
        /// </summary>
        private static SKPaint StrokeCircleMarker(DamageMarker marker) => new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = marker.DamageType == DamageType.Dent ? Color.Red.ToSKColor() :
                marker.DamageType == DamageType.Scratch ? Color.Orange.ToSKColor() :
                    Color.DarkBlue.ToSKColor(),
            StrokeWidth = 10,
        };

        private static SKPaint FillCircleMarker() => new SKPaint
        {
            Style = SKPaintStyle.Fill,
            Color = Color.Black.ToSKColor()
        };
    }
}
