/*
 * Turns a count into a pixel width for a binding, starting at 40 for a count of one and growing
 * linearly.
 */
using System;
using System.Windows.Data;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters
{
    public class GrapheneCountToWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int grapheneCount = (int)value;

            // Each unit past the first adds 20, so a count of 3 gives 40 + 20 * 2 = 80 and a count
            // of 0 gives 20.
            int width = 40 + 20 * (grapheneCount - 1);
            return width;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
