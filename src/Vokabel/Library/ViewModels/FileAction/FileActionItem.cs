/*
 * Represents one clickable entry of the file-action screen: a fixed action such as create or open,
 * or a recent file with its name, change time and book header. Activation is not handled here:
 * CommandActivate hands the item to its owning FileActionViewModel's ActivateCommand, which
 * branches on ItemType. The description is rebuilt from a string id, plus an optional argument,
 * each time it is read.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Resources;
using System;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.FileAction
{
    public class FileActionItem : BaseViewModel
    {
        /// <summary>
        /// Set only for recent-file items; FileActionViewModel passes it to the document's startup
        /// job when the item is opened.
        /// </summary>
        internal IFileReference FileRef;

        private FileActionItemType _ItemType = FileActionItemType.CreateFile;
        public FileActionItemType ItemType
        {
            get
            {
                return _ItemType;
            }

            set
            {
                Set(ref _ItemType, value);
            }
        }

        private FileActionViewModel ViewModel;

        int StringId;

        string Desc2;

        public enum FileActionItemType
        {
            CreateFile,
            OpenFile,
            OpenExample,
            OpenRecentFetching,
            OpenRecent
        }

        public FileActionItem()
        {
            // The parameterless constructor only supplies designer sample data and throws at run
            // time, so every real item must come through the other constructor with an owning view
            // model.
            if (!IsInDesignMode)
            {
                throw new NotImplementedException();
            }

            ItemType = FileActionItemType.OpenFile;
            StringId = 86;
            Title = "Titel";
            Desc2 = "Beskrivning 2";
            LatestChanged = DateTime.Now;
            Filename = "Filnamnet";
        }

        public FileActionItem(FileActionViewModel vm, FileActionItemType type, int descriptionId, string desc2 = null, IFileReference filereference = null)
        {
            ItemType = type;
            // Defaults to the enum name, e.g. OpenRecent.
            Title = type.ToString();
            StringId = descriptionId;
            Desc2 = desc2;
            LatestChanged = null;
            FileRef = filereference;
            ViewModel = vm;
        }

        private RelayCommand _CommandActivate;
        public RelayCommand CommandActivate
        {
            get
            {
                return _CommandActivate ?? (_CommandActivate = new RelayCommand(ExecuteCommandActivate));
            }
        }

        private void ExecuteCommandActivate()
        {
            ViewModel.ActivateCommand.Execute(this);
        }

        private DateTime? _LatestChanged;
        public DateTime? LatestChanged
        {
            get
            {
                return _LatestChanged;
            }

            set
            {
                Set(ref _LatestChanged, value);
            }
        }

        /// <summary>
        /// Only Description is language dependent here; Title, Filename and Header are not
        /// re-raised.
        /// </summary>
        internal void UpdateLanguageDependendStrings()
        {
            RaisePropertyChanged(() => Description);
        }

        BookHeader _Header;
        public BookHeader Header
        {
            get
            {
                return _Header;
            }

            set
            {
                Set(ref _Header, value);
            }
        }

        public string Description
        {
            get
            {
                // Without a second part the resource string is used as is. With one, it fills the
                // {0} placeholder: a resource text "Open {0}" with Desc2 "words" gives "Open
                // words".
                if (Desc2 == null)
                {
                    return Strings.Instance.GetString(StringId);
                }
                else
                {
                    return string.Format(Strings.Instance.GetString(StringId), Desc2);
                }
            }
        }

        private string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }

            set
            {
                Set(ref _Title, value);
            }
        }

        private string _Filename;
        public string Filename
        {
            get
            {
                return _Filename;
            }

            set
            {
                Set(ref _Filename, value);
            }
        }
    }
}
