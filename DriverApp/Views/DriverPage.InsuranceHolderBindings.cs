/*
 * Keeps the driver page's controls and its DriverViewModel in step through ReactiveUI and Rx
 * bindings set up once in the constructor. Page title, visibility and the Load member come one way
 * from the view model and its parent. Two check boxes and a switch all read and write the same
 * DriverIsInsuranceHolder flag, so a change in one reaches the others through the view model.
 * Driver and insurance contact fields each get two pipelines: view model to Entry.Text, and
 * Entry.TextChanged back into the matching details property.
 */
using System.ComponentModel;
using System.Reactive.Linq;
using Xamarin.Forms;
using DriverApp.ViewModels.DriverTab;
using ReactiveUI;
using ReactiveUI.XamForms;

namespace DriverApp.Views
{
    [DesignTimeVisible(false)]
    public partial class DriverPage
        : ReactiveContentPage<DriverViewModel>
    {
        /// <summary>
        /// All bindings are created here and none are disposed in this class, so they last as long
        /// as the page and its event sources.
        /// </summary>
        public DriverPage()
        {
            // Must run before any binding below, because the named controls used as event sources
            // and targets are assigned by the generated XAML loader.
            InitializeComponent();

            // A null title is dropped rather than bound, so the page keeps its previous title
            // until a non-null one arrives.
            this.WhenAnyValue(v => v.ViewModel.Title)
                .Where(t => t != null)
                .BindTo(this, p => p.Title);

            // The page is hidden while the parent view model reports loading, for example
            // IsLoading true gives IsVisible false.
            this.WhenAnyValue(v => v.ViewModel.ParentViewModel.IsLoading)
                .Select(l => !l)
                .BindTo(this, p => p.IsVisible);

            // Copies the parent's Load onto the page's own Load member, skipping nulls so a
            // missing value never replaces one already set.
            this.WhenAnyValue(v => v.ViewModel.ParentViewModel.Load)
                .Where(c => c != null)
                .BindTo(this, p => p.Load);

            // First half of a two-way link: the view model flag drives the first check box.
            this.WhenAnyValue(v => v.ViewModel.DriverIsInsuranceHolder)
                .BindTo(this, x => x.DriverIsInsuranceHolderCheckBox.IsChecked);

            // Second half: a user tick sends the new checked value back into the flag, which the
            // bindings then push out to the other check box and the switch.
            Observable.FromEventPattern<CheckedChangedEventArgs>(DriverIsInsuranceHolderCheckBox, nameof(CheckBox.CheckedChanged))
                .Select(ep => ep.EventArgs.Value)
                .BindTo(this, x => x.ViewModel.DriverIsInsuranceHolder);

            // The same flag is mirrored to a second check box, so both boxes always show one
            // value.
            this.WhenAnyValue(v => v.ViewModel.DriverIsInsuranceHolder)
                .BindTo(this, x => x.DriverIsInsuranceHolderCheckBox2.IsChecked);

            Observable.FromEventPattern<CheckedChangedEventArgs>(DriverIsInsuranceHolderCheckBox2, nameof(CheckBox.CheckedChanged))
                .Select(ep => ep.EventArgs.Value)
                .BindTo(this, x => x.ViewModel.DriverIsInsuranceHolder);

            // Unlike the check boxes, the Toggled handler is attached before the value binding
            // below, so a value that binding pushes into the switch is already seen here and
            // written back to the flag.
            Observable.FromEventPattern<ToggledEventArgs>(DriverIsInsuranceHolderSwitch, nameof(Switch.Toggled))
                .Select(ep => ep.EventArgs.Value)
                .BindTo(this, x => x.ViewModel.DriverIsInsuranceHolder);

            // Keeps the switch in line with the flag when either check box or the view model
            // changes it.
            this.WhenAnyValue(v => v.ViewModel.DriverIsInsuranceHolder)
                .BindTo(this, x => x.DriverIsInsuranceHolderSwitch.IsToggled);

            // Name follows the full property chain, so it updates when Name itself changes; null
            // names are skipped and leave the entry text as is.
            this.WhenAnyValue(v => v.ViewModel.DriverDetails.Name)
                .Where(n => n != null)
                .BindTo(this, p => p.DriverNameEntry.Text);
            // The address and the fields after it watch only the DriverDetails reference, so they
            // refresh when a new details object is assigned, not when one field inside the same
            // object changes; a null field value does pass through and empties the entry.
            this.WhenAnyValue(v => v.ViewModel.DriverDetails)
                .Where(n => n != null)
                .Select(n => n.Address)
                .BindTo(this, p => p.DriverAddressEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.DriverDetails)
                .Where(n => n != null)
                .Select(n => n.HouseNumber)
                .BindTo(this, p => p.DriverHouseNumberEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.DriverDetails)
                .Where(n => n != null)
                .Select(n => n.PostalCode)
                .BindTo(this, p => p.DriverPostalCodeEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.DriverDetails)
                .Where(n => n != null)
                .Select(n => n.City)
                .BindTo(this, p => p.DriverCityEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.DriverDetails)
                .Where(n => n != null)
                .Select(n => n.Country)
                .BindTo(this, p => p.DriverCountryEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.DriverDetails)
                .Where(n => n != null)
                .Select(n => n.Phone)
                .BindTo(this, p => p.DriverPhoneEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.DriverDetails)
                .Where(n => n != null)
                .Select(n => n.CellPhone)
                .BindTo(this, p => p.DriverCellPhoneEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.DriverDetails)
                .Where(n => n != null)
                .Select(n => n.Email)
                .BindTo(this, p => p.DriverEmailEntry.Text);
            // Each typed change is written straight into the matching DriverDetails property; a
            // value set by the bindings above returns here through TextChanged and writes the same
            // string back.
            Observable.FromEventPattern<TextChangedEventArgs>(DriverNameEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.Name);
            Observable.FromEventPattern<TextChangedEventArgs>(DriverAddressEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.Address);
            Observable.FromEventPattern<TextChangedEventArgs>(DriverHouseNumberEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.HouseNumber);
            Observable.FromEventPattern<TextChangedEventArgs>(DriverPostalCodeEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.PostalCode);
            Observable.FromEventPattern<TextChangedEventArgs>(DriverCityEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.City);
            Observable.FromEventPattern<TextChangedEventArgs>(DriverCountryEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.Country);
            Observable.FromEventPattern<TextChangedEventArgs>(DriverPhoneEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.Phone);
            Observable.FromEventPattern<TextChangedEventArgs>(DriverCellPhoneEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.CellPhone);
            Observable.FromEventPattern<TextChangedEventArgs>(DriverEmailEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.DriverDetails.Email);

            // Insurance fields repeat the driver pattern: Name is watched through the full chain
            // with nulls filtered, the rest through the InsuranceDetails reference.
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails.Name)
                .Where(n => n != null)
                .BindTo(this, p => p.InsuranceNameEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.Address)
                .BindTo(this, p => p.InsuranceAddressEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.HouseNumber)
                .BindTo(this, p => p.InsuranceHouseNumberEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.PostalCode)
                .BindTo(this, p => p.InsurancePostalCodeEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.City)
                .BindTo(this, p => p.InsuranceCityEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.Country)
                .BindTo(this, p => p.InsuranceCountryEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.Phone)
                .BindTo(this, p => p.InsurancePhoneEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.CellPhone)
                .BindTo(this, p => p.InsuranceCellPhoneEntry.Text);
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.Email)
                .BindTo(this, p => p.InsuranceEmailEntry.Text);
            // Only the insurance side carries a company name field; it follows the same rule of
            // refreshing when the InsuranceDetails reference changes.
            this.WhenAnyValue(v => v.ViewModel.InsuranceDetails)
                .Where(n => n != null)
                .Select(n => n.InsuranceCompanyName)
                .BindTo(this, p => p.InsuranceCompanyNameEntry.Text);
            // Edits to the insurance entries flow back into InsuranceDetails one property per
            // entry, mirroring the driver pipelines above.
            Observable.FromEventPattern<TextChangedEventArgs>(InsuranceNameEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.Name);
            Observable.FromEventPattern<TextChangedEventArgs>(InsuranceAddressEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.Address);
            Observable.FromEventPattern<TextChangedEventArgs>(InsuranceHouseNumberEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.HouseNumber);
            Observable.FromEventPattern<TextChangedEventArgs>(InsurancePostalCodeEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.PostalCode);
            Observable.FromEventPattern<TextChangedEventArgs>(InsuranceCityEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.City);
            Observable.FromEventPattern<TextChangedEventArgs>(InsuranceCountryEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.Country);
            Observable.FromEventPattern<TextChangedEventArgs>(InsurancePhoneEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.Phone);
            Observable.FromEventPattern<TextChangedEventArgs>(InsuranceCellPhoneEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.CellPhone);
            Observable.FromEventPattern<TextChangedEventArgs>(InsuranceEmailEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.Email);
            // The company name entry writes into InsuranceCompanyName, completing the two-way pair
            // for the field bound at the end of the view-model-to-entry block.
            Observable.FromEventPattern<TextChangedEventArgs>(InsuranceCompanyNameEntry, nameof(Entry.TextChanged))
                .Select(ep => ep.EventArgs.NewTextValue)
                .BindTo(this, p => p.ViewModel.InsuranceDetails.InsuranceCompanyName);
        }
    }
}
