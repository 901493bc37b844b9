/*
 * Issues the night-planning requests: reading open orders and assigned jobs, posting a new order,
 * accepting an order, assigning a job, and loading the salvor and towing-vehicle lists. The list
 * endpoints return envelopes, and the Items of EmployeeList and TowingVehicleList are unwrapped
 * before they are returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DriverApp.Services.Api.Commands;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;

namespace DriverApp.Services.Api
{
    public class NightPlanningClient : ApiClientBase, INightPlanningClient
    {
        public NightPlanningClient(ApiClientOptions options, IDriverAppTelemetryClient telemetryClient)
            : base(options, telemetryClient)
        {
            ApiVersion = 20231120;
        }

        public async Task<NightPlanningOrderList> GetNightPlanningOrders()
        {
            const string path = "api/nightplanning/orders";

            var response = await GetAsJsonAsync<NightPlanningOrderList>(path).ConfigureAwait(false);
            return response;
        }

        public async Task<NightPlanningAssignedJobsList> GetNightPlanningAssignedJobs()
        {
            const string path = "api/nightplanning/assigned-jobs";
            var response = await GetAsJsonAsync<NightPlanningAssignedJobsList>(path).ConfigureAwait(false);
            return response;
        }

        public async Task PostOrder(PostOrder command)
        {
            const string path = "api/nightplanning/orders";
            // The explicit object type argument fixes the generic payload type as object instead
            // of letting it be inferred as PostOrder.
            await PostAsJsonAsync<object>(path, command).ConfigureAwait(false);
        }

        public async Task Accept(string orderId)
        {
            var path = $"api/nightplanning/orders/{orderId}/accept";
            // Accepting needs no payload. The null is cast to object so the generic payload type
            // can be inferred.
            await PostAsJsonAsync(path, (object)null).ConfigureAwait(false);
        }

        public async Task Assign(AssignNightModeJob command)
        {
            // The route takes its job id from command.Id, and the whole command is still posted as
            // the body.
            var path = $"api/nightplanning/jobs/{command.Id}/assign";
            await PostAsJsonAsync(path, command).ConfigureAwait(false);
        }

        public async Task<List<EmployeeListItem>> GetSalvors()
        {
            const string path = "api/employees/salvors";
            var response = await GetAsJsonAsync<EmployeeList>(path).ConfigureAwait(false);
            return response.Items;
        }

        public async Task<List<TowingVehicleListItem>> GetTowingVehicles()
        {
            const string path = "api/towingvehicles";
            var response = await GetAsJsonAsync<TowingVehicleList>(path).ConfigureAwait(false);
            return response.Items;
        }
    }
}
