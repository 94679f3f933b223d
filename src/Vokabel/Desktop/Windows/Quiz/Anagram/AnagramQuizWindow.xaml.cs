/*
 * Sets up the window helper before InitializeComponent and quiz management after it. Then it hands
 * each piece of typed text to the AnagramViewModel in the DataContext.
 */
using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Tools;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Anagram;
using System.Windows;
using System.Windows.Input;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Anagram
{
    public partial class AnagramQuizWindow : Window
    {
        public AnagramQuizWindow()
        {
            this.InitWindowHelper(fullDialog: true);
            InitializeComponent();
            this.InitQuizManagement();            
        }

        private void Window_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // If the DataContext is not an AnagramViewModel, for example while it is still null,
            // the input is ignored.
            if (this.DataContext is AnagramViewModel model)
            {
                model.HandleKeyPress(e.Text);
            }
        }
    }
}
