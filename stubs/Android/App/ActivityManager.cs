// Stand-in for what Android itself does for an app: the launcher that starts the activity marked MainLauncher, and the
// activity manager that creates the activity an Intent names and runs the lifecycle of the task's back stack
// (OnCreate, OnResume, OnPause, OnStop, OnRestart, OnDestroy; back key; NoHistory), one step at a time on the main thread.
// Also Android.App.Application, the app's context.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.Views;

namespace Android.App
{
    public class Application : Context
    {
        internal Application(ActivityManager manager, Assembly package, string dataDirectory)
        {
            App = this;
            Manager = manager;
            Package = package;
            DataDirectory = dataDirectory;
            PackageResources = new Resources(package);
        }

        internal ActivityManager Manager { get; }
        internal Assembly Package { get; }
        internal string DataDirectory { get; }
        internal Resources PackageResources { get; }
    }

    public class ActivityManager
    {
        // The main thread is whoever holds this lock; messages posted meanwhile run after the current one, in order.
        private readonly object _mainThread = new object();
        private readonly Queue<Action> _messages = new Queue<Action>();
        private readonly List<Activity> _stack = new List<Activity>();

        // Installs the app whose assembly is given, with its data in dataDirectory: its manifest entries are its
        // [Activity] classes, its resources the Resource class and the Resources folder beside the assembly.
        public ActivityManager(Assembly package, string dataDirectory)
        {
            Application = new Application(this, package, dataDirectory);
        }

        public Application Application { get; }

        // The activity on top of the task (the screen shown), or null once the task is empty.
        public Activity Top
        {
            get { lock (_mainThread) return _stack.LastOrDefault(); }
        }

        // The task's back stack, bottom first.
        public IReadOnlyList<Activity> Activities
        {
            get { lock (_mainThread) return _stack.ToArray(); }
        }

        // The titles of the top activity's options menu.
        public IReadOnlyList<string> OptionsMenu
        {
            get { lock (_mainThread) return Top?.OptionsMenu?.Items.Select(i => i.TitleFormatted).ToArray() ?? new string[0]; }
        }

        // The launcher icon: starts the activity marked MainLauncher.
        public void Launch()
        {
            var launcher = Application.Package.GetTypes().First(t =>
                ((ActivityAttribute)Attribute.GetCustomAttribute(t, typeof(ActivityAttribute)))?.MainLauncher == true);
            StartActivity(new Intent(Application, launcher));
        }

        // The back key: the top activity's registered back callback, else its OnBackPressed.
        public void Back()
        {
            Post(() =>
            {
                var top = _stack.LastOrDefault();
                if (top != null && !((BackInvokedDispatcher)top.OnBackInvokedDispatcher).Dispatch())
                    top.OnBackPressed();
            });
        }

        // A tap on an item of the top activity's options menu.
        public void SelectOptionsItem(string title)
        {
            Post(() =>
            {
                var item = _stack.LastOrDefault()?.OptionsMenu?.Items.FirstOrDefault(i => i.TitleFormatted == title);
                if (item != null)
                    _stack.Last().OnOptionsItemSelected(item);
            });
        }

        public void RunOnUiThread(Action action)
        {
            if (Monitor.IsEntered(_mainThread))
                action();
            else
                Post(action);
        }

        internal void StartActivity(Intent intent)
        {
            Post(() => Start(intent));
        }

        internal void Finish(Activity activity)
        {
            Post(() => Remove(activity));
        }

        private void Post(Action message)
        {
            lock (_messages)
                _messages.Enqueue(message);
            if (Monitor.IsEntered(_mainThread))
                return;
            lock (_mainThread)
            {
                while (true)
                {
                    Action next;
                    lock (_messages)
                    {
                        if (_messages.Count == 0)
                            return;
                        next = _messages.Dequeue();
                    }
                    next();
                }
            }
        }

        private void Start(Intent intent)
        {
            var below = _stack.LastOrDefault();
            if (below != null)
                Pause(below);

            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Attach(this, intent);
            _stack.Add(activity);
            activity.PerformCreate();
            if (!activity.IsFinishing)
            {
                // Android calls OnStart between OnCreate and OnResume, and again after OnRestart;
                // this stub never calls OnStart.
                Resume(activity);
                // the first layout: a screen without system bars has no insets
                activity.Window.DecorView.DispatchApplyWindowInsets(new WindowInsets(0, 0, 0, 0));
            }

            if (below != null)
                Stop(below);
            if (below != null && below.NoHistory && !below.IsFinishing)
                below.Finish();
        }

        private void Remove(Activity activity)
        {
            if (!_stack.Contains(activity))
                return;
            var wasTop = activity == _stack.Last();
            // This stub stops and destroys the finishing top activity before the one below
            // restarts and resumes; Android resumes the one below first, then stops and destroys
            // the finishing one.
            Pause(activity);
            Stop(activity);
            _stack.Remove(activity);
            activity.PerformDestroy();

            var next = _stack.LastOrDefault();
            if (wasTop && next != null && !next.IsFinishing)
            {
                next.Stopped = false;
                next.PerformRestart();
                Resume(next);
            }
        }

        private void Stop(Activity activity)
        {
            if (activity.Stopped)
                return;
            activity.Stopped = true;
            activity.PerformStop();
        }

        private void Resume(Activity activity)
        {
            activity.Resumed = true;
            activity.PerformResume();
            if (activity.OptionsMenu == null)
            {
                activity.OptionsMenu = new Menu();
                activity.OnCreateOptionsMenu(activity.OptionsMenu);
            }
        }

        private static void Pause(Activity activity)
        {
            if (!activity.Resumed)
                return;
            activity.Resumed = false;
            activity.PerformPause();
        }
    }
}
