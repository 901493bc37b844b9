/*
 * Backs a popup where a driver places damage markers on an SVG drawing, picks the damage type for
 * new markers, writes a remark and answers four additional damage questions, then saves the result
 * through the driver service. While the popup is active, the current Parameter fills the drawing,
 * the remark and the four answers, and does so again whenever Parameter is replaced. Saving turns
 * each entry of Markers plus the four answers into one Damage and validates it. It sends the
 * Damage and closes the dialog with Ok only when validation passes and the service reports a
 * connection. Cancel closes with a cancel result and sends nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Xml;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Models;
using DriverApp.Models.DamageScreen;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Models.Wizard;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Interfaces;
using ReactiveUI;
using SkiaSharp.Extended.Svg;
using OptionValue = DriverApp.Models.Wizard.OptionValue;

namespace DriverApp.ViewModels.DamageTab
{
    public class DamageCanvasPopupViewModel :
        BaseViewModel,
        IDialog<DamageCanvasParameters, DialogResult>
    {
        /// <summary>
        /// Exposed through MarkerSize, which has no setter, so the marker size stays 10 for the
        /// life of the view model.
        /// </summary>
        private const int DEFAULT_MARKER_SIZE = 10;
        private readonly IDriverService _driverService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private readonly IDamageValidator _damageValidator;

        public ObservableCollection<DamageMarker> Markers { get; }
        public ObservableCollection<OptionValue> Options { get; }

        public int MarkerSize { get; } = DEFAULT_MARKER_SIZE;

        private string _remark;

        public string Remark
        {
            get => _remark;
            set => this.RaiseAndSetIfChanged(ref _remark, value);
        }

        /// <summary>
        /// Holds the only answer instances that the four answer properties can hold, because
        /// loading picks them from this list by Option. The HasDamage item carries the "no" label
        /// and HasNoDamage carries the "yes" label.
        /// </summary>
        public IReadOnlyList<AdditionalDamageOptionItem> AdditionalDamageOptionList { get; } =
            new List<AdditionalDamageOptionItem>
            {
                new AdditionalDamageOptionItem(
                    AdditionalDamageOptionTypes.Uncontrollable,
                    AppResource.additonal_damage_option_uncontrollable),
                new AdditionalDamageOptionItem(
                    AdditionalDamageOptionTypes.HasDamage,
                    AppResource.additonal_damage_option_no),
                new AdditionalDamageOptionItem(
                    AdditionalDamageOptionTypes.HasNoDamage,
                    AppResource.additonal_damage_option_yes)
            };

        private AdditionalDamageOptionItem _damageFree;

        public AdditionalDamageOptionItem DamageFree
        {
            get => _damageFree;
            set
            {
                this.RaiseAndSetIfChanged(ref _damageFree, value);
                // HasDamage and IsRemarkVisible are computed from DamageFree and have no setters
                // of their own, so bindings learn of a change only through these notifications;
                // they fire even when the value did not change.
                this.RaisePropertyChanged(nameof(HasDamage));
                this.RaisePropertyChanged(nameof(IsRemarkVisible));
            }
        }

        /// <summary>
        /// A null selection counts as no damage, so the property is false until an answer is
        /// chosen.
        /// </summary>
        public bool HasDamage => DamageFree is { Option: AdditionalDamageOptionTypes.HasDamage };
        
        /// <summary>
        /// Shows the remark for HasDamage and Uncontrollable only; HasNoDamage or no answer hides
        /// it, but the Remark value is still saved.
        /// </summary>
        public bool IsRemarkVisible => DamageFree is { Option: AdditionalDamageOptionTypes.HasDamage or AdditionalDamageOptionTypes.Uncontrollable };

        private AdditionalDamageOptionItem _damageAllAround;

        public AdditionalDamageOptionItem DamageAllAround
        {
            get => _damageAllAround;
            set => this.RaiseAndSetIfChanged(ref _damageAllAround, value);
        }

        private AdditionalDamageOptionItem _damageBottom;

        public AdditionalDamageOptionItem DamageBottom
        {
            get => _damageBottom;
            set => this.RaiseAndSetIfChanged(ref _damageBottom, value);
        }

        private AdditionalDamageOptionItem _damageInterior;

        public AdditionalDamageOptionItem DamageInterior
        {
            get => _damageInterior;
            set => this.RaiseAndSetIfChanged(ref _damageInterior, value);
        }

        public ReactiveCommand<Unit, Unit> SaveDamage { get; }
        public ReactiveCommand<Unit, Unit> Cancel { get; }

        private DamageType _selectedMarkerType;

        public DamageType SelectedMarkerType
        {
            get => _selectedMarkerType;
            set => this.RaiseAndSetIfChanged(ref _selectedMarkerType, value);
        }

        private SKSvg _svgImage;

        public SKSvg SvgImage
        {
            get => _svgImage;
            set => this.RaiseAndSetIfChanged(ref _svgImage, value);
        }

        /// <summary>
        /// RunContinuationsAsynchronously keeps code that awaits Result from running inline on
        /// whichever thread completes it.
        /// </summary>
        public TaskCompletionSource<DialogResult> Result { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
        
        /// <summary>
        /// Must be non-null by the time the popup is activated, because the activation subscription
        /// reads its SvgImage, Remarks and AdditionalDamage at once.
        /// </summary>
        public DamageCanvasParameters Parameter { get; set; }

        public DamageCanvasPopupViewModel(INavigationService navigationService, IUserDialogs userDialogs, IDriverService driverService,
            ICommandCreator commandCreator, IDamageValidator damageValidator)
        {
            _navigationService = navigationService;
            _userDialogs = userDialogs;
            _driverService = driverService;
            _damageValidator = damageValidator;
            
            Options = new ObservableCollection<OptionValue>();
            Markers = new ObservableCollection<DamageMarker>();

            // WhenAnyValue emits the current Parameter on activation and each later replacement;
            // the subscription is disposed on deactivation.
            this.WhenActivated(
                d =>
                    this.WhenAnyValue(x => x.Parameter)
                        .Subscribe(
                            x =>
                            {
                                SvgImage = SvgStringToSKSvg(x.SvgImage);
                                Remark = x.Remarks;
                                
                                // FirstOrDefault returns null when the stored option has no entry
                                // in the list, for example None, which leaves the question
                                // unanswered; saving writes None back for a null answer.
                                DamageAllAround = AdditionalDamageOptionList.FirstOrDefault(
                                    o => o.Option == x.AdditionalDamage[AdditionalDamageTypes.AllAround]);
                                
                                DamageInterior = AdditionalDamageOptionList.FirstOrDefault(
                                    o => o.Option == x.AdditionalDamage[AdditionalDamageTypes.Interior]);
                                
                                DamageBottom = AdditionalDamageOptionList.FirstOrDefault(
                                    o => o.Option == x.AdditionalDamage[AdditionalDamageTypes.Underfloor]);

                                DamageFree = AdditionalDamageOptionList.FirstOrDefault(
                                    o => o.Option == x.AdditionalDamage[AdditionalDamageTypes.FreeOfDamage]);
                            })
                        .DisposeWith(d));

            // Must run before the Options[0] read below, which would otherwise fail on an empty
            // collection; index 0 is Breakage, so new markers default to breakage.
            SetDrawableRadioButtonOptions();

            SaveDamage = commandCreator.CreateFromTask(OnSaveDamage);
            Cancel = commandCreator.CreateFromTask(OnCancel);

            SelectedMarkerType = (DamageType) Options[0].Value;
        }

        /// <summary>
        /// Parses SVG markup by feeding the string through a StringReader and an XmlReader into a
        /// new SKSvg. Malformed XML makes Load throw. Both readers are disposed when the method
        /// returns, after Load has consumed them.
        /// </summary>
        private static SKSvg SvgStringToSKSvg(string svgString)
        {
            var image = new SKSvg();
            using var stringReader = new StringReader(svgString);
            using var xmlReader = XmlReader.Create(stringReader);
            image.Load(xmlReader);
            return image;
        }

        /// <summary>
        /// Adds three options; the order matters, because the first entry becomes the default
        /// SelectedMarkerType.
        /// </summary>
        private void SetDrawableRadioButtonOptions()
        {
            Options.Add(new OptionValue
            {
                Label = AppResource.consignment_breakage,
                Value = DamageType.Breakage
            });
            
            Options.Add(new OptionValue
            {
                Label = AppResource.consignment_dent,
                Value = DamageType.Dent
            });
            
            Options.Add(new OptionValue
            {
                Label = AppResource.consignment_scratch,
                Value = DamageType.Scratch
            });
        }

        private async Task OnSaveDamage()
        {
            var damage = new Damage
            {
                Remark = Remark,
                DamageLocations = new()
            };

            // Coordinates are stored as percentages of the drawing, so saved locations do not
            // depend on the on-screen canvas size; locations keep the order of Markers.
            foreach (var marker in Markers)
            {
                damage.DamageLocations.Add(
                    new DamageLocation
                    {
                        X = marker.XPositionInPercentage,
                        Y = marker.YPositionInPercentage,
                        DamageType = marker.DamageType
                    });
            }

            // An unanswered question is stored as None, so all four keys are written on every
            // save.
            damage.AdditionalDamage[AdditionalDamageTypes.Underfloor] = DamageBottom?.Option ?? AdditionalDamageOptionTypes.None;
            damage.AdditionalDamage[AdditionalDamageTypes.Interior] = DamageInterior?.Option ?? AdditionalDamageOptionTypes.None;
            damage.AdditionalDamage[AdditionalDamageTypes.AllAround] = DamageAllAround?.Option ?? AdditionalDamageOptionTypes.None;
            damage.AdditionalDamage[AdditionalDamageTypes.FreeOfDamage] = DamageFree?.Option ?? AdditionalDamageOptionTypes.None;

            // On failure only a toast is shown and the dialog stays open with its edits, so
            // nothing is sent.
            if (!_damageValidator.ValidateDamageFree(damage))
            {
                _userDialogs.Toast(AppResource.consignment_damage_incomplete);
                return;
            }

            // The boolean result is treated as the connection state; Parameter.Parameter supplies
            // the activity the damage belongs to.
            var connected = await _driverService.SaveDamage(Parameter.Parameter.ActivityId, damage);

            if (!connected)
            {
                // After the alert the dialog stays open, so the driver can try the save again.
                await _userDialogs.AlertAsync(AppResource.no_connection_alert);
                return;
            }

            _userDialogs.Toast(AppResource.consignment_damage_edit_toast_save_success);

            // Reached only after validation passed and the service reported a connection.
            await _navigationService.CloseDialog(this, DialogResult.Ok());
        }

        /// <summary>
        /// Closes without building or sending a Damage, so markers, remark and answers are
        /// discarded.
        /// </summary>
        private Task OnCancel() => _navigationService.CloseDialog(this, DialogResult.Cancel());
    }
}
