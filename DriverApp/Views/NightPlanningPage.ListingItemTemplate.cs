/*
 * Builds in code the DataTemplate for one night-planning list entry: a Frame around a vertical
 * StackLayout whose labels, layouts and buttons are bound by property name to
 * NightPlanningListItemViewModel. Visibility is driven entirely by bindings. IsAssigned switches
 * between the created and assigned timestamp blocks. Optional strings hide their labels when null
 * or empty. Separate flags choose which action buttons appear. Validation warnings render in a
 * nested CollectionView whose item template comes from CreateValidationItemTemplate. Because every
 * path is a nameof expression, renaming a view model property updates these bindings too, but a
 * property that no longer exists stops compiling.
 */
using DriverApp.ViewModels.NightPlanning;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace DriverApp.Views {
    public partial class NightPlanningPage
    {
        /// <summary>
        /// The lambda is the template's factory, so it runs again for every item view the list
        /// creates. Each entry therefore gets its own controls and converter instances, and each
        /// binding resolves against that entry's BindingContext.
        /// </summary>
        private DataTemplate CreateListingItemTemplate() => new DataTemplate(() =>
        {
            // Turns IsAssigned around so "created" elements show only while the order is not yet
            // assigned.
            var invertedBool = new InvertedBoolConverter();
            // Yields true only for a non-null, non-empty string. That lets optional text fields
            // collapse instead of leaving blank rows.
            var notNullOrEmpty = new IsNotNullOrEmptyConverter();

            // header
            var lblCreatedCaption = new Label();
            // Paired with the next binding so that exactly one caption is visible. For example,
            // IsAssigned = false shows this caption and hides the assigned one.
            lblCreatedCaption.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsAssigned), converter: invertedBool);

            var lblAssignedCaption = new Label();
            lblAssignedCaption.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsAssigned));

            var lblDriverHeader = new Label();
            // Shares ShowDriverDetails with DriverGrid further down, so the header marker and the
            // driver block appear and disappear together.
            lblDriverHeader.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.ShowDriverDetails));

            var lblOrderNoteIcon = new Label();
            // Uses the same condition as lblOrderNote below, so the icon shows only when a note is
            // actually displayed.
            lblOrderNoteIcon.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.OrderNote), converter: notNullOrEmpty);

            var lblCauseTypeIcon = new Label();
            // Tied to CauseType in the same way as lblCauseType, keeping the icon and the cause
            // text in step.
            lblCauseTypeIcon.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.CauseType), converter: notNullOrEmpty);

            var lblOrderType = new Label();
            // Both the raw OrderType and its translated form are bound, and both are placed in the
            // header.
            lblOrderType.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.OrderType));

            var lblOrderTypeTranslated = new Label();
            lblOrderTypeTranslated.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.OrderTypeTranslated));

            var lblOrderStatusTranslated = new Label();
            lblOrderStatusTranslated.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.OrderStatusTranslated));

            var lblTimestampCreated = new Label();
            lblTimestampCreated.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.TimestampCreatedFormatted));

            var btnOpenContextDialog = new Button();
            // Only the command is bound here; the button gets no Text or visibility binding, so it
            // is always present in the header.
            btnOpenContextDialog.SetBinding(Button.CommandProperty, nameof(NightPlanningListItemViewModel.OpenContextDialog));

            // timestamps
            var createdLayout = new StackLayout();
            // Carries the same inverted IsAssigned condition as its caption, so the whole created
            // block is hidden once the order is assigned.
            createdLayout.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsAssigned), converter: invertedBool);

            var assignedLayout = new StackLayout();
            assignedLayout.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsAssigned));

            var lblTimestampAssigned = new Label();
            lblTimestampAssigned.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.TimestampAssignedFormatted));

            // Children are added in display order, which puts each caption above its timestamp in
            // these vertical layouts.
            createdLayout.Children.Add(lblCreatedCaption);
            createdLayout.Children.Add(lblTimestampCreated);
            assignedLayout.Children.Add(lblAssignedCaption);
            assignedLayout.Children.Add(lblTimestampAssigned);

            // assigned driver / vehicle
            var assignedDriverLayout = new StackLayout();
            // Depends on IsDriverAssigned, not IsAssigned, so this block can stay hidden on an
            // assigned order that has no driver.
            assignedDriverLayout.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsDriverAssigned));

            var lblAssignedDriver = new Label();
            lblAssignedDriver.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.AssignedDriverName));

            var lblTowingVehicle = new Label();
            lblTowingVehicle.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.AssignedTowingVehicleType));

            var lblTowingVehicleDescription = new Label();
            lblTowingVehicleDescription.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.AssignedTowingVehicleDescription));

            assignedDriverLayout.Children.Add(lblAssignedDriver);
            assignedDriverLayout.Children.Add(lblTowingVehicle);
            assignedDriverLayout.Children.Add(lblTowingVehicleDescription);

            // charter
            var lblCharterDriver = new Label();
            // Visibility and text are two independent bindings on one label. Its flag is separate
            // from IsDriverAssigned, so nothing here stops both the driver and the charter rows
            // from showing at once.
            lblCharterDriver.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.IsCharterAssigned));
            lblCharterDriver.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.AssignedCharterName));

            // order details
            var lblCustomer = new Label();
            lblCustomer.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.Customer));

            var lblLocationDescription = new Label();
            lblLocationDescription.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.LocationDescription));

            var lblVehicleLicencePlate = new Label();
            lblVehicleLicencePlate.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.FormattedLicensePlate));
            // Binding visibility to the same property as the text hides the row when the plate is
            // empty.
            lblVehicleLicencePlate.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.FormattedLicensePlate), converter: notNullOrEmpty);

            var lblVehicleDescription = new Label();
            lblVehicleDescription.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.VehicleDescription));

            // driver details
            var DriverGrid = new StackLayout();
            // Although named like a grid, this is a StackLayout, so its children stack vertically.
            DriverGrid.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.ShowDriverDetails));

            var lblDriverName = new Label();
            lblDriverName.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.DriverName));

            var lblDriverNumber = new Label();
            lblDriverNumber.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.DriverPhone));
            // Hides the phone row when DriverPhone is null or empty while still showing the name.
            lblDriverNumber.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.DriverPhone), converter: notNullOrEmpty);

            DriverGrid.Children.Add(lblDriverName);
            DriverGrid.Children.Add(lblDriverNumber);

            // note and cause
            var lblOrderNote = new Label();
            lblOrderNote.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.OrderNote));
            lblOrderNote.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.OrderNote), converter: notNullOrEmpty);

            var lblCauseType = new Label();
            lblCauseType.SetBinding(Label.TextProperty, nameof(NightPlanningListItemViewModel.CauseType));
            lblCauseType.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.CauseType), converter: notNullOrEmpty);

            // validation
            var ValidationCollectionView = new CollectionView();
            // The warnings list supplies the items. Its visibility comes from the separate
            // HasValidationWarnings flag rather than from the list's own count.
            ValidationCollectionView.SetBinding(ItemsView.ItemsSourceProperty, nameof(NightPlanningListItemViewModel.ValidationWarnings));
            ValidationCollectionView.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.HasValidationWarnings));
            // A fresh nested template is created each time an item is built, because this line
            // runs inside the factory lambda.
            ValidationCollectionView.ItemTemplate = CreateValidationItemTemplate();

            // actions
            var btnAccept = new Button();
            // Visibility, command and caption all come from the view model, so the page decides
            // nothing about when accepting is allowed.
            btnAccept.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.AcceptButtonVisible));
            btnAccept.SetBinding(Button.CommandProperty, nameof(NightPlanningListItemViewModel.AcceptOrder));
            btnAccept.SetBinding(Button.TextProperty, nameof(NightPlanningListItemViewModel.AcceptButtonText));

            var btnAssign = new Button();
            btnAssign.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.AssignButtonVisible));
            // Assign and reassign both run OpenAssignModal. They differ only in their visibility
            // flag and caption.
            btnAssign.SetBinding(Button.CommandProperty, nameof(NightPlanningListItemViewModel.OpenAssignModal));
            btnAssign.SetBinding(Button.TextProperty, nameof(NightPlanningListItemViewModel.AssignButtonText));

            var btnReassign = new Button();
            btnReassign.SetBinding(IsVisibleProperty, nameof(NightPlanningListItemViewModel.ReassignButtonVisible));
            btnReassign.SetBinding(Button.CommandProperty, nameof(NightPlanningListItemViewModel.OpenAssignModal));
            btnReassign.SetBinding(Button.TextProperty, nameof(NightPlanningListItemViewModel.ReassignButtonText));

            // A horizontal stack, so the header elements read left to right in the order they are
            // added below.
            var header = new StackLayout { Orientation = StackOrientation.Horizontal };
            header.Children.Add(lblDriverHeader);
            header.Children.Add(lblOrderNoteIcon);
            header.Children.Add(lblCauseTypeIcon);
            header.Children.Add(lblOrderType);
            header.Children.Add(lblOrderTypeTranslated);
            header.Children.Add(lblOrderStatusTranslated);
            header.Children.Add(btnOpenContextDialog);

            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal };
            buttons.Children.Add(btnAccept);
            buttons.Children.Add(btnAssign);
            buttons.Children.Add(btnReassign);

            // The default vertical orientation stacks the sections top to bottom in the order
            // added; hidden sections take no space.
            var content = new StackLayout();
            content.Children.Add(header);
            content.Children.Add(createdLayout);
            content.Children.Add(assignedLayout);
            content.Children.Add(assignedDriverLayout);
            content.Children.Add(lblCharterDriver);
            content.Children.Add(lblCustomer);
            content.Children.Add(lblLocationDescription);
            content.Children.Add(lblVehicleLicencePlate);
            content.Children.Add(lblVehicleDescription);
            content.Children.Add(DriverGrid);
            content.Children.Add(lblOrderNote);
            content.Children.Add(lblCauseType);
            content.Children.Add(ValidationCollectionView);
            content.Children.Add(buttons);

            // The Frame is the template's root view and becomes each list item's visual.
            return new Frame { Content = content };
        });
    }
}
