/*
 * Builds in code the card that the planning list shows for each activity: a Frame holding a
 * two-row Grid whose top row shows a road marker and the road name and location, and whose bottom
 * row shows a license plate, an activity icon and labels. CreateActivityCardTemplate hands
 * CreateActivityCard to a DataTemplate, so a fresh control tree is built for each item. Every
 * displayed value comes from a binding against that item, with converters and styles fetched by
 * key through GetConverter and GetResource. Tapping the bottom row runs OpenChosenActivity from
 * the page's view model, passing the item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Effects;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using DriverApp.ViewModels.Planning;
using DriverApp.Views.ContentViews;
using ReactiveUI.XamForms;

namespace DriverApp.Views
{
    public partial class PlanningPage : ReactiveContentPage<PlanningViewModel>
    {
        /// <summary>
        /// Binding paths resolved against each item; kept as constants because several controls
        /// bind to the same value.
        /// </summary>
        private const string RoadIndicatorPath = "TowingOrder.Location.RoadIndicator";
        private const string IsPriorityPath = "DriverActivity.IsPriority";
        private const string ActivityTypePath = "DriverActivity.ActivityType";
        private const string DescriptionPath = "DriverActivity.ImDetails.Description";

        private DataTemplate CreateActivityCardTemplate()
        {
            // Passing the factory method rather than a built view makes the template create
            // separate controls for every card; a single shared tree could only have one parent.
            return new DataTemplate(CreateActivityCard);
        }

        private object CreateActivityCard()
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = Color.LightGray,
                HasShadow = Device.RuntimePlatform != Device.iOS
            };

            // Zero spacing lets the two background boxes meet with no gap between the rows.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The star widths split the card 1:4, so on a 250-unit-wide card the road icon column
            // gets 50 and the road text column gets 200.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

            // Both rows get a background box whose color comes from IsPriority through the same
            // converter. They are added first because later Grid children are drawn on top of
            // earlier ones.
            var topBackground = new BoxView();
            topBackground.SetBinding(BoxView.ColorProperty, new Binding(IsPriorityPath, converter: GetConverter("ActivityStatusToBackgroundColorConverter")));
            Grid.SetColumnSpan(topBackground, 2);
            Grid.SetRow(topBackground, 0);
            grid.Children.Add(topBackground);

            var bottomBackground = new BoxView();
            bottomBackground.SetBinding(BoxView.ColorProperty, new Binding(IsPriorityPath, converter: GetConverter("ActivityStatusToBackgroundColorConverter")));
            Grid.SetColumnSpan(bottomBackground, 2);
            Grid.SetColumn(bottomBackground, 0);
            Grid.SetRow(bottomBackground, 1);
            grid.Children.Add(bottomBackground);

            // A 1-unit line pinned to the bottom of row 0 across both columns, separating the road
            // header from the details row.
            var separator = new BoxView
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(separator, 0);
            Grid.SetColumnSpan(separator, 2);
            Grid.SetColumn(separator, 0);
            grid.Children.Add(separator);

            // The three road icons share row 0, column 0, and each is visible only when the
            // converter, given that icon's own parameter, returns true for RoadIndicator. If the
            // converter returned true for more than one parameter, those icons would overlap in
            // the cell.
            var highwayIcon = new HighwayIcon();
            highwayIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding(RoadIndicatorPath, converter: GetConverter("UsercontrolFromRoadCharacterToBool"), converterParameter: "RegularRoad"));
            highwayIcon.SetBinding(HighwayIcon.ControlTextColorProperty, new Binding(RoadIndicatorPath, converter: GetConverter("RoadIndicatorTextColorValueConverter")));
            // The icon text is the raw RoadIndicator value, with no converter.
            highwayIcon.SetBinding(HighwayIcon.ControlTextProperty, new Binding(RoadIndicatorPath));
            Grid.SetRow(highwayIcon, 0);
            Grid.SetColumn(highwayIcon, 0);
            grid.Children.Add(highwayIcon);

            var provincialRoadIcon = new ProvincialRoadIcon();
            provincialRoadIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding(RoadIndicatorPath, converter: GetConverter("UsercontrolFromRoadCharacterToBool"), converterParameter: "ProvincialRoad"));
            provincialRoadIcon.SetBinding(ProvincialRoadIcon.ControlTextColorProperty, new Binding(RoadIndicatorPath, converter: GetConverter("RoadIndicatorTextColorValueConverter")));
            provincialRoadIcon.SetBinding(ProvincialRoadIcon.ControlTextProperty, new Binding(RoadIndicatorPath));
            Grid.SetRow(provincialRoadIcon, 0);
            Grid.SetColumn(provincialRoadIcon, 0);
            grid.Children.Add(provincialRoadIcon);

            var remainderRoadIcon = new RemainderRoadIcon();
            remainderRoadIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding(RoadIndicatorPath, converter: GetConverter("UsercontrolFromRoadCharacterToBool"), converterParameter: "RemainderRoad"));
            remainderRoadIcon.SetBinding(RemainderRoadIcon.ControlTextColorProperty, new Binding(RoadIndicatorPath, converter: GetConverter("RoadIndicatorTextColorValueConverter")));
            remainderRoadIcon.SetBinding(RemainderRoadIcon.ControlTextProperty, new Binding(RoadIndicatorPath));
            Grid.SetRow(remainderRoadIcon, 0);
            Grid.SetColumn(remainderRoadIcon, 0);
            grid.Children.Add(remainderRoadIcon);

            // The left padding is 0 because the road icon in column 0 already sits beside this
            // stack.
            var roadStack = new StackLayout
            {
                Padding = new Thickness(0, 5, 5, 5),
                Spacing = 0
            };
            Grid.SetRow(roadStack, 0);
            Grid.SetColumn(roadStack, 1);

            // Tail truncation keeps long road names from pushing the layout wider.
            var roadNameLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation };
            roadNameLabel.SetBinding(Label.TextProperty, new Binding("TowingOrder.Location.RoadName"));
            roadNameLabel.SetBinding(Label.TextColorProperty, new Binding(IsPriorityPath, converter: GetConverter("ActivityStatusToTextColorValueConverter")));
            roadStack.Children.Add(roadNameLabel);

            var roadLocationLabel = new Label();
            roadLocationLabel.SetBinding(Label.TextProperty, new Binding("TowingOrder.Location.RoadLocation"));
            roadLocationLabel.SetBinding(Label.TextColorProperty, new Binding(IsPriorityPath, converter: GetConverter("ActivityStatusToTextColorValueConverter")));
            roadStack.Children.Add(roadLocationLabel);

            grid.Children.Add(roadStack);

            // This stack is the tappable area, covering row 1 across both columns. Its resting
            // touch color uses the same priority converter as the background boxes, so it blends
            // in until pressed.
            var touchStack = new StackLayout();
            Grid.SetRow(touchStack, 1);
            Grid.SetColumnSpan(touchStack, 2);
            Grid.SetColumn(touchStack, 0);
            touchStack.SetBinding(TouchEffect.NormalBackgroundColorProperty, new Binding(IsPriorityPath, converter: GetConverter("ActivityStatusToBackgroundColorConverter")));
            TouchEffect.SetNativeAnimation(touchStack, true);
            // The "." path passes the whole item as the command parameter.
            touchStack.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
            // The binding source is the page, because the card's own BindingContext is the item;
            // the path goes through the page's BindingContext to reach OpenChosenActivity on the
            // view model.
            touchStack.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.OpenChosenActivity", source: this));

            var detailsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10)
            };

            // Unlike the other bindings, this one reads LicensePlateDriver directly on the item,
            // and the plate is hidden when the string converter returns false. Its text color is a
            // fixed black rather than a binding.
            var licensePlate = new LicensePlate();
            licensePlate.SetBinding(VisualElement.IsVisibleProperty, new Binding("LicensePlateDriver", converter: GetConverter("IsVisibleStringToBoolValueConverter")));
            licensePlate.SetValue(LicensePlate.ControlTextColorProperty, Color.Black);
            licensePlate.SetBinding(LicensePlate.ControlTextProperty, new Binding("LicensePlateDriver"));
            detailsStack.Children.Add(licensePlate);

            // The activity icon has a fixed 25-by-25 size, and its source comes from a converter
            // applied to ActivityType.
            var activityImage = new SvgCachedImage
            {
                WidthRequest = 25,
                HeightRequest = 25
            };
            activityImage.SetBinding(CachedImage.SourceProperty, new Binding(ActivityTypePath, converter: GetConverter("JobActivityTypeToImageResourceValueConverter")));
            detailsStack.Children.Add(activityImage);

            var jobTypeLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            jobTypeLabel.SetBinding(Label.TextProperty, new Binding("DriverActivity.JobType", converter: GetConverter("JobTypeToLabelValueConverter")));
            // The cast throws if the resource under this key is not a Style.
            jobTypeLabel.Style = (Style)GetResource("DefaultLabelStyle");
            jobTypeLabel.SetBinding(Label.TextColorProperty, new Binding(IsPriorityPath, converter: GetConverter("ActivityStatusToTextColorValueConverter")));
            detailsStack.Children.Add(jobTypeLabel);

            var activityTypeLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // ActivityType drives both the label text and its visibility, through separate
            // converters, so the label can be hidden for some activity types.
            activityTypeLabel.SetBinding(Label.TextProperty, new Binding(ActivityTypePath, converter: GetConverter("ActivityTypeToLabelValueConverter")));
            activityTypeLabel.Style = (Style)GetResource("DefaultLabelStyle");
            activityTypeLabel.SetBinding(Label.TextColorProperty, new Binding(IsPriorityPath, converter: GetConverter("ActivityStatusToTextColorValueConverter")));
            activityTypeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(ActivityTypePath, converter: GetConverter("IsVisibleEnumToBoolValueConverter")));
            detailsStack.Children.Add(activityTypeLabel);

            var descriptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            descriptionLabel.SetBinding(Label.TextColorProperty, new Binding(IsPriorityPath, converter: GetConverter("ActivityStatusToTextColorValueConverter")));
            descriptionLabel.Style = (Style)GetResource("DefaultLabelStyle");
            descriptionLabel.SetBinding(Label.TextProperty, new Binding(DescriptionPath));
            // The description text is bound without a converter, and the label is hidden when the
            // string converter returns false for the description.
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(DescriptionPath, converter: GetConverter("IsVisibleStringToBoolValueConverter")));
            detailsStack.Children.Add(descriptionLabel);

            // The details row is attached only after all its children are configured. The frame is
            // returned as an object because the DataTemplate factory expects one.
            touchStack.Children.Add(detailsStack);
            grid.Children.Add(touchStack);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// The cast throws if the resource found under this key is not an IValueConverter. Lookups
        /// run for every card that is built, not just once per page.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            return (IValueConverter)GetResource(key);
        }

        /// <summary>
        /// Page resources are checked first, so a page-level key shadows an application-level key
        /// of the same name. The null check lets a page without its own dictionary fall through to
        /// Application.Current.Resources, whose indexer decides what happens when the key is
        /// missing there too.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
