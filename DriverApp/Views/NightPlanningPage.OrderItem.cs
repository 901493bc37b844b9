/*
 * Builds in code the view for one order in the night planning list, binding each property by name
 * to a NightPlanningListItemViewModel that it expects as its binding context. The view stacks a
 * tappable header, an assignment section, customer, location and note lines, and two buttons that
 * open the same assign modal. Markers, sections, the note and the buttons are shown or hidden by
 * bound view model flags, so the layout follows those values and the view keeps no state of its
 * own.
 */
using DriverApp.ViewModels.NightPlanning;
using ReactiveUI.XamForms;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NightPlanningPage : ReactiveContentPage<NightPlanningViewModel>
    {
        /// <summary>
        /// Every call returns a new view tree with no binding context set; its bindings resolve
        /// only once a list item view model becomes the BindingContext, which child elements
        /// inherit.
        /// </summary>
        private static View CreateOrderItemView()
        {
            var assignedMarker = new BoxView { WidthRequest = 6 };
            assignedMarker.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsAssigned));

            // Through InvertedBoolConverter this marker is visible exactly when the first one is
            // hidden, so one of the two always shows: IsAssigned true shows the first, false shows
            // this one.
            var unassignedMarker = new BoxView { WidthRequest = 6 };
            unassignedMarker.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsAssigned), BindingMode.OneWay, new InvertedBoolConverter());

            var orderTypeLabel = new Label { FontAttributes = FontAttributes.Bold };
            // ClassId holds the untranslated order type while Text shows the translated one;
            // nothing in this method reads ClassId.
            orderTypeLabel.SetBinding(Element.ClassIdProperty, nameof(NightPlanningListItemViewModel.OrderType));
            orderTypeLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.OrderTypeTranslated));

            var statusLabel = new Label();
            statusLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.OrderStatusTranslated));

            var createdLabel = new Label();
            createdLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.TimestampCreatedFormatted));

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { assignedMarker, unassignedMarker, orderTypeLabel, statusLabel, createdLabel }
            };
            // A tap anywhere in the header row runs the item's OpenContextDialog command; the page
            // itself does not handle the tap.
            var headerTap = new TapGestureRecognizer();
            headerTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(NightPlanningListItemViewModel.OpenContextDialog));
            header.GestureRecognizers.Add(headerTap);

            var assignedLabel = new Label();
            // This label sits inside assignmentSection, which is hidden by the same IsAssigned
            // flag.
            assignedLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsAssigned));
            assignedLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.TimestampAssignedFormatted));

            var driverNameLabel = new Label();
            driverNameLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.AssignedDriverName));

            var towingVehicleTypeLabel = new Label();
            towingVehicleTypeLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.AssignedTowingVehicleType));

            var towingVehicleDescriptionLabel = new Label();
            towingVehicleDescriptionLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.AssignedTowingVehicleDescription));

            var driverSection = new StackLayout
            {
                Children = { driverNameLabel, towingVehicleTypeLabel, towingVehicleDescriptionLabel }
            };
            // The driver and charter sections each have their own flag, so both, either or neither
            // can appear inside the assignment section.
            driverSection.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsDriverAssigned));

            var charterNameLabel = new Label();
            charterNameLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.AssignedCharterName));

            var charterSection = new StackLayout
            {
                Children = { charterNameLabel }
            };
            charterSection.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsCharterAssigned));

            var assignmentSection = new StackLayout
            {
                Children = { assignedLabel, driverSection, charterSection }
            };
            // When IsAssigned is false this hides the whole section, including the driver and
            // charter sections whatever their own flags say.
            assignmentSection.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsAssigned));

            var customerLabel = new Label();
            customerLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.Customer));

            var locationLabel = new Label();
            locationLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.LocationDescription));

            var noteLabel = new Label { FontAttributes = FontAttributes.Italic };
            // IsNotNullOrEmptyConverter hides the note when OrderNote is null or an empty string,
            // so no blank italic line is left in the layout.
            noteLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.OrderNote), BindingMode.OneWay, new IsNotNullOrEmptyConverter());
            noteLabel.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.OrderNote));

            var assignButton = new Button();
            assignButton.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.AssignButtonVisible));
            // Both buttons bind to the same OpenAssignModal command and differ only in their
            // visibility flag and text, so the view model decides which one appears.
            assignButton.SetBinding(Button.CommandProperty, nameof(NightPlanningListItemViewModel.OpenAssignModal));
            assignButton.SetBinding(Button.TextProperty, nameof(NightPlanningListItemViewModel.AssignButtonText));

            var reassignButton = new Button();
            reassignButton.SetBinding(VisualElement.IsVisibleProperty, nameof(NightPlanningListItemViewModel.ReassignButtonVisible));
            reassignButton.SetBinding(Button.CommandProperty, nameof(NightPlanningListItemViewModel.OpenAssignModal));
            reassignButton.SetBinding(Button.TextProperty, nameof(NightPlanningListItemViewModel.ReassignButtonText));

            // The order of these children sets the top-to-bottom order of the item.
            return new StackLayout
            {
                Children =
                {
                    header,
                    assignmentSection,
                    customerLabel,
                    locationLabel,
                    noteLabel,
                    assignButton,
                    reassignButton
                }
            };
        }
    }
}
