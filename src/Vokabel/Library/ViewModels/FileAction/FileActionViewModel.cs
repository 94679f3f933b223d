/*
 * Drives the start screen, which lists fixed file actions (create, open, open example) and a group
 * of recently used files. On navigation in, it subscribes to recent-file and language changes,
 * starts an asynchronous fetch that fills the recent group, and may offer a store review.
 * Navigation out stops the fetch and removes those subscriptions, so the two calls must come in
 * pairs. Each activated item comes back through ActivateCommand, which creates the target view
 * model, registers it in SharedObjects and opens its view. The recent group sits in Groups only
 * while it holds at least one verified file.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Process;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.ViewModels.OpenExample;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Vokabel.Library.ViewModels.TipsManager;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using System;
using com.minera.Mvvm.Vokabel.Library.Resources;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using System.Diagnostics;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.FileAction
{
    using TipsManager = ViewModels.TipsManager.TipsManager;

    /// <summary>
    /// No member of this class carries DataMember, so the groups are rebuilt in OnDeserialized
    /// rather than restored.
    /// </summary>
    [DataContract]
    public class FileActionViewModel : SerializableBaseViewModel, IViewModelNavigatedTo, IViewModelNavigatedFrom
    {
        /// <summary>
        /// Exposes the shared string table so bindings and the dialog calls below can use its named
        /// texts.
        /// </summary>
        public Strings T
        {
            get
            {
                return Strings.Instance;
            }
        }

        /// <summary>
        /// The recent-files group, created once per construction or deserialization and refilled in
        /// place by StartFetchingData, which also removes it from and re-adds it to Groups.
        /// </summary>
        private FileActionGroup _FetchingDataGroup;

        public FileActionViewModel()
        {
            Groups = new ObservableCollection<FileActionGroup>();

            FileActionGroup group1 = new FileActionGroup(Strings._stringId_ActiveView_Menu);
            group1.Items.Add(new FileActionItem(this, FileActionItem.FileActionItemType.CreateFile, Strings._stringId_ActiveView_CreateMenu));
            group1.Items.Add(new FileActionItem(this, FileActionItem.FileActionItemType.OpenFile, Strings._stringId_ActiveView_OpenMenu));
            group1.Items.Add(new FileActionItem(this, FileActionItem.FileActionItemType.OpenExample, Strings._stringId_ActiveView_OpenExampleMenu));

            Groups.Add(group1);

            FileActionGroup group2 = new FileActionGroup(Strings._stringId_ActiveView_RecentFilesMenu);
            _FetchingDataGroup = group2;

            // In a designer no fetch runs, so five sample entries are built: even i (0, 2, 4)
            // become OpenRecent with headers, and odd i stay OpenRecentFetching placeholders.
            if (IsInDesignModeStatic)
            {
                for (int i = 0; i < 5; i++)
                {
                    FileActionItem fai = new FileActionItem(this, FileActionItem.FileActionItemType.OpenRecentFetching, 86);

                    if (i % 2 == 0)
                    {
                        fai.ItemType = FileActionItem.FileActionItemType.OpenRecent;
                        fai.Filename = "My file " + i;
                        // Offsets each sample by 89123 * i seconds; e.g. i = 2 lands 178246
                        // seconds (about two days) after now.
                        fai.LatestChanged = DateTime.Now.AddSeconds(89123 * i);
                        fai.Header = new BookHeader();
                        fai.Header.Creator = "Creator " + i;
                        fai.Header.Note = "Note " + i + ". Notes could be rather long cause there is no text size limit";
                        fai.Header.Language0 = "Swedish";
                        fai.Header.Language1 = "English";
                        fai.Header.NumberOfWords = 1234;
                        fai.Header.StarCount0 = 512;
                        fai.Header.StarCount1 = 789;

                        fai.Title = "Yada yada";
                    }

                    group2.Items.Add(fai);

                    RecentFileActionGroup = group2;
                }

                Groups.Add(group2);
            }
        }

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so the fixed menu group and
        /// an empty recent group are rebuilt here. The recent group joins Groups later, and only
        /// when StartFetchingData finds a valid file.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            Groups = new ObservableCollection<FileActionGroup>();
            FileActionGroup group1 = new FileActionGroup(Strings._stringId_ActiveView_Menu);
            group1.Items.Add(new FileActionItem(this, FileActionItem.FileActionItemType.CreateFile, Strings._stringId_ActiveView_CreateMenu));
            group1.Items.Add(new FileActionItem(this, FileActionItem.FileActionItemType.OpenFile, Strings._stringId_ActiveView_OpenMenu));
            group1.Items.Add(new FileActionItem(this, FileActionItem.FileActionItemType.OpenExample, Strings._stringId_ActiveView_OpenExampleMenu));

            Groups.Add(group1);

            FileActionGroup group2 = new FileActionGroup(Strings._stringId_ActiveView_RecentFilesMenu);
            _FetchingDataGroup = group2;
        }

        public ObservableCollection<FileActionGroup> Groups { get; set; }

        private FileActionGroup _RecentFileActionGroup;
        public FileActionGroup RecentFileActionGroup { get { return _RecentFileActionGroup; } set { Set(ref _RecentFileActionGroup, value); } }

        private TipsManager _TipsMan;
        public TipsManager TipsMan
        {
            get
            {
                // Created lazily; OnNavigatedFrom drops it, so the next read after returning makes
                // a new one.
                if (_TipsMan == null)
                {
                    _TipsMan = new TipsManager();
                }

                return _TipsMan;
            }
        }

        private RelayCommand _CommandLaunchEmail;
        public RelayCommand CommandLaunchEmail
        {
            get
            {
                return _CommandLaunchEmail ?? (_CommandLaunchEmail = new RelayCommand(ExecuteCommandLaunchEmail));
            }
        }

        private void ExecuteCommandLaunchEmail()
        {
            IUriLauncherService uriLauncherServie = IoC.Resolve<IUriLauncherService>();

            uriLauncherServie.LaunchEmail(T.About_Support_Email);
        }

        private RelayCommand _CommandNew;
        public RelayCommand CommandNew
        {
            get
            {
                return _CommandNew ?? (_CommandNew = new RelayCommand(ExecuteCommandNew));
            }
        }

        private void ExecuteCommandNew()
        {
            // A new document starts with a SaveFile job. It is registered in SharedObjects before
            // the editor opens, and the view is keyed by its ObjectId.
            VokabelDocumentViewModel vokabelDocumentVm = new VokabelDocumentViewModel();
            vokabelDocumentVm.SetStartupJob(new VokabelDocumentViewModel.StartUpJob(
                VokabelDocumentViewModel.StartUpJob.JobTypeEnum.SaveFile));
            IoC.Resolve<SharedObjects>().Add(vokabelDocumentVm);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.EditorView, vokabelDocumentVm, vokabelDocumentVm.ObjectId);
        }

        private RelayCommand _CommandOpen;
        public RelayCommand CommandOpen
        {
            get
            {
                return _CommandOpen ?? (_CommandOpen = new RelayCommand(ExecuteCommandOpen));
            }
        }

        private void ExecuteCommandOpen()
        {
            // Same sequence as ExecuteCommandNew, but the startup job is OpenFile.
            VokabelDocumentViewModel vokabelDocumentVm = new VokabelDocumentViewModel();
            vokabelDocumentVm.SetStartupJob(new VokabelDocumentViewModel.StartUpJob(
                VokabelDocumentViewModel.StartUpJob.JobTypeEnum.OpenFile));
            IoC.Resolve<SharedObjects>().Add(vokabelDocumentVm);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.EditorView, vokabelDocumentVm, vokabelDocumentVm.ObjectId);
        }

        private RelayCommand _CommandOpenExample;
        public RelayCommand CommandOpenExample
        {
            get
            {
                return _CommandOpenExample ?? (_CommandOpenExample = new RelayCommand(ExecuteCommandOpenExample));
            }
        }

        private void ExecuteCommandOpenExample()
        {
            OpenExampleViewModel oem = new OpenExampleViewModel();
            IoC.Resolve<SharedObjects>().Add(oem);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.OpenExampleView, oem, oem.ObjectId);
        }

        private RelayCommand _CommandOpenSettings;
        public RelayCommand CommandOpenSettings
        {
            get
            {
                return _CommandOpenSettings ?? (_CommandOpenSettings = new RelayCommand(ExecuteCommandOpenSettings));
            }
        }

        private void ExecuteCommandOpenSettings()
        {
            MainSettings mainSettings = IoC.Resolve<MainSettings>();
            IViewOpener viewOpener = IoC.Resolve<IViewOpener>();
            // The settings view gets the shared MainSettings instance and no object id, unlike the
            // document views.
            viewOpener.OpenView(ViewTypes.SettingsView, mainSettings, null);
        }

        /// <summary>
        /// Gets the ActivateCommand.
        /// </summary>
        private RelayCommand _ActivateCommand;
        public RelayCommand ActivateCommand
        {
            get
            {
                return _ActivateCommand
                    ?? (_ActivateCommand = new RelayCommand(
                        ExecuteActivateCommand));
            }
        }

        /// <summary>
        /// Items that are not FileActionItem, null parameters and OpenRecentFetching items fall
        /// through without action. The three fixed types reuse the direct command handlers.
        /// </summary>
        private void ExecuteActivateCommand(object obj)
        {
            FileActionItem fai = obj as FileActionItem;
            if (fai != null)
            {
                if (fai.ItemType == FileActionItem.FileActionItemType.CreateFile)
                {
                    ExecuteCommandNew();
                }
                else if (fai.ItemType == FileActionItem.FileActionItemType.OpenFile)
                {
                    ExecuteCommandOpen();
                }
                else if (fai.ItemType == FileActionItem.FileActionItemType.OpenExample)
                {
                    ExecuteCommandOpenExample();
                }
                else if (fai.ItemType == FileActionItem.FileActionItemType.OpenRecent)
                {
                    // A recent file opens with an OpenFileExplicit job carrying the item's stored
                    // file reference.
                    VokabelDocumentViewModel vokabelDocumentVm = new VokabelDocumentViewModel();
                    vokabelDocumentVm.SetStartupJob(new VokabelDocumentViewModel.StartUpJob(
                        VokabelDocumentViewModel.StartUpJob.JobTypeEnum.OpenFileExplicit, fai.FileRef));
                    IoC.Resolve<SharedObjects>().Add(vokabelDocumentVm);
                    IoC.Resolve<IViewOpener>().OpenView(ViewTypes.EditorView, vokabelDocumentVm, vokabelDocumentVm.ObjectId);
                }
            }
        }

        public void OnNavigatedFrom(NavigationFromReason navigationReason)
        {
            // Stopping the fetch first makes any pending StartFetchingData run exit at its next
            // token check instead of changing the groups after leaving.
            StopFetchingData();
            UnregisterListenOnRecentFileListChanges();

            _TipsMan = null;

            // Each subscription added in OnNavigatedTo is removed here. Without this, the instance
            // would keep receiving language and recent-file events, and repeated navigations would
            // stack the handlers.
            Strings.Instance.OnActiveLanguageChanged -= OnActiveLanguageChanged;
        }

        private void UnregisterListenOnRecentFileListChanges()
        {
            IoC.Resolve<ISettingsTypeResolver>().RecentFiles.OnRecentFilesChanged -= RecentFiles_OnRecentFilesChanged;
        }

        public async void OnNavigatedTo(NavigationToReason navigationReason)
        {
            // Under an attached debugger, pauses when SharedObjects still holds entries on arrival
            // at this screen.
            if (IoC.Resolve<SharedObjects>().Objects.Count > 0 && Debugger.IsAttached)
            {
                Debugger.Break();
            }

            StartFetchingData();
            RegisterListenOnRecentFileListChanges();

            Strings.Instance.OnActiveLanguageChanged += OnActiveLanguageChanged;
            
            // Refreshes titles and descriptions in case the language changed while this screen was
            // not subscribed.
            UpdateLanguageDependendStrings();

            // The answer is only acted on when the dialog has been shown, so MayWantToReview
            // stays until it is time to ask.
            DialogManagerButton result = DialogManagerButton.No;

            // The dialog appears only when the review flag is still set and ShouldSuggestReview
            // agrees.
            if (ReviewSettings.MayWantToReview)
            {
                if (ReviewSettings.ShouldSuggestReview())
                {
                    result = await IoC.Resolve<IDialogManager>().OpenYesNoDialogAsync(
                    T.Dialog_SuggestReviewHeading, T.Dialog_SuggestReviewBody,
                    T.Dialog_Button_Yes, T.Dialog_Button_NoThanks,
                    DialogManagerImage.None, DialogManagerButton.No, DialogManagerButton.No);

                    // Yes and No both clear the flag so the prompt is not offered again. Any other
                    // result keeps the flag and resets LaunchCount to 0.
                    if (result == DialogManagerButton.Yes)
                    {
                        Uri reviewLink;

                        reviewLink = new Uri("ms-windows-store://review/?ProductId=YOUR_PRODUCT_ID");

                        ReviewSettings.MayWantToReview = false;
                        IoC.Resolve<IUriLauncherService>().LaunchUri(reviewLink);
                    }
                    else if (result == DialogManagerButton.No)
                    {
                        ReviewSettings.MayWantToReview = false;
                    }
                    else
                    {
                        ReviewSettings.LaunchCount = 0;
                    }
                }
            }
        }

        private void OnActiveLanguageChanged(object sender ,EventArgs e)
        {
            UpdateLanguageDependendStrings();
        }

        private void RegisterListenOnRecentFileListChanges()
        {
            IoC.Resolve<ISettingsTypeResolver>().RecentFiles.OnRecentFilesChanged += RecentFiles_OnRecentFilesChanged;
        }

        /// <summary>
        /// A changed recent list restarts the fetch from scratch. The restart replaces the old
        /// run's token so that run stops at its next check, and the clear command re-queries its
        /// CanExecute.
        /// </summary>
        private void RecentFiles_OnRecentFilesChanged(object sender, EventArgs e)
        {
            StopFetchingData();
            StartFetchingData();
            CommandClearRecentFiles.RaiseCanExecuteChanged();
        }

        private void UpdateLanguageDependendStrings()
        {
            foreach (FileActionGroup group in Groups)
            {
                group.UpdateLanguageDependendStrings();
            }
        }

        /// <summary>
        /// Token identifying the current fetch run. Each StartFetchingData stores a fresh object
        /// and keeps a local copy, and after every await the two are compared; null means no run
        /// should continue.
        /// </summary>
        private object _FetchDataInstance;

        private void StopFetchingData()
        {
            _FetchDataInstance = null;
        }

        private async void StartFetchingData()
        {
            _FetchDataInstance = new object();
            object fetchDataInstance = _FetchDataInstance;
            // The group is emptied and pulled out of Groups before any await, so a screen with no
            // valid recent file shows no recent heading.
            _FetchingDataGroup.Items.Clear();

            IFileReference[] mrfs = IoC.Resolve<ISettingsTypeResolver>().RecentFiles.GetMostRecentFiles();

            Groups.Remove(_FetchingDataGroup);

            try
            {
                FileData fd;

                foreach (IFileReference fr in mrfs)
                {
                    // Each file is checked in turn; an exception for one file is caught by the
                    // inner catch, so later files are still tried.
                    try
                    {
                        fd = await GetFileDataAsync(fr);

                        // A newer run or a navigation away replaced the token while this await was
                        // pending (e.g. Stop then Start after a list change), so this run returns
                        // without adding anything.
                        if (fetchDataInstance != _FetchDataInstance)
                        {
                            return;
                        }

                        if (fd.IsValid)
                        {
                            // The friendly file name becomes the {0} argument of the item
                            // description.
                            FileActionItem fai = new FileActionItem(this, FileActionItem.FileActionItemType.OpenRecent, Strings._stringId_ActiveView_FileTypeOpenFile, fr.UserFriendlyFileName, fr);

                            fai.Filename = fd.Filename;
                            fai.LatestChanged = fd.LatestChanged;

                            _FetchingDataGroup.Items.Add(fai);

                            // The group is re-added on the first valid file only; later files just
                            // append to its Items.
                            if (!Groups.Contains(_FetchingDataGroup))
                            {
                                Groups.Add(_FetchingDataGroup);
                                RecentFileActionGroup = _FetchingDataGroup;
                                HasRecentFiles = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Headers are read in a second pass once every valid item is listed; a null header
                // leaves that item's Header unset.
                foreach (FileActionItem fai in _FetchingDataGroup.Items)
                {
                    BookHeader header = await Book.ReadHeaderAsync(fai.FileRef);
      
                    if (fetchDataInstance != _FetchDataInstance)
                    {
                        return;
                    }

                    if (header != null)
                    {
                        fai.Header = header;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached when the run was not superseded, including after an exception in the header
            // pass. E.g. three recent files of which none is valid give Count 0 and false.
            HasRecentFiles = _FetchingDataGroup.Items.Count > 0;
        }

        /// <summary>
        /// Result of checking one recent file: the parameterless constructor marks it invalid, and
        /// the other carries the name and change time.
        /// </summary>
        private class FileData
        {
            public string Filename = null;

            public DateTime? LatestChanged = null;

            public bool IsValid = false;

            public FileData()
            {
                IsValid = false;
            }

            public FileData(string filename, DateTime? latestChanged)
            {
                IsValid = true;
                Filename = filename;
                LatestChanged = latestChanged;
            }
        }

        /// <summary>
        /// Refreshes the reference's name, then its change time. If either refresh returns false,
        /// the result is an invalid FileData, which StartFetchingData skips.
        /// </summary>
        private async Task<FileData> GetFileDataAsync(IFileReference fileref)
        {
            if (!await fileref.UpdateFileNameAsync())
            {
                return new FileData();
            }

            if (!await fileref.UpdateLatestChangedTimeAsync())
            {
                return new FileData();
            }

            // A null LatestChangedTime makes .Value throw, and the caller's per-file catch absorbs
            // it.
            return new FileData(
                fileref.UserFriendlyFileName,
                fileref.LatestChangedTime.Value);
        }

        private RelayCommand _CommandClearRecentFiles;
        public RelayCommand CommandClearRecentFiles
        {
            get
            {
                return _CommandClearRecentFiles ?? (_CommandClearRecentFiles = new RelayCommand(
                    ExecuteCommandClearRecentFiles, CanExecuteCommandClearRecentFiles));
            }
        }

        /// <summary>
        /// Reads the stored list on every query, so bound controls only refresh through
        /// RaiseCanExecuteChanged from the recent-files event.
        /// </summary>
        private bool CanExecuteCommandClearRecentFiles()
        {
            return IoC.Resolve<ISettingsTypeResolver>().RecentFiles.GetMostRecentFiles().Length > 0;
        }

        private async void ExecuteCommandClearRecentFiles()
        {
            // Phone platforms get a two-button dialog and others a three-button one with Cancel;
            // on both, only Yes clears the list.
            if (Platform.IsWindowsPhone || Platform.IsUniversalWindowsPhone)
            {
                DialogManagerButton result = await IoC.Resolve<IDialogManager>().OpenYesNoDialogAsync(
                T.SettingsDialogClearRecentTitle, T.SettingsDialogClearRecentMessage,
                T.GeneralButtonYes, T.GeneralButtonNo,
                DialogManagerImage.Question, DialogManagerButton.No, DialogManagerButton.No);

                if (result == DialogManagerButton.Yes)
                {
                    IoC.Resolve<ISettingsTypeResolver>().RecentFiles.ClearRecentFiles();
                    // HasRecentFiles is cleared directly so the flag drops without waiting for a
                    // new fetch.
                    HasRecentFiles = false;
                }
            }
            else
            {
                DialogManagerButton result = await IoC.Resolve<IDialogManager>().OpenYesNoCancelDialogAsync(
                    T.SettingsDialogClearRecentTitle, T.SettingsDialogClearRecentMessage,
                    T.GeneralButtonYes, T.GeneralButtonNo, T.GeneralButtonCancel,
                    DialogManagerImage.Question, DialogManagerButton.No, DialogManagerButton.Cancel);

                if (result == DialogManagerButton.Yes)
                {
                    IoC.Resolve<ISettingsTypeResolver>().RecentFiles.ClearRecentFiles();
                    HasRecentFiles = false;
                }
            }
        }

        /// <summary>
        /// Starts true until a fetch sets it: true on its first valid file, then to whether Items
        /// is non-empty when the run completes.
        /// </summary>
        private bool _HasRecentFiles = true;
        public bool HasRecentFiles
        {
            get
            {
                return _HasRecentFiles;
            }

            set
            {
                Set(ref _HasRecentFiles, value);
            }
        }
    }
}
