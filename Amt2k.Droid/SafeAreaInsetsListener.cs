/*
 * Pads a view by the system window insets so its content stays clear of the system bars, and
 * paints the view's background with the app's primary color. Below Lollipop the view is left
 * untouched. The insets are returned as received, not consumed, so other handlers can still read
 * them.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Java.Lang;

namespace Amt2k.Droid
{
    public class SafeAreaInsetsListener : Java.Lang.Object, View.IOnApplyWindowInsetsListener
    {
        public WindowInsets OnApplyWindowInsets(View v, WindowInsets insets)
        {
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
            {
                var top = insets.SystemWindowInsetTop;
                var bottom = insets.SystemWindowInsetBottom;
                var left = insets.SystemWindowInsetLeft;
                var right = insets.SystemWindowInsetRight;

                // Aplica o padding com base na área segura
                v.SetPadding(left, top, right, bottom);
                // The padded strips show this background, so the area behind the bars takes the
                // primary color.
                v.SetBackgroundColor(new Color(ContextCompat.GetColor(v.Context, Resource.Color.colorPrimary)));
            }
            return insets;
        }
    }
}
