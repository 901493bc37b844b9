/*
 * Code-behind for a XAML content view typed to IMLicensePlatesQuestionViewModel through
 * ReactiveUI, with its layout in compiled XAML.
 */
using DriverApp.ViewModels.Wizard;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.WizardContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IMLicensePlatesQuestionContentView : ReactiveContentView<IMLicensePlatesQuestionViewModel>
    {
        public IMLicensePlatesQuestionContentView ()
        {
            // Builds the controls declared in the XAML, so it must run before any code uses named
            // elements.
            InitializeComponent();
        }
    }
}
