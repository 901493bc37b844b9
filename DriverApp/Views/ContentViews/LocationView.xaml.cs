/*
 * Code-behind for a XAML content view typed to LocationViewModel via ReactiveUI, with its XAML
 * compiled at build time.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DriverApp.ViewModels;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationView : ReactiveContentView<LocationViewModel>
    {
        public LocationView()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
