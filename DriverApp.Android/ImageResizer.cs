/*
 * Scales images so that neither side exceeds a given pixel size while keeping the aspect ratio,
 * using Android bitmaps. The byte-array overload returns the input untouched when it already fits.
 * The path overload first rotates by the EXIF orientation tag and then always produces a PNG.
 * GetSize decodes an image only to report its pixel dimensions. Failures are swallowed: the resize
 * methods return null and GetSize returns Size.Zero.
 */
using Android.Graphics;
using Android.Media;
using Android.Graphics.Drawables;
using DriverApp.Models;
using Environment=Android.OS.Environment;
using Java.IO;
using System;
using Bitmap = Android.Graphics.Bitmap;
using Drawable = Android.Graphics.Drawables.Drawable;
using System.IO;

namespace DriverApp.Droid
{

    
    public class ImageResizer : IImageResizer
    {
        public byte[]? Resize(byte[] SourceImage, int Size)
        {
            try
            {
                Bitmap? bit = BitmapFactory.DecodeByteArray(SourceImage, 0, SourceImage.Length);
                // The long side becomes Size and the short side scales with it: 4000x3000 at Size
                // 1024 gives mAdj 0.75 and a 1024x768 result; square images become Size by Size.
                if (bit.Width > Size || bit.Height > Size)
                {
                    Bitmap newBit;
                    float mAdj;
                    if (bit.Width > bit.Height)
                    {

                        mAdj = (float)bit.Height / (float)bit.Width;
                        
                        newBit = Bitmap.CreateScaledBitmap(bit, Size, (int)(Size * mAdj), false);

                    }
                    else if (bit.Height > bit.Width)
                    {
                        
                        mAdj = (float)bit.Width / (float)bit.Height;
                        newBit = Bitmap.CreateScaledBitmap(bit, (int)(Size * mAdj), Size, false);

                    }
                    else
                    {
                        
                        
                        newBit = Bitmap.CreateScaledBitmap(bit, Size, Size, false);

                    }

                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        newBit.Compress(Bitmap.CompressFormat.Png, 100, stream);
                        return stream.ToArray();
                    }
                }
                else
                { 
                    // Returns the same array, so an image that fits keeps its original encoding
                    // rather than becoming PNG.
                    return SourceImage;
                }
            }
            catch(Exception err)
            {

            }
            // Reached only when decoding or encoding threw.
            return null;
            
        }
        public byte[]? Resize(string SourceImage, int Size)
        {
            try
            {
                Bitmap? bit = BitmapFactory.DecodeFile(SourceImage);
                Bitmap? newBit;
                float mAdj;

                Matrix matrix = new Matrix();
                ExifInterface exif = new ExifInterface(SourceImage);
                string orientation = exif.GetAttribute(ExifInterface.TagOrientation);
                // Tags 6, 3 and 8 rotate by 90, 180 and 270 degrees; any other value, including a
                // missing tag (null), keeps the pixels as decoded.
                if (orientation == "6" || orientation == "3" || orientation == "8")
                {
                    
                    matrix.PreRotate(orientation == "6" ? 90 : orientation == "3" ? 180 : 270);
                    newBit = Bitmap.CreateBitmap(bit, 0, 0, bit.Width, bit.Height, matrix, false);
                    matrix.Dispose();
                    matrix = null;
                }
                else
                {
                    newBit = bit;
                    matrix.Dispose();
                    matrix = null;
                }

                byte[] BitSource;

                using (MemoryStream stream = new MemoryStream())
                {


                    newBit.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    BitSource = stream.ToArray();
                }
                // Decoding the PNG again means the size checks use the rotated dimensions: a
                // 4000x3000 photo tagged 6 becomes 3000x4000 and scales to 768x1024 at Size 1024.
                bit = BitmapFactory.DecodeByteArray(BitSource, 0, BitSource.Length);
                if (bit.Width > Size || bit.Height > Size)
                {

                    if (bit.Width > bit.Height)
                    {

                        mAdj = (float)bit.Height / (float)bit.Width;
                        
                        newBit = Bitmap.CreateScaledBitmap(bit, Size, (int)(Size * mAdj), false);

                    }
                    else if(bit.Height > bit.Width)
                    {
                        
                        mAdj = (float)bit.Width / (float)bit.Height;
                        newBit = Bitmap.CreateScaledBitmap(bit, (int)(Size * mAdj), Size, false);

                    }
                    else
                    {
                        
                        
                        newBit = Bitmap.CreateScaledBitmap(bit, Size, Size, false);

                    }
                }
                else
                {
                    // A same-size copy, so even an image that already fits is re-encoded as PNG.
                    newBit = Bitmap.CreateScaledBitmap(bit, bit.Width, bit.Height, false);
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    newBit.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    return stream.ToArray();
                }
                
            }
            catch (Exception err)
            {

            }
            return null;
        }
        /// <summary>
        /// Decodes the whole image just to read its width and height.
        /// </summary>
        public Xamarin.Forms.Size GetSize(byte[] Source)
        {
            Xamarin.Forms.Size mSize = Xamarin.Forms.Size.Zero;
            try
            {
                Bitmap? bit = BitmapFactory.DecodeByteArray(Source, 0, Source.Length);
                mSize = new Xamarin.Forms.Size(bit.Width, bit.Height);
            }
            catch(Exception err)
            {

            }
            return mSize;
        }
    }
}
