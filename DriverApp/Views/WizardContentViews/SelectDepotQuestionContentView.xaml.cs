/*
 * Code-behind for a XAML view whose ViewModel property is typed as SelectDepotQuestionViewModel
 * via ReactiveUI's generic base.
 */
using DriverApp.ViewModels.Wizard;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.WizardContentViews
{
    public partial class SelectDepotQuestionContentView : ReactiveContentView<SelectDepotQuestionViewModel>
    {
        public SelectDepotQuestionContentView()
        {
            // Loads the XAML layout; elements named there stay null until this call runs.
            InitializeComponent();
        }
    }
}
