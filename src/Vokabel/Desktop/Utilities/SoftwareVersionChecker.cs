/*
 * Decides from the configured interval and the stored date of the last check whether to ask the
 * version service for a newer release, and presents the outcome as a view model. Init and the
 * check command both run RunSoftwareUpdateCheck, which downloads a CheckVersionResult, stores
 * today's date and moves CurrentCheckStatus and CurrentUpdateStatus. Those two properties drive
 * ButtonText, IsBusy, NotificationIsVisible and the commands' CanExecute. A
 * CancellationTokenSource kept in a field lets the cancel command stop a running request. The last
 * result is kept so the product page can be opened later.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Dispatcher;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Utilities.Json;
using com.minera.Mvvm.Utilities.Uri;
using com.minera.Mvvm.Vokabel.Library.Utilities.Http;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using com.minera.Mvvm.Vokabel.Library.Resources;

namespace com.minera.Mvvm.Vokabel.Desktop.Utilities
{
    class SoftwareVersionChecker : BaseViewModel
    {
        public SoftwareVersionChecker()
        {
        }

        /// <summary>
        /// Fire-and-forget start-up check that returns early for Never and for OncePerDay when
        /// today was already checked. Weekly and monthly intervals wait until 7 or 30 days have
        /// passed. Example: last check 3 days ago with OncePerWeek gives |3| &lt; 7, so no request
        /// is made. Because LatestUpdateCheck stores today on its first empty read, a fresh
        /// settings store waits a full interval before its first automatic check.
        /// </summary>
        public async void Init()
        {
            MainSettings Settings = IoC.Resolve<MainSettings>();

            if (Settings.SoftwareUpdateCheckIntervall == MainSettings.SoftwareUpdateCheckIntervallEnum.Never)
            {
                return;
            }

            DateTime latestCheck = LatestUpdateCheck;

            if (Settings.SoftwareUpdateCheckIntervall == MainSettings.SoftwareUpdateCheckIntervallEnum.OncePerDay &&
                latestCheck == DateTime.Today)
            {
                return;
            }

            if (Settings.SoftwareUpdateCheckIntervall == MainSettings.SoftwareUpdateCheckIntervallEnum.OncePerWeek)
            {
                if (Math.Abs((DateTime.Today - latestCheck).TotalDays) < 7)
                {
                    return;
                }
            }

            if (Settings.SoftwareUpdateCheckIntervall == MainSettings.SoftwareUpdateCheckIntervallEnum.OncePerMonth)
            {
                if (Math.Abs((DateTime.Today - latestCheck).TotalDays) < 30)
                {
                    return;
                }
            }

            await RunSoftwareUpdateCheck();
        }

        /// <summary>
        /// Localized texts used by ButtonText.
        /// </summary>
        public Strings T { get { return Strings.Instance; } }

        // Cached value
        string KeyLatestSoftwareVersionCheck = "LatestSoftwareVersionCheck";
        /// <summary>
        /// Makes the stored date load from local settings once per instance; later reads use the
        /// cached field.
        /// </summary>
        bool HasReadLatestUpdateCheck = false;
        private DateTime _LatestUpdateCheck;
        public DateTime LatestUpdateCheck
        {
            get
            {
                if (!HasReadLatestUpdateCheck)
                {
                    HasReadLatestUpdateCheck = true;

                    _LatestUpdateCheck = IoC.Resolve<ISettingsTypeResolver>().LocalSettings.ValueAsDateTime(KeyLatestSoftwareVersionCheck, DateTime.MinValue);

                    if (_LatestUpdateCheck == DateTime.MinValue)
                    {
                        // When nothing was stored yet (MinValue), today is written through the
                        // setter, so it is persisted and counts as the latest check.
                        LatestUpdateCheck = DateTime.Today;
                    }
                }

                return _LatestUpdateCheck;
            }

            set
            {
                // Writes to local settings only when Set reports a changed value.
                if (Set(ref _LatestUpdateCheck, value))
                {
                    IoC.Resolve<ISettingsTypeResolver>().LocalSettings[KeyLatestSoftwareVersionCheck] = _LatestUpdateCheck;
                }
            }
        }

        public bool IsBusy
        {
            get
            {
                return CurrentCheckStatus == CheckStatus.Checking;
            }
        }

        public string ButtonText
        {
            get
            {
                // The busy text wins over any stored result; with no result (Off) the button
                // offers to start a check.
                if (IsBusy)
                {
                    return T.SoftwareUpdateCheck_Status_Checking;
                }
                else if (CurrentUpdateStatus == UpdateStatus.UpdateAvailible)
                {
                    return T.SoftwareUpdateCheck_Status_UpdateFound;
                }
                else if (CurrentUpdateStatus == UpdateStatus.UpToDate)
                {
                    return T.SoftwareUpdateCheck_Status_UpToDate;
                }
                else if (CurrentUpdateStatus == UpdateStatus.CheckFailed)
                {
                    return T.SoftwareUpdateCheck_Status_CheckFailed;
                }
                else
                {
                    return T.SoftwareUpdateCheck_Command_Check;
                }
            }
        }

        private UpdateStatus _CurrentUpdateStatus;
        public UpdateStatus CurrentUpdateStatus
        {
            get
            {
                return _CurrentUpdateStatus;
            }
            private set
            {
                // ButtonText and NotificationIsVisible both derive from this status, so both are
                // announced. The setter is private, so only the check and cancel paths change it.
                if (Set(ref _CurrentUpdateStatus, value))
                {
                    RaisePropertyChanged(() => ButtonText);
                    RaisePropertyChanged(() => NotificationIsVisible);
                }
            }
        }

        private CheckStatus _CheckStatus;
        public CheckStatus CurrentCheckStatus
        {
            get
            {
                return _CheckStatus;
            }
            set
            {
                // Besides the derived properties, both commands re-query CanExecute, which enables
                // Cancel only while checking.
                if (Set(ref _CheckStatus, value))
                {
                    RaisePropertyChanged(() => IsBusy);
                    RaisePropertyChanged(() => ButtonText);

                    CommandCancelCheck.RaiseCanExecuteChanged();
                    CommandCheckForUpdate.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Source for the request in flight; the cancel command cancels whatever is stored here.
        /// </summary>
        private CancellationTokenSource _CancellationHandler;

        /// <summary>
        /// Last downloaded result, which the link commands read for ProductUrl; null until a
        /// download returns.
        /// </summary>
        private CheckVersionResult _LatestUpdateData;

        private RelayCommand _CommandCheckForUpdate;
        public RelayCommand CommandCheckForUpdate
        {
            get
            {
                return _CommandCheckForUpdate ?? (_CommandCheckForUpdate = new RelayCommand(ExecuteCommandCheckForUpdate, CanExecuteCommandCheckForUpdate));
            }
        }

        private bool CanExecuteCommandCheckForUpdate()
        {
            // Always enabled, because the same command also opens the link or cancels, depending
            // on state.
            return true;
        }

        /// <summary>
        /// One button, three actions: with an update available it opens the product page, while
        /// checking it cancels, and otherwise it starts a new check.
        /// </summary>
        private async void ExecuteCommandCheckForUpdate()
        {
            if (CurrentUpdateStatus == UpdateStatus.UpdateAvailible &&
                _LatestUpdateData != null)
            {
                OpenDownloadLink();

                return;
            }

            if (IsBusy)
            {
                ExecuteCommandCancelCheck();

                return;
            }

            await this.RunSoftwareUpdateCheck();
        }

        private void OpenDownloadLink()
        {
            System.Uri productUri;

            // Only an absolute http or https ProductUrl is opened; null, relative or other-scheme
            // text is ignored silently.
            if (!System.Uri.TryCreate(_LatestUpdateData.ProductUrl, UriKind.Absolute, out productUri) ||
                (productUri.Scheme != System.Uri.UriSchemeHttp && productUri.Scheme != System.Uri.UriSchemeHttps))
            {
                return;
            }

            // UseShellExecute hands the URL to the operating system, which opens it with its
            // default handler.
            var startInfo = new ProcessStartInfo
            {
                UseShellExecute = true,
                FileName = productUri.AbsoluteUri
            };

            System.Diagnostics.Process.Start(startInfo);
        }

        private async Task RunSoftwareUpdateCheck()
        {
            // A fresh source per run, published in the field so ExecuteCommandCancelCheck can
            // reach this request.
            CancellationTokenSource cancelHandler = new CancellationTokenSource();
            _CancellationHandler = cancelHandler;

            try
            {
                CurrentCheckStatus = CheckStatus.Checking;

                string webUrl = await HttpServiceLocator.GetCheckVersionUriAsync();

                // Send a request for softwaredata, starting with softwarename.
                UriQueryBuilder uriQueryBuilder = new UriQueryBuilder(webUrl, HttpServiceLocator.CheckVersionAction);

                uriQueryBuilder.AddSoftwareParameters();

                CheckVersionResult data = await HttpHelper.DownloadJsonObjectAsync<CheckVersionResult>(uriQueryBuilder, cancelHandler);

                // A cancel during the download returns here and leaves the statuses as the cancel
                // command set them.
                if (cancelHandler.IsCancellationRequested)
                {
                    return;
                }

                // Nothing after this point uses a token. With the new source, a cancel from here
                // on cannot interrupt the run; it only stops a later exception from setting
                // CheckFailed.
                cancelHandler = new CancellationTokenSource();
                _CancellationHandler = cancelHandler;

                _LatestUpdateData = data;
                // The date is stored before the result is examined, so even an UnknownApplication
                // reply counts as a check for the interval logic.
                LatestUpdateCheck = DateTime.Today;

                if (data.Result == CheckResult.UnknownApplication)
                {
                    // Lands in the catch below, which reports CheckFailed.
                    throw new Exception("This software is not supported by the service.");
                }

                // Success statuses go through the dispatcher service. A result of NoUpdateFound,
                // or any value other than UpdateFound, becomes UpToDate.
                IoC.Resolve<IDispatcherService>().CheckBeginInvokeOnUI(() =>
                {
                    if (data.Result == CheckResult.UpdateFound)
                    {
                        CurrentUpdateStatus = UpdateStatus.UpdateAvailible;
                    }
                    else
                    {
                        CurrentUpdateStatus = UpdateStatus.UpToDate;
                    }

                    CurrentCheckStatus = CheckStatus.Off;
                });

            }
            catch (Exception)
            {
                // Exceptions from a cancelled request are ignored, since cancelling already reset
                // the statuses; any other failure ends as CheckFailed.
                if (!cancelHandler.IsCancellationRequested)
                {
                    CurrentCheckStatus = CheckStatus.Off;
                    CurrentUpdateStatus = UpdateStatus.CheckFailed;
                }
            }
        }

        private RelayCommand _CommandCancelCheck;
        public RelayCommand CommandCancelCheck
        {
            get
            {
                return _CommandCancelCheck ?? (_CommandCancelCheck = new RelayCommand(ExecuteCommandCancelCheck, CanExecuteCommandCancelCheck));
            }
        }

        private bool CanExecuteCommandCancelCheck()
        {
            // Cancel is available only while a check runs.
            return IsBusy;
        }

        /// <summary>
        /// Cancels the stored source and returns to idle. A previous CheckFailed is cleared to Off
        /// so the button offers a fresh check, while UpToDate or UpdateAvailible is kept.
        /// Exceptions here are swallowed.
        /// </summary>
        private void ExecuteCommandCancelCheck()
        {
            try
            {
                if (_CancellationHandler != null)
                {
                    _CancellationHandler.Cancel();

                    CurrentCheckStatus = CheckStatus.Off;

                    if (CurrentUpdateStatus == UpdateStatus.CheckFailed)
                    {
                        CurrentUpdateStatus = UpdateStatus.Off;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Once closed, the notification stays hidden for the life of this instance, even if a
        /// later check finds an update.
        /// </summary>
        bool _NotificationIsClosed;

        private RelayCommand _CommandCloseNotification;
        public RelayCommand CommandCloseNotification
        {
            get
            {
                return _CommandCloseNotification ?? (_CommandCloseNotification = new RelayCommand(ExecuteCommandCloseNotification));
            }
        }

        private void ExecuteCommandCloseNotification()
        {
            _NotificationIsClosed = true;
            RaisePropertyChanged(() => NotificationIsVisible);
        }

        private RelayCommand _CommandOpenDownloadLink;
        public RelayCommand CommandOpenDownloadLink
        {
            get
            {
                return _CommandOpenDownloadLink ?? (_CommandOpenDownloadLink = new RelayCommand(ExecuteCommandOpenDownloadLink));
            }
        }

        private void ExecuteCommandOpenDownloadLink()
        {
            // Does nothing unless an update was found and its data is present.
            if (CurrentUpdateStatus == UpdateStatus.UpdateAvailible &&
                _LatestUpdateData != null)
            {
                OpenDownloadLink();

                return;
            }
        }

        public bool NotificationIsVisible
        {
            get
            {
                // Example: UpdateAvailible with the notification not closed gives true; closing
                // it, or any other status, gives false.
                return !_NotificationIsClosed && CurrentUpdateStatus == UpdateStatus.UpdateAvailible;
            }
        }

        /// <summary>
        /// Shape of the version service's reply; the checker itself reads only Result and
        /// ProductUrl.
        /// </summary>
        [DataContract]
        public class CheckVersionResult
        {
            [DataMember]
            public CheckResult Result { get; set; }

            /// <summary>
            /// Name of software.
            /// </summary>
            [DataMember]
            public string ProductName { get; set; }

            /// <summary>
            /// Name of OS.
            /// </summary>
            [DataMember]
            public string Platform { get; set; }

            /// <summary>
            /// Current version of this software.
            /// </summary>
            [DataMember]
            public string CurrentVersion { get; set; }

            /// <summary>
            /// Url of this product.
            /// </summary>
            [DataMember]
            public string ProductUrl { get; set; }

            /// <summary>
            /// Url for downloading software.
            /// </summary>
            [DataMember]
            public string DownloadUrl { get; set; }

            /// <summary>
            /// Release date of this software.
            /// </summary>
            [DataMember]
            public string ReleaseDate { get; set; }

            /// <summary>
            /// Parses ReleaseDate with the current culture; a null or unparsable value yields 1
            /// January 2000 instead of an exception.
            /// </summary>
            public DateTime ReleaseDateParsed
            {
                get
                {
                    try
                    {
                        return DateTime.Parse(ReleaseDate);
                    }
                    catch (Exception)
                    {
                        return new DateTime(2000, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// A Result of 0 (UnknownApplication) makes RunSoftwareUpdateCheck throw and report
        /// CheckFailed.
        /// </summary>
        public enum CheckResult
        {
            UnknownApplication = 0,
            NoUpdateFound = 1,
            UpdateFound = 2
        }

        /// <summary>
        /// Checking while a request runs, Off otherwise; IsBusy and Cancel's CanExecute follow it.
        /// </summary>
        public enum CheckStatus
        {
            Off,
            Checking
        }

        public enum UpdateStatus
        {
            /// <summary>
            /// Off means no result yet, or a failed check cleared by cancelling.
            /// </summary>
            Off,
            UpToDate,
            UpdateAvailible,
            CheckFailed
        }
    }
}
