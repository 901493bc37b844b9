/*
 * Keeps the planning cards' colours in step with each activity's driver state by recomputing them
 * once a second on the main thread. It also opens a distance-review popup whenever the view model
 * emits one, and mirrors the view model's active flag onto the shell. All of this is registered in
 * OnAppearing behind a flag, so it is set up only once however often the page appears. Each
 * subscription is tied to the activation's disposables.
 */
namespace DriverApp.Views
{
    using System;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using DriverApp.Models.PlanningPage;
    using DriverApp.Settings;
    using DriverApp.ViewModels.Planning;
    using ReactiveUI;
    using ReactiveUI.XamForms;
    using Rg.Plugins.Popup.Extensions;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanningPage : ReactiveContentPage<PlanningViewModel>
    {
        /// <summary>
        /// Set on first appearance so later OnAppearing calls do not register the activation blocks
        /// again, which would stack extra timers and popup subscriptions.
        /// </summary>
        private bool activationRegistered;

        public PlanningPage() => InitializeComponent();

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this.activationRegistered)
                return;
            this.activationRegistered = true;
            this.WhenActivated(d =>
            {
                // Colours are polled rather than driven by property changes, so a state change
                // reaches its card within about a second; the timer stops when the activation
                // disposables are disposed.
                Observable.Interval(TimeSpan.FromSeconds(1))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Do(_ => Device.BeginInvokeOnMainThread(() =>
                    {
                        // Skips the tick when the list is missing or empty; the timer keeps
                        // running and checks again next second.
                        if (this.ViewModel.Activities == null || this.ViewModel.Activities.Count == 0)
                            return;
                        foreach (var activity in this.ViewModel.Activities)
                        {
                            if (activity.DriverActivity is not null)
                            {
                                // Branches are tried in order and the first match wins, so an
                                // in-process activity shows green even if its unloading section
                                // also has three failed attempts.
                                if (activity.DriverActivity.ActivityState == Domain.ActivityState.InProcess || activity.DriverActivity.ArrivalInThePlaceSurveyResult)
                                {
                                    activity.Color = Xamarin.Forms.Color.FromHex("#b2fecb");
                                    activity.Border = Xamarin.Forms.Color.FromHex("#6be893");
                                }
                                else if (activity.DriverActivity.ActivityState == Domain.ActivityState.Finished || activity.DriverActivity.StatePreTrip)
                                {
                                    activity.Color = Xamarin.Forms.Color.FromHex("#c4c4c4");
                                    activity.Border = Xamarin.Forms.Color.FromHex("#cccccc");
                                }
                                else if (activity.DriverActivity.UnloadingSection is not null && activity.DriverActivity.UnloadingSection.UnloadingSectionFailedAttempts == 3 && activity.DriverActivity.ActivityState != Domain.ActivityState.Finished && activity.DriverActivity.ActivityState != Domain.ActivityState.Canceled)
                                {
                                    // Reached only when exactly three failed attempts are
                                    // recorded; two or four attempts fall through to the
                                    // PreProcess and Canceled checks below.
                                    activity.Color = Xamarin.Forms.Color.FromHex("#eb6b61");
                                    activity.Border = Xamarin.Forms.Color.FromHex("#e25d52");
                                }
                                else if (activity.DriverActivity.ActivityState == Domain.ActivityState.PreProcess)
                                {
                                    // A state that matches no branch leaves the card's previous
                                    // colours unchanged.
                                    activity.Color = Xamarin.Forms.Color.FromHex("#ffffff");
                                    activity.Border = Xamarin.Forms.Color.FromHex("#bfbfbf");

                                }
                                else if (activity.DriverActivity.ActivityState == Domain.ActivityState.Canceled)
                                {
                                    activity.Color = Xamarin.Forms.Color.FromHex("#ffffff");
                                    activity.Border = Xamarin.Forms.Color.FromHex("#bfbfbf");
                                }
                            }
                            else
                            {
                                // TextColor is set only here, so cards in the branches above keep
                                // whatever text colour they already have.
                                activity.Color = Xamarin.Forms.Color.FromHex("#e4e4e4");
                                activity.Border = Xamarin.Forms.Color.FromHex("#e4e4e4");
                                activity.TextColor = Xamarin.Forms.Color.FromHex("#0095ff");
                            }
                        }
                    })).Subscribe()
                    .DisposeWith(d);
                this.ViewModel.DisplayDistanceReview
                   .Subscribe(async data =>
                   {
                       // The popup receives the description and the review flag as one tuple.
                       var page = new DriverApp.Views.DistanceReviewPopupPage((data.Description, data.DistanceReviewOk));
                       await Application.Current.MainPage.Navigation.PushPopupAsync(page);
                       // Runs after the popup push has been awaited.
                       this.ViewModel.ReloadGridNeeded();
                   })
                   .DisposeWith(d);
            });

            // Activation block that binds IsActive one way onto the shell.
            this.WhenActivated(disposables => this.OneWayBind(this.ViewModel, x => x.IsActive, x => x.Shell.Shell.IsActive).DisposeWith(disposables));
        }
    }
}
