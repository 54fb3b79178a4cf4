// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.ViewModels.MvxNavigatingObject): ShowViewModel and Close. A parameter
// object is taken apart property by property into text (the loader rebuilds it for Init); both requests go to the
// registered IMvxViewPresenter through the main thread dispatcher.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxNavigatingObject
    {
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
        {
            var values = parameterValuesObject == null ? null : parameterValuesObject.GetType().GetProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .ToDictionary(p => p.Name, p => System.Convert.ToString(p.GetValue(parameterValuesObject), CultureInfo.InvariantCulture));
            return ShowViewModel<TViewModel>(values);
        }

        protected bool ShowViewModel<TViewModel>(IDictionary<string, string> parameterValues) where TViewModel : IMvxViewModel
        {
            var request = new MvxViewModelRequest(typeof(TViewModel), parameterValues);
            return Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() => Mvx.Resolve<IMvxViewPresenter>().Show(request));
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            return Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() => Mvx.Resolve<IMvxViewPresenter>().Close(viewModel));
        }
    }
}
