/*
 * Converts a bool binding value into a string from the application's resources: true yields the
 * resource keyed W1118, and false yields W1119. ConvertBack returns null, so nothing is written
 * back to the source.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;
namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    [ValueConversion(typeof(bool), typeof(Color))]
    public class BoolConvertString : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source gets the false-case string. TryFindResource returns null for a missing
            // key, and the string cast passes that null through.
            if (value == null) { return (string)Application.Current.TryFindResource("W1119"); }

            bool sendValue = (bool)value;

            if (sendValue)
            {
                return (string)Application.Current.TryFindResource("W1118");
            }
            else
            {
                return (string)Application.Current.TryFindResource("W1119");
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
