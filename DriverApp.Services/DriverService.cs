/*
 * Gives the driver app its view of the driver's schedule, activities, depots, customers and
 * autograph, and sends the driver's activity updates to the API. Reads go through
 * GetOrFetchFromApi, which prefixes keys with the current user id, falls back to the Akavache
 * cache when offline, and otherwise serves a cached value or fetches and stores it with an expiry.
 * Writes go through TryUpdateActivity, which checks connectivity and runs a post built by
 * CreateMessageModel. On success it drops the cached activity detail and, unless told not to,
 * refetches it, which raises a refresh event. Results and failures are announced through one
 * static events object.
 */
using Akavache;
using DriverApp.Domain;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Commands;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Events;
using DynamicData.Kernel;
using Microsoft.Extensions.Logging;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Address = DriverApp.Domain.Address;
using Coordinate = DriverApp.Domain.Coordinate;
using PersonDetails = DriverApp.Domain.PersonDetails;
using Signature = DriverApp.Domain.Signature;
using LocationSearchResult = DriverApp.Domain.LocationSearchResult;
using LocationSearchResultDetails = DriverApp.Domain.LocationSearchResultDetails;
using LocationSource = DriverApp.Domain.LocationSource;
using ChecklistItem = DriverApp.Domain.ChecklistItem;

namespace DriverApp.Services {
    public class DriverService : AppServiceBase, IDriverService {
        private readonly IAuthenticationService _authenticationService;

        private readonly IBlobCache _cache;

        private readonly IConnectivityService _connectivity;

        private readonly IDriverClient _driverClient;

        private readonly ILogger _log;

        /// <summary>
        /// Static, so every DriverService instance raises on the same object, and subscribers see
        /// events from all of them.
        /// </summary>
        private static readonly DriverServiceEvents _events = new DriverServiceEvents();

        /// <summary>
        /// Cache lifetimes are turned into an absolute expiry when a fetched value is stored; they
        /// do not limit values that are already cached.
        /// </summary>
        private static TimeSpan ActivityDetailCacheTtl { get; } = TimeSpan.FromHours(1);

        private static TimeSpan PlanningCacheTtl { get; } = TimeSpan.FromHours(1);

        public IDriverServiceEvents Events { get { return _events; } }

        /// <summary>
        /// Only driverClient is null-checked. Without an injected cache the shared LocalMachine
        /// blob cache is used, so several instances share the same stored entries.
        /// </summary>
        public DriverService(IDriverClient driverClient, ILogger<DriverService> logger, IDriverAppTelemetryClient telemetryClient, IAuthenticationService authenticationService, IConnectivityService connectivity, IBlobCache cache = null)
            : base(telemetryClient) {
            _authenticationService = authenticationService;
            _cache = cache ?? BlobCache.LocalMachine;
            _driverClient = driverClient ?? throw new ArgumentNullException(nameof(driverClient));
            _log = logger;
            _connectivity = connectivity;
        }

        /// <summary>
        /// The user prefix is added here and again inside GetOrFetchFromApi, so the stored key has
        /// the form {id}_{id}_driver/schedule. Any code that invalidates the schedule must build it
        /// the same way.
        /// </summary>
        public Task<PlanningList> GetSchedule(bool refresh = false) {
            return ProcessRequest(async delegate {
                var cacheKey = await GetPrefixedCacheKey(GetDriverScheduleCacheKey()).ConfigureAwait(false);

                var schedule = await GetOrFetchFromApi(cacheKey, client => {
                    return client.GetSchedule();
                }, refresh, PlanningCacheTtl).ConfigureAwait(false);

                // A null schedule, such as one missing from the cache while offline, gives a null
                // result. The refresh event is still raised, with an empty order sequence.
                var result = schedule?.ToPlanningList();

                var orders = result?.TowingOrders ?? Enumerable.Empty<TowingOrder>();

                _events.OnScheduleRefreshed(orders);

                return result;
            });
        }

