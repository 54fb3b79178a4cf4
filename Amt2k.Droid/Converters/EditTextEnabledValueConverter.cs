/*
 * Maps a bound string to an Android input type: the exact, case-sensitive value "text" gives
 * InputTypes.Null, and any other string, null included, gives TextVariationPassword.
 */
using System;
using Android.Text;
using Android.Views;
using Cirrious.CrossCore.Converters;


namespace Amt2k.Droid
{
    public class EditTextEnabledValueConverter : MvxValueConverter<string,InputTypes>
    {
        protected override InputTypes Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           if(value == "text")
                return InputTypes.Null;
           return InputTypes.TextVariationPassword;
        }
    }
}
