// Stand-in for MvvmCross 3 (Cirrious.CrossCore.Plugins.IMvxPluginLoader): what each plugin's PluginLoader offers.
namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }
}
