/*
 * Completed-assignments list entry holding one fixed date; since it is not a job card, the
 * selector gives it the Date template.
 */
using System;

namespace DriverApp.Models.CompletedAssignments
{
    public class DateCompletedAssignmentCard : CompletedAssignmentCard
    {
        public DateTimeOffset Date { get; }

        public DateCompletedAssignmentCard(DateTimeOffset date)
        {
            Date = date;
        }
    }
}
