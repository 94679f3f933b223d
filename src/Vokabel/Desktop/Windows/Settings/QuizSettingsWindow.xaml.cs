/*
 * Code-behind for two settings windows, each of which builds its view model, loads the stored
 * values into it and only then makes it the DataContext.
 */
namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Settings
{
    using System.Windows;
    using System.Windows.Controls;
    using com.minera.Mvvm.Vokabel.Desktop.Utilities;
    using com.minera.Mvvm.Vokabel.Library.Models.Settings;
    using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;

    public partial class QuizSettingsWindow : Window
    {
        public QuizSettingsWindow()
        {
            this.InitWindowHelper();

            this.InitializeComponent();

            // The view model is loaded before it becomes the DataContext, so the bindings start
            // from the stored values instead of the defaults.
            QuizSettingsViewModel vm = new QuizSettingsViewModel();
            vm.ReadSettingsAndInit();
            this.DataContext = vm;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }
    }

    public partial class SpeechSettingsWindow : Window
    {
        public SpeechSettingsWindow()
        {
            this.InitWindowHelper();

            this.InitializeComponent();

            // The speech settings window binds to the same MainSettings view model type as the
            // main settings window, reading its stored values first.
            MainSettings vm = new MainSettings();
            vm.ReadSettings();
            this.DataContext = vm;
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The link's URI is passed to Process.Start as a string, so the operating system opens
            // it with its registered handler.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }
    }
}
