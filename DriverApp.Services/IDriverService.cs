/*
 * Driver service contract in domain terms: callers pass ids, a Position and domain objects, and
 * get domain results, bools or DTOs back. Most reporting methods take an order id, an activity id
 * and the current Position. The matching IDriverClient calls take only the activity id and a
 * message model. Read methods take a refresh flag that defaults to false, and Events exposes the
 * service's notifications.
 */
using DriverApp.Domain;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Events;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ChecklistItem = DriverApp.Domain.ChecklistItem;
using PersonDetails = DriverApp.Domain.PersonDetails;

namespace DriverApp.Services
{
    public interface IDriverService
    {
        IDriverServiceEvents Events { get; }
        Task<PlanningList> GetSchedule(bool forceRefresh = false);

        Task<ActivityDetails> GetActivityDetails(Guid activityId, bool refresh = false);

        /// <summary>
        /// Takes the same parameters as GetActivityDetails but returns no value.
        /// </summary>
        Task RefreshActivityDetails(Guid activityId, bool refresh = false);

        Task<string> GetAutograph(bool refresh = false);

        Task RefreshAutograph(bool refresh = false);

        /// <summary>
        /// Takes the destination and the vehicle's plate, make, model and foreign flag, along with
        /// the position and activity type.
        /// </summary>
        Task<bool> ReportEnroute(Guid orderId, Guid activityId, Position geolocation, bool isIm, VehicleLocation destination, string licensePlate, string vehicleMake, string vehicleModel, bool licensePlateIsForeign, JobActivityType activityType);

        Task<bool> ReportArrived(Guid orderId, Guid activityId, Position geolocation, bool isIm, bool isTriggeredByGeofence);

        Task<bool> ReportStarted(Guid orderId, Guid activityId, ActivityStatus state, Position geolocation);

        Task<bool> QuickFinishUnload(Guid orderId, Guid activityId, IReadOnlyCollection<Answer> answers, Position geolocation);

        /// <summary>
        /// Takes the same parameters as QuickFinishUnload. The client's matching done and
        /// quick-unload-done calls both take MessageModelActivityDone.
        /// </summary>
        Task<bool> FinishActivity(Guid orderId, Guid activityId, IReadOnlyCollection<Answer> answers, Position geolocation);

        Task<DepotList> GetDepots(bool refresh = false);

        /// <summary>
        /// Returns a Guid, whereas IDriverClient.PostComment answers with a NoteLocation.
        /// </summary>
        Task<Guid> TakeNote(Guid orderId, Guid activityId, string note, Position geolocation);

        Task<bool> UpdateDestination(Guid orderId, Guid activityId, Domain.Address destination, string destinationName, string placeId, Domain.Coordinate destinationCoords, Position geolocation, string emailAddress);

        Task<bool> UpdateInsuranceInformation(Guid orderId, Guid activityId, PersonDetails driver, PersonDetails insuranceHolder, bool driverIsInsuranceHolder, Position geolocation);

        Task<bool> SaveChecklist(Guid orderId, Guid activityId, IEnumerable<ChecklistItem> checklist, Position geolocation);

        Task<bool> SaveVehicleInformation(Guid orderId, Guid activityId, VehicleDetails vehicleDetails, Position geolocation);

        Task<bool> SendOrderIsEmptyRide(Guid orderId, Guid activityId, string comment, Position geolocation);

        Task<bool> SendImOrderIsEmptyRide(Guid orderId, Guid activityId, string text, Position geolocation);

        Task<bool> SaveSignature(Guid orderId, Guid activityId, Domain.Signature signature, Position geolocation);

        /// <summary>
        /// Takes no order id or position, unlike SaveChecklist or SaveSignature.
        /// SetDamage.FromDamage gives the command shape for the domain Damage.
        /// </summary>
        Task<bool> SaveDamage(Guid activityId, Domain.Damage damage);

        /// <summary>
        /// Takes raw bytes, while GetAutograph returns a string.
        /// </summary>
        Task<bool> SaveAutograph(byte[] autograph);

        Task<bool> UploadImage(Guid orderId, Guid activityId, Guid documentId, Stream image, Position geolocation, CancellationToken ct = default);

        /// <summary>
        /// Here Position is optional and comes last, whereas IDriverClient's search takes it before
        /// an optional session token.
        /// </summary>
        Task<List<Domain.LocationSearchResult>> GetLocationSearchResults(string query, string countryCode, string sessionToken, Position geolocation = null);

        Task<Domain.LocationSearchResultDetails> GetLocationSearchResultDetails(Domain.LocationSource searchResultSource, string searchResultReference, string sessionToken);

        Task<List<Customer>> GetCustomers(bool refresh = false);

        Task<SalvorCompletedAssignmentList> GetCompletedAssignments();

        Task<bool> PostPushNotificationTest(bool isPriority);

        Task<TransportAfterFirstServiceModel> GetOrderHasTransportAfterFirstService(Guid activityId);
    }
}
