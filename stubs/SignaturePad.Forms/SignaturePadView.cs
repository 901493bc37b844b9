// Stand-in for SignaturePad.Forms' SignaturePadView: the signature pad control (caption, prompt and clear texts, stroke settings) around a SignaturePadCanvasView.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public class SignaturePadView : Grid
    {
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black,
            propertyChanged: (b, o, n) => ((SignaturePadView)b).SignaturePadCanvas.StrokeColor = (Color)n);

        public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadView), 2f,
            propertyChanged: (b, o, n) => ((SignaturePadView)b).SignaturePadCanvas.StrokeWidth = (float)n);

        public static readonly BindableProperty SignatureLineColorProperty = BindableProperty.Create(nameof(SignatureLineColor), typeof(Color), typeof(SignaturePadView), Color.Gray);

        public static readonly BindableProperty CaptionTextProperty = BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(SignaturePadView), "Sign here");

        public static readonly BindableProperty CaptionTextColorProperty = BindableProperty.Create(nameof(CaptionTextColor), typeof(Color), typeof(SignaturePadView), Color.Gray);

        public static readonly BindableProperty PromptTextProperty = BindableProperty.Create(nameof(PromptText), typeof(string), typeof(SignaturePadView), "X");

        public static readonly BindableProperty PromptTextColorProperty = BindableProperty.Create(nameof(PromptTextColor), typeof(Color), typeof(SignaturePadView), Color.Gray);

        public static readonly BindableProperty ClearTextProperty = BindableProperty.Create(nameof(ClearText), typeof(string), typeof(SignaturePadView), "Clear");

        public static readonly BindableProperty ClearTextColorProperty = BindableProperty.Create(nameof(ClearTextColor), typeof(Color), typeof(SignaturePadView), Color.Gray);

        public SignaturePadView()
        {
            SignaturePadCanvas = new SignaturePadCanvasView();
            SignaturePadCanvas.StrokeCompleted += (s, e) => StrokeCompleted?.Invoke(this, e);
            SignaturePadCanvas.Cleared += (s, e) => Cleared?.Invoke(this, e);
            // Only the canvas is added as a child, so the caption, prompt, clear text and
            // signature line exist here only as property values; the library's view draws them and
            // offers a clear label that empties the pad.
            Children.Add(SignaturePadCanvas);
        }

        public event EventHandler StrokeCompleted;

        public event EventHandler Cleared;

        public SignaturePadCanvasView SignaturePadCanvas { get; }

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

        public Color SignatureLineColor
        {
            get => (Color)GetValue(SignatureLineColorProperty);
            set => SetValue(SignatureLineColorProperty, value);
        }

        public string CaptionText
        {
            get => (string)GetValue(CaptionTextProperty);
            set => SetValue(CaptionTextProperty, value);
        }

        public Color CaptionTextColor
        {
            get => (Color)GetValue(CaptionTextColorProperty);
            set => SetValue(CaptionTextColorProperty, value);
        }

        public string PromptText
        {
            get => (string)GetValue(PromptTextProperty);
            set => SetValue(PromptTextProperty, value);
        }

        public Color PromptTextColor
        {
            get => (Color)GetValue(PromptTextColorProperty);
            set => SetValue(PromptTextColorProperty, value);
        }

        public string ClearText
        {
            get => (string)GetValue(ClearTextProperty);
            set => SetValue(ClearTextProperty, value);
        }

        public Color ClearTextColor
        {
            get => (Color)GetValue(ClearTextColorProperty);
            set => SetValue(ClearTextColorProperty, value);
        }

        public IEnumerable<IEnumerable<Point>> Strokes => SignaturePadCanvas.Strokes;

        public IEnumerable<Point> Points => SignaturePadCanvas.Points;

        public bool IsBlank => SignaturePadCanvas.IsBlank;

        public void AddStroke(IEnumerable<Point> points)
        {
            SignaturePadCanvas.AddStroke(points);
        }

        public void Clear()
        {
            SignaturePadCanvas.Clear();
        }

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            return SignaturePadCanvas.GetImageStreamAsync(format, StrokeColor, BackgroundColor, shouldCrop);
        }
    }
}
