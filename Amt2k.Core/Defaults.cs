/*
 * Holds one app-wide default identifier string in a static field that is not readonly.
 */
namespace Amt2k.Core
{
    public static class Defaults
    {
        public static string HockeyApp_Id_Android = "YOUR_HOCKEYAPP_APP_ID";
    }
}
