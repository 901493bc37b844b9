/*
 * Builds the activity page's UI in code as a pull-to-refresh scroll view. Its sections are stacked
 * in the order they are added: licence plate, incident details, locations, times, job details,
 * cause, customer and phone numbers. Most values come from string-path bindings against the page's
 * binding context. On activation the page resolves a view model if none was supplied, then pushes
 * its three location values into the three LocationView children. Static helpers give every detail
 * section the same grid, icon, label and separator layout.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using DriverApp.ViewModels.PlanningActivityTab;
using Splat;
using Xamarin.Forms.Xaml;
using DriverApp.Converters;
using DriverApp.Resources.Localization;
using DriverApp.Views.ContentViews;
using FFImageLoading.Svg.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityPage : ReactiveContentPage<ActivityViewModel>
    {
        /// <summary>
        /// Static, so one converter is shared by every icon lookup on every page instance.
        /// </summary>
        private static readonly FFImageLoading.Forms.ImageSourceConverter IconSourceConverter = new FFImageLoading.Forms.ImageSourceConverter();

        private ActivityPage ActivityTab;
        private Label ControlLabel;
        private LocationView IncidentLocationView;
        private LocationView InterimLocationView;
        private LocationView DestinationView;

        public ActivityPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            this.WhenActivated(d =>
            {
                // A view model assigned from outside is kept; the service locator is only a
                // fallback.
                if (ViewModel is null)
                {
                    ViewModel = Locator.Current.GetService<ActivityViewModel>();
                }

                // Each change of the location property replaces the child view's ViewModel.
                // DisposeWith ends this when the page deactivates.
                this.WhenAnyValue(v => v.ViewModel.IncidentLocation).BindTo(this, v => v.IncidentLocationView.ViewModel).DisposeWith(d);
                this.WhenAnyValue(v => v.ViewModel.InterimLocation).BindTo(this, v => v.InterimLocationView.ViewModel).DisposeWith(d);
                this.WhenAnyValue(v => v.ViewModel.Destination).BindTo(this, v => v.DestinationView.ViewModel).DisposeWith(d);
            });
        }

        private void InitializeComponent()
        {
            var isVisibleConverter = new IsVisibleStringToBoolValueConverter();

            ActivityTab = this;
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ActivityTab", ActivityTab);
            this.SetBinding(TitleProperty, "Title");
            ControlTemplate = (ControlTemplate)Application.Current.Resources["ActivityStatusButton"];
            Visual = VisualMarker.Material;
            Resources.Add("IsVisibleStringToBoolValueConverter", isVisibleConverter);

            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "ParentViewModel.IsLoading", BindingMode.OneWay);
            refreshView.SetBinding(RefreshView.CommandProperty, "ParentViewModel.Load");

            var content = new StackLayout { Orientation = StackOrientation.Vertical };
            content.SetBinding(IsVisibleProperty, "JobDetailsTitle", converter: isVisibleConverter);

            // Licence plate
            var licensePlateGrid = new Grid { Padding = new Thickness(0, 10, 0, 0) };
            licensePlateGrid.SetBinding(IsVisibleProperty, "IsRegularJob");
            licensePlateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            licensePlateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            licensePlateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var plateGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(plateGrid, 0);
            Grid.SetColumn(plateGrid, 0);
            plateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            plateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var plateImage = new SvgCachedImage
            {
                HeightRequest = 40,
                WidthRequest = 180,
                Source = CreateIconSource("dutch_licenseplate")
            };
            Grid.SetRow(plateImage, 0);
            Grid.SetColumn(plateImage, 0);
            plateGrid.Children.Add(plateImage);

            ControlLabel = new Label
            {
                Padding = new Thickness(15, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black
            };
            ControlLabel.SetBinding(Label.TextProperty, "LicensePlate");
            Grid.SetRow(ControlLabel, 0);
            Grid.SetColumn(ControlLabel, 0);
            plateGrid.Children.Add(ControlLabel);
            licensePlateGrid.Children.Add(plateGrid);

            var licensePlateDescriptionLabel = new Label
            {
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(licensePlateDescriptionLabel, 1);
            Grid.SetColumn(licensePlateDescriptionLabel, 0);
            licensePlateDescriptionLabel.SetBinding(IsVisibleProperty, "LicensePlateDescription", converter: isVisibleConverter);
            licensePlateDescriptionLabel.SetBinding(Label.TextProperty, "LicensePlateDescription");
            licensePlateGrid.Children.Add(licensePlateDescriptionLabel);
            content.Children.Add(licensePlateGrid);

            content.Children.Add(CreateSeparator(Color.LightGray));

            // Incident details
            var imGrid = CreateDetailGrid();
            imGrid.SetBinding(IsVisibleProperty, "ImTitle", converter: isVisibleConverter);
            imGrid.SetValue(TouchEffect.NativeAnimationProperty, true);
            imGrid.SetBinding(TouchEffect.CommandProperty, "ShowImDetailsPopup");
            imGrid.Children.Add(CreateIconView("ic_info", 24, 0));

            var imTitleLabel = CreateDetailLabel(Color.Black, 0);
            imTitleLabel.SetBinding(Label.TextProperty, "ImTitle");
            imGrid.Children.Add(imTitleLabel);

            var imDescriptionLabel = CreateDetailLabel(Color.Gray, 1);
            imDescriptionLabel.SetBinding(Label.TextProperty, "ImDescription");
            imGrid.Children.Add(imDescriptionLabel);

            var imInfoIcon = CreateIconView("ic_info", 24, 2);
            imInfoIcon.HorizontalOptions = LayoutOptions.Fill;
            imGrid.Children.Add(imInfoIcon);
            content.Children.Add(imGrid);

            var imSeparator = CreateSeparator(Color.LightGray);
            imSeparator.SetBinding(IsVisibleProperty, "ImTitle", converter: isVisibleConverter);
            content.Children.Add(imSeparator);

            // Locations
            IncidentLocationView = new LocationView();
            content.Children.Add(IncidentLocationView);

            InterimLocationView = new LocationView();
            InterimLocationView.SetBinding(IsVisibleProperty, "HasInterimLocation");
            content.Children.Add(InterimLocationView);

            DestinationView = new LocationView();
            DestinationView.SetBinding(IsVisibleProperty, "HasDestination");
            content.Children.Add(DestinationView);

            // Times
            var timeGrid = CreateDetailGrid();
            timeGrid.Children.Add(CreateIconView("ic_clock", 25, 0));

            var reportedLabel = CreateDetailLabel(Color.Black, 0);
            reportedLabel.SetBinding(Label.TextProperty, "Reported");
            reportedLabel.HorizontalTextAlignment = TextAlignment.Start;
            reportedLabel.VerticalTextAlignment = TextAlignment.End;
            timeGrid.Children.Add(reportedLabel);

            var executedBeforeLabel = CreateDetailLabel(Color.Gray, 1);
            executedBeforeLabel.SetBinding(Label.TextProperty, "ExecutedBefore");
            executedBeforeLabel.HorizontalTextAlignment = TextAlignment.Start;
            executedBeforeLabel.VerticalTextAlignment = TextAlignment.Start;
            timeGrid.Children.Add(executedBeforeLabel);
            content.Children.Add(timeGrid);

            content.Children.Add(CreateSeparator(Color.LightGray));

            // Job details
            var jobDetailsGrid = CreateDetailGrid();
            jobDetailsGrid.SetValue(TouchEffect.NativeAnimationProperty, true);
            jobDetailsGrid.SetBinding(TouchEffect.CommandProperty, "ShowJobDetailsPopup");
            jobDetailsGrid.Children.Add(CreateIconView("ic_tools", 25, 0));

            var jobDetailsTitleLabel = CreateDetailLabel(Color.Black, 0);
            jobDetailsTitleLabel.SetBinding(Label.TextProperty, "JobDetailsTitle");
            jobDetailsTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
            jobDetailsTitleLabel.VerticalTextAlignment = TextAlignment.Center;
            jobDetailsTitleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            jobDetailsGrid.Children.Add(jobDetailsTitleLabel);

            var jobDetailsSubTitleLabel = CreateDetailLabel(Color.Gray, 1);
            jobDetailsSubTitleLabel.SetBinding(Label.TextProperty, "JobDetailsSubTitle");
            jobDetailsSubTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
            jobDetailsSubTitleLabel.VerticalTextAlignment = TextAlignment.Center;
            jobDetailsSubTitleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            jobDetailsGrid.Children.Add(jobDetailsSubTitleLabel);

            jobDetailsGrid.Children.Add(CreateIconView("ic_info", 25, 2));
            content.Children.Add(jobDetailsGrid);

            content.Children.Add(CreateSeparator(Color.LightGray));

            // Cause
            var causeGrid = CreateDetailGrid();
            causeGrid.SetBinding(IsVisibleProperty, "CauseType", converter: isVisibleConverter);
            causeGrid.Children.Add(CreateIconView("ic_tools", 25, 0));

            var causeTypeLabel = CreateDetailLabel(Color.Black, 0);
            causeTypeLabel.SetBinding(Label.TextProperty, "CauseType");
            causeTypeLabel.HorizontalTextAlignment = TextAlignment.Start;
            causeTypeLabel.VerticalTextAlignment = TextAlignment.Center;
            causeTypeLabel.LineBreakMode = LineBreakMode.TailTruncation;
            causeGrid.Children.Add(causeTypeLabel);

            var causeTypeCaptionLabel = CreateDetailLabel(Color.Gray, 1);
            causeTypeCaptionLabel.Text = AppResource.cause_type;
            causeTypeCaptionLabel.HorizontalTextAlignment = TextAlignment.Start;
            causeTypeCaptionLabel.VerticalTextAlignment = TextAlignment.Start;
            causeGrid.Children.Add(causeTypeCaptionLabel);
            content.Children.Add(causeGrid);

            var causeSeparator = CreateSeparator(Color.DarkGray);
            causeSeparator.SetBinding(IsVisibleProperty, "CauseType", converter: isVisibleConverter);
            content.Children.Add(causeSeparator);

            // Customer
            var customerGrid = CreateDetailGrid();
            customerGrid.Children.Add(CreateIconView("ic_document", 25, 0));

            var customerNameLabel = CreateDetailLabel(Color.Black, 0);
            customerNameLabel.SetBinding(Label.TextProperty, "CustomerName");
            customerNameLabel.HorizontalTextAlignment = TextAlignment.Start;
            customerNameLabel.VerticalTextAlignment = TextAlignment.Center;
            customerGrid.Children.Add(customerNameLabel);

            var insuranceCompanyLabel = CreateDetailLabel(Color.Gray, 1);
            insuranceCompanyLabel.SetBinding(Label.TextProperty, "InsuranceCompany");
            insuranceCompanyLabel.HorizontalTextAlignment = TextAlignment.Start;
            insuranceCompanyLabel.VerticalTextAlignment = TextAlignment.Center;
            customerGrid.Children.Add(insuranceCompanyLabel);
            content.Children.Add(customerGrid);

            content.Children.Add(CreateSeparator(Color.LightGray));

            // Phone numbers
            var phoneNumbersGrid = new Grid { Padding = new Thickness(5) };
            phoneNumbersGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            phoneNumbersGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            var phoneNumbersTitleLabel = new Label
            {
                TextColor = Color.Gray,
                Text = AppResource.activity_phone_numbers,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(phoneNumbersTitleLabel, 0);
            phoneNumbersGrid.Children.Add(phoneNumbersTitleLabel);

            var phoneNumbersList = new StackLayout();
            Grid.SetRow(phoneNumbersList, 1);
            phoneNumbersList.SetBinding(BindableLayout.ItemsSourceProperty, "PhoneNumbers");
            BindableLayout.SetItemTemplate(phoneNumbersList, CreateContactTemplate());
            phoneNumbersGrid.Children.Add(phoneNumbersList);
            content.Children.Add(phoneNumbersGrid);

            refreshView.Content = new ScrollView { Content = content };
            Content = refreshView;
        }

        private static ImageSource CreateIconSource(string iconName)
        {
            return (ImageSource)IconSourceConverter.ConvertFromInvariantString($"resource://DriverApp.Resources.Icons.{iconName}.svg");
        }

        private static Grid CreateDetailGrid()
        {
            var grid = new Grid { Padding = new Thickness(5) };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // With star widths of 10/80/10, the icon gets 10% on the left, text gets 80% in the
            // middle and the info icon gets 10% on the right.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            return grid;
        }

        private static ContentView CreateIconView(string iconName, double size, int column)
        {
            var iconView = new ContentView
            {
                VerticalOptions = LayoutOptions.Center,
                Content = new SvgCachedImage
                {
                    HeightRequest = size,
                    WidthRequest = size,
                    Source = CreateIconSource(iconName)
                }
            };
            Grid.SetRow(iconView, 0);
            // Spanning both rows centres the icon beside the title and subtitle pair.
            Grid.SetRowSpan(iconView, 2);
            Grid.SetColumn(iconView, column);
            return iconView;
        }

        private static Label CreateDetailLabel(Color textColor, int row)
        {
            var label = new Label { TextColor = textColor };
            Grid.SetRow(label, row);
            // Labels always go in the middle column. Row 0 holds the title and row 1 the subtitle.
            Grid.SetColumn(label, 1);
            return label;
        }

        private static BoxView CreateSeparator(Color color)
        {
            return new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = color
            };
        }
    }
}
