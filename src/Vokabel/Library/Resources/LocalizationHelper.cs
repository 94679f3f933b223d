/*
 * A single static, externally assigned ILocalizationHelper implementation serves localization
 * queries and language switching.
 */
namespace com.minera.Mvvm.Vokabel.Library.Resources
{
  public class LocalizationHelper
  {
    /// <summary>
    /// Null until outside code assigns it; every caller shares this one instance.
    /// </summary>
    public static LocalizationHelper.ILocalizationHelper Instance;

    internal static void EnsureHasInstance()
    {
      object obj = LocalizationHelper.Instance;
    }

    // Nested Types
    public interface ILocalizationHelper
    {
      bool ShouldAutoRemoveMnemocisByDefault();

      string[] GetUserPreferredLanguages();

      void SetLanguage(string language);
    }
  }
}
