/*
 * Returns the device's last known position from the passive location provider as Coordinates. It
 * also registers CMAndroid.MainActivity, when that is a location listener, for passive updates. An
 * empty Coordinates comes back when the passive provider is off, no fix is cached, or anything
 * throws.
 */
using DriverApp.Models;
using Java.Sql;
using System;
using Android.Locations;
using System.Threading.Tasks;
using Java.Util;
using Common.Droid;
using Android.Content;
using Android.Widget;
using Android.Runtime;

namespace DriverApp.Droid
{
    [BroadcastReceiver(Enabled = true)]
    public class DeviceLocation : ILocation
    {
        /// <summary>
        /// Holds the last fix read, and keeps it after the call returns.
        /// </summary>
        public Android.Locations.Location lLocation;
        
       public async Task<Coordinates> MyLocation()
        {
            Android.Locations.ILocationListener? lIListen = null;
            try
            {

                lIListen = CMAndroid.MainActivity as Android.Locations.ILocationListener;
                LocationManager locationManager = Android.App.Application.Context.GetSystemService("location") as LocationManager;
                var locationCritera = new Criteria();

                locationCritera.Accuracy = Accuracy.Fine;

                string locationProvider = locationManager.GetBestProvider(locationCritera, true);
                if (locationManager.IsProviderEnabled(LocationManager.PassiveProvider))
                {
                    // Registers again on every call, for updates at most every 10000 ms or 0.5 m;
                    // a null listener makes Android throw, which ends in the empty result.
                    locationManager.RequestLocationUpdates(LocationManager.PassiveProvider, 10000, 0.5f, lIListen);
                    // Reads the cached fix at once without waiting for an update, so it may be
                    // stale or null.
                    lLocation = locationManager.GetLastKnownLocation(LocationManager.PassiveProvider);
                    if (lLocation != null)
                    {
                        return new Coordinates
                        {
                            Latitude = lLocation.Latitude,
                            Longitude = lLocation.Longitude
                        };
                    }
                }

                
                

            }
            catch (Exception err)
            {
            }
            
            return new Coordinates();
            
        }
    }
}
