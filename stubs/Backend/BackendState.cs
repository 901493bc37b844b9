// Stand-in for the company's back end: its data, held in memory and loaded fresh from a seed file at each start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Domain = DriverApp.Domain;

namespace Backend
{
    public class BackendState
    {
        public static readonly JsonSerializerSettings JsonSettings = CreateJsonSettings();

        public bool NightModeEnabled { get; set; }

        public string PortalUrl { get; set; }

        public List<BackendUser> Users { get; set; } = new List<BackendUser>();

        public List<DriverActivity> Activities { get; set; } = new List<DriverActivity>();

        public List<StoredDocument> Documents { get; set; } = new List<StoredDocument>();

        public List<Depot> Depots { get; set; } = new List<Depot>();

        public List<Customer> Customers { get; set; } = new List<Customer>();

        public List<EmployeeListItem> Salvors { get; set; } = new List<EmployeeListItem>();

        public List<TowingVehicleListItem> TowingVehicles { get; set; } = new List<TowingVehicleListItem>();

        public List<InsuranceCompany> InsuranceCompanies { get; set; } = new List<InsuranceCompany>();

        public CauseAndSolutionsDto CauseAndSolutions { get; set; } = new CauseAndSolutionsDto();

        public List<NightPlanningOrder> NightPlanningOrders { get; set; } = new List<NightPlanningOrder>();

        public List<NightPlanningAssignedJob> AssignedJobs { get; set; } = new List<NightPlanningAssignedJob>();

        public List<Place> Places { get; set; } = new List<Place>();

        public Dictionary<string, List<JObject>> AppCenterReleases { get; set; } = new Dictionary<string, List<JObject>>();

        public List<ReceivedMessage> Messages { get; set; } = new List<ReceivedMessage>();

        public List<PushTest> PushTests { get; set; } = new List<PushTest>();

        public static BackendState Load(string path)
        {
            var state = JsonConvert.DeserializeObject<BackendState>(File.ReadAllText(path), JsonSettings);
            state.AppCenterReleases = new Dictionary<string, List<JObject>>(state.AppCenterReleases, StringComparer.OrdinalIgnoreCase);
            foreach (var user in state.Users)
            {
                user.Roles ??= new List<string>();
                user.Route ??= new List<List<PlannedActivity>>();
                user.StandbyShifts ??= new List<DriverStandbyShiftDto>();
                user.CompletedAssignments ??= new List<SalvorCompletedAssignmentListItem>();
                user.DeviceTokens ??= new List<string>();
            }

            foreach (var activity in state.Activities)
            {
                activity.Contacts ??= new List<Domain.ContactInfo>();
                activity.LinkedOrders ??= new List<LinkedOrder>();
                activity.InterimLocations ??= new List<OrderLocation>();
                activity.Attachments ??= new List<Attachment>();
                activity.Comments ??= new List<Comment>();
                activity.Checklist ??= new Checklist();
                activity.Signature ??= new Signature();
                activity.Damage ??= new Domain.Damage();
                activity.Damage.DamageLocations ??= new List<Domain.DamageLocation>();
                foreach (Domain.AdditionalDamageTypes type in Enum.GetValues(typeof(Domain.AdditionalDamageTypes)))
                {
                    activity.Damage.AdditionalDamage.TryAdd(type, Domain.AdditionalDamageOptionTypes.None);
                }
            }

            return state;
        }

        public BackendUser FindUser(Guid id) => Users.FirstOrDefault(x => x.Id == id);

        public DriverActivity FindActivity(Guid id) => Activities.FirstOrDefault(x => x.Id == id);

        private static JsonSerializerSettings CreateJsonSettings()
        {
            var settings = new ApiClientOptions(null).JsonSettings;
            settings.Converters.Add(new StringEnumConverter());
            return settings;
        }
    }

    public class BackendUser
    {
        public Guid Id { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Name { get; set; }

        public List<string> Roles { get; set; }

        public string TenantId { get; set; }

        public Guid? DepotId { get; set; }

        public List<List<PlannedActivity>> Route { get; set; }

        public List<DriverStandbyShiftDto> StandbyShifts { get; set; }

        public List<SalvorCompletedAssignmentListItem> CompletedAssignments { get; set; }

        public List<string> DeviceTokens { get; set; }

        public string Autograph { get; set; }

        public bool IsInRole(string role) => Roles.Contains(role);
    }

    public class StoredDocument
    {
        public Guid DocumentId { get; set; }

        public Guid OrderId { get; set; }

        public Guid? ActivityId { get; set; }

        public string FileName { get; set; }

        public string ContentType { get; set; }

        public DateTime CreatedAt { get; set; }

        public byte[] Data { get; set; }

        public long Size => Data?.LongLength ?? 0;

        public bool ShouldSerializeData() => false;
    }

    public class Place
    {
        public LocationSource Source { get; set; }

        public string Reference { get; set; }

        public string Name { get; set; }

        public Address Address { get; set; }

        public Coordinate Coordinates { get; set; }

        public string EmailAddress { get; set; }

        public string PlaceId { get; set; }

        public List<string> Types { get; set; }

        public string FormattedAddress => Address == null
            ? Name
            : $"{Address.StreetName} {Address.HouseNumber}, {Address.PostalCode} {Address.City}, {Address.Country?.Name}";
    }

    public class ReceivedMessage
    {
        public Guid ActivityId { get; set; }

        public string Report { get; set; }

        public Guid UserId { get; set; }

        public DateTimeOffset ReceivedAt { get; set; }

        public JToken Body { get; set; }
    }

    public class PushTest
    {
        public Guid UserId { get; set; }

        public bool IsPriority { get; set; }

        public DateTimeOffset ReceivedAt { get; set; }

        public List<string> DeviceTokens { get; set; }
    }
}
