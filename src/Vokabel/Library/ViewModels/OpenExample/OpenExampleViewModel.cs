/*
 * Lets the user browse example vocabulary books offered by a web service, filter them, preview one
 * and open it in a document editor. When the view is shown with an empty list, FetchFileList
 * checks that the client protocol is accepted, downloads the list, builds language headers, sorts
 * the entries and publishes them. ApplyFileListFilter then copies the matching entries into
 * FilteredFiles, and it runs again 500 ms after SearchFilter stops changing. Setting SelectedFile
 * starts StartFetchFile, which shows a cached book or downloads and parses one into Words.
 * Requests share _CancelObject, so a newer selection or closing the view cancels the request in
 * flight, and CommandOpen passes the shown book to an existing or new editor document.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using System.Runtime.Serialization;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Models.Speech;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Utilities.Http;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;
using System.Threading;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Utilities.Json;
using com.minera.Mvvm.Utilities.Collection;
using com.minera.Mvvm.Services.Dispatcher;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities.Uri;
using com.minera.Mvvm.Vokabel.Library.Utilities.Localization;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.OpenExample
{
    /// <summary>
    /// Serialized with a data contract, so only members marked DataMember survive a save and
    /// restore; everything else is rebuilt by Init in OnDeserialized.
    /// </summary>
    [DataContract]
    public class OpenExampleViewModel : SerializableBaseViewModel, IViewModelNavigatedTo, IViewModelNavigatedFrom, IViewModelCloseEvent, IDisposable
    {
        #region Common 

        /// <summary>
        /// Invoked through ActionHelper by both the cancel and the open command, letting the
        /// hosting view close this one.
        /// </summary>
        public Action OnViewModelClose
        {
            get;
            set;
        }
        #endregion

        #region Construtor and serializing. 

        public OpenExampleViewModel()
        {
            Init();
        }

        public override ObjectSerializingType SerializingType
        {
            get
            {
                return ObjectSerializingType.Global;
            }
        }

        /// <summary>
        /// The only persisted state: the SharedObjects key of an existing document that should
        /// receive the chosen book. When it is null, opening creates a new editor instead.
        /// </summary>
        [DataMember]
        private string _TargetId = null;

        public string TargetId
        {
            get
            {
                return _TargetId;
            }
            set
            {
                Set(ref _TargetId, value, "TargetId");
            }
        }

        #endregion

        #region Dispose Functionality 

        /// <summary>
        /// The finalizer path passes false, so the search timer is left alone when collected
        /// without an explicit Dispose.
        /// </summary>
        ~OpenExampleViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// Component dispose.
        /// </summary>
        public void Dispose()
        {
            // Releases the timer and suppresses finalization, since Dispose(false) would do
            // nothing more.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Source for whichever request is currently in flight. It is cancelled by a new selection
        /// or by closing the view, and cleared when a request finishes.
        /// </summary>
        CancellationTokenSource _CancelObject = null;

        /// <summary>
        /// Normal disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the search timer is released here; the timer callback would otherwise keep
            // firing filter updates after the view closed.
            if (disposing)
            {
                if (SearchTimer != null)
                {
                    SearchTimer.Dispose();
                }
            }
        }
        #endregion

        #region Init

        /// <summary>
        /// Downloaded books keyed by VokabelBookID, so reselecting a book already seen shows it
        /// without another request. Only successful downloads are added.
        /// </summary>
        private Dictionary<Guid, Book> _CachedBookList = null;
        private FetchingListStateEnum _FetchingListState;
        private FetchingFileStateEnum _FetchingFileState;
        private ObservableCollection<ViewFileData> _Files;
        private ObservableCollection<ViewFileData> _FilteredFiles;
        private Book _DownloadedBook;
        private ViewFileData _SelectedFile;
        private PrestoObservableCollection<WordViewModel> _Words;
        private String _SearchFilter;

        /// <summary>
        /// Called from the constructor and again after deserialization, because data contract
        /// deserialization does not run constructors or field initializers. The empty collections
        /// it creates are what makes OnNavigatedTo fetch the list.
        /// </summary>
        private void Init()
        {
            _Files = new PrestoObservableCollection<ViewFileData>();
            _FilteredFiles = new PrestoObservableCollection<ViewFileData>();
            _CachedBookList = new Dictionary<Guid,Book>();
            _Words = new PrestoObservableCollection<WordViewModel>();
            _SearchFilter = "";

            // Starts in the fetching state so the view shows progress until FetchFileList reports
            // a result.
            FetchingListState = FetchingListStateEnum.FetchingFileList;

            #region If this is a design time, add some example files. 

            // In the designer, sample files and a 20-word book are filled in, so layouts with long
            // text can be previewed without any network access.
            if (IsInDesignModeStatic)
            {
                _Files.Add(new ViewFileData() { Author = "Kalle", Comment = "Hello world.", Header0 = "Svenska.  This is a very long line that never seems to end. I wonder how this will look in the GUI.", Header1 = "Engelska This is a very long line that never seems to end. I wonder how this will look in the GUI.", ItemCount = 7 });
                _Files.Add(new ViewFileData() { Author = "Nisse", Comment = "Hello universe. This is a very long line that never seems to end. I wonder how this will look in the GUI.", Header0 = "English", Header1 = "French", ItemCount = 77 });
                _Files.Add(new ViewFileData() { Author = "Rolf  This is a very long line that never seems to end. I wonder how this will look in the GUI.", Comment = "Hello me.", Header0 = "Chinese", Header1 = "Japanese", ItemCount = 7777 });
                _FilteredFiles.AddRange(_Files);

                for (int i = 0; i < _FilteredFiles.Count; i++)
                {
                    // ListIndex is each entry's position in the shown list: 0, 1 and 2 for the
                    // three samples.
                    _FilteredFiles[i].ListIndex = i;
                }

                FetchingListState = FetchingListStateEnum.FetchingFileListDone;

                DownloadedBook = new Book();
                DownloadedBook.Language0 = "Svenska";
                DownloadedBook.Language1 = "Engelska";
                DownloadedBook.Author = "Nisse";
                DownloadedBook.Comment = "Hello world";

                for (int i = 0; i < 20; i++)
                {
                    DownloadedBook.Words.Add(new Models.VokabelCore.Word("Hej - " + i, "Hello - " + i));
                }

                foreach (Word word in DownloadedBook.Words)
                {
                    WordViewModel wordViewModel = new WordViewModel(word);
                    wordViewModel.ListIndex = Words.Count;
                    Words.Add(wordViewModel);
                }
            }
            #endregion
        }

        public Strings T
        {
            get
            {
                // Exposes the shared localized strings so the view can bind to them through this
                // view model.
                return Strings.Instance;
            }
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            // Restores the collections and the fetch state, which were not serialized. Only
            // TargetId comes back from the stored data.
            Init();
        }

        #endregion

        /// <summary>
        /// Called when this view is navigated to.
        /// </summary>
        /// <param name="navigationReason">The reason for the navigation.</param>
        public void OnNavigatedTo(NavigationToReason navigationReason)
        {
            // Fetches only while the list is empty, so navigating back to a view that already
            // loaded its files does not download them again.
            if (_Files.Count <= 0)
            {
                FetchFileList();
            }
        }

        /// <summary>
        /// Called when this view is navigated from.
        /// </summary>
        /// <param name="navigationReason">The reason for the navigation.</param>
        public void OnNavigatedFrom(NavigationFromReason navigationReason)
        {
            // Only a real close tears down: the pending request is cancelled, this object leaves
            // SharedObjects and the timer is released. Other navigation away keeps all state.
            if (navigationReason == NavigationFromReason.CurrentViewClosed)
            {
                if (_CancelObject != null)
                {
                    _CancelObject.Cancel();
                }

                if (ObjectId != null)
                {
                    IoC.Resolve<SharedObjects>().Objects.Remove(ObjectId);
                }

                Dispose();
            }
        }

        /// <summary>
        /// Async void, so every exception must be caught here; the catch turns any failure,
        /// cancellation included, into FetchingFileListFailed, and finally clears the shared token
        /// source.
        /// </summary>
        private async void FetchFileList()
        {
            try
            {
                FetchingListState = FetchingListStateEnum.FetchingFileList;
                FetchingFileState = FetchingFileStateEnum.FetchingFileNoSelected;

                // A local copy of the source is kept because StartFetchFile may cancel and clear
                // _CancelObject while the request is awaited, and the checks after each await must
                // look at this request's own source.
                CancellationTokenSource cancelObject = new CancellationTokenSource();
                _CancelObject = cancelObject;


                UriQueryBuilder isVersionSupportedUri = new UriQueryBuilder(await HttpServiceLocator.GetExampleDownloadUriAsync(), HttpServiceLocator.IsVersionSupportedAction);
                UriQueryBuilderHelper.AddSoftwareParameters(isVersionSupportedUri);
                // The server is asked whether protocol version "1.0" is accepted before any book
                // data is requested.
                isVersionSupportedUri.Parameters.Add("protocolVersion", "1.0");

                bool isVersionOk = await HttpHelper.DownloadJsonObjectAsync<bool>(isVersionSupportedUri, cancelObject);
                if (!isVersionOk)
                {
                    // A false result caused by cancellation ends silently; otherwise the view is
                    // told that the client needs an update.
                    if (cancelObject.IsCancellationRequested)
                    {
                        return;
                    }

                    FetchingListState = FetchingListStateEnum.FetchingFileUpdateNeeded;

                    return;
                }

                // As you have come this far, the version meets the requirements of the server.

                cancelObject = new CancellationTokenSource();
                // The version check's source is replaced by a fresh one, so the list download can
                // be cancelled on its own.
                _CancelObject = cancelObject;

                UriQueryBuilder exampleBooksUri = new UriQueryBuilder(await HttpServiceLocator.GetExampleDownloadUriAsync(), HttpServiceLocator.GetExampleBooksAction);                
                UriQueryBuilderHelper.AddSoftwareParameters(exampleBooksUri);

                ViewFileData[] files = await HttpHelper.DownloadJsonObjectAsync<ViewFileData[]>(exampleBooksUri, cancelObject);
                // If the view was closed or a selection cancelled this request, the list is
                // dropped and no state is changed.
                if (cancelObject.IsCancellationRequested)
                {
                    return;
                }

                // Create a nice header 

                List<LanguageCodeData> languageData = LanguageCodeData.GetLanguageCodeData();

                foreach (ViewFileData file in files)
                {
                    // The filter calls IndexOf on Author, Comment, Header0 and Header1, which
                    // would throw on null, so the fields of each entry are prepared before headers
                    // are built.
                    file.EnsureNotNullProperties();

                    // The raw headers from the server are replaced by display text built from each
                    // side's language code, for example a localized language name with the
                    // original header in parentheses.
                    file.Header0 = CreateLanguageString(languageData, file.Header0, file.LanguageCode0, file.IsPureLanguage0);
                    file.Header1 = CreateLanguageString(languageData, file.Header1, file.LanguageCode1, file.IsPureLanguage1);
                }

                // Sort items in correct order.

                ViewFileData[] filesSorted = files.OrderBy(b => b.Header0).
                    ThenBy(b => b.Header1).ThenBy(b => b.Author).ThenBy(b => b.Comment).ToArray();

                // Numbers the sorted entries 0, 1, 2... in display order before they are
                // published.
                int i = 0;
                foreach (ViewFileData file in filesSorted)
                {
                    file.ListIndex = i;
                    i++;
                }

                // Update UI

                _Files.AddRange(filesSorted);
                // Publishes the list through the current filter, so text typed during the download
                // already applies.
                ApplyFileListFilter();

                FetchingListState = FetchingListStateEnum.FetchingFileListDone;
            }
            catch (Exception )
            {
                FetchingListState = FetchingListStateEnum.FetchingFileListFailed;
            }
            finally
            {
                // Runs on every exit path, success, update needed, cancellation or failure, so
                // StartFetchFile never cancels a finished list request.
                _CancelObject = null;
            }
        }

        /// <summary>
        /// Upper-cases both sides, so the codes "sv" and "SV" match. If the table entry for that
        /// code has Language "Swedish", a pure language gives "Swedish" and a header "Dialect"
        /// gives "Swedish (Dialect)".
        /// </summary>
        private string CreateLanguageString(List<LanguageCodeData> languageData, string header, string languageCode, bool isPureLanguage)
        {
            languageCode = languageCode.ToUpper();
            string language = languageData.Where(ld => ld.LanguageCode.ToUpper() == languageCode).Select(ld => ld.Language).FirstOrDefault();

            // An unknown code keeps the server's header unchanged; with a debugger attached,
            // execution stops here first so the missing code can be inspected.
            if( language == null)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }

                return header;
            }

            if (!isPureLanguage)
            {
                return language + " (" + header + ")";
            }

            return language;
        }

        /// <summary>
        /// Rebuilds FilteredFiles from Files. It runs on the UI thread, called directly after a
        /// fetch or through the dispatcher from the search timer.
        /// </summary>
        private void ApplyFileListFilter()
        {
            _FilteredFiles.Clear();

            // Splits the trimmed filter on spaces, tabs and line breaks and drops empty parts, so
            // "  eng   kalle " gives the two terms "eng" and "kalle".
            string filterText = SearchFilter.Trim();

            List<string> filters = new List<string>();

            string[] filterTextParts = filterText.Split(" \t\r\n".ToCharArray());
            foreach (string part in filterTextParts)
            {
                if (!String.IsNullOrWhiteSpace(part))
                {
                    filters.Add(part);
                }
            }

            // With no terms every file is shown and the ListIndex values from the sort are kept.
            if (filters.Count <= 0)
            {
                _FilteredFiles.AddRange(_Files);
                return;
            }

            // A lazy query: the numbering loop and AddRange each evaluate it, and both see the
            // same matches in the same order, so the indexes fit the added entries.
            IEnumerable<ViewFileData> filteredItems = _Files.Where(f => IsAllFiltersMatch(filters, f));

            int i = 0;
            foreach (ViewFileData file in filteredItems)
            {
                file.ListIndex = i;
                i++;
            }

            _FilteredFiles.AddRange(filteredItems);
        }

        /// <summary>
        /// Terms are combined with AND and fields with OR. Each term must appear, ignoring case, in
        /// the author, the comment or either header. With "eng kalle", a file by Kalle with Header1
        /// "Engelska" matches, but one by Nisse does not.
        /// </summary>
        private bool IsAllFiltersMatch(List<string> filters, ViewFileData f)
        {
            foreach (string filter in filters)
            {
                if (f.Author.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                    f.Comment.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                    f.Header0.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                    f.Header1.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    continue;
                }

                // The first term found in no field rejects the file without testing the remaining
                // terms.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Progress of the file list download, shown by the view: in progress, done, failed, or the
        /// server does not accept this client's protocol version.
        /// </summary>
        public enum FetchingListStateEnum
        {
            FetchingFileList,
            FetchingFileListDone,
            FetchingFileListFailed,
            FetchingFileUpdateNeeded
        }

        public FetchingListStateEnum FetchingListState
        {
            get
            {
                return _FetchingListState;
            }
            set
            {
                Set(ref _FetchingListState, value, "FetchingListState");
            }
        }

        /// <summary>
        /// Progress of the selected book download: nothing selected or shown, downloading, or the
        /// book is shown and can be opened.
        /// </summary>
        public enum FetchingFileStateEnum
        {
            FetchingFileNoSelected,
            FetchingFile,
            FetchingFileDone
        }

        public FetchingFileStateEnum FetchingFileState
        {
            get
            {
                return _FetchingFileState;
            }
            set
            {
                Set(ref _FetchingFileState, value, "FetchingFileState");
                // The open command depends on this state, so bound buttons are told to requery it
                // after every change.
                CommandOpen.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<ViewFileData> Files
        {
            get
            {
                return _Files;
            }
            set
            {
                Set(ref _Files, value, "Files");
            }
        }

        public ObservableCollection<ViewFileData> FilteredFiles
        {
            get
            {
                return _FilteredFiles;
            }
            set
            {
                Set(ref _FilteredFiles, value, "FilteredFiles");
            }
        }

        public Book DownloadedBook
        {
            get
            {
                return _DownloadedBook;
            }
            set
            {
                Set(ref _DownloadedBook, value, "DownloadedBook");
            }
        }

        public ViewFileData SelectedFile
        {
            get
            {
                return _SelectedFile;
            }
            set
            {
                // Set returns true only for a real change, so selecting the same file again
                // neither requeries the command nor restarts the download.
                if (Set(ref _SelectedFile, value, "SelectedFile"))
                {
                    CommandOpen.RaiseCanExecuteChanged();
                    StartFetchFile();
                }
            }
        }

        /// <summary>
        /// Async void started by the SelectedFile setter. It first cancels any request still in
        /// flight, then shows a cached book or downloads a new one, leaving the file state at
        /// NoSelected, Fetching or Done.
        /// </summary>
        private async void StartFetchFile( )
        {
            if (_CancelObject != null)
            {
                _CancelObject.Cancel();
                _CancelObject = null;
            }

            // Clearing the selection cancels the download above and leaves the previously shown
            // book and words in place.
            if (SelectedFile == null)
            {
                FetchingFileState = FetchingFileStateEnum.FetchingFileNoSelected;
                
                return;
            }

            // The selection is copied so the rest of this method works on the file that started
            // it, even if the user selects another one meanwhile.
            ViewFileData selectedFile = SelectedFile;

            DownloadedBook = null;
            Words.ClearItemsAndNotifyChangeOnlyWhenDone();

            #region If this book is already cached, show it. 

            // A cache hit fills the preview at once, with no request and no token source.
            if (_CachedBookList.ContainsKey(selectedFile.VokabelBookID))
            {
                DownloadedBook = _CachedBookList[SelectedFile.VokabelBookID];

                IEnumerable<WordViewModel> words = DownloadedBook.Words.Select((Word w) =>
                {
                    return new WordViewModel(w);
                });
                _Words.AddRange(words);


                FetchingFileState = FetchingFileStateEnum.FetchingFileDone;
                
                return;
            }
            #endregion

            FetchingFileState = FetchingFileStateEnum.FetchingFile;

            // This source becomes the shared one, so the next selection change or closing the view
            // can cancel this download.
            CancellationTokenSource cancelObject = new CancellationTokenSource();
            _CancelObject = cancelObject;
            
            Book newBook = new Book();
            try
            {                                
                UriQueryBuilder exampleBookUri = new UriQueryBuilder(await HttpServiceLocator.GetExampleDownloadUriAsync(), HttpServiceLocator.GetExampleBookAction);
                UriQueryBuilderHelper.AddSoftwareParameters(exampleBookUri);
                // The book is requested by its id, and debugMode is sent as "False" because
                // bool.ToString writes the value with a capital letter.
                exampleBookUri.Parameters.Add("id", selectedFile.VokabelBookID.ToString());

                bool debugMode = false;
                exampleBookUri.Parameters.Add("debugMode", debugMode.ToString());
                
                VokabelBookDataDto bookData = await HttpHelper.DownloadJsonObjectAsync<VokabelBookDataDto>(exampleBookUri, cancelObject);
                
                // The downloaded data is parsed into a fresh Book, so a failure leaves no
                // half-filled book in view.
                newBook.ReadFile(bookData.FileDataConverted);                
            }
            catch (Exception )
            {                   
                // A failed download leaves no book, so nothing is shown, cached or opened.
                newBook = null;
            }

            // A cancelled download returns before any state is touched, because the newer
            // selection or the close that cancelled it now owns DownloadedBook, Words and the file
            // state.
            if (cancelObject.IsCancellationRequested)
            {                                                
                return;
            }

            // Finish

            _CancelObject = null;

            // A failed download or parse goes back to NoSelected, which also keeps the open
            // command disabled.
            if (newBook == null)
            {
                FetchingFileState = FetchingFileStateEnum.FetchingFileNoSelected;

                return;
            }

            DownloadedBook = newBook;

            // Update view

            List<WordViewModel> items = new List<WordViewModel>();

            // The word view models get ListIndex values 0, 1, 2... and are added in one call once
            // all of them are built.
            foreach (Word word in DownloadedBook.Words)
            {
                WordViewModel wordViewModel = new WordViewModel(word);
                wordViewModel.ListIndex = items.Count;
                items.Add(wordViewModel);
            }

            _Words.AddRange(items);

            // Cache the book, as this mean that we got a download example.

            _CachedBookList.Add(selectedFile.VokabelBookID, DownloadedBook);

            // Done is set only after the book and words are in place, so the open command becomes
            // usable only when there is a book to hand on.
            FetchingFileState = FetchingFileStateEnum.FetchingFileDone;
        }

        public PrestoObservableCollection<WordViewModel> Words
        {
            get
            {
                return _Words;
            }
            set
            {
                Set(ref _Words, value, "Words");
            }
        }

        public string SearchFilter
        {
            get
            {
                return _SearchFilter;
            }
            set
            {
                Set(ref _SearchFilter, value, "SearchFilter");

                // Each change disposes the pending timer and starts a new one, so the filter runs
                // only once typing pauses for 500 ms.
                if( SearchTimer != null )
                {
                    SearchTimer.Dispose();
                }

                // A due time of 500 ms and a period of 0 make the timer fire once.
                SearchTimer = new Timer(SearchTimerTriggered , null, 500, 0);
            }
        }
        
        public void SearchTimerTriggered(object stateInfo)
        {
            // Timer callbacks run on a thread pool thread, so the filter, which changes bound
            // collections, is sent to the UI thread.
            IoC.Resolve<IDispatcherService>().CheckBeginInvokeOnUI(ApplyFileListFilter);
        }
        /// <summary>
        /// The timer for update the search box.
        /// </summary>
        private Timer SearchTimer = null;

        #region CommandCancel

        private RelayCommand _CommandCancel = null;

        /// <summary>
        /// Gets the CommandCancel.
        /// </summary>
        public RelayCommand CommandCancel
        {
            get
            {
                // Created on first use and reused afterwards, so bindings always see the same
                // command object.
                return _CommandCancel
                    ?? (_CommandCancel = new RelayCommand(() => ExecuteCommandCancel() ));
            }
        }

        private  void ExecuteCommandCancel()
        {
            ActionHelper.ExecuteAction(OnViewModelClose);
        }
        #endregion

        #region CommandOpen

        private RelayCommand _CommandOpen = null;

        /// <summary>
        /// Gets the CommandOpen.
        /// </summary>
        public RelayCommand CommandOpen
        {
            get
            {
                return _CommandOpen
                    ?? (_CommandOpen = new RelayCommand(() => ExecuteCommandOpen(), () => CanExecuteCommandOpen()));
            }
        }

        /// <summary>
        /// Opening needs both a selection and a finished download for it; while the book is loading
        /// or after a failed download, the command stays disabled.
        /// </summary>
        private bool CanExecuteCommandOpen()
        {
            if (SelectedFile == null)
            {
                return false;
            }

            if (FetchingFileState != FetchingFileStateEnum.FetchingFileDone)
            {
                return false;
            }

            return true;
        }

        private void ExecuteCommandOpen()
        {
            // This view is closed first, then the book is handed on.
            ActionHelper.ExecuteAction(OnViewModelClose);

            // With a TargetId, the book replaces the content of the document registered under that
            // key in SharedObjects; the lookup expects that object to be a
            // VokabelDocumentViewModel.
            if (TargetId != null)
            {
                VokabelDocumentViewModel viewModel = IoC.Resolve<SharedObjects>().Objects[TargetId] as VokabelDocumentViewModel;
                viewModel.SetBook(DownloadedBook);
            }
            else
            {
                VokabelDocumentViewModel vokabelDocumentVm = new VokabelDocumentViewModel(DownloadedBook);
                // A new document starts with a save job, registers in SharedObjects and opens as
                // an editor view under its own ObjectId, which is the key a later TargetId would
                // use.
                vokabelDocumentVm.SetStartupJob(new VokabelDocumentViewModel.StartUpJob(VokabelDocumentViewModel.StartUpJob.JobTypeEnum.SaveFile, null));

                IoC.Resolve<SharedObjects>().Add(vokabelDocumentVm);
                IoC.Resolve<IViewOpener>().OpenView(ViewTypes.EditorView, vokabelDocumentVm, vokabelDocumentVm.ObjectId);
            }
        }

        #endregion

        #region FilteredFileListCountText

        private ListCountText _FilteredFileListCountText = null;

        /// <summary>
        /// Gets the FilteredFileListCountText.
        /// </summary>
        public ListCountText FilteredFileListCountText
        {
            get
            {
                // Built on first use from the three count strings for no, one or several books and
                // the filtered collection, so the count shown follows what the filter leaves.
                return _FilteredFileListCountText
                    ?? (_FilteredFileListCountText = new ListCountText(StringId.LibraryNoBooksFoundCount, StringId.LibraryOneBookFoundCount, StringId.LibraryBooksFoundCount, _FilteredFiles));
            }
        }

        #endregion

        #region WordListCountText

        private ListCountText _WordListCountText = null;

        /// <summary>
        /// Gets the WordListCountText.
        /// </summary>
        public ListCountText WordListCountText
        {
            get
            {
                // Built on first use from the three word count strings and the Words collection of
                // the previewed book.
                return _WordListCountText
                    ?? (_WordListCountText = new ListCountText(StringId.BookNoWordsFoundCount, StringId.BookOneWordFoundCount, StringId.BookWordsFoundCount, _Words));
            }
            set
            {
                // A value set here replaces the lazily built counter and raises a change
                // notification.
                Set(ref _WordListCountText, value, "WordListCountText");
            }
        }

        #endregion
    }
}
