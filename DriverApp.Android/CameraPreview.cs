/*
 * Hosts a SurfaceView that shows the live preview of a legacy Android Camera. Assigning Preview
 * stores the camera, loads its supported preview sizes and requests layout; OnMeasure then picks
 * the size nearest the view into mSize. The surface callbacks drive the camera: SurfaceCreated
 * binds it to the surface, SurfaceChanged applies mSize, focus and flash modes and display
 * rotation before starting the preview, and SurfaceDestroyed stops it. mSize therefore has to be
 * chosen by a measure pass before SurfaceChanged, CameraWidth or CameraHeight use it.
 */
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Common.Droid;
using System;
using System.Collections.Generic;
using Camera = Android.Hardware.Camera;

namespace DriverApp.Droid
{
    public class CameraPreview : ViewGroup, ISurfaceHolderCallback, Camera.IAutoFocusCallback
    {
        private Camera? mCamera;
        private Android.Hardware.Camera2.CameraDevice? mCamera2;
        /// <summary>
        /// Filled when Preview is assigned; while it is null, OnMeasure skips size selection.
        /// </summary>
        IList<Camera.Size>? mSizes;
        /// <summary>
        /// Chosen in OnMeasure and read by SurfaceChanged, CameraWidth and CameraHeight.
        /// </summary>
        Camera.Size? mSize;
        public event EventHandler SizeChanged;
        public CameraPreview(Context context) : base(context)
        {
            SurfaceControl = new SurfaceView(context);
            AddView(SurfaceControl);


            // Used to read the current display rotation in SurfaceChanged and Orient.
            mWindows = (IWindowManager)Context.GetSystemService("window").JavaCast<IWindowManager>();
            
            IsPreviewing = false;
            mHolder = SurfaceControl.Holder;
            // Registering as the holder callback lets the surface lifecycle start and stop the
            // preview.
            mHolder.AddCallback(this);
        }
        public bool IsPreviewing
        {
            get;
            set;
        }
        public MediaRecorder? Recorder { get; set; }
        public SurfaceView SurfaceControl { get; set; }
        IWindowManager mWindows;
        ISurfaceHolder? mHolder;
        public ISurfaceHolder? SurfaceHolder
        {
            get { return mHolder; }
        }
        public int CameraWidth
        {
            // Valid only once OnMeasure has set mSize; before that, reading Width throws.
            get { return ((Camera.Size)mSize).Width; }
        }
        public int CameraHeight
        {
            get { return ((Camera.Size)mSize).Height; }
        }
        public Camera? Preview
        {
            get { return mCamera; }
            set 
            {
                mCamera = value;
                if (mCamera != null)
                {
                    mSizes = mCamera.GetParameters().SupportedPreviewSizes;
                    // Forces a new measure pass so OnMeasure can pick from the new size list.
                    RequestLayout();
                }
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // We purposely disregard child measurements because act as a
            // wrapper to a SurfaceView that centers the camera preview instead
            // of stretching it.
            int width = ResolveSize(SuggestedMinimumWidth, widthMeasureSpec);
            // ResolveSize takes the parent's size for exact or at-most specs, so the view fills
            // whatever space it is given.
            int height = ResolveSize(SuggestedMinimumHeight, heightMeasureSpec);


            SetMeasuredDimension(width, height);


            if (mSizes != null)
            {
                mSize = GetOptimalPreviewSize(mSizes, width, height);
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            
            
            
            
            
            
                // The surface is measured and laid out to exactly this view's full bounds, in
                // local coordinates.
                int childWidth = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
                int childHeight = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);
                SurfaceControl.Measure(childWidth, childHeight);
            
            
            SurfaceControl.Layout(0, 0, r - l, b - t);
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                if (Preview != null)
                {
                    // A failure to bind is swallowed, leaving the camera without a display
                    // surface.
                    Preview.SetPreviewDisplay(holder);
                }
            }
            catch (Exception)
            {
            }
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            if (Preview != null)
            {
                // Only stops the preview; the camera itself is released by the renderer's Dispose.
                Preview.StopPreview();
            }
        }

        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Android.Graphics.Format format, int width, int height)
        {
            try
            {
                if (Preview != null)
                {

                    Camera.Parameters parameters = Preview.GetParameters();
                    // Depends on mSize from OnMeasure; if it is still null this throws, and the
                    // outer catch leaves the preview stopped.
                    parameters.SetPreviewSize(mSize.Width, mSize.Height);
                    try
                    {
                        // Each mode is set only if the camera lists it; a null mode list throws
                        // into the inner catch, which keeps the preview size already applied.
                        foreach (string? AutoM in parameters.SupportedFocusModes)
                        {
                            if (AutoM == Camera.Parameters.FocusModeAuto)
                            {
                                parameters.FocusMode = Camera.Parameters.FocusModeAuto;
                                break;
                            }
                        }
                        foreach (string? AutoL in parameters.SupportedFlashModes)
                        {
                            if (AutoL == Camera.Parameters.FlashModeAuto)
                            {
                                parameters.FlashMode = Camera.Parameters.FlashModeAuto;
                                // Autofocus is requested inside the flash check, so it runs only
                                // on cameras that support auto flash.
                                Preview.AutoFocus(this);
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    RequestLayout();
                    // Maps display rotation to preview rotation: Rotation0 to 90, Rotation90 to 0,
                    // Rotation270 to 180; Rotation180 matches no case and keeps the previous
                    // setting.
                    switch (mWindows.DefaultDisplay.Rotation)
                    {
                        case SurfaceOrientation.Rotation0:
                            Preview.SetDisplayOrientation(90);
                            break;
                        case SurfaceOrientation.Rotation90:
                            Preview.SetDisplayOrientation(0);
                            break;
                        case SurfaceOrientation.Rotation270:
                            Preview.SetDisplayOrientation(180);
                            break;
                    }
                    // Parameters are applied before starting, and IsPreviewing turns true only
                    // after StartPreview returns.
                    Preview.SetParameters(parameters);
                    Preview.StartPreview();
                    IsPreviewing = true;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Picks a size in two passes. The first pass considers only sizes whose width/height ratio
        /// is within 0.1 of the view's, taking the one whose height is closest to h; if none
        /// qualifies, the second pass takes the closest height of all sizes. Example: a 1080x1920
        /// view gives ratio 0.5625, so sizes 1920x1080, 1280x720 and 640x480 (ratios 1.78, 1.78,
        /// 1.33) all fail the first pass, and the second picks 1920x1080 because 1080 is nearest
        /// 1920. Ties keep the earlier size because the comparison is strict.
        /// </summary>
        private Camera.Size? GetOptimalPreviewSize (IList<Camera.Size?>? sizes, int w, int h)
        {
            double targetRatio = (double)w / (double)h;
            if (sizes == null)
            {
                // With no size list there is nothing to choose, and mSize stays null.
                return null;
            }
            Camera.Size? optimalSize = null;
            double minDiff = Double.MaxValue;
            int targetHeight = h;

            foreach (Camera.Size? size in sizes)
            {
                double ratio = (double)size.Width / (double)size.Height;
                if (Math.Abs(ratio - targetRatio) > 0.1) continue;
                if (Math.Abs(size.Height - targetHeight) < minDiff)
                {
                    optimalSize = size;
                    minDiff = Math.Abs(size.Height - targetHeight);
                }
            }

            if (optimalSize == null)
            {
                minDiff = Double.MaxValue;
                foreach (Camera.Size? size in sizes)
                {
                    if (Math.Abs(size.Height - targetHeight) < minDiff)
                    {
                        optimalSize = size;
                        minDiff = Math.Abs(size.Height - targetHeight);
                    }
                }
            }
            return optimalSize;
        }

        /// <summary>
        /// Unlike SurfaceChanged, this maps Rotation0 to 0 degrees; Rotation180 changes nothing,
        /// and Preview must already be set.
        /// </summary>
        public void Orient()
        {
            switch (mWindows.DefaultDisplay.Rotation)
            {
                case SurfaceOrientation.Rotation0:
                    Preview.SetDisplayOrientation(0);
                    break;
                case SurfaceOrientation.Rotation90:
                    Preview.SetDisplayOrientation(0);
                    break;
                case SurfaceOrientation.Rotation270:
                    Preview.SetDisplayOrientation(180);
                    break;
            }
        }

        public void OnAutoFocus(bool success, Camera camera)
        {
        }
    }
}
