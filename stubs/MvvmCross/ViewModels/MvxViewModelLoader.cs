// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.ViewModels.IMvxViewModelLoader): builds the view model of a request
// by IoC (constructor injection), gives it the request's parameters (Init by convention), then starts it.
using Cirrious.CrossCore.IoC;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request);
    }

    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)MvxSimpleIoCContainer.Instance.IoCConstruct(request.ViewModelType);
            viewModel.Init(new MvxBundle(request.ParameterValues));
            viewModel.Start();
            return viewModel;
        }
    }
}
