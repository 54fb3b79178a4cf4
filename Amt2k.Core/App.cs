/*
 * Sets up the app's dependency container and decides which screen opens first. Initialize
 * registers every creatable type whose name ends in "Service" as a lazy singleton behind its
 * interfaces, loads the File and Color plugins, and then registers the dialog, data and named
 * service singletons explicitly. It ends by building an AppCustomStart with the central service
 * resolved right then. AppCustomStart.Start sends the user to login unless the central service
 * reports a live connection that also has a loaded CentralModel.
 */
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.ViewModels;

using Cirrious.MvvmCross.Plugins.File;

using Amt2k.Core.Services;

using Cirrious.MvvmCross.Plugins.Color;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // register all *Service interfaces and types
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            // Register File and Color Plugins
            Cirrious.MvvmCross.Plugins.File.PluginLoader.Instance.EnsureLoaded();
            Cirrious.MvvmCross.Plugins.Color.PluginLoader.Instance.EnsureLoaded();

            // The lambda is a factory, so the dialog and data singletons are fetched only on first
            // resolve.
            Mvx.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);

            Mvx.RegisterSingleton<IDataService>(() => DataService.Instance);

            Mvx.LazyConstructAndRegisterSingleton<IDownloadService, DownloadService>();
            Mvx.LazyConstructAndRegisterSingleton<ILocalStoreService, LocalStoreService>();
            Mvx.LazyConstructAndRegisterSingleton<ICentralService, CentralService>();
            Mvx.LazyConstructAndRegisterSingleton<IOnlineService, OnlineService>();
            Mvx.LazyConstructAndRegisterSingleton<IGeneralService, GeneralService>();
            Mvx.LazyConstructAndRegisterSingleton<IEthernetService, EthernetService>();
            Mvx.LazyConstructAndRegisterSingleton<IEventCodesService, EventCodesService>();
            Mvx.LazyConstructAndRegisterSingleton<IEventsService, EventsService>();
            Mvx.LazyConstructAndRegisterSingleton<IIpMonitoringService, IpMonitoringService>();

            // Resolving here constructs the central service immediately, before any screen is
            // shown, because the start object needs it.
            RegisterAppStart(new AppCustomStart(Mvx.Resolve<ICentralService>()));
        }
    }

    public class AppCustomStart : MvxNavigatingObject, IMvxAppStart
    {
        private readonly ICentralService _centralService;
        public AppCustomStart(ICentralService centralService)
        {
            this._centralService = centralService;
        }

        public void Start(object hint = null)
        {
            // Login is shown when disconnected, or when connected but no CentralModel has been
            // loaded yet; only a connection with a model goes to the menu.
            if (!this._centralService.Connected ||
                (this._centralService.Connected &&
                this._centralService.CentralModel == null))
                ShowViewModel<LoginViewModel>();
            else
                ShowViewModel<MenuViewModel>();
        }
    }
}
