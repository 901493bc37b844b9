/*
 * Wraps the driver-facing API endpoints as one method each. Each builds a path from the activity,
 * order or other ids and hands it to the JSON, multipart or PUT helpers of ApiClientBase. Read
 * methods return the deserialized body, sometimes unwrapped from a list envelope. Most write
 * methods ignore any response and return true once the awaited request finishes, so a failure can
 * reach callers only as an exception from the base helpers. Attachments go as multipart form data
 * with the image streamed, and location search assembles its query string by hand through
 * AddQueryParameterWhenNotNull.
 */
using DriverApp.Services.ErrorTracking;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DriverApp.Services.Api.Commands;
using DriverApp.Services.Api.Dto;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;

namespace DriverApp.Services.Api
{
    internal class DriverClient : ApiClientBase, IDriverClient
    {
        public DriverClient(ApiClientOptions options, IDriverAppTelemetryClient telemetryClient)
            : base(options, telemetryClient)
        {
            // Assigned in the constructor, so the inherited ApiVersion is already set when any
            // request method of this client runs.
            ApiVersion = 20231120;
        }

        public async Task<DriverSchedule> GetSchedule()
        {
            const string path = "api/driver/schedule/my";
            var response = await GetAsJsonAsync<DriverSchedule>(path).ConfigureAwait(false);
            return response;
        }

        public async Task<DriverActivity> GetActivity(Guid activityId)
        {
            // Interpolating a Guid uses its default hyphenated format, so the id fills a
            // 36-character path segment. Every activity path below is built the same way.
            string path = $"api/driver/activities/{activityId}";
            var response = await GetAsJsonAsync<DriverActivity>(path).ConfigureAwait(false);
            return response;
        }

        public async Task<DepotList> GetDepots()
        {
            const string path = "api/driver/depots";
            var response = await GetAsJsonAsync<DepotList>(path).ConfigureAwait(false);
            return response;
        }

        public async Task<Driver> WhoAmI()
        {
            const string path = "api/driver/whoami";
            var response = await GetAsJsonAsync<Driver>(path).ConfigureAwait(false);
            return response;
        }

