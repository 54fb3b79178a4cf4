// Stand-in for Mono.Android's Android.OS: Bundle (saved instance state; a fresh start passes none) and Build.VERSION
// (this stand-in platform is Android 13, API 33).
namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                get { return BuildVersionCodes.Tiramisu; }
            }
        }
    }
}
