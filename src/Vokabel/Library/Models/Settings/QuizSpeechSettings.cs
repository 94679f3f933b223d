/*
 * Speech options for the quiz, a mode and a bracket flag, are kept as bindable properties and
 * stored in the roaming settings from the IoC container. ReadSettings assigns through the setters,
 * so each changed value raises its own notification. Nothing is saved automatically: SaveSettings
 * must be called to persist.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.Settings
{
    using com.minera.Mvvm.Common;
    using com.minera.Mvvm.Services.Settings;
    using com.minera.Mvvm.Utilities;
    using GalaSoft.MvvmLight;
    using static com.minera.Mvvm.Vokabel.Library.Models.Settings.QuizSpeechSettings;

    public class QuizSpeechSettings : BaseViewModel
    {
        private const string KeyQuizSettingsSpeechIncludeBrackets = "QuizSettingsSpeechIncludeBrackets";
        private const string KeyQuizSettingsSpeechMode = "QuizSettingsSpeechMode";
        private bool _SpeechBrackets;
        private SpeechMode _SpeechMode = SpeechMode.SpeechQuestion;
        public enum SpeechMode
        {
            Off = 0,
            SpeechQuestion = 1,
            SpeechAnswer = 2
        }

        /// <summary>
        /// In design mode the method returns before the IoC container is touched, leaving the
        /// default values.
        /// </summary>
        public void ReadSettings()
        {
            if (ViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

            // The current value is the fallback, so a missing key keeps SpeechQuestion and false.
            this.SpeechModeValue = (SpeechMode)roamingSettings.ValueAsEnum(KeyQuizSettingsSpeechMode, this.SpeechModeValue, typeof(SpeechMode));
            this.SpeechBrackets = roamingSettings.ValueAsBool(KeyQuizSettingsSpeechIncludeBrackets, this.SpeechBrackets);
        }

        /// <summary>
        /// Both values are written on every call.
        /// </summary>
        public void SaveSettings()
        {
            SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

            roamingSettings[KeyQuizSettingsSpeechIncludeBrackets] = SpeechBrackets;
            roamingSettings[KeyQuizSettingsSpeechMode] = SpeechModeValue;
        }

        public SpeechMode SpeechModeValue
        {
            get { return _SpeechMode; }
            set
            {
                Set(ref _SpeechMode, value);
            }
        }

        public bool SpeechBrackets
        {
            get { return _SpeechBrackets; }
            set
            {
                Set(ref _SpeechBrackets, value);
            }
        }
    }
}
