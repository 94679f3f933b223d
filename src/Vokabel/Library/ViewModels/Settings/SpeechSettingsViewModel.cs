/*
 * Backs a screen for choosing the speech voice, speed and volume for one language and for trying
 * them on a sample text. The constructor fills fixed speed steps and a voice list headed by a
 * no-voice placeholder, then restores this language's stored choice from the shared
 * SpeechSettings. Each change to voice, speed or volume stops any speech in progress and, when
 * auto-save is allowed, stores the choice again through SpeechSettings.Add, which puts this
 * language at the head of the saved list. Volume is shown from 0 to 100 but stored as a fraction
 * from 0 to 1.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Process;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Services.Speech;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using System;
using System.Collections.ObjectModel;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Settings
{
    public class SpeechSettingsViewModel : SettingsBaseViewModel
    {
        /// <summary>
        /// Pairs a shown speed name with its speech rate; ToString returns the name, so a plain
        /// list shows text.
        /// </summary>
        public class SpeechSettingsViewModelSpeedItem
        {
            readonly string _Description;
            readonly double _Value;

            public SpeechSettingsViewModelSpeedItem(string description, double value)
            {
                this._Description = description;
                this._Value = value;
            }

            public string Description
            {
                get
                {
                    return _Description;
                }
            }

            public double Value
            {
                get
                {
                    return _Value;
                }
            }

            public override string ToString()
            {
                return Description;
            }
        }

        /// <summary>
        /// This range matches the slowest and fastest speed steps the constructor adds.
        /// </summary>
        public const double MinRate = 0.32;
        public const double MaxRate = 3.0;

        /// <summary>
        /// Volume on screen runs over this range, and saving divides by MaxVolume, so 100 is stored
        /// as 1.0.
        /// </summary>
        public const double MinVolume = 0.0;
        public const double MaxVolume = 100.0;

        private string _Language;

        private ObservableCollection<SpeechData> _Voices;

        private SpeechData _SelectedVoice;

        private ObservableCollection<SpeechSettingsViewModelSpeedItem> _SpeedItems = new ObservableCollection<SpeechSettingsViewModelSpeedItem>();

        private double _Volume;

        private SpeechSettingsViewModelSpeedItem _SelectedRateItem;

        private string _SampleText;

        public SpeechSettingsViewModel() : this("TestLanguage")
        {
        }

        public SpeechSettingsViewModel(string language, string sampleText = null)
        {
            _Language = language;

            _SampleText = sampleText ?? T.SpeechSettings_DefaultSampleText;

            _Voices = new ObservableCollection<SpeechData>();
            // The placeholder at index 0 has an empty id; VoiceIsSelected and the test command
            // rely on it to tell whether a real voice is chosen.
            _Voices.Add(new SpeechData("", Strings.Instance.SpeechSettings_NoVoice, false, "", ""));
            _SelectedVoice = _Voices[0];

            _SpeedItems.Add(new SpeechSettingsViewModelSpeedItem(T.SpeechSettings_Speed_ExstremeSlow, 0.32));
            _SpeedItems.Add(new SpeechSettingsViewModelSpeedItem(T.SpeechSettings_Speed_VerySlow, 0.6));
            _SpeedItems.Add(new SpeechSettingsViewModelSpeedItem(T.SpeechSettings_Speed_Slow, 0.8));
            _SpeedItems.Add(new SpeechSettingsViewModelSpeedItem(T.SpeechSettings_Speed_Normal, 1.0));
            _SpeedItems.Add(new SpeechSettingsViewModelSpeedItem(T.SpeechSettings_Speed_Fast, 1.5));
            _SpeedItems.Add(new SpeechSettingsViewModelSpeedItem(T.SpeechSettings_Speed_VeryFast, 2.0));
            _SpeedItems.Add(new SpeechSettingsViewModelSpeedItem(T.SpeechSettings_Speed_ExstremelyFast, 3.0));

            // Index 3 is the 1.0 Normal step, which stays selected when nothing is stored or the
            // stored rate matches no step.
            _SelectedRateItem = _SpeedItems[3];
            _Volume = MaxVolume;

            if (!this.IsInDesignMode)
            {
                // With the default save argument, a stored item found at index 2 or later is also
                // moved to the head of the list, and the list is saved.
                SpeechSettings.SpeechSettingItem speechSetting = IoC.Resolve<SpeechSettings>().FindSpeechSetting(language);

                foreach (SpeechData voice in IoC.Resolve<ISpeechService>().GetInstalledVoices())
                {
                    _Voices.Add(voice);

                    // The stored voice is chosen only if it is still among the installed voices;
                    // otherwise the placeholder stays selected.
                    if (speechSetting != null && speechSetting.ID.Equals(voice.Id))
                    {
                        _SelectedVoice = voice;
                    }
                }

                if (speechSetting != null)
                {
                    foreach (var item in _SpeedItems)
                    {
                        // Rates are matched exactly, so only a value equal to one of the seven
                        // steps restores a step.
                        if (speechSetting.Rate == item.Value)
                        {
                            _SelectedRateItem = item;
                            break;
                        }
                    }

                    // A stored fraction of 0.5 gives 50; a result outside 0 to 100 is ignored, and
                    // the default of 100 stays.
                    double life_volume = speechSetting.Volume * MaxVolume;

                    if (life_volume >= MinVolume && life_volume <= MaxVolume)
                    {
                        _Volume = life_volume;
                    }
                }
            }
            else
            {
                // Design mode reads no stored settings; it shows fixed sample voices with English
                // selected.
                _Voices.Add(new SpeechData("g", "German", true, "ggg", "de"));
                _Voices.Add(new SpeechData("e", "English", true, "eee", "en"));
                _Voices.Add(new SpeechData("se", "Swedish", true, "sv", "se"));
                _SelectedVoice = _Voices[1];
            }
        }

        public Strings T { get { return Strings.Instance; } }

        public ObservableCollection<SpeechSettingsViewModelSpeedItem> SpeedItems
        {
            get
            {
                return _SpeedItems;
            }

            private set
            {
                Set(() => SpeedItems, ref _SpeedItems, value);
            }
        }

        public string Language
        {
            get
            {
                return _Language;
            }
        }

        public ObservableCollection<SpeechData> Voices
        {
            get
            {
                return _Voices;
            }
        }

        public Boolean VoiceIsSelected
        {
            get
            {
                // Compares by reference with the placeholder, so any other entry counts as
                // selected.
                return _SelectedVoice != _Voices[0];
            }
        }

        public SpeechData SelectedVoice
        {
            get
            {
                return _SelectedVoice;
            }

            set
            {
                // The follow-up steps run only when Set reports a real change.
                if (Set(() => SelectedVoice, ref _SelectedVoice, value))
                {
                    RaisePropertyChanged(() => VoiceIsSelected);
                    CommandTestSpeech.RaiseCanExecuteChanged();
                    AutoSaveSettings();
                    StopSpeak();
                }
            }
        }

        public double Volume
        {
            get
            {
                return _Volume;
            }

            set
            {
                if (Set(() => Volume, ref _Volume, value))
                {
                    AutoSaveSettings();
                }

                // Speech stops on every set, even one that leaves the volume unchanged, while
                // saving needs a change.
                StopSpeak();
            }
        }

        /// <summary>
        /// The currently selected item.
        /// </summary>
        public SpeechSettingsViewModelSpeedItem SelectedRateItem
        {
            get
            {
                return _SelectedRateItem;
            }

            set
            {
                if (Set(() => SelectedRateItem, ref _SelectedRateItem, value))
                {
                    AutoSaveSettings();
                }

                StopSpeak();
            }
        }

        public String SampleText
        {
            get
            {
                return _SampleText;
            }

            set
            {
                Set(() => SampleText, ref _SampleText, value);
                // The test command also depends on the sample text, so its state is refreshed on
                // every set.
                CommandTestSpeech.RaiseCanExecuteChanged();
            }
        }

        RelayCommand _CommandTestSpeech;
        public RelayCommand CommandTestSpeech
        {
            get
            {
                return _CommandTestSpeech ?? (_CommandTestSpeech = new RelayCommand(ExecuteCommandTestSpeech, CanExecuteCommandTestSpeech));
            }
        }

        /// <summary>
        /// Disabled while the placeholder or any voice with a blank id is selected, and while the
        /// sample text is null or empty.
        /// </summary>
        private Boolean CanExecuteCommandTestSpeech()
        {
            if (String.IsNullOrWhiteSpace(SelectedVoice.Id))
            {
                return false;
            }

            return !String.IsNullOrEmpty(_SampleText);
        }

        private void ExecuteCommandTestSpeech()
        {
            // Speaks with the chosen voice and rate and the volume scaled to 0..1, so 75 on screen
            // is passed as 0.75.
            SpeechHelper.Speech(SampleText, SelectedVoice.Id, true, SelectedRateItem.Value, _Volume / MaxVolume);
        }

        public override void SaveSettings()
        {
            // The base method does nothing. SpeechSettings.Add then replaces any stored item for
            // this language, puts the new one at the head, saves the list and raises
            // OnSpeechSettingChanged.
            base.SaveSettings();

            SpeechSettings speechSettings = IoC.Resolve<SpeechSettings>();
            speechSettings.Add(new SpeechSettings.SpeechSettingItem(SelectedVoice.Id, Language, SelectedRateItem.Value, _Volume / MaxVolume));
        }

        private void StopSpeak()
        {
            IoC.Resolve<ISpeechService>().Stop();
        }

        RelayCommand _CommandLaunchInstallVoicesInfo;
        public RelayCommand CommandLaunchInstallVoicesInfo
        {
            get
            {
                return _CommandLaunchInstallVoicesInfo ?? (_CommandLaunchInstallVoicesInfo = new RelayCommand(ExecuteCommandLaunchInstallVoicesInfo));
            }
        }

        private void ExecuteCommandLaunchInstallVoicesInfo()
        {
            // Opens the link held in the localized string Support_InstallLanguagePackLink through
            // the resolved URI launcher.
            IUriLauncherService uriLauncher = IoC.Resolve<IUriLauncherService>();
            uriLauncher.LaunchUri(T.Support_InstallLanguagePackLink);
        }
    }
}
