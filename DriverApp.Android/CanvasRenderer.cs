/*
 * Turns a Xamarin.Forms view into a freehand drawing surface on Android. Touch input appends
 * strokes to mSig and forwards points to the element's pressed, moved and released gesture
 * recognizers, and Draw paints each stroke as connected line segments. For a CMCanvas marked as a
 * signature control, SignatureAdded replaces the drawing with strokes whose coordinates are scaled
 * from fractions to this view's size. mScreenWidth and mScreenHeight, captured on each press, are
 * the divisors that turn touch points into those fractions.
 */
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Views;
using DriverApp.Models;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace DriverApp.Droid
{
    public class CanvasRenderer : Xamarin.Forms.Platform.Android.ViewRenderer
    {
        private int mScreenWidth = 0;
        private int mScreenHeight = 0;
        private CMCanvas mCanvas;
        /// <summary>
        /// Strokes in view pixel coordinates, one PointList per press, shared by the touch handler,
        /// SignatureAdded and Draw.
        /// </summary>
        private SignatureModel mSig = new SignatureModel();
        private Paint mPaint = new Paint();
        public CanvasRenderer(Context context) : base(context)
        {
            mPaint.Color = Android.Graphics.Color.Black;
            mPaint.StrokeWidth = 8;
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            try
            {
                // Touch is hooked only on first attach. With no recognizers at all the method
                // returns here, which also skips the signature wiring below.
                if(e.OldElement == null)
                {
                    if(!e.NewElement.GestureRecognizers.Any())
                    { 
                        return; 
                   
                    }
                    else
                    {
                        // The exact type comparison means subclasses of these recognizers do not
                        // enable touch.
                        if (e.NewElement.GestureRecognizers.Any(x => x.GetType() == typeof(PressedGestureRecognizer) || x.GetType() == typeof(ReleasedGestureRecognizer) || x.GetType() == typeof(MovedGestureRecognizer)))
                        {
                            Touch += Control_Touch;
                        }
                    }
                }
                
                if(Element is CMCanvas)
                {
                    mCanvas = (CMCanvas)Element;
                }
                if(mCanvas != null && mCanvas.IsSignatureControl)
                {
                    mCanvas.SignatureAdded += MCanvas_SignatureAdded;
                    // Subscribing first means a SignatureAdded raised during Initialized is
                    // handled.
                    mCanvas.Initialized();
                }
            }
            catch(Exception err)
            {

            }
           
        }

        /// <summary>
        /// Replaces the drawing with a copy of Signature whose points are fractions of the size, so
        /// X 0.5 on a 400-pixel-wide view becomes 200. Before layout, while Width is still 0, the
        /// element's requested size is used instead. A null signature keeps the current drawing;
        /// either way a redraw is requested.
        /// </summary>
        private void MCanvas_SignatureAdded(SignatureModel Signature)
        {
            if(Signature != null)
            {
                mSig = new SignatureModel();
                mSig.IsHorizontal = Signature.IsHorizontal;
                foreach(PointList otherP in Signature.Lines)
                {
                    mSig.Lines.Add(new PointList());
                    PointList P = mSig.Lines[mSig.Lines.Count - 1];
                    foreach (DefectLocation otherPt in otherP.Points)
                    { 
                        if(Width <= 0)
                        {
                            P.Points.Add(new DefectLocation 
                            { 
                                X = (mCanvas.WidthRequest * otherPt.X),
                                Y = (mCanvas.HeightRequest * otherPt.Y)
                            });
                        }
                        else
                        {
                            P.Points.Add(new DefectLocation 
                            { 
                                X = (Width * otherPt.X),
                                Y = (Height * otherPt.Y)
                            });
                        }
                    }
                }
            }
            Invalidate();
        }

        private void Control_Touch(object? sender, TouchEventArgs e)
        {

            try
            {
                if (mCanvas != null)
                {
                    MotionEventActions action = e.Event.Action;
                    // Only Down, Up and Move are handled; cancel and extra-pointer actions are
                    // ignored.
                    switch (action)
                    {
                        case MotionEventActions.Down:
                            if (mScreenWidth == 0)
                            {
                                mScreenWidth = Width;
                                mScreenHeight = Height;
                            }
                            // The size is refreshed on every press, so normalization follows
                            // resizes.
                            mScreenWidth = Width;
                            mScreenHeight = Height;
                            float x = e.Event.GetX();
                            float y = e.Event.GetY();
                            // Each press starts a new stroke; its single point draws nothing until
                            // a Move adds a second.
                            mSig.Lines.Add(new PointList());
                            mSig.Lines[mSig.Lines.Count - 1].Points.Add(new DefectLocation(x, y));


                            foreach (IGestureRecognizer B in Element.GestureRecognizers.Where(x => x.GetType() == typeof(PressedGestureRecognizer)))
                            {
                                var tapGestureRecognizer = B as PressedGestureRecognizer;
                                if (tapGestureRecognizer != null && tapGestureRecognizer.Command != null)
                                {
                                    // Passes the point as fractions of the view; for example, x
                                    // 150 on a 300-pixel width gives 0.5.
                                    tapGestureRecognizer.Command.Execute(new Xamarin.Forms.Point(x / mScreenWidth, y / mScreenHeight));

                                }
                            }
                            break;
                        case MotionEventActions.Up:
                            foreach (IGestureRecognizer B in Element.GestureRecognizers.Where(x => x.GetType() == typeof(ReleasedGestureRecognizer)))
                            {

                                var tapGestureRecognizer = B as ReleasedGestureRecognizer;
                                if (tapGestureRecognizer != null && tapGestureRecognizer.Command != null)
                                {
                                    // Released recognizers receive raw pixel coordinates, not
                                    // fractions.
                                    tapGestureRecognizer.Command.Execute(new Xamarin.Forms.Point(e.Event.GetX(), e.Event.GetY()));
                                }

                            }
                            break;
                        case MotionEventActions.Move:
                            {
                                x = e.Event.GetX();
                                y = e.Event.GetY();
                                foreach (IGestureRecognizer B in Element.GestureRecognizers.Where(x => x.GetType() == typeof(MovedGestureRecognizer)))
                                {

                                    var tapGestureRecognizer = B as MovedGestureRecognizer;
                                    if (tapGestureRecognizer != null && tapGestureRecognizer.Command != null)
                                    {
                                        tapGestureRecognizer.Command.Execute(new Xamarin.Forms.Point(x / mScreenWidth, y / mScreenHeight));
                                    }
                                }
                                // Extends the stroke begun by the last press; with no stroke yet
                                // the index is -1, and the resulting throw is swallowed by the
                                // catch.
                                mSig.Lines[mSig.Lines.Count - 1].Points.Add(new DefectLocation { X = x, Y = y });
                                Invalidate();
                                break;
                            }
                    }
                }
            }
            catch(Exception err)
            {

            }
            
            
        }
        
        /// <summary>
        /// Draws a segment between each pair of consecutive points in every stroke.
        /// </summary>
        public override void Draw(Canvas? canvas)
        {
            base.Draw(canvas);
            if (mSig != null)
            {
                for (int i = 0; i < mSig.Lines.Count; i++)
                {
                    DefectLocation? mLast = null;
                    PointList line = mSig.Lines[i];
                    foreach(DefectLocation D in line.Points)
                    {
                        if(mLast != null)
                        {
                            canvas.DrawLine((float)mLast.X, (float)mLast.Y, (float)D.X, (float)D.Y, mPaint);
                        }
                        mLast = D;
                    }
                }
            }
        }

    }
}
