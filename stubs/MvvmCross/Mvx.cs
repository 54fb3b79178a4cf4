// Stand-in for MvvmCross 3 (Cirrious.CrossCore.Mvx), which no NuGet registry here serves: the static entry to the
// IoC container and to the trace, with the members this program calls.
using System;
using System.Diagnostics;
using Cirrious.CrossCore.IoC;

namespace Cirrious.CrossCore
{
    public static class Mvx
    {
        public static T Resolve<T>() where T : class
        {
            return (T)MvxSimpleIoCContainer.Instance.Resolve(typeof(T));
        }

        public static bool CanResolve<T>() where T : class
        {
            return MvxSimpleIoCContainer.Instance.CanResolve(typeof(T));
        }

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(TInterface), instance);
        }

        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(TInterface), () => constructor());
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(TInterface), () => MvxSimpleIoCContainer.Instance.IoCConstruct(typeof(TType)));
        }

        public static void Trace(string format, params object[] args)
        {
            Write("mvx", format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Write("mvx error", format, args);
        }

        private static void Write(string category, string format, object[] args)
        {
            // messages without arguments are written as they are (they often hold braces, e.g. JSON)
            System.Diagnostics.Trace.WriteLine(args == null || args.Length == 0 ? format : string.Format(format, args), category);
        }
    }
}
