// Stand-in for Mono.Android's Android.App.Activity, ActivityAttribute and ActionBar: an activity's window, title,
// action bar, options menu, back dispatcher and lifecycle callbacks, which the ActivityManager runs.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
    }

    public class ActionBar
    {
        public bool IsShowing { get; private set; }
        public bool DisplayHomeAsUpEnabled { get; private set; }

        public void Show()
        {
            IsShowing = true;
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            DisplayHomeAsUpEnabled = showHomeAsUp;
        }
    }

    public class Activity : Context
    {
        private ActivityManager _manager;

        public Activity()
        {
            Window = new Android.Views.Window(this);
        }

        public string Title { get; set; }
        public Android.Views.Window Window { get; }
        public ActionBar ActionBar { get; } = new ActionBar();
        public Intent Intent { get; private set; }
        public bool IsFinishing { get; private set; }
        public Android.Window.IOnBackInvokedDispatcher OnBackInvokedDispatcher { get; } = new BackInvokedDispatcher();

        internal bool NoHistory { get; private set; }
        internal bool Resumed { get; set; }
        internal bool Stopped { get; set; }
        internal Menu OptionsMenu { get; set; }

        // What Android's Activity.attach does: the activity gets its context, intent and the label of its manifest entry as title.
        internal void Attach(ActivityManager manager, Intent intent)
        {
            var attribute = (ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
            _manager = manager;
            App = manager.Application;
            Intent = intent;
            // Title is null when the class has no ActivityAttribute or no Label, whereas Android
            // falls back to the application's label.
            Title = attribute?.Label;
            NoHistory = attribute != null && attribute.NoHistory;
        }

        public void SetContentView(int layoutResID)
        {
            Window.SetContentView(layoutResID);
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            _manager.Finish(this);
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>
        /// These callbacks are empty and nothing checks that an override calls its base, whereas
        /// Android throws SuperNotCalledException when an override of onCreate, onResume or the
        /// other lifecycle methods skips it.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        internal void PerformCreate()
        {
            OnCreate(null);
        }

        internal void PerformResume()
        {
            OnResume();
        }

        internal void PerformPause()
        {
            OnPause();
        }

        internal void PerformStop()
        {
            OnStop();
        }

        internal void PerformRestart()
        {
            OnRestart();
        }

        internal void PerformDestroy()
        {
            OnDestroy();
        }
    }
}
