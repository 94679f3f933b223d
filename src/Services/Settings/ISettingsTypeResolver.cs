/*
 * Supplies local and roaming settings read-writers and a recent-files manager nested in that
 * abstract type.
 */
namespace com.minera.Mvvm.Services.Settings
{
    public interface ISettingsTypeResolver
    {
        SettingsReadWriterAbstract LocalSettings { get; }

        SettingsReadWriterAbstract RoamingSettings { get; }

        SettingsReadWriterAbstract.IRecentFilesManager RecentFiles { get; }
    }
}
