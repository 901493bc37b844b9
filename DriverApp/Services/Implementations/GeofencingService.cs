/*
 * Watches for driver activities reported as en route and turns each one into a circular geofence
 * around its destination, kept in a cache keyed by activity id. Entries leave the cache when the
 * driver arrives, when a refreshed schedule no longer has the activity, or when the user logs out.
 * The number of entries decides whether GPS listening runs: listening starts when the cache gains
 * its first entry and stops when it empties. Each position update is checked against every
 * geofence, and a hit is reported to the driver service as an arrival.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Models.Geofence;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Events;
using DriverApp.Services.Interfaces;
using DynamicData;
using Microsoft.Extensions.Logging;
using Plugin.Geolocator.Abstractions;
using Xamarin.Essentials;
using DriverApp.Domain;
using Location = Xamarin.Essentials.Location;

namespace DriverApp.Services.Implementations
{
    public class GeofencingService : AppServiceBase, IGeofencingService, IDisposable
    {
        /// <summary>
        /// A position counts as inside a geofence only when it is strictly closer than this many
        /// meters to the destination.
        /// </summary>
        private const float RADIUS_METER = 48; 
        
        private readonly IGeolocator _crossGeolocatorService;
        private readonly IBackgroundLocationPermissionService _backgroundLocationPermissionService;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly IDriverService _driverService; 
        /// <summary>
        /// Keyed by ActivityId, so a second en-route report for the same activity replaces the
        /// earlier geofence instead of adding another.
        /// </summary>
        private readonly SourceCache<Geofence, Guid> _geofences = new SourceCache<Geofence, Guid>(x => x.ActivityId);
        /// <summary>
        /// Holds the current PositionChanged subscription; assigning a new value disposes the
        /// previous one, so at most one position pipeline is active.
        /// </summary>
        private readonly SerialDisposable _positionChangedSubscription = new SerialDisposable();
        private readonly ILogger<GeofencingService> _logger;
        
        public IObservableCache<Geofence, Guid> Geofences => _geofences.AsObservableCache();

        public GeofencingService(
            IDriverService driverService,
            IGeolocator crossGeolocatorService,
            IBackgroundLocationPermissionService backgroundLocationPermissionService,
            ILogger<GeofencingService> logger,
            IDriverAppTelemetryClient telemetryClient,
            IAuthenticationService authenticationService)
            : base(telemetryClient)
        {
            _driverService = driverService;
            _crossGeolocatorService = crossGeolocatorService;
            _backgroundLocationPermissionService = backgroundLocationPermissionService;
            _logger = logger;

            // Subscriptions made here live until Dispose, which disposes every item added to
            // _disposables.
            _driverService.Events.ReportedEnroute
                .Subscribe(e => _geofences.AddOrUpdate(ToGeofence(e)))
                .DisposeWith(_disposables);

            _driverService.Events.ScheduleRefreshed
                .Subscribe(RemoveOutdatedGeofences)
                .DisposeWith(_disposables);

            authenticationService.Events.LoggingOut
                .Subscribe(ClearGeofences)
                .DisposeWith(_disposables);

            // Only changes between "empty" and "not empty" reach ToggleListening, so going from 2
            // to 3 geofences does nothing. Concat waits for each start or stop to finish before
            // running the next, so the two never overlap.
            _geofences.CountChanged
                .Select(count => count > 0)
                .DistinctUntilChanged()
                .Select(ToggleListening)
                .Concat()
                .Subscribe()
                .DisposeWith(_disposables);

            // Adding the serial disposable here makes Dispose also end any position subscription
            // that is still active.
            _positionChangedSubscription.DisposeWith(_disposables);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }
        
        /// <summary>
        /// Removes every geofence whose activity id is missing from the refreshed orders. An empty
        /// order list removes all of them, which drops the count to zero and stops listening.
        /// </summary>
        private void RemoveOutdatedGeofences(IEnumerable<TowingOrder> newTowingOrders)
        {
            var updatedIDriverActivities = newTowingOrders
                .SelectMany(x => x.Activities)
                .Select(x => x.ActivityId)
                .Distinct();
            
            // Except is lazy, but RemoveKeys enumerates it at once against the keys as they are at
            // that moment.
            var hasBeenRemoved = _geofences.Keys.Except(updatedIDriverActivities);

            _geofences.RemoveKeys(hasBeenRemoved);
        }

        /// <summary>
        /// Builds the geofence from the destination coordinates and the event ids; the notification
        /// text is filled in afterwards.
        /// </summary>
        private static Geofence ToGeofence(ReportedEnrouteEvent e)
        {
            var g = new Geofence {
                Longitude = e.Destination.Longitude,
                Latitude = e.Destination.Latitude,
                ActivityId = e.ActivityId,
                OrderId = e.OrderId,
                IsIm = e.ActivityType == Domain.JobActivityType.Im,
                JobActivityType = e.ActivityType.ToString()
            };
                
            SetNotificationText(g, e);
            return g;
        }

        /// <summary>
        /// For IM or TaxiOrder activities with a blank plate, the text is the destination
        /// description alone. Otherwise it is the plate, formatted when not null, followed by make
        /// and model. For example, plate "AB123", make "Volvo" and model "FH" give the formatted
        /// plate + " · Volvo FH". A null plate on another activity type gives " · Volvo FH",
        /// because concatenating null adds nothing.
        /// </summary>
        private static void SetNotificationText(Geofence geofence, ReportedEnrouteEvent e)
        {
            geofence.NotificationText = e.LicensePlate;

            // This test reads IsIm from the event, not the IsIm value already set on the geofence.
            if (e.IsIm || e.ActivityType == JobActivityType.TaxiOrder)
            {
                if (string.IsNullOrWhiteSpace(geofence.NotificationText))
                {
                    geofence.NotificationText = e.Destination.GetDescription();
                    return;
                }
            }

            if (e.LicensePlate != null)
            {
                geofence.NotificationText = Helpers.LicensePlateFormatter.TryFormat(geofence.NotificationText, e.LicensePlateIsForeign);
            }
            
            geofence.NotificationText += " · " + e.VehicleMake + " " + e.VehicleModel;
        }

        private Task StopListening()
        {
            // When the geolocator is not listening, this returns early and leaves the position
            // subscription as it is.
            return ProcessRequest(async () =>
                {
                    if (!_crossGeolocatorService.IsListening)
                    {
                        return Task.CompletedTask;
                    }

                    try
                    {
                        await _crossGeolocatorService.StopListeningAsync();
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Failed to stop listener");
                    }

                    // Runs even if stopping threw. Replacing the subscription with an empty
                    // disposable detaches the PositionChanged handler.
                    _positionChangedSubscription.Disposable = Disposable.Empty;
                    return Task.CompletedTask;
                }
            );
        }

        private Task StartListening()
        {
            return ProcessRequest(async () =>
                {
                    if (_crossGeolocatorService.IsListening)
                    {
                        return Task.CompletedTask;
                    }
                    
                    // Without background permission, nothing is subscribed or started, so
                    // geofences stay in the cache but are never checked.
                    var userAllowsBackgroundLocationPermission = await _backgroundLocationPermissionService.UserAllowsBackgroundLocationPermission();
                    if(!userAllowsBackgroundLocationPermission)
                    {
                        _logger.LogWarning("Could not StartListening in GeofencingService: User denied location permission");
                        return Task.CompletedTask;
                    }

                    _crossGeolocatorService.DesiredAccuracy = 1;
                    
                    // The handler is attached before listening begins, so the first position
                    // update is not missed. Updates are handled on the task pool, and Concat runs
                    // one CheckGeofences at a time in arrival order.
                    _positionChangedSubscription.Disposable = Observable
                        .FromEventPattern<PositionEventArgs>( h => _crossGeolocatorService.PositionChanged += h, h => _crossGeolocatorService.PositionChanged -= h)
                        .ObserveOn(ReactiveUI.RxApp.TaskpoolScheduler)
                        .Select(e => Observable.FromAsync(_ => CheckGeofences(e.EventArgs)))
                        .Concat()
                        .Subscribe();
                    
                    try
                    {
                        // The listener runs with at least 5 seconds and 1 meter between updates,
                        // no heading, and background updates allowed.
                        await _crossGeolocatorService.StartListeningAsync(TimeSpan.FromSeconds(5), 1, false,
                            new ListenerSettings
                            {
                                ActivityType = ActivityType.Other,
                                AllowBackgroundUpdates = true,
                                DeferLocationUpdates = false,
                                DeferralDistanceMeters = 1,
                                DeferralTime = TimeSpan.FromSeconds(10),
                                ListenForSignificantChanges = false,
                                PauseLocationUpdatesAutomatically = false
                            });
                    }
                    catch (InvalidOperationException i) when (i.Message.Contains("This Geolocator is already listening"))
                    {
                        _logger.LogInformation("Geolocator is already listening");
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Failed to start Geolocator listener");
                    }

                    return Task.CompletedTask;
                }
            );
        }
        
        /// <summary>
        /// Every geofence inside the radius is reported at the same time. A geofence is removed
        /// only after its report succeeds, so a failed report keeps it and the next position update
        /// tries again.
        /// </summary>
        private async Task CheckGeofences(PositionEventArgs e)
        {
            var hits = _geofences.Items
                .Where(geofence => MetersToGo(geofence, e.Position) < RADIUS_METER)
                .ToList();

            await Task.WhenAll(hits.Select(async geofence =>
            {
                try
                {
                    await _driverService.ReportArrived(geofence.OrderId, geofence.ActivityId, e.Position, false, true);
                    _geofences.RemoveKey(geofence.ActivityId);
                }
                catch(Exception ex)
                {
                    _logger.LogError(ex, "Failed to report arrived Geofence for orderId {0} and activityId {1}", geofence.OrderId, geofence.ActivityId);
                    ErrorTracker.TrackError(ex, new Dictionary<string, string>
                    {
                        { "message", "Failed to report arrived geofence" },
                        { "activityId", geofence.ActivityId.ToString() },
                        { "orderId", geofence.OrderId.ToString() },
                    });
                }
            }));
        }

        /// <summary>
        /// Distance comes from Xamarin.Essentials in kilometers and is turned into meters: 0.03 km
        /// gives 30 m, which is inside the 48 m radius.
        /// </summary>
        private static double MetersToGo(Geofence geofence, Position position)
        {
            var locationA = new Location() { Longitude = position.Longitude, Latitude = position.Latitude};
            var locationB = new Location() { Longitude = geofence.Longitude, Latitude = geofence.Latitude};
            var distance = Location.CalculateDistance(locationA, locationB, DistanceUnits.Kilometers);
            var meters = distance * 1000;
            return meters;
        }

        /// <summary>
        /// Clearing the cache sets the count to zero, which stops listening through the
        /// CountChanged pipeline.
        /// </summary>
        private void ClearGeofences(Unit c)
        {
            _geofences.Clear();
        }

        /// <summary>
        /// The start or stop is wrapped in a deferred observable, so it runs only when Concat
        /// subscribes to it, one after another.
        /// </summary>
        private IObservable<Unit> ToggleListening(bool enable)
        {
            return Observable.FromAsync(async _ =>
            {
                if (enable)
                {
                    await StartListening();
                }
                else
                {
                    await StopListening();
                }
            });
        }
    }
}
