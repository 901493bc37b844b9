/*
 * Code-behind for a compiled XAML wizard view whose ReactiveUI ViewModel property is typed as
 * CauseAndSolutionQuestionViewModel.
 */
using DriverApp.ViewModels.Wizard;
using ReactiveUI;
using ReactiveUI.XamForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.WizardContentViews
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CauseAndSolutionsQuestionContentView : ReactiveContentView<CauseAndSolutionQuestionViewModel>
  {
    public CauseAndSolutionsQuestionContentView()
    {
      // Builds the controls declared in the XAML; named elements are null until this runs.
      InitializeComponent();

    }
  }
}
