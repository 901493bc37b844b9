/*
 * Night planning service contract: State streams NightPlanningState, while the methods post,
 * assign, accept and reload. Assign takes three string ids instead of the client's
 * AssignNightModeJob command.
 */
using System.Threading.Tasks;
using DriverApp.Services.Api.Commands;
using System.Collections.Generic;
using DriverApp.Services.Api.Dto;
using System;

namespace DriverApp.Services
{
    public interface INightPlanningService
    {
        IObservable<NightPlanningState> State { get; }
        Task PostOrder(PostOrder command);
        Task Assign(string jobId, string salvorId, string vehiceId);
        Task Accept(string orderId);
        Task Reload();
        Task<List<EmployeeListItem>> GetSalvors();
        Task<List<TowingVehicleListItem>> GetTowingVehicles();
    }
}
