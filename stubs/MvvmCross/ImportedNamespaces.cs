// Stand-in for MvvmCross 3 namespaces that the core imports without using anything from them. A namespace is seen
// by another assembly only if it holds a type, so each holds an internal marker.
namespace Cirrious.CrossCore.Localization
{
    internal static class NamespaceMarker { }
}

namespace Cirrious.MvvmCross.Platform.UI
{
    internal static class NamespaceMarker { }
}
