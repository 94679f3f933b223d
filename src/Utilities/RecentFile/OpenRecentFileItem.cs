/*
 * Wraps one recent-file reference for binding, showing its names or "???" when none is held, and
 * offering a command that passes the reference to the owning view model's OnOpenRecentFile. The
 * parameterless constructor makes a placeholder whose IsValid is false and whose command does
 * nothing.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Settings;
using System;

namespace com.minera.Mvvm.Utilities.RecentFile
{
    public class OpenRecentFileItem
    {
        private IFileReference FileRef;
        private IViewModelOpenRecentFile ViewModel;

        public OpenRecentFileItem()
        {
        }

        public OpenRecentFileItem(IFileReference fileref, IViewModelOpenRecentFile baseViewModel)
        {
            FileRef = fileref;
            ViewModel = baseViewModel;
        }

        /// <summary>
        /// False for the placeholder, whose names then read "???".
        /// </summary>
        public bool IsValid
            => FileRef != null;

        public string FileName
        {
            get
            {
                if (FileRef != null)
                {
                    return FileRef.UserFriendlyFileName;
                }

                return "???";
            }
        }

        public string FullPathFileName
        {
            get
            {
                if (FileRef != null)
                {
                    return FileRef.FullPathAndFileName;
                }

                return "???";
            }
        }

        public override string ToString()
        {
            return FileName;
        }

        private RelayCommand _OpenFileCommand;

        public RelayCommand OpenFileCommand
        {
            get
            {
                // Created on first read and reused for every later read.
                return _OpenFileCommand ?? (_OpenFileCommand = new RelayCommand(ExecuteOpenFileCommandCommand));
            }
        }

        /// <summary>
        /// Async void: the command returns at the first await, and the open completes later.
        /// </summary>
        private async void ExecuteOpenFileCommandCommand()
        {
            if (ViewModel != null)
            {
                await ViewModel.OnOpenRecentFile(FileRef);
            }
        }
    }
}
