/*
 * Builds the row template for validation messages on the night planning page: each row pairs a
 * warning icon, tinted from the item's IconColorName, with a label showing the item's MessageKey.
 * Styles and converters come from FindTemplateResource, which searches the page's resources before
 * the application's.
 */
using ReactiveUI.XamForms;
using DriverApp.Converters;
using DriverApp.Resources.Localization;
using DriverApp.ViewModels;
using DriverApp.ViewModels.NightPlanning;
using DriverApp.ViewModels.Validation;
using DriverApp.Views.ContentViews;
using FFImageLoading.Svg.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace DriverApp.Views
{
    public partial class NightPlanningPage : ReactiveContentPage<NightPlanningViewModel>
    {
        private DataTemplate CreateValidationItemTemplate()
        {
            // The factory runs once for each realized item, so every row gets its own layout, icon
            // and label, and resources are looked up again on each run.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };

                var icon = new SvgCachedImage
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Start,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                        .ConvertFromInvariantString("resource://DriverApp.Resources.Icons.ic_exclamation_triangle.svg"),
                    Margin = new Thickness(0, 0, 10, 0)
                };
                // ReplaceStringMap lets the converter's output swap strings inside the SVG markup,
                // so one embedded icon can be recolored per item.
                icon.SetBinding(
                    SvgCachedImage.ReplaceStringMapProperty,
                    new Binding(
                        nameof(ValidationListItemViewModel.IconColorName),
                        converter: (IValueConverter)FindTemplateResource("SvgFillColorConverter")));
                layout.Children.Add(icon);

                var message = new Xamarin.Forms.Label
                {
                    Style = (Style)FindTemplateResource("DefaultGrayLabelStyle")
                };
                message.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(ValidationListItemViewModel.MessageKey));
                layout.Children.Add(message);

                return layout;
            });
        }

        private object FindTemplateResource(string key)
        {
            // Page-level entries take precedence over application-level ones with the same key; if
            // neither has the key, null is returned and the caller's cast yields a null style or
            // converter.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Xamarin.Forms.Application.Current?.Resources != null
                && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
