/*
 * Builds the planning page, a reactive page typed to PlanningViewModel, from its compiled XAML.
 */
using ReactiveUI;
using ReactiveUI.XamForms;

using DriverApp.ViewModels.Planning;

using Xamarin.Forms.Xaml;
using DriverApp.Models.PlanningPage;
using System.Reactive.Linq;

namespace DriverApp.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanningPage : ReactiveContentPage<PlanningViewModel>
    {

        public PlanningPage()
        {
            // Loads the XAML layout; named controls stay unset until this call runs.
            InitializeComponent();
        }
    }
}
