// Stand-in for the Android Support library's Android.Support.V4.Content.ContextCompat: a colour of the app's resources.
using Android.Content;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id);
        }
    }
}
