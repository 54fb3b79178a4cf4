// Stand-in for MvvmCross 3's File plugin loader (Cirrious.MvvmCross.Plugins.File.PluginLoader): EnsureLoaded registers
// IMvxFileStore over the folder the setup gives (Folder).
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.File
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public string Folder { get; set; }

        public void EnsureLoaded()
        {
            if (!Mvx.CanResolve<IMvxFileStore>())
                Mvx.RegisterSingleton<IMvxFileStore>(new MvxFileStore(Folder));
        }
    }
}
