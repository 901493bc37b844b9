// Stand-in for Rg.Plugins.Popup's PopupPage: a ContentPage shown over the app; a click on its background raises BackgroundClicked and closes it when CloseWhenBackgroundIsClicked.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public event EventHandler BackgroundClicked;

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            // Rg.Plugins.Popup decides this through the overridable OnBackgroundClicked; this stub
            // reads the property directly.
            if (!CloseWhenBackgroundIsClicked || !PopupNavigation.Instance.PopupStack.Contains(this))
            {
                return false;
            }

            PopupNavigation.Instance.RemovePageAsync(this);
            return true;
        }
    }
}
