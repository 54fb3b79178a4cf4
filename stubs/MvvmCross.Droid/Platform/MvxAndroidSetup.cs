// Stand-in for MvvmCross 3's Android setup (Cirrious.MvvmCross.Droid.Platform.MvxAndroidSetup): the core's setup on
// the Android stand-in: the file store in the app's files folder, the main thread dispatcher on the activity
// manager's main thread, the presenter that starts activities, and IMvxJsonConverter, which the core resolves and
// never registers. The app's Setup names the App.
using Android.App;
using Android.Content;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Platform;
using Cirrious.MvvmCross.Plugins.Json;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Platform
{
    public abstract class MvxAndroidSetup : MvxSetup
    {
        private readonly Context _applicationContext;

        protected MvxAndroidSetup(Context applicationContext) : base(applicationContext.FilesDir.AbsolutePath)
        {
            _applicationContext = applicationContext;
        }

        protected override IMvxMainThreadDispatcher CreateMainThreadDispatcher()
        {
            return new MvxAndroidMainThreadDispatcher((ActivityManager)_applicationContext.GetSystemService(Context.ActivityService));
        }

        // the views are the activities of the app's assembly, the one of its Setup
        protected override IMvxViewPresenter CreatePresenter()
        {
            return new MvxAndroidViewPresenter(_applicationContext, GetType().Assembly);
        }

        protected override void InitializeFirstChance()
        {
            Mvx.RegisterSingleton<IMvxJsonConverter>(new MvxJsonConverter());
        }
    }
}
