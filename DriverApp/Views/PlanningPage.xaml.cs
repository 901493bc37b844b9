/*
 * Builds the planning screen in code and binds it to PlanningViewModel through the page's binding
 * context. The constructor lays out the page once, then reloads data each time the page is
 * activated. Pull-to-refresh runs the same Reload command, and its spinner follows the view
 * model's loading flag. List items come from PlanningListItems and are drawn by a template
 * selector holding three header templates.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.XamForms;
using DriverApp.ViewModels.Planning;
using Xamarin.Forms;
using DriverApp.Models.PlanningPage;
using DriverApp.Services;
using DriverApp.Converters;
using DriverApp.Resources.Localization;

namespace DriverApp.Views
{
public partial class PlanningPage : ReactiveContentPage<PlanningViewModel>
{
    private CollectionView CollectionView;

    public PlanningPage() {
		BuildLayout();
		// Reload runs on every activation, and the subscription is disposed with d when the page
		// deactivates. If no view model is set yet, nothing runs.
		this.WhenActivated(d => {
			this.ViewModel?.Reload.Execute().Subscribe().DisposeWith(d);
		});
	}

	private void BuildLayout()
	{
		// The converters are registered before the templates below are created, so their keys
		// already exist in the page resources when the templates are built.
		BindStaticResources();
		this.SetBinding(TitleProperty, nameof(PlanningViewModel.Title));

		CollectionView = new CollectionView
		{
			ItemTemplate = new ActivityDataTemplateSelectorHeader
			{
				RegularActivityDateTemplateHeader = CreateActivityCardTemplate(),
				StandbyShiftDataTemplateHeader = CreateStandbyShiftHeaderTemplate(),
				TowingVehicleDataTemplateHeader = CreateTowingVehicleListHeaderTemplate()
			},
			EmptyView = new StackLayout
			{
				Children =
				{
					new Label { Text = AppResource.planning_empty_header, Style = (Style)Application.Current.Resources["EmptyPagePlaceHolderHeaderStyle"] },
					new Label { Text = AppResource.planning_empty_text, Style = (Style)Application.Current.Resources["EmptyPagePlaceHolderTextStyle"] }
				}
			}
		};
		CollectionView.SetBinding(ItemsView.ItemsSourceProperty, nameof(PlanningViewModel.PlanningListItems));

		var refreshView = new RefreshView { Content = CollectionView };
		// The binding is OneWay, so the refresh indicator only mirrors IsLoading and never writes
		// back to the view model.
		refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(PlanningViewModel.IsLoading), BindingMode.OneWay);
		refreshView.SetBinding(RefreshView.CommandProperty, nameof(PlanningViewModel.Reload));

		Content = refreshView;
	}

	private void BindStaticResources()
	{
		// Each key is added once per page instance, since this method runs only during the layout
		// build in the constructor.
		Resources.Add("ActivityStatusToTextColorValueConverter", new ActivityStatusToTextColorValueConverter());
		Resources.Add("ActivityStatusToBackgroundColorConverter", new ActivityStatusToBackgroundColorConverter());
		Resources.Add("JobActivityTypeToImageResourceValueConverter", new JobActivityTypeToImageResourceValueConverter());
		Resources.Add("IsVisibleStringToBoolValueConverter", new IsVisibleStringToBoolValueConverter());
		Resources.Add("JobTypeToLabelValueConverter", new JobTypeToLabelValueConverter());
		Resources.Add("ActivityTypeToLabelValueConverter", new ActivityTypeToLabelValueConverter());
		Resources.Add("IsVisibleEnumToBoolValueConverter", new IsVisibleEnumToBoolValueConverter());
		Resources.Add("UsercontrolFromRoadCharacterToBool", new UserControlFromRoadCharacterToBool());
		Resources.Add("RoadIndicatorTextColorValueConverter", new RoadIndicatorTextColorValueConverter());
		Resources.Add("PlanningHeaderImageValueConverter", new PlanningHeaderImageValueConverter());
	}
}
}
