/*
 * Displays plate text in a label from the compiled XAML, with the text and its colour exposed as
 * bindable properties. The constructor loads the XAML and then binds the label to both properties,
 * with the control itself as the source. Setting either property afterwards updates the label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicensePlate : ContentView
    {
        /// <summary>
        /// Defaults to the literal word "empty" until text is set.
        /// </summary>
        public static readonly BindableProperty ControlTextProperty =
        BindableProperty.Create(nameof(ControlText),
            typeof(string),
            typeof(ProvincialRoadIcon),
            "empty");

        /// <summary>
        /// Defaults to white when no colour is set.
        /// </summary>
        public static readonly BindableProperty ControlTextColorProperty =
        BindableProperty.Create(nameof(ControlTextColor),
            typeof(Color),
            typeof(ProvincialRoadIcon),
            Color.White);

        public string ControlText
        {
            get
            {
                return (string)GetValue(ControlTextProperty);
            }
            set
            {
                SetValue(ControlTextProperty, value);
            }
        }

        public Color ControlTextColor
        {
            get
            {
                return (Color)GetValue(ControlTextColorProperty);
            }
            set
            {
                SetValue(ControlTextColorProperty, value);
            }
        }

        public LicensePlate()
        {
            // Creates ControlLabel, so it has to run before the bindings.
            InitializeComponent();
            // The path strings have to match the property names exactly, or the binding quietly
            // leaves the label at its own defaults.
            ControlLabel.SetBinding(Label.TextProperty, new Binding("ControlText", source: this));
            ControlLabel.SetBinding(Label.TextColorProperty, new Binding("ControlTextColor", source: this));
        }
    }
}
