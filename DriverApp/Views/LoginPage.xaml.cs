/*
 * Page typed to LoginViewModel through ReactiveContentPage; construction only loads its XAML.
 */
using DriverApp.ViewModels.Authentication;
using ReactiveUI.XamForms;

namespace DriverApp.Views
{
    public partial class LoginPage : ReactiveContentPage<LoginViewModel>
    {
        public LoginPage()
        {
            // Named XAML elements are null until this call builds them.
            InitializeComponent();
        }
    }
}