        public async Task<bool> PostDriverEnRoute(Guid activityId, MessageModelDriverEnRoute enRouteMessage)
        {
            string path = $"api/driver/{activityId}/enroutedriverreport";

            // Any response body is discarded. The method returns true only after the post
            // completes, and an exception from PostAsJsonAsync propagates instead of producing a
            // false result. The same holds for every bool-returning post and put in this class.
            await PostAsJsonAsync(path, enRouteMessage).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> PostDriverArrived(Guid activityId, MessageModelDriverArrived arrivedMessage)
        {
            string path = $"api/driver/{activityId}/arriveddriverreport";

            await PostAsJsonAsync(path, arrivedMessage).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> PostDriverStartedActivity(Guid activityId, MessageModelActivityStarted activityStartedMessage)
        {
            string path = $"api/driver/{activityId}/activitystarteddriverreport";

            await PostAsJsonAsync(path, activityStartedMessage).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> PostDriverActivityDone(Guid activityId, MessageModelActivityDone activityDoneMessage)
        {
            string path = $"api/driver/{activityId}/activitydonedriverreport";

            await PostAsJsonAsync(path, activityDoneMessage).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> PostDriverActivityQuickUnloadActivityDone(Guid activityId,
            MessageModelActivityDone activityDoneMessage)
        {
            var path = $"api/driver/{activityId}/quick-unload-activity-done";
            await PostAsJsonAsync(path, activityDoneMessage).ConfigureAwait(false);
            return true;
        }

        public async Task<bool> SetFinalDestination(Guid activityId, MessageModelPostFinalDestination destination)
        {
            string path = $"api/driver/{activityId}/finaldestination/v2";

            await PostAsJsonAsync(path, destination).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> PostInsurance(Guid activityId, MessageModelDriverInsurance insuranceInformation)
        {
            string path = $"api/driver/{activityId}/driverinsurance";

            await PostAsJsonAsync(path, insuranceInformation).ConfigureAwait(false);

            return true;
        }

        [SuppressMessage("ReSharper", "IdentifierTypo", Justification = "Official spelling")]
        public async Task<bool> PostChecklist(Guid activityId, MessageModelChecklist checklist)
        {
            string path = $"api/driver/{activityId}/checklist";

            await PostAsJsonAsync(path, checklist).ConfigureAwait(false);

            return true;
        }

        public async Task<NoteLocation> PostComment(Guid activityId, MessageModelComment comment)
        {
            string path = $"api/driver/{activityId}/comment";

            // Unlike the other activity posts, this overload names a response type and returns the
            // NoteLocation the server sends back.
            var response = await PostAsJsonAsync<MessageModelComment, NoteLocation>(path, comment).ConfigureAwait(false);
            return response;
        }

        public async Task<bool> PostVehicleDetails(Guid activityId, MessageModelVehicleDetails vehicleDetails)
        {
            var path = $"api/driver/{activityId}/vehicledetails/v2";

            await PostAsJsonAsync(path, vehicleDetails).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> AddAttachment(Guid activityId, AttachmentModel attachmentModel, Stream image, CancellationToken ct = default(CancellationToken))
        {
            string path = $"api/driver/{activityId}/attachment/v2";

            // Disposing content at the end of the block also disposes the parts added to it,
            // including the StreamContent. The image reaches that StreamContent only through
            // NonDisposingStreamWrapper.
            using (var content = new MultipartFormDataContent())
            {
                // The image part is named Image and carries the attachment's file name as its
                // filename, so it goes as a file upload; the other parts are plain text fields.
                content.Add(new StreamContent(new NonDisposingStreamWrapper(image)), "Image", attachmentModel.FileName);
                // These part names include literal double quotes, unlike the Image part name.
                content.Add(new StringContent(attachmentModel.FileName), "\"Filename\"");
                content.Add(new StringContent(attachmentModel.OrderId.ToString()), "\"OrderId\"");
                content.Add(new StringContent(attachmentModel.ContentType), "\"ContentType\"");
                // The invariant culture and a fixed pattern keep the text independent of device
                // settings: year-month-day, T, 24-hour time with milliseconds, then K for the
                // value's time zone information.
                content.Add(new StringContent(attachmentModel.CreatedAt.ToString("yyyy-MM-ddTHH:mm:ss.fffK", CultureInfo.InvariantCulture)), "\"CreatedAt\"");
                // Format G gives the general form, which for an enum value is its member name
                // rather than its number.
                content.Add(new StringContent(attachmentModel.Type.ToString("G")), "\"Type\"");
                content.Add(new StringContent(attachmentModel.DocumentId.ToString()), "\"DocumentId\"");

                // The cancellation token reaches only this multipart upload; no other method in
                // this class accepts one.
                await PostAsMultipartFormDataAsync(path, content, ct).ConfigureAwait(false);
            }

            return true;
        }

        public async Task<bool> PostOrderIsEmptyRide(Guid orderId, Guid activityId, MessageModelText comment)
        {
            // Empty-ride paths carry both the order id and the activity id. The IM variant differs
            // only in its final route segment.
            string path = $"api/driver/{orderId}/{activityId}/emptyride-with-comment";

            await PostAsJsonAsync(path, comment).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> PostImOrderIsEmptyRide(Guid imOrderId, Guid activityId, MessageModelText comment)
        {
            string path = $"api/driver/{imOrderId}/{activityId}/im-emptyride-with-comment";

            await PostAsJsonAsync(path, comment).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> PutSignature(Guid activityId, MessageModelSignature signature)
        {
            string path = $"api/driver/{activityId}/signature";

            // Signature is the only write in this class sent with PUT rather than POST.
            await PutAsJsonAsync(path, signature).ConfigureAwait(false);

            return true;
        }

        public async Task<bool> PostDamage(Guid activityId, SetDamage damage)
        {
            string path = $"api/driver/{activityId}/setdamage";

            await PostAsJsonAsync(path, damage).ConfigureAwait(false);

            return true;
        }

        /// <summary>
        /// The autograph is not tied to an activity; the same path is used to post it and to read
        /// it back.
        /// </summary>
        public async Task<bool> PostAutograph(AutographModel model)
        {
            const string path = "api/driver/autograph";

            await PostAsJsonAsync(path, model).ConfigureAwait(false);

            return true;
        }

        public async Task<AutographModel> GetAutograph()
        {
            const string path = "api/driver/autograph";

            var response = await GetAsJsonAsync<AutographModel>(path).ConfigureAwait(false);

            return response;
        }

        public async Task<IEnumerable<LocationSearchResult>> GetLocationSearchResults(string query, string countryCode, Position geolocation, string sessionToken = null)
        {
            // The query parameter always comes first after the question mark, so each optional
            // parameter is appended with a leading ampersand. For example, query "main st" with
            // countryCode "NL", no geolocation and no session token gives
            // api/driver/locations/search?query=main+st&countryCode=NL, since UrlEncode turns
            // spaces into plus signs.
            var pathBuilder = new StringBuilder("api/driver/locations/search?query=");
            pathBuilder.Append(WebUtility.UrlEncode(query));
            AddQueryParameterWhenNotNull(pathBuilder, "countryCode", countryCode);
            // A null geolocation makes the whole conditional chain null, so latitude and longitude
            // are left out. Otherwise invariant formatting writes a dot as the decimal separator
            // whatever the device culture, e.g. 4.5.
            AddQueryParameterWhenNotNull(pathBuilder, "latitude", geolocation?.Latitude.ToString(CultureInfo.InvariantCulture));
            AddQueryParameterWhenNotNull(pathBuilder, "longitude", geolocation?.Longitude.ToString(CultureInfo.InvariantCulture));
            AddQueryParameterWhenNotNull(pathBuilder, "sessionToken", sessionToken);
            var path = pathBuilder.ToString();

            var response = await GetAsJsonAsync<IEnumerable<LocationSearchResult>>(path).ConfigureAwait(false);

            return response;
        }

        public async Task<LocationSearchResultDetails> GetLocationSearchResultDetails(
            LocationSource source,
            string reference,
            string sessionToken = null)
        {
            // The source is written in its G format. A null sessionToken interpolates as an empty
            // string, so the path then ends in sessionToken= with no value.
            var path = $"api/driver/locations/{source:G}/{reference}?&sessionToken={sessionToken}";

            var response = await GetAsJsonAsync<LocationSearchResultDetails>(path).ConfigureAwait(false);

            return response;
        }

        public async Task<List<Customer>> GetCustomers()
        {
            const string path = "api/driver/customers";

            var response = await GetAsJsonAsync<CustomerList>(path).ConfigureAwait(false);

            // The server wraps the customers in a CustomerList, and only its Customers list is
            // returned.
            return response.Customers;
        }

        public async Task<SalvorCompletedAssignmentList> GetCompletedAssignments()
        {
            const string path = "api/driver/completed-assignments";

            var response = await GetAsJsonAsync<SalvorCompletedAssignmentList>(path).ConfigureAwait(false);

            return response;
        }

        public async Task<bool> PostPushNotificationTest(bool isPriority)
        {
            const string path = "api/driver/push-notification-test";

            /* Currently the api doesn't need any kind of identification in the request body. If we want to send
            * specific test push notificationst to only certain people, we have to extend this so the clients
            * register at the api and they get the test push notification when they are identificated */
            var commandContent = new SendTestPushNotification { IsPriority = isPriority };

            await PostAsJsonAsync(path, commandContent).ConfigureAwait(false);

            return true;
        }

        public async Task<TransportAfterFirstServiceModel> GetOrderHasTransportAfterFirstService(Guid activityId)
        {
            // Here activityId goes in the query string, not in the path as in the other activity
            // calls.
            var path = $"api/driver/transport-after-first-service?activityId={activityId}";
            var response = await GetAsJsonAsync<TransportAfterFirstServiceModel>(path).ConfigureAwait(false);
            return response;
        }

        private static void AddQueryParameterWhenNotNull(StringBuilder builder, string name, string value)
        {
            // Only null skips the parameter; an empty string is still appended as name= with an
            // empty value.
            if (value == null)
            {
                return;
            }

            builder.Append("&")
                .Append(name)
                .Append("=")
                .Append(WebUtility.UrlEncode(value));
        }
    }
}
