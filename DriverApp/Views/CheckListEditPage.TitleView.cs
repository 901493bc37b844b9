/*
 * Sets up the checklist editing page, with no bottom tab bar and no back button, and a localized
 * title shown both as the page title and as a styled label in the navigation bar next to an icon.
 * While the page is active, it binds the checklist items and the send command again each time the
 * view model changes.
 */
using DriverApp.ViewModels.CheckListTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DriverApp.Views {

    using System;
    
    
    public partial class CheckListEditPage : ReactiveUI.XamForms.ReactiveContentPage<DriverApp.ViewModels.CheckListTab.CheckListEditViewModel> {

        public CheckListEditPage () {
            InitializeComponent();
            BottomTabBar = false;
            NavigationPage.SetHasBackButton(this, false);
            Title = DriverApp.Resources.Localization.AppResource.checklist_tab_name;
            var pageTitle = new Label { Text = DriverApp.Resources.Localization.AppResource.checklist_tab_name };
            // A dynamic resource keeps the label tracking the "TitleLabel" style, so a later
            // change to that resource restyles the title.
            pageTitle.SetDynamicResource(Label.StyleProperty, "TitleLabel");
            var navBarLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 20,
                Children = { pageTitle },
            };
            NavigationPage.SetTitleView(this, navBarLayout);
            NavigationPage.SetTitleIconImageSource(this, "ic_review_check_list.svg");
            
            void BindCheckListItems(CheckListEditViewModel? vm) {
                // When vm is null, the null-conditional access passes null for the items instead
                // of throwing.
                _ = BindDefault()
                    .CheckItems(vm?.CheckListItems, [])
                    .CheckedItems(vm?.CheckListItems, []);
            }

            void BindCommands(CheckListEditViewModel? vm) {
                _ = BindDefault()
                    .RetryCommand(vm?.SendChecklistValuesCommand);
            }

            // The subscription is created on activation and disposed on deactivation.
            this.WhenActivated(disposables => {
                // WhenAnyValue emits the current view model when subscribed and again on every
                // change, including a change to null.
                this.WhenAnyValue(x => x.ViewModel)
                    .Subscribe(vm => {
                        BindCheckListItems(vm);
                        BindCommands(vm);
                    })
                    .DisposeWith(disposables);
            });
        }

        private object FindStaticResource(string key) {
            // Looks in the page's own resources first, then falls back to the application-wide
            // dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
