/*
 * Stamps each Application Insights telemetry item with the signed-in user, tenant and device
 * state. User fields are set only when AuthenticationService has a current user. When the item
 * supports properties, the property bag receives the tenant id (null with no user), device type,
 * orientation, network access and connection profiles.
 */
using DriverApp.Services;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverApp.Setup
{
    public class UserTelemetryInitializer : ITelemetryInitializer
    {
        public void Initialize(ITelemetry telemetry)
        {
            var user = AuthenticationService.CurrentUser;
            string tenantId = null;
            if (user != null)
            {
                tenantId = user.Principal.FindFirst("tenantId").Value;    
                telemetry.Context.User.Id = user.UserId.ToString();
                telemetry.Context.User.AccountId = tenantId;
                telemetry.Context.User.AuthenticatedUserId = user.Name;
            }
            if (telemetry is ISupportProperties propTelemetry)
            {
                propTelemetry.Properties["TenantId"] = tenantId;
                propTelemetry.Properties[nameof(DeviceInfo.DeviceType)] = DeviceInfo.DeviceType.ToString("G");
                propTelemetry.Properties["DeviceOrientation"] = Device.Info.CurrentOrientation.ToString("G");
                propTelemetry.Properties[nameof(Connectivity.NetworkAccess)] = Connectivity.NetworkAccess.ToString("G");
                // Joins the active connection profile names, for example "WiFi, Cellular", or
                // gives an empty string when there are none.
                propTelemetry.Properties[nameof(Connectivity.ConnectionProfiles)] = String.Join(", ", Connectivity.ConnectionProfiles);
            }
        }
    }
}
