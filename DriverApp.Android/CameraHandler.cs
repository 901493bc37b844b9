/*
 * Captures a photo with the Xamarin.Essentials media picker, copies it into the app cache
 * directory, passes the copy to CMAndroid.LoadAndResizeBitmap and attaches the returned bytes to
 * the active checklist. TakePhotoAsync drives these steps in order. LoadPhotoAsync hands the saved
 * file's location back through PhotoPath, which must be set before the resize step reads it. Every
 * exception, including an unsupported device or denied permission, is swallowed, so the caller
 * never learns the outcome.
 */
using Common.Droid;
using DriverApp.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DriverApp.Droid
{
    public class CameraHandler : ICameraAccess
    {
        /// <summary>
        /// async void means callers cannot await completion or observe failures; the photo reaches
        /// the checklist later.
        /// </summary>
        public async void TakePhoto()
        {
            await TakePhotoAsync();
        }
        string? PhotoPath { get; set; }

        async Task TakePhotoAsync()
        {
            PhotoPath = null;
            try
            {
                FileResult photo = await MediaPicker.CapturePhotoAsync();
                await LoadPhotoAsync(photo);
                var photoBits = CMAndroid.LoadAndResizeBitmap(PhotoPath);
                // Only the first non-null target gets the photo, checked in the order general,
                // answer, defect; with none set the photo is dropped.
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
            catch (FeatureNotSupportedException)
            {
                // Feature is not supported on the device

            }
            catch (PermissionException)
            {
                // Permissions not granted

            }
            catch (Exception)
            {
                // Other error has occurred.
            }
        }

        async Task LoadPhotoAsync(FileResult? photo)
        {
            // canceled
            if (photo == null)
            {

                PhotoPath = null;
                return;
            }
            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);
            PhotoPath = newFile;
        }


    }
}