        /// <summary>
        /// The refreshed event carries the raw API object, which can be null, while the caller gets
        /// the domain conversion. An ApiException that comes out of ProcessRequest is turned into a
        /// failure event and a null result, so callers never see it.
        /// </summary>
        public async Task<ActivityDetails> GetActivityDetails(Guid activityId, bool refresh = false) {
            try {
                var result = await ProcessRequest(async delegate {
                    var activity = await GetOrFetchFromApi(CacheKey.ActivityDetail(activityId), client => client.GetActivity(activityId), refresh, ActivityDetailCacheTtl).ConfigureAwait(false);

                    var evt = new ActivityDetailsRefreshedEvent {
                        ActivityId = activityId,
                        Activity = activity,
                    };

                    _events.OnActivityDetailsRefreshed(evt);

                    return activity?.AsActivityDetails();
                }).ConfigureAwait(false);

                return result;
            }
            catch (ApiException e) {
                var @event = new ActivityDetailsRefreshFailedEvent {
                    ActivityId = activityId,
                    Exception = e
                };

                _events.OnActivityDetailsRefreshFailed(@event);

                return null;
            }
        }

        /// <summary>
        /// Returns a plain Task and discards the details; callers use it for the events it raises.
        /// TryUpdateActivity calls it with refresh true after a successful post.
        /// </summary>
        public Task RefreshActivityDetails(Guid activityId, bool refresh = false) {
            return ProcessRequest(delegate {
                return GetActivityDetails(activityId, refresh);
            });
        }

        /// <summary>
        /// The refresh flag has no effect here. Depots are stored under a key without the user
        /// prefix and expire 24 hours after they are fetched.
        /// </summary>
        public Task<DepotList> GetDepots(bool refresh = false) {
            return ProcessRequest(delegate {
                return _cache.GetOrFetchObjectSafe(CacheKey.DepotList(), () => _driverClient.GetDepots(), DateTimeOffset.Now.AddHours(24));
            });
        }

        /// <summary>
        /// The route details such as destination and plate are not sent to the API. They only go
        /// into the ReportedEnroute event, which is raised only when the update returns true.
        /// </summary>
        public async Task<bool> ReportEnroute(Guid orderId, Guid activityId, Position geolocation, bool isIm, VehicleLocation destination, string licensePlate, string vehicleMake, string vehicleModel, bool licensePlateIsForeign, JobActivityType activityType) {
            var result = await TryUpdateActivity(activityId, async client => await client.PostDriverEnRoute(activityId, await CreateMessageModel<MessageModelDriverEnRoute, DriverEnRoute>(orderId, geolocation, new DriverEnRoute {
                ActivityId = activityId,
            }).ConfigureAwait(false)).ConfigureAwait(false), nameof(ReportEnroute)).ConfigureAwait(false);

            if (result) {
                _events.OnReportedEnroute(new ReportedEnrouteEvent {
                    ActivityId = activityId,
                    OrderId = orderId,
                    IsIm = isIm,
                    Destination = destination,
                    LicensePlate = licensePlate,
                    VehicleMake = vehicleMake,
                    VehicleModel = vehicleModel,
                    LicensePlateIsForeign = licensePlateIsForeign,
                    ActivityType = activityType
                });
            }

            return result;
        }

        /// <summary>
        /// Only isTriggeredByGeofence goes into the payload. isIm is passed only to the event
        /// raised after a successful update.
        /// </summary>
        public async Task<bool> ReportArrived(Guid orderId, Guid activityId, Position geolocation, bool isIm, bool isTriggeredByGeofence) {
            var result = await TryUpdateActivity(activityId, async client => await client.PostDriverArrived(activityId, await CreateMessageModel<MessageModelDriverArrived, DriverArrived>(orderId, geolocation, new DriverArrived {
                ActivityId = activityId,
                IsTriggeredByGeofence = isTriggeredByGeofence,
            }).ConfigureAwait(false)).ConfigureAwait(false), nameof(ReportArrived)).ConfigureAwait(false);

            if (result) {
                _events.OnReportedArrived(new ReportedArrivedEvent {
                    ActivityId = activityId,
                    OrderId = orderId,
                    IsIm = isIm,
                });
            }

            return result;
        }

        public Task<bool> ReportStarted(Guid orderId, Guid activityId, ActivityStatus state, Position geolocation) {
            return TryUpdateActivity(activityId, async client => await client.PostDriverStartedActivity(activityId, await CreateMessageModel<MessageModelActivityStarted, ActivityStarted>(orderId, geolocation, new ActivityStarted {
                ActivityId = activityId,
            }).ConfigureAwait(false)).ConfigureAwait(false), nameof(ReportStarted));
        }

