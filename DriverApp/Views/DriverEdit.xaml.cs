/*
 * Builds the driver edit form in code as a vertical stack of checkboxes and text entries inside a
 * scroll view. Each control is bound two-way, by path, to properties of the page's binding
 * context. The factory helpers create a new control and binding on each call, so no child is
 * shared.
 */
using DriverApp.ViewModels;
using DriverApp.ViewModels.DriverTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;

namespace DriverApp.Views
{
    public partial class DriverEditPage : ReactiveContentPage<DriverEditViewModel>
    {
        /// <summary>
        /// Children appear top to bottom in the order they are added. The three checkboxes bind to
        /// the same property, so they all read and write one value.
        /// </summary>
        private View CreateDetailsLayout()
        {
            var layout = new StackLayout();

            layout.Children.Add(CreateInsuranceHolderCheckBox());

            // Entry paths are plain strings resolved at runtime, so the compiler does not catch a
            // renamed view model property, unlike the nameof path in the checkbox.
            layout.Children.Add(CreateEntry("DriverDetails.Name"));
            layout.Children.Add(CreateEntry("DriverDetails.Address"));
            layout.Children.Add(CreateEntry("DriverDetails.HouseNumber"));
            layout.Children.Add(CreateEntry("DriverDetails.PostalCode"));
            layout.Children.Add(CreateEntry("DriverDetails.City"));
            layout.Children.Add(CreateEntry("DriverDetails.Country"));
            layout.Children.Add(CreateEntry("DriverDetails.Phone"));
            layout.Children.Add(CreateEntry("DriverDetails.CellPhone"));
            layout.Children.Add(CreateEntry("DriverDetails.Email"));

            layout.Children.Add(CreateInsuranceHolderCheckBox());

            layout.Children.Add(CreateEntry("InsuranceDetails.Name"));
            layout.Children.Add(CreateEntry("InsuranceDetails.Address"));
            layout.Children.Add(CreateEntry("InsuranceDetails.HouseNumber"));
            layout.Children.Add(CreateEntry("InsuranceDetails.PostalCode"));
            layout.Children.Add(CreateEntry("InsuranceDetails.City"));
            layout.Children.Add(CreateEntry("InsuranceDetails.Country"));
            layout.Children.Add(CreateEntry("InsuranceDetails.Phone"));
            layout.Children.Add(CreateEntry("InsuranceDetails.CellPhone"));
            layout.Children.Add(CreateEntry("InsuranceDetails.Email"));
            layout.Children.Add(CreateEntry("InsuranceDetails.InsuranceCompanyName"));
            layout.Children.Add(CreateEntry("InsuranceDetails.InsuranceCompanyLabel"));
            layout.Children.Add(CreateEntry("InsuranceDetails.PolicyNumber"));

            layout.Children.Add(CreateInsuranceHolderCheckBox());

            // The scroll view lets the column of 24 controls scroll when it is taller than the
            // screen.
            return new ScrollView { Content = layout };
        }

        private static CheckBox CreateInsuranceHolderCheckBox()
        {
            var checkBox = new CheckBox();
            checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(DriverEditViewModel.DriverIsInsuranceHolder), BindingMode.TwoWay);
            return checkBox;
        }

        private static Entry CreateEntry(string path)
        {
            var entry = new Entry();
            // Two-way mode writes typed text back to the source property as well as showing its
            // value.
            entry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
            return entry;
        }
    }
}
