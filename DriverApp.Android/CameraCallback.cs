/*
 * Implements the legacy Android camera callback that receives captured picture bytes.
 */
using Android.Hardware;
using System;

namespace DriverApp.Droid
{
    public class CameraCallback : Java.Lang.Object, Camera.IPictureCallback
    {
        public void OnPictureTaken(byte[] data, Camera camera)
        {
            
        }
    }
}
