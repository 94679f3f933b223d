/*
 * Formats dates with DateTime.ToShortDateString, which follows the current culture's short date
 * pattern.
 */
using System;
using com.minera.Mvvm.Services.Text;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters.Services.Text
{
    public class DateTimeFormatter : IDateTimeFormatter
    {
        public string GetShortDateString(DateTime time)
        {
            return time.ToShortDateString();
        }
    }
}
