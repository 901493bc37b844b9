/*
 * Wraps a XAML-defined content view around one string property, SelectedItem, which bindings
 * update in both directions by default.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BooleanPicker : ContentView
    {
        /// <summary>
        /// With no default value given, SelectedItem starts as null.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(string), typeof(BooleanPicker), defaultBindingMode: BindingMode.TwoWay);

        public BooleanPicker()
        {
            InitializeComponent();
        }

        public string SelectedItem
        {
            // Goes through the bindable property so bindings see every read and write.
            get { return (string)this.GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }
    }
}
