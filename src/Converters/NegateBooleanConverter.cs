/*
 * Binding converter that inverts a boolean in both directions. System.Convert.ToBoolean turns null
 * into false, so null becomes true, and the strings "True" and "False" are parsed.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MELVILIN.Converters
{
    public class NegateBooleanConverter : IValueConverter
    {


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !System.Convert.ToBoolean(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !System.Convert.ToBoolean(value);
        }
    }
}
