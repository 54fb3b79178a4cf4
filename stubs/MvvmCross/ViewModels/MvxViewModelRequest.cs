// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.ViewModels.MvxViewModelRequest): which view model to show and the
// parameters to show it with, as ShowViewModel hands it to the presenter.
using System;
using System.Collections.Generic;

namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IDictionary<string, string> parameterValues)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterValues ?? new Dictionary<string, string>();
        }

        public Type ViewModelType { get; private set; }
        public IDictionary<string, string> ParameterValues { get; private set; }
    }
}
