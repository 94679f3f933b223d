/*
 * Turns an include-flag mode value into display text and back. EnumTextHelper does the work with
 * the IncludeFlagTexts table in both directions.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using com.minera.Mvvm.Vokabel.Library.Utilities;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters
{
    public class EnumIncludeFlagsConverter : IValueConverter
    {        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return EnumTextHelper.GetString(EnumTextHelper.IncludeFlagTexts, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Mirrors Convert on the same table, so an edit to the table affects both directions.
            return EnumTextHelper.GetObject(EnumTextHelper.IncludeFlagTexts, value);
        }
    }
}
