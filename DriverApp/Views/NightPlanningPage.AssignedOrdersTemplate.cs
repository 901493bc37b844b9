/*
 * Builds the item template for the page's assigned-orders list. Each time the template's factory
 * runs, it creates a framed grid holding a bottom separator line and a header with an order-type
 * icon and a localized title. The icon's source is bound to the item's OrderType through a
 * converter resource, so each item's binding context supplies the data. Styles and the converter
 * come from FindStaticResource, which checks the page's resources before the application's and
 * returns null when neither has the key.
 */
using DriverApp.Resources.Localization;
using DriverApp.ViewModels.NightPlanning;
using DriverApp.Views.ContentViews;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using ReactiveUI;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame = Xamarin.Forms.Frame;

namespace DriverApp.Views
{
    public partial class NightPlanningPage : global::ReactiveUI.XamForms.ReactiveContentPage<global::DriverApp.ViewModels.NightPlanning.NightPlanningViewModel>
    {
        private DataTemplate CreateAssignedOrdersTemplate()
        {
            // The factory runs once for each item that is shown, so items never share view
            // instances.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    Style = (Style)FindStaticResource("FrameStyle"),
                    Padding = new Thickness(0),
                    BorderColor = Color.LightGray,
                    HasShadow = Device.RuntimePlatform != Device.iOS
                };

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // This one-pixel box shares row 0 with the header and is aligned to End, so it
                // draws a line along the bottom edge of the header row.
                var separator = new BoxView
                {
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.LightGray
                };
                Grid.SetRow(separator, 0);
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 3);
                // It is added before the header, so the header is laid over it in the same cell.
                grid.Children.Add(separator);

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(10)
                };
                Grid.SetRow(header, 0);
                Grid.SetColumn(header, 0);

                var orderTypeImage = new SvgCachedImage
                {
                    HeightRequest = 25,
                    WidthRequest = 25
                };
                // If the converter key is missing, the cast yields a null converter and the
                // binding passes OrderType through unchanged.
                orderTypeImage.SetBinding(
                    CachedImage.SourceProperty,
                    new Binding(
                        nameof(NightPlanningListItemViewModel.OrderType),
                        converter: (IValueConverter)FindStaticResource("OrderTypeToImageResourceValueConverter")));
                header.Children.Add(orderTypeImage);

                var titleLabel = new Label
                {
                    Style = (Style)FindStaticResource("DefaultExtraLargeLabelStyle"),
                    VerticalOptions = LayoutOptions.Center,
                    Text = AppResource.assigned_orders
                };
                header.Children.Add(titleLabel);

                grid.Children.Add(header);

                frame.Content = grid;
                return frame;
            });
        }

        private object FindStaticResource(string key)
        {
            object value;
            // Page-level entries take precedence over application-wide entries with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // Callers cast this result directly, so a missing key leaves the style or converter
            // null instead of throwing.
            return null;
        }
    }
}
