/*
 * Code-behind for an import window that turns files dropped onto its list view into file
 * references and hands them to the window's ImportViewModel. The constructor calls the window
 * helper with commands not always visible, then loads the XAML.
 */
using System.Windows;
using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import;
using com.minera.Mvvm.Wpf.Services.File;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Editor.Import
{
    public partial class ImportWindow
    {
        public ImportWindow()
        {
            this.InitWindowHelper(commandsVisibileAlways: false);

            InitializeComponent();
        }

        private void ListView_Drop(object sender, DragEventArgs e)
        {
            // If the DataContext is not an ImportViewModel, the drop is ignored.
            ImportViewModel model = DataContext as ImportViewModel;

            if(model == null)
            {
                return;
            }

            // FileDrop data holds the paths of the dropped files; any other payload gives null and
            // ends the handler.
            string[] dropFiles = e.Data.GetData(DataFormats.FileDrop) as string[];

            if(dropFiles == null)
            {
                return;
            }

            if(dropFiles.Length == 0)
            {
                return;
            }

            IFileReference[] result = new IFileReference[dropFiles.Length];

            for (int i = 0; i < dropFiles.Length; i++)
            {
                result[i] = new FileReference(dropFiles[i]);
            }

            model.AddFiles(result);
        }
    }
}
