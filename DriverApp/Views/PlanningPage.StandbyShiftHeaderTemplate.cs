/*
 * Builds the header template for standby shifts in the planning list. Each header is a vertical
 * stack of four labels bound to a PlanningStandbyShiftCardListHeader: two to its own Title and
 * BeginEndDate, and two to properties of its nested StandbyShift.
 */
using DriverApp.Models.PlanningPage;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DriverApp.Domain;
using DriverApp.ViewModels.Planning;
using Microsoft.Extensions.Logging;
using ReactiveUI.XamForms;
using Rg.Plugins.Popup.Pages;
using Serilog;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    public partial class PlanningPage : ReactiveContentPage<PlanningViewModel>
    {
        private static DataTemplate CreateStandbyShiftHeaderTemplate()
        {
            // The delegate runs once for each header the list creates, so every header gets its
            // own labels rather than sharing instances.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, nameof(PlanningStandbyShiftCardListHeader.Title));

                var beginEndDateLabel = new Label();
                beginEndDateLabel.SetBinding(Label.TextProperty, nameof(PlanningStandbyShiftCardListHeader.BeginEndDate));

                var locationLabel = new Label();
                // Using nameof for both parts of the dotted path turns a property rename into a
                // compile error. The path resolves to "StandbyShift.LocationDescription".
                locationLabel.SetBinding(Label.TextProperty,
                    nameof(PlanningStandbyShiftCardListHeader.StandbyShift) + "." + nameof(DriverStandbyShift.LocationDescription));

                var orderNoteLabel = new Label();
                orderNoteLabel.SetBinding(Label.TextProperty,
                    nameof(PlanningStandbyShiftCardListHeader.StandbyShift) + "." + nameof(DriverStandbyShift.OrderNote));

                // The labels are stacked top to bottom in the order listed.
                return new StackLayout
                {
                    Children =
                    {
                        titleLabel,
                        beginEndDateLabel,
                        locationLabel,
                        orderNoteLabel
                    }
                };
            });
        }
    }
}
