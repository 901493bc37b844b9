/*
 * Builds, in code, the views for two kinds of checklist item on the edit page: a photo row and a
 * picker row, each bound to one checklist item as its binding context. Both read converters and
 * styles through FindResource, which looks in the page's resources before the application's. The
 * photo commands and the order id live on the page's view model rather than on the item, so those
 * bindings use the page itself as source and reach through its BindingContext.
 */
using DriverApp.Domain;
using DriverApp.ViewModels.CheckListTab;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.Effects;

namespace DriverApp.Views
{
    public partial class CheckListEditPage : ReactiveContentPage<CheckListEditViewModel>
    {
        /// <summary>
        /// Each call builds a new set of controls for a single photo item and returns the outer
        /// StackLayout.
        /// </summary>
        private object? LoadDataTemplate()
        {
            // Two auto-height rows hold the label and the thumbnail; the 90:10 star columns give
            // the camera icon a tenth of the width.
            var grid = new Grid
            {
                Padding = 5,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) },
                }
            };

            var descriptionLabel = new Label();
            // The path "." passes the whole item to RequiredSymbolConverter, so the label text
            // comes from the converter rather than from one property.
            descriptionLabel.SetBinding(Label.TextProperty,
                new Binding(".", converter: (IValueConverter)FindResource("RequiredSymbolConverter")));
            var descriptionView = new ContentView { Content = descriptionLabel };
            Grid.SetRow(descriptionView, 0);
            Grid.SetColumn(descriptionView, 0);
            grid.Children.Add(descriptionView);

            var photo = new CachedImage
            {
                HeightRequest = 40,
                WidthRequest = 40
            };
            // The image source depends on both the item's Value and the view model's OrderId; the
            // second binding needs the page as source because the grid's context is the item.
            photo.SetBinding(CachedImage.SourceProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)FindResource("ChecklistPhotoUrlConverter"),
                Bindings =
                {
                    new Binding("Value"),
                    new Binding("BindingContext.OrderId", source: this)
                }
            });
            var photoView = new ContentView
            {
                VerticalOptions = LayoutOptions.Center,
                Content = photo
            };
            Grid.SetRow(photoView, 1);
            Grid.SetColumn(photoView, 0);
            photoView.SetValue(TouchEffect.NativeAnimationProperty, true);
            // Tapping the thumbnail runs the view model's PhotoLaunch command with the item itself
            // as the parameter.
            photoView.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
            photoView.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.PhotoLaunch", source: this));
            grid.Children.Add(photoView);

            var cameraView = new ContentView
            {
                Content = new SvgCachedImage
                {
                    HeightRequest = 25,
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.Center,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                        .ConvertFromInvariantString("resource://DriverApp.Resources.Icons.ic_camera-solid.svg"),
                }
            };
            Grid.SetRow(cameraView, 0);
            // Spanning both rows keeps the camera icon beside the label and the thumbnail
            // together.
            Grid.SetRowSpan(cameraView, 2);
            Grid.SetColumn(cameraView, 1);
            cameraView.SetValue(TouchEffect.NativeAnimationProperty, true);
            cameraView.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
            // TakePicture receives the whole item too, so the command knows which entry the new
            // photo belongs to.
            cameraView.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.TakePicture", source: this));
            grid.Children.Add(cameraView);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray
            };

            return new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Children = { grid, separator }
                    }
                }
            };
        }

        private DataTemplate CreatePickerItemTemplate()
        {
            // The factory runs once for each item the template renders, so no controls are shared
            // between items.
            return new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("RequiredSymbolConverter")));

                var picker = new Picker { Style = (Style)FindResource("PickerStyle") };
                picker.SetBinding(Picker.ItemsSourceProperty, nameof(ChecklistItem.Options));
                // Options supplies the choices and Value holds the selection; SelectedItem binds
                // two-way by default, so picking an option writes back to Value.
                picker.SetBinding(Picker.SelectedItemProperty, nameof(ChecklistItem.Value));

                var content = new StackLayout { Padding = new Thickness(5) };
                content.Children.Add(label);
                content.Children.Add(picker);

                var container = new StackLayout();
                container.Children.Add(content);
                return container;
            });
        }

        /// <summary>
        /// Falls back to Application.Current.Resources when the page has no such key, and that
        /// indexer throws if the key is missing there as well.
        /// </summary>
        private object FindResource(string key) =>
            Resources != null && Resources.TryGetValue(key, out var value)
                ? value
                : Application.Current.Resources[key];
    }
}
