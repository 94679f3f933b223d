/*
 * Declares turning a DateTime into a short date string for display.
 */
using System;

namespace com.minera.Mvvm.Services.Text
{
    public interface IDateTimeFormatter
    {
        string GetShortDateString(DateTime time);
    }
}
