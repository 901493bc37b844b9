/*
 * Builds the list-row template for a contact: a phone icon beside the contact's phone number and
 * name, bound to a ContactInfo item. Tapping a row runs the PhoneCall command taken from the
 * binding context of the element named ActivityTab, passing the tapped contact as its parameter.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Effects;
using DriverApp.Domain;
using DriverApp.ViewModels.PlanningActivityTab;
using FFImageLoading.Svg.Forms;

using ReactiveUI;
using ReactiveUI.XamForms;

namespace DriverApp.Views
{
    [DesignTimeVisible(false)]
    public partial class ActivityPage : ReactiveContentPage<ActivityViewModel>
    {
        private DataTemplate CreateContactTemplate()
        {
            // The factory runs for each view the template creates, so every row gets its own
            // controls and bindings.
            return new DataTemplate(() =>
            {
                var phoneIcon = new SvgCachedImage
                {
                    HeightRequest = 25d,
                    WidthRequest = 25d,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                        .ConvertFromInvariantString("resource://DriverApp.Resources.Icons.ic_phone.svg")
                };

                var phoneLabel = new Label
                {
                    TextColor = Color.Black,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End
                };
                // The path is relative to the row's binding context, the contact, and nameof keeps
                // it in step if the property is renamed.
                phoneLabel.SetBinding(Label.TextProperty, nameof(ContactInfo.Phonenumber));

                var nameLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start
                };
                nameLabel.SetBinding(Label.TextProperty, nameof(ContactInfo.Name));

                var item = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                new ContentView
                                {
                                    // Centres the icon against the two stacked text lines.
                                    VerticalOptions = LayoutOptions.Center,
                                    Content = phoneIcon
                                },
                                new StackLayout
                                {
                                    Spacing = 0d,
                                    Children = { phoneLabel, nameLabel }
                                }
                            }
                        }
                    }
                };

                TouchEffect.SetNativeAnimation(item, true);
                // The path "." binds the whole contact object, so the command receives the tapped
                // ContactInfo rather than one of its fields.
                item.SetBinding(TouchEffect.CommandParameterProperty, ".");
                // The row's own context is the contact, so the command is read from the
                // ActivityTab element's BindingContext; that lookup runs each time a row is built.
                item.SetBinding(TouchEffect.CommandProperty,
                    new Binding("BindingContext.PhoneCall", source: this.FindByName<Element>("ActivityTab")));

                return item;
            });
        }
    }
}
