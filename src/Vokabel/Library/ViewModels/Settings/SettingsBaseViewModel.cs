/*
 * Gives settings screens a shared read, save and close flow. Subclasses override ReadSettings and
 * SaveSettings; OkCommand saves and then closes, while CancelCommand only closes. AutoSaveSettings
 * saves on each change only when AllowAutoSave is on, and the constructor turns it off on Windows
 * desktop, leaving OK as the save path there.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using System;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Settings
{
    public class SettingsBaseViewModel : BaseViewModel, IViewModelCloseEvent
    {
        public SettingsBaseViewModel()
        {
            if (Platform.IsWindowsDesktop)
            {
                AllowAutoSave = false;
            }
            else
            {
                AllowAutoSave = true;
            }
        }

        /// <summary>
        /// Event, that is fired when model is to be closed ("Back" is pressed).
        /// </summary>
        public Action OnViewModelClose { get; set; }

        public virtual void ReadSettings()
        {
        }

        public virtual void SaveSettings()
        {
        }

        public bool AllowAutoSave { get; set; }

        public void AutoSaveSettings()
        {
            if (AllowAutoSave)
            {
                SaveSettings();
            }
        }

        private void Close()
        {
            // Does nothing when no close handler is attached.
            if (OnViewModelClose != null)
            {
                OnViewModelClose();
            }
        }

        RelayCommand _CancelCommand;
        public RelayCommand CancelCommand
        {
            get
            {
                return _CancelCommand ?? (_CancelCommand = new RelayCommand(ExecuteCancelCommand));
            }
        }

        private void ExecuteCancelCommand()
        {
            // Cancel leaves in place whatever auto-save has already written.
            Close();
        }

        RelayCommand _OkCommand;
        public RelayCommand OkCommand
        {
            get
            {
                return _OkCommand ?? (_OkCommand = new RelayCommand(ExecuteOkCommand));
            }
        }

        private void ExecuteOkCommand()
        {
            // Saving comes first, so the values are stored before any close handler runs.
            SaveSettings();
            Close();
        }
    }
}
