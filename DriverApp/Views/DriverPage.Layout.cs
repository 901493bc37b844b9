/*
 * Builds the driver tab in code: a disabled switch bound to DriverIsInsuranceHolder hides the
 * driver block when true, the insurance details always show, and a pull-to-refresh scroll view
 * sits beneath a floating edit button.
 */
using Xamarin.Forms;
using DriverApp.ViewModels.DriverTab;
using DriverApp.Converters;
using DriverApp.Resources.Localization;
using FFImageLoading.Svg.Forms;
using System.ComponentModel;

namespace DriverApp.Views
{
    [DesignTimeVisible(false)]
    public partial class DriverPage : ReactiveUI.XamForms.ReactiveContentPage<DriverViewModel>
    {
        private void InitializeComponent()
        {
            var switchColorConverter = new DriverIsInsuranceHolderToSwitchColorValueConverter();
            Resources.Add("DriverIsInsuranceHolderToSwitchColorValueConverter", switchColorConverter);

            this.SetBinding(TitleProperty, "Title");
            ControlTemplate = (ControlTemplate)Application.Current.Resources["ActivityStatusButton"];
            Visual = VisualMarker.Material;

            // Driver is the insurance holder
            var insuranceHolderSwitch = new Switch
            {
                IsEnabled = false,
                OnColor = Color.FromHex("#B9D4D5")
            };
            insuranceHolderSwitch.SetBinding(Switch.ThumbColorProperty, new Binding("DriverIsInsuranceHolder", converter: switchColorConverter));
            insuranceHolderSwitch.SetBinding(Switch.IsToggledProperty, "DriverIsInsuranceHolder");

            var sameAsInsuranceRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5),
                Children =
                {
                    new Label { FontSize = 16, Text = AppResource.driver_same_as_insurance },
                    insuranceHolderSwitch
                }
            };

            // Driver details, hidden when the driver is the insurance holder
            var driverDetails = new StackLayout();
            driverDetails.SetBinding(IsVisibleProperty, new Binding("DriverIsInsuranceHolder",
                converter: (IValueConverter)Application.Current.Resources["InvertedBooleanConverter"]));
            driverDetails.Children.Add(new StackLayout
            {
                Padding = new Thickness(5),
                Children = { new Label { FontSize = 16, Text = AppResource.driver_data } }
            });
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_name, "DriverDetails.Name"));
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_address, "DriverDetails.Address"));
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_housenumber, "DriverDetails.HouseNumber"));
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_postalcode, "DriverDetails.PostalCode"));
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_city, "DriverDetails.City"));
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_country, "DriverDetails.Country"));
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_phone, "DriverDetails.Phone"));
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_cell_phone, "DriverDetails.CellPhone"));
            driverDetails.Children.Add(CreateSeparator());
            driverDetails.Children.Add(CreateDetailRow(AppResource.driver_email, "DriverDetails.Email"));
            driverDetails.Children.Add(CreateSeparator());

            // Insurance holder details
            var insuranceDetails = new StackLayout();
            insuranceDetails.Children.Add(new StackLayout
            {
                Padding = new Thickness(5),
                Children = { new Label { FontSize = 16, Text = AppResource.driver_insuranceholder } }
            });
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_name, "InsuranceDetails.Name"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_address, "InsuranceDetails.Address"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_housenumber, "InsuranceDetails.HouseNumber"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_postalcode, "InsuranceDetails.PostalCode"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_city, "InsuranceDetails.City"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_country, "InsuranceDetails.Country"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_phone, "InsuranceDetails.Phone"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_cell_phone, "InsuranceDetails.CellPhone"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_email, "InsuranceDetails.Email"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_insurance_company, "InsuranceDetails.InsuranceCompanyName"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_insurance_company_label, "InsuranceDetails.InsuranceCompanyLabel"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_policy_number, "InsuranceDetails.PolicyNumber"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_type_of_coverage, "TypeOfCoverageName"));
            insuranceDetails.Children.Add(CreateSeparator());
            insuranceDetails.Children.Add(CreateDetailRow(AppResource.driver_valid_till_date, "ValidTillDate"));

            var mainStack = new StackLayout
            {
                Children =
                {
                    sameAsInsuranceRow,
                    CreateSeparator(),
                    driverDetails,
                    insuranceDetails
                }
            };

            var refreshView = new RefreshView
            {
                Content = new ScrollView { Content = mainStack }
            };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("ParentViewModel.IsLoading", BindingMode.OneWay));
            refreshView.SetBinding(RefreshView.CommandProperty, "ParentViewModel.Load");
            AbsoluteLayout.SetLayoutBounds(refreshView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(refreshView, AbsoluteLayoutFlags.All);

            // Edit button
            var editImage = new SvgCachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                    .ConvertFromInvariantString("resource://DriverApp.Resources.Icons.ic_pencil_white.svg")
            };
            var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenEditDriverPage");
            editImage.GestureRecognizers.Add(editTap);

            var editButton = new ContentView
            {
                HeightRequest = 50,
                WidthRequest = 50,
                Content = new Frame
                {
                    Padding = new Thickness(10),
                    CornerRadius = 25,
                    BackgroundColor = Color.OrangeRed,
                    Content = editImage
                }
            };
            AbsoluteLayout.SetLayoutBounds(editButton, new Rectangle(0.95, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(editButton, AbsoluteLayoutFlags.PositionProportional);

            Content = new AbsoluteLayout
            {
                Children = { refreshView, editButton }
            };
        }

        private static StackLayout CreateDetailRow(string caption, string path)
        {
            var valueLabel = new Label { TextColor = Color.Black };
            // The path resolves against the label's inherited binding context, for example
            // "DriverDetails.Name".
            valueLabel.SetBinding(Label.TextProperty, path);

            return new StackLayout
            {
                Padding = new Thickness(5),
                Children =
                {
                    new Label { Text = caption },
                    valueLabel
                }
            };
        }

        private static BoxView CreateSeparator()
        {
            return new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray };
        }
    }
}
