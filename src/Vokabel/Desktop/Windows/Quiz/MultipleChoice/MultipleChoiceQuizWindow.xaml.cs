/*
 * Hands typed text to the MultipleChoiceViewModel in the DataContext. A right-button release on
 * HiddenSimonRectangle starts an online search for the quiz's first current question through
 * OnlineLookUpServiceManager.
 */
using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Tools;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.BaseQuizViewModel;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.MultipleChoice;
using System.Windows;
using System.Windows.Input;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.MultipleChoice
{
    public partial class MultipleChoiceQuizWindow : Window
    {
        public MultipleChoiceQuizWindow()
        {           
            this.InitWindowHelper(fullDialog: true);
            InitializeComponent();
            this.InitQuizManagement();
        }

        private void Window_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (this.DataContext is MultipleChoiceViewModel model)
            {
                model.HandleKeyPress(e.Text);
            }
        }

        private void HiddenSimonRectangle_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A new manager of the Search type is created on every click, before the DataContext
            // is checked.
            OnlineLookUpServiceManager olsm = new OnlineLookUpServiceManager(OnlineLookUpServiceManager.ServiceType.Search);

            if(!(this.DataContext is BaseQuizViewModel model))
            {
                return;
            }

            // When CurrentQuestions is empty, the word stays empty and is still passed to
            // LaunchUrl.
            string word = "";
            if (model.CurrentQuestions.Length > 0)
            {
                // Only the first question is searched; for the questions {"Haus", "Baum"} the word
                // is "Haus".
                word = model.CurrentQuestions[0];
            }

            olsm.SelectedService.LaunchUrl(word);
        }
    }
}
