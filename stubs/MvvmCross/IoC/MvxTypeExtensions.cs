// Stand-in for MvvmCross 3 (Cirrious.CrossCore.IoC.MvxTypeExtensions): registration by convention,
// CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton().
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cirrious.CrossCore.IoC
{
    /// <summary>
    /// Pairs types whose names end with the given text with all their interfaces, and registers one
    /// lazily built instance per type under each interface in the current container.
    /// </summary>
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; private set; }
        public Type ImplementationType { get; private set; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
        {
            return types.Where(t => t.Name.EndsWith(endingWith));
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        // one lazily built instance per implementation type, served for each of its interfaces
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var implementation = pair.ImplementationType;
                var instance = new Lazy<object>(() => MvxSimpleIoCContainer.Instance.IoCConstruct(implementation));
                foreach (var serviceType in pair.ServiceTypes)
                    MvxSimpleIoCContainer.Instance.RegisterSingleton(serviceType, () => instance.Value);
            }
        }
    }
}
