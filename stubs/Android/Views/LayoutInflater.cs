// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds the views of a layout from the app's
// Resources/layout XML, by element name (Android.Widget/Android.Views/Android.Webkit names, or a full type name),
// with android:id="@+id/NAME" set to the app's Resource.Id.NAME.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.Views
{
    public class LayoutInflater
    {
        private static readonly XName AndroidId = XName.Get("id", "http://schemas.android.com/apk/res/android");
        private static readonly string[] Prefixes = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
        private readonly Context _context;

        internal LayoutInflater(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// When a root is given, this returns the inflated view, while Android's Inflate(resource,
        /// root) returns the root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root)
        {
            var view = Create(XDocument.Load(_context.Resources.GetLayoutPath(resource)).Root);
            root?.AddView(view);
            return view;
        }

        /// <summary>
        /// Every attribute but android:id is ignored here, where Android applies them all.
        /// </summary>
        private View Create(XElement element)
        {
            var view = (View)Activator.CreateInstance(FindType(element.Name.LocalName), _context);
            var id = (string)element.Attribute(AndroidId);
            if (id != null)
                view.Id = _context.Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", null);
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }

        private static Type FindType(string name)
        {
            if (name.Contains('.'))
                return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
            return Prefixes.Select(p => typeof(View).Assembly.GetType(p + name)).First(t => t != null);
        }
    }
}
