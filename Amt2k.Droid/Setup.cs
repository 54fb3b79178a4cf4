/*
 * Android startup for MvvmCross: the base class initializes the framework with the application
 * context, and CreateApp hands it the shared Core App.
 */
using Android.Content;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Droid
{
    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override MvxApplication CreateApp()
        {
            return new Core.ViewModels.App();
        }
    }
}
