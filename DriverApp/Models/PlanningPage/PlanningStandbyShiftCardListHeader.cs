/*
 * Planning-list header for a standby shift; its display strings are worked out again from
 * StandbyShift on every read.
 */
using DriverApp.Domain;

namespace DriverApp.Models.PlanningPage
{
    public class PlanningStandbyShiftCardListHeader : CardItem
    {
        public string BeginEndDate
        {
            get
            {
                string beginEndDate = null;

                // Both times are converted to device-local time and shown as 24-hour hours and
                // minutes, so a shift from 22:00 to 06:00 local reads "22:00 - 06:00". A null
                // StandbyShift throws.
                var startDate = this.StandbyShift.StartTime.LocalDateTime.ToString("HH:mm");
                var endDate = this.StandbyShift.EndTime.LocalDateTime.ToString("HH:mm");
                beginEndDate = startDate + " - " + endDate;
                return beginEndDate;
            }
        }

        public string OrderNoteVisibility
        {
            get
            {
                // Returns a visibility keyword: a null, empty or whitespace order note gives
                // "gone", and any other note gives "visible".
                if (string.IsNullOrWhiteSpace(StandbyShift.OrderNote))
                {
                    return "gone";
                }

                return "visible";
            }
        }

        public DriverStandbyShift StandbyShift { get; set; }

        public string Title { get; set; }
    }
}
