// Stand-in for MvvmCross 3's Cirrious.CrossCore.Converters.MvxValueConverter<TFrom, TTo>: the base of a typed value
// converter, which overrides Convert.
using System;
using System.Globalization;

namespace Cirrious.CrossCore.Converters
{
    public abstract class MvxValueConverter<TFrom, TTo>
    {
        protected abstract TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture);
    }
}
