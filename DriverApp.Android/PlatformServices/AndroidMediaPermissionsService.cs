/*
 * Tells Xamarin.Essentials which Android permissions media access needs on the running OS version;
 * BasePlatformPermission uses RequiredPermissions when it checks or requests. From API 33
 * (Tiramisu) on, image access goes through READ_MEDIA_IMAGES alone, while older versions need both
 * the read and the write external storage permissions.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Provider;
using AndroidX.Core.View;
using DriverApp.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;

namespace DriverApp.Droid.PlatformServices
{
    public class AndroidMediaPermissionsService : BasePlatformPermission, IMediaPermissionsService
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                // The true flag in each tuple marks the permission as one requested at runtime
                // rather than granted at install.
                if (IsAndroidApiLevel33OrHigher())
                {
                    List<(string androidPermission, bool isRuntime)> result =
                        new List<(string androidPermission, bool isRuntime)>
                        {
                            (Android.Manifest.Permission.ReadMediaImages, true)
                        };

                    return result.ToArray();
                }
                else
                {
                    List<(string androidPermission, bool isRuntime)> result =
                        new List<(string androidPermission, bool isRuntime)>
                        {
                            (Android.Manifest.Permission.ReadExternalStorage, true),
                            (Android.Manifest.Permission.WriteExternalStorage, true)
                        };

                    return result.ToArray();
                }
            }
        }

        #region Private functions
        private static bool IsAndroidApiLevel33OrHigher()
        {
            // Compares the numeric SDK levels, so any release newer than Tiramisu also takes the
            // media-images branch.
            return (int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Tiramisu;
        }
#endregion
    }
}
