/*
 * Keeps the default language pair and author for new documents in the roaming settings store,
 * resolving the settings service from the IoC container on every get and set, so this class caches
 * nothing. In design mode each getter returns null without resolving anything; the setters have no
 * such check.
 */
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;
using GalaSoft.MvvmLight;


namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Settings
{
    public  class DefaultDocumentSettings
    {
        private const string Language0Setting = "language0";
        private const string Language1Setting = "language1";
        private const string AuthorSetting = "author";

        public static string Language0
        {
            get
            {
                if (ViewModelBase.IsInDesignModeStatic)
                {
                    return null;
                }

                // Null is the fallback, so a key that was never written reads back as null rather
                // than as an empty string.
                return IoC.Resolve<ISettingsTypeResolver>().RoamingSettings.ValueAsString(Language0Setting, null);
            }
            set
            {
                IoC.Resolve<ISettingsTypeResolver>().RoamingSettings[Language0Setting] = value;
            }
        }

        public static string Language1
        {
            get
            {
                if (ViewModelBase.IsInDesignModeStatic)
                {
                    return null;
                }

                return IoC.Resolve<ISettingsTypeResolver>().RoamingSettings.ValueAsString(Language1Setting, null);
            }
            set
            {
                IoC.Resolve<ISettingsTypeResolver>().RoamingSettings[Language1Setting] = value;
            }
        }

        public static string Author
        {
            get
            {
                if (ViewModelBase.IsInDesignModeStatic)
                {
                    return null;
                }

                return IoC.Resolve<ISettingsTypeResolver>().RoamingSettings.ValueAsString(AuthorSetting, null);
            }
            set
            {
                IoC.Resolve<ISettingsTypeResolver>().RoamingSettings[AuthorSetting] = value;
            }
        }
    }
}
