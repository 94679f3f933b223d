using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Wpf.Services.File;
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace com.minera.Mvvm.Wpf.Services.Dialog
{
    /// <summary>
    /// The Windows open and save file dialogs, owned by the active window. They have a fixed OK
    /// caption, so okButtonText is not used. A cancelled dialog gives null.
    /// </summary>
    public class FileDialogManagerService : IFileDialogManager
    {
        public Task<IFileReference[]> ShowOpenFileDialogAsync(string title, string okButtonText, IFileReference defaultPath, string defaultExtension,
            FileFilter[] filters, bool multiSelect = false, int defaultFilterId = 0)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = multiSelect;
            dialog.CheckFileExists = true;
            Setup(dialog, title, defaultPath, filters, defaultFilterId);

            if (dialog.ShowDialog(ActiveWindow) != true)
            {
                return Task.FromResult<IFileReference[]>(null);
            }

            return Task.FromResult(dialog.FileNames.Select(x => (IFileReference)new FileReference(x)).ToArray());
        }

        /// <summary>
        /// The dialog starts in the folder of defaultPath, with defaultFilename as the name.
        /// </summary>
        public Task<IFileReference> ShowSaveFileDialogAsync(string title, string okButtonText, IFileReference defaultPath,
            string defaultFilename, string defaultExtension, FileFilter[] filters, int defaultFilterId = 0)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.OverwritePrompt = true;
            dialog.FileName = defaultFilename;
            Setup(dialog, title, defaultPath, filters, defaultFilterId);

            if (dialog.ShowDialog(ActiveWindow) != true)
            {
                return Task.FromResult<IFileReference>(null);
            }

            return Task.FromResult<IFileReference>(new FileReference(dialog.FileName));
        }

        /// <summary>
        /// Each filter becomes "Description (*.ext)|*.ext"; the default extension, added to a name
        /// typed without one, is that of the default filter. The filter index counts from 1.
        /// </summary>
        private static void Setup(FileDialog dialog, string title, IFileReference defaultPath, FileFilter[] filters, int defaultFilterId)
        {
            dialog.Title = title;

            if (defaultPath != null)
            {
                dialog.InitialDirectory = Path.GetDirectoryName(defaultPath.FullPathAndFileName);
            }

            if (filters != null && filters.Length > 0)
            {
                dialog.Filter = string.Join("|", filters.Select(x => x.Description + " (*" + x.Extension + ")|*" + x.Extension));
                dialog.FilterIndex = defaultFilterId + 1;

                if (defaultFilterId >= 0 && defaultFilterId < filters.Length && filters[defaultFilterId].Extension != ".*")
                {
                    dialog.DefaultExt = filters[defaultFilterId].Extension;
                    dialog.AddExtension = true;
                }
            }
        }

        private static Window ActiveWindow
        {
            get
            {
                return Application.Current == null ? null :
                    Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);
            }
        }
    }
}
