/*
 * Keeps one process-wide platform value in a static property and answers yes-or-no questions about
 * it. Each Is property compares that value with a single enum member, so at most one of them is
 * true at a time.
 */
namespace com.minera.Mvvm.Common
{
    /// <summary>
    /// The platform the program runs on. The program sets CurrentPlatformType at start.
    /// </summary>
    public static class Platform
    {
        public enum PlatformType
        {
            /// <summary>
            /// This is the first member, so it is the enum's default value 0. Until
            /// CurrentPlatformType is set it reads Unknown, and every Is property returns false.
            /// </summary>
            Unknown,
            WindowsDesktop,
            WindowsStore,
            UniversalWindows,
            WindowsPhone,
            UniversalWindowsPhone
        }

        public static PlatformType CurrentPlatformType { get; set; }

        public static bool IsWindowsDesktop
        {
            get { return CurrentPlatformType == PlatformType.WindowsDesktop; }
        }

        public static bool IsWindowsStore
        {
            get { return CurrentPlatformType == PlatformType.WindowsStore; }
        }

        public static bool IsUniversalWindows
        {
            get { return CurrentPlatformType == PlatformType.UniversalWindows; }
        }

        public static bool IsWindowsPhone
        {
            get { return CurrentPlatformType == PlatformType.WindowsPhone; }
        }

        public static bool IsUniversalWindowsPhone
        {
            get { return CurrentPlatformType == PlatformType.UniversalWindowsPhone; }
        }
    }
}
