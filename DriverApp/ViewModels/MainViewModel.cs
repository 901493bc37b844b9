/*
 * Shows the main menu and the signed-in user, and checks at most once a day whether a newer app
 * version exists. Auth events re-fetch the current user into CurrentUser. A second subscription
 * rebuilds MenuItems from that user's roles. Both subscriptions live only while the view model is
 * activated. OnAppearing runs the update check, keeping its timestamp in the blob cache. The
 * Logout command asks for confirmation before signing out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Akavache;
using DriverApp.Extensions;
using DriverApp.Models;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces;
using ReactiveUI;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverApp.ViewModels
{
    /// <summary>
    /// Each command is created in the constructor, before activation, so the menu items built later
    /// can point at ready command instances.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IUserDialogs _userDialogs;
        private readonly IApplicationVersionValidator _applicationVersionValidator;
        private readonly IBlobCache _cache;
        /// <summary>
        /// Backing field for CurrentUser; written on the main thread by the auth subscription.
        /// </summary>
        private User _currentUser;

        public ReactiveCommand<Unit, Unit> OpenPlanning { get; }
        public ReactiveCommand<Unit, Unit> OpenSettings { get; }
        public ReactiveCommand<Unit, Unit> OpenNightPlanning { get; }
        public ReactiveCommand<Unit, Unit> OpenCompletedAssignments { get; }
        public ReactiveCommand<Unit, Unit> Logout { get; }

        /// <summary>
        /// Computed on each read from the localized label and the installed version.
        /// </summary>
        public string VersionLabelText => $"{AppResource.general_version}: {VersionTracking.CurrentVersion}";

        public User CurrentUser
        {
            get => _currentUser;
            set => this.RaiseAndSetIfChanged(ref _currentUser, value);
        }

        /// <summary>
        /// Rebuilt in place (cleared and refilled) rather than replaced, so bindings to this
        /// collection stay attached.
        /// </summary>
        public ObservableCollection<MasterPageItem> MenuItems { get; } = new ObservableCollection<MasterPageItem>();

        public MainViewModel(IAuthenticationService authenticationService, IUserDialogs userDialogs, INavigationService navigationService, ICommandCreator commandCreator, IApplicationVersionValidator applicationVersionValidator, IBlobCache cache)
        {
            _userDialogs = userDialogs;
            _applicationVersionValidator = applicationVersionValidator;
            _cache = cache;

            _authenticationService = authenticationService;
            Logout = commandCreator.CreateFromTask(OnLogout);
            OpenPlanning = commandCreator.CreateFromTask(navigationService.OpenPlanning);
            OpenNightPlanning = commandCreator.CreateFromTask(navigationService.OpenNightModePlanning);
            OpenCompletedAssignments = commandCreator.CreateFromTask(navigationService.OpenCompletedAssignments);
            OpenSettings = commandCreator.CreateFromTask(navigationService.OpenSettings);

            this.WhenActivated(d =>
            {
                // Any login, logout, token grant or token refresh re-reads the current user;
                // StartWith adds one read at activation so CurrentUser is filled before any event
                // arrives.
                Observable.Merge(
                        _authenticationService.Events.LoggedIn.AsUnit(),
                        _authenticationService.Events.LoggingOut.AsUnit(),
                        _authenticationService.Events.TokenReceived.AsUnit(),
                        _authenticationService.Events.TokenRefreshed.AsUnit()
                    )
                    .StartWith(Unit.Default)
                    .Select(_ => Observable.FromAsync(() => _authenticationService.GetCurrentUser()))
                    .Switch()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .DistinctUntilChanged()
                    .Subscribe(user => CurrentUser = user)
                    .DisposeWith(d);

                // Skips null users, so after a logout clears CurrentUser the last menu stays until
                // a new non-null user arrives.
                this.WhenAnyValue(vm => vm.CurrentUser)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(user => user != null)
                    .DistinctUntilChanged()
                    .Subscribe(user =>
                    {
                        // Cleared first so that repeated users do not add duplicate entries.
                        // Example: a user with only the DriverAppUser role ends up with Planning,
                        // Completed assignments and Settings, in that order.
                        MenuItems.Clear();

                        if (user.Principal.IsInRole("DriverAppUser"))
                            MenuItems.Add(new MasterPageItem { Title = AppResource.planning_title, IconSource = "resource://DriverApp.Resources.Icons.ic_schedule_24.svg", Command = OpenPlanning });

                        if (user.Principal.IsInRole("DriverAppNightModeDispatcher"))
                            MenuItems.Add(new MasterPageItem { Title = AppResource.night_planning_title, IconSource = "resource://DriverApp.Resources.Icons.ic_sleep.svg", Command = OpenNightPlanning });

                        if (user.Principal.IsInRole("DriverAppUser"))
                            MenuItems.Add(new MasterPageItem { Title = AppResource.completed_assignments_title, IconSource = "resource://DriverApp.Resources.Icons.ic_calendar-check-regular.svg", Command = OpenCompletedAssignments });

                        // Settings is added for every user, whatever their roles.
                        MenuItems.Add(new MasterPageItem { Title = AppResource.settings_title, IconSource = "resource://DriverApp.Resources.Icons.ic_settings_24.svg", Command = OpenSettings });
                    })
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// Reads the last check time from the blob cache. A missing key throws
        /// KeyNotFoundException, which is caught and leaves the value null, so the check is due.
        /// </summary>
        public async Task OnAppearing()
        {
            var now = DateTimeOffset.Now;

            DateTimeOffset? lastUpdateCheckDate = null;
            try
            {
                lastUpdateCheckDate = await _cache.GetObject<DateTimeOffset?>("last_update_check_date")
                                .ToTask()
                                .ConfigureAwait(true);
            }
            catch (KeyNotFoundException)
            {
            }

            // The check is due when there is no stored time or a full day has passed. Example:
            // last stored check at 09:00 Monday; at 08:00 Tuesday it is skipped, and at 09:00
            // Tuesday it runs. Because of &&, the validator is not called when the check is not
            // due. The time is stored only when an update is found, so without an update the check
            // repeats on each appearance.
            if ((!lastUpdateCheckDate.HasValue || now >= lastUpdateCheckDate.Value.AddDays(1)) && await _applicationVersionValidator.CheckIfUpdateAvailable())
            {
                _ = await _cache.InsertObject("last_update_check_date", now)
                                .ToTask()
                                .ConfigureAwait(true);

                // Flushed before the dialog, so the stored time survives even if the user leaves
                // the app from the store page.
                await _cache.Flush()
                            .ToTask()
                            .ConfigureAwait(true);

                var update = await _userDialogs.ConfirmAsync(AppResource.general_version_invalid_dialog_description, AppResource.general_version_invalid_dialog_title, AppResource.general_dialog_ok, AppResource.general_dialog_cancel);
                if (update)
                {
                    if(Device.RuntimePlatform == Device.iOS)
                    {
                        await Launcher.OpenAsync("https://apps.apple.com/nl/app/assistance-online/id0000000000");
                    }
                    else
                    {
                        // The market: scheme opens the store app. If nothing can handle it,
                        // TryOpenAsync returns false and the web store page is opened instead.
                        if (!await Launcher.TryOpenAsync("market://details?id=nl.zalrizo.driverapp"))
                        {
                            await Launcher.OpenAsync("https://play.google.com/store/apps/details?id=nl.zalrizo.driverapp");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls the authentication service only when the user confirms. The resulting LoggingOut
        /// event feeds the user re-fetch in the constructor.
        /// </summary>
        private async Task OnLogout()
        {
            var result = await _userDialogs.ConfirmAsync(new ConfirmConfig
            {
                Title = AppResource.logout_question,
                CancelText = AppResource.logout_no,
                OkText = AppResource.logout_yes
            });
            if (result)
            {
                await _authenticationService.Logout();
            }
        }
    }
}
