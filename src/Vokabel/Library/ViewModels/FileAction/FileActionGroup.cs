/*
 * Groups file-action items under a heading. The heading's text is looked up from a string id on
 * every read, so after a language switch UpdateLanguageDependendStrings only has to raise change
 * notifications for the title and then for each item's description.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.Resources;
using System.Collections.ObjectModel;


namespace com.minera.Mvvm.Vokabel.Library.ViewModels.FileAction
{
    public class FileActionGroup : BaseViewModel
    {
        int StringId;

        public FileActionGroup(int stringId)
        {
            StringId = stringId;
            Items = new ObservableCollection<FileActionItem>();
        }

        public void UpdateLanguageDependendStrings()
        {
            RaisePropertyChanged(() => Title);

            foreach (FileActionItem fai in Items)
            {
                fai.UpdateLanguageDependendStrings();
            }
        }

        public string Title
        {
            get
            {
                return Strings.Instance.GetString(StringId);
            }
        }

        public ObservableCollection<FileActionItem> Items { get; set; }
    }
}
