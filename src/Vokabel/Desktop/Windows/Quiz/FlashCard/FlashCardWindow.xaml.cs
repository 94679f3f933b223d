/*
 * Lets the user score flash cards from the keyboard. The top-row digit keys 1, 2 and 3 run the
 * set-right, set-wrong and turn commands of the FlashCardViewModel in the DataContext. Setup
 * follows the same helper, InitializeComponent, quiz-management order as the other quiz windows.
 */
using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Tools;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.FlashCard;
using System.Windows;
using System.Windows.Input;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.FlashCard
{
    public partial class FlashCardWindow : Window
    {
        public FlashCardWindow()
        {
            this.InitWindowHelper(fullDialog: true);
            InitializeComponent();
            this.InitQuizManagement();
        }

        private FlashCardViewModel QuizModel
        {
            get
            {
                // This is a direct cast, so it assumes the DataContext is a FlashCardViewModel.
                return (FlashCardViewModel)this.DataContext;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Auto-repeats are skipped, so holding 1 scores one card rather than several;
            // combinations such as Ctrl+1 are also skipped.
            if(e.IsRepeat || Keyboard.Modifiers != ModifierKeys.None)
            {
                return;
            }

            // Key.D1 is the digit key on the main row; the numpad keys are not mapped here.
            if(e.Key == Key.D1)
            {
                QuizModel.CommandSetRight.Execute(null);
                return;
            }
            else if(e.Key == Key.D2)
            {
                QuizModel.CommandSetWrong.Execute(null);
                return;
            }
            else if(e.Key == Key.D3)
            {
                QuizModel.CommandTurn.Execute(null);
                return;
            }
        }
    }
}
