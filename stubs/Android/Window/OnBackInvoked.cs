// Stand-in for Mono.Android's Android.Window back navigation (API 33): an activity's OnBackInvokedDispatcher, to which
// callbacks are registered; the back key invokes the one of highest priority, last registered first.
using System.Collections.Generic;
using System.Linq;

namespace Android.Window
{
    public interface IOnBackInvokedCallback
    {
        void OnBackInvoked();
    }

    public interface IOnBackInvokedDispatcher
    {
        const int PriorityDefault = 0;

        void RegisterOnBackInvokedCallback(int priority, IOnBackInvokedCallback callback);
    }
}

namespace Android.App
{
    internal class BackInvokedDispatcher : Android.Window.IOnBackInvokedDispatcher
    {
        private readonly List<KeyValuePair<int, Android.Window.IOnBackInvokedCallback>> _callbacks =
            new List<KeyValuePair<int, Android.Window.IOnBackInvokedCallback>>();

        public void RegisterOnBackInvokedCallback(int priority, Android.Window.IOnBackInvokedCallback callback)
        {
            _callbacks.Add(new KeyValuePair<int, Android.Window.IOnBackInvokedCallback>(priority, callback));
        }

        // Invokes the callback that takes the back key; false when none is registered.
        internal bool Dispatch()
        {
            if (_callbacks.Count == 0)
                return false;
            _callbacks.AsEnumerable().Reverse().OrderByDescending(c => c.Key).First().Value.OnBackInvoked();
            return true;
        }
    }
}
