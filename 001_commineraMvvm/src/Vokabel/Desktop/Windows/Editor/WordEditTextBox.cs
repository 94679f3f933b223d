using System.Windows;
using System.Windows.Controls;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Editor
{
    /// <summary>
    /// Focus either selects all text or puts the cursor at the end, depending on a static flag.
    /// </summary>
    public class WordEditTextBox : TextBox
    {
        /// <summary>
        /// Shared by every instance; it is reset on the next focus, so it applies to one focus
        /// only.
        /// </summary>
        public static bool SelectLastOnNextFocus = false;

        public WordEditTextBox()
        {
            this.GotFocus += WordEditTextBox_GotFocus;
        }

        private void WordEditTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (SelectLastOnNextFocus)
            {
                SelectionStart = this.Text.Length;
            }
            else
            {
                SelectAll();
            }

            SelectLastOnNextFocus = false;
        }
    }
}
