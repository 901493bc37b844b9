// Stand-in for Xamarin.CommunityToolkit's RadioButtonGroupView: a layout with one radio button per item of ItemsSource, SelectedItem following the checked one.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadioButtonGroupView), null,
            propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).CreateButtons());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadioButtonGroupView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).CheckSelected());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        private void CreateButtons()
        {
            foreach (var old in Children.OfType<RadioButton>().ToList())
            {
                old.CheckedChanged -= OnCheckedChanged;
                Children.Remove(old);
            }

            if (ItemsSource == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                var button = new RadioButton { Content = item, Value = item };
                button.CheckedChanged += OnCheckedChanged;
                Children.Add(button);
            }

            CheckSelected();
        }

        private void CheckSelected()
        {
            foreach (var button in Children.OfType<RadioButton>())
            {
                button.IsChecked = Equals(button.Value, SelectedItem);
            }
        }

        private void OnCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value)
            {
                return;
            }

            var checkedButton = (RadioButton)sender;
            foreach (var other in Children.OfType<RadioButton>().Where(b => b != checkedButton && b.IsChecked))
            {
                other.IsChecked = false;
            }

            SelectedItem = checkedButton.Value;
        }
    }
}
