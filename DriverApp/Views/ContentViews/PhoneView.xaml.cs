/*
 * A phone content view whose constructor only loads its compiled XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneView : ContentView
    {
        public PhoneView()
        {
            InitializeComponent();
        }
    }
}
