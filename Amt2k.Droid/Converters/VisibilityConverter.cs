/*
 * Inverted visibility binding: true makes the view Gone, which also removes its layout space, and
 * false makes it Visible.
 */
using Android.Views;
using Cirrious.CrossCore.Converters;
using System;


namespace Amt2k.Droid
{
    public class VisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value)
                return ViewStates.Gone;
            return ViewStates.Visible;
        }
    }
}
