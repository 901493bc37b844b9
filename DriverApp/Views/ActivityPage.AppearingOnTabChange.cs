/*
 * Builds the activity page in code, binding its controls to the view model inside a
 * pull-to-refresh view driven by the parent's loading state, and re-runs OnAppearing when the
 * parent selects this page's tab.
 */
using System;
using System.ComponentModel;
using DriverApp.ViewModels.PlanningActivityTab;
using DriverApp.Views.ContentViews;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;

namespace DriverApp.Views
{
    [DesignTimeVisible(false)]
    public partial class ActivityPage : ReactiveContentPage<ActivityViewModel>
    {
        public ActivityPage()
        {
            // This must be called first
            InitializeComponent();
            // When the 'TAB' changes, make sure that if needed, the 'OnAppearing' is called.
            this.WhenAnyValue(p => p.ActivityTab.ViewModel.ParentViewModel.SelectedTab)
                .WhereNotNull().Subscribe(p =>
                {
                    // Acts only when the selected tab is this page's own view model and the parent
                    // is not loading.
                    if (p == ViewModel && ViewModel.ParentViewModel.IsLoading == false)
                    {
                        Dispatcher.BeginInvokeOnMainThread(() => this.OnAppearing());                   
                    }
                });
        }

        /// <summary>
        /// ActivityTab is this page, so the constructor's observed path starts here.
        /// </summary>
        private void InitializeComponent()
        {
            ActivityTab = this;

            ControlLabel = new Label { FontAttributes = FontAttributes.Bold };
            ControlLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.Title));

            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "ParentViewModel.IsLoading");
            refreshView.SetBinding(RefreshView.CommandProperty, "ParentViewModel.Load");

            var jobTitleLabel = new Label { FontAttributes = FontAttributes.Bold };
            jobTitleLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.JobDetailsTitle));

            // Vehicle
            var vehicleLayout = new StackLayout();
            vehicleLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(ActivityViewModel.IsRegularJob));

            var licensePlateLabel = new Label { FontAttributes = FontAttributes.Bold };
            licensePlateLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.LicensePlate));

            var carBrandLabel = new Label();
            carBrandLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.LicensePlateDescription));

            var carModelDescriptionLabel = new Label();
            carModelDescriptionLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.LicensePlateDescription));

            vehicleLayout.Children.Add(licensePlateLabel);
            vehicleLayout.Children.Add(carBrandLabel);
            vehicleLayout.Children.Add(carModelDescriptionLabel);

            // Important message
            var messageTitleLabel = new Label { FontAttributes = FontAttributes.Bold };
            messageTitleLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.ImTitle));

            var importantMessageInfoButton = new Button();
            importantMessageInfoButton.SetBinding(Button.CommandProperty, nameof(ActivityViewModel.ShowImDetailsPopup));
            importantMessageInfoButton.SetBinding(Button.TextProperty, nameof(ActivityViewModel.ImTitle));

            var messageDescriptionLabel = new Label();
            messageDescriptionLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.ImDescription));

            var messageFooterLabel = new Label();
            messageFooterLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.ImTitle));

            // Locations
            IncidentLocationView = new LocationView();

            InterimLocationView = new LocationView();
            InterimLocationView.SetBinding(VisualElement.IsVisibleProperty, nameof(ActivityViewModel.HasInterimLocation));

            DestinationView = new LocationView();
            DestinationView.SetBinding(VisualElement.IsVisibleProperty, nameof(ActivityViewModel.HasDestination));

            // Times
            var reportedLabel = new Label();
            reportedLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.Reported));

            var executedBeforeLabel = new Label();
            executedBeforeLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.ExecutedBefore));

            // Job details
            var jobDetailsInfoButton = new Button();
            jobDetailsInfoButton.SetBinding(Button.CommandProperty, nameof(ActivityViewModel.ShowJobDetailsPopup));
            jobDetailsInfoButton.SetBinding(Button.TextProperty, nameof(ActivityViewModel.JobDetailsTitle));

            var assignedJobDetailLabel = new Label();
            assignedJobDetailLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.JobDetailsSubTitle));

            var causeLabel = new Label();
            causeLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.CauseType));

            var causeTypeLabel = new Label();
            causeTypeLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.CauseType));

            var causeDescriptionLabel = new Label();
            causeDescriptionLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.CauseType));

            var customerNameLabel = new Label();
            customerNameLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.CustomerName));

            var insuranceCompanyLabel = new Label();
            insuranceCompanyLabel.SetBinding(Label.TextProperty, nameof(ActivityViewModel.InsuranceCompany));

            // Contacts
            var callingView = new CollectionView();
            callingView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ActivityViewModel.PhoneNumbers));

            var stackLayout = new StackLayout { Padding = new Thickness(10) };
            stackLayout.Children.Add(ControlLabel);
            stackLayout.Children.Add(jobTitleLabel);
            stackLayout.Children.Add(vehicleLayout);
            stackLayout.Children.Add(messageTitleLabel);
            stackLayout.Children.Add(importantMessageInfoButton);
            stackLayout.Children.Add(messageDescriptionLabel);
            stackLayout.Children.Add(messageFooterLabel);
            stackLayout.Children.Add(IncidentLocationView);
            stackLayout.Children.Add(InterimLocationView);
            stackLayout.Children.Add(DestinationView);
            stackLayout.Children.Add(reportedLabel);
            stackLayout.Children.Add(executedBeforeLabel);
            stackLayout.Children.Add(jobDetailsInfoButton);
            stackLayout.Children.Add(assignedJobDetailLabel);
            stackLayout.Children.Add(causeLabel);
            stackLayout.Children.Add(causeTypeLabel);
            stackLayout.Children.Add(causeDescriptionLabel);
            stackLayout.Children.Add(customerNameLabel);
            stackLayout.Children.Add(insuranceCompanyLabel);
            stackLayout.Children.Add(callingView);

            refreshView.Content = new ScrollView { Content = stackLayout };
            Content = refreshView;
        }
    }
}
