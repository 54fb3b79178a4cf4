// Stand-in for Mono.Android's Android.Widget views that the app's layouts hold: RelativeLayout and ListView.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }

        public bool ItemsCanFocus { get; set; }
    }
}
