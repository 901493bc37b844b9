/*
 * Drives the detail screen for one planned activity. It loads the activity through the driver
 * service. Each ActivityDetailsRefreshed event for the current ActivityId becomes the title bar
 * values, the current status and the status button text, and a refresh that fails with 404 sends
 * the driver back to planning. The StatusChange command moves the activity to its next driver
 * state: it either reports en route, arrival or start to the server, or runs the completion flow,
 * which gathers autograph, checklist, signature and answers before finishing. The attachment
 * command offers a note, gallery or camera photos sent as one upload batch, or an empty-ride
 * report. Parameter must be set before activation and before any command runs, because every event
 * filter and server call reads its ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Akavache;
using DriverApp.Domain;
using DriverApp.Extensions;
using DriverApp.Helpers;
using DriverApp.Models;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.PlatformServices;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Events;
using DriverApp.Services.Interfaces;
using DriverApp.ViewModels.DamageTab;
using DriverApp.ViewModels.Wizard;
using DriverApp.Views;
using Microsoft.Extensions.Logging;
using Plugin.Geolocator.Abstractions;
using Plugin.Media.Abstractions;
using ReactiveUI;
using Xamarin.Essentials;
using DriverActivity = DriverApp.Services.Api.Dto.DriverActivity;
using Signature = DriverApp.Domain.Signature;

namespace DriverApp.ViewModels.PlanningDetailTabbedPage
{
    /// <summary>
    /// Holds no activity data until an ActivityDetailsRefreshed event for its ActivityId arrives.
    /// Until then Details and DriverActivity are null, and the status command and completion flow
    /// read both without null checks.
    /// </summary>
    public class PlanningDetailViewModel : BaseViewModel, IInitializeParameters<ActivityIdParameter>, IPlanningDetailViewModel
    {
        private readonly IConnectivityService _connectivity;
        private readonly IDriverService _driverService;
        private readonly IGpsLocationService _geolocationManager;
        private readonly ILogger<PlanningDetailViewModel> _log;
        private readonly IMedia _media;
        private readonly IChecklistItemsValidator _checklistItemsValidator;
        private readonly INavigationService _navigationService;
        private readonly IPlatformBatchUploadService _platformBatchUploadService;
        private readonly ISignatureValidator _signatureValidator;
        private readonly IUserDialogs _userDialogs;
        private readonly IPromptService _promptService;
        private readonly IPermissionService _permissionService;
        private readonly IMediaPermissionsService _mediaPermissionsService;
        /// <summary>
        /// Backing fields for the bindable properties below. Each one is set through
        /// RaiseAndSetIfChanged, so the view is notified only when the value really changes.
        /// </summary>
        private ActivityDetails _details;
        private DriverActivity _driverActivityDetails;
        private string _navigationBarTitleImage;
        private string _navigationBarTitleJobType;
        private string _navigationBarTitleTowingVehicle;
        private string _statusButtonText;
        /// <summary>
        /// Passed as MaxWidthHeight together with PhotoSize.MaxWidthHeight for both camera and
        /// gallery photos, so their width and height are held to at most 2048.
        /// </summary>
        private const int DEFAULT_PICTURE_MAXWIDTH_HEIGHT = 2048;
        /// <summary>
        /// Passed as CompressionQuality for camera and gallery photos, on the media plugin's 0 to
        /// 100 scale.
        /// </summary>
        private const int DEFAULT_PICTURE_COMPRESSION_QUALITY = 85;

        public PlanningDetailViewModel(
            ISignatureValidator signatureValidator,
            INavigationService navigationService,
            IDriverService driverService,
            IGpsLocationService geolocationManager,
            IUserDialogs userDialog,
            ILogger<PlanningDetailViewModel> logger,
            IConnectivityService connectivity,
            IPlatformBatchUploadService platformBatchUploadService,
            IMedia media,
            IChecklistItemsValidator checklistItemsValidator,
            ICommandCreator commandCreator,
            IPromptService promptService,
            IPermissionService permissionService,
            IMediaPermissionsService mediaPermissionsService)
        {
            _media = media;
            _checklistItemsValidator = checklistItemsValidator;
            _platformBatchUploadService = platformBatchUploadService;
            _signatureValidator = signatureValidator;
            _navigationService = navigationService;
            _connectivity = connectivity;
            _log = logger;
            _userDialogs = userDialog;
            _driverService = driverService;
            _geolocationManager = geolocationManager;
            _promptService = promptService;
            _permissionService = permissionService;
            _mediaPermissionsService = mediaPermissionsService;

            // Each command wraps a Task-returning handler through the injected command creator.
            // Load fills the screen. StatusChange and the completion flow need Details from a
            // finished load.
            StatusChange = commandCreator.CreateFromTask(OnStatusChange);
            Load = commandCreator.CreateFromTask(OnLoad);
            OpenAttachmentDialog = commandCreator.CreateFromTask(OnOpenAttachmentDialog);

            // Both subscriptions live only while the view is active and are disposed through d on
            // deactivation. Events for this activity that arrive while the page is inactive are
            // not seen.
            this.WhenActivated(
                d =>
                {
                    // Parameter is read each time an event arrives, so it must be assigned before
                    // any refresh event comes in. Null events and events for other activities are
                    // dropped.
                    _driverService.Events.ActivityDetailsRefreshed.Where(x => x?.ActivityId == Parameter.ActivityId)
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Subscribe(
                                      x =>
                                      {
                                          // The activity is stamped with the event's ActivityId
                                          // before use, since later code reads its Checklist and
                                          // DriverDetails.
                                          DriverActivity = x.Activity;
                                          DriverActivity.Id = x.ActivityId;
                                          var activityDetails = x.Activity.AsActivityDetails();

                                          // When AsActivityDetails yields null, only
                                          // DriverActivity changes. The title, status and button
                                          // text keep their previous values.
                                          if (activityDetails != null)
                                          {
                                              // CurrentStatus is also set here, so each refresh
                                              // replaces any status set locally by ChangeStatus
                                              // with the one from the refreshed activity.
                                              CurrentStatus = activityDetails.Status;
                                              Details = activityDetails;
                                              NavigationBarTitleImage = activityDetails.ActivityType.ToSmallIconResource();
                                              // The plate and the foreign flag may both be null
                                              // when vehicle details are missing; how that is
                                              // shown is left to LicensePlateFormatter.TryFormat.
                                              NavigationBarTitleTowingVehicle =
                                                  LicensePlateFormatter.TryFormat(
                                                      Details.VehicleDetails?.LicensePlate,
                                                      Details.VehicleDetails?.Properties?.IsForeign);
                                              // The resource key is built from the enum name in
                                              // lower case. For example, ActivityType Load gives
                                              // the key "planning_activitytype_load".
                                              var jobTypeImageHelper = activityDetails.ActivityType.ToString().ToLower();
                                              NavigationBarTitleJobType =
                                                  AppResource.ResourceManager.GetString(
                                                      "planning_activitytype_" + jobTypeImageHelper);

                                              // Unload gets a fixed button label because
                                              // ChangeStatus sends Unload straight to the
                                              // completion flow, whatever the next state would be.
                                              if (activityDetails.ActivityType == JobActivityType.Unload)
                                              {
                                                  StatusButtonText = AppResource.ResourceManager.GetString("activitydetails_statusbutton_unloaded");
                                              }
                                              else
                                              {
                                                  // The next state depends on the round-trip flag, and
                                                  // OnStatusChange computes it the same way, so the
                                                  // label names the step the button performs. If
                                                  // NextDriverState returns Arrived, for example, the
                                                  // key becomes
                                                  // "activitydetails_statusbutton_arrived".
                                                  var isRoundTrip = Details.JobType == JobType.InternationalRoundTrip;
                                                  var next = DriverStateHelper.NextDriverState(
                                                      CurrentStatus,
                                                      isRoundTrip);
                                                  StatusButtonText =
                                                      AppResource.ResourceManager.GetString(
                                                          "activitydetails_statusbutton_" +
                                                          next.ToString()
                                                              .ToLower());
                                              }
                                          }
                                      })
                                  .DisposeWith(d);

                    // Only a 404 for this activity triggers the redirect; other failures are not
                    // handled by this subscription. Select followed by Switch keeps only the
                    // latest redirect sequence subscribed, so a newer 404 event replaces the one
                    // being followed.
                    _driverService.Events.ActivityDetailsRefreshFailed.Where(
                                      x => x?.ActivityId == Parameter.ActivityId
                                           && x.Exception?.StatusCode == HttpStatusCode.NotFound)
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Select(
                                      _ =>
                                          Observable.FromAsync(

                                              // The purpose is to let the navigation occur and then show the toast.
                                              // Otherwise the toast will be inherited from one page to another which will be ugly.
                                              async x =>
                                              {
                                                  await _navigationService.OpenPlanning();
                                                  await Task.Delay(TimeSpan.FromSeconds(1.5));
                                                  _userDialogs.Toast(AppResource.toast_activity_not_found_in_planning);
                                              }))
                                  .Switch()
                                  .Subscribe()
                                  .DisposeWith(d);
                });
        }

        /// <summary>
        /// Plain property without change notification. It is the input to NextDriverState and is
        /// set by refresh events, by ChangeStatus and by a successful completion.
        /// </summary>
        public ActivityStatus CurrentStatus { get; private set; }

        /// <summary>
        /// Null until the first refresh event delivers details that convert successfully.
        /// </summary>
        public ActivityDetails Details
        {
            get => _details;
            set => this.RaiseAndSetIfChanged(ref _details, value);
        }

        /// <summary>
        /// Raw activity from the last refresh, with Id forced to the event's ActivityId. The
        /// completion flow reads its Checklist and DriverDetails.
        /// </summary>
        public DriverActivity DriverActivity
        {
            get => _driverActivityDetails;
            set => this.RaiseAndSetIfChanged(ref _driverActivityDetails, value);
        }

        public string NavigationBarTitleImage
        {
            get => _navigationBarTitleImage;
            set => this.RaiseAndSetIfChanged(ref _navigationBarTitleImage, value);
        }

        public string NavigationBarTitleJobType
        {
            get => _navigationBarTitleJobType;
            set => this.RaiseAndSetIfChanged(ref _navigationBarTitleJobType, value);
        }

        public string NavigationBarTitleTowingVehicle
        {
            get => _navigationBarTitleTowingVehicle;
            set => this.RaiseAndSetIfChanged(ref _navigationBarTitleTowingVehicle, value);
        }

        public ReactiveCommand<Unit, Unit> OpenAttachmentDialog { get; }

        public string StatusButtonText
        {
            get => _statusButtonText;
            set => this.RaiseAndSetIfChanged(ref _statusButtonText, value);
        }

        public ReactiveCommand<Unit, Unit> StatusChange { get; }

        /// <summary>
        /// Supplies OrderId and ActivityId to every server call, upload batch and event filter.
        /// This class reads it but never assigns it.
        /// </summary>
        public ActivityIdParameter Parameter { get; set; }

        public ReactiveCommand<Unit, Unit> Load { get; }

        private async Task OnOpenAttachmentDialog()
        {
            // The action sheet returns the chosen label text, so the branches below compare
            // against the same localized strings passed in here. Any other result, such as cancel,
            // matches no branch and nothing happens.
            var option = await _userDialogs.ActionSheetAsync(
                             null,
                             AppResource.attachment_sheet_cancel_dialog,
                             null,
                             null,
                             AppResource.attachmentmenu_add_note,
                             AppResource.attachmentmenu_add_gallery_photo,
                             AppResource.attachmentmenu_take_photo_with_camera,
                             AppResource.emptyridemenu_title);

            if (option == AppResource.emptyridemenu_title)
            {
                await OnReportEmptyRide();
            }
            else if (option == AppResource.attachmentmenu_add_gallery_photo)
            {
                await AddGalleryPhoto();
            }
            else if (option == AppResource.attachmentmenu_take_photo_with_camera)
            {
                await TakePhotoWithCamera();
            }
            else if (option == AppResource.attachmentmenu_add_note)
            {
                await AddNote();
            }
        }

        /// <summary>
        /// Asks for both camera and media permission, showing an alert for each one refused, and
        /// returns if either is not granted.
        /// </summary>
        private async Task TakePhotoWithCamera()
        {
            var cameraPermission = await RequestCameraPermission();
            var mediaPermission = await RequestMediaPermissions();

            if (cameraPermission != PermissionStatus.Granted || mediaPermission != PermissionStatus.Granted)
            {
                return;
            }

            // Initialize has to run before IsCameraAvailable and IsTakePhotoSupported are read.
            await _media.Initialize();

            if (!_media.IsCameraAvailable || !_media.IsTakePhotoSupported)
            {
                await _userDialogs.AlertAsync(AppResource.toast_takephoto_not_supported_by_device);
                return;
            }

            var files = new List<ImageUpload>();

            // Reopens the camera after every photo so several can be taken in a row. The loop ends
            // only when TakePhotoAsync returns null, which is how a cancelled capture is reported.
            while (true)
            {
                var mediaFile = await _media.TakePhotoAsync(
                                    new StoreCameraMediaOptions
                                    {
                                        ModalPresentationStyle = MediaPickerModalPresentationStyle.FullScreen,
                                        RotateImage = true,
                                        MaxWidthHeight = DEFAULT_PICTURE_MAXWIDTH_HEIGHT,
                                        PhotoSize = PhotoSize.MaxWidthHeight,
                                        SaveToAlbum = true,
                                        SaveMetaData = true,
                                        CompressionQuality = DEFAULT_PICTURE_COMPRESSION_QUALITY,
                                        AllowCropping = true
                                    });

                if (mediaFile == null)
                {
                    break;
                }

                // Each photo gets its own new Guid within the batch.
                files.Add(new ImageUpload(mediaFile, Guid.NewGuid()));
            }

            // All photos from one camera session go out as a single batch for this order and
            // activity. If the first capture is cancelled, the list is empty and nothing is
            // uploaded.
            if (files.Any())
            {
                _platformBatchUploadService.StartUpload(new ImageUploadBatch(Parameter.OrderId, Parameter.ActivityId, files.AsReadOnly()));
            }
        }

        /// <summary>
        /// Uses the same permission and Initialize sequence as the camera path, but needs only
        /// media permission and lets several photos be picked at once.
        /// </summary>
        private async Task AddGalleryPhoto()
        {
            var permission = await RequestMediaPermissions();

            if (permission != PermissionStatus.Granted)
            {
                return;
            }

            await _media.Initialize();

            // Picking support is checked separately from the camera. A device without it gets the
            // same not-supported alert.
            if (!_media.IsPickPhotoSupported)
            {
                await _userDialogs.AlertAsync(AppResource.toast_takephoto_not_supported_by_device);
                return;
            }

            var mediaFiles = await _media.PickPhotosAsync(
                                 new PickMediaOptions
                                 {
                                     ModalPresentationStyle = MediaPickerModalPresentationStyle.FullScreen,
                                     RotateImage = true,
                                     MaxWidthHeight = DEFAULT_PICTURE_MAXWIDTH_HEIGHT,
                                     PhotoSize = PhotoSize.MaxWidthHeight,
                                     SaveMetaData = true,
                                     CompressionQuality = DEFAULT_PICTURE_COMPRESSION_QUALITY
                                 });

            // File may be null if request is canceled
            if (mediaFiles == null || mediaFiles.Count == 0)
            {
                return;
            }

            // Each picked file gets a new Guid, and the read-only list is handed to the upload
            // service as one batch.
            var files = mediaFiles.Select(
                                      file => new ImageUpload(file, Guid.NewGuid()))
                                  .ToList()
                                  .AsReadOnly();

            _platformBatchUploadService.StartUpload(
                new ImageUploadBatch(Parameter.OrderId, Parameter.ActivityId, files));
        }

        private async Task AddNote()
        {
            // The dialog's title and placeholder reuse the attachment menu label and the same
            // placeholder used by the empty-ride prompt.
            var parameter = new MultilineDialogParameters
            {
                Title = AppResource.attachmentmenu_add_note,
                Placeholder = AppResource.add_note_placeholder
            };

            var result = await _navigationService.OpenDialog<MultilineDialogViewModel, MultilineDialogParameters, MultilineDialogResult>(parameter);

            // Cancelling the dialog or leaving the text empty ends the method without any server
            // call.
            if (!result.Success || string.IsNullOrEmpty(result.Text))
            {
                return;
            }

            // The location may be null when no fix is available; it is passed on as is.
            var geolocation = await _geolocationManager.TryGetCurrentLocation();

            var noteId = await _driverService.TakeNote(Parameter.OrderId, Parameter.ActivityId, result.Text, geolocation);

            // TakeNote reports failure by returning Guid.Empty rather than throwing, and that case
            // is shown to the driver as a no-connection alert.
            if (noteId == Guid.Empty)
            {
                await _userDialogs.AlertAsync(AppResource.no_connection_alert);
            }
        }

        private async Task OnReportEmptyRide()
        {
            // The confirmation also accepts an optional text, which is sent with the empty-ride
            // report together with the current location.
            var areYouSure = await _promptService.PromptMultiLineAsync(
                                 AppResource.emptyride_confirmation,
                                 null,
                                 AppResource.emptyride_confirmation_yes,
                                 AppResource.emptyride_confirmation_no,
                                 AppResource.add_note_placeholder);

            if (!areYouSure.Success)
            {
                return;
            }

            var currentPosition = await _geolocationManager.TryGetCurrentLocation();

            var success = await _driverService.SendOrderIsEmptyRide(Parameter.OrderId, Parameter.ActivityId, areYouSure.Text, currentPosition);

            // On failure the driver stays on this page and sees a toast. Only a successful report
            // returns to planning.
            if (!success)
            {
                _userDialogs.Toast(AppResource.no_connection_alert);
                return;
            }

            await _navigationService.OpenPlanning();
        }

        private async Task OnLoad()
        {
            // Load always forces a reload by passing true.
            await OnReload(true);
        }

        /// <summary>
        /// Refreshes the activity details first and then the autograph. Nothing is returned; the
        /// screen is filled by the ActivityDetailsRefreshed subscription.
        /// </summary>
        public async Task OnReload(bool reload)
        {
            // A call made while another load is running returns at once instead of waiting, so
            // overlapping calls produce one refresh.
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;
                await _driverService.RefreshActivityDetails(Parameter.ActivityId, reload);
                await _driverService.RefreshAutograph(reload);
            }
            catch (Exception e)
            {
                // Any exception is logged, tracked and shown as a no-connection toast. The finally
                // block then clears IsLoading so later loads are not blocked.
                _log.LogError(e, $"Failed to reload planning details for ActivityId: {Parameter.ActivityId}");
                ErrorTracker.TrackError(e);
                _userDialogs.Toast(AppResource.no_connection_alert);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private Task OnStatusChange()
        {
            // Uses the same next-state rule as the button label, so pressing the button performs
            // the step it shows. It reads Details, so it needs a loaded activity.
            return ChangeStatus(DriverStateHelper.NextDriverState(CurrentStatus, Details.JobType == JobType.InternationalRoundTrip));
        }

        /// <summary>
        /// Routes a requested status either to the completion flow or to one server report.
        /// CurrentStatus is updated only after a successful report.
        /// </summary>
        public async Task ChangeStatus(ActivityStatus newStatus)
        {
            _log.LogInformation("ChangeStatus({0}) Started", newStatus);

            // Going from Done back to Started is applied locally, with no server call and no
            // location lookup.
            if (CurrentStatus == ActivityStatus.Done && newStatus == ActivityStatus.Started)
            {
                CurrentStatus = newStatus;
                return;
            }

            // Unload activities skip the intermediate states. Any requested status for them runs
            // the completion flow, which sets Done itself on success.
            if (newStatus == ActivityStatus.Done || Details.ActivityType == JobActivityType.Unload)
            {
                _log.LogInformation("Start handling Done");
                await TryCompleteActivity();
                _log.LogInformation("Start handling Done ended");
                return;
            }

            _log.LogInformation("Try Get Current location");
            var geolocation = await _geolocationManager.TryGetCurrentLocation();
            // The location is logged with null-conditional access because it may be missing. It is
            // still passed to the report calls either way.
            _log.LogInformation($"Found current location: ({geolocation?.Latitude}, {geolocation?.Longitude})");

            if (newStatus == ActivityStatus.Enroute)
            {
                _log.LogInformation("Start handling ReportEnRoute");
                // IsForeign defaults to true when the vehicle or its properties are missing. The
                // vehicle location, plate, make, model and activity type are sent along with the
                // position.
                var result = await _driverService.ReportEnroute(Parameter.OrderId, Parameter.ActivityId, geolocation, false,
                                 Details.ActivityLocation.VehicleLocation, Details.VehicleDetails?.LicensePlate,
                                 Details.VehicleDetails?.Properties?.Make,
                                 Details.VehicleDetails?.Properties?.Model, Details.VehicleDetails?.Properties?.IsForeign ?? true, Details.ActivityType);

                if (!result)
                {
                    // On failure CurrentStatus stays at its previous value, and the details are
                    // reloaded from the server before the toast is shown.
                    _log.LogInformation("Handling ReportEnRoute failed, refresh activity details");

                    // Refresh activity details from API if the response fails to avoid problems
                    await _driverService.RefreshActivityDetails(Parameter.ActivityId, true);
                    _log.LogInformation("ActivityDetails refreshed");
                    _userDialogs.Toast(AppResource.no_connection_alert);
                    _log.LogInformation("No connection Message toasted");
                    return;
                }
            }
            else if (newStatus == ActivityStatus.Arrived)
            {
                _log.LogInformation("Start handling Arrived");
                var result = await _driverService.ReportArrived(Parameter.OrderId, Parameter.ActivityId, geolocation, false, false);

                if (!result)
                {
                    // Same failure handling as the en route branch: reload, toast, and
                    // CurrentStatus left unchanged.
                    _log.LogInformation("Handling Arrived failed, refresh activity details");

                    // Refresh activity details from API if the response fails to avoid problems
                    await _driverService.RefreshActivityDetails(Parameter.ActivityId, true);
                    _log.LogInformation("ActivityDetails refreshed");
                    _userDialogs.Toast(AppResource.no_connection_alert);
                    _log.LogInformation("No connection Message toasted");

                    return;
                }
            }
            else if (newStatus == ActivityStatus.Started)
            {
                _log.LogInformation("Start handling Started");
                // Unlike the other reports, this one also passes the requested status.
                var result = await _driverService.ReportStarted(Parameter.OrderId, Parameter.ActivityId, newStatus, geolocation);

                if (!result)
                {
                    _log.LogInformation("Handling Started failed, refresh activity details");

                    // Refresh activity details from API if the response fails to avoid problems
                    await _driverService.RefreshActivityDetails(Parameter.ActivityId, true);
                    _log.LogInformation("ActivityDetails refreshed");
                    _userDialogs.Toast(AppResource.no_connection_alert);
                    _log.LogInformation("No connection Message toasted");

                    return;
                }
            }

            // Reached after a successful report, or directly for any status other than Enroute,
            // Arrived and Started. Those other statuses are set without contacting the server.
            CurrentStatus = newStatus;

            _log.LogInformation("ChangeStatus({0} Ended)", newStatus);
        }

        /// <summary>
        /// Runs the completion steps in order: connectivity, driver autograph, checklist, signature
        /// validation or the question dialog, signature save, then finish. Each failing check
        /// returns early, leaving CurrentStatus unchanged.
        /// </summary>
        private async Task TryCompleteActivity()
        {
            // Checked up front because several server calls follow. The check reflects
            // connectivity only at this moment.
            if (!_connectivity.IsConnected)
            {
                _log.LogInformation("Toasting message 'Not connected'");
                _userDialogs.Toast(AppResource.no_connection_alert);
                return;
            }

            // CarryOut activities need no driver autograph and also skip signature validation
            // further down.
            if (Details.ActivityType != (JobActivityType.CarryOut))
            {
                string autograph;
                try
                {
                    autograph = await _driverService.GetAutograph(true);
                    // With no stored autograph, the driver is asked to draw one, and it is saved
                    // if the dialog succeeds with a non-empty signature. The method returns either
                    // way, so completing needs another press of the status button.
                    if (string.IsNullOrEmpty(autograph))
                    {
                        var parameter = new SignatureDialogParameters
                        {
                            DialogTitle = AppResource.consignment_autograph_driver
                        };

                        var result = await _navigationService.OpenDialog<SignaturePopupViewModel, SignatureDialogParameters, SignatureDialogResult>(parameter);

                        if (result?.Success == true && result.Signature.Length > 0)
                        {
                            await _driverService.SaveAutograph(result.Signature);
                        }

                        return;
                    }
                }
                catch (ApiException e)
                {
                    // Only ApiException from the autograph steps is caught here. Exceptions from
                    // later steps leave the method to the calling command.
                    _log.LogError(e, $"Failed to complete activity for ActivityId: {Parameter.ActivityId}");
                    ErrorTracker.TrackError(e);
                    _userDialogs.Toast(AppResource.no_connection_alert);
                    return;
                }
            }

            // The checklist comes from DriverActivity as of the last refresh. Any invalid item
            // blocks completion with a toast.
            if (_checklistItemsValidator.AnyNotValidItems(DriverActivity.Checklist.ChecklistItems))
            {
                _log.LogInformation("Toasting message 'error_checklist_not_valid'");
                _userDialogs.Toast(AppResource.error_checklist_not_valid);
                return;
            }

            _log.LogInformation("Try Get Current location");
            var geolocation = await _geolocationManager.TryGetCurrentLocation();
            _log.LogInformation($"Found current location: ({geolocation?.Latitude}, {geolocation?.Longitude})");

            // Signature validation runs only for non-CarryOut activities that do not use the
            // completion dialog. When Validate returns false, the method stops here.
            if (Details.ActivityType != JobActivityType.CarryOut && !ShouldShowCompletionDialog())
            {
                _log.LogInformation("Validating signature");
                var valid = await _signatureValidator.Validate(Details);

                if (!valid)
                {
                    return;
                }
            }

            Answer[] answers;

            // Activities that use the completion dialog take their answers from it. A null result
            // or a cancelled dialog aborts completion.
            if (ShouldShowCompletionDialog())
            {
                _log.LogInformation("start showing CompletionDialog");

                var parameter = new CompleteActivityDialogParameters
                {
                    Title = AppResource.questions_complete_activity,
                    Parameter = Parameter
                };

                var result =
                    await _navigationService.OpenDialog<CompleteActivityViewModel, CompleteActivityDialogParameters, CompleteActivityDialogResult>(
                        parameter);

                _log.LogInformation("Ended showing CompletionDialog");
                
                if (result == null || !result.Success)
                {
                    _log.LogInformation("CompletionDialog not ended successfully");
                    return;
                }

                answers = result.Answers.ToArray();
            }
            else
            {
                // Otherwise a single fixed answer is sent: ACTIVITY_RESULT with the value
                // "Completed", the enum name produced by the G format.
                answers = new[]
                {
                    new Answer
                    {
                        QuestionId = "ACTIVITY_RESULT",
                        Value = JobActivityResultType.Completed.ToString("G")
                    }
                };
            }

            // When sending a signature response a Location must be included
            if (_signatureValidator.IsSignatureNeeded(Details))
            {
                // Try to grab email from signature if available. Otherwise check DriverDetails and LocationDetails...
                var executorEmail = !string.IsNullOrWhiteSpace(Details.Signature?.Email)
                                        ? Details.Signature.Email
                                        : !string.IsNullOrWhiteSpace(DriverActivity.DriverDetails?.Email)
                                            ? DriverActivity.DriverDetails.Email
                                            : !string.IsNullOrWhiteSpace(Details.ActivityLocation?.Email)
                                                ? Details.ActivityLocation.Email
                                                : string.Empty;

                // The email falls back from the activity's signature, to the driver details, to
                // the activity location. If none is set, no signature is saved and completion
                // still goes ahead. SignedAt uses the device's local time with its offset.
                if (!string.IsNullOrEmpty(executorEmail))
                {
                    var signatureData = new Signature
                    {
                        Email = executorEmail,
                        SignedAt = DateTimeOffset.Now
                    };
                    await _driverService.SaveSignature(Parameter.OrderId, Parameter.ActivityId, signatureData, geolocation);
                }
            }

            _log.LogInformation("Start handling Finish Activity");

            // Unload uses QuickFinishUnload and every other type uses FinishActivity, both with
            // Details.Id rather than Parameter.ActivityId. If QuickFinishUnload fails, the second
            // condition is false for Unload, so the flow falls through to the failure toast.
            if (Details.ActivityType == JobActivityType.Unload && await _driverService.QuickFinishUnload(Parameter.OrderId, Details.Id, answers, geolocation))
            {
                _log.LogInformation("handling quick unloaded, open planning again");
                CurrentStatus = ActivityStatus.Done;
                await _navigationService.OpenPlanning();
            }
            else if (Details.ActivityType != JobActivityType.Unload &&
                     await _driverService.FinishActivity(Parameter.OrderId, Details.Id, answers, geolocation))
            {
                _log.LogInformation("handling Finish Activity completed, open planning again");
                // Done is set before navigating back to planning, in both success branches.
                CurrentStatus = ActivityStatus.Done;
                await _navigationService.OpenPlanning();
            }
            else
            {
                _log.LogInformation("handling Finish Activity failed");
                _userDialogs.Toast(AppResource.no_connection_alert);
                _log.LogInformation("No connection Message toasted");
            }
        }

        /// <summary>
        /// Decides whether completion collects answers through the question dialog. Load or PreTrip
        /// gives true. IntermediateLocation gives true only with job type PickUpInContainer,
        /// DropOffFromContainer or Crane. CarryOut or Unload gives false.
        /// </summary>
        private bool ShouldShowCompletionDialog()
        {
            if (Details.ActivityType == JobActivityType.Load || Details.ActivityType == JobActivityType.LoadMultiple)
            {
                return true;
            }

            if (Details.ActivityType == JobActivityType.PreTrip ||
                Details.ActivityType == JobActivityType.BreakDownActivity ||
                Details.ActivityType == JobActivityType.SalvageActivity)
            {
                return true;
            }

            if (Details.ActivityType == JobActivityType.IntermediateLocation)
            {
                if (Details.JobType == JobType.PickUpInContainer ||
                    Details.JobType == JobType.DropOffFromContainer ||
                    Details.JobType == JobType.Crane)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the status rather than a bool, so callers compare it with Granted themselves. A
        /// refusal shows an alert first and then logs a warning with the status written as its enum
        /// name.
        /// </summary>
        private async Task<PermissionStatus> RequestCameraPermission()
        {
            var cameraPermission = await _permissionService.RequestAsync<Permissions.Camera>();

            if (cameraPermission != PermissionStatus.Granted)
            {
                await _userDialogs.AlertAsync(AppResource.permission_use_camera);
                _log.LogWarning($"No camera permission granted. Expected Granted got '{cameraPermission:G}'");
            }

            return cameraPermission;
        }

        /// <summary>
        /// Same pattern as the camera check, but through the media permissions service. Both the
        /// camera and gallery paths use it.
        /// </summary>
        private async Task<PermissionStatus> RequestMediaPermissions()
        {
            var mediaPermissions = await _mediaPermissionsService.RequestAsync();

            if (mediaPermissions != PermissionStatus.Granted)
            {
                await _userDialogs.AlertAsync(AppResource.permission_use_file_storage);
                _log.LogWarning($"No media permission granted. Expected Granted got '{mediaPermissions:G}'");
            }

            return mediaPermissions;
        }
    }
}
