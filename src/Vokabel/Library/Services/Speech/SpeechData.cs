/*
 * Describes one speech voice and builds the label shown for it. The constructor stores the voice's
 * fixed values. Language and DisplayText are each worked out on first read and then cached.
 * CompareTo and ToString both use DisplayText, so a list of these objects sorts by the same text
 * it shows.
 */
using com.minera.Mvvm.Vokabel.Library.Models.Speech;
using com.minera.Mvvm.Vokabel.Library.Resources;
using System;

namespace com.minera.Mvvm.Vokabel.Library.Services.Speech
{
    public class SpeechData : IComparable<SpeechData>
    {
        string _Language;

        string _DisplayText;

        public SpeechData(string id, string displayName, bool isMale, string description, string language)
        {
            Id = id;
            VoiceName = displayName;
            Male = isMale;
            Description = description;
            LanguageCode = language;
        }


        public string Description { get; private set; }

        public string VoiceName { get; private set; }

        public bool Male { get; private set; }

        public string LanguageCode { get; private set; }

        public string Id { get; private set; }

        public string Language
        {
            get
            {
                // The language name is looked up from LanguageCode on the first read only and kept
                // for the life of the object.
                if (_Language == null)
                {
                    LanguageCodeData lData = LanguageCodeData.FindLanguageCodeData(LanguageCode);

                    _Language = lData.Language;
                }

                return _Language;
            }
        }

        public string DisplayText
        {
            get
            {
                if (_DisplayText == null)
                {
                    // If there is no language code, the label is just the voice name. Otherwise
                    // the language name is added through a format string.
                    if (string.IsNullOrEmpty(LanguageCode))
                    {
                        _DisplayText = VoiceName;
                    }
                    else
                    {
                        // The localized format gets Language and VoiceName as its two arguments.
                        // The result is cached, so a later change of UI language does not change
                        // it.
                        _DisplayText = String.Format(Strings.Instance.SpeechSetting_VoiceFormat, Language, VoiceName);
                    }
                }

                return _DisplayText;
            }
        }

        /// <summary>
        /// This compare works based on the DisplayText.
        /// </summary>
        public int CompareTo(SpeechData other)
        {
            // Uses the default culture-aware string comparison of the two cached display texts.
            return DisplayText.CompareTo(other.DisplayText);
        }

        /// <summary>
        /// For debugging.
        /// </summary>
        public override string ToString()
        {
            return DisplayText;
        }
    }
}
