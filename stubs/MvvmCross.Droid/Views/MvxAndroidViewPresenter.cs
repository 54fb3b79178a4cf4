// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid.Views.MvxAndroidViewPresenter: shows a view model by starting
// the activity whose ViewModel is of its type (the intent carries the request's key; the activity loads its view
// model when created), and closes it by finishing that activity. A view model closed while its activity is still
// loading it (its Init closed it) has that activity finished once loaded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Views
{
    public class MvxAndroidViewPresenter : IMvxViewPresenter
    {
        private const string LaunchDataKey = "MvxLaunchData";
        private readonly Context _applicationContext;
        private readonly Dictionary<Type, Type> _viewTypes = new Dictionary<Type, Type>();
        private readonly Dictionary<int, MvxViewModelRequest> _requests = new Dictionary<int, MvxViewModelRequest>();
        private readonly HashSet<IMvxViewModel> _closedWhileLoading = new HashSet<IMvxViewModel>();
        private int _lastRequestKey;

        public MvxAndroidViewPresenter(Context applicationContext, Assembly viewAssembly)
        {
            _applicationContext = applicationContext;
            foreach (var view in viewAssembly.GetTypes().Where(t => typeof(MvxActivity).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters))
            {
                var viewModel = view.GetProperties().First(p => p.Name == "ViewModel" && !p.PropertyType.IsInterface).PropertyType;
                _viewTypes[viewModel] = view;
            }
        }

        public void Show(MvxViewModelRequest request)
        {
            var viewType = _viewTypes[request.ViewModelType];
            int key;
            lock (_requests)
            {
                key = ++_lastRequestKey;
                _requests[key] = request;
            }
            _applicationContext.StartActivity(new Intent(_applicationContext, viewType).PutExtra(LaunchDataKey, key));
        }

        public void Close(IMvxViewModel viewModel)
        {
            var activityManager = (ActivityManager)_applicationContext.GetSystemService(Context.ActivityService);
            var activity = activityManager.Activities.OfType<MvxActivity>().FirstOrDefault(a => a.ViewModel == viewModel);
            if (activity != null)
                activity.Finish();
            else
                lock (_closedWhileLoading)
                    _closedWhileLoading.Add(viewModel);
        }

        internal void LoadViewModel(MvxActivity activity)
        {
            MvxViewModelRequest request;
            lock (_requests)
            {
                var key = activity.Intent.GetIntExtra(LaunchDataKey, 0);
                request = _requests[key];
                _requests.Remove(key);
            }
            activity.ViewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request);
            lock (_closedWhileLoading)
                if (_closedWhileLoading.Remove(activity.ViewModel))
                    activity.Finish();
        }
    }
}
