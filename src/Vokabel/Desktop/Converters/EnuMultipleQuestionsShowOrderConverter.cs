/*
 * Turns a show-order enum value into display text and back for bindings. Both directions go
 * through EnumTextHelper with the same MultipleQuestionsShowOrderTexts table.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters
{
    public class EnuMultipleQuestionsShowOrderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Library.Utilities.EnumTextHelper.GetString(Library.Utilities.EnumTextHelper.MultipleQuestionsShowOrderTexts, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Mirrors Convert on the same table, so any change to that table affects both
            // directions.
            return Library.Utilities.EnumTextHelper.GetObject(Library.Utilities.EnumTextHelper.MultipleQuestionsShowOrderTexts, value);
        }
    }
}
