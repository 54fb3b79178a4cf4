// Stand-in for MvvmCross 3 (Cirrious.CrossCore.Core.IMvxMainThreadDispatcher): runs an action on the user interface
// thread. MvxMainThreadDispatcher, the one the setup registers, runs it at once on the calling thread.
using System;

namespace Cirrious.CrossCore.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }

    public class MvxMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        public bool RequestMainThreadAction(Action action)
        {
            action();
            return true;
        }
    }
}
