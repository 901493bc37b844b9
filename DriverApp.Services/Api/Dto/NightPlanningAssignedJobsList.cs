/*
 * Wraps the assigned jobs in a list that starts empty rather than null.
 */
namespace DriverApp.Services.Api.Dto
{
using System.Collections.Generic;

    public class NightPlanningAssignedJobsList
    {
        public List<NightPlanningAssignedJob> Items { get; set; } = new List<NightPlanningAssignedJob>();
    }
}
