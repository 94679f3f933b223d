/*
 * Code-behind for the main settings window, which binds a freshly loaded MainSettings view model
 * and gives the update-check text block its own version-checker DataContext.
 */
namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Settings
{
    using System.Windows;
    using com.minera.Mvvm.Utilities;
    using com.minera.Mvvm.Vokabel.Desktop.Utilities;
    using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;

    public partial class SettingsWindow : Window
    {
        static SettingsWindow()
        {
        }

        /// <summary>
        /// This is a one-shot flag. The constructor applies it and then resets it, so only the next
        /// window created is shown in the taskbar and centred.
        /// </summary>
        public static bool ForceShowInTaskBar = false;

        public SettingsWindow()
        {
            this.InitWindowHelper();

            this.InitializeComponent();

            if (ForceShowInTaskBar)
            {
                this.ShowInTaskbar = true;
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                ForceShowInTaskBar = false;
            }

            MainSettings vm = new MainSettings();
            vm.ReadSettings();
            this.DataContext = vm;

            // This element gets its own DataContext, the SoftwareVersionChecker from the IoC
            // container, in place of the window's settings view model.
            this.TextBlockUpdateCheck.DataContext = IoC.Resolve<SoftwareVersionChecker>();
        }
    }
}
