using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using com.minera.Mvvm.Vokabel.Library.Resources;

namespace com.minera.Mvvm.Vokabel.Library.Models.Speech
{
    /// <summary>
    /// This is used when downloading a voice data file. It contains the language code, like "en" or en-US"
    /// and the language, like "English", or "English (United States)". This should be localised before it is shown, though.
    /// </summary>
    public class LanguageCodeData
    {
        public LanguageCodeData(string code, string language)
        {
            this.LanguageCode = code;
            this.Language = language;
        }

        /// <summary>
        /// The language code, like "en" or en-US"
        /// </summary>
        public string LanguageCode { get; set; }

        /// <summary>
        /// The language, like "English", or "English (United States)" in English. This should be localised before it is shown, though.
        /// </summary>
        public string Language { get; set; }

        public override string ToString()
        {
            return LanguageCode + "," + this.Language;
        }

        public static List<LanguageCodeData> GetLanguageCodeData()
        {
            List<LanguageCodeData> returnValue = new List<LanguageCodeData>();
            try
            {
                // Example for languageCodes = "en,English;en-GB,English (United Kingdom);en-US,English (United States)"
                string languageCodes = Strings.Instance.LanguageCodes;
                // Entries are separated by ';' and code from name by the first ',', so names may
                // contain commas; entries with no comma are skipped.
                foreach (string s in languageCodes.Split(";".ToArray()))
                {
                    string[] codes = s.Split(",".ToArray(), 2);
                    if (codes.Length == 2)
                    {
                        returnValue.Add(new LanguageCodeData(codes[0], codes[1]));
                    }
                }
            }
            catch (Exception)
            {
                // Breaks into an attached debugger; without one the exception is swallowed and the
                // entries parsed so far are returned.
                Debugger.Break();
            }

            return returnValue;
        }

        public static LanguageCodeData FindLanguageCodeData(string languageCode)
        {
            // The resource string is parsed again on every lookup.
            List<LanguageCodeData> allCodes = LanguageCodeData.GetLanguageCodeData();

            // Check if there is a language code defined for the complete language code.
            foreach (LanguageCodeData lcd in allCodes)
            {
                // A full-code match such as "en-US" wins over the bare language "en".
                if (string.Equals(lcd.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase))
                {
                    return lcd;
                }
            }

            // If not, check for a language only.
            string[] languageCodeOnly =languageCode.Split("_-".ToArray(), 2);
            if (languageCodeOnly.Length > 1)
            {
                foreach (LanguageCodeData lcd in allCodes)
                {
                    if (string.Equals(lcd.LanguageCode, languageCodeOnly[0], StringComparison.CurrentCultureIgnoreCase))
                    {
                        return lcd;
                    }
                }
            }

            // Just return an "array" with only the language and no country.
            return new LanguageCodeData(languageCodeOnly[0], languageCodeOnly[0]);
        }
    }
}
