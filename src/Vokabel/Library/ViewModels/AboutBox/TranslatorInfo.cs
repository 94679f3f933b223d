/*
 * Holds a language code paired with the translator credited for it, as a mutable pair with no
 * change notification.
 */
namespace com.minera.Mvvm.Vokabel.Library.ViewModels.AboutBox
{
    public class TranslatorInfo
    {
        private string _LanguageCode;

        public string LanguageCode
        {
            get => _LanguageCode;
            set { _LanguageCode = value; }
        }

        private string _Translator;

        public string Translator
        {
            get => _Translator;
            set { _Translator = value; }
        }

        /// <summary>
        /// Both values are stored exactly as given, with no checks, so null is kept as null.
        /// </summary>
        public TranslatorInfo(string languageCode, string translator)
        {
            LanguageCode = languageCode;
            Translator = translator;
        }
    }
}
