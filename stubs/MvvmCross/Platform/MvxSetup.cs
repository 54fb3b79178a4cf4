// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.Platform.MvxSetup): the platform's start of the core. Initialize makes
// a fresh IoC container, registers the main thread dispatcher, the view model loader and the presenter, gives the
// File plugin its folder, lets the platform register what the core resolves and never registers
// (InitializeFirstChance, e.g. IMvxJsonConverter), then builds the App and runs its Initialize. The platform then
// calls Mvx.Resolve<IMvxAppStart>().Start().
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Platform
{
    public abstract class MvxSetup
    {
        private readonly string _fileStoreFolder;

        protected MvxSetup(string fileStoreFolder)
        {
            _fileStoreFolder = fileStoreFolder;
        }

        public void Initialize()
        {
            MvxSimpleIoCContainer.Initialize();
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(CreateMainThreadDispatcher());
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            Mvx.RegisterSingleton<IMvxViewPresenter>(CreatePresenter());
            Cirrious.MvvmCross.Plugins.File.PluginLoader.Instance.Folder = _fileStoreFolder;
            InitializeFirstChance();
            CreateApp().Initialize();
        }

        protected abstract MvxApplication CreateApp();

        protected virtual IMvxMainThreadDispatcher CreateMainThreadDispatcher()
        {
            return new MvxMainThreadDispatcher();
        }

        protected virtual IMvxViewPresenter CreatePresenter()
        {
            return new MvxStackViewPresenter();
        }

        protected virtual void InitializeFirstChance()
        {
        }
    }
}
