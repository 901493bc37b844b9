/*
 * Builds checklist row views in code. Numeric and text rows pair a required-marker label with an
 * entry bound to Value, while boolean rows pair it with a yes/no picker whose selection converts
 * to and from Value. Styles and converters are looked up by key, first in the page's resources and
 * then in the application's, so a missing key throws while the view is being built.
 */
using System.Collections.Generic;
using DriverApp.ViewModels.CheckListTab;
using Xamarin.Forms;

namespace DriverApp.Views
{
	public partial class CheckListEditPage : ReactiveUI.XamForms.ReactiveContentPage<CheckListEditViewModel>
	{
		private object LoadNumericItemTemplate()
		{
			return CreateChecklistItemView(Keyboard.Numeric);
		}

		private object LoadTextItemTemplate()
		{
			return CreateChecklistItemView(Keyboard.Text);
		}

		/// <summary>
		/// The label binds to the whole item (".") so the converter receives the entire row object.
		/// The one-unit dark BoxView below the content separates consecutive rows.
		/// </summary>
		private View CreateChecklistItemView(Keyboard keyboard)
		{
			var label = new Label();
			label.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("RequiredSymbolConverter")));

			var entry = new Entry
			{
				Style = (Style)FindStaticResource("EntryStyle"),
				Keyboard = keyboard
			};
			entry.SetBinding(Entry.TextProperty, new Binding("Value"));

			var content = new StackLayout { Padding = new Thickness(5.0) };
			content.Children.Add(label);
			content.Children.Add(entry);

			var separator = new BoxView
			{
				HeightRequest = 1.0,
				BackgroundColor = Color.DarkGray
			};

			var item = new StackLayout();
			item.Children.Add(content);
			item.Children.Add(separator);
			return item;
		}

		private DataTemplate CreateCheckListItemTemplate()
		{
			// The factory runs each time the template is instantiated, so every row gets its own
			// controls and resource lookups.
			return new DataTemplate(() =>
			{
				var requiredLabel = new Label();
				requiredLabel.SetBinding(Label.TextProperty,
					new Binding(".", converter: (IValueConverter)FindStaticResource("RequiredSymbolConverter")));

				var picker = new Picker
				{
					StyleId = "picker",
					Style = (Style)FindStaticResource("PickerStyle"),
				};
				picker.SetBinding(Picker.SelectedItemProperty,
					new Binding("Value", converter: (IValueConverter)FindStaticResource("BoolDisplayConverter")));
				picker.ItemsSource = new string[]
				{
					DriverApp.Resources.Localization.AppResource.boolean_picker_yes,
					DriverApp.Resources.Localization.AppResource.boolean_picker_no,
				};

				var itemLayout = new StackLayout
				{
					Padding = new Thickness(5d),
					Children = { requiredLabel, picker },
				};

				return new StackLayout
				{
					Children = { itemLayout },
				};
			});
		}

		/// <summary>
		/// Page resources take precedence over application resources for the same key. If neither
		/// has the key, this throws KeyNotFoundException.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}

			throw new KeyNotFoundException("StaticResource not found for key " + key);
		}
	}
}
