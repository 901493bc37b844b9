/*
 * Registers the app's Application subclass; the runtime uses the IntPtr and JniHandleOwnership
 * constructor to create it from Java.
 */
using System;
using Android.App;
using Android.Runtime;

namespace DriverApp.Droid
{
    [Application]
    public class StartupApplication : Application
    {
        public StartupApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
        }
    }
}
