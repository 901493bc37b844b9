/*
 * Keeps the night-planning screen state in a BehaviorSubject, so every subscriber to State first
 * gets the latest snapshot. Reload publishes a loading copy of the current data and fetches
 * orders, then assigned jobs. It then publishes a fresh snapshot, or on failure restores the
 * earlier one and rethrows. Each command reloads only after its API call succeeds; if the call
 * throws, state is left as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Commands;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services
{
    public class NightPlanningService : INightPlanningService
    {
        private readonly INightPlanningClient _client;
        private readonly IAuthenticationService _authenticationService;
        private readonly BehaviorSubject<NightPlanningState> _state = new BehaviorSubject<NightPlanningState>(new NightPlanningState());

        public NightPlanningService(INightPlanningClient client, IAuthenticationService authenticationService)
        {
            _client = client;
            _authenticationService = authenticationService;
        }

        /// <summary>
        /// AsObservable hides the subject, so consumers cannot push states of their own.
        /// </summary>
        public IObservable<NightPlanningState> State => _state.AsObservable();

        public async Task Reload()
        {
            var current = _state.Value;
            _state.OnNext(new NightPlanningState { IsLoading = true, NightModeEnabled = current.NightModeEnabled, Orders = current.Orders, AssignedJobs = current.AssignedJobs });

            try
            {
                var orders = await _client.GetNightPlanningOrders().ConfigureAwait(false);
                var assignedJobs = await _client.GetNightPlanningAssignedJobs().ConfigureAwait(false);

                // Null replies become night mode off and empty lists; IsLoading is not set here,
                // so it keeps the class's default.
                _state.OnNext(new NightPlanningState
                {
                    NightModeEnabled = orders?.NightModeEnabled ?? false,
                    Orders = orders?.Items ?? new List<NightPlanningOrder>(),
                    AssignedJobs = assignedJobs?.Items ?? new List<NightPlanningAssignedJob>()
                });
            }
            catch
            {
                // Puts back the snapshot taken before the loading state, then lets the caller see
                // the error.
                _state.OnNext(current);
                throw;
            }
        }

        public async Task PostOrder(PostOrder command)
        {
            await _client.PostOrder(command).ConfigureAwait(false);
            await Reload().ConfigureAwait(false);
        }

        public async Task Accept(string orderId)
        {
            await _client.Accept(orderId).ConfigureAwait(false);
            await Reload().ConfigureAwait(false);
        }

        public async Task Assign(string jobId, string salvorId, string vehiceId)
        {
            var user = await _authenticationService.GetCurrentUser().ConfigureAwait(false);
            // A missing user, a missing claim or a non-numeric value leaves tenantId at 0, which
            // is still sent.
            int.TryParse(user?.Principal?.FindFirst("tenantId")?.Value, out var tenantId);

            await _client.Assign(new AssignNightModeJob { Id = jobId, TenantId = tenantId, SalvorId = salvorId, TowingVehicleId = vehiceId }).ConfigureAwait(false);
            await Reload().ConfigureAwait(false);
        }

        public Task<List<EmployeeListItem>> GetSalvors() => _client.GetSalvors();

        public Task<List<TowingVehicleListItem>> GetTowingVehicles() => _client.GetTowingVehicles();
    }
}
