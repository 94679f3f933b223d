namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Editor.DocumentProperties
{
    using System.Windows;

    /// <summary>
    /// Edits the book's header; the opener sets a VokabelDocumentHeaderViewModel as DataContext.
    /// </summary>
    public partial class DocumentPropertiesWindow : Window
    {
        public DocumentPropertiesWindow()
        {
            this.InitWindowHelper();

            this.InitializeComponent();
        }
    }
}
