/*
 * Builds the header template for the towing vehicle list. The header is a one-row, one-column grid
 * holding a horizontal row of four items: an icon, the vehicle number, a separator, and the
 * license plate, all bound to the header item. Styles and the converter come from FindResource,
 * which checks page resources before application resources.
 */
using System.Reactive;
using System.Reactive.Linq;
using DriverApp.Models.PlanningPage;
using DriverApp.ViewModels.Planning;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanningPage : ReactiveContentPage<PlanningViewModel>
    {
        private DataTemplate CreateTowingVehicleListHeaderTemplate()
        {
            // The factory runs once for each header the list creates, so each header gets its own
            // controls instead of sharing one visual tree.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetColumn(stackLayout, 0);
                Grid.SetRow(stackLayout, 0);

                var image = new Image
                {
                    Margin = new Thickness(0d, 0d, 5d, 0d)
                };
                // The converter maps IsTowingVehicleSwitch to an image source. If the key is
                // missing or not an IValueConverter, the cast yields null and the raw value is
                // bound unconverted.
                image.SetBinding(Image.SourceProperty, new Binding(
                    nameof(PlanningTowingVehicleListHeader.IsTowingVehicleSwitch),
                    converter: FindResource("PlanningHeaderImageValueConverter") as IValueConverter));
                stackLayout.Children.Add(image);

                var vehicleNumberLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = FindResource("DefaultExtraLargeLabelStyle") as Style
                };
                // Both text bindings go through AssignedTowingVehicle, so a null vehicle leaves
                // the labels empty rather than failing.
                vehicleNumberLabel.SetBinding(Label.TextProperty, "AssignedTowingVehicle.VehicleNumber");
                stackLayout.Children.Add(vehicleNumberLabel);

                var separatorLabel = new Label
                {
                    Text = " · ",
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
                stackLayout.Children.Add(separatorLabel);

                var licensePlateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = FindResource("DefaultExtraLargeGrayLabelStyle") as Style
                };
                licensePlateLabel.SetBinding(Label.TextProperty, "AssignedTowingVehicle.LicensePlate");
                stackLayout.Children.Add(licensePlateLabel);

                grid.Children.Add(stackLayout);
                return grid;
            });
        }

        /// <summary>
        /// For a key present in both dictionaries, the page's value wins. Null is returned when
        /// neither has it, so callers' `as` casts leave the style or converter unset.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
            {
                return applicationValue;
            }

            return null;
        }
    }
}
