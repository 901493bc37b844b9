/*
 * Builds the night planning page in code, registering converters and templates as resources before
 * the list and template selector fetch them, with an empty view that swaps messages on
 * IsNightModeActivated.
 */
namespace DriverApp.Views
{
	using System.Collections.Generic;
	using DriverApp.Converters;
	using DriverApp.Models.NightPlanning;
	using DriverApp.Resources.Localization;
	using DriverApp.ViewModels.NightPlanning;
	using FFImageLoading.Forms;
	using FFImageLoading.Svg.Forms;
	using ReactiveUI.XamForms;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;

	public partial class NightPlanningPage : ReactiveContentPage<NightPlanningViewModel>
	{
		private ReactiveContentPage<NightPlanningViewModel> NightPlanningPageName;

		private void InitializeComponent()
		{
			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("NightPlanningPageName", this);
			if (StyleId == null)
			{
				StyleId = "NightPlanningPageName";
			}
			NightPlanningPageName = this;

			this.SetBinding(TitleProperty, nameof(NightPlanningViewModel.Title));
			BackgroundColor = (Color)GetStaticResource("PlanningPageBackgroundColor");
			Visual = VisualMarker.Material;
			Padding = new Thickness(10);

			var addOrderItem = new ToolbarItem();
			addOrderItem.SetBinding(MenuItem.CommandProperty, nameof(NightPlanningViewModel.CreateOrder));
			addOrderItem.IconImageSource = (ImageSource)new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("ic_action_add.png");
			ToolbarItems.Add(addOrderItem);

			Resources.Add("IsVisibleStringToBoolValueConverter", new IsVisibleStringToBoolValueConverter());
			Resources.Add("OrderTypeToImageResourceValueConverter", new OrderTypeToImageResourceValueConverter());
			Resources.Add("SvgFillColorConverter", new SvgFillColorConverter());
			Resources.Add("TowingVehicleTypeToImageResourceValueConverter", new TowingVehicleTypeToImageResourceValueConverter());
			Resources.Add("NightPlanningOrderDataTemplate", CreateListingItemTemplate());
			Resources.Add("SeperatorDataTemplate", CreateAssignedOrdersTemplate());
			Resources.Add("NightPlanningImOrderDataTemplate", new DataTemplate(CreateOrderItemView));

			var itemTemplateSelector = new NightPlanningItemDataTemplateSelector();
			itemTemplateSelector.NightPlanningOrderTemplate = (DataTemplate)GetStaticResource("NightPlanningOrderDataTemplate");
			itemTemplateSelector.NightPlanningImOrderTemplate = (DataTemplate)GetStaticResource("NightPlanningImOrderDataTemplate");
			itemTemplateSelector.SeperatorImOrderTemplate = (DataTemplate)GetStaticResource("SeperatorDataTemplate");
			Resources.Add("NightPlanningItemDataTemplate", itemTemplateSelector);

			var refreshView = new RefreshView();
			refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(NightPlanningViewModel.IsLoading), BindingMode.OneWay);
			refreshView.SetBinding(RefreshView.CommandProperty, nameof(NightPlanningViewModel.Reload));

			var scrollView = new ScrollView();

			var ordersView = new CollectionView();
			ordersView.SetBinding(ItemsView.ItemsSourceProperty, nameof(NightPlanningViewModel.Orders));
			ordersView.SelectionMode = SelectionMode.None;
			ordersView.ItemTemplate = (DataTemplate)GetStaticResource("NightPlanningItemDataTemplate");
			var ordersLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
			ordersLayout.ItemSpacing = 25d;
			ordersView.ItemsLayout = ordersLayout;

			var emptyView = new StackLayout();
			emptyView.Orientation = StackOrientation.Vertical;
			emptyView.HorizontalOptions = LayoutOptions.Center;
			emptyView.VerticalOptions = LayoutOptions.Center;

			var emptyPlanningLayout = new StackLayout();
			emptyPlanningLayout.SetBinding(IsVisibleProperty, nameof(NightPlanningViewModel.IsNightModeActivated));

