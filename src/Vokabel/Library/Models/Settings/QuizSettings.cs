/*
 * Quiz options are kept as bindable properties and stored in the roaming settings from the IoC
 * container. ReadSettings loads every value into the backing fields and then raises one change
 * notification for all properties. SaveSettings writes all seven values at once. When
 * AutoSaveSettings is set, most setters call SaveSettings after a real change.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.Settings
{
    using Mvvm.Services.Settings;
    using Mvvm.Utilities;
    using Mvvm.Vokabel.Library.Models.VokabelCore;
    using GalaSoft.MvvmLight;
    using Mvvm.Common;
    using static com.minera.Mvvm.Vokabel.Library.Models.VokabelCore.MultipleQuestionShowOrder;

    public class QuizSettings : BaseViewModel
    {
        /// <summary>
        /// These bounds are enforced in the count setters and are also passed to ValueAsInt32 when
        /// reading.
        /// </summary>
        public const int MinQuizCount = 1;
        public const int MaxQuizCount = 10;

        public const int MinQuestionCount = 3;
        public const int MaxQuestionCount = 1000;

        private int _QuizCount = 3;
        private int _QuestionCount = 50;

        /// <summary>
        /// These strings are the stored keys. Changing one means values saved earlier are no longer
        /// found under the new key.
        /// </summary>
        private const string KeyQuizSettingsQuizCount = "QuizSettingsQuizCount";
        private const string KeyQuizSettingsQuestionCount = "QuizSettingsQuestionCount";
        private const string KeyQuizSettingsIncudeFlagMode = "KeyQuizSettingsIncudeFlagMode";
        private const string KeyQuizSettingsOrder = "QuizSettingsOrder";
        private const string KeyQuizSettingsRequizMode = "QuizSettingsRequizMode";
        private const string KeyQuizSettingsLanguage1To0 = "QuizSettingsLanguage1To0";
        private const string KeyQuizSettingsMultipleQuestionsShowOrderMode = "QuizSettingsMultipleQuestionsShowOrderMode";

        /// <summary>
        /// This is off by default, so changes stay in memory until SaveSettings is called
        /// explicitly.
        /// </summary>
        public bool AutoSaveSettings = false;

        private Models.VokabelCore.QuizOrder _Order;
        private RequizSetting _Requiz;
        private MultipleQuestionShowOrder _MultipleQuestionShowOrderMode = Shuffled;
        private IncludeFlags _IncludeFlagMode = IncludeFlags.Percent30;

        public enum RequizSetting
        {
            AskImmediately = -2,
            AfterEachQuiz = -1,
            Never = 0,
            AfterEachQuizMax1 = 1,
            AfterEachQuizMax2 = 2,
            AfterEachQuizMax3 = 3
        }

        /// <summary>
        /// Values are written to the backing fields rather than through the setters. This skips the
        /// range checks in the setters and any auto-save while loading.
        /// </summary>
        public void ReadSettings()
        {
            if (ViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

            // The current field value is the fallback, so a missing key keeps the defaults of 3
            // quizzes and 50 questions.
            this._QuizCount = roamingSettings.ValueAsInt32(KeyQuizSettingsQuizCount, this.QuizCount, MinQuizCount, MaxQuizCount);
            this._QuestionCount = roamingSettings.ValueAsInt32(KeyQuizSettingsQuestionCount, this.QuestionCount, MinQuestionCount, MaxQuestionCount);
            // ValueAsEnum returns an object, so each result is cast back to its enum type.
            this._Order = (QuizOrder)roamingSettings.ValueAsEnum(KeyQuizSettingsOrder, this.Order, typeof(QuizOrder));
            this._Requiz = (RequizSetting)roamingSettings.ValueAsEnum(KeyQuizSettingsRequizMode, this.Requiz, typeof(RequizSetting));
            this._MultipleQuestionShowOrderMode = (MultipleQuestionShowOrder)roamingSettings.ValueAsEnum(KeyQuizSettingsMultipleQuestionsShowOrderMode, this.MultipleQuestionShowOrderMode, typeof(MultipleQuestionShowOrder));
            this._IncludeFlagMode = (IncludeFlags)roamingSettings.ValueAsEnum(KeyQuizSettingsIncudeFlagMode, this.IncludeFlagMode, typeof(IncludeFlags));
            // Unlike the other reads, the fallback here is a literal false, not the current value.
            this._Language1To0 = roamingSettings.ValueAsBool(KeyQuizSettingsLanguage1To0, false);

            // One notification for all properties refreshes every binding after the silent field
            // writes.
            this.NotifyAllPropertiesChanged();
        }

        /// <summary>
        /// Every value is written, whether or not it changed.
        /// </summary>
        public void SaveSettings()
        {
            SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

            roamingSettings[KeyQuizSettingsQuestionCount] = this.QuestionCount;
            roamingSettings[KeyQuizSettingsQuizCount] = this.QuizCount;
            roamingSettings[KeyQuizSettingsIncudeFlagMode] = this.IncludeFlagMode;
            roamingSettings[KeyQuizSettingsMultipleQuestionsShowOrderMode] = this.MultipleQuestionShowOrderMode;
            roamingSettings[KeyQuizSettingsOrder] = this.Order;
            roamingSettings[KeyQuizSettingsRequizMode] = this.Requiz;
            roamingSettings[KeyQuizSettingsLanguage1To0] = this.Language1To0;
        }

        public int QuizCount
        {
            get { return _QuizCount; }
            set
            {
                // Out-of-range values are dropped without notice. For example, QuizCount = 11
                // keeps the old value, and Set is never reached. AutoSave only runs when Set
                // reports a real change.
                if (value >= MinQuizCount && value <= MaxQuizCount && Set(ref _QuizCount, value))
                {
                    AutoSave();
                }
            }
        }

        public int QuestionCount
        {
            get { return _QuestionCount; }
            set
            {
                // For example, a value of 2 is below MinQuestionCount, so it is ignored and
                // nothing is saved.
                if (value >= MinQuestionCount && value <= MaxQuestionCount && Set(ref _QuestionCount, value))
                {
                    AutoSave();
                }
            }
        }

        public VokabelCore.QuizOrder Order
        {
            get { return _Order; }
            set
            {
                if (Set(ref _Order, value))
                {
                    AutoSave();
                }
            }
        }

        public RequizSetting Requiz
        {
            get { return _Requiz; }
            set
            {
                if (Set(ref _Requiz, value))
                {
                    AutoSave();
                }
            }
        }

        public Models.VokabelCore.MultipleQuestionShowOrder MultipleQuestionShowOrderMode
        {
            get { return _MultipleQuestionShowOrderMode; }
            set
            {
                // This setter has no AutoSave call. A change is only persisted by SaveSettings, or
                // when another property's auto-save writes all the values.
                Set(ref _MultipleQuestionShowOrderMode, value);
            }
        }

        public IncludeFlags IncludeFlagMode
        {
            get { return _IncludeFlagMode; }
            set
            {
                if (Set(ref _IncludeFlagMode, value))
                {
                    AutoSave();
                }
            }
        }

        /// <summary>
        /// Each member's value equals the percentage in its name, running from 0 to 100 in steps of
        /// 10.
        /// </summary>
        public enum IncludeFlags
        {
            Never = 0,
            Percent10 = 10,
            Percent20 = 20,
            Percent30 = 30,
            Percent40 = 40,
            Percent50 = 50,
            Percent60 = 60,
            Percent70 = 70,
            Percent80 = 80,
            Percent90 = 90,
            Always = 100
        }

        /// <summary>
        /// This property has no field of its own. It is the inverse of Language1To0, and setting it
        /// goes through that setter so that notification and auto-save happen there.
        /// </summary>
        public bool Language0To1
        {
            get { return !this._Language1To0; }
            set { this.Language1To0 = !value; }
        }

        public bool Language1To0
        {
            get { return _Language1To0; }
            set
            {
                if (Set(ref _Language1To0, value))
                {
                    // Language0To1 is derived, so it must be announced whenever Language1To0
                    // changes.
                    RaisePropertyChanged(() => Language0To1);

                    AutoSave();
                }
            }
        }

        private bool _Language1To0;


        private void AutoSave()
        {
            if (AutoSaveSettings)
            {
                this.SaveSettings();
            }
        }
    }
}
