/*
 * Wizard view for a comments question: a ReactiveUI content view typed to
 * CommentsQuestionViewModel, with its layout compiled from the paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriverApp.ViewModels.Wizard;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using ReactiveUI;
using System.Reactive.Linq;

namespace DriverApp.Views.WizardContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentsQuestionContentView : ReactiveContentView<CommentsQuestionViewModel>
    {
        public CommentsQuestionContentView()
        {
            // Builds the controls declared in the XAML; any named element from that file stays
            // null until this runs.
            InitializeComponent();
        }
    }
}
