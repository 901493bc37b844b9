/*
 * Backs the checklist edit dialog. It takes a CheckListEditParameter, shows its items except photo
 * collections, lets photo items be filled from the camera or the gallery, and saves the values
 * together with the device position. Each added photo gets a new Guid, is copied to temp storage,
 * is queued in Photos, and that Guid becomes the item's Value. On save, the checklist values are
 * sent first; only if that call returns true are the queued photos handed to the batch upload
 * service. The upload's completion callback deletes the temp files and clears _isSaving, while
 * Cancel deletes them itself only when no save is in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Threading.Tasks;
using Akavache;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Acr.UserDialogs;
using System.Linq;
using Plugin.Media.Abstractions;
using Plugin.Geolocator.Abstractions;
using DriverApp.Domain;
using DynamicData;
using Xamarin.Essentials;
using DriverApp.PlatformServices;
using DriverApp.Models;
using System.IO;

namespace DriverApp.ViewModels.CheckListTab
{
    public class CheckListEditViewModel : BaseViewModel, IDialog<CheckListEditParameter, DialogResult>
    {
        /// <summary>
        /// Passed as MaxWidthHeight together with PhotoSize.MaxWidthHeight, so the longer side of
        /// every picked or taken photo is limited to 2048 pixels.
        /// </summary>
        const int DEFAULT_PICTURE_MAXWIDTH_HEIGHT = 2048;
        /// <summary>
        /// JPEG quality on the plugin's 0 to 100 scale, shared by the camera path and the gallery
        /// path.
        /// </summary>
        const int DEFAULT_PICTURE_COMPRESSION_QUALITY = 85;

        readonly IDriverService _driverService;
        readonly IGpsLocationService _geolocationManager;
        readonly INavigationService _navigationService;
        readonly IUserDialogs _userDialogs;
        readonly IMedia _media;
        readonly IPlatformBatchUploadService _platformBatchUploadService;
        readonly IFileOpenerService _fileOpenerService;
        readonly IFileSystemService _fileSystem;
        readonly IChecklistPhotoService _checklistPhotoService;
        readonly IPermissionService _permissionService;
        readonly IMediaPermissionsService _mediaPermissionsService;
        readonly ILogger<CheckListEditViewModel> _logger;

        /// <summary>
        /// Set when a save starts and cleared in the upload completion callback; while it is true,
        /// Cancel leaves the temp photo files for the upload to use and remove.
        /// </summary>
        bool _isSaving;
        CheckListEditParameter _parameter;

        /// <summary>
        /// Reads through Parameter, so Parameter must be set before this or any command that uses
        /// the order id.
        /// </summary>
        public Guid OrderId => Parameter.Parameter.OrderId;
        public ObservableCollection<ChecklistItem> CheckListItems { get; }
        public ReactiveCommand<Unit, Unit> SendChecklistValuesCommand { get; }
        public ReactiveCommand<Unit, Unit> Cancel { get; }
        public ReactiveCommand<ChecklistItem, Unit> TakePicture { get; }
        public ReactiveCommand<ChecklistItem, Unit> PhotoLaunch { get; }

        /// <summary>
        /// Refills the existing ObservableCollection in place, so bindings to CheckListItems stay
        /// attached; PhotoCollection items are filtered out and never edited here. The value must
        /// not be null, since its CheckListItems are read right after the assignment.
        /// </summary>
        public CheckListEditParameter Parameter
        {
            get => _parameter;
            set
            {
                _parameter = value;
                CheckListItems.Clear();
                CheckListItems.AddRange(value.CheckListItems.Where(x => x.ChecklistItemType != ChecklistItemType.PhotoCollection));
            }
        }

        /// <summary>
        /// Filled by AddFileToChecklistItem; the whole list is either uploaded on a successful save
        /// or has its temp files deleted on cancel.
        /// </summary>
        public List<ImageUpload> Photos { get; } = new List<ImageUpload>();
        /// <summary>
        /// RunContinuationsAsynchronously stops code awaiting the dialog result from running inline
        /// on the thread that completes it.
        /// </summary>
        public TaskCompletionSource<DialogResult> Result { get; } = new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        public CheckListEditViewModel(
            IUserDialogs userDialog,
            INavigationService navigationService,
            IDriverService driverService,
            IGpsLocationService locationManager,
            IMedia media,
            IPlatformBatchUploadService platformBatchUploadService,
            IFileOpenerService fileOpenerService,
            IFileSystemService fileSystem,
            IChecklistPhotoService checklistPhotoService,
            ICommandCreator commandCreator,
            IPermissionService permissionService,
            IMediaPermissionsService mediaPermissionsService,
            ILogger<CheckListEditViewModel> logger)
        {
            _userDialogs = userDialog;
            _navigationService = navigationService;
            _driverService = driverService;
            _geolocationManager = locationManager;
            _media = media;
            _platformBatchUploadService = platformBatchUploadService;
            _fileOpenerService = fileOpenerService;
            _fileSystem = fileSystem;
            _checklistPhotoService = checklistPhotoService;
            _permissionService = permissionService;
            _mediaPermissionsService = mediaPermissionsService;
            _logger = logger;

            CheckListItems = new ObservableCollection<ChecklistItem>();
            SendChecklistValuesCommand = commandCreator.CreateFromTask(OnSendChecklistValues);
            Cancel = commandCreator.CreateFromTask(OnCancel);
            TakePicture = commandCreator.CreateFromTask<ChecklistItem>(OnTakePicture);
            PhotoLaunch = commandCreator.CreateFromTask<ChecklistItem>(OnPhotoLaunch);
        }

        async Task OnTakePicture(ChecklistItem checklistItem)
        {
            // The action sheet returns the chosen button's text, so the choice is matched against
            // the same localized strings; cancel or any other result does nothing.
            var selectedOption = await _userDialogs.ActionSheetAsync(
                    null,
                    AppResource.attachment_sheet_cancel_dialog,
                    null,
                    null,
                    AppResource.attachmentmenu_take_photo_with_camera,
                    AppResource.attachmentmenu_add_gallery_photo);

            if (selectedOption == AppResource.attachmentmenu_add_gallery_photo)
            {
                await AddGalleryPhoto(checklistItem);
            }
            else if (selectedOption == AppResource.attachmentmenu_take_photo_with_camera)
            {
                await TakePhotoWithCamera(checklistItem);
            }
        }

        async Task AddGalleryPhoto(ChecklistItem checklistItem)
        {
            // The gallery path needs only media permission; on refusal RequestMediaPermission has
            // already shown the alert, so this just returns.
            var storageStatus = await RequestMediaPermission();
            if (storageStatus != PermissionStatus.Granted)
            {
                return;
            }

            await _media.Initialize();
            if (!_media.IsPickPhotoSupported)
            {
                await _userDialogs.AlertAsync(AppResource.toast_takephoto_not_supported_by_device);
                return;
            }

            var mediaFile = await _media.PickPhotoAsync(
                new PickMediaOptions
                {
                    ModalPresentationStyle = MediaPickerModalPresentationStyle.FullScreen,
                    RotateImage = true,
                    MaxWidthHeight = DEFAULT_PICTURE_MAXWIDTH_HEIGHT,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    SaveMetaData = true,
                    CompressionQuality = DEFAULT_PICTURE_COMPRESSION_QUALITY,
                });

            // The picker yields null when the user backs out, which AddFileToChecklistItem treats
            // as nothing to add.
            await AddFileToChecklistItem(mediaFile, checklistItem);
        }

        async Task TakePhotoWithCamera(ChecklistItem checklistItem)
        {
            // Both permissions are requested in turn even when the camera one is refused, so a
            // user may see two alerts before the method returns.
            var cameraStatus = await RequestCameraPermission();
            var storageStatus = await RequestMediaPermission();
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                return;
            }

            await _media.Initialize();
            if (!_media.IsCameraAvailable || !_media.IsTakePhotoSupported)
            {
                await _userDialogs.AlertAsync(AppResource.toast_takephoto_not_supported_by_device);
                return;
            }

            var mediaFile = await _media.TakePhotoAsync(new StoreCameraMediaOptions
            {
                ModalPresentationStyle = MediaPickerModalPresentationStyle.FullScreen,
                RotateImage = true,
                MaxWidthHeight = DEFAULT_PICTURE_MAXWIDTH_HEIGHT,
                PhotoSize = PhotoSize.MaxWidthHeight,
                SaveToAlbum = true,
                SaveMetaData = true,
                CompressionQuality = DEFAULT_PICTURE_COMPRESSION_QUALITY,
                AllowCropping = true,
            });

            await AddFileToChecklistItem(mediaFile, checklistItem);
        }

        async Task AddFileToChecklistItem(MediaFile file, ChecklistItem checklistItem)
        {
            // Null means the picker or camera was dismissed without a photo; nothing is queued or
            // stored.
            if (file == null)
            {
                return;
            }

            // This one Guid ties the pieces together: it keys the entry in Photos, names the
            // stored temp copy, and becomes the item's Value, which OnPhotoLaunch later parses
            // back.
            var documentId = Guid.NewGuid();
            Photos.Add(new ImageUpload(file, documentId));

            await _checklistPhotoService.StoreInTempStorage(file, documentId);
            
            // Value is written only after the temp copy has been stored.
            checklistItem.Value = documentId.ToString();
        }

        async Task OnPhotoLaunch(ChecklistItem checklistItem)
        {
            // An empty Value means no photo is attached, so there is nothing to open and no
            // permission is asked.
            if (string.IsNullOrEmpty(checklistItem.Value))
            {
                return;
            }

            var storageStatus = await RequestMediaPermission();
            if (storageStatus != PermissionStatus.Granted)
            {
                return;
            }

            try
            {
                // new Guid throws a FormatException when Value is not a Guid string; the catch
                // below turns that, and any failure to locate or open the image, into a log entry,
                // a tracked error and an alert.
                var photoPath = _checklistPhotoService.LocateChecklistPhoto(Parameter.Parameter.OrderId, new Guid(checklistItem.Value));
                var title = checklistItem.OrderChecklistId + checklistItem.Identifier;
                await _fileOpenerService.OpenImage(photoPath, title, title + ".jpg");
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Failed to load photo '{checklistItem.Value}' from checklistitem for order {Parameter.Parameter.OrderId}");
                ErrorTracker.TrackError(e);
                await _userDialogs.AlertAsync(AppResource.checklist_alert_error_photo);
            }
        }

        async Task OnSendChecklistValues()
        {
            // Fetched before the try block, so only an ApiException from the save itself is
            // handled below.
            var position = await _geolocationManager.TryGetCurrentLocation();

            try
            {
                _isSaving = true;
                // A false result skips the if and falls through to the failure alert at the end,
                // as does a caught ApiException; any other exception type propagates out of the
                // command.
                if (await _driverService.SaveChecklist(
                    Parameter.Parameter.OrderId,
                    Parameter.Parameter.ActivityId,
                    CheckListItems,
                    position))
                {
                    // AsReadOnly wraps the live Photos list rather than copying it.
                    var imageUploadBatch = new ImageUploadBatch(Parameter.Parameter.OrderId, Parameter.Parameter.ActivityId, Photos.AsReadOnly());

                    // The upload is started, not awaited, and keeps running after the dialog
                    // closes; cleanup of the temp files after a successful save therefore belongs
                    // to this callback, not to Cancel.
                    _platformBatchUploadService.StartUpload(imageUploadBatch, batch =>
                    {
                        DeleteTempPictures(batch.Images);
                        _isSaving = false;
                    });

                    // The dialog closes with Ok before the toast appears, so the toast shows over
                    // the screen underneath.
                    await _navigationService.CloseDialog(this, DialogResult.Ok());
                    _userDialogs.Toast(AppResource.checklist_edit_toast_save_success);

                    return;
                }
            }
            catch (ApiException e)
            {
                _logger.LogError(e, $"Error while saving checklist for OrderId {Parameter.Parameter.OrderId}");
                ErrorTracker.TrackError(e);
            }

            await _userDialogs.AlertAsync(AppResource.checklist_edit_toast_save_failed);
        }

        void DeleteTempPictures(IEnumerable<ImageUpload> photos)
        {
            // Rebuilds each temp path as CacheDirectory combined with the DocumentId, which must
            // match where StoreInTempStorage puts the copy or the delete will miss it.
            var photoFilePaths = photos.Select(p => Path.Combine(_fileSystem.CacheDirectory, p.DocumentId.ToString()));
            foreach (var path in photoFilePaths)
            {
                _fileSystem.Delete(path);
            }
        }

        async Task OnCancel()
        {
            // While a save is in progress the upload still needs the files, so deleting them is
            // left to the upload callback.
            if (!_isSaving)
            {
                DeleteTempPictures(Photos);
            }
            await _navigationService.CloseDialog(this, DialogResult.Cancel());
        }

        async Task<PermissionStatus> RequestCameraPermission()
        {
            // Uses the permission service with the Xamarin.Essentials Camera permission; any
            // status other than Granted, such as Denied or Unknown, gives an alert and a warning,
            // and the status is returned either way.
            var cameraPermission = await _permissionService.RequestAsync<Permissions.Camera>();

            if (cameraPermission != PermissionStatus.Granted)
            {
                await _userDialogs.AlertAsync(AppResource.permission_use_camera);
                // The G format logs the enum member name, for example Denied.
                _logger.LogWarning($"No camera permission granted. Expected Granted got '{cameraPermission:G}'");
            }

            return cameraPermission;
        }

        async Task<PermissionStatus> RequestMediaPermission()
        {
            // Media access goes through its own service and takes no permission type, unlike the
            // camera request above.
            var mediaPermissions = await _mediaPermissionsService.RequestAsync();

            if (mediaPermissions != PermissionStatus.Granted)
            {
                await _userDialogs.AlertAsync(AppResource.permission_use_file_storage);
                _logger.LogWarning($"No media permission granted. Expected Granted got '{mediaPermissions:G}'");
            }

            return mediaPermissions;
        }
    }
}
