/*
 * Shows one rotating tip at a time and remembers across sessions which tip was shown last. The
 * constructor builds the list of tip text ids, with the second entry chosen by platform. It then
 * calls NextTip, which advances the stored position and points TextLink at the new id, so each new
 * instance shows the tip after the previous one. The panel starts hidden when the ShowTips
 * preference is off, and the close command hides it only for this instance.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.TipsManager
{
    public class TipsManager : BaseViewModel
    {
        public Strings T
        {
            get
            {
                return Strings.Instance;
            }
        }

        /// <summary>
        /// This must be filled before NextTip or TextLink is used, because both index into it.
        /// </summary>
        int[] TipIdList;

        const string KeyLatestUsedTipId = "LatestUsedTipId";

        public TipsManager()
        {
            TipIdList = new int[]
            {
                235,
                Platform.IsUniversalWindows ? 236 :
                    Platform.IsWindowsDesktop ? 299 :
                    Platform.IsWindowsStore ? 236 :
                    314,
                237,
                238,
                365,
                239
            };

            NextTip();

            if (!IsInDesignMode)
            {
                if (!IoC.Resolve<MainSettings>().ShowTips)
                {
                    IsVisible = false;
                }
            }
        }

        protected void NextTip()
        {
            if (IsInDesignMode)
            {
                return;
            }

            SettingsReadWriterAbstract roamingSettings = IoC.Resolve<ISettingsTypeResolver>().RoamingSettings;

            // The stored position is read clamped to 0..Length-1, then increased by one modulo the
            // length. With 6 entries, a stored 5 wraps to 0.
            _TipIdPos = roamingSettings.ValueAsInt32(KeyLatestUsedTipId, _TipIdPos, 0, TipIdList.Length - 1);

            _TipIdPos = (_TipIdPos + 1) % TipIdList.Length;

            roamingSettings[KeyLatestUsedTipId] = _TipIdPos;

            // TextLink is created on first access with the first id and immediately retargeted
            // here. In design mode NextTip returns early, so TextLink keeps the first id.
            TextLink.TextId = TipIdList[_TipIdPos];
        }

        int _TipIdPos = -1;

        TextLinkManager _TextLink;
        public TextLinkManager TextLink
        {
            get
            {
                return _TextLink ?? (_TextLink = new TextLinkManager(TipIdList[0]));
            }
        }

        bool _IsVisible = true;
        public bool IsVisible
        {
            get { return _IsVisible; }
            set { Set(ref _IsVisible, value); }
        }

        RelayCommand _CommandCloseTips;
        public RelayCommand CommandCloseTips
        {
            get
            {
                return _CommandCloseTips ?? (_CommandCloseTips = new RelayCommand(ExecuteCommandCloseTips));
            }
        }

        /// <summary>
        /// Only hides the panel; it does not change the ShowTips preference.
        /// </summary>
        private void ExecuteCommandCloseTips()
        {
            IsVisible = false;
        }

        RelayCommand _CommandNextTip;
        public RelayCommand CommandNextTip
        {
            get
            {
                return _CommandNextTip ?? (_CommandNextTip = new RelayCommand(ExecuteCommandNextTip));
            }
        }

        private void ExecuteCommandNextTip()
        {
            NextTip();
        }
    }
}
