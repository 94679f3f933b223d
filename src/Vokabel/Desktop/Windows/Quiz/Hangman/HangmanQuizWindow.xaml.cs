/*
 * Sends each character typed in the hangman window to the view model as a guess. Construction runs
 * InitQuizManagement last, which hides the owner window while this one is open and handles Escape
 * and F5.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.HangMan;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Tools;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Hangman
{
    public partial class HangmanQuizWindow
    {
        public HangmanQuizWindow()
        {
            this.InitWindowHelper(useQuizMode: true);
            InitializeComponent();

            this.InitQuizManagement();
        }

        private void Window_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // PreviewTextInput reaches the window before its child controls, so a typed letter
            // counts as a guess wherever focus is. Without a HangManViewModel the input is
            // ignored.
            HangManViewModel vm = this.DataContext as HangManViewModel;
            if (vm != null)
            {
                vm.GuessText = e.Text;
                vm.CommandGuess.Execute(null);
            }
        }
    }
}
