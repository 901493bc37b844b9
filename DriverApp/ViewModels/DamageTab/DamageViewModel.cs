/*
 * Tab view model that shows the damage report and signatures for the parent view model's activity.
 * While the view is active, it combines the latest activity-details refresh for that activity with
 * the latest salvor autograph. It then copies signer, signature, remark, extra-damage and SVG
 * values into bindable properties on the main thread. Three commands open dialogs: one captures
 * and saves the driver's autograph, one edits the signer using the current signer values, and one
 * opens the damage canvas with the current damage values. The results of the signer and canvas
 * dialogs are not read here.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Helpers;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Events;
using DriverApp.Services.Interfaces;
using ReactiveUI;

namespace DriverApp.ViewModels.DamageTab
{
    public class DamageViewModel : TabViewModel
    {
        private readonly IDriverService _driverService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialog;
        /// <summary>
        /// These fields back bindable properties. The activity subscription writes them, and the
        /// dialog commands read them to fill in dialog parameters.
        /// </summary>
        private string _damageSvg;        private string _emailSigner;
        private string _nameSigner;
        private string _remarks;
        /// <summary>
        /// There is one option value for each AdditionalDamageTypes key. OpenSetDamageScreen puts
        /// all four back into a dictionary.
        /// </summary>
        private AdditionalDamageOptionTypes _damageFree;
        private AdditionalDamageOptionTypes _damageAllAround;
        private AdditionalDamageOptionTypes _damageBottom;
        private AdditionalDamageOptionTypes _damageInterior;
        private string _signatureDriver;
        private string _signatureSigner;
        private DateTimeOffset? _signatureSignerSignedAt;

        public string DamageSvg
        {
            get => _damageSvg;
            set => this.RaiseAndSetIfChanged(ref _damageSvg, value);
        }        public string EmailSigner
        {
            get => _emailSigner;
            set => this.RaiseAndSetIfChanged(ref _emailSigner, value);
        }

        public string NameSigner
        {
            get => _nameSigner;
            set => this.RaiseAndSetIfChanged(ref _nameSigner, value);
        }

        public AdditionalDamageOptionTypes DamageFree
        {
            get => _damageFree;
            set => this.RaiseAndSetIfChanged(ref _damageFree, value);
        }

        public AdditionalDamageOptionTypes DamageAllAround
        {
            get => _damageAllAround;
            set => this.RaiseAndSetIfChanged(ref _damageAllAround, value);
        }

        public AdditionalDamageOptionTypes DamageBottom
        {
            get => _damageBottom;
            set => this.RaiseAndSetIfChanged(ref _damageBottom, value);
        }

        public AdditionalDamageOptionTypes DamageInterior
        {
            get => _damageInterior;
            set => this.RaiseAndSetIfChanged(ref _damageInterior, value);
        }

        public ReactiveCommand<Unit, Unit> OpenAutographDriver { get; }
        public ReactiveCommand<Unit, Unit> OpenSetDamageCommand { get; }
        public ReactiveCommand<Unit, Unit> OpenSignatureSigner { get; }

        public string Remarks
        {
            get => _remarks;
            set => this.RaiseAndSetIfChanged(ref _remarks, value);
        }

        public string SignatureDriver
        {
            get => _signatureDriver;
            set => this.RaiseAndSetIfChanged(ref _signatureDriver, value);
        }

        public string SignatureSigner
        {
            get => _signatureSigner;
            set => this.RaiseAndSetIfChanged(ref _signatureSigner, value);
        }

        public DateTimeOffset? SignatureSignerSignedAt
        {
            get => _signatureSignerSignedAt;
            set => this.RaiseAndSetIfChanged(ref _signatureSignerSignedAt, value);
        }

        /// <summary>
        /// The commands are created once here. The event subscription is set up in WhenActivated
        /// and disposed through d, so it only runs while the view is active.
        /// </summary>
        public DamageViewModel(
            IUserDialogs userDialog,
            INavigationService navigationService,
            IDriverService driverService,
            ICommandCreator commandCreator)
        {
            _userDialog = userDialog;
            _navigationService = navigationService;
            _driverService = driverService;

            OpenSignatureSigner = commandCreator.CreateFromTask(OnOpenSignatureSigner);
            OpenAutographDriver = commandCreator.CreateFromTask(OnOpenAutographDriver);
            OpenSetDamageCommand = commandCreator.CreateFromTask(OpenSetDamageScreen);

            this.WhenActivated(d =>
            {
                // Keeps only refreshes for the parent's ActivityId. The lambda reads
                // ParentViewModel.Parameter each time an event arrives. Replay(1).RefCount shares
                // one upstream subscription and replays the latest details to anyone who
                // subscribes later.
                var activityDetails = _driverService.Events.ActivityDetailsRefreshed
                                                    .Where(x => x?.ActivityId == ParentViewModel.Parameter.ActivityId)
                                                    .DistinctUntilChanged()
                                                    .Replay(bufferSize: 1)
                                                    .RefCount();

                // Drops null events and repeats of the same autograph, so the combined stream is
                // not triggered by unchanged values.
                var salvorSignature = _driverService.Events.SalvorAutographRefreshed
                                                    .Where(x => x is not null)
                                                    .Select(x => x.Autograph)
                                                    .DistinctUntilChanged();

                // CombineLatest emits nothing until both streams have produced a value. Until a
                // salvor autograph event arrives, none of the fields are filled. Results are moved
                // to the main scheduler because the setters raise property-changed notifications
                // for bound UI.
                salvorSignature.CombineLatest(
                                   activityDetails,
                                   (salvorSignature, activityDetails) => new
                                   {
                                       salvorSignature,
                                       activityDetails
                                   })
                               .Where(x => x.activityDetails is not null)
                               .ObserveOn(RxApp.MainThreadScheduler)
                               .Subscribe(x =>
                                          {
                                              // DriverDetails may be absent, so driverDetails can
                                              // be null and is only read through null-conditional
                                              // checks.
                                              var details = x.activityDetails.Activity.AsActivityDetails();

                                              var driverDetails = x.activityDetails.Activity.DriverDetails?.AsDriverDetails();

                                              // Covers activities that are neither a
                                              // recovery-point job nor a consignment point. Both
                                              // the name and the email prefer the stored
                                              // signature, then fall back to the driver.
                                              if (details.JobType != JobType.RecoveryPoint &&
                                                  details.ActivityType != JobActivityType.ConsignmentPoint)
                                              {
                                                  // Example: if there is no signature name and the
                                                  // driver name is blank, NameSigner becomes an empty
                                                  // string.
                                                  NameSigner = !string.IsNullOrWhiteSpace(details.Signature?.Name) ?
                                                                  details.Signature.Name! :
                                                                  !string.IsNullOrWhiteSpace(driverDetails?.Name) ?
                                                                      driverDetails.Name!
                                                                      :
                                                                      string.Empty;

                                                  // The email has one more fallback than the name: the
                                                  // activity location's email, then an empty string.
                                                  EmailSigner = !string.IsNullOrWhiteSpace(details.Signature?.Email) ?
                                                                      details.Signature.Email! :
                                                                      !string.IsNullOrWhiteSpace(driverDetails?.Email) ?
                                                                          driverDetails.Email
                                                                          :
                                                                          !string.IsNullOrWhiteSpace(details.ActivityLocation?.Email) ? 
                                                                              details.ActivityLocation.Email
                                                                              :
                                                                              string.Empty;
                                              }
                                              else
                                              {
                                                  // For recovery points and consignment points, the
                                                  // name falls back to a localized
                                                  // consignment-reception label instead of a driver.
                                                  // The email falls back to the destination's email.
                                                  NameSigner = !string.IsNullOrWhiteSpace(details.Signature?.Name) ?
                                                                   details.Signature.Name! :
                                                                   AppResource.consignment_reception;

                                                  EmailSigner = !string.IsNullOrWhiteSpace(details.Signature?.Email) ?
                                                                    details.Signature.Email! :
                                                                    !string.IsNullOrWhiteSpace(details.Destination?.Email) ?
                                                                        details.Destination.Email
                                                                        :
                                                                        string.Empty;
                                              }

                                              // These are set in both branches. If there is no
                                              // stored signature, the autograph and signing time
                                              // become null.
                                              SignatureSigner = details.Signature?.Autograph;
                                              SignatureSignerSignedAt = details.Signature?.SignedAt;
                                              Remarks = details.Damage.Remark;
                                              // The indexers read an entry for each of the four
                                              // additional damage types from details.Damage.
                                              DamageAllAround = details.Damage.AdditionalDamage[AdditionalDamageTypes.AllAround];
                                              DamageBottom = details.Damage.AdditionalDamage[AdditionalDamageTypes.Bottom];
                                              DamageFree = details.Damage.AdditionalDamage[AdditionalDamageTypes.Free];
                                              DamageInterior = details.Damage.AdditionalDamage[AdditionalDamageTypes.Interior];
                                              // The driver's signature comes from the salvor
                                              // autograph stream, not from the activity details.
                                              SignatureDriver = x.salvorSignature;
                                              // The stored SVG goes through DamageSvgHelper before
                                              // it is bound, so DamageSvg holds the styled form
                                              // and not the raw value.
                                              DamageSvg = DamageSvgHelper.ConvertToSkSvgWithStyling(details.Damage.SvgImage);
                                          })
                               .DisposeWith(d);
            });
        }

        /// <summary>
        /// Opens the signature popup for the driver. The autograph is only saved when the popup
        /// returns Success with at least one byte, so a cancelled popup, which returns an empty
        /// array, saves nothing.
        /// </summary>
        private async Task OnOpenAutographDriver()
        {
            var parameter = new SignatureDialogParameters
                            {
                                DialogTitle = AppResource.consignment_autograph_driver,
                            };

            var result = await _navigationService.OpenDialog<SignaturePopupViewModel, SignatureDialogParameters, SignatureDialogResult>(parameter);

            if (result?.Success == true && result.Signature.Length > 0)
            {
                // A false result from SaveAutograph shows a blocking alert, and a true result
                // shows a short toast.
                var allRight = await _driverService.SaveAutograph(result.Signature);

                if (!allRight)
                {
                    await _userDialog.AlertAsync(AppResource.consignment_autograph_save_failed);
                }
                else
                {
                    _userDialog.Toast(AppResource.consignment_autograph_save_succeeded);
                }
            }
        }

        /// <summary>
        /// Seeds the signer dialog with the currently shown signer values and the parent's order
        /// and activity ids. The dialog result is awaited but not used.
        /// </summary>
        private async Task OnOpenSignatureSigner()
        {
            var parameters = new SignerDialogParameters
                             {
                                 NameSigner = NameSigner,
                                 EmailSigner = EmailSigner,
                                 OrderId = ParentViewModel.Parameter.OrderId,
                                 ActivityId = ParentViewModel.Parameter.ActivityId,
                                 SignatureSigner = SignatureSigner,
                                 SignedAt = SignatureSignerSignedAt
                             };

            await _navigationService.OpenDialog<SignerDialogViewModel, SignerDialogParameters, DialogResult>(parameters);
        }

        /// <summary>
        /// Builds a new dictionary snapshot of the four extra-damage options, so the canvas dialog
        /// does not share a collection with these properties.
        /// </summary>
        private async Task OpenSetDamageScreen()
        {
            var canvasParameter = new DamageCanvasParameters
                                  {
                                      Parameter = ParentViewModel.Parameter,
                                      SvgImage = DamageSvg,
                                      Remarks = Remarks,
                                      AdditionalDamage = new()
                                                         {
                                                             {
                                                                 AdditionalDamageTypes.Bottom, DamageBottom
                                                             }, {
                                                                 AdditionalDamageTypes.Interior, DamageInterior
                                                             }, {
                                                                 AdditionalDamageTypes.AllAround, DamageAllAround
                                                             }, {
                                                                 AdditionalDamageTypes.Free, DamageFree
                                                             }
                                                         }
                                  };

            // Only waits for the canvas dialog to close. Its DialogResult is not read.
            await _navigationService.OpenDialog<DamageCanvasPopupViewModel, DamageCanvasParameters, DialogResult>(
                canvasParameter);
        }
    }
}
