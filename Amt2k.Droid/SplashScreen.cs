/*
 * Launcher activity that shows splash_screen while MvvmCross sets up; NoHistory keeps it off the
 * back stack.
 */
using Android.App;
using Cirrious.MvvmCross.Droid.Views;

namespace Amt2k.Droid
{
    [Activity(Label = "AMT 2000", MainLauncher = true, NoHistory = true)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen() : base(Resource.Layout.splash_screen)
        {
        }
    }
}
