using System.Reactive.Disposables;
using ReactiveUI;
using DriverApp.Extensions;
using DriverApp.ViewModels;
using ReactiveUI.XamForms;

namespace DriverApp.Views
{
    /// <summary>
    /// The multiline dialog page.
    /// </summary>
    public partial class MultilineDialogPage : ReactiveContentPage<MultilineDialogViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultilineDialogPage"/> class.
        /// </summary>
        public MultilineDialogPage()
        {
            InitializeComponent();

            this.WhenActivated(d =>
            {
                // The view model must be set before the page activates, or this access throws.
                this.CancelOnPopped(ViewModel!.Cancel);
                // Runs on every activation, so the editor regains focus each time the page
                // appears.
                Editor.Focus();

                Disposable.Empty.DisposeWith(d);
            });
        }
    }
}
