using com.minera.Mvvm.Common;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using System;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Settings
{
    public class QuizSettingsViewModel : SettingsBaseViewModel
    {
        public Strings T { get { return Strings.Instance; } }

        private delegate void SettingsSavedEventHandler(object sender, EventArgs e);

        private enum TextSize
        {
            Small,
            Medium,
            Large
        }

        private int[] _QuizCountOptions;

        private int[] _QuestionCountOptions;

        QuizSettings _QuizSettings = new QuizSettings();
        CorrectionSettings _CorrectionSettings = new CorrectionSettings();
        private QuizSpeechSettings _QuizSpeechSetting = new QuizSpeechSettings();
        private ResultSettings _ResultSettings = new ResultSettings();

        public QuizSettingsViewModel()
        {
        }

        public int[] QuizCountOptions
        {
            get
            {
                return _QuizCountOptions ?? (_QuizCountOptions = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
            }
        }

        public int[] QuestionCountOptions
        {
            get
            {
#if WINDOWS_PHONE
                return _QuestionCountOptions ?? (_QuestionCountOptions = new int[] { 3, 5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 80, 90, 100 });
#else
                return _QuestionCountOptions ?? (_QuestionCountOptions = new int[] { 3, 5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 80, 90, 100, 150, 200, 250, 500, 1000 });
#endif
            }
        }

        public string[] CharacterCheckingModeValues
        {
            get { return EnumTextHelper.GetStrings(EnumTextHelper.CharacterCheckingModeTexts); }
        }

        public string[] SpeechModeValues
        {
            get { return EnumTextHelper.GetStrings(EnumTextHelper.QuizSpeechModeTexts); }
        }

        public string[] QuizOrderTexts
        {
            get { return EnumTextHelper.GetStrings(EnumTextHelper.QuizOrderTexts); }
        }

        public string[] IncludeFlagTexts
        {
            get { return EnumTextHelper.GetStrings(EnumTextHelper.IncludeFlagTexts); }
        }

        public string[] RequizModeTexts
        {
            get { return EnumTextHelper.GetStrings(EnumTextHelper.RequizModeTexts); }
        }

        public string[] MultipleQuestionsShowOrderTexts
        {
            get { return EnumTextHelper.GetStrings(EnumTextHelper.MultipleQuestionsShowOrderTexts); }
        }

        public string[] SeveralAnswersTexts
        {
            get { return EnumTextHelper.GetStrings(EnumTextHelper.SeveralAnswersTexts); }
        }

        public QuizSettings QuizSettings
        {
            get { return _QuizSettings; }
        }

        public CorrectionSettings CorrectionSettings
        {
            get { return _CorrectionSettings; }
        }

        public QuizSpeechSettings QuizSpeechSetting
        {
            get { return _QuizSpeechSetting; }
        }

        public ResultSettings ResultSettings
        {
            get { return _ResultSettings; }
        }

        private string _Language0String;
        public string Language0String
        {
            get
            {
                return _Language0String;
            }
            set
            {
                if (Set(() => Language0String, ref _Language0String, value))
                {
                    RaisePropertyChanged(() => Language0To1String);
                    RaisePropertyChanged(() => Language1To0String);
                }
            }
        }

        private string _Language1String;
        public string Language1String
        {
            get
            {
                return _Language1String;
            }
            set
            {
                if (Set(() => Language1String, ref _Language1String, value))
                {
                    RaisePropertyChanged(() => Language0To1String);
                    RaisePropertyChanged(() => Language1To0String);
                }
            }
        }

        public string Language0To1String
        {
            get
            {
                return Language0String + " → " + Language1String;
            }

        }

        public string Language1To0String
        {
            get
            {
                return Language1String + " → " + Language0String;
            }

        }

        public void ReadSettingsAndInit()
        {
            ReadSettings();
            _QuizSettings.PropertyChanged += OnSettingChanged;
            _CorrectionSettings.PropertyChanged += OnSettingChanged;
            _ResultSettings.PropertyChanged += OnSettingChanged;
            _QuizSpeechSetting.PropertyChanged += OnSettingChanged;
        }

        private void OnSettingChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            AutoSaveSettings();
        }

        public override void ReadSettings()
        {
            if (!this.IsInDesignMode)
            {
                QuizSettings.ReadSettings();
                CorrectionSettings.ReadSettings();
                ResultSettings.ReadSettings();
                QuizSpeechSetting.ReadSettings();
            }
        }

        public override void SaveSettings()
        {
            QuizSettings.SaveSettings();
            CorrectionSettings.SaveSettings();
            ResultSettings.SaveSettings();
            QuizSpeechSetting.SaveSettings();

            // Make sure, that the values that might be used in the system is updated.
            QuizSettings globalSyncSettings = IoC.Resolve<QuizSettings>();
            if (this.QuizSettings != globalSyncSettings)
            {
                if (globalSyncSettings != null)
                {
                    globalSyncSettings.ReadSettings();
                }
            }
        }
    }
}
