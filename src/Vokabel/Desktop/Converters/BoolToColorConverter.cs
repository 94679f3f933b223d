/*
 * Maps a boolean binding value to one of two brushes that are set as properties, for display in
 * one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters
{
    internal class BoolToColorConverter : IValueConverter
    {
        public SolidColorBrush TrueValue { get; set; }
        public SolidColorBrush FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a bool, null included, stays false and yields FalseValue.
            bool v = false;

            if (value is bool)
            {
                v = (bool)value;
            }

            if (v)
            {
                return TrueValue;
            }

            return FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No reverse mapping exists, so a two-way binding gets null back.
            return null;
        }
    }
}
