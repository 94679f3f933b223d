/*
 * Code-behind for the text import wizard window; its constructor only loads the window's
 * XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Editor.Import
{
    /// <summary>
    /// Interaction logic for TextImportWizardWindow.xaml
    /// </summary>
    public partial class TextImportWizardWindow : Window
    {
        public TextImportWizardWindow()
        {
            InitializeComponent();
        }
    }
}
