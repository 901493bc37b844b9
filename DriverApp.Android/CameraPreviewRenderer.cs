/*
 * Renders a CMCameraPreview element natively. On first attach it wraps a CameraPreview control,
 * opens the first back-facing camera into it, sets a picture size, creates a MediaRecorder and
 * subscribes to the element's recording and photo requests. A photo request starts an asynchronous
 * capture with this object as the JPEG callback. OnPictureTaken then rotates, scales and
 * PNG-encodes the bytes through LoadAndResizeBitmap and attaches them to the active checklist.
 * Dispose releases the camera and recorder that the control holds.
 */
using Android.Content;
using Android.Hardware;
using Android.Views;
using Android.Graphics;
using DriverApp.Models;
using Xamarin.Essentials;
using System;
using System.IO;
using Android.Media;
using Android.Graphics.Drawables;
using Environment = Android.OS.Environment;
using Common.Droid;
using System.Collections.Generic;
using Android.Graphics.Drawables.Shapes;
using Camera = Android.Hardware.Camera;

namespace DriverApp.Droid
{
    public class CameraPreviewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<CMCameraPreview, CameraPreview>, Camera.IPictureCallback, Camera.IAutoFocusCallback
    {
        

        
        private CameraPreview? mPreview;
        private Camera mCamera;
        private bool mHasFocused = false;
        
        public CameraPreviewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<CMCameraPreview> e)
        {
            base.OnElementChanged(e);
            
            // Control is null only on the first element change, so the native view is created once
            // and reused.
            if (Control == null)
            {
                
                mPreview = new CameraPreview(Context);
                mPreview.SizeChanged += Control_SizeChanged;
                SetNativeControl(mPreview);
            }
            if (e.NewElement != null)
            {
                
                
                // Camera.Open() opens the first back-facing camera and returns null if the device
                // has none; assigning Preview also loads the preview sizes.
                Control.Preview = Camera.Open();
                SetResolution(Control.Preview);
                

                Control.Recorder = new MediaRecorder();
                
                e.NewElement.RecordingStarted += StartVideoRecord;
                e.NewElement.RecordingStopped += StopVideoRecord;
                e.NewElement.PhotoRequested += PhotoRequested;
                
                
                
            }
        }

        /// <summary>
        /// Takes the first entry of the supported picture sizes; a null camera or an empty list
        /// throws and is only logged.
        /// </summary>
        private void SetResolution (Camera? c)
        {
            try
            {
                Camera.Parameters? f = c.GetParameters();
                IList<Camera.Size>? sizes = f.SupportedPictureSizes;
                
                f.SetPictureSize(sizes[0].Width, sizes[0].Height);
            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
            }
        }
        /// <summary>
        /// Success means only that a capture was started, because TakePicture returns before the
        /// picture exists; Filename is left as the caller passed it.
        /// </summary>
        private void PhotoRequested(ref bool Success, ref string Filename)
        {
            try
            {
                
                
                // Passes null shutter and raw callbacks; the third argument receives the JPEG
                // bytes in OnPictureTaken.
                Control.Preview.TakePicture(null, null, this);
                

                Success = true;
                
            }
            catch (Exception err)
            {

            }
        }

        /// <summary>
        /// Runs when the camera delivers the JPEG. The processed image goes to the first non-null
        /// target in the order general, answer, defect. Null data, a failed decode or no target
        /// means the photo is dropped, and exceptions are swallowed.
        /// </summary>
        public void OnPictureTaken(byte[]? data, Android.Hardware.Camera? camera)
        {
            if (data != null)
            {
                try
                {
                    
                    
                    var photoBits = LoadAndResizeBitmap(data);
                    if (photoBits == null)
                    {
                        return;
                    }
                    
                    if (App.Api.ActiveChecklist.PhotoGeneral != null)
                    {
                        App.Api.ActiveChecklist.PhotoGeneral.AddPhoto(photoBits);
                    }
                    else if (App.Api.ActiveChecklist.PhotoAnswer != null)
                    {
                        App.Api.ActiveChecklist.PhotoAnswer.AddPhoto(photoBits);
                    }
                    else if (App.Api.ActiveChecklist.PhotoDefect != null)
                    {
                        App.Api.ActiveChecklist.PhotoDefect.AddPhoto(photoBits);
                    }
                    
                }
                catch (Exception err)
                {

                }
            }
        }

        public void OnAutoFocus(bool success, Camera? camera)
        {
           
        }
        void PlaybackPaused(ref bool Success, ref string Filename)
        {
            Success = false;
        }
        void PlaybackStopped(ref bool Success, ref string Filename)
        {
            Success = false;
        }
        void PlaybackStarted(ref bool Success, ref string Filename)
        {
            bool Result = false;


            Success = false;
        }

        private void LPlayer_Completion(object? sender, EventArgs e)
        {
            Console.WriteLine("PLAYBACK COMPLETE");
        }

