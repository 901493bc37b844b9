/*
 * Code-behind for a wizard content view typed to CauseQuestionViewModel through
 * ReactiveContentView, which loads its compiled XAML.
 */
using DriverApp.ViewModels.Wizard;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.WizardContentViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CauseQuestionContentView : ReactiveContentView<CauseQuestionViewModel> {

        public CauseQuestionContentView() {
            // Builds the controls declared in the XAML, so named elements are null before this
            // call.
            InitializeComponent();
        }
    }
}
