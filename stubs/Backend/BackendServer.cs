// Stand-in for the company's REST API, and for the Google geocoding and AppCenter release calls the app makes: a minimal API on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DriverApp.Services.Api.Commands;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Google;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Domain = DriverApp.Domain;

namespace Backend
{
    public class BackendOptions
    {
        public int TokenLifetime { get; set; } = 3600;

        public int RefreshLifetime { get; set; } = 86400;

        public string DataPath { get; set; }
    }

    public sealed class BackendServer : IAsyncDisposable, IDisposable
    {
        private const string DispatcherRole = "DriverAppNightModeDispatcher";
        private static readonly Regex DownloadPath = new Regex("^/api/driver/[^/]+/downloadattachment/[^/]+/?$", RegexOptions.IgnoreCase);
        private readonly WebApplication _app;
        private readonly BackendState _state;
        private readonly TokenService _tokens;

        private BackendServer(int port, BackendOptions options)
        {
            _state = BackendState.Load(options.DataPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            _tokens = new TokenService(options);
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port));
            _app = builder.Build();
            _app.Use(Authenticate);
            MapAuthentication();
            MapDriver();
            MapActivityReports();
            MapNightPlanning();
            MapExternal();
            _app.MapGet("/_stub/state", () => Locked(() => Json(_state)));
        }

        public string BaseUrl { get; private set; }

        public static async Task<BackendServer> StartAsync(int port, BackendOptions options = null)
        {
            var server = new BackendServer(port, options ?? new BackendOptions());
            await server._app.StartAsync().ConfigureAwait(false);
            server.BaseUrl = server._app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
            return server;
        }

        public Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

