/*
 * Wraps employee list items; Items starts empty rather than null.
 */
using System.Collections.Generic;

namespace DriverApp.Services.Api.Dto
{
    public class EmployeeList
    {
        public List<EmployeeListItem> Items { get; set; } = new List<EmployeeListItem>();
    }
}
