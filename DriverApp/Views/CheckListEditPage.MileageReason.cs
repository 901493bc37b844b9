/*
 * Builds the checklist editing page. On activation it answers two view-model interactions and
 * binds the view model's items to the form container. The first interaction asks the user to
 * confirm saving; the second opens a modal reason page. A template built in code lays out each
 * item as a label above an entry, with styles looked up first on the page and then on the
 * application.
 */
using System;
using DriverApp.Domain;
using DriverApp.Resources.Localization;
using DriverApp.ViewModels.CheckListTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Rg.Plugins.Popup.Extensions;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListEditPage : ReactiveContentPage<CheckListEditViewModel>
    {
        public CheckListEditPage()
        {
            InitializeComponent();
            // Each registration is handed to d, so it is disposed on deactivation and does not
            // stack up when the page is shown again.
            this.WhenActivated(d =>
            {
                d(this.ViewModel.SaveAndNavigateBack.RegisterHandler(async interaction =>
                {
                    // DisplayAlert returns true for Ok and false for Cancel, and that bool becomes
                    // the output the view model awaits.
                    interaction.SetOutput(await this.DisplayAlert(DriverApp.Resources.Localization.Resources.Confirm, DriverApp.Resources.Localization.Resources.CheckList_Save_Question, DriverApp.Resources.Localization.Resources.Ok, DriverApp.Resources.Localization.Resources.Cancel));
                }));
                d(this.ViewModel.ShowChecklistCompletionReasonFormPafe.RegisterHandler(async interaction =>
                {
                    await this.Navigation.PushModalAsync(new MileageReasonPage(interaction.Input));
                    // Output is set once the modal has been pushed, not when it closes, so the
                    // view model resumes without waiting for the reason.
                    interaction.SetOutput(default);
                }));

                d(this.OneWayBind(this.ViewModel,
                        vm => vm.Items,
                        v => v.FormContainer.ItemsSource,
                        (collection) => collection));
            });
        }

        private DataTemplate CreateEntryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label();
                // The "." path passes the whole item to the converter, which produces the label
                // text.
                label.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("RequiredSymbolConverter")));

                var entry = new Entry
                {
                    Style = (Style)FindResource("EntryStyle"),
                    Keyboard = Keyboard.Default
                };
                // Entry.Text binds two-way by default, so typing writes back into the item's
                // Value.
                entry.SetBinding(Entry.TextProperty, nameof(ChecklistItem.Value));

                var content = new StackLayout { Padding = new Thickness(5) };
                content.Children.Add(label);
                content.Children.Add(entry);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.DarkGray
                };

                var container = new StackLayout();
                container.Children.Add(content);
                container.Children.Add(separator);
                return container;
            });
        }

        private object FindResource(string key)
        {
            // Page resources win over application ones for the same key. If neither has the key,
            // the result is null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
