/*
 * Resource id constants for one color, the status bar notification icon and the Tabbar layout.
 */
namespace DriverApp.Droid
{
    public partial class Resource
    {
        public partial class Color
        {
            public const int accent = 2131034112;
        }

        public partial class Drawable
        {
            public const int ic_status_bar_notification = 2131165386;
        }

        public partial class Layout
        {
            public const int Tabbar = 2131427328;
        }
    }
}
