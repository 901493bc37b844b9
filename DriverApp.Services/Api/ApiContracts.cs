/*
 * Declares the asynchronous contracts for calls to the backend: authentication and device-token
 * registration, the cause-and-solutions catalog, driver activity reporting and lookups, insurance
 * companies, and night-mode planning. Most driver reporting calls are keyed by an activity Guid,
 * carry one message model and answer with a bool. Reads return DTOs from
 * DriverApp.Services.Api.Dto. The interfaces hold no state, and nothing here fixes an order of
 * calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DriverApp.Services.Api.Dto;
using Refit;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using DriverApp.Services.Api.Commands;
using System.IO;
using Plugin.Geolocator.Abstractions;
using System;
using System.Threading;

namespace DriverApp.Services.Api
{
    public static class ApiConstants
    {
        /// <summary>
        /// A const, so referencing assemblies copy the number in at build time and must be rebuilt
        /// to see a change.
        /// </summary>
        public const int LATEST_VERSION = 20231120;
    }

    public interface IAuthenticationClient
    {
        Task<AuthTokenResponse> Authenticate(string username, string password);

        /// <summary>
        /// Takes the refresh token as a plain string and answers with a new AuthTokenResponse, the
        /// same shape Authenticate returns.
        /// </summary>
        Task<AuthTokenResponse> Refresh(string refreshToken);

        Task Logout();

        /// <summary>
        /// Register and delete both take the token string and both answer with a
        /// DeviceRegistration.
        /// </summary>
        Task<DeviceRegistration> PostRegisterFbToken(string token);

        Task<DeviceRegistration> DeleteFbToken(string token);
    }

    public interface ICauseAndSolutionsClient
    {
        Task<CauseAndSolutionsDto> GetCauseAndSolutions();
    }

    public interface IDriverClient
    {
        Task<DriverSchedule> GetSchedule();

        Task<DriverActivity> GetActivity(Guid activityId);

        Task<DepotList> GetDepots();

        Task<Driver> WhoAmI();

        Task<bool> PostDriverEnRoute(Guid activityId, MessageModelDriverEnRoute enRouteMessage);

        Task<bool> PostDriverArrived(Guid activityId, MessageModelDriverArrived arrivedMessage);

        Task<bool> PostDriverStartedActivity(Guid activityId, MessageModelActivityStarted activityStartedMessage);

        Task<bool> PostDriverActivityDone(Guid activityId, MessageModelActivityDone activityDoneMessage);

        Task<bool> PostDriverActivityQuickUnloadActivityDone(Guid activityId, MessageModelActivityDone model);

        Task<bool> SetFinalDestination(Guid activityId, MessageModelPostFinalDestination destination);

        Task<bool> PostInsurance(Guid activityId, MessageModelDriverInsurance insuranceInformation);

        Task<bool> PostChecklist(Guid activityId, MessageModelChecklist checklist);

        Task<NoteLocation> PostComment(Guid activityId, MessageModelComment comment);

        Task<bool> PostVehicleDetails(Guid activityId, MessageModelVehicleDetails vehicleDetails);

        /// <summary>
        /// The two empty-ride calls are the only driver calls here that take an order id besides
        /// the activity id.
        /// </summary>
        Task<bool> PostOrderIsEmptyRide(Guid orderId, Guid activityId, MessageModelText comment);

        Task<bool> PostImOrderIsEmptyRide(Guid orderId, Guid activityId, MessageModelText comment);

        Task<bool> PutSignature(Guid activityId, MessageModelSignature consignmentNote);

        Task<bool> PostDamage(Guid activityId, SetDamage damage);

        Task<bool> PostAutograph(AutographModel model);

        Task<AutographModel> GetAutograph();

        /// <summary>
        /// The image goes as a separate Stream next to its AttachmentModel. The token defaults to
        /// none, so the upload can't be cancelled unless a token is passed.
        /// </summary>
        Task<bool> AddAttachment(Guid activityId, AttachmentModel attachmentModel, Stream image, CancellationToken ct = default(CancellationToken));

        /// <summary>
        /// sessionToken may be left null, and the same token can be passed on to
        /// GetLocationSearchResultDetails.
        /// </summary>
        Task<IEnumerable<LocationSearchResult>> GetLocationSearchResults(string query, string countryCode, Position geolocation, string sessionToken = null);

        Task<LocationSearchResultDetails> GetLocationSearchResultDetails(LocationSource source, string reference, string sessionToken = null);

        Task<List<Customer>> GetCustomers();

        Task<SalvorCompletedAssignmentList> GetCompletedAssignments();

        Task<bool> PostPushNotificationTest(bool isPriority);

        Task<TransportAfterFirstServiceModel> GetOrderHasTransportAfterFirstService(Guid activityId);
    }

    public interface IInsuranceCompaniesClient
    {
        Task<List<InsuranceCompany>> GetInsuranceCompanies();
    }

    public interface INightPlanningClient
    {
        Task<NightPlanningOrderList> GetNightPlanningOrders();

        Task<NightPlanningAssignedJobsList> GetNightPlanningAssignedJobs();

        Task PostOrder(PostOrder command);

        /// <summary>
        /// Accept takes the order id as a string, while the driver calls use Guid ids.
        /// </summary>
        Task Accept(string orderId);

        Task Assign(AssignNightModeJob command);

        Task<List<EmployeeListItem>> GetSalvors();

        Task<List<TowingVehicleListItem>> GetTowingVehicles();
    }
}
