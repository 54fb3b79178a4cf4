// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.Views.IMvxViewPresenter): where ShowViewModel and Close end. A platform
// presenter shows the view of the request (on Android: starts its activity); MvxStackViewPresenter, usable without a
// platform, loads the view model itself and keeps the shown ones in a stack.
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Views
{
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void Close(IMvxViewModel viewModel);
    }

    public class MvxStackViewPresenter : IMvxViewPresenter
    {
        private readonly List<IMvxViewModel> _stack = new List<IMvxViewModel>();
        // closed while still being loaded (its Init closed it): not put on the stack
        private readonly HashSet<IMvxViewModel> _closedWhileLoading = new HashSet<IMvxViewModel>();

        // the shown view models, the last one on top
        public IList<IMvxViewModel> Stack
        {
            get { lock (_stack) return _stack.ToList(); }
        }

        public IMvxViewModel Top
        {
            get { lock (_stack) return _stack.LastOrDefault(); }
        }

        public void Show(MvxViewModelRequest request)
        {
            var viewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request);
            lock (_stack)
                if (!_closedWhileLoading.Remove(viewModel))
                    _stack.Add(viewModel);
        }

        public void Close(IMvxViewModel viewModel)
        {
            lock (_stack)
                if (!_stack.Remove(viewModel))
                    _closedWhileLoading.Add(viewModel);
        }
    }
}