        public Task StopAsync() => _app.StopAsync();

        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync().ConfigureAwait(false);
            await _app.DisposeAsync().ConfigureAwait(false);
        }

        public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();

        private void MapAuthentication()
        {
            _app.MapPost("/auth/connect/token", async (HttpContext context) =>
            {
                if (!context.Request.HasFormContentType)
                {
                    return OAuthError("invalid_request", "The request must be form encoded.");
                }

                var form = await context.Request.ReadFormAsync();
                string grantType = form["grant_type"];
                lock (_state)
                {
                    BackendUser user;
                    if (grantType == "password")
                    {
                        user = _state.Users.FirstOrDefault(x => string.Equals(x.Username, form["username"], StringComparison.OrdinalIgnoreCase) && x.Password == form["password"]);
                    }
                    else if (grantType == "refresh_token")
                    {
                        var userId = _tokens.Redeem(form["refresh_token"]);
                        user = userId == null ? null : _state.FindUser(userId.Value);
                    }
                    else
                    {
                        return OAuthError("unsupported_grant_type", $"Grant type '{grantType}' is not supported.");
                    }

                    return user == null
                        ? OAuthError("invalid_grant", grantType == "password" ? "Invalid username or password." : "Invalid or expired refresh token.")
                        : Json(_tokens.Issue(user, form["scope"]));
                }
            });

            _app.MapPost("/api/driver/register", async (HttpContext context) =>
            {
                var token = context.Request.HasFormContentType ? FormValue(await context.Request.ReadFormAsync(), "token") : null;
                if (string.IsNullOrWhiteSpace(token))
                {
                    return Results.BadRequest();
                }

                return Locked(() =>
                {
                    _state.Users.ForEach(x => x.DeviceTokens.Remove(token));
                    CurrentUser(context).DeviceTokens.Add(token);
                    return Json(new DeviceRegistration { Token = token });
                });
            });

            _app.MapDelete("/api/driver/register/{token}", (HttpContext context, string token) => Locked(() =>
                CurrentUser(context).DeviceTokens.Remove(token) ? Json(new DeviceRegistration { Token = token }) : Results.NotFound()));
        }

        private void MapDriver()
        {
            _app.MapGet("/api/driver/schedule/my", (HttpContext context) => Locked(() => Json(BuildSchedule(CurrentUser(context)))));

            _app.MapGet("/api/driver/activities/{activityId:guid}", (Guid activityId) => Locked(() =>
            {
                var activity = _state.FindActivity(activityId);
                if (activity?.Damage != null)
                {
                    activity.Damage.SvgImage = DamageSvg(activity.Damage);
                }

                return activity == null ? Results.NotFound() : Json(activity);
            }));

            _app.MapGet("/api/driver/depots", (HttpContext context) => Locked(() =>
                Json(new DepotList { Depots = _state.Depots, DriverDepotId = CurrentUser(context).DepotId })));

            _app.MapGet("/api/driver/whoami", (HttpContext context) => Locked(() =>
            {
                var user = CurrentUser(context);
                return Json(new { user.Id, user.Username, user.Name, user.Roles, user.TenantId, user.DepotId });
            }));

            _app.MapPost("/api/driver/autograph", async (HttpContext context) =>
            {
                var body = await ReadJson(context);
                return Locked(() =>
                {
                    var model = As<AutographModel>(body);
                    if (model == null)
                    {
                        return Results.BadRequest();
                    }

                    CurrentUser(context).Autograph = model.Autograph;
                    return Results.Ok();
                });
            });

            _app.MapGet("/api/driver/autograph", (HttpContext context) => Locked(() =>
                Json(new AutographModel { Autograph = CurrentUser(context).Autograph })));

            _app.MapGet("/api/driver/{orderId:guid}/downloadattachment/{documentId:guid}", (Guid documentId) => Locked(() =>
            {
                var document = _state.Documents.FirstOrDefault(x => x.DocumentId == documentId);
                return document == null ? Results.NotFound() : Results.Bytes(document.Data, document.ContentType, document.FileName);
            }));

            _app.MapGet("/api/driver/locations/search", (HttpContext context) => Locked(() =>
            {
                var query = context.Request.Query;
                string text = query["query"];
                if (string.IsNullOrWhiteSpace(text))
                {
                    return Results.BadRequest();
                }

                var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var origin = ParseCoordinate(query["latitude"], query["longitude"]);
                string countryCode = query["countryCode"];
                var results = _state.Places
                    .Where(x => string.IsNullOrEmpty(countryCode) || string.Equals(x.Address?.Country?.Code, countryCode, StringComparison.OrdinalIgnoreCase))
                    .Where(x => words.All(word => Contains(x.Name, word) || Contains(x.FormattedAddress, word)))
                    .Select(x => new LocationSearchResult
                    {
                        Source = x.Source,
                        Reference = x.Reference,
                        Id = x.Reference,
                        Name = x.Name,
                        FormattedAddress = x.FormattedAddress,
                        Coordinates = x.Coordinates,
                        Types = x.Types?.ToArray() ?? Array.Empty<string>(),
                        Score = words.Count(word => Contains(x.Name, word)) * 10 + words.Count(word => Contains(x.FormattedAddress, word)),
                        Distance = origin == null ? null : Distance(origin, x.Coordinates)
                    })
                    .OrderByDescending(x => x.Score)
                    .ThenBy(x => x.Distance ?? 0)
                    .ToList();
                return Json(results);
            }));

            _app.MapGet("/api/driver/locations/{source}/{reference}", (string source, string reference) => Locked(() =>
            {
                var place = _state.Places.FirstOrDefault(x => string.Equals(x.Source.ToString(), source, StringComparison.OrdinalIgnoreCase) && x.Reference == reference);
                return place == null
                    ? Results.NotFound()
                    : Json(new LocationSearchResultDetails { Address = place.Address, Coordinates = place.Coordinates, EmailAddress = place.EmailAddress, GooglePlaceId = place.PlaceId });
            }));

            _app.MapGet("/api/driver/customers", () => Locked(() => Json(new CustomerList { Customers = _state.Customers })));

            _app.MapGet("/api/driver/completed-assignments", (HttpContext context) => Locked(() =>
                Json(new SalvorCompletedAssignmentList { Items = CurrentUser(context).CompletedAssignments.OrderByDescending(x => x.FinishedTimestamp).ToList() })));

            _app.MapPost("/api/driver/push-notification-test", async (HttpContext context) =>
            {
                var body = await ReadJson(context);
                return Locked(() =>
                {
                    var command = As<SendTestPushNotification>(body);
                    if (command == null)
                    {
                        return Results.BadRequest();
                    }

                    var user = CurrentUser(context);
                    _state.PushTests.Add(new PushTest { UserId = user.Id, IsPriority = command.IsPriority, ReceivedAt = DateTimeOffset.Now, DeviceTokens = user.DeviceTokens.ToList() });
                    return Results.Ok();
                });
            });

            _app.MapGet("/api/driver/transport-after-first-service", (Guid activityId) => Locked(() =>
            {
                var activity = _state.FindActivity(activityId);
                if (activity == null)
                {
                    return Results.NotFound();
                }

                var transportTypes = new[] { Domain.JobActivityType.Load, Domain.JobActivityType.LoadMultiple, Domain.JobActivityType.Unload, Domain.JobActivityType.UnloadDestination };
                return Json(new TransportAfterFirstServiceModel
                {
                    OrderId = activity.OrderId ?? Guid.Empty,
                    OrderHasTransportAfterFirstService = activity.OrderId != null && _state.Activities.Any(x =>
                        x.Id != activity.Id && x.OrderId == activity.OrderId && transportTypes.Contains(x.JobActivityType) && !IsFinished(x))
                });
            }));

            _app.MapGet("/api/insurancecompanies", (int? pageIndex, int? pageSize) => Locked(() =>
            {
                var index = Math.Max(pageIndex ?? 1, 1);
                var size = Math.Max(pageSize ?? 100, 1);
                return Json(new PagedListResult<InsuranceCompany>
                {
                    PageIndex = index,
                    PageSize = size,
                    Records = _state.InsuranceCompanies.OrderBy(x => x.Name).Skip((index - 1) * size).Take(size).ToList(),
                    TotalResults = _state.InsuranceCompanies.Count
                });
            }));

            _app.MapGet("/api/cause-and-solutions", () => Locked(() => Json(_state.CauseAndSolutions)));
        }

        private void MapActivityReports()
        {
            MapReport<MessageModelDriverEnRoute>("enroutedriverreport", "enroute", (context, activity, message) => activity.Status = Domain.ActivityStatus.Enroute);
            MapReport<MessageModelDriverArrived>("arriveddriverreport", "arrived", (context, activity, message) => activity.Status = Domain.ActivityStatus.Arrived);
            MapReport<MessageModelActivityStarted>("activitystarteddriverreport", "started", (context, activity, message) => activity.Status = Domain.ActivityStatus.Started);
            MapReport<MessageModelActivityDone>("activitydonedriverreport", "done", (context, activity, message) => Finish(context, activity, false));
            MapReport<MessageModelActivityDone>("quick-unload-activity-done", "quick-unload-done", (context, activity, message) => Finish(context, activity, false));

            MapReport<MessageModelPostFinalDestination>("finaldestination/v2", "finaldestination", (context, activity, message) =>
            {
                var destination = message.PayLoad;
                activity.Destination ??= new OrderLocation();
                activity.Destination.Email = destination.Email;
                activity.Destination.Location = new Location
                {
                    Address = destination.Address,
                    Coordinates = destination.Coordinates,
                    Name = destination.Name,
                    PlaceId = destination.PlaceId,
                    Type = destination.Address != null ? LocationType.Address : LocationType.Coordinates
                };
            });

            MapReport<MessageModelDriverInsurance>("driverinsurance", "driverinsurance", (context, activity, message) =>
            {
                activity.DriverDetails = message.PayLoad.DriverDetails;
                activity.InsuranceDetails = message.PayLoad.InsuranceDetails;
                activity.InsuranceCompanyName = message.PayLoad.InsuranceDetails?.InsuranceCompanyName;
                activity.InsuranceCompanyLabel = message.PayLoad.InsuranceDetails?.InsuranceCompanyLabel;
            });

            MapReport<MessageModelChecklist>("checklist", "checklist", (context, activity, message) =>
            {
                foreach (var item in message.PayLoad.ChecklistItems ?? new List<ChecklistItem>())
                {
                    var stored = activity.Checklist.ChecklistItems.FirstOrDefault(x => item.Id != null ? x.Id == item.Id : x.Identifier == item.Identifier);
                    if (stored != null)
                    {
                        stored.Value = item.Value;
                    }
                }
            });

            MapActivityRoute<MessageModelComment>("comment", "comment", (context, activity, message) =>
                new NoteLocation { CommentId = AddComment(context, activity, message.PayLoad.Text) });

            MapReport<MessageModelVehicleDetails>("vehicledetails/v2", "vehicledetails", (context, activity, message) => activity.VehicleDetailsV2 = message.PayLoad);

            MapActivityRoute<MessageModelText>("emptyride-with-comment", "emptyride", (context, activity, message) =>
                EmptyRide(context, activity, activity.OrderId, message.PayLoad), "{orderId:guid}/");

            MapActivityRoute<MessageModelText>("im-emptyride-with-comment", "im-emptyride", (context, activity, message) =>
                EmptyRide(context, activity, activity.ImOrderId, message.PayLoad), "{orderId:guid}/");

            MapReport<MessageModelSignature>("signature", "signature", (context, activity, message) => activity.Signature = message.PayLoad, method: "PUT");

            MapReport<SetDamage>("setdamage", "setdamage", envelope: false, apply: (context, activity, damage) =>
            {
                activity.Damage.DamageLocations = (damage.DamageLocations ?? new List<DamageLocation>())
                    .Select(x => new Domain.DamageLocation { DamageType = x.DamageType, X = x.X, Y = x.Y })
                    .ToList();
                activity.Damage.Remark = damage.Remark;
                foreach (var pair in damage.AdditionalDamage ?? new Dictionary<Domain.AdditionalDamageTypes, Domain.AdditionalDamageOptionTypes>())
                {
                    activity.Damage.AdditionalDamage[pair.Key] = pair.Value;
                }
            });

            _app.MapPost("/api/driver/{activityId:guid}/attachment/v2", async (HttpContext context, Guid activityId) =>
            {
                if (!context.Request.HasFormContentType)
                {
                    return Results.BadRequest();
                }

                var form = await context.Request.ReadFormAsync();
                var file = form.Files.FirstOrDefault(x => string.Equals(x.Name.Trim('"'), "Image", StringComparison.OrdinalIgnoreCase)) ?? form.Files.FirstOrDefault();
                if (file == null)
                {
                    return Results.BadRequest();
                }

                using var data = new MemoryStream();
                await file.CopyToAsync(data);
                return Locked(() =>
                {
                    var activity = _state.FindActivity(activityId);
                    if (activity == null)
                    {
                        return Results.NotFound();
                    }

                    var contentType = FormValue(form, "ContentType") ?? file.ContentType ?? "application/octet-stream";
                    var document = new StoredDocument
                    {
                        DocumentId = Guid.TryParse(FormValue(form, "DocumentId"), out var documentId) ? documentId : Guid.NewGuid(),
                        OrderId = Guid.TryParse(FormValue(form, "OrderId"), out var orderId) ? orderId : activity.OrderId ?? activity.ImOrderId ?? Guid.Empty,
                        ActivityId = activityId,
                        FileName = FormValue(form, "Filename") ?? file.FileName,
                        ContentType = contentType,
                        CreatedAt = DateTimeOffset.TryParse(FormValue(form, "CreatedAt"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var createdAt) ? createdAt.UtcDateTime : DateTime.UtcNow,
                        Data = data.ToArray()
                    };
                    _state.Documents.RemoveAll(x => x.DocumentId == document.DocumentId);
                    _state.Documents.Add(document);
                    activity.Attachments.RemoveAll(x => x.DocumentId == document.DocumentId);
                    activity.Attachments.Add(new Attachment
                    {
                        DocumentId = document.DocumentId,
                        ClientFileName = document.FileName,
                        ContentType = contentType,
                        CreatedAt = document.CreatedAt,
                        FileSizeInBytes = document.Size,
                        DocumentType = contentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase)
                            ? Domain.DocumentType.Photo
                            : Enum.TryParse<Domain.DocumentType>(FormValue(form, "Type"), true, out var type) ? type : Domain.DocumentType.Unknown
                    });
                    Record(context, activityId, "attachment", JObject.FromObject(document, JsonSerializer.Create(BackendState.JsonSettings)));
                    return Results.Ok();
                });
            });
        }

        private void MapNightPlanning()
        {
            _app.MapGet("/api/nightplanning/orders", (HttpContext context) => Dispatcher(context, () =>
                Json(new NightPlanningOrderList { NightModeEnabled = _state.NightModeEnabled, Items = _state.NightPlanningOrders.OrderBy(x => x.TimestampCreated).ToList() })));

            _app.MapGet("/api/nightplanning/assigned-jobs", (HttpContext context) => Dispatcher(context, () =>
                Json(new NightPlanningAssignedJobsList { Items = _state.AssignedJobs })));

            _app.MapPost("/api/nightplanning/orders", async (HttpContext context) =>
            {
                var body = await ReadJson(context);
                return Dispatcher(context, () =>
                {
                    var command = As<PostOrder>(body);
                    if (command == null)
                    {
                        return Results.BadRequest();
                    }

                    var customer = _state.Customers.FirstOrDefault(x => x.Id == command.CustomerId);
                    var orderId = Guid.NewGuid().ToString();
                    var needsDestination = command.OrderType is Domain.OrderType.Delivery or Domain.OrderType.Transportation or Domain.OrderType.RecoveryAndTransportation or Domain.OrderType.Tow;
                    _state.NightPlanningOrders.Add(new NightPlanningOrder
                    {
                        OrderId = orderId,
                        OrderType = command.OrderType.ToString(),
                        TimestampCreated = DateTimeOffset.Now,
                        LocationDescription = Describe(command.IncidentLocation?.Location),
                        CustomerId = command.CustomerId.ToString(),
                        CustomerName = customer?.Name,
                        OrderNote = command.OrderNote,
                        LicensePlate = command.LicensePlate,
                        WebAppUrl = _state.PortalUrl == null ? null : new Uri($"{_state.PortalUrl.TrimEnd('/')}/orders/{orderId}"),
                        ValidationResults = new List<OrderValidationCheckResult>
                        {
                            Check("Customer", customer != null, OrderValidationCheckResultType.Error, "validation_customer_cant_be_empty"),
                            Check("Location", command.IncidentLocation?.Location != null, OrderValidationCheckResultType.Error, "validation_no_location_defined_for_order"),
                            Check("LicensePlate", !string.IsNullOrWhiteSpace(command.LicensePlate), OrderValidationCheckResultType.Warn, "validation_licenseplate_of_vehicle_is_not_defined"),
                            Check("Destination", !needsDestination || command.Destination?.Location != null, OrderValidationCheckResultType.Warn, "validation_no_destination_defined_for_transportation_order")
                        }
                    });
                    return Json(new { orderId });
                });
            });

            _app.MapPost("/api/nightplanning/orders/{orderId}/accept", (HttpContext context, string orderId) => Dispatcher(context, () =>
            {
                var order = _state.NightPlanningOrders.FirstOrDefault(x => x.OrderId == orderId);
                if (order == null)
                {
                    return Results.NotFound();
                }

                if (!string.IsNullOrEmpty(order.JobId))
                {
                    return Results.Conflict();
                }

                if (order.ValidationResults?.Any(x => x.Result == OrderValidationCheckResultType.Error) == true)
                {
                    return Results.BadRequest();
                }

                order.JobId = Guid.NewGuid().ToString();
                return Results.Ok();
            }));

            _app.MapPost("/api/nightplanning/jobs/{jobId}/assign", async (HttpContext context, string jobId) =>
            {
                var body = await ReadJson(context);
                return Dispatcher(context, () =>
                {
                    var command = As<AssignNightModeJob>(body);
                    var salvor = _state.Salvors.FirstOrDefault(x => x.Id == command?.SalvorId);
                    var vehicle = _state.TowingVehicles.FirstOrDefault(x => x.Id == command?.TowingVehicleId);
                    if (salvor == null || vehicle == null || (command.Id != null && command.Id != jobId) || command.TenantId.ToString() != CurrentUser(context).TenantId)
                    {
                        return Results.BadRequest();
                    }

                    var job = _state.AssignedJobs.FirstOrDefault(x => x.JobId == jobId);
                    if (job == null)
                    {
                        var order = _state.NightPlanningOrders.FirstOrDefault(x => x.JobId == jobId);
                        if (order == null)
                        {
                            return Results.NotFound();
                        }

                        _state.NightPlanningOrders.Remove(order);
                        job = JObject.FromObject(order).ToObject<NightPlanningAssignedJob>();
                        _state.AssignedJobs.Add(job);
                    }

                    job.TimestampAssignedAt = DateTimeOffset.Now;
                    job.OrderStatus = "Assigned";
                    job.AssignedDriverId = salvor.Id;
                    job.AssignedDriverName = salvor.Name;
                    job.AssignedTowingVehicleId = vehicle.Id;
                    job.AssignedTowingVehicleLicensePlate = vehicle.LicensePlate;
                    job.AssignedTowingVehicleFleetnumber = vehicle.FleetNumber;
                    job.AssignedTowingVehicleType = vehicle.VehicleType.ToString();
                    job.AssignedCharterId = null;
                    job.AssignedCharterName = null;
                    return Results.Ok();
                });
            });

            _app.MapGet("/api/employees/salvors", (HttpContext context) => Dispatcher(context, () => Json(new EmployeeList { Items = _state.Salvors })));

            _app.MapGet("/api/towingvehicles", (HttpContext context) => Dispatcher(context, () => Json(new TowingVehicleList { Items = _state.TowingVehicles })));
        }

        private void MapExternal()
        {
            _app.MapGet("/maps/api/geocode/json", (HttpContext context) => Locked(() =>
            {
                var query = context.Request.Query;
                // Only a missing key is refused here, and any non-empty value passes, whereas
                // Google's geocoding service also answers REQUEST_DENIED for a key it does not
                // accept.
                if (string.IsNullOrEmpty(query["key"]))
                {
                    return Results.Json(new GeocodeResponse { Results = new List<GeocodeResult>(), Status = "REQUEST_DENIED" });
                }

                IEnumerable<Place> places = _state.Places.Where(x => x.Address != null);
                string latlng = query["latlng"];
                string components = query["components"];
                // Only latlng and components select results here. An address parameter, which
                // Google accepts for forward geocoding, is ignored, and on its own it gives
                // INVALID_REQUEST.
                if (!string.IsNullOrEmpty(latlng))
                {
                    var parts = latlng.Split(',');
                    var origin = parts.Length == 2 ? ParseCoordinate(parts[0], parts[1]) : null;
                    if (origin == null)
                    {
                        return Results.Json(new GeocodeResponse { Results = new List<GeocodeResult>(), Status = "INVALID_REQUEST" });
                    }

                    // Reverse geocoding here returns every stored place with an address and
                    // coordinates, nearest first, however far away it lies. Google answers with
                    // results for the given point itself.
                    places = places.Where(x => x.Coordinates != null).OrderBy(x => Distance(origin, x.Coordinates));
                }
                else if (!string.IsNullOrEmpty(components))
                {
                    foreach (var component in components.Split('|').Select(x => x.Split(':', 2)).Where(x => x.Length == 2))
                    {
                        var value = Normalize(component[1]);
                        // Each component must match exactly once spaces are dropped and case is
                        // ignored. Component names other than these four leave the list unchanged,
                        // whereas Google also filters on others such as administrative_area.
                        places = component[0] switch
                        {
                            "postal_code" => places.Where(x => Normalize(x.Address.PostalCode) == value),
                            "country" => places.Where(x => Normalize(x.Address.Country?.Code) == value || Normalize(x.Address.Country?.Name) == value),
                            "locality" => places.Where(x => Normalize(x.Address.City) == value),
                            "route" => places.Where(x => Normalize(x.Address.StreetName) == value),
                            _ => places
                        };
                    }
                }
                else
                {
                    return Results.Json(new GeocodeResponse { Results = new List<GeocodeResult>(), Status = "INVALID_REQUEST" });
                }

                var results = places.Select(ToGeocodeResult).ToList();
                return Results.Json(new GeocodeResponse { Results = results, Status = results.Count > 0 ? "OK" : "ZERO_RESULTS" });
            }));

            _app.MapGet("/maps/api/place/details/json", (HttpContext context) => Locked(() =>
            {
                // Only the placeid query parameter is read, so a request using place_id, which
                // Google's Place Details also accepts, finds nothing and gets NOT_FOUND. No key is
                // checked here, unlike Google, which denies requests without one.
                string placeId = context.Request.Query["placeid"];
                var place = _state.Places.FirstOrDefault(x => x.Address != null && x.PlaceId != null && x.PlaceId == placeId);
                return Results.Json(new GetPlaceDetailsResponse { Result = place == null ? null : ToGeocodeResult(place), Status = place == null ? "NOT_FOUND" : "OK" });
            }));

            _app.MapGet("/v0.1/apps/{owner}/{app}/distribution_stores/{store}/latest_release", (HttpContext context, string owner, string app, string store) => Locked(() =>
            {
                // Any non-empty X-API-Token passes, whereas App Center checks that the token is
                // valid for the app.
                if (string.IsNullOrEmpty(context.Request.Headers["X-API-Token"]))
                {
                    return Results.Unauthorized();
                }

                // An unknown owner/app pair or a store no release lists gives 404. Otherwise the
                // release with the newest uploaded_at among those in the named store is returned
                // as stored.
                var latest = (_state.AppCenterReleases.TryGetValue($"{owner}/{app}", out var releases) ? releases : new List<JObject>())
                    .Where(x => x["distribution_stores"]?.Any(s => string.Equals((string)s["name"], store, StringComparison.OrdinalIgnoreCase)) == true)
                    .OrderByDescending(x => (DateTimeOffset)x["uploaded_at"])
                    .FirstOrDefault();
                return latest == null ? Results.NotFound() : Results.Content(latest.ToString(Formatting.None), "application/json", Encoding.UTF8);
            }));
        }

        private void MapReport<T>(string path, string report, Action<HttpContext, DriverActivity, T> apply, string method = "POST", bool envelope = true)
        {
            MapActivityRoute<T>(path, report, (context, activity, message) =>
            {
                apply(context, activity, message);
                return null;
            }, method: method, envelope: envelope);
        }

        private void MapActivityRoute<T>(string path, string report, Func<HttpContext, DriverActivity, T, object> handle, string prefix = "", string method = "POST", bool envelope = true)
        {
            _app.MapMethods($"/api/driver/{prefix}{{activityId:guid}}/{path}", new[] { method }, async (HttpContext context, Guid activityId) =>
            {
                var body = await ReadJson(context);
                var payload = (body as JObject)?.GetValue("payLoad", StringComparison.OrdinalIgnoreCase);
                var message = As<T>(body);
                if (message == null || (envelope && typeof(T) != typeof(MessageModelText) && (payload == null || payload.Type == JTokenType.Null)))
                {
                    return Results.BadRequest();
                }

                return Locked(() =>
                {
                    var activity = _state.FindActivity(activityId);
                    if (activity == null)
                    {
                        return Results.NotFound();
                    }

                    var result = handle(context, activity, message);
                    if (result is IResult error)
                    {
                        return error;
                    }

                    Record(context, activityId, report, body);
                    return result == null ? Results.Ok() : Json(result);
                });
            });
        }

        private void Record(HttpContext context, Guid activityId, string report, JToken body)
        {
            _state.Messages.Add(new ReceivedMessage { ActivityId = activityId, Report = report, UserId = CurrentUser(context).Id, ReceivedAt = DateTimeOffset.Now, Body = body });
        }

        private void Finish(HttpContext context, DriverActivity activity, bool emptyRide)
        {
            if (IsFinished(activity))
            {
                return;
            }

            var isIm = activity.ImOrderId != null || activity.JobActivityType is Domain.JobActivityType.Im or Domain.JobActivityType.ImOrder or Domain.JobActivityType.ImActivity;
            activity.Status = isIm ? Domain.ActivityStatus.Completed : Domain.ActivityStatus.Done;
            var user = CurrentUser(context);
            var planned = user.Route.SelectMany(x => x).FirstOrDefault(x => x.ActivityId == activity.Id);
            var enRoute = _state.Messages.LastOrDefault(x => x.ActivityId == activity.Id && x.Report == "enroute")?.ReceivedAt;
            var vehicle = activity.VehicleDetailsV2;
            user.CompletedAssignments.Add(new SalvorCompletedAssignmentListItem
            {
                JobId = planned?.JobId ?? activity.Id,
                OrderId = activity.OrderId ?? activity.ImOrderId ?? Guid.Empty,
                JobType = activity.JobType,
                EnRouteTimestamp = enRoute ?? DateTimeOffset.Now,
                FinishedTimestamp = DateTimeOffset.Now,
                IsEmptyRide = emptyRide,
                Location = activity.ActivityLocation?.Location ?? new Location(),
                VehicleDetails = new SalvorCompletedAssignmentVehicleDetails
                {
                    LicensePlate = vehicle?.LicensePlate,
                    Make = vehicle?.Properties?.Make,
                    Model = vehicle?.Properties?.Model,
                    YearOfManufacture = vehicle?.Properties?.YearOfManufacture,
                    IsForeign = vehicle?.Properties?.IsForeign ?? false
                }
            });
        }

        private object EmptyRide(HttpContext context, DriverActivity activity, Guid? orderId, string comment)
        {
            if (orderId == null || !Guid.TryParse(context.Request.RouteValues["orderId"]?.ToString(), out var routeOrderId) || routeOrderId != orderId)
            {
                return Results.NotFound();
            }

            if (!string.IsNullOrWhiteSpace(comment))
            {
                AddComment(context, activity, comment);
            }

            Finish(context, activity, true);
            return null;
        }

        private Guid AddComment(HttpContext context, DriverActivity activity, string text)
        {
            var user = CurrentUser(context);
            var comment = new Comment { CommentId = Guid.NewGuid(), CommentType = Domain.CommentType.Salvor, CreatedAt = DateTime.Now, Identifier = user.Username, Text = text, Username = user.Name };
            activity.Comments.Add(comment);
            return comment.CommentId;
        }

        private DriverSchedule BuildSchedule(BackendUser user)
        {
            var route = new List<ScheduleLocation>();
            foreach (var stop in user.Route)
            {
                var planned = stop
                    .Select(x => (Planned: x, Activity: x.ActivityId == null ? null : _state.FindActivity(x.ActivityId.Value)))
                    .Where(x => x.Activity != null && !IsFinished(x.Activity))
                    .ToList();
                if (planned.Count == 0)
                {
                    continue;
                }

                var location = planned[0].Activity.ActivityLocation?.Location ?? new Location();
                route.Add(new ScheduleLocation
                {
                    Address = location.Address,
                    Coordinates = location.Coordinates,
                    MainRoad = location.MainRoad,
                    Name = location.Name,
                    PlaceId = location.PlaceId,
                    RawAddress = location.RawAddress,
                    Type = location.Type,
                    Activities = planned.Select(x => new PlannedActivity
                    {
                        ActivityId = x.Activity.Id,
                        ActivityStatus = x.Activity.Status,
                        ActivityType = x.Activity.JobActivityType,
                        AssignedTowingVehicle = x.Planned.AssignedTowingVehicle,
                        Description = x.Planned.Description,
                        ImDetails = x.Activity.ImDetails,
                        IsPriority = x.Activity.IsPriority,
                        JobId = x.Planned.JobId,
                        JobType = x.Activity.JobType,
                        OrderId = x.Activity.OrderId,
                        OrderType = x.Planned.OrderType,
                        Vehicle = x.Activity.VehicleDetailsV2
                    }).ToList()
                });
            }

            return new DriverSchedule { Route = route, StandbyShifts = user.StandbyShifts };
        }

        // The vehicle drawing of the consignment note: an outline (styled by a style sheet, as the company's drawings are) with a circle per damage, at its x/y percentage.
        private static string DamageSvg(Domain.Damage damage)
        {
            var markers = string.Concat((damage.DamageLocations ?? new List<Domain.DamageLocation>()).Select(x =>
                string.Format(CultureInfo.InvariantCulture, "<circle class=\"{0}\" cx=\"{1}\" cy=\"{2}\" r=\"4\"/>", x.DamageType, x.X, x.Y * 2)));
            return "<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 100 200\"><style>.body{fill:none;stroke:#333333;stroke-width:2}.Scratch{fill:orange}.Dent{fill:red}.Breakage{fill:darkblue}</style>"
                + "<path class=\"body\" d=\"M30 5 L70 5 Q90 5 90 30 L90 170 Q90 195 70 195 L30 195 Q10 195 10 170 L10 30 Q10 5 30 5 Z\"/>" + markers + "</svg>";
        }

        private static bool IsFinished(DriverActivity activity) => activity.Status is Domain.ActivityStatus.Done or Domain.ActivityStatus.Completed;

        private static OrderValidationCheckResult Check(string name, bool passed, OrderValidationCheckResultType failure, string messageKey)
        {
            return new OrderValidationCheckResult(name, passed ? OrderValidationCheckResultType.Pass : failure, messageKey);
        }

        private static string Describe(Location location)
        {
            if (location?.MainRoad != null && location.Type == LocationType.MainRoad)
            {
                return $"{location.MainRoad.RoadName} {location.MainRoad.Direction} {location.MainRoad.Hmp.ToString(CultureInfo.InvariantCulture)}";
            }

            if (location?.Address != null)
            {
                return $"{location.Address.StreetName} {location.Address.HouseNumber}, {location.Address.City}";
            }

            return location?.Name ?? (location?.Coordinates == null ? null : string.Format(CultureInfo.InvariantCulture, "{0}, {1}", location.Coordinates.Latitude, location.Coordinates.Longitude));
        }

        private static GeocodeResult ToGeocodeResult(Place place)
        {
            var components = new List<AddressComponent>();
            void Add(string longName, string shortName, params string[] types)
            {
                if (!string.IsNullOrEmpty(longName))
                {
                    components.Add(new AddressComponent { LongName = longName, ShortName = shortName ?? longName, Types = types.ToList() });
                }
            }

            Add(place.Address.HouseNumber, null, "street_number");
            Add(place.Address.StreetName, null, "route");
            Add(place.Address.City, null, "locality", "political");
            Add(place.Address.Country?.Name, place.Address.Country?.Code, "country", "political");
            Add(place.Address.PostalCode, null, "postal_code");
            // Only address components, the formatted address and the place id are filled. Google's
            // results also carry a geometry with the location, which this result is not given.
            return new GeocodeResult { AddressComponents = components, FormattedAddress = place.FormattedAddress, PlaceId = place.PlaceId };
        }

        private static Coordinate ParseCoordinate(string latitude, string longitude)
        {
            return double.TryParse(latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) && double.TryParse(longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lng)
                ? new Coordinate { Latitude = lat, Longitude = lng }
                : null;
        }

        private static double? Distance(Coordinate from, Coordinate to)
        {
            if (from?.Latitude == null || from.Longitude == null || to?.Latitude == null || to.Longitude == null)
            {
                return null;
            }

            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLat = Radians(to.Latitude.Value - from.Latitude.Value);
            var dLng = Radians(to.Longitude.Value - from.Longitude.Value);
            var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Radians(from.Latitude.Value)) * Math.Cos(Radians(to.Latitude.Value)) * Math.Pow(Math.Sin(dLng / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(a));
        }

        private static bool Contains(string text, string word) => text?.Contains(word, StringComparison.OrdinalIgnoreCase) == true;

        private static string Normalize(string value) => value?.Replace(" ", string.Empty).ToUpperInvariant();

        private static string FormValue(IFormCollection form, string name)
        {
            var key = form.Keys.FirstOrDefault(x => string.Equals(x.Trim('"'), name, StringComparison.OrdinalIgnoreCase));
            return key == null ? null : form[key].ToString();
        }

        private static async Task<JToken> ReadJson(HttpContext context)
        {
            using var reader = new StreamReader(context.Request.Body, Encoding.UTF8);
            var text = await reader.ReadToEndAsync();
            try
            {
                using var json = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
                return string.IsNullOrWhiteSpace(text) ? null : JToken.ReadFrom(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static T As<T>(JToken body)
        {
            try
            {
                return body == null ? default : body.ToObject<T>(JsonSerializer.Create(BackendState.JsonSettings));
            }
            catch (JsonException)
            {
                return default;
            }
        }

        private static IResult Json(object value, int statusCode = StatusCodes.Status200OK)
        {
            return Results.Content(JsonConvert.SerializeObject(value, BackendState.JsonSettings), "application/json", Encoding.UTF8, statusCode);
        }

        private static IResult OAuthError(string error, string description)
        {
            return Json(new Dictionary<string, string> { ["error"] = error, ["error_description"] = description }, StatusCodes.Status400BadRequest);
        }

        private static BackendUser CurrentUser(HttpContext context) => (BackendUser)context.Items[typeof(BackendUser)];

        private T Locked<T>(Func<T> action)
        {
            lock (_state)
            {
                return action();
            }
        }

        private IResult Dispatcher(HttpContext context, Func<IResult> action)
        {
            return CurrentUser(context).IsInRole(DispatcherRole) ? Locked(action) : Results.StatusCode(StatusCodes.Status403Forbidden);
        }

        private async Task Authenticate(HttpContext context, RequestDelegate next)
        {
            var path = context.Request.Path.Value ?? string.Empty;
            if (path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase) && !DownloadPath.IsMatch(path))
            {
                var header = context.Request.Headers.Authorization.ToString();
                var userId = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? _tokens.Validate(header.Substring(7).Trim()) : null;
                var user = userId == null ? null : Locked(() => _state.FindUser(userId.Value));
                if (user == null)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    context.Response.Headers.WWWAuthenticate = "Bearer";
                    return;
                }

                context.Items[typeof(BackendUser)] = user;
            }

            await next(context);
        }
    }
}
