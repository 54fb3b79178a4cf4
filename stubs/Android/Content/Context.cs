// Stand-in for Mono.Android's Android.Content.Context and Intent: the app's context (resources, starting activities,
// its files folder, the activity manager and the Wi-Fi manager as system services) and the explicit intent that names the activity to start.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context
    {
        public const string ActivityService = "activity";
        public const string WifiService = "wifi";

        internal Application App { get; set; }

        public Context ApplicationContext
        {
            get { return App; }
        }

        public Resources Resources
        {
            get { return App.PackageResources; }
        }

        public Java.IO.File FilesDir
        {
            get { return new Java.IO.File(Directory.CreateDirectory(Path.Combine(App.DataDirectory, "files")).FullName); }
        }

        public void StartActivity(Intent intent)
        {
            App.Manager.StartActivity(intent);
        }

        public object GetSystemService(string name)
        {
            return name == ActivityService ? App.Manager : name == WifiService ? new Android.Net.Wifi.WifiManager() : (object)null;
        }
    }

    public class Intent
    {
        private readonly Dictionary<string, int> _extras = new Dictionary<string, int>();

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Type Component { get; }

        public Intent PutExtra(string name, int value)
        {
            _extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            int value;
            return _extras.TryGetValue(name, out value) ? value : defaultValue;
        }
    }
}
