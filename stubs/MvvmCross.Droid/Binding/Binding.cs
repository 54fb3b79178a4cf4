// Stand-in for MvvmCross 3's Android binding (Cirrious.MvvmCross.Binding.Droid): MvxListView, the list view of the
// layouts; and the namespace Cirrious.MvvmCross.Binding.BindingContext, which views import without using anything
// from it (a namespace is seen by another assembly only if it holds a type, so it holds an internal marker).
using Android.Content;
using Android.Widget;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public class MvxListView : ListView
    {
        public MvxListView(Context context) : base(context)
        {
        }
    }
}

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    internal static class NamespaceMarker
    {
    }
}
