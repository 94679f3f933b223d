/*
 * Holds a fixed pair of display text and a value of any type, readable but not changeable after
 * construction.
 */
using System;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Settings
{
    public class TextValue
    {
        private String _Text;
        private object _Value;

        public TextValue(String text, Object value)
        {
            _Text = text;
            _Value = value;
        }

        /// <summary>
        /// Takes the same pair in the opposite order and stores it exactly as the other constructor
        /// does.
        /// </summary>
        public TextValue(Object value, String text)
        {
            _Text = text;
            _Value = value;
        }

        public String Text
        {
            get
            {
                return _Text;
            }
        }

        public object Value
        {
            get
            {
                return _Value;
            }
        }
    }
}
