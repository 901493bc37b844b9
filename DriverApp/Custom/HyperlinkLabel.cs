/*
 * A Label that opens its bound Url with the platform launcher when it is tapped.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverApp.Custom
{
  public class HyperlinkLabel : Label
  {
    public static readonly BindableProperty UrlProperty = BindableProperty.Create("Url", typeof(string), typeof(HyperlinkLabel), default(string), BindingMode.OneWay);

    public string Url
    {
      get { return (string) GetValue(UrlProperty); }
      set { SetValue(UrlProperty, value); }
    }

    public HyperlinkLabel()
    {
      // Url is read when the tap fires rather than when the recognizer is added, so later binding
      // changes take effect.
      GestureRecognizers.Add(new TapGestureRecognizer
      {
        Command = new Command(async () => await Launcher.OpenAsync(Url))
      });
    }
  }
}
