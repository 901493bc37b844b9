/*
 * Binds the page to its view model when it is constructed. Each GetData result has its items
 * loaded into the checklist. The drawing image is refreshed when FinishLoading fires and when the
 * drawing's UrlPath changes. Every subscription is moved to the main thread and disposed with the
 * page's Disposables.
 */
using DriverApp.Domain;
using DriverApp.Extensions;
using DriverApp.ViewModels.CheckListTab;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace DriverApp.Views
{
    public partial class CheckListEditPage : ReactiveUI.XamForms.ReactiveContentPage<CheckListEditViewModel>
    {
        public CheckListEditPage()
        {
            InitializeComponent();

            this.WhenAnyObservable(x => x.ViewModel.GetData)
                .Select(x => x.Items)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x => this.LoadChecklist(x))
                .DisposeWith(this.Disposables);

            this.WhenAnyObservable(x => x.ViewModel.FinishLoading)
                .Select(x => x)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    // This runs on every FinishLoading signal, so the image reloads from the
                    // current path even when UrlPath has not changed.
                    this.DisplayChange.ForceRefreshImageSource(this.ViewModel.Drawing.UrlPath);
                    this.DisplayChange.InvalidateSurface();
                })
                .DisposeWith(this.Disposables);

            // ViewModel must already be set here, since it is read directly, and the title will
            // not follow later changes to either value.
            this.Title = $"{this.ViewModel.ItemType} - {this.ViewModel.ItemState}";

            this.LViewChecklist.ItemTapped += this.LViewChecklist_ItemTapped;

            this.WhenAnyValue(x => x.ViewModel.Drawing.UrlPath)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x => this.DisplayChange.ForceRefreshImageSource(x))
                .DisposeWith(this.Disposables);
        }
    }
}
