// Resource ids of the app, in the form of Xamarin.Android's generated Resource.designer.cs, written by hand: Debian's
// aapt has no android.jar here to compile the layouts' android: attributes, and its ids would not keep the numbers
// the views were built with (2131361830, 2131361850, 2131361851, 2131361881, 2131361896), which stay as they are.
[assembly: global::Android.Runtime.ResourceDesigner("Amt2k.Droid.Resource")]

namespace Amt2k.Droid
{
    public partial class Resource
    {
        public partial class Color
        {
            public const int colorPrimary = 2131034112;
        }

        public partial class Id
        {
            public const int config_list = 2131230720;
            public const int relativeLayout1 = 2131230721;
            public const int rl_unset_all = 2131230722;
            public const int v_divider_unset = 2131230723;
            public const int webViewImage = 2131230724;
        }

        public partial class Layout
        {
            public const int splash_screen = 2131361792;
            public const int view_configuration_main = 2131361793;
            public const int view_menu_main = 2131361794;
            public const int view_online_main = 2131361795;
            public const int view_online_partitions = 2131361796;
            public const int view_online_zones = 2131361797;
            public const int view_password_users_main = 2131361798;
            public const int view_wireless_download_devices = 2131361799;
            public const int view_zones_listing = 2131361800;
            public const int view_configuration_detail = 2131361830;
            public const int view_general_auto_activate = 2131361850;
            public const int view_events_image_download = 2131361851;
            public const int view_online_pgm = 2131361881;
            public const int view_devices_listing = 2131361896;
        }
    }
}
