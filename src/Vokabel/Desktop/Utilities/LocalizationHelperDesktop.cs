using com.minera.Mvvm.Vokabel.Library.Resources;
using System.Globalization;
using System.Threading;

namespace com.minera.Mvvm.Vokabel.Desktop.Utilities
{
    /// <summary>
    /// The desktop's language hook for Strings: the user's language is the Windows display
    /// language, and a chosen language becomes the UI culture of the UI thread.
    /// </summary>
    public class LocalizationHelperDesktop : LocalizationHelper.ILocalizationHelper
    {
        /// <summary>
        /// The UI culture at start, which an empty language code brings back.
        /// </summary>
        private readonly CultureInfo SystemCulture;

        /// <summary>
        /// Make it on the UI thread, before any language is set.
        /// </summary>
        public LocalizationHelperDesktop()
        {
            SystemCulture = CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Mnemonics stay in the texts unless a setting says otherwise.
        /// </summary>
        public bool ShouldAutoRemoveMnemocisByDefault()
        {
            return false;
        }

        /// <summary>
        /// The display language first, then its neutral language, for example "de-AT" and "de".
        /// </summary>
        public string[] GetUserPreferredLanguages()
        {
            if (SystemCulture.IsNeutralCulture || SystemCulture.Parent == CultureInfo.InvariantCulture)
            {
                return new string[] { SystemCulture.Name };
            }

            return new string[] { SystemCulture.Name, SystemCulture.Parent.Name };
        }

        /// <summary>
        /// An empty code goes back to the display language; a code .NET does not know changes
        /// nothing.
        /// </summary>
        public void SetLanguage(string language)
        {
            CultureInfo culture = SystemCulture;

            if (!string.IsNullOrEmpty(language))
            {
                try
                {
                    culture = new CultureInfo(language);
                }
                catch (CultureNotFoundException)
                {
                    return;
                }
            }

            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
