// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.ViewModels.MvxApplication, IMvxAppStart): the core's App registers
// its services in Initialize and names its start; the platform resolves IMvxAppStart and calls Start.
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public abstract class MvxApplication
    {
        public virtual void Initialize()
        {
        }

        // the classes of the application's assembly that can be built: not abstract, with a public constructor
        protected IEnumerable<Type> CreatableTypes()
        {
            return GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructors().Any());
        }

        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton<IMvxAppStart>(appStart);
        }
    }
}
