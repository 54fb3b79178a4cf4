// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid.Views.MvxActivity and MvxSplashScreenActivity. An MvxActivity
// loads, when created, the view model of the request its intent carries. The splash screen activity sets the core
// going: it builds the app's Setup (the MvxAndroidSetup of its assembly) with the application context, initializes
// it, and once shown starts the App (IMvxAppStart).
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Views
{
    public class MvxActivity : Activity
    {
        public IMvxViewModel ViewModel { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ((MvxAndroidViewPresenter)Mvx.Resolve<IMvxViewPresenter>()).LoadViewModel(this);
        }
    }

    public class MvxSplashScreenActivity : Activity
    {
        private readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(_resourceId);
            var setupType = GetType().Assembly.GetTypes().First(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract);
            ((MvxAndroidSetup)Activator.CreateInstance(setupType, ApplicationContext)).Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }
}
