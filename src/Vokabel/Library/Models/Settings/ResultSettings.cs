/*
 * Result-handling options, whether to flag right answers and unflag wrong ones, are kept as
 * bindable properties and stored in the roaming settings. ReadSettings loads through the setters,
 * raising notifications for any values that change. SaveSettings writes both values back and is
 * the only path that persists them.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.Settings
{
    using com.minera.Mvvm.Common;
    using com.minera.Mvvm.Services.Settings;
    using com.minera.Mvvm.Utilities;
    using GalaSoft.MvvmLight;

    public class ResultSettings : BaseViewModel
    {
        private const string KeyResultSettingsFlagRight = "ResultSettingsFlagRight";
        private const string KeyResultSettingsFlagWrong = "ResultSettingsFlagWrong";
        private bool _FlagIfRight = true;
        private bool _UnflagIfWrong = true;

        /// <summary>
        /// In design mode the method returns before the IoC container is touched, so both options
        /// stay true.
        /// </summary>
        public void ReadSettings()
        {
            if (ViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

            // Each current value serves as the fallback, so a missing key leaves the default of
            // true.
            this.FlagIfRight = roamingSettings.ValueAsBool(KeyResultSettingsFlagRight, FlagIfRight);
            this.UnflagIfWrong = roamingSettings.ValueAsBool(KeyResultSettingsFlagWrong, UnflagIfWrong);
        }

        public void SaveSettings()
        {
            SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

            roamingSettings[KeyResultSettingsFlagRight] = FlagIfRight;
            roamingSettings[KeyResultSettingsFlagWrong] = UnflagIfWrong;
        }

        public bool FlagIfRight
        {
            get { return _FlagIfRight; }
            set
            {
                Set(ref _FlagIfRight, value);
            }
        }

        public bool UnflagIfWrong
        {
            get { return _UnflagIfWrong; }
            set
            {
                Set(ref _UnflagIfWrong, value);
            }
        }
    }
}
