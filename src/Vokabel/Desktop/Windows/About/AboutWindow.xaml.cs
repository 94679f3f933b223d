namespace com.minera.Mvvm.Vokabel.Desktop.Windows.About
{
    using System.Windows;
    using com.minera.Mvvm.Vokabel.Library.ViewModels.AboutBox;

    public partial class AboutWindow : Window
    {
        /// <summary>
        /// The window makes its own view model; the opener joins it to the window afterwards.
        /// </summary>
        public AboutWindow()
        {
            this.InitWindowHelper();

            this.InitializeComponent();

            this.DataContext = new AboutBoxViewModel();
        }
    }
}
