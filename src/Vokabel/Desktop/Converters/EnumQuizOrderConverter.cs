/*
 * Turns a quiz order value into display text and back. EnumTextHelper does the work with the
 * QuizOrderTexts table in both directions.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using com.minera.Mvvm.Vokabel.Library.Utilities;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters
{
    public class EnumQuizOrderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return EnumTextHelper.GetString(EnumTextHelper.QuizOrderTexts, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Mirrors Convert on the same table, so an edit to the table affects both directions.
            return EnumTextHelper.GetObject(EnumTextHelper.QuizOrderTexts, value);
        }
    }
}
