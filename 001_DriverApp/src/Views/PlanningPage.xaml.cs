using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.XamForms;
using DriverApp.ViewModels.Planning;
using Xamarin.Forms;
using DriverApp.Models.PlanningPage;
using DriverApp.Services;

namespace DriverApp.Views
{
public partial class PlanningPage : ReactiveContentPage<PlanningViewModel>
{
    private CollectionView CollectionView;

    public PlanningPage() {
		BuildLayout();
		this.WhenActivated(d => {
			this.ViewModel?.Reload.Execute().Subscribe().DisposeWith(d);
		});
	}

	private void BuildLayout()
	{
		this.SetBinding(TitleProperty, nameof(PlanningViewModel.Title));

		CollectionView = new CollectionView();
		CollectionView.SetBinding(ItemsView.ItemsSourceProperty, nameof(PlanningViewModel.PlanningListItems));

		var refreshView = new RefreshView { Content = CollectionView };
		refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(PlanningViewModel.IsLoading), BindingMode.OneWay);
		refreshView.SetBinding(RefreshView.CommandProperty, nameof(PlanningViewModel.Reload));

		Content = refreshView;
	}
}
}
