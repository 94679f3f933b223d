/*
 * Holds the app-wide user preferences as bindable properties and loads them from, and writes them
 * to, the roaming settings store under fixed keys. ReadSettings clears AllowAutoSave while it
 * assigns each property, because every setter calls AutoSaveSettings, and restores the earlier
 * flag afterwards. SaveSettings writes back only the keys that belong to the current platform.
 * When it runs on an instance other than the one registered in the container, it makes that
 * registered instance re-read the store. The UI language is stored as a culture code but bound as
 * a position in a list in which slot 0 means automatic and slot n maps to
 * Strings.LangagueSets[n-1]. A command clears the recent-files list after a confirmation dialog.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.Resources;
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using com.minera.Mvvm.Vokabel.Library.Models.Speech;
using com.minera.Mvvm.Services.Dialog;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Settings
{
    public class MainSettings : SettingsBaseViewModel
    {
        /// <summary>
        /// Each key names one preference in the roaming store; renaming a key leaves any value
        /// already stored under the old name unread.
        /// </summary>
        const string KeyWordLanguage = "LanguageCode";

        const string KeySoftwareUpdateCheckIntervall = "SoftwareUpdateCheckIntervall";

        const string KeyUseLiveTiles = "UseLiveTiles";

        const string KeyUseSpellChecking0 = "UseSpellChecking0";

        const string KeyUseSpellChecking1 = "UseSpellChecking1";

        const string KeyUseSpellCheckingOnNote = "UseSpellCheckingOnNote";

        const string KeyShowSynonymButton = "ShowSynonymButton";

        const string KeyShowTips = "ShowTips";

        const string KeyAutoOpenLastUsedFile = "AutoOpenLastUsedFile";

        const string KeyIsFirstLaunch = "IsFirstLaunch";

        /// <summary>
        /// Gives bindings and this class access to the shared Strings instance, used for localized
        /// texts and for language-set lookups.
        /// </summary>
        public Strings T
        {
            get
            {
                return Strings.Instance;
            }
        }

        #region Read and Write

        /// <summary>
        /// The order matters: ReadSettings computes LanguagePosition against whatever language set
        /// is active at that moment, StartUseLanguage may switch the active set, and the final
        /// UpdateLanguagePosition recomputes the position against the set that is now active.
        /// </summary>
        public void ReadSettingsAndSetLanguage()
        {
            ReadSettings();
            StartUseLanguage();
            UpdateLanguagePosition();
        }

        /// <summary>
        /// Tries to activate the set for LanguageCultureCode. When Strings answers ErrorAutoOnly,
        /// it falls back to the system language and sets the position to 0, the automatic slot.
        /// Either way it rewrites the option labels.
        /// </summary>
        void StartUseLanguage()
        {
            if (Strings.Instance.SetActiveLanguageSet(LanguageCultureCode) == Strings.LanguageSupportResult.ErrorAutoOnly)
            {
                LanguagePosition = 0;
                Strings.Instance.SetSystemLanguage();
            }

            UpdateLanguageOptionStrings();
            // This is raised even when the value did not change, so bindings re-read the position
            // after the option labels have been rewritten.
            this.RaisePropertyChanged(() => LanguagePosition);
        }

        /// <summary>
        /// Each ValueAs call gets the property's current value as its fallback, so a key that is
        /// missing keeps the field initializer. For example, ShowTips stays true and the interval
        /// stays OncePerWeek. The language code falls back to "", which means automatic.
        /// </summary>
        public override void ReadSettings()
        {
            // Only the previous flag is put back, not true, so a caller that had auto-save off
            // keeps it off after reading.
            bool oldAllowAutoSave = AllowAutoSave;
            AllowAutoSave = false;

            // In design mode nothing is read and every field keeps its initializer.
            if (!ViewModelBase.IsInDesignModeStatic)
            {
                SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

                LanguageCultureCode = roamingSettings.ValueAsString(KeyWordLanguage, "");

                SoftwareUpdateCheckIntervall = roamingSettings.ValueAsEnum<SoftwareUpdateCheckIntervallEnum>(KeySoftwareUpdateCheckIntervall, SoftwareUpdateCheckIntervall);
                AutoOpenLastUsedFile = roamingSettings.ValueAsBool(KeyAutoOpenLastUsedFile, AutoOpenLastUsedFile);

                UseLiveTiles = roamingSettings.ValueAsBool(KeyUseLiveTiles, UseLiveTiles);
                UseSpellChecking0 = roamingSettings.ValueAsBool(KeyUseSpellChecking0, UseSpellChecking0);
                UseSpellChecking1 = roamingSettings.ValueAsBool(KeyUseSpellChecking1, UseSpellChecking1);
                UseSpellCheckingOnNote = roamingSettings.ValueAsBool(KeyUseSpellCheckingOnNote, UseSpellCheckingOnNote);

                ShowSynonymButton = roamingSettings.ValueAsBool(KeyShowSynonymButton, ShowSynonymButton);

                ShowTips = roamingSettings.ValueAsBool(KeyShowTips, ShowTips);

                // The flag is read before it is cleared in the store. This instance therefore
                // still reports true on the first run, while the next read finds false.
                IsFirstLaunch = roamingSettings.ValueAsBool(KeyIsFirstLaunch, IsFirstLaunch);

                UpdateLanguagePosition();

                if (IsFirstLaunch)
                {
                    roamingSettings[KeyIsFirstLaunch] = false;
                }
            }

            AllowAutoSave = oldAllowAutoSave;
        }

        /// <summary>
        /// Maps the culture code to a list position. A non-empty code that Strings supports beyond
        /// the automatic mode gives 1 plus the index of the currently active set; for example,
        /// active index 2 gives position 3. An empty or unsupported code is reset to "" and the
        /// position to 0.
        /// </summary>
        void UpdateLanguagePosition()
        {
            if (LanguageCultureCode != "" && T.CheckLanguageSupport(LanguageCultureCode) != Strings.LanguageSupportResult.ErrorAutoOnly)
            {
                LanguagePosition = 1 + T.GetActiveLanguageSetPosition();
            }
            else
            {
                LanguageCultureCode = "";
                LanguagePosition = 0;
            }
        }

        /// <summary>
        /// Turns LanguagePosition back into a culture code, activates that language, stores it, and
        /// then writes the remaining preferences. IsFirstLaunch is not written here; ReadSettings
        /// handles it.
        /// </summary>
        public override void SaveSettings()
        {
            SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

            // Position n maps to LangagueSets[n-1]; for example, position 2 gives the code of
            // LangagueSets[1], and position 0 gives "".
            if (LanguagePosition > 0)
            {
                LanguageCultureCode = Strings.LangagueSets[LanguagePosition - 1].LanguageCultureCode;
            }
            else
            {
                LanguageCultureCode = "";
            }

            StartUseLanguage();
            roamingSettings[KeyWordLanguage] = LanguageCultureCode;

            // The update interval and auto-open flag are written only on Windows desktop; the
            // live-tile and spell-checking flags are written only elsewhere. The other platform's
            // stored values are left as they are.
            if (Platform.IsWindowsDesktop)
            {
                roamingSettings[KeySoftwareUpdateCheckIntervall] = SoftwareUpdateCheckIntervall;
                roamingSettings[KeyAutoOpenLastUsedFile] = AutoOpenLastUsedFile;
            }
            else
            {
                roamingSettings[KeyUseLiveTiles] = UseLiveTiles;
                roamingSettings[KeyUseSpellChecking0] = UseSpellChecking0;
                roamingSettings[KeyUseSpellChecking1] = UseSpellChecking1;
                roamingSettings[KeyUseSpellCheckingOnNote] =  UseSpellCheckingOnNote;
            }

            // The synonym-button and tips flags are written on every platform.
            roamingSettings[KeyShowSynonymButton] = ShowSynonymButton;

            roamingSettings[KeyShowTips] = ShowTips;
            
            // If this object is a separate instance, the container's instance re-reads the store
            // so it sees the values just saved; a null result from the container skips this step.
            MainSettings mainSettings = IoC.Resolve<MainSettings>();
            if (this != mainSettings && mainSettings!=null)
            {
                mainSettings.ReadSettings();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to true. Its setter is private, and only ReadSettings assigns it.
        /// </summary>
        bool _IsFirstLaunch = true;
        public bool IsFirstLaunch
        {
            get { return _IsFirstLaunch; }
            private set { Set(ref _IsFirstLaunch, value, KeyIsFirstLaunch); }
        }

        SoftwareUpdateCheckIntervallEnum _SoftwareUpdateCheckIntervall = SoftwareUpdateCheckIntervallEnum.OncePerWeek;
        public SoftwareUpdateCheckIntervallEnum SoftwareUpdateCheckIntervall
        {
            get { return _SoftwareUpdateCheckIntervall; }
            set
            {
                // AutoSaveSettings runs only when Set reports that the value actually changed. The
                // same pattern is used by the other preference setters.
                if (Set(ref _SoftwareUpdateCheckIntervall, value, KeySoftwareUpdateCheckIntervall))
                {
                    AutoSaveSettings();
                }
            }
        }

        /// <summary>
        /// Display texts for the update-interval choices, taken from EnumTextHelper.
        /// </summary>
        public String[] SoftwareUpdateCheckIntervallValues
        {
            get
            {
                return EnumTextHelper.GetStrings(EnumTextHelper.SoftwareUpdateCheckIntervallTexts);
            }
        }

        public enum SoftwareUpdateCheckIntervallEnum
        {
            Never,
            OncePerDay,
            OncePerWeek,
            OncePerMonth
        }

        bool _AutoOpenLastUsedFile = true;
        public bool AutoOpenLastUsedFile
        {
            get { return _AutoOpenLastUsedFile; }
            set
            {
                if (Set(ref _AutoOpenLastUsedFile, value, KeyAutoOpenLastUsedFile))
                {
                    AutoSaveSettings();
                }
            }
        }

        bool _UseLiveTiles = true;
        public bool UseLiveTiles
        {
            get { return _UseLiveTiles; }
            set
            {
                if (Set(ref _UseLiveTiles, value, KeyUseLiveTiles))
                {
                    AutoSaveSettings();
                }
            }
        }

        bool _UseSpellChecking0 = true;
        public bool UseSpellChecking0
        {
            get { return _UseSpellChecking0; }
            set
            {
                if (Set(ref _UseSpellChecking0, value, KeyUseSpellChecking0))
                {
                    AutoSaveSettings();
                }
            }
        }

        /// <summary>
        /// Spell checking for the second language defaults to off, while the first language and the
        /// note field default to on.
        /// </summary>
        bool _UseSpellChecking1 = false;
        public bool UseSpellChecking1
        {
            get { return _UseSpellChecking1; }
            set
            {
                if (Set(ref _UseSpellChecking1, value, KeyUseSpellChecking1))
                {
                    AutoSaveSettings();
                }
            }
        }

        bool _UseSpellCheckingOnNote = true;
        public bool UseSpellCheckingOnNote
        {
            get { return _UseSpellCheckingOnNote; }
            set
            {
                if (Set(ref _UseSpellCheckingOnNote, value, KeyUseSpellCheckingOnNote))
                {
                    AutoSaveSettings();
                }
            }
        }

        /// <summary>
        /// Raised after a real change of ShowSynonymButton, once AutoSaveSettings has been called.
        /// </summary>
        public event EventHandler OnShowSynonymButtonSettingChanged;

        bool _ShowSynonymButton = false;
        public bool ShowSynonymButton
        {
            get { return _ShowSynonymButton; }
            set
            {
                if (Set(ref _ShowSynonymButton, value, KeyShowSynonymButton))
                {
                    AutoSaveSettings();

                    // This also fires during ReadSettings when the stored value differs from the
                    // current one, because ReadSettings assigns through this setter.
                    OnShowSynonymButtonSettingChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        bool _ShowTips = true;
        public bool ShowTips
        {
            get { return _ShowTips; }
            set
            {
                if (Set(ref _ShowTips, value, KeyShowTips))
                {
                    AutoSaveSettings();
                }
            }
        }

        #region Language

        /// <summary>
        /// An empty string means automatic. The value stays null until ReadSettings runs, and it is
        /// set only inside this class.
        /// </summary>
        string _LanguageCultureCode;
        public string LanguageCultureCode
        {
            get
            {
                return _LanguageCultureCode;
            }
            private set
            {
                Set(ref _LanguageCultureCode, value);
            }         
        }
        
        /// <summary>
        /// An index into LanguageOptionsStrings: 0 is automatic and n &gt; 0 is LangagueSets[n-1].
        /// Changing it only triggers auto-save; the culture code and the active language follow
        /// when SaveSettings runs.
        /// </summary>
        int _LanguagePosition = 0;
        public int LanguagePosition
        {
            get
            {
                return _LanguagePosition;
            }

            set
            {
                if (Set(ref _LanguagePosition, value))
                {
                    AutoSaveSettings();
                }
            }
        }

        ObservableCollection<LanguageOption> _LanguageOptionsStrings = new ObservableCollection<LanguageOption>();
        public ObservableCollection<LanguageOption> LanguageOptionsStrings
        {
            get
            {
                // The list is filled lazily on first read, so a binding that asks for it before
                // StartUseLanguage has run still gets entries.
                if (_LanguageOptionsStrings.Count <= 0)
                {
                    UpdateLanguageOptionStrings();
                }

                return _LanguageOptionsStrings;
            }
            set
            {
                Set(ref _LanguageOptionsStrings, value);
            }
        }

        /// <summary>
        /// Grows the list to one entry per language set plus the automatic slot, then rewrites the
        /// labels in place instead of replacing items, so bound controls keep the same objects.
        /// With 3 sets the list has 4 entries: index 0 holds the automatic text, and 1 to 3 hold
        /// the languages of sets 0 to 2. The list never shrinks.
        /// </summary>
        private void UpdateLanguageOptionStrings()
        {
            while (_LanguageOptionsStrings.Count < Strings.LangagueSets.Length + 1)
            {
                _LanguageOptionsStrings.Add(new LanguageOption());
            }

            _LanguageOptionsStrings[0].Value = T.SettingsLanguageAuto;
            for (int i = 0; i < Strings.LangagueSets.Length; i++)
            {
                // Each label is the language name that LanguageCodeData finds for the set's
                // LanguageCode.
                LanguageCodeData data = LanguageCodeData.FindLanguageCodeData(Strings.LangagueSets[i].LanguageCode);
                _LanguageOptionsStrings[i + 1].Value = data.Language;
            }
        }

        /// <summary>
        /// An observable label, so its text can change in place. ToString returns Value, so a
        /// control that shows items as plain text displays the label.
        /// </summary>
        public class LanguageOption : BaseViewModel
        {
            string _Value;
            public string Value
            {
                get
                {
                    return _Value;
                }
                set
                {
                    Set(ref _Value, value);
                }
            }

            public override string ToString()
            {
                return Value;
            }
        }

        #endregion

        #region Recent clear

        RelayCommand _CommandClearRecentFiles;
        public RelayCommand CommandClearRecentFiles
        {
            get
            {
                return _CommandClearRecentFiles ?? (_CommandClearRecentFiles = new RelayCommand(ExecuteCommandClearRecentFiles, CanExecuteCommandClearRecentFiles));
            }
        }

        /// <summary>
        /// Enabled only while the recent-files list has at least one entry.
        /// </summary>
        private bool CanExecuteCommandClearRecentFiles()
        {
            return IoC.Resolve<ISettingsTypeResolver>().RecentFiles.GetMostRecentFiles().Length > 0;
        }

        /// <summary>
        /// Asks for confirmation before clearing. Windows Phone and Universal Windows Phone get a
        /// two-button Yes/No dialog; other platforms get Yes/No/Cancel. The list is cleared only on
        /// Yes; No and Cancel both leave it unchanged.
        /// </summary>
        private async void ExecuteCommandClearRecentFiles()
        {
            if (Platform.IsWindowsPhone ||
                Platform.IsUniversalWindowsPhone)
            {
                DialogManagerButton button = 
                    await IoC.Resolve<IDialogManager>().OpenYesNoDialogAsync(
                    T.SettingsDialogClearRecentTitle, 
                    T.SettingsDialogClearRecentMessage,
                    T.GeneralButtonYes,
                    T.GeneralButtonNo, 
                    DialogManagerImage.Question, 
                    DialogManagerButton.No,
                    DialogManagerButton.No);

                if (button == DialogManagerButton.Yes)
                {
                    IoC.Resolve<ISettingsTypeResolver>().RecentFiles.ClearRecentFiles();
                }
            }
            else
            {
                DialogManagerButton button =
                    await IoC.Resolve<IDialogManager>().OpenYesNoCancelDialogAsync(
                    T.SettingsDialogClearRecentTitle, 
                    T.SettingsDialogClearRecentMessage,
                    T.GeneralButtonYes,
                    T.GeneralButtonNo,
                    T.GeneralButtonCancel,
                    DialogManagerImage.Question,
                    DialogManagerButton.No,
                    DialogManagerButton.Cancel);

                if (button == DialogManagerButton.Yes)
                {
                    IoC.Resolve<ISettingsTypeResolver>().RecentFiles.ClearRecentFiles();
                }
            }
        }

        #endregion

        #endregion
    }
}
