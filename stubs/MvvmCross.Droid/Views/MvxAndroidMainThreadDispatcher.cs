// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid.Views.MvxAndroidMainThreadDispatcher: runs an action on the
// Android main thread; as in MvvmCross 3, an exception of the action is written to the trace, not thrown (e.g. a
// view model shown that has no view).
using System;
using Android.App;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.Droid.Views
{
    public class MvxAndroidMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        private readonly ActivityManager _activityManager;

        public MvxAndroidMainThreadDispatcher(ActivityManager activityManager)
        {
            _activityManager = activityManager;
        }

        public bool RequestMainThreadAction(Action action)
        {
            _activityManager.RunOnUiThread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    Mvx.Error("Exception masked {0}", exception);
                }
            });
            return true;
        }
    }
}
