// Stand-in for MvvmCross 3's Color plugin loader (Cirrious.MvvmCross.Plugins.Color.PluginLoader). The core only builds
// MvxColor values; turning them into native colours is the platform part's work, so loading registers nothing here.
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.Color
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
        }
    }
}
