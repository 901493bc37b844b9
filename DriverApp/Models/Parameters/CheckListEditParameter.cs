/*
 * Navigation argument carrying the checklist items to edit together with the activity they belong
 * to.
 */
using System.Collections.Generic;

using DriverApp.Domain;

namespace DriverApp.Models.Parameters
{
    public class CheckListEditParameter
    {
        public List<ChecklistItem> CheckListItems { get; set; }

        public ActivityIdParameter Parameter { get; set; }
    }
}
