/*
 * Turns a WordViewModel.ViewMode value into Visible when it equals this instance's VisibleMode,
 * and into Collapsed otherwise, so each converter instance shows the element for one mode. The
 * conversion is one-way.
 */
using static com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.WordViewModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Editor
{
    public class WordViewModeVisibilityConverter : IValueConverter
    {
        public ViewMode VisibleMode { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed ViewMode; a null or a value of another type makes this
            // cast throw.
            if((ViewMode)value == VisibleMode)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
