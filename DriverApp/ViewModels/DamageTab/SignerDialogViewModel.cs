/*
 * Dialog view model that collects a signer's name, email and handwritten autograph for an order
 * activity and saves them. Setting Parameter seeds the editable fields. OpenSignatureSigner opens
 * the signature popup and stores its bytes as a Base64 string together with the current time. Save
 * gets a GPS position, sends a Signature through the driver service and closes the dialog with Ok
 * only when the save succeeds. Otherwise it shows an alert and leaves the dialog open. Cancel
 * closes without saving.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using ReactiveUI;

namespace DriverApp.ViewModels.DamageTab
{
    public class SignerDialogViewModel : BaseViewModel, IDialog<SignerDialogParameters, DialogResult>
    {
        private readonly IDriverService _driverService;
        private readonly ILogger<SignerDialogViewModel> _logger;
        private readonly IGpsLocationService _gpsLocationService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialog;
        private string _emailSigner;
        private string _nameSigner;
        private string _signatureSigner;
        private DateTimeOffset _signedAt;
        private SignerDialogParameters _parameter;

        public string EmailSigner
        {
            get => _emailSigner;
            set => this.RaiseAndSetIfChanged(ref _emailSigner, value);
        }

        public string NameSigner
        {
            get => _nameSigner;
            set => this.RaiseAndSetIfChanged(ref _nameSigner, value);
        }

        public string SignatureSigner
        {
            get => _signatureSigner;
            set => this.RaiseAndSetIfChanged(ref _signatureSigner, value);
        }

        public DateTimeOffset SignedAt
        {
            get => _signedAt;
            set => this.RaiseAndSetIfChanged(ref _signedAt, value);
        }
        /// <summary>
        /// The setter does not raise a change notification for Parameter itself. It copies the
        /// incoming values into the bindable properties instead.
        /// </summary>
        public SignerDialogParameters Parameter
        {
            get => _parameter;
            set
            {
                // The value is used immediately, so it must not be null. Save later reads OrderId
                // and ActivityId from it.
                _parameter = value;

                NameSigner = _parameter.NameSigner;
                EmailSigner = _parameter.EmailSigner;
                SignatureSigner = _parameter.SignatureSigner;
                // If the activity has no earlier signing time, the dialog starts with the current
                // local time.
                SignedAt = _parameter.SignedAt ?? DateTimeOffset.Now;
            }
        }

        public ReactiveCommand<Unit, Unit> OpenSignatureSigner { get; }
        public ReactiveCommand<Unit, Unit> Save { get; }
        public ReactiveCommand<Unit, Unit> Cancel { get; }

        /// <summary>
        /// RunContinuationsAsynchronously keeps code awaiting this result from running inline on
        /// the thread that completes it.
        /// </summary>
        public TaskCompletionSource<DialogResult> Result { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public SignerDialogViewModel(
            IGpsLocationService gpsLocationService,
            IUserDialogs userDialog,
            INavigationService navigationService,
            IDriverService driverService,
            ICommandCreator commandCreator,
            ILogger<SignerDialogViewModel> logger)
        {
            Title = AppResource.consignment_signature_signerpage_title;

            _gpsLocationService = gpsLocationService;
            _userDialog = userDialog;
            _navigationService = navigationService;
            _driverService = driverService;
            _logger = logger;

            OpenSignatureSigner = commandCreator.CreateFromTask(OnOpenSignatureSigner);
            Save = commandCreator.CreateFromTask(OnSave);
            Cancel = commandCreator.CreateFromTask(OnCancel);
        }

        /// <summary>
        /// Opens the signature popup and stores its result here. Nothing is saved until Save runs.
        /// </summary>
        private async Task OnOpenSignatureSigner()
        {
            var parameters = new SignatureDialogParameters
                             {
                                 DialogTitle = AppResource.consignment_autograph,
                             };

            var result = await _navigationService.OpenDialog<SignaturePopupViewModel, SignatureDialogParameters, SignatureDialogResult>(parameters);

            // A cancelled popup returns Success false, so the existing autograph and time are
            // kept.
            if (result?.Success == true)
            {
                // The bytes are stored as Base64 text, and SignedAt moves to now so the time
                // matches the newly drawn autograph.
                SignatureSigner = Convert.ToBase64String(result.Signature);
                SignedAt = DateTimeOffset.Now;
            }
        }

        private async Task OnSave()
        {
            // The current position is passed to SaveSignature together with the signature.
            var currentGpsPosition = await _gpsLocationService.TryGetCurrentLocation();

            var signatureToSave = new Signature
                                  {
                                      Name = NameSigner,
                                      Email = EmailSigner,
                                      Autograph = SignatureSigner,
                                      SignedAt = SignedAt
                                  };

            try
            {
                // IsLoading is reset in the finally block on every path, including the early
                // return and the exception path.
                IsLoading = true;

                var allRight = await _driverService.SaveSignature(Parameter.OrderId, Parameter.ActivityId, signatureToSave, currentGpsPosition);

                // A false result from SaveSignature shows the no-connection alert and returns
                // without closing, so the user can try again.
                if (!allRight)
                {
                    await _userDialog.AlertAsync(AppResource.no_connection_alert);
                    return;
                }

                // The dialog only closes with an Ok result after a successful save.
                await _navigationService.CloseDialog<DialogResult>(this, DialogResult.Ok());
            }
            catch (Exception ex)
            {
                // The exception is tracked and logged, and the dialog stays open after the alert.
                ErrorTracker.TrackError(ex);

                _logger.LogError(ex, "Failed to sign consignment note");

                await _userDialog.AlertAsync(AppResource.no_connection_alert);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Closes with a Cancel result and saves nothing. Edited values are kept only in this
        /// instance.
        /// </summary>
        private Task OnCancel() => _navigationService.CloseDialog<DialogResult>(this, DialogResult.Cancel());
    }
}
