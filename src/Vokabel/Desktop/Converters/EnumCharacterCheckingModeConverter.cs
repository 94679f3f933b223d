/*
 * Turns a character checking mode value into display text for bindings, and turns text back into a
 * value. Both directions go through EnumTextHelper with the same CharacterCheckingModeTexts table.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Utilities;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters
{
    public class EnumCharacterCheckingModeConverter : IValueConverter
    {
       
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return EnumTextHelper.GetString(EnumTextHelper.CharacterCheckingModeTexts, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Uses the same table as Convert, so a text shown by Convert is one that this method
            // can look up.
            return EnumTextHelper.GetObject(EnumTextHelper.CharacterCheckingModeTexts, value);
        }
    } 
}