        /// <summary>
        /// Copies the native view's width and height into the element's size requests.
        /// </summary>
        private void Control_SizeChanged(object? sender, EventArgs e)
        {
            if (sender is CameraPreview)
            {
                CameraPreview Cont = (CameraPreview)sender;
                Element.WidthRequest = Cont.Width;
                Element.HeightRequest = Cont.Height;
            }
        }
        protected override void Dispose(bool disposing)
        {
            
            // Release frees the camera hardware before the managed wrapper is disposed; the
            // recorder is released the same way.
            if (disposing)
            {
                if (Control.Preview != null)
                {
                    
                    Control.Preview.Release();
                    Control.Preview.Dispose();
                }
                
                Control.Recorder.Release();
                Control.Recorder.Dispose();
            }
            
            
            base.Dispose(disposing);
        }
        
        private void StartVideoRecord(ref bool Result, ref string Filename)
        {
            Result = false;
            Filename = null;
            
        }

        /// <summary>
        /// Stop, Reset and Release end the recorder, and Lock takes the camera back after the
        /// recorder used it. Result becomes true only if every step succeeds; any throw leaves it
        /// false.
        /// </summary>
        private void StopVideoRecord(ref bool Result, ref string Filename)
        {
            Result = false;
            Filename = null;
            try
            {
                
                Control.Recorder.Stop();
                Control.Recorder.Reset();
                Control.Recorder.Release();
                Control.Preview.Lock();
                

                Result = true;

            }
            catch (Exception err)
            {

            }
        }
        /// <summary>
        /// Decodes the bytes, always rotates them 90 degrees, and scales the result so one side is
        /// 1024 pixels while keeping the rotated aspect ratio. Example with a 4000x3000 image: EXIF
        /// orientation 6 gives Multiplier 0.75, a 3000x4000 rotated bitmap and a 768x1024 result.
        /// Orientation 1 or any other value gives Multiplier 1.333 and a 1024x1365 result. Output
        /// is PNG, or null on any failure.
        /// </summary>
        public static byte[] LoadAndResizeBitmap(byte[] Content)
        {
            byte[]? result = null;
            try
            {
                BitmapFactory.Options? options = new BitmapFactory.Options { InJustDecodeBounds = true };
                Bitmap? mBitmap = BitmapFactory.DecodeByteArray(Content, 0, Content.Length);
                int outHeight = mBitmap.Height;
                int outWidth = mBitmap.Width;
                
                int inSampleSize = 1;

                options.InSampleSize = inSampleSize;
                options.InJustDecodeBounds = false;
                float Multiplier;
                
                Matrix matrix = new Matrix();
                using (MemoryStream stream = new MemoryStream(Content))
                {

                    ExifInterface exif = new ExifInterface(stream);
                    // A missing orientation tag yields null, which falls to the default branch.
                    string orientation = exif.GetAttribute(ExifInterface.TagOrientation);

                    switch (orientation)
                    {
                        case "6":

                            Multiplier = (float)outHeight / (float)outWidth;
                            matrix.PreRotate(90);
                            mBitmap = Bitmap.CreateBitmap(mBitmap, 0, 0, mBitmap.Width, mBitmap.Height, matrix, false);
                            mBitmap = Bitmap.CreateScaledBitmap(mBitmap, (int)(1024 * Multiplier), 1024, false);
                           
                            matrix.Dispose();
                            matrix = null;
                            break;
                        case "1":

                            Multiplier = (float)outWidth / (float)outHeight;
                            matrix.PreRotate(90);
                            mBitmap = Bitmap.CreateBitmap(mBitmap, 0, 0, mBitmap.Width, mBitmap.Height, matrix, false);
                            mBitmap = Bitmap.CreateScaledBitmap(mBitmap, 1024, (int)(1024 * Multiplier), false);
                            matrix.Dispose();
                            matrix = null;
                            break;
                        default:
                            Multiplier = (float)outWidth / (float)outHeight;
                            
                            matrix.PreRotate(90);
                            mBitmap = Bitmap.CreateBitmap(mBitmap, 0, 0, mBitmap.Width, mBitmap.Height, matrix, false);
                            mBitmap = Bitmap.CreateScaledBitmap(mBitmap, 1024, (int)(1024 * Multiplier), false);
                            matrix.Dispose();
                            matrix = null;
                            break;
                    }
                    
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // PNG is lossless, so the quality argument is ignored.
                        mBitmap.Compress(Bitmap.CompressFormat.Png, 0, ms);
                        result = ms.ToArray();
                       
                    }
                }
            }
            catch (Exception err)
            {
            }

            return result;
        }


        /// <summary>
        /// Creates an empty, uniquely named .jpg in a Driver folder under the app-specific external
        /// Pictures directory; CreateTempFile inserts a random part between the prefix and the
        /// suffix. The path is stored in App.PhotoFilename, and any failure returns null.
        /// </summary>
        public Java.IO.File? CreateImageFile()
        {
            Java.IO.File? ret = null;
            try
            {
                string imageFileName = "CurrentPhoto";
                Java.IO.File? appDir = new Java.IO.File(CMAndroid.MainActivity.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures), "Driver");
                if (!appDir.Exists())
                {
                    // Mkdirs also creates any missing parent directories.
                    appDir.Mkdirs();
                }
                ret = Java.IO.File.CreateTempFile(
                imageFileName,  /* prefix */
            ".jpg",         /* suffix */
                appDir      /* directory */
            );
                if (ret.Exists())
                {
                    App.PhotoFilename = ret.AbsolutePath;
                }

            }
            catch (Exception ex)
            {
                //do-nothing
            }
            return ret;
        }
    }
}
