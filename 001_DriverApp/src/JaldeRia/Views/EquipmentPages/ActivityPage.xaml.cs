using System.ComponentModel;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ReactiveUI.XamForms;
using ReactiveUI;

using DriverApp.ViewModels;
using DriverApp.ViewModels.PlanningActivityTab;

namespace DriverApp.Views
{
    [DesignTimeVisible(false)]
    public partial class ActivityPage : ReactiveContentPage<ActivityViewModel>
    {
        public ActivityPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(v => v.ViewModel.IncidentLocation).BindTo(this, v => v.IncidentLocationView.ViewModel).DisposeWith(d);
                this.WhenAnyValue(v => v.ViewModel.InterimLocation).BindTo(this, v => v.InterimLocationView.ViewModel).DisposeWith(d);
                this.WhenAnyValue(v => v.ViewModel.Destination).BindTo(this, v => v.DestinationView.ViewModel).DisposeWith(d);
            });
        }
    }
}