			var emptyPlanningImage = new SvgCachedImage();
			emptyPlanningImage.HeightRequest = 125d;
			emptyPlanningImage.WidthRequest = 125d;
			emptyPlanningImage.VerticalOptions = LayoutOptions.Start;
			emptyPlanningImage.SetBinding(SvgCachedImage.ReplaceStringMapProperty, new Binding(".", BindingMode.OneWay, (IValueConverter)GetStaticResource("SvgFillColorConverter"), source: GetStaticResource("NavigationPrimary")));
			emptyPlanningImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DriverApp.Resources.Icons.ic_empty_planning.svg"));
			emptyPlanningImage.Margin = new Thickness(0, 100, 0, 10);
			emptyPlanningLayout.Children.Add(emptyPlanningImage);

			var emptyPlanningHeader = new Label();
			emptyPlanningHeader.HorizontalOptions = LayoutOptions.Center;
			emptyPlanningHeader.Style = (Style)GetStaticResource("EmptyPagePlaceHolderHeaderStyle");
			emptyPlanningHeader.Text = AppResource.planning_empty_header;
			emptyPlanningLayout.Children.Add(emptyPlanningHeader);

			var emptyPlanningText = new Label();
			emptyPlanningText.HorizontalOptions = LayoutOptions.Center;
			emptyPlanningText.HorizontalTextAlignment = TextAlignment.Center;
			emptyPlanningText.Padding = new Thickness(50, 0, 50, 0);
			emptyPlanningText.Style = (Style)GetStaticResource("EmptyPagePlaceHolderTextStyle");
			emptyPlanningText.Text = AppResource.night_planning_empty_text;
			emptyPlanningLayout.Children.Add(emptyPlanningText);
			emptyView.Children.Add(emptyPlanningLayout);

			var disabledLayout = new StackLayout();
			disabledLayout.SetBinding(IsVisibleProperty, nameof(NightPlanningViewModel.IsNightModeActivated), converter: (IValueConverter)GetStaticResource("InvertedBooleanConverter"));

			var disabledImage = new SvgCachedImage();
			disabledImage.HeightRequest = 125d;
			disabledImage.WidthRequest = 125d;
			disabledImage.VerticalOptions = LayoutOptions.Start;
			disabledImage.SetBinding(SvgCachedImage.ReplaceStringMapProperty, new Binding(".", BindingMode.OneWay, (IValueConverter)GetStaticResource("SvgFillColorConverter"), source: GetStaticResource("NavigationPrimary")));
			disabledImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DriverApp.Resources.Icons.ic_sleep.svg"));
			disabledImage.Margin = new Thickness(0, 100, 0, 10);
			disabledLayout.Children.Add(disabledImage);

			var disabledHeader = new Label();
			disabledHeader.HorizontalOptions = LayoutOptions.Center;
			disabledHeader.Style = (Style)GetStaticResource("EmptyPagePlaceHolderHeaderStyle");
			disabledHeader.Text = AppResource.night_planning_disabled_header;
			disabledLayout.Children.Add(disabledHeader);

			var disabledText = new Label();
			disabledText.HorizontalOptions = LayoutOptions.Center;
			disabledText.HorizontalTextAlignment = TextAlignment.Center;
			disabledText.Padding = new Thickness(50, 0, 50, 0);
			disabledText.Style = (Style)GetStaticResource("EmptyPagePlaceHolderTextStyle");
			disabledText.Text = AppResource.night_planning_disabled_text;
			disabledLayout.Children.Add(disabledText);
			emptyView.Children.Add(disabledLayout);

			ordersView.EmptyView = emptyView;
			scrollView.Content = ordersView;
			refreshView.Content = scrollView;
			Content = refreshView;
		}

		/// <summary>
		/// Page resources win over application ones; a missing key throws rather than returning
		/// null.
		/// </summary>
		private object GetStaticResource(string key)
		{
			if (Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
