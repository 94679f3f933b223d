/*
 * Holds the answer-checking options for quizzes as observable properties, and each setter goes
 * through Set so bound views get change notices. ReadSettings loads every value from the roaming
 * settings store resolved through IoC. It passes the current value as the fallback, so the field
 * initializer defaults stay in effect for keys that have never been stored. SaveSettings writes
 * the same six values under the same key constants. Those constants are the only link between the
 * two methods, so renaming one makes a previously saved value unreadable.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using GalaSoft.MvvmLight;

namespace com.minera.Mvvm.Vokabel.Library.Models.Settings
{
    /// <summary>
    /// This contains setting on how a checking of words should be done.
    /// </summary>
    public class CorrectionSettings : BaseViewModel
    {
        public enum SeveralAnswersSetting
        {
            OneAnswerEnough,
            OneAnswerEnoughButShowAllAnswers,
            AllAnswersRequired
        }

        public const int MinQuizCount = 1;

        public const int MaxQuizCount = 10;

        public const int MinQuestionCount = 3;

        public const int MaxQuestionCount = 1000;

        public CharacterCheckingMode CharacterCheckingModeValue
        {
            get
            {
                return this._CharacterCheckingModeValue;
            }

            set
            {
                this.Set(ref this._CharacterCheckingModeValue, value);
            }
        }

        /// <summary>
        /// This initial value is what ReadSettings keeps when the store has no entry for
        /// KeyCorrectionCharacterCheckingMode.
        /// </summary>
        private CharacterCheckingMode _CharacterCheckingModeValue = CharacterCheckingMode.LetterAndSpaces;

        public SeveralAnswersSetting SeveralAnswersSettingMode
        {
            get
            {
                return this._SeveralAnswersSettingMode;
            }

            set
            {
                this.Set(ref this._SeveralAnswersSettingMode, value);
            }
        }

        /// <summary>
        /// This default sits between the other two modes: one correct synonym counts as right, but
        /// all of them are shown.
        /// </summary>
        private SeveralAnswersSetting _SeveralAnswersSettingMode = SeveralAnswersSetting.OneAnswerEnoughButShowAllAnswers;

        public bool CheckCase
        {
            get
            {
                return this._CheckCase;
            }

            set
            {
                this.Set(ref this._CheckCase, value);
            }
        }

        /// <summary>
        /// By default answers are compared without regard to case, so "schön" would match "Schön".
        /// </summary>
        private bool _CheckCase = false;

        public bool ShowAnswerIfWrong
        {
            get
            {
                return this._ShowAnswerIfWrong;
            }

            set
            {
                this.Set(ref this._ShowAnswerIfWrong, value);
            }
        }

        private bool _ShowAnswerIfWrong = true;

        public bool SoundIfRight
        {
            get
            {
                return this._SoundIfRight;
            }

            set
            {
                this.Set(ref this._SoundIfRight, value);
            }
        }

        private bool _SoundIfRight = true;

        public bool SoundIfWrong
        {
            get
            {
                return this._SoundIfWrong;
            }

            set
            {
                this.Set(ref this._SoundIfWrong, value);
            }
        }

        private bool _SoundIfWrong = true;

        private const string KeyCorrectionSettingsCheckCase = "CorrectionSettingsCheckCase";

        private const string KeyCorrectionSettingsShowAnswerIfWrong = "CorrectionSettingsShowAnswerIfWrong";

        private const string KeyCorrectionSettingsSoundIfRight = "CorrectionSettingsSoundIfRight";

        private const string KeyCorrectionSettingsSoundIfWrong = "CorrectionSettingsSoundIfWrong";

        private const string KeyCorrectionCharacterCheckingMode = "CorrectionCharacterCheckingMode";

        private const string KeyCorrectionSeveralAnswers = "CorrectionSeveralAnswers";

        public void ReadSettings()
        {
            // In design mode nothing is read and the initializer defaults remain, so the designer
            // never touches the settings store.
            if (!ViewModelBase.IsInDesignModeStatic)
            {
                // The store is resolved on each call rather than cached, so it picks up whatever
                // ISettingsTypeResolver is registered at that moment.
                SettingsReadWriterAbstract roaming = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;
                // Each read uses the property's present value as the default, so calling
                // ReadSettings twice with an empty store leaves every property unchanged.
                this.CheckCase = roaming.ValueAsBool(KeyCorrectionSettingsCheckCase, this.CheckCase);
                this.ShowAnswerIfWrong = roaming.ValueAsBool(KeyCorrectionSettingsShowAnswerIfWrong, this.ShowAnswerIfWrong);
                this.SoundIfRight = roaming.ValueAsBool(KeyCorrectionSettingsSoundIfRight, this.SoundIfRight);
                this.SoundIfWrong = roaming.ValueAsBool(KeyCorrectionSettingsSoundIfWrong, this.SoundIfWrong);
                // ValueAsEnum is given the enum type to parse with and returns an object, which is
                // cast back; the current mode is the fallback.
                this.CharacterCheckingModeValue = (CharacterCheckingMode)roaming.ValueAsEnum(KeyCorrectionCharacterCheckingMode, this.CharacterCheckingModeValue, typeof(CharacterCheckingMode));
                this.SeveralAnswersSettingMode = (SeveralAnswersSetting)roaming.ValueAsEnum(KeyCorrectionSeveralAnswers, this.SeveralAnswersSettingMode, typeof(SeveralAnswersSetting));
            }
        }

        public void SaveSettings()
        {
            SettingsReadWriterAbstract roaming = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;
            roaming[KeyCorrectionSettingsCheckCase] = this.CheckCase;
            roaming[KeyCorrectionSettingsShowAnswerIfWrong] = this.ShowAnswerIfWrong;
            roaming[KeyCorrectionSettingsSoundIfRight] = this.SoundIfRight;
            roaming[KeyCorrectionSettingsSoundIfWrong] = this.SoundIfWrong;
            // Enum values are stored as enum objects, and ReadSettings parses them back with
            // ValueAsEnum using the same type.
            roaming[KeyCorrectionCharacterCheckingMode] = CharacterCheckingModeValue;
            roaming[KeyCorrectionSeveralAnswers] = SeveralAnswersSettingMode;
        }
    }
}
