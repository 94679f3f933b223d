/*
 * Shows a localized checking message while an update check is running, and an empty string for
 * every other status.
 */
using System;
using System.Windows;
using System.Windows.Data;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Utilities;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters
{
    public class UpdateCheckingStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast requires a CheckStatus value; any other type, or null, throws here.
            SoftwareVersionChecker.CheckStatus status = (SoftwareVersionChecker.CheckStatus)value;
            if( status == SoftwareVersionChecker.CheckStatus.Checking)
            {
                return Strings.Instance.SoftwareUpdateCheck_Status_Checking;
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // No reverse mapping exists, so a two-way binding gets null back.
            return null;
        }
    }
}
