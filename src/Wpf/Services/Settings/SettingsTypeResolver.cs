/*
 * Builds the settings services from two locations. A single registry-backed SettingsManagerService
 * at regPath serves as both the roaming settings and the recent-files manager, so the two share
 * one registry key. Local settings go to a file-backed service at filePath. All three properties
 * stay null until Init runs.
 */
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Wpf.Services.Settings;

namespace com.minera.Mvvm.Wpf.Services.Settings
{
    public class SettingsTypeResolver : ISettingsTypeResolver
    {
        public SettingsTypeResolver()
        {
        }

        public void Init(string regPath, string filePath)
        {
            SettingsManagerService mgr = new SettingsManagerService(regPath);
            RoamingSettings = mgr;
            RecentFiles = mgr;

            LocalSettings = new FileSettingsManagerService(filePath);
        }

        public SettingsReadWriterAbstract LocalSettings
        {
            get;
            private set;
        }

        public SettingsReadWriterAbstract RoamingSettings
        {
            get;
            private set;
        }

        public SettingsReadWriterAbstract.IRecentFilesManager RecentFiles
        {
            get;
            private set;
        }
    }
}
