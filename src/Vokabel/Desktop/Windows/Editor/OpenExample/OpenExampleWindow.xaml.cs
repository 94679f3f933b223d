namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Editor.OpenExample
{
    using System.Windows;

    /// <summary>
    /// Lists the example books of the web service; the opener sets an OpenExampleViewModel as
    /// DataContext.
    /// </summary>
    public partial class OpenExampleWindow : Window
    {
        public OpenExampleWindow()
        {
            this.InitWindowHelper();

            this.InitializeComponent();
        }
    }
}
