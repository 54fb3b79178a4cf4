// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.ViewModels.MvxViewModel): property change notification, and the
// start a loader gives it: Init(bundle) -> InitFromBundle -> every public Init method by convention, then Start.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run on the calling thread here, whereas MvvmCross 3 by default raises
        /// PropertyChanged on the UI thread.
        /// </summary>
        public void RaisePropertyChanged(string whichProperty)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(whichProperty));
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        public void Init(IMvxBundle parameters)
        {
            InitFromBundle(parameters);
        }

        public virtual void Start()
        {
        }

        protected virtual void InitFromBundle(IMvxBundle parameters)
        {
            foreach (var method in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == "Init" && m.DeclaringType != typeof(MvxViewModel)))
                method.Invoke(this, method.GetParameters().Select(p => Argument(p, parameters)).ToArray());
        }

        // Init(IMvxBundle) gets the bundle; Init(SomeClass) an instance rebuilt property by property; Init(a, b) each
        // value by its parameter's name (case ignored); what is absent stays at its default
        private static object Argument(ParameterInfo parameter, IMvxBundle bundle)
        {
            var type = parameter.ParameterType;
            if (typeof(IMvxBundle).IsAssignableFrom(type))
                return bundle;
            if (type.IsClass && type != typeof(string))
            {
                var instance = Activator.CreateInstance(type);
                foreach (var property in type.GetProperties().Where(p => p.CanWrite))
                {
                    string text = Find(bundle, property.Name);
                    if (text != null)
                        property.SetValue(instance, FromText(text, property.PropertyType));
                }
                return instance;
            }
            string value = Find(bundle, parameter.Name);
            if (value != null)
                return FromText(value, type);
            return parameter.HasDefaultValue ? parameter.DefaultValue : (type.IsValueType ? Activator.CreateInstance(type) : null);
        }

        private static string Find(IMvxBundle bundle, string name)
        {
            var key = bundle.Data.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            return key == null ? null : bundle.Data[key];
        }

        private static object FromText(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
