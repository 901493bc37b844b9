// Stand-in for SignaturePad.Forms' SignaturePadCanvasView: holds the drawn strokes (AddStroke draws one) and exports them as an image drawn with SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public class SignaturePadCanvasView : View
    {
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadCanvasView), Color.Black);

        public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadCanvasView), 2f);

        private readonly List<Point[]> _strokes = new List<Point[]>();

        public event EventHandler StrokeCompleted;

        public event EventHandler Cleared;

        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        public float StrokeWidth
        {
            get => (float)GetValue(StrokeWidthProperty);
            set => SetValue(StrokeWidthProperty, value);
        }

        public IEnumerable<IEnumerable<Point>> Strokes => _strokes.Select(s => s.ToArray()).ToList();

        public IEnumerable<Point> Points => _strokes.SelectMany(s => s).ToList();

        public bool IsBlank => _strokes.Count == 0;

        public void AddStroke(IEnumerable<Point> points)
        {
            var stroke = points?.ToArray() ?? throw new ArgumentNullException(nameof(points));
            if (stroke.Length == 0)
            {
                return;
            }

            _strokes.Add(stroke);
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            _strokes.Clear();
            Cleared?.Invoke(this, EventArgs.Empty);
        }

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            return GetImageStreamAsync(format, StrokeColor, BackgroundColor, shouldCrop);
        }

        internal Task<Stream> GetImageStreamAsync(SignatureImageFormat format, Color strokeColor, Color fillColor, bool shouldCrop)
        {
            if (IsBlank)
            {
                return Task.FromResult<Stream>(new MemoryStream());
            }

            var points = Points.ToList();
            var margin = Math.Max(1f, StrokeWidth);
            var left = shouldCrop ? (float)points.Min(p => p.X) - margin : 0f;
            var top = shouldCrop ? (float)points.Min(p => p.Y) - margin : 0f;
            var right = (float)points.Max(p => p.X) + margin;
            var bottom = (float)points.Max(p => p.Y) + margin;
            if (!shouldCrop)
            {
                right = Math.Max(right, (float)Width);
                bottom = Math.Max(bottom, (float)Height);
            }

            var info = new SKImageInfo((int)Math.Ceiling(right - left), (int)Math.Ceiling(bottom - top));
            using (var surface = SKSurface.Create(info))
            using (var paint = new SKPaint { Color = ToSKColor(strokeColor, SKColors.Black), StrokeWidth = StrokeWidth, Style = SKPaintStyle.Stroke, StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round, IsAntialias = true })
            {
                var canvas = surface.Canvas;
                canvas.Clear(ToSKColor(fillColor, format == SignatureImageFormat.Jpeg ? SKColors.White : SKColors.Transparent));
                canvas.Translate(-left, -top);
                foreach (var stroke in _strokes)
                {
                    if (stroke.Length == 1)
                    {
                        canvas.DrawPoint((float)stroke[0].X, (float)stroke[0].Y, paint);
                        continue;
                    }

                    using (var path = new SKPath())
                    {
                        path.MoveTo((float)stroke[0].X, (float)stroke[0].Y);
                        foreach (var point in stroke.Skip(1))
                        {
                            path.LineTo((float)point.X, (float)point.Y);
                        }

                        canvas.DrawPath(path, paint);
                    }
                }

                using (var image = surface.Snapshot())
                using (var data = image.Encode(format == SignatureImageFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, 100))
                {
                    return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
                }
            }
        }

        private static SKColor ToSKColor(Color color, SKColor whenDefault)
        {
            return color.IsDefault ? whenDefault : new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
        }
    }
}
