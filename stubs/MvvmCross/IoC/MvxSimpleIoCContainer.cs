// Stand-in for MvvmCross 3 (Cirrious.CrossCore.IoC.MvxSimpleIoCContainer): the IoC container behind Mvx: singletons
// (given, or built lazily on first use) and construction with constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Cirrious.CrossCore.IoC
{
    /// <summary>
    /// Keeps one resolver per registered type in a dictionary guarded by a single lock. A later
    /// registration of the same type replaces the earlier one, and a Func registered as a singleton
    /// is built once, on the first Resolve.
    /// </summary>
    public class MvxSimpleIoCContainer
    {
        private static MvxSimpleIoCContainer _instance = new MvxSimpleIoCContainer();
        public static MvxSimpleIoCContainer Instance { get { return _instance; } }

        // a fresh, empty container (the setup starts with one)
        public static MvxSimpleIoCContainer Initialize()
        {
            return _instance = new MvxSimpleIoCContainer();
        }

        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public void RegisterSingleton(Type type, object instance)
        {
            lock (_lock)
                _resolvers[type] = () => instance;
        }

        public void RegisterSingleton(Type type, Func<object> constructor)
        {
            var lazy = new Lazy<object>(constructor);
            lock (_lock)
                _resolvers[type] = () => lazy.Value;
        }

        public bool CanResolve(Type type)
        {
            lock (_lock)
                return _resolvers.ContainsKey(type);
        }

        public object Resolve(Type type)
        {
            Func<object> resolver;
            // Resolving a type that was never registered throws InvalidOperationException here,
            // where MvvmCross 3 throws its own MvxIoCResolveException.
            lock (_lock)
                if (!_resolvers.TryGetValue(type, out resolver))
                    throw new InvalidOperationException("Nothing registered for " + type.FullName);
            return resolver();
        }

        // builds the type through the public constructor with the most parameters that can all be resolved
        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
            if (constructor == null)
                throw new InvalidOperationException("No constructor of " + type.FullName + " can be served: " + string.Join(", ",
                    type.GetConstructors().SelectMany(c => c.GetParameters()).Where(p => !CanResolve(p.ParameterType)).Select(p => p.ParameterType.Name).Distinct()));
            try
            {
                return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
            catch (TargetInvocationException e)
            {
                throw new InvalidOperationException("Constructing " + type.FullName + " failed: " + e.InnerException.Message, e.InnerException);
            }
        }
    }
}
