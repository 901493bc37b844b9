/*
 * Shows the checklist of an order activity in a tab. While the view is active it listens for
 * refreshed activity details, keeps only events for the parent's ActivityId, and rebuilds
 * CheckListItems on the main thread. Its commands open the edit dialog with a snapshot of the
 * current items, or act on an item's value by opening a URL, dialing a number, composing an email
 * or showing a stored photo. Failures in the email, phone and photo actions are logged, sent to
 * the error tracker and shown to the user as an alert rather than thrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using Splat;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Events;
using DriverApp.Services.Interfaces;
using Acr.UserDialogs;
using DriverApp.Services.Api.Dto;
using System.Linq;
using DriverApp.Domain;
using Xamarin.Essentials;
using DynamicData;
using DriverApp.Services.ErrorTracking;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;
using ChecklistItem = DriverApp.Domain.ChecklistItem;

namespace DriverApp.ViewModels.CheckListTab
{
    public class CheckListViewModel : TabViewModel
    {
        readonly IDriverService _driverService;
        readonly INavigationService _navigationService;
        readonly IPhoneLauncherService _phoneLauncherService;
        readonly IFileOpenerService _fileOpenerService;
        readonly IUserDialogs _userDialogs;
        readonly IChecklistPhotoService _checklistPhotoService;
        readonly IMediaPermissionsService _mediaPermissionsService;
        readonly ILogger<CheckListViewModel> _logger;
        public ObservableCollection<ChecklistItem> CheckListItems { get; }
        public ReactiveCommand<Unit, Unit> OpenEditCheckListPage { get; }
        public ReactiveCommand<string, Unit> UrlLaunch { get; }
        public ReactiveCommand<string, Unit> PhoneLaunch { get; }
        public ReactiveCommand<string, Unit> EmailLaunch { get; }
        public ReactiveCommand<ChecklistItem, Unit> PhotoLaunch { get; }
        public Guid OrderId => ParentViewModel.Parameter.OrderId;

        public CheckListViewModel(
            INavigationService navigationService,
            IDriverService driverService,
            IUserDialogs userDialogs,
            IPhoneLauncherService phoneLauncherService,
            IFileOpenerService fileOpenerService,
            IChecklistPhotoService checklistPhotoService,
            ICommandCreator commandCreator,
            IMediaPermissionsService mediaPermissionsService,
            ILogger<CheckListViewModel> logger)
        {
            _phoneLauncherService = phoneLauncherService;
            _userDialogs = userDialogs;
            _driverService = driverService;
            _fileOpenerService = fileOpenerService;
            CheckListItems = new ObservableCollection<ChecklistItem>();
            _checklistPhotoService = checklistPhotoService;
            _mediaPermissionsService = mediaPermissionsService;
            _logger = logger;

            // The subscription exists only between activation and deactivation; DisposeWith ends
            // it on deactivation, and the list is not refilled until a refresh event arrives after
            // the next activation.
            this.WhenActivated(d =>
            {
                // The filter reads ParentViewModel on every event, so the parent must be set
                // before events arrive; the null-conditional makes a null event a non-match
                // instead of throwing.
                _driverService
                    .Events
                    .ActivityDetailsRefreshed
                    .Where(x => x?.ActivityId == ParentViewModel.Parameter.ActivityId)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(x =>
                    {
                        // Clear then AddRange replaces the whole list on every refresh instead of
                        // merging changes.
                        CheckListItems.Clear();
                        CheckListItems.AddRange(x.Activity.Checklist.ToDomainChecklistItem());
                    })
                    .DisposeWith(d);
            });

            _navigationService = navigationService;
            OpenEditCheckListPage = commandCreator.CreateFromTask(OnOpenEditCheckListPage);
            UrlLaunch = commandCreator.CreateFromTask<string>(OnUrlLaunch);
            PhoneLaunch = commandCreator.CreateFromTask<string>(OnPhoneLaunch);
            EmailLaunch = commandCreator.CreateFromTask<string>(OnEmailLaunch);
            PhotoLaunch = commandCreator.CreateFromTask<ChecklistItem>(OnPhotoLaunch);
        }

        async Task OnOpenEditCheckListPage()
        {
            // ToList snapshots the current items, so later refreshes of this tab do not change the
            // list the dialog was given.
            var checkListEditParameter = new CheckListEditParameter
            {
                Parameter = ParentViewModel.Parameter,
                CheckListItems = CheckListItems.ToList()
            };

            // The dialog result is awaited but not used; this tab changes only when the next
            // refresh event arrives.
            await _navigationService.OpenDialog<CheckListEditViewModel, CheckListEditParameter, DialogResult>(checkListEditParameter);
        }

        async Task OnEmailLaunch(string to)
        {
            try
            {
                // Any failure to compose, for example when the device has no way to send email,
                // lands in the catch below and ends in an alert.
                var emailMessage = new EmailMessage();
                emailMessage.To.Add(to);
                await Email.ComposeAsync(emailMessage);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to launch Email application");
                ErrorTracker.TrackError(e);
                await _userDialogs.AlertAsync(AppResource.checklist_alert_email_wrongvalue);
            }
        }
        
        async Task OnPhotoLaunch(ChecklistItem checklistItem)
        {
            // An empty Value means no photo is attached, so nothing is opened and no permission is
            // asked.
            if (string.IsNullOrEmpty(checklistItem.Value))
            {
                return;
            }

            var storageStatus = await RequestMediaPermissions();
            if (storageStatus != PermissionStatus.Granted)
            {
                return;
            }

            try
            {
                // Finds the photo by order id and the Guid stored in Value; a Value that is not a
                // Guid throws here and becomes the photo error alert.
                var photoPath = _checklistPhotoService.LocateChecklistPhoto(ParentViewModel.Parameter.OrderId, new Guid(checklistItem.Value));
                var title = checklistItem.OrderChecklistId + checklistItem.Identifier;
                await _fileOpenerService.OpenImage(photoPath, title, title + ".jpg");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to open checklist image");
                ErrorTracker.TrackError(e);
                await _userDialogs.AlertAsync(AppResource.checklist_alert_error_photo);
            }
        }

        async Task OnPhoneLaunch(string phoneNumber)
        {
            // Blank or whitespace numbers are ignored silently, with no alert.
            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                return;
            }

            try
            {
                await _phoneLauncherService.LaunchPhoneDialer(phoneNumber);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed open phone dialer");
                ErrorTracker.TrackError(e);
                await _userDialogs.AlertAsync(AppResource.checklist_alert_phonedialer_wrongvalue);
            }
        }

        async Task OnUrlLaunch(string url)
        {
            // Unlike the other launch commands this has no try and catch, so a failure from
            // Launcher.OpenAsync propagates out of the command.
            await Launcher.OpenAsync(url);
        }
        
        async Task<PermissionStatus> RequestMediaPermissions()
        {
            var mediaPermissions = await _mediaPermissionsService.RequestAsync();

            if (mediaPermissions != PermissionStatus.Granted)
            {
                _logger.LogWarning($"No media permission granted. Expected Granted got '{mediaPermissions:G}'");
                await _userDialogs.AlertAsync(AppResource.permission_use_file_storage);
            }

            // Returned whatever it is; callers go on only when it is Granted, and the user has
            // already been alerted otherwise.
            return mediaPermissions;
        }
    }
}
