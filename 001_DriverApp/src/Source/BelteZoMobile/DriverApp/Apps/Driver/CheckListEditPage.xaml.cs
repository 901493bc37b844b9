using System.Reactive.Disposables;
using DriverApp.Extensions;
using DriverApp.ViewModels.CheckListTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    public partial class CheckListEditPage : ReactiveContentPage<CheckListEditViewModel>
    {
        public CheckListEditPage()
        {
            this.InitializeComponent();

            this
                .WhenActivated(d =>
                {
                    this
                        .CancelOnPopped(this.ViewModel.Cancel);

                    System
                        .Reactive.Disposables
                        .Disposable
                        .Empty
                        .DisposeWith(d);
                });
        }
    }
}
