/*
 * Sets a per-platform default for saving automatically on close. The static constructor checks the
 * platform flags and sets AutoSaveOnClose, which is true for store, universal and phone, and false
 * only in the desktop fallback.
 */
using com.minera.Mvvm.Common;
using System.Windows;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public static class BehaviourSettings
    {
        static BehaviourSettings()
        {
            // The checks run in this order, so if several flags were true, store wins over
            // universal and universal wins over phone.
            if (Platform.IsWindowsStore)
            {
                InitWindowsStoreMode();
            }
            else if (Platform.IsUniversalWindows)
            {
                InitUniversalWindowsMode();
            }
            else if (Platform.IsWindowsPhone)
            {
                InitWindowsPhoneMode();
            }
            else
            {
                InitWindowsDesktopMode();
            }

        }

        private static void InitWindowsDesktopMode()
        {
            AutoSaveOnClose = false;
        }

        private static void InitUniversalWindowsMode()
        {
            AutoSaveOnClose = true;
        }

        private static void InitWindowsStoreMode()
        {
            AutoSaveOnClose = true;
        }

        private static void InitWindowsPhoneMode()
        {
            AutoSaveOnClose = true;
        }

        /// <summary>
        /// This is a public mutable field, so any code may overwrite the platform default after the
        /// static constructor has run.
        /// </summary>
        public static bool AutoSaveOnClose;
    }
}