        /// <summary>
        /// Passes false for refreshActivityDetails, so the cached detail is dropped but not
        /// refetched, and no refresh event follows.
        /// </summary>
        public Task<bool> QuickFinishUnload(Guid orderId, Guid activityId, IReadOnlyCollection<Answer> answers, Position geolocation) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient client) {
                var message = await CreateMessageModel<MessageModelActivityDone, ActivityDone>(orderId, geolocation, new ActivityDone {
                    ActivityId = activityId,
                    Answers = answers
                }).ConfigureAwait(false);

                await client.PostDriverActivityQuickUnloadActivityDone(activityId, message).ConfigureAwait(false);
            }, nameof(QuickFinishUnload), false);
        }

        /// <summary>
        /// Like QuickFinishUnload, but posts to the regular activity-done endpoint. It also skips
        /// the detail refetch.
        /// </summary>
        public Task<bool> FinishActivity(Guid orderId, Guid activityId, IReadOnlyCollection<Answer> answers, Position geolocation) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient client) {
                var message = await CreateMessageModel<MessageModelActivityDone, ActivityDone>(orderId, geolocation, new ActivityDone {
                    ActivityId = activityId,
                    Answers = answers
                }).ConfigureAwait(false);

                await client.PostDriverActivityDone(activityId, message).ConfigureAwait(false);
            }, nameof(FinishActivity), false);
        }

        /// <summary>
        /// The returned value is what AddAttachment reports, not TryUpdateActivity's own bool. When
        /// offline, or on an ApiException, it stays false.
        /// </summary>
        public async Task<bool> UploadImage(Guid orderId, Guid activityId, Guid documentId, Stream image, Position geolocation, CancellationToken ct = default(CancellationToken)) {
            var result = false;

            await TryUpdateActivity(activityId, async delegate {
                // Each upload gets a random file name and is always labelled as a JPEG with an
                // unknown document type.
                var fileName = Guid.NewGuid().ToString();

                var model = new AttachmentModel {
                    CreatedAt = DateTime.Now,
                    FileName = fileName,
                    Type = DocumentType.Unknown,
                    ContentType = "image/jpeg",
                    OrderId = orderId,
                    DocumentId = documentId,
                };

                result = await _driverClient.AddAttachment(activityId, model, image, ct).ConfigureAwait(false);
            }, nameof(UploadImage)).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Returns the new comment id from the API response. When offline or when the API fails, it
        /// returns Guid.Empty.
        /// </summary>
        public async Task<Guid> TakeNote(Guid orderId, Guid activityId, string note, Position geolocation) {
            var result = Guid.Empty;

            await TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                var user = await _authenticationService.GetCurrentUser().ConfigureAwait(false);

                var commentModel = await CreateMessageModel<MessageModelComment, CommentModel>(orderId, geolocation, new CommentModel {
                    UserId = user.UserId,
                    Text = note
                }).ConfigureAwait(false);

                var response = await api.PostComment(activityId, commentModel).ConfigureAwait(false);

                result = response.CommentId;
            }, nameof(TakeNote)).ConfigureAwait(false);

            return result;
        }

        public Task<bool> UpdateDestination(Guid orderId, Guid activityId, Address destination, string destinationName, string placeId, Coordinate destinationCoords, Position geolocation, string emailAddress) {
            // The command is built before the connectivity check, so the address and coordinate
            // conversions run even when the update is then skipped.
            var command = new PostFinalDestination {
                Address = Api.Dto.Address.FromAddress(destination),
                Name = destinationName,
                PlaceId = placeId,
                Coordinates = Api.Dto.Coordinate.FromCoordinate(destinationCoords),
                Email = emailAddress,
            };

            return TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                var message = await CreateMessageModel<MessageModelPostFinalDestination, PostFinalDestination>(orderId, geolocation, command).ConfigureAwait(false);

                await api.SetFinalDestination(activityId, message).ConfigureAwait(false);
            }, nameof(UpdateDestination));
        }

        public Task<bool> UpdateInsuranceInformation(Guid orderId, Guid activityId, PersonDetails driver, PersonDetails insuranceHolder, bool driverIsInsuranceHolder, Position geolocation) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                // When driverIsInsuranceHolder is true, the holder's details are sent as the
                // driver details and the driver argument is ignored. The insurance details always
                // come from insuranceHolder.
                var message = await CreateMessageModel<MessageModelDriverInsurance, DriverInsuranceModel>(orderId, geolocation, new DriverInsuranceModel {
                    DriverDetails = driverIsInsuranceHolder ? Api.Dto.PersonDetails.FromPersonDetails(insuranceHolder) : Api.Dto.PersonDetails.FromPersonDetails(driver),
                    InsuranceDetails = Api.Dto.InsuranceDetails.FromPersonDetails(insuranceHolder),
                }).ConfigureAwait(false);

                await api.PostInsurance(activityId, message).ConfigureAwait(false);
            }, nameof(UpdateInsuranceInformation));
        }

        public Task<bool> SaveChecklist(Guid orderId, Guid activityId, IEnumerable<ChecklistItem> checklist, Position geolocation) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                var message = await CreateMessageModel<MessageModelChecklist, Api.Dto.Checklist>(orderId, geolocation, Api.Dto.Checklist.FromEnumerable(checklist)).ConfigureAwait(false);

                await api.PostChecklist(activityId, message).ConfigureAwait(false);
            }, nameof(SaveChecklist));
        }

        public Task<bool> SaveVehicleInformation(Guid orderId, Guid activityId, VehicleDetails details, Position geolocation) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                var message = await CreateMessageModel<MessageModelVehicleDetails, VehicleDetails>(orderId, geolocation, details).ConfigureAwait(false);

                await api.PostVehicleDetails(activityId, message).ConfigureAwait(false);
            }, nameof(SaveVehicleInformation));
        }

        public Task<bool> SendOrderIsEmptyRide(Guid orderId, Guid activityId, string comment, Position geolocation) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                var message = await CreateMessageModel<MessageModelText, string>(orderId, geolocation, comment).ConfigureAwait(false);

                await api.PostOrderIsEmptyRide(orderId, activityId, message).ConfigureAwait(false);
            }, nameof(SendOrderIsEmptyRide));
        }

        /// <summary>
        /// The IM order id takes the order id's place both in the message envelope and in the route
        /// call.
        /// </summary>
        public Task<bool> SendImOrderIsEmptyRide(Guid imOrderId, Guid activityId, string comment, Position geolocation) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                var message = await CreateMessageModel<MessageModelText, string>(imOrderId, geolocation, comment).ConfigureAwait(false);

                await api.PostImOrderIsEmptyRide(imOrderId, activityId, message).ConfigureAwait(false);
            }, nameof(SendImOrderIsEmptyRide));
        }

        public Task<bool> SaveSignature(Guid orderId, Guid activityId, Signature signature, Position geolocation) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                var message = await CreateMessageModel<MessageModelSignature, Api.Dto.Signature>(orderId, geolocation, Api.Dto.Signature.FromSignature(signature)).ConfigureAwait(false);

                await api.PutSignature(activityId, message).ConfigureAwait(false);
            }, nameof(SaveSignature));
        }

        /// <summary>
        /// Unlike the other updates, the damage is posted without a message envelope, so no
        /// session, driver id or location goes with it.
        /// </summary>
        public Task<bool> SaveDamage(Guid activityId, Damage damage) {
            return TryUpdateActivity(activityId, async delegate (IDriverClient api) {
                await api.PostDamage(activityId, SetDamage.FromDamage(damage)).ConfigureAwait(false);
            }, nameof(SaveDamage));
        }

        /// <summary>
        /// Returns false when offline without contacting the API. Convert.ToBase64String throws
        /// ArgumentNullException for a null array, and only ApiException is caught here.
        /// </summary>
        public Task<bool> SaveAutograph(byte[] autograph) {
            return ProcessRequest(async delegate {
                if (!_connectivity.IsConnected) {
                    _log.LogWarning("Could not SaveAutograph, not connection");

                    return false;
                }

                try {
                    var model = new AutographModel {
                        Autograph = Convert.ToBase64String(autograph)
                    };

                    await _driverClient.PostAutograph(model).ConfigureAwait(false);

                    // The posted model is written under the same user-prefixed key that
                    // GetAutograph reads. A later non-refresh read can then return it without a
                    // fetch.
                    var prefixedCacheKey = await GetPrefixedCacheKey(CacheKey.DriverAutograph()).ConfigureAwait(false);

                    await _cache.InsertObject(prefixedCacheKey, model).ToTask().ConfigureAwait(false);
                    // The cache is flushed so the new autograph is written to storage right away.
                    await _cache.Flush().ToTask().ConfigureAwait(false);

                    _log.LogInformation("Saved autograph");

                    return true;
                }
                catch (ApiException ex) {
                    _log.LogError(ex, $"SaveAutograph threw an api exception: {ex}");
                    ErrorTracker.TrackError(ex);
                }

                return false;
            });
        }

        /// <summary>
        /// The string result is dropped; this exists to trigger the SalvorAutographRefreshed event.
        /// </summary>
        public Task RefreshAutograph(bool refresh = false) {
            return ProcessRequest<string>(delegate {
                return GetAutograph(refresh);
            });
        }

        public Task<string> GetAutograph(bool refresh = false) {
            return ProcessRequest(async delegate {
                // The key is given unprefixed because GetOrFetchFromApi adds the user prefix
                // itself.
                var cacheKey = CacheKey.DriverAutograph();

                // only use the cache if we're not force refreshing
                var autograph = await GetOrFetchFromApi(cacheKey, client => client.GetAutograph(), refresh).ConfigureAwait(false);

                // The refreshed event is raised only when an autograph model exists, even if its
                // Autograph string is null.
                if (autograph != null) {
                    var evt = new SalvorAutographRefreshedEvent {
                        Autograph = autograph.Autograph
                    };

                    _events.OnSalvorAutographRefreshed(evt);
                }

                return autograph?.Autograph;
            });
        }

        /// <summary>
        /// Search results are never cached and go straight to the client. The session token and
        /// optional position are passed through unchanged.
        /// </summary>
        public Task<List<LocationSearchResult>> GetLocationSearchResults(string query, string countryCode, string sessionToken, Position geolocation = null) {
            return ProcessRequest(async delegate {
                var apiResults = await _driverClient.GetLocationSearchResults(query, countryCode, geolocation, sessionToken).ConfigureAwait(false);

                return apiResults.Select(result => result.AsLocationSearchResult()).AsList();
            });
        }

        public Task<LocationSearchResultDetails> GetLocationSearchResultDetails(LocationSource source, string reference, string sessionToken) {
            return ProcessRequest(async delegate {
                var result = await _driverClient.GetLocationSearchResultDetails(source.FromLocationSource(), reference, sessionToken).ConfigureAwait(false);

                return result.AsLocationResultDetails();
            });
        }

        /// <summary>
        /// The refresh flag has no effect. Customers use an unprefixed key with a 24-hour expiry,
        /// like depots.
        /// </summary>
        public Task<List<Customer>> GetCustomers(bool refresh = false) {
            return ProcessRequest(delegate {
                return _cache.GetOrFetchObjectSafe(CacheKey.CustomerList(), () => _driverClient.GetCustomers(), DateTimeOffset.Now.AddHours(24));
            });
        }

        /// <summary>
        /// These pass-through calls skip both the cache and the connectivity check. Any exception
        /// comes out of ProcessRequest.
        /// </summary>
        public Task<SalvorCompletedAssignmentList> GetCompletedAssignments() {
            return ProcessRequest(delegate {
                return _driverClient.GetCompletedAssignments();
            });
        }

        public Task<bool> PostPushNotificationTest(bool isPriority) {
            return ProcessRequest(delegate {
                return _driverClient.PostPushNotificationTest(isPriority);
            });
        }

        public Task<TransportAfterFirstServiceModel> GetOrderHasTransportAfterFirstService(Guid activityId) {
            return ProcessRequest(delegate {
                return _driverClient.GetOrderHasTransportAfterFirstService(activityId);
            });
        }

        static string GetDriverScheduleCacheKey() => "driver/schedule";

        /// <summary>
        /// Offline and not forcing a refresh, it returns whatever the cache holds, or null. A
        /// forced refresh first invalidates the entry; otherwise a cache hit is returned straight
        /// away. On a miss the value is fetched and stored, expiring at now plus ttl; for example,
        /// a 1-hour TTL at 10:00 expires at 11:00. A forced refresh while offline still goes on to
        /// attempt the fetch.
        /// </summary>
        async Task<T> GetOrFetchFromApi<T>(string cacheKey, Func<IDriverClient, Task<T>> fetchFunc, bool forceRefresh, TimeSpan? ttl = null) where T : class {
            var prefixedCacheKey = await GetPrefixedCacheKey(cacheKey).ConfigureAwait(false);

            if (!_connectivity.IsConnected && !forceRefresh) {
                _log.LogWarning($"No connection, returning null for {prefixedCacheKey}");

                return await TryGetCache<T>(prefixedCacheKey).ConfigureAwait(false);
            }

            if (forceRefresh) {
                _log.LogInformation($"Force refresh for {prefixedCacheKey}");

                await _cache.InvalidateObject<T>(prefixedCacheKey);
            }
            else {
                var result = await TryGetCache<T>(prefixedCacheKey).ConfigureAwait(false);

                if (result != null) {
                    return result;
                }
            }

            return await CacheHelper.GetOrFetchObjectSafe(_cache, prefixedCacheKey, async delegate {
                var result = await fetchFunc(_driverClient).ConfigureAwait(false);

                _log.LogInformation("Result fetched from api for " + prefixedCacheKey);

                return result;
            }, ttl.HasValue ? DateTimeOffset.Now.Add(ttl.Value) : (DateTimeOffset?)null).ConfigureAwait(false);
        }

        /// <summary>
        /// A missing key returns null. An entry that fails to deserialize is invalidated, so the
        /// next read refetches, and null is returned. If that invalidation also fails it is only
        /// logged. Other exceptions propagate.
        /// </summary>
        async Task<T> TryGetCache<T>(string cacheKey) where T : class {
            try {
                var result = await _cache.GetObject<T>(cacheKey).ToTask().ConfigureAwait(false);

                _log.LogDebug("Result fetched from cache for " + cacheKey);

                return result;
            }
            catch (KeyNotFoundException) { }
            catch (Newtonsoft.Json.JsonException) {
                // if we have problems deserializing then invalidate the cache and carry on to fetch result async if necessary
                try {
                    await _cache.InvalidateObject<T>(cacheKey);
                }
                catch (Exception ex2) {
                    _log.LogError(ex2, "Failed to invalidate " + cacheKey);
                }
            }

            return default(T);
        }

        /// <summary>
        /// For user id "u1" and key "driver/schedule" this returns "u1_driver/schedule". With no
        /// current user it returns "_driver/schedule".
        /// </summary>
        async Task<string> GetPrefixedCacheKey(string cacheKey) {
            var user = await _authenticationService.GetCurrentUser().ConfigureAwait(false);

            return $"{user?.UserId}_{cacheKey}";
        }

        /// <summary>
        /// Wraps a payload in the envelope every activity post uses: order id, new message id,
        /// driver id, session id, local timestamp and device location. A null current user throws
        /// when UserId is read.
        /// </summary>
        async Task<TModel> CreateMessageModel<TModel, TPayLoad>(Guid orderId, Position geolocation, TPayLoad payLoad)
                where TModel : MessageModel<TPayLoad>, new() {
            var user = await _authenticationService.GetCurrentUser().ConfigureAwait(false);
            // The session id is kept under a fixed key without the user prefix. The delegate
            // supplies a new Guid when the helper has to fetch one.
            var sessionId = await CacheHelper.GetOrFetchObjectSafe(_cache, "login_session_id", () => Task.FromResult(Guid.NewGuid())).ConfigureAwait(false);

            return new TModel {
                OrderId = orderId,
                PayLoad = payLoad,
                MessageId = Guid.NewGuid().ToString(),
                DeviceId = null,
                DriverId = user.UserId,
                SessionId = sessionId.ToString(),
                Timestamp = DateTime.Now,
                DeviceLocation = Api.Dto.DeviceLocation.FromPosition(geolocation)
            };
        }

        /// <summary>
        /// The null check and connectivity check run inside ProcessRequest, so a null delegate
        /// fails there. Going offline returns false without calling the API.
        /// </summary>
        Task<bool> TryUpdateActivity(Guid activityId, Func<IDriverClient, Task> updateFunc, string operationName, bool refreshActivityDetails = true) {
            return ProcessRequest(async delegate {
                if (updateFunc == null) {
                    throw new ArgumentNullException(nameof(updateFunc));
                }

                if (!_connectivity.IsConnected) {
                    _log.LogWarning($"Could not UpdateActivity with id {activityId}, no connection.");

                    return false;
                }

                try {
                    await updateFunc(_driverClient).ConfigureAwait(false);

                    // Invalidates the same user-prefixed detail key that GetActivityDetails reads.
                    // This stops a later non-refresh read from returning the state from before the
                    // update.
                    await _cache.Invalidate(await GetPrefixedCacheKey(CacheKey.ActivityDetail(activityId)).ConfigureAwait(false));

                    if (refreshActivityDetails) {
                        // GetActivityDetails catches its own ApiException, so a failed refetch
                        // raises a failure event and the update is still reported as successful.
                        await RefreshActivityDetails(activityId, true).ConfigureAwait(false);
                    }

                    _log.LogInformation($"Activity with id {activityId} was updated successfully");

                    return true;
                }
                catch (ApiException ex) {
                    _log.LogError(ex, $"TryUpdateActivity(\"{activityId}\") threw an api exception: {ex}");
                    ErrorTracker.TrackError(ex);
                }

                return false;
            }, operationName);
        }
    }
}
