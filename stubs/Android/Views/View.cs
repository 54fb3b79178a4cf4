// Stand-in for Mono.Android's Android.Views: View (id, visibility, padding, background, insets listener), ViewGroup,
// ViewStates, Window (decor view, content view, soft input mode), SoftInput, WindowInsets, and the options menu
// (IMenu, IMenuItem).
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8
    }

    public enum SoftInput
    {
        AdjustPan = 32
    }

    public class View
    {
        private IOnApplyWindowInsetsListener _insetsListener;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        /// <summary>
        /// An unset Id is 0 here, where Android uses NO_ID (-1); because GetIdentifier gives 0 for
        /// an unknown name, FindViewById(0) here returns the first view with no id instead of null.
        /// </summary>
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public Color BackgroundColor { get; private set; }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public void SetOnApplyWindowInsetsListener(IOnApplyWindowInsetsListener listener)
        {
            _insetsListener = listener;
        }

        /// <summary>
        /// A ViewGroup does not pass the insets on to its children here, unlike Android's
        /// ViewGroup, which dispatches them to its children.
        /// </summary>
        public WindowInsets DispatchApplyWindowInsets(WindowInsets insets)
        {
            return _insetsListener == null ? insets : _insetsListener.OnApplyWindowInsets(this, insets);
        }

        public interface IOnApplyWindowInsetsListener
        {
            WindowInsets OnApplyWindowInsets(View v, WindowInsets insets);
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child)
        {
            _children.Add(child);
        }

        public void RemoveAllViews()
        {
            _children.Clear();
        }

        public override View FindViewById(int id)
        {
            var found = base.FindViewById(id);
            for (var i = 0; found == null && i < _children.Count; i++)
                found = _children[i].FindViewById(id);
            return found;
        }
    }

    public class WindowInsets
    {
        public WindowInsets(int left, int top, int right, int bottom)
        {
            SystemWindowInsetLeft = left;
            SystemWindowInsetTop = top;
            SystemWindowInsetRight = right;
            SystemWindowInsetBottom = bottom;
        }

        public int SystemWindowInsetLeft { get; }
        public int SystemWindowInsetTop { get; }
        public int SystemWindowInsetRight { get; }
        public int SystemWindowInsetBottom { get; }
    }

    public class Window
    {
        private readonly Context _context;

        internal Window(Context context)
        {
            _context = context;
            DecorView = new ViewGroup(context);
        }

        public ViewGroup DecorView { get; }
        public SoftInput SoftInputMode { get; private set; }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }

        public void SetContentView(int layoutResID)
        {
            DecorView.RemoveAllViews();
            new LayoutInflater(_context).Inflate(layoutResID, DecorView);
        }
    }

    public interface IMenuItem
    {
        string TitleFormatted { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(string title);
    }

    internal class Menu : IMenu
    {
        public readonly List<IMenuItem> Items = new List<IMenuItem>();

        public IMenuItem Add(string title)
        {
            var item = new MenuItem { TitleFormatted = title };
            Items.Add(item);
            return item;
        }

        private class MenuItem : IMenuItem
        {
            public string TitleFormatted { get; set; }
        }
    }
}
