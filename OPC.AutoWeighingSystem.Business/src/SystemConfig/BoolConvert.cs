/*
 * Turns a bound bool into display values. BoolConvert picks one of two shared button images and
 * ForegroundConvert picks a blue or yellow brush; both are one-way, because ConvertBack returns
 * null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    public class BoolConvert : IValueConverter
    {
        /// <summary>
        /// Both images are created once for the class and shared by every binding that uses this
        /// converter.
        /// </summary>
        private static System.Windows.Media.Imaging.BitmapImage TrueImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("../../Images/ManualButton4.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage FalseImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("../../Images/ManualButton3.png", UriKind.Relative));

        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source shows the same image as false. Any non-null value that is not a bool
            // fails the cast below with an InvalidCastException.
            if (value == null)
                return FalseImageSource;
            bool IsTrue = (bool)value;
            if (IsTrue)
            {
                return TrueImageSource;
            }
            else
            {
                return FalseImageSource;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class ForegroundConvert : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null gets the same blue as true, so only an explicit false turns the text yellow.
            // Each call creates a new brush.
            if (value == null)
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue);
            bool IsTrue = (bool)value;
            if (IsTrue)
            {
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue);
            }
            else
            {
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
