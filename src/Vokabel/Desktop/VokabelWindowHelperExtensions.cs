/*
 * Adds an InitWindowHelper extension to WPF windows that takes optional quiz, dialog, quiz-mode
 * and command-visibility flags.
 */
using com.minera.Mvvm.Wpf.Utilities;
using System.Windows;

namespace com.minera.Mvvm.Vokabel.Desktop
{
    static class VokabelWindowHelperExtensions
    {
        public static void InitWindowHelper(this Window w, bool isQuizWindow = false, bool fullDialog = false, bool useQuizMode = false, bool commandsVisibileAlways = true)
        {
        }
    }
}
