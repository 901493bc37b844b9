/*
 * Dialog view model that captures a handwritten signature. On construction it disables rotation
 * and, on phones, forces landscape. Both Ok and Cancel undo this before closing the dialog through
 * the navigation service with a SignatureDialogResult. Ok returns the drawn bytes with Success
 * true, and Cancel returns an empty array with Success false, so callers must check Success and
 * the array length.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Services.Interfaces;
using ReactiveUI;
using Splat;
using Xamarin.Forms;

namespace DriverApp.ViewModels.DamageTab
{
    public class SignaturePopupViewModel : BaseViewModel, IDialog<SignatureDialogParameters, SignatureDialogResult>
    {
        private readonly INavigationService _navigationService;
        private readonly IScreenOrientationService _screenOrientationService;
        private SignatureDialogParameters _parameter;

        public ReactiveCommand<Unit, Unit> Cancel { get; }
        public ReactiveCommand<byte[], Unit> Ok { get; }

        /// <summary>
        /// RunContinuationsAsynchronously keeps code awaiting this result from running inline on
        /// the thread that completes it.
        /// </summary>
        public TaskCompletionSource<SignatureDialogResult> Result { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);


        public SignatureDialogParameters Parameter
        {
            get => _parameter;
            set => this.RaiseAndSetIfChanged(ref _parameter, value);
        }

        public SignaturePopupViewModel(
            INavigationService navigationService,
            ICommandCreator commandCreator,
            IScreenOrientationService screenOrientationService)
        {
            _navigationService = navigationService;
            _screenOrientationService = screenOrientationService;

            // The orientation lock is applied as soon as the view model is built. It is only
            // undone in OnOk and OnCancel, so the dialog must be closed through one of these
            // commands.
            _screenOrientationService.DisableRotation();

            // Phones are forced into landscape, while other idioms only have rotation disabled.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                _screenOrientationService.ForceLandscape();
            }

            Ok = commandCreator.CreateFromTask<byte[]>(OnOk);
            Cancel = commandCreator.CreateFromTask(OnCancel);
        }

        /// <summary>
        /// Restores rotation and orientation in the same order as OnOk, then reports a failed
        /// result.
        /// </summary>
        private Task OnCancel()
        {
            _screenOrientationService.EnableRotation();

            if (Device.Idiom == TargetIdiom.Phone)
            {
                _screenOrientationService.RestoreDefaultOrientation();
            }

            // An empty signature array, rather than null, lets callers read Signature.Length
            // without a null check.
            return _navigationService.CloseDialog<SignatureDialogResult>(this, new SignatureDialogResult
                                                                               {
                                                                                   Signature = Array.Empty<byte>(),
                                                                                   Success = false
                                                                               });
        }

        /// <summary>
        /// Receives the drawn signature bytes from the Ok command parameter.
        /// </summary>
        private Task OnOk(byte[] bytes)
        {
            _screenOrientationService.EnableRotation();

            if (Device.Idiom == TargetIdiom.Phone)
            {
                _screenOrientationService.RestoreDefaultOrientation();
            }

            // Null bytes become an empty array but still count as Success. DamageViewModel
            // additionally checks for a non-zero length before saving.
            return _navigationService.CloseDialog<SignatureDialogResult>(this, new SignatureDialogResult
                                                                               {
                                                                                   Signature = bytes ?? Array.Empty<byte>(),
                                                                                   Success = true
                                                                               });
        }
    }
}
