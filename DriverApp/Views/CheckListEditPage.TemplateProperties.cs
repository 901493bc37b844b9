/*
 * Builds, in code, the row templates the checklist edit page shows for yes/no, free-text, phone
 * and email items. Each template stacks a caption label, an input control and a one-unit dark gray
 * divider line. The label binds to the whole item, and the input binds to its Value property,
 * through converters and a style looked up in the page's Resources. Those lookups run only when a
 * row is created, so the XAML resources loaded by the constructor must already be in place.
 */
using DriverApp.FloatingMessage;
using DriverApp.Resources.Strings;
using DriverApp.ViewModels;
using DriverApp.ViewModels.CheckListTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive;
using System.Reactive.Linq;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Microsoft.AppCenter.Analytics.Analytics;
using DriverApp.Resources.Localization;
using DriverApp.Domain;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListEditPage : ReactiveContentPage<CheckListEditViewModel>
    {
    }

    public partial class CheckListEditPage
    {
        /// <summary>
        /// InitializeComponent loads the XAML, including the RequiredSymbolConverter,
        /// YesNoConverter and EntryStyle resources that the templates below fetch by key.
        /// </summary>
        public CheckListEditPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every read of this property returns a new DataTemplate; the lambda runs once for each
        /// row the list creates.
        /// </summary>
        public DataTemplate YesNoChecklistTemplate => new DataTemplate(() =>
        {
            // Create views with bindings for displaying each property.
            Label yesNoItemValueLabel = new Label();
            // The "." path binds to the item itself, so the converter receives the whole item
            // object and produces the caption text from it.
            yesNoItemValueLabel.SetBinding(Label.TextProperty, new Binding(".", converter: this.Resources["RequiredSymbolConverter"] as IValueConverter));

            var yesNoItem = new Switch();
            // nameof yields just "Value", so this binds to any item's Value property, not only a
            // NumericChecklistItem's; Switch.IsToggled binds two-way by default, so toggling
            // writes back through the converter.
            yesNoItem.SetBinding(Switch.IsToggledProperty, new Binding(nameof(NumericChecklistItem.Value), converter: Resources["YesNoConverter"] as IValueConverter));

            // Return the assembled layout.
            return new StackLayout
            {
                Padding = new Thickness(5),
                Children =
                {
                    yesNoItemValueLabel,
                    yesNoItem,
                    new BoxView { BackgroundColor =  Color.DarkGray, HeightRequest = 1 }
                }
            };
        });

        public DataTemplate StringChecklistTemplate => new DataTemplate(() =>
        {
            // Create views with bindings for displaying each property.
            Label nameLabel = new Label();
            // The caption binds to the whole item through the same converter as the yes/no row.
            nameLabel.SetBinding(Label.TextProperty, new Binding(".", converter: this.Resources["RequiredSymbolConverter"] as IValueConverter));

            var stringItem = new Entry() { Style = Resources["EntryStyle"] as Style };
            // Entry.Text binds two-way by default, so typed text is written straight into the
            // item's Value.
            stringItem.SetBinding(Entry.TextProperty, nameof(StringChecklistItem.Value));
            // Turns on spell checking and word suggestions for free-text answers.
            stringItem.Keyboard = Keyboard.Create(KeyboardFlags.Spellcheck | KeyboardFlags.Suggestions);

            // Return the assembled layout.
            return new StackLayout
            {
                Padding = new Thickness(5),
                Children =
                {
                    nameLabel,
                    stringItem,
                    new BoxView { BackgroundColor =  Color.DarkGray, HeightRequest = 1 }
                }
            };
        });

        public DataTemplate PhoneChecklistTemplate => new DataTemplate(() =>
        {
            // Create views with bindings for displaying each property.
            Label nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, new Binding(".", converter: this.Resources["RequiredSymbolConverter"] as IValueConverter));

            var phoneItem = new Entry() { Style = Resources["EntryStyle"] as Style };
            phoneItem.SetBinding(Entry.TextProperty, nameof(ChecklistItem.Value));
            // The telephone keyboard only changes the on-screen keys; the bound text itself is not
            // checked.
            phoneItem.Keyboard = Keyboard.Telephone;

            // Return the assembled layout.
            return new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        // The padding sits on the inner stack, so the divider below spans the full
                        // row width, unlike the yes/no and text rows, where it is padded too.
                        Padding = new Thickness(5),
                        Children =
                        {
                            nameLabel,
                            phoneItem
                        }
                    },
                    new BoxView { HeightRequest = 1, BackgroundColor =  Color.DarkGray }
                }
            };
        });

        public DataTemplate EmailChecklistTemplate => new DataTemplate(() =>
        {
            // Create views with bindings for displaying each property.
            Label nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, new Binding(".", converter: this.Resources["RequiredSymbolConverter"] as IValueConverter));

            var emailItem = new Entry() { Style = Resources["EntryStyle"] as Style };
            emailItem.SetBinding(Entry.TextProperty, nameof(ChecklistItem.Value));
            // The email keyboard only offers different keys; any text can still reach Value.
            emailItem.Keyboard = Keyboard.Email;

            // Return the assembled layout.
            return new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Padding = new Thickness(5),
                        Children =
                        {
                            nameLabel,
                            emailItem
                        }
                    },
                    new BoxView { HeightRequest = 1, BackgroundColor =  Color.DarkGray }
                }
            };
        });
    }
}
