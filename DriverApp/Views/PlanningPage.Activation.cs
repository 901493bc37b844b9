/*
 * Builds the planning page from its markup and registers a handler that ReactiveUI runs each time
 * the view activates.
 */
using DriverApp.Domain;
using DriverApp.Exceptions;
using DriverApp.ViewModels;
using DriverApp.ViewModels.Common;
using DriverApp.ViewModels.Landing;
using DriverApp.ViewModels.Planning;
using DriverApp.ViewModels.Settings;
using ReactiveUI;
using ReactiveUI.XamForms;
using Serilog;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriverApp.Validators;

namespace DriverApp.Views
{
    public partial class PlanningPage : ReactiveContentPage<PlanningViewModel>
    {
        public PlanningPage()
        {
            InitializeComponent();
            
            // The handler runs on every activation, not once here, so whatever it registers for
            // disposal is released when the page deactivates.
            this.WhenActivated(OnActivated);
        }
    }
}
