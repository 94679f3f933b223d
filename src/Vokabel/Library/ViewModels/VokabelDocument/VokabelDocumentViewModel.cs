/*
 * Backs a vocabulary editor view. It holds a Book as Document and mirrors its words in Words, with
 * one WordViewModel per book word plus a trailing empty row used to type a new word. On top of the
 * document base class it drives editing, selection, clipboard, undo/redo, star flags, sorting,
 * quizzes, online look-up and file handling. Most actions change the Book first, then either
 * rebuild the rows with UpdateWordList or patch them in place and renumber with
 * UpdateWordPositions. Selection comes from an external ISelectionManager and is cached as word
 * positions until that manager reports a change. Navigating to the view runs any pending start-up
 * job and subscribes to speech, synonym-button and clipboard events, and navigating away
 * unsubscribes them again.
 */
#region

using GalaSoft.MvvmLight.Messaging;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Utilities.Collection;
using com.minera.Mvvm.Utilities.RecentFile;
using com.minera.Mvvm.ViewModels.DocumentBase;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.OpenExample;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Anagram;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.FlashCard;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.HangMan;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.MultipleChoice;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.NormalQuiz;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Header;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using com.minera.Mvvm.Services.Clipboard;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Dispatcher;
using com.minera.Mvvm.Utilities.ByteData;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Services.Text;
using com.minera.Mvvm.Services.Settings;
using System.Linq.Expressions;

#endregion

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument
{
    [DataContract]
    public class VokabelDocumentViewModel : DocumentBaseViewModel, IViewModelNavigatedTo, IViewModelNavigatedFrom
    {
        #region Startup job

        /// <summary>
        /// A file action to run the next time the view is navigated to. Only JobType is marked as a
        /// data member, so after the view is serialized and restored FileRef comes back as null.
        /// </summary>
        [DataContract]
        public class StartUpJob
        {
            /// <summary>
            /// OnNavigatedTo switches SaveFile, OpenFile and OpenFileExplicit to Close before
            /// awaiting their dialog or read, so Close is also the state a half-finished job is
            /// left in.
            /// </summary>
            public enum JobTypeEnum
            {
                SaveFile,
                OpenFile,
                OpenFileExplicit,
                Close
            }

            [DataMember]
            public JobTypeEnum JobType;

            public IFileReference FileRef;

            /// <summary>
            /// fileref defaults to null; only the OpenFileExplicit branch of OnNavigatedTo reads
            /// it.
            /// </summary>
            public StartUpJob(JobTypeEnum jobtype, IFileReference fileref = null)
            {
                JobType = jobtype;
                FileRef = fileref;
            }
        }

        /// <summary>
        /// Serialized with the view, so a job that is still pending when the view is saved is seen
        /// again by OnNavigatedTo after a restore; it is set to null once a job has completed
        /// successfully.
        /// </summary>
        [DataMember]
        private StartUpJob _StartUpJob;

        #endregion Startup job

        /// <summary>
        /// Max number of file names stored in recently opened file list.
        /// </summary>
        public const int RecentFileListSize = 10;

        #region Words

        /// <summary>
        /// Signature of the callback the view supplies to bring a row into sight; the argument
        /// passed by this class is always a WordViewModel or null.
        /// </summary>
        public delegate void ScrollIntoViewDelegate(Object obj);

        /// <summary>
        /// Assigned from outside; every call site in this class checks it for null, so the view
        /// model also works with no view attached.
        /// </summary>
        public ScrollIntoViewDelegate ScrollIntoView;

        /// <summary>
        /// After UpdateWordList has run, the last element is the new-word row. Each earlier
        /// element's WordPos is its index in Document.Words, and every row's ListIndex is its own
        /// index in this collection.
        /// </summary>
        private PrestoObservableCollection<WordViewModel> _Words;

        public PrestoObservableCollection<WordViewModel> Words
        {
            get
            {
                return _Words;
            }
            set
            {
                Set(ref _Words, value);
            }
        }

        /// <summary>
        /// Rebuilds the whole row list from Document.Words. Example: a book with 3 words gives rows
        /// 0 to 2 for the words, created with WordPos and ListIndex equal to their index, and row 3
        /// for the new-word row with ListIndex 3. Unless resetNewObject is true, the existing
        /// new-word row instance is kept, so text typed into it survives a rebuild after paste,
        /// undo, redo or sort.
        /// </summary>
        internal void UpdateWordList(bool resetNewObject = false)
        {
            // Remove old elements.
            WordViewModel newWordObject = NewWordViewObject;
            // The new-word row was captured just above, because NewWordViewObject reads the last
            // row and Clear removes it.
            _Words.Clear();

            // Create a new element.
            if ((newWordObject == null) || resetNewObject)
            {
                // A brand-new empty row is used on first build (nothing to keep yet) or when the
                // caller asks for a reset, as the Document setter and SetBook do.
                newWordObject = new WordViewModel(this);
            }
            else
            {
                // A kept row is deselected so the rebuilt list does not start with a stale
                // selected row at the bottom.
                newWordObject.IsSelected = false;
            }
           
            // Rows are collected first and added with one AddRange call instead of one Add per
            // word.
            List<WordViewModel> newWords = new List<WordViewModel>();
            for (int i = 0; i < Document.Words.Count; i++)
            {
                // The two indexes are equal because rows are built in book order, row i showing
                // book word i.
                newWords.Add(new WordViewModel(this, i, i));
            }
            _Words.AddRange(newWords);

            // Add back new element to list.
            _Words.Add(newWordObject);

            // The new-word row's ListIndex must be refreshed because its position changes whenever
            // the number of words changes.
            NewWordViewObject.ListIndex = _Words.Count - 1;
            // Recomputed unconditionally, since a full rebuild can follow undo, sort or a
            // different book, any of which can change whether a quiz is possible.
            IsQuizzable = Document.isQuizzable();

            // true is passed, so OnNumberOfWordsChanged only re-checks quizzability if it is still
            // false, then refreshes undo/redo, quiz commands and the status bar.
            OnNumberOfWordsChanged(true);
        }

        /// <summary>
        /// Appends one word to the book and patches the rows instead of rebuilding them. Example:
        /// with 3 words the rows are 0 to 3. After addWord the book holds 4 words, so the new-word
        /// row at index 3 is removed, a row for book word 3 is added, and a fresh empty new-word
        /// row lands at index 4 with ListIndex 4.
        /// </summary>
        internal void AddNewWord(string word0, string word1, Boolean language0flagged, Boolean language1flagged, string comment)
        {
            Document.addWord(word0, word1, language0flagged, language1flagged, comment);

            // Removes the current new-word row, which after this call is replaced by a fresh empty
            // one rather than kept.
            _Words.RemoveAt(Words.Count - 1);

            _Words.Add(new WordViewModel(this, Document.Words.Count - 1, Document.Words.Count - 1));
            _Words.Add(new WordViewModel(this));

            NewWordViewObject.ListIndex = _Words.Count - 1;
            OnNumberOfWordsChanged(true);
        }
            
        /// <summary>
        /// Returns the last row, which this class keeps as the new-word row, or null while Words is
        /// still empty, such as before the first UpdateWordList.
        /// </summary>
        private WordViewModel NewWordViewObject
        {
            get
            {
                if (Words.Count <= 0)
                {
                    return null;
                }

                return Words.Last();
            }
        }

        #endregion Words

        #region Con/Destruction

        /// <summary>
        /// Creates a new document view.
        /// </summary>
        public VokabelDocumentViewModel()
            : this(null)
        {
        }

        /// <summary>
        /// Creates a new document view with the given book.
        /// </summary>
        /// <param name="startBook">Book that should be the start book.</param>
        public VokabelDocumentViewModel(Book startBook)
        {
            // Builds the document and the row list before the recent-file helper is created.
            VokabelDocumentViewModelInit(startBook);

            // In design mode no settings resolver is available, so the helper receives null
            // instead of a resolved ISettingsTypeResolver.
            RecentFileList = new RecentFileListHelper(IsInDesignModeStatic ? null : IoC.Resolve<ISettingsTypeResolver>(), RecentFileListSize, this);
        }

        public void SetBook(Book book)
        {
            StartCreateNewDocument();

            Document = book;
            InitDocument();
            // The Document setter rebuilds only when the reference changes, so this explicit
            // rebuild also covers assigning the same book again and always starts with a fresh
            // new-word row.
            UpdateWordList(true);
        }

        /// <summary>
        /// On the Windows desktop a document created from the menu opens its properties at once, so
        /// the two languages can be set before words are entered.
        /// </summary>
        protected override void OnNewDocumentCreatedFromMenu()
        {
            if (Platform.IsWindowsDesktop)
            {
                // Show properties, which also allows changes of the language.
                ExecuteCommandShowDocumentProperties();
            }
        }

        /// <summary>
        /// Shared by the constructor and OnDeserialized. The two flags are set on their backing
        /// fields rather than through their setters, because the IsEditingPossible setter walks
        /// Words, and that collection is only created a few lines below.
        /// </summary>
        private void VokabelDocumentViewModelInit(Book startBook)
        {
            _IsEditingPossible = true;
            _IsColumnSelectionPossible = true;

            IsDocumentTitleEnabled = true;

            _Words = new PrestoObservableCollection<WordViewModel>();

            // A null book leads to CreateNewDocument, which fills languages and author from the
            // default document settings.
            if (startBook != null)
            {
                Document = startBook;
                InitDocument();
            }
            else
            {
                CreateNewDocument();
            }

            // Design-time content: three words added RecentFileListSize times, that is 30 words
            // with the current constant. Row 1 is put into edit mode and selected, so the designer
            // shows both an editing row and a selected row.
            if (IsInDesignModeStatic)
            {
                Document = new Book();
                Document.Author = "Mr Q!";
                Document.Comment = "My comment about this book";
                Document.Language0 = "English";
                Document.Language1 = "Swedish";
                
                for (int i = 0; i < RecentFileListSize; i++)
                {
                    Document.Words.Add(new Word("Hi*Hi hi", "Hej", false, true, "A comment about this word"));
                    Document.Words.Add(new Word("Hi*Hi hi", "Hej*Hallå * tjenare", false, true, "A comment about this word"));
                    Document.Words.Add(new Word("Bye", "Adjö", false, false, "A second comment"));
                }

                UpdateWordList(true);

                Words[1].StartEdit();
                SelectedWordListIndex = 1;
                // Reading CachedSelectedPositionsSet builds the cache from the current selection,
                // which is empty with no selection manager. Position 1 is then added so that row 1
                // answers true from IsWordSelected.
                CachedSelectedPositionsSet.Add(1);
            }
        }

        public override ObjectSerializingType SerializingType
        {
            get
            {
                return ObjectSerializingType.Global;
            }
        }

        /// <summary>
        /// Before this object is serialized, unsaved changes are written to the file that is
        /// already open. The save is waited for synchronously because this callback cannot be
        /// awaited. A document that has never been saved (ActiveFile is null) is left as it is.
        /// </summary>
        protected override void OnSerializing(StreamingContext context)
        {
            base.OnSerializing(context);

            if (IsDocumentDirty)
            {
                if (ActiveFile != null)
                {
                    // Wait blocks the calling thread until SaveFileAsync has finished.
                    SaveFileAsync(ActiveFile, true, true).Wait();
                }
            }
        }

        /// <summary>
        /// After restoring, the view first gets a new default document. If a file was open, the
        /// file is re-read from disk, but only after its name and last-changed time have been
        /// refreshed and the time matches the stored LastFileChangedTime. Any failed refresh, a
        /// changed time or a failed read throws instead of showing content that differs from what
        /// was saved.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // Document is not among the serialized members here, so the restored object needs Init
            // to create the row collection and a document before the file is read back into it.
            VokabelDocumentViewModelInit(null);

            // Check that if fild is unchanged
            if (ActiveFile != null)
            {
                // Captured before the refresh below, because the refresh updates
                // ActiveFile.LatestChangedTime and the stored value is needed for the comparison.
                DateTime? oldDT = LastFileChangedTime;

                if (!ActiveFile.UpdateFileNameSync())
                {
                    throw new Exception("Failed to update file name on restoring.");
                }

                if (!ActiveFile.UpdateLatestChangedTimeSync())
                {
                    throw new Exception("Failed to update latest changed time on restoring.");
                }

                // Any difference counts as a change, including a stored time that is null while
                // the refreshed one is not.
                if (oldDT != ActiveFile.LatestChangedTime)
                {
                    throw new Exception("File was changed since last time it was open.");
                }

                // Read synchronously like the save in OnSerializing; the task result tells whether
                // the read succeeded.
                var readTask = ReadFile(ActiveFile, true);
                readTask.Wait();

                if (!readTask.Result)
                {
                    throw new Exception("Failed to read file on restoring.");
                }
            }
        }

        /// <summary>
        /// Holds data on what view that should be opened when this view gets focus.
        /// </summary>
        private OpenViewData _ViewToOpenOnFocus;

        /// <summary>
        /// Set data on what view that should be opened when this view gets focus.
        /// </summary>
        /// <param name="viewdata"></param>
        public void SetViewToOpenOnFocus(OpenViewData viewdata)
        {
            _ViewToOpenOnFocus = viewdata;
        }

        public void SetStartupJob(StartUpJob job)
        {
            _StartUpJob = job;
        }

        /// <summary>
        /// Runs on every navigation to this view. It opens a queued view, performs a pending
        /// start-up job, refreshes flag marks and undo/redo state, and subscribes to setting and
        /// clipboard events. It is async void, so the navigation caller does not wait for the file
        /// dialogs awaited below.
        /// </summary>
        public async void OnNavigatedTo(NavigationToReason navigationReason)
        {
            // The queued view is set by SetViewToOpenOnFocus and opened at most once.
            if (_ViewToOpenOnFocus != null)
            {
                // The field is cleared first so that a re-entrant navigation cannot open the same
                // view twice.
                OpenViewData viewData = _ViewToOpenOnFocus;
                _ViewToOpenOnFocus = null;
                // The view is opened after this navigation has completed, queued on the UI thread,
                // so the navigation from this view that its opening brings follows this one.
                IoC.Resolve<IDispatcherService>().RunLaterOnUI(() =>
                {
                    IoC.Resolve<IViewOpener>().OpenView(viewData);
                });
            }

            // Check if we should do an start-up job.
            if (_StartUpJob != null)
            {
                // A pending job is handled here and cleared with SetStartupJob(null) only after it
                // succeeded.
                if (_StartUpJob.JobType == StartUpJob.JobTypeEnum.SaveFile)
                {
                    // The job is switched to Close before the dialog is awaited. If the view is
                    // navigated to again while the job is still set, that later call closes the
                    // view instead of showing a second dialog.
                    _StartUpJob.JobType = StartUpJob.JobTypeEnum.Close;

                    // Asks for a target file name and saves to it; false is returned when no file
                    // was chosen.
                    if (!await AskForFilenameAndSaveAsync(false))
                    {
                        // The user canceled the save file dialog. That means we should close this view,
                        // since it did not point to a file.
                        Close();
                        return;
                    }

                    // After a successful first save the job is done; properties are shown next so
                    // the languages can be chosen.
                    SetStartupJob(null);

                    // Show properties, which also allows changes of the language.
                    ExecuteCommandShowDocumentProperties();
                }
                else if (_StartUpJob.JobType == StartUpJob.JobTypeEnum.OpenFile)
                {
                    // Same pattern as the save job: the job reads Close until the dialog has
                    // returned successfully.
                    _StartUpJob.JobType = StartUpJob.JobTypeEnum.Close;

                    // Lets the user pick a file and reads it; false means no file was opened.
                    if (!await ShowOpenFileDialogAsync())
                    {
                        // The user canceled the open file dialog. That means we should close this view,
                        // since it did not point to a file.
                        Close();
                        return;
                    }

                    SetStartupJob(null);
                }
                else if (_StartUpJob.JobType == StartUpJob.JobTypeEnum.OpenFileExplicit)
                {
                    // The explicit-open job reads the file given in FileRef without showing a
                    // dialog.
                    _StartUpJob.JobType = StartUpJob.JobTypeEnum.Close;
                    // Set only for the duration of this read and reset once the read has
                    // succeeded.
                    CloseIfBusyStateCancelled = true;
                    // FileRef is not a data member, so this branch relies on the job having been
                    // created in this session rather than restored.
                    if (!await ReadFileCloseIfClosedCall(_StartUpJob.FileRef))
                    {
                        Close();
                        return;
                    }

                    // The flag is reset only on success; on failure the view is closed right above
                    // and never reaches this line.
                    CloseIfBusyStateCancelled = false;
                    SetStartupJob(null);
                }
                else if (_StartUpJob.JobType == StartUpJob.JobTypeEnum.Close)
                {
                    // A job that still reads Close, as the branches above set before their awaits,
                    // closes the view.
                    Close();
                }
            }

            // Update flag lines in colored marker.
            if (Words != null)
            {
                // Every row is told that its flags may have changed, so the colored flag marks are
                // redrawn after returning from another view such as a quiz.
                foreach (WordViewModel w in Words)
                {
                    w.NotifyFlagChanged();
                }

                // The book's undo/redo history may have changed while another view was active, so
                // the command states are refreshed here.
                UpdateUndoRedoState();
            }

            // Take notice on setting changes.
            IoC.Resolve<SpeechSettings>().OnSpeechSettingChanged += VokabelDocumentViewModel_OnSpeechSettingChanged;
            // Each of these three subscriptions is removed in OnNavigatedFrom. Adding one without
            // the matching removal would leave a handler attached to the shared services, or make
            // it fire twice after repeated navigation.
            Settings.OnShowSynonymButtonSettingChanged += Settings_OnShowSynonymButtonSettingChanged; ;

            // Take notice on clipboard changes.
            IoC.Resolve<IClipboardManager>().OnClipboardChanged += VokabelDocumentViewModel_OnClipboardChanged;

            // Update speakabilty
            UpdateSpeakability();
            // Paste commands depend on the clipboard contents, which may have changed while the
            // view was not active.
            UpdateClipboardButtons();

            // React on changes on the file system in 
            if (Platform.IsWindowsDesktop)
            {
                // Only on the Windows desktop does the recent-file list watch for changes;
                // OnNavigatedFrom stops it again.
                RecentFileList.StartListenOnChanges();
            }
        }

        /// <summary>
        /// On every navigation away the event handlers attached in OnNavigatedTo are detached. When
        /// the reason is that this view was closed, the object is also removed from SharedObjects
        /// by its ObjectId.
        /// </summary>
        public void OnNavigatedFrom(NavigationFromReason navigationReason)
        {
            if (navigationReason == NavigationFromReason.CurrentViewClosed)
            {
                // Remove this object from Shared Objects manager.
                // That is needed since Save On Serializing, we serialize this object.
                if (ObjectId != null)
                {
                    // The removal is keyed by ObjectId, so nothing is removed when the id is null.
                    IoC.Resolve<SharedObjects>().Objects.Remove(ObjectId);
                }
            }

            // No other view listed to these maessages.
            IoC.Resolve<SpeechSettings>().OnSpeechSettingChanged -= VokabelDocumentViewModel_OnSpeechSettingChanged;
            Settings.OnShowSynonymButtonSettingChanged -= Settings_OnShowSynonymButtonSettingChanged; ;
            IoC.Resolve<IClipboardManager>().OnClipboardChanged -= VokabelDocumentViewModel_OnClipboardChanged;

            // RecentFileList may still be null here, so it is checked before StopListenOnChanges
            // is called.
            if (RecentFileList != null)
            {
                RecentFileList.StopListenOnChanges();
            }
        }

        private void VokabelDocumentViewModel_OnClipboardChanged(object sender, EventArgs e)
        {
            UpdateClipboardButtons();
        }

        /// <summary>
        /// Every paste command and the text-import command decide CanExecute by reading the
        /// clipboard, so each one is told to re-query after any clipboard change.
        /// </summary>
        public void UpdateClipboardButtons()
        {
            CommandPaste.RaiseCanExecuteChanged();
            CommandPasteLanguage0.RaiseCanExecuteChanged();
            CommandPasteLanguage1.RaiseCanExecuteChanged();
            CommandPasteNotes.RaiseCanExecuteChanged();
            CommandStartTextImportWizard.RaiseCanExecuteChanged();
        }

        private void Settings_OnShowSynonymButtonSettingChanged(object sender, EventArgs e)
        {
            UpdateShowSynonymButton();
        }

        /// <summary>
        /// Only a row that is being edited shows a synonym button, so the setting change is
        /// forwarded only to _ActiveWordEdit while IsEditing is true.
        /// </summary>
        private void UpdateShowSynonymButton()
        {
            if (IsEditing)
            {
                if (_ActiveWordEdit != null)
                {
                    _ActiveWordEdit.UpdateShowSynonymButton();
                }
            }
        }

        #endregion Con/Destruction

        #region Book

        /// <summary>
        /// Backing field.
        /// </summary>
        private Book _Document;

        /// <summary>
        /// Assigning a different book rebuilds the rows with a fresh new-word row. Assigning the
        /// same reference does nothing, so callers that need a rebuild then call UpdateWordList
        /// themselves.
        /// </summary>
        public Book Document
        {
            get
            {
                return _Document;
            }

            set
            {
                if (Set(ref _Document, value))
                {
                    UpdateWordList(true);
                }
            }
        }

        #endregion Book

        #region Edit

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStartSelectionMode;

        /// <summary>
        /// Command used to start selection mode.
        /// </summary>
        public RelayCommand CommandStartSelectionMode
        {
            get
            {
                // Commands are created on first read and cached in their backing field; every
                // command property in this class follows this pattern.
                return _CommandStartSelectionMode ?? (_CommandStartSelectionMode = new RelayCommand(ExecuteCommandStartSelectionMode));
            }
        }

        /// <summary>
        /// Executes command to start selection mode.
        /// </summary>
        private void ExecuteCommandStartSelectionMode()
        {
            // Selection mode is simply editing turned off; the IsEditingPossible setter does the
            // rest.
            IsEditingPossible = false;
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStopSelectionMode;

        /// <summary>
        /// Command used to stop selection mode.
        /// </summary>
        public RelayCommand CommandStopSelectionMode
        {
            get
            {
                return _CommandStopSelectionMode ?? (_CommandStopSelectionMode = new RelayCommand(ExecuteCommandStopSelectionMode));
            }
        }

        /// <summary>
        /// Executes command to stop selection mode.
        /// </summary>
        private void ExecuteCommandStopSelectionMode()
        {
            IsEditingPossible = true;
        }

        /// <summary>
        /// Backing field.
        /// </summary>
        private bool _IsEditingPossible;

        /// <summary>
        /// Get or sets if editing should be possible. If this is set to false, the list is in selection mode instead.
        /// </summary>
        /// <value>Returns true is editing is possible, false otherwise.</value>
        public bool IsEditingPossible
        {
            get
            {
                return _IsEditingPossible;
            }
            set
            {
                // Set returns false when the value is unchanged, so the per-row refresh below runs
                // only on a real change.
                if (Set(ref _IsEditingPossible, value))
                {
                    // Leaving edit mode first ends any running edit, so a row is never left in
                    // edit mode while editing is disabled.
                    if (!_IsEditingPossible)
                    {
                        // Stop travelling on edit of a word.
                        StopEdit();
                    }

                    RaisePropertyChanged(() => SelectedColumn);

                    // Each row re-evaluates its edit button and speak button visibility, both of
                    // which depend on this flag.
                    foreach (var word in Words)
                    {
                        word.NotifyIsEditButtonVisibleChanged();
                        word.UpdateSpeakButtonsVisibility();
                    }

                    // On platforms other than the Windows desktop, the status text switches to
                    // selection counts when editing is off.
                    UpdateEditorStatusText();
                }
            }
        }

        /// <summary>
        /// Backing field.
        /// </summary>
        private bool _HideSpeakButtons;

        /// <summary>
        /// Get or sets if speak button should be hidden. The setting is overriden by this property, and
        /// there for no other setting is needed.
        /// </summary>
        /// <value>Returns true if speak button should be hidden, false otherwise.</value>
        public bool HideSpeakButtons
        {
            get
            {
                return _HideSpeakButtons;
            }

            set
            {
                // Each row re-evaluates its speak buttons, so this flag takes effect without any
                // setting being changed.
                if (Set(ref _HideSpeakButtons, value))
                {
                    foreach (var word in Words)
                    {
                        word.UpdateSpeakButtonsVisibility();
                    }
                }
            }
        }

        /// <summary>
        /// Resolved on first read and cached in _Settings. A MainSettings registered in the IoC
        /// container is preferred; otherwise a new instance is created and its stored values are
        /// read.
        /// </summary>
        public MainSettings Settings
        {
            get
            {
                if (_Settings != null)
                {
                    return _Settings;
                }

                if (IoC.IsRegistred<MainSettings>())
                {
                    _Settings = IoC.Resolve<MainSettings>();
                }

                // Also covers a registered service that resolves to null.
                if (_Settings == null)
                {
                    _Settings = new MainSettings();
                    _Settings.ReadSettings();
                }

                return _Settings;
            }
        }

        public MainSettings _Settings;

        /// <summary>
        /// The text shown in the window title.
        /// </summary>
        /// <value>Returns the text shown in the window title.</value>
        public String WindowTitle
        {
            // Uses the short file name once a file is open and the plain application name
            // otherwise; OnActiveFileChanged raises this property when the file changes.
            get
            {
                if (ActiveFile != null)
                {
                    return String.Format(T.EditorWindowTitleWithFile, ActiveShortFileName);
                }
                else
                {
                    return T.AppName;
                }
            }
        }

        /// <summary>
        /// Backing field.
        /// </summary>
        private RecentFileListHelper _RecentFileList;

        /// <summary>
        /// Get or sets latest recent file list.
        /// </summary>
        /// <value>Returns latest recent file list.</value>
        public RecentFileListHelper RecentFileList
        {
            get
            {
                return _RecentFileList;
            }

            set
            {
                Set(ref _RecentFileList, value);
            }
        }

        #endregion Edit

        #region DocumentProperties

        /// <summary>
        /// Gets reference to string table.
        /// </summary>
        public Strings T
        {
            get
            {
                return Strings.Instance;
            }
        }

        /// <summary>
        /// Get sharing Title property.
        /// </summary>
        /// <returns>The sharing property description.</returns>
        public string SharePropertyTitle
        {
            get
            {
                // The format with the comment is used only when Comment is neither null nor empty;
                // both formats receive the two language names as their first two arguments.
                if (string.IsNullOrEmpty(Document.Comment))
                {
                    return string.Format(T.SharePropertyTitle, Document.Language0, Document.Language1);
                }
                else
                {
                    return string.Format(T.SharePropertyTitleWithComment, Document.Language0, Document.Language1, Document.Comment);
                }
            }
        }

        /// <summary>
        /// Get sharing description propery.
        /// </summary>
        /// <returns>The sharing property description.</returns>
        public string ShareProperyDescription
        {
            // Builds one line per part, each ended by AppendLine: the language title always, the
            // author line only when an author is set, and the comment as its own line when
            // present.
            get
            {
                StringBuilder strBld = new StringBuilder();
                strBld.AppendLine(string.Format(T.SharePropertyTitle, Document.Language0, Document.Language1));
                if (!string.IsNullOrEmpty(Document.Author))
                {
                    strBld.AppendLine(string.Format(T.SharePropertyDescriptionLine1Author, Document.Author));
                }

                if (!string.IsNullOrEmpty(Document.Comment))
                {
                    strBld.AppendLine(Document.Comment);
                }

                return strBld.ToString();
            }
        }
        #endregion DocumentProperties

        #region File

        /// <summary>
        /// Holds current selection manager in use.
        /// </summary>
        private ISelectionManager _SelectionManager;

        /// <summary>
        /// Sets or gets current selection manager in use.
        /// </summary>
        /// <value>Returns the selection manager in use.</value>
        public ISelectionManager SelectionManager
        {
            get
            {
                return _SelectionManager;
            }

            // Set returns false for the same instance, so a handler is never attached twice.
            // Otherwise the new manager is subscribed, the old one unsubscribed, and the cached
            // selection dropped, because the cached positions came from the old manager.
            set
            {
                ISelectionManager oldValue = _SelectionManager;
                if (Set(ref _SelectionManager, value))
                {
                    if (_SelectionManager != null)
                    {
                        _SelectionManager.SelectionChanged += _SelectionManager_SelectionChanged;
                    }

                    if (oldValue != null)
                    {
                        oldValue.SelectionChanged -= _SelectionManager_SelectionChanged;
                    }

                    // Rows are also told to forget their known selection state, so each asks again
                    // through IsWordSelected, which rebuilds the cache from the new manager.
                    ClearCachedSelection();
                    foreach (WordViewModel word in Words)
                    {
                        word.ClearIsSelectedStateKnown();
                    }
                }
            }
        }

        /// <summary>
        /// The dirty flag lives on the Book, so replacing Document also replaces the dirty state.
        /// </summary>
        public override bool IsDocumentDirty
        {
            get
            {
                return Document.IsDirty;
            }

            protected set
            {
                Document.IsDirty = value;
            }
        }

        /// <summary>
        /// Only the reading and saving busy states have their own texts; any other state shows the
        /// idle text.
        /// </summary>
        public override string BusyText
        {
            get
            {
                if (BusyState == BusyStateEnum.ReadingFile)
                {
                    return T.Editor_BusyMode_Reading;
                }

                if (BusyState == BusyStateEnum.SavingFile)
                {
                    return T.Editor_BusyMode_Saving;
                }

                return T.Editor_BusyMode_Idle;
            }
        }

        /// <summary>
        /// The base class asks this when closing; the answer comes from BehaviourSettings.
        /// </summary>
        protected override bool AutoSaveOnClose
        {
            get
            {
                return BehaviourSettings.AutoSaveOnClose;
            }
        }

        protected override void OnActiveFileChanged()
        {
            RaisePropertyChanged(() => WindowTitle);
        }

        /// <summary>
        /// Assigning Document rebuilds the rows right away with empty language names. The defaults
        /// are filled in afterwards, and InitDocument then raises the language-dependent properties
        /// and speakability.
        /// </summary>
        protected override void CreateNewDocument()
        {
            Document = new Book();

            // Each default falls back separately when its setting is null: the languages to
            // localized defaults and the author to an empty string.
            string lang0 = DefaultDocumentSettings.Language0 ?? T.DefaultSetting_Language0;
            string lang1 = DefaultDocumentSettings.Language1 ?? T.DefaultSetting_Language1;
            string author = DefaultDocumentSettings.Author ?? "";

            Document.Language0 = lang0;
            Document.Language1 = lang1;
            Document.Author = author;
            Document.IsSaved = true;

            InitDocument();
        }

        /// <summary>
        /// Called for every newly assigned book. It subscribes to the book's language changes, so
        /// speakability and the two direction captions follow edits of the languages, then raises
        /// those captions and the header view model once for the new book.
        /// </summary>
        private void InitDocument()
        {
            UpdateSpeakability();

            // The handler is attached to this particular book, so a later book needs its own call;
            // each call adds one more handler.
            Document.OnLanguageSettingChanged += (sender, e) =>
            {
                UpdateSpeakability();

                RaisePropertyChanged(() => Language0To1);
                RaisePropertyChanged(() => Language1To0);
            };

            UpdateSpeakability();
            
            RaisePropertyChanged(() => Language0To1);
            RaisePropertyChanged(() => Language1To0);
            RaisePropertyChanged(() => DocumentHeaderViewModel);
        }

        /// <summary>
        /// Caption such as "English → Swedish", built from the two language names in the current
        /// order; Language1To0 gives the reverse direction.
        /// </summary>
        public string Language0To1
        {
            get { return Document.Language0 + " → " + Document.Language1; }
        }

        public string Language1To0
        {
            get { return Document.Language1 + " → " + Document.Language0; }
        }

        /// <summary>
        /// Called by the base class with the object read from a file; the cast yields null for
        /// anything that is not a Book.
        /// </summary>
        protected override void SetDocument(Object obj)
        {
            Document = obj as Book;
            InitDocument();
        }

        /// <summary>
        /// Builds a proposed file name. The date comes from IDateTimeFormatter with dots replaced
        /// by dashes, and is combined with the two language names through DefaultFileFormat. Every
        /// character that Path.GetInvalidFileNameChars lists is then removed from the whole name,
        /// which includes the language names, and the extension is appended last so its dot is
        /// never affected.
        /// </summary>
        public String DefaultFileName
        {
            get
            {
                string dateString = IoC.Resolve<IDateTimeFormatter>().GetShortDateString(DateTime.Now);
                dateString = dateString.Replace(".", "-");

                string filename = String.Format(Strings.Instance.DefaultFileFormat, Document.Language0, Document.Language1, dateString);

                foreach (var invalidcha in Path.GetInvalidFileNameChars())
                {
                    filename = filename.Replace(invalidcha.ToString(), "");
                }

                return filename + "." + Strings.Instance.ExtensionVokabelGls;
            }
        }

        /// <summary>
        /// The Vokabel filter comes first, and the dialog call passes index 0 for it; an all-files
        /// filter is offered only on the Windows desktop.
        /// </summary>
        protected FileFilter[] OpenFileFilters
        {
            get
            {
                FileFilter[] fileFilters = new FileFilter[] { FileFilterSimpleTextFile, FileFilterTextFile };

                if (Platform.IsWindowsDesktop)
                {
                    fileFilters = new FileFilter[] { FileFilterSimpleTextFile, FileFilterTextFile, FileFilterAllFiles };
                }

                return fileFilters;
            }
        }

        protected FileFilter[] SaveFileFilters
        {
            get
            {
                return new FileFilter[] { FileFilterSimpleTextFile, FileFilterTextFile };
            }
        }

        protected FileFilter FileFilterTextFile
        {
            get
            {
                return new FileFilter("." + T.ExtensionTxt, T.Editor_Dialog_File_Type_TextFile);
            }
        }

        protected FileFilter FileFilterSimpleTextFile
        {
            get
            {
                return new FileFilter("." + T.ExtensionVokabelGls, T.Editor_Dialog_File_Type_VokabelFile);
            }
        }

        protected FileFilter FileFilterAllFiles
        {
            get
            {
                return new FileFilter(".*", T.Editor_Dialog_File_Type_All);
            }
        }

        /// <summary>
        /// Multiple selection is turned off, so only the first returned file is used; a null result
        /// from the dialog becomes null here.
        /// </summary>
        protected override async Task<IFileReference> SelectFileToOpen()
        {
            IFileReference[] files = await IoC.Resolve<IFileDialogManager>().ShowOpenFileDialogAsync(
                T.Editor_Dialog_File_Open_Title, 
                T.Editor_Dialog_File_Open_OpenButton,
                ActiveFile,
                T.Editor_Dialog_File_Type_VokabelFile,
                OpenFileFilters, 
                false, 
                0);
            if (files != null)
            {
                return files[0];
            }

            return null;
        }

        /// <summary>
        /// The save dialog proposes DefaultFileName and the same file types as opening, without the
        /// all-files entry.
        /// </summary>
        protected override async Task<IFileReference> SelectFileToSave()
        {
            return await IoC.Resolve<IFileDialogManager>().ShowSaveFileDialogAsync(
                T.Editor_Dialog_File_Save_Title, 
                T.Editor_Dialog_File_Save_SaveButton, 
                ActiveFile, 
                DefaultFileName, 
                T.Editor_Dialog_File_Type_VokabelFile, 
                SaveFileFilters,
                0);
        }

        protected override async Task<DialogManagerButton> AskIfDocumentShouldBeSaved()
        {
            return await IoC.Resolve<IDialogManager>().OpenYesNoCancelDialogAsync(
                T.Editor_Dialog_Question_Save_Title, 
                T.Editor_Dialog_Question_Save, 
                T.GeneralButtonYes, 
                T.GeneralButtonNo, 
                T.GeneralButtonCancel, 
                DialogManagerImage.Question, 
                DialogManagerButton.Yes, 
                DialogManagerButton.Cancel);
        }

        /// <summary>
        /// Writing is delegated to the Book, using the stream and cancellation token provided by
        /// the base class.
        /// </summary>
        protected override void SaveDocument(IFileReference filereference, Stream fileStream, CancellationToken cancelToken)
        {
            Document.save(filereference, fileStream, cancelToken);
        }

        /// <summary>
        /// Reads into a new Book instead of the current one, so an exception while reading leaves
        /// Document unchanged.
        /// </summary>
        protected override Object ReadDocument(IFileReference fileReference, Stream fileStream, CancellationToken cancelToken)
        {
            Book newBook = new Book();
            newBook.ReadFile(fileStream, cancelToken);
            return newBook;
        }

        /// <summary>
        /// With askToContinue the user is asked in a Yes/No dialog that defaults to No, and only
        /// Yes yields true. Without it the error is shown without waiting for the dialog, and false
        /// is returned.
        /// </summary>
        protected override async Task<bool> OnSaveError(IFileReference file, Exception exception, bool askToContinue)
        {
            string title = T.Editor_Dialog_File_Save_ErrorTitle;
            string message;

            if (askToContinue)
            {
                message = String.Format(T.Editor_Dialog_File_Save_ErrorMessageAndContinue, file.UserFriendlyFileName, exception.Message);
                DialogManagerButton result =
                    await IoC.Resolve<IDialogManager>().OpenYesNoDialogAsync(
                        title,
                        message,
                        T.GeneralButtonYes,
                        T.GeneralButtonNo,
                        DialogManagerImage.Error,
                        DialogManagerButton.No,
                        DialogManagerButton.No);

                // Returns true if user should try again.
                if (result == DialogManagerButton.Yes)
                {
                    return true;
                }

                return false;
            }
            else
            {
                message = String.Format(T.Editor_Dialog_File_Save_ErrorMessage, file.UserFriendlyFileName, exception.Message);
                // ShowErrorMessageAsync is async void, so this method returns before the message
                // box is closed.
                ShowErrorMessageAsync(title, message);
                return false;
            }
        }

        /// <summary>
        /// Shows the read error without waiting for the dialog, so the base class continues at
        /// once.
        /// </summary>
        protected override void OnReadError(IFileReference file, Exception exception)
        {
            string message = String.Format(T.Editor_Dialog_File_Open_ErrorMessage, file.UserFriendlyFileName, exception.Message);
            ShowErrorMessageAsync(T.Editor_Dialog_File_Open_ErrorTitle, message);
        }

        /// <summary>
        /// async void: callers cannot await it and carry on while the dialog is open.
        /// </summary>
        protected async void ShowErrorMessageAsync(string title, string message)
        {
            await IoC.Resolve<IDialogManager>().OpenOKDialogAsync(title, message, T.GeneralButtonOK, DialogManagerImage.Error);
        }

        #endregion File

        #region Commands

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandOpenExample;

        /// <summary>
        /// Command to open another example.
        /// </summary>
        public RelayCommand CommandOpenExample
        {
            get
            {
                return _CommandOpenExample ?? (_CommandOpenExample = new RelayCommand(ExecuteCommandOpenExample));
            }
        }

        /// <summary>
        /// Ends any edit and asks whether to save first; it stops if VerifyIfSavedAsync returns
        /// false. The example view model gets this document's ObjectId as TargetId, is added to
        /// SharedObjects, and is opened with its own ObjectId as the id passed to OpenView.
        /// </summary>
        private async void ExecuteCommandOpenExample()
        {
            StopEdit();

            if (!await VerifyIfSavedAsync())
            {
                return;
            }

            OpenExampleViewModel openModel = new OpenExampleViewModel();
            openModel.TargetId = ObjectId;

            IoC.Resolve<SharedObjects>().Add(openModel);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.OpenExampleView, openModel, openModel.ObjectId);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandCopy;

        /// <summary>
        /// Holds the copy command.
        /// </summary>
        public RelayCommand CommandCopy
        {
            get
            {
                return _CommandCopy ?? (_CommandCopy = new RelayCommand(ExecuteCommandCopy, CanExecuteCommandCopy));
            }

            private set
            {
                Set(ref _CommandCopy, value);
            }
        }

        /// <summary>
        /// The edit is ended first so uncommitted text in the edited row becomes part of the book
        /// before it is copied.
        /// </summary>
        private void ExecuteCommandCopy()
        {
            StopEdit();
            CopySelection(false);
        }

        /// <summary>
        /// Puts the selected words on the clipboard in two forms under one call: binary data in
        /// VokabelClipboardFormat, which ExecuteCommandPaste reads back, and tab-separated text for
        /// other programs. With deleteSelection the words are then removed from the book and the
        /// rows, which is how cut works.
        /// </summary>
        private void CopySelection(Boolean deleteSelection)
        {
            ByteDataWriter memoryDataWriter = new ByteDataWriter();
            List<Word> wordsToBeDeleted = new List<Word>();
            List<int> selectedPositions = new List<int>();
            // The new-word row is excluded, so only real words are copied.
            MultipleSelectorManager selection = GetSelection(selectedPositions);

            if (selection.getSelectedCount() > 0)
            {
                // Binary layout: the word count first; then, for each word and each of its two
                // languages, the flag, the number of strings and the strings; then the comment.
                // ExecuteCommandPaste reads in exactly this order.
                memoryDataWriter.Add(selection.getSelectedCount());
                // Sorted so the clipboard follows book order whatever order the words were
                // selected in.
                selectedPositions.Sort();

                // Write binary and test data.
                StringBuilder strBuilder = new StringBuilder();
                for (int i = 0; i < selectedPositions.Count; i++)
                {
                    Word word = Document.Words[selectedPositions[i]];

                    strBuilder.Append(word.Words[0].ToString());
                    strBuilder.Append("\t");
                    strBuilder.Append(word.Words[1].ToString());
                    strBuilder.Append("\t");
                    strBuilder.AppendLine(word.Comment);

                    // Each of the two languages of a word is written the same way, with its flag
                    // first and its string count before its strings.
                    for (int j = 0; j < 2; j++)
                    {
                        memoryDataWriter.Add(word.Words[j].Flagged);
                        memoryDataWriter.Add(word.Words[j].Words.Length);
                        foreach (string s in word.Words[j].Words)
                        {
                            memoryDataWriter.Add(s);
                        }
                    }

                    memoryDataWriter.Add(word.Comment);

                    wordsToBeDeleted.Add(word);
                }

                // Binary data and text are set in one call, so a reader gets the same words in
                // either form.
                IoC.Resolve<IClipboardManager>().SetDataAndText(memoryDataWriter.Data, VokabelClipboardFormat, strBuilder.ToString());

                if (deleteSelection)
                {
                    // Words are deleted from the book first, then the rows are removed to match.
                    Document.deleteWords(selection);

                    // Rows are removed from the highest position down so earlier indexes stay
                    // valid. Example: positions [2, 5] remove row 5 first and then row 2; removing
                    // row 2 first would move the old row 5 to index 4.
                    for (int i = selectedPositions.Count - 1; i >= 0; i--)
                    {
                        Words.RemoveAt(selectedPositions[i]);
                    }
                    // Every row from the first removed position onward shifted up, so their
                    // ListIndex and WordPos are renumbered from there to the end.
                    UpdateWordPositions(selectedPositions[0]);
                    OnNumberOfWordsChanged(false);
                }
            }
        }

        public void UpdateUndoRedoState()
        {
            UpdateRedoState();
            UpdateUndoState();
        }

        /// <summary>
        /// Name of the custom clipboard format; CopySelection, ExecuteCommandPaste and
        /// CanExecuteCommandPaste must all use the same value.
        /// </summary>
        private const string VokabelClipboardFormat = "MineraVokabel3";

        /// <summary>
        /// Check if copy command is possible to execute.
        /// </summary>
        /// <returns>True if copy command is possible to execute, false otherwise.</returns>
        private bool CanExecuteCommandCopy()
        {
            // The new-word row alone does not count as a selection, so copy stays disabled when
            // only that row is selected.
            return HasSelection;
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandCopyLanguage0;

        /// <summary>
        /// Get command for copy data in column 0 to clipboard.
        /// </summary>
        public RelayCommand CommandCopyLanguage0
        {
            get
            {
                return _CommandCopyLanguage0 ?? (_CommandCopyLanguage0 = new RelayCommand(ExecuteCommandCopyLanguage0, CanExecuteCommandCopyLanguage0));
            }
        }

        private bool CanExecuteCommandCopyLanguage0()
        {
            return HasSelection;
        }

        private void ExecuteCommandCopyLanguage0()
        {
            CopyColumn(ColumnLanguage0Text);
        }

        /// <summary>
        /// Column ids. ColumnNone is reported while column selection is disabled. 0 and 1 also
        /// serve as indexes into Word.Words, which CopyColumn relies on, and any other id is
        /// treated as the comment.
        /// </summary>
        internal const int ColumnNone = -1;
        internal const int ColumnLanguage0Text = 0;
        internal const int ColumnLanguage1Text = 1;
        internal const int ColumnComment = 2;

        /// <summary>
        /// Copies one column of the selected words as plain text, one line per word in book order.
        /// No binary data is set, so pasting it back goes through the text path.
        /// </summary>
        private void CopyColumn(int columnid)
        {
            StopEdit();

            List<int> selectedPositions = new List<int>();
            GetSelection(selectedPositions);

            // Nothing is placed on the clipboard when no real word is selected.
            if (selectedPositions.Count > 0)
            {
                selectedPositions.Sort();

                StringBuilder txt = new StringBuilder();
                for (int i = 0; i < selectedPositions.Count; i++)
                {
                    Word word = Document.Words[selectedPositions[i]];

                    // Language columns index Word.Words directly with the column id.
                    if (columnid == ColumnLanguage0Text || columnid == ColumnLanguage1Text)
                    {
                        txt.AppendLine(word.Words[columnid].ToString());
                    }
                    else
                    {
                        txt.AppendLine(word.Comment);
                    }
                }

                IoC.Resolve<IClipboardManager>().SetText(txt.ToString());
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandCopyLanguage1;

        /// <summary>
        /// Get command for copy data in column 1 to clipboard.
        /// </summary>
        public RelayCommand CommandCopyLanguage1
        {
            get
            {
                return _CommandCopyLanguage1 ?? (_CommandCopyLanguage1 = new RelayCommand(ExecuteCommandCopyLanguage1, CanExecuteCommandCopyLanguage1));
            }
        }

        private bool CanExecuteCommandCopyLanguage1()
        {
            return HasSelection;
        }

        private void ExecuteCommandCopyLanguage1()
        {
            CopyColumn(ColumnLanguage1Text);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandCopyNotes;

        /// <summary>
        /// Get command for copy data in notes to clipboard.
        /// </summary>
        public RelayCommand CommandCopyNotes
        {
            get
            {
                return _CommandCopyNotes ?? (_CommandCopyNotes = new RelayCommand(ExecuteCommandCopyNotes, CanExecuteCommandCopyNotes));
            }
        }

        private bool CanExecuteCommandCopyNotes()
        {
            return HasSelection;
        }

        private void ExecuteCommandCopyNotes()
        {
            CopyColumn(ColumnComment);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandPasteLanguage0;

        /// <summary>
        /// Get command for paste data in language 0 from clipboard.
        /// </summary>
        public RelayCommand CommandPasteLanguage0
        {
            get { return _CommandPasteLanguage0 ?? (_CommandPasteLanguage0 = new RelayCommand(ExecuteCommandPasteLanguage0, CanExecuteCommandPasteLanguage0)); }
        }

        private bool CanExecuteCommandPasteLanguage0()
        {
            return CanExecuteCommandPaste();
        }

        private void ExecuteCommandPasteLanguage0()
        {
            PasteSingleColumn(ColumnLanguage0Text);
        }

        /// <summary>
        /// Pastes one line per clipboard line into a single column. Each line is cut at its first
        /// tab or carriage return, and lines that are empty or whitespace are dropped. Example:
        /// "cat\tkatt\r\ndog\r\n" splits into "cat\tkatt\r", "dog\r" and "", which yield "cat" and
        /// "dog".
        /// </summary>
        private void PasteSingleColumn(int columnId)
        {
            StopEdit();

            List<string> textLines = new List<string>();

            if (IoC.Resolve<IClipboardManager>().ContainsText())
            {
                string text = IoC.Resolve<IClipboardManager>().GetText();
                // Splitting on "\n" alone leaves the "\r" of Windows line ends, which the tab/CR
                // splitter below removes.
                var linearray = text.Split("\n".ToArray());
                var splitter = new char[] { '\t', '\r' };

                foreach (var lineS in linearray)
                {
                    // Split with a limit of 2, so element 0 is the text before the first tab or
                    // carriage return.
                    string str = lineS.Split(splitter, 2)[0];
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        textLines.Add(str);
                    }
                }
            }

            if (textLines.Count > 0)
            {
                // The lines are inserted at the selected row index into the chosen column; the
                // rows are then rebuilt, keeping the current new-word row.
                Document.insertLines(textLines.ToArray(), SelectedWordListIndex, columnId);
                UpdateWordList();
                OnNumberOfWordsChanged(true);
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandPasteLanguage1;

        /// <summary>
        /// Get command for paste data in language 1 from clipboard.
        /// </summary>
        public RelayCommand CommandPasteLanguage1
        {
            get { return _CommandPasteLanguage1 ?? (_CommandPasteLanguage1 = new RelayCommand(ExecuteCommandPasteLanguage1, CanExecuteCommandPasteLanguage1)); }
        }

        private bool CanExecuteCommandPasteLanguage1()
        {
            return CanExecuteCommandPaste();
        }

        private void ExecuteCommandPasteLanguage1()
        {
            PasteSingleColumn(ColumnLanguage1Text);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandPasteNotes;

        /// <summary>
        /// Get command for paste data in notes from clipboard.
        /// </summary>
        public RelayCommand CommandPasteNotes
        {
            get { return _CommandPasteNotes ?? (_CommandPasteNotes = new RelayCommand(ExecuteCommandPasteNotes, CanExecuteCommandPasteNotes)); }
        }

        private bool CanExecuteCommandPasteNotes()
        {
            return CanExecuteCommandPaste();
        }

        private void ExecuteCommandPasteNotes()
        {
            PasteSingleColumn(ColumnComment);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStartTextImportWizard;

        /// <summary>
        /// Get clipboard text and start an import wizard for it.
        /// </summary>
        public RelayCommand CommandStartTextImportWizard
        {
            get { return _CommandStartTextImportWizard ?? (_CommandStartTextImportWizard = new RelayCommand(ExecuteCommandStartTextImportWizard, CanExecuteCommandStartTextImportWizard)); }
        }

        private bool CanExecuteCommandStartTextImportWizard()
        {
            return CanExecuteCommandPaste();
        }

        /// <summary>
        /// The import wizard receives this document's ObjectId and the raw clipboard text, and is
        /// added to SharedObjects before its view is opened under the wizard's own ObjectId.
        /// </summary>
        private void ExecuteCommandStartTextImportWizard()
        {
            if (IoC.Resolve<IClipboardManager>().ContainsText())
            {
                string text = IoC.Resolve<IClipboardManager>().GetText();
                TextImportWizardViewModel importViewModel = new TextImportWizardViewModel(ObjectId, text);

                IoC.Resolve<SharedObjects>().Add(importViewModel);
                IoC.Resolve<IViewOpener>().OpenView(ViewTypes.TextImportWizardView, importViewModel, importViewModel.ObjectId);
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandPaste;

        /// <summary>
        /// Holds the paste command.
        /// </summary>
        public RelayCommand CommandPaste
        {
            get
            {
                return _CommandPaste ?? (_CommandPaste = new RelayCommand(ExecuteCommandPaste, CanExecuteCommandPaste));
            }

            private set
            {
                Set(ref _CommandPaste, value);
            }
        }

        /// <summary>
        /// Prefers the binary clipboard format and falls back to text. importData is cleared only
        /// after a full binary read, so missing data or an exception while reading leads to the
        /// text path. On the Windows desktop, text goes through the import wizard; elsewhere it is
        /// parsed here as tab-separated rows.
        /// </summary>
        private void ExecuteCommandPaste()
        {
            StopEdit();

            List<Word> wordsToBeAdded = new List<Word>();
            bool importData = true;

            if (IoC.Resolve<IClipboardManager>().ContainsData(VokabelClipboardFormat))
            {
                try
                {
                    // GetData may return something other than a byte array, which the cast turns
                    // into null and sends to the text path.
                    byte[] data = IoC.Resolve<IClipboardManager>().GetData(VokabelClipboardFormat) as byte[];

                    if (data != null)
                    {
                        ByteDataReader memoryDataReader = new ByteDataReader(data);

                        // Reads back the layout written by CopySelection: the count, then for each
                        // word and each language the flag, the string count and the strings, then
                        // the comment.
                        int numWords = memoryDataReader.ReadInt32();
                        bool[] flags = new bool[2];
                        string[][] strings = new string[2][];
                        for (int i = 0; i < numWords; i++)
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                flags[j] = memoryDataReader.ReadBool();
                                int stringNum = memoryDataReader.ReadInt32();
                                // A new array for each word, so reusing the outer arrays across
                                // words never overwrites strings of units already built.
                                strings[j] = new string[stringNum];

                                for (int k = 0; k < stringNum; k++)
                                {
                                    strings[j][k] = memoryDataReader.ReadString();
                                }
                            }

                            string comment = memoryDataReader.ReadString();

                            // The flags and strings read above become two WordUnits plus the
                            // comment, in language 0 then language 1 order.
                            Word newWord = new Word(new WordUnit(strings[0], flags[0]), new WordUnit(strings[1], flags[1]), comment);
                            wordsToBeAdded.Add(newWord);
                        }

                        importData = false;
                    }
                }
                catch (Exception)
                {
                    // Silent fail. Word type may not be correct.
                    wordsToBeAdded.Clear();
                }
            }

            if (importData)
            {
                if (IoC.Resolve<IClipboardManager>().ContainsText())
                {
                    if (Platform.IsWindowsDesktop)
                    {
                        // The wizard takes over the text, so nothing is added here.
                        ExecuteCommandStartTextImportWizard();
                        return;
                    }
                    else
                    {
                        string text = IoC.Resolve<IClipboardManager>().GetText();

                        // Non-desktop parsing: rows end at CR or LF and columns are split at tabs
                        // into at most three parts.
                        char[] lineSplitter = { '\r', '\n' };
                        char[] columnSplitter = { '\t' };

                        if (!string.IsNullOrEmpty(text))
                        {
                            int pos = 0;
                            bool lastFound = false;

                            do
                            {
                                // Example: "a\tb\r\nc\td\te" gives the row "a\tb". The position
                                // then lands on the LF, which gives an empty row that is skipped,
                                // and the last row "c\td\te" gives a word with the comment "e".
                                int endPosOfRow = text.IndexOfAny(lineSplitter, pos);
                                if (endPosOfRow < 0)
                                {
                                    // With no further line end the rest of the text is the final
                                    // row, and lastFound ends the loop after it.
                                    endPosOfRow = text.Length;
                                    lastFound = true;

                                    if (endPosOfRow < pos)
                                    {
                                        endPosOfRow = pos;
                                    }
                                }

                                string row = text.Substring(pos, endPosOfRow - pos);
                                // Skips exactly one separator character; the second character of a
                                // CRLF pair produces an empty row, which the check below ignores.
                                pos = endPosOfRow + 1;

                                if (row.Length > 0)
                                {
                                    // Limit 3 keeps any further tabs inside the comment; a row
                                    // without a tab yields one column and is ignored.
                                    string[] columns = row.Split(columnSplitter, 3);
                                    if (columns.Length == 2)
                                    {
                                        wordsToBeAdded.Add(new Word(columns[0], columns[1]));
                                    }
                                    else if (columns.Length == 3)
                                    {
                                        wordsToBeAdded.Add(new Word(columns[0], columns[1], false, false, columns[2]));
                                    }
                                }
                            }
                            while (!lastFound && pos < text.Length);
                        }
                    }
                }
            }

            if (wordsToBeAdded.Count > 0)
            {
                // The words are added to the book; the full rebuild below then creates rows for
                // all book words, including the pasted ones.
                Document.addWords(wordsToBeAdded, false);
                Stopwatch s = new Stopwatch();
                s.Start();

                List<WordViewModel> wordsToAdd = new List<WordViewModel>();
                for (int i = 0; i < wordsToBeAdded.Count; i++)
                {
                    wordsToAdd.Add(new WordViewModel(this, i, i));
                }

                s.Restart();
                _Words.AddRange(wordsToAdd);

                UpdateWordList(true);
                OnNumberOfWordsChanged(true);
            }
        }

        /// <summary>
        /// Keeps IsQuizzable current after words are added or removed. After adding it is
        /// re-checked only while it is false, and after removing only while it is true; the other
        /// two cases keep the cached value. Undo/redo, quiz commands and the status bar are
        /// refreshed every time.
        /// </summary>
        private void OnNumberOfWordsChanged(bool wordsWereAdded)
        {
            if (wordsWereAdded && !IsQuizzable)
            {
                IsQuizzable = Document.isQuizzable();
            }
            else if (!wordsWereAdded && IsQuizzable)
            {
                IsQuizzable = Document.isQuizzable();
            }

            UpdateUndoRedoState();
            NotifyStartQuizEnabilityChanged();
            UpdateEditorStatusText();
        }

        /// <summary>
        /// Check if paste command is possible to execute.
        /// </summary>
        /// <returns>True if paste command is possible to execute, false otherwise.</returns>
        private bool CanExecuteCommandPaste()
        {
            // In design mode paste is always shown as enabled.
            if (IsInDesignModeStatic)
            {
                return true;
            }

            // Any text, or data in the custom format, enables paste. The text case covers both the
            // wizard and the plain parsing in ExecuteCommandPaste.
            if (IoC.Resolve<IClipboardManager>().ContainsText())
            {
                return true;
            }

            if (IoC.Resolve<IClipboardManager>().ContainsData(VokabelClipboardFormat))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandCut;

        /// <summary>
        /// Holds the cut command.
        /// </summary>
        public RelayCommand CommandCut
        {
            get
            {
                return _CommandCut ?? (_CommandCut = new RelayCommand(ExecuteCommandCut, CanExecuteCommandCut));
            }

            private set
            {
                Set(ref _CommandCut, value);
            }
        }

        private void ExecuteCommandCut()
        {
            StopEdit();
            // Cut is copy plus deletion of the copied words.
            CopySelection(true);
        }

        /// <summary>
        /// Check if cut command is possible to execute.
        /// </summary>
        /// <returns>True if cut command is possible to execute, false otherwise.</returns>
        private bool CanExecuteCommandCut()
        {
            return HasSelection;
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandAbout;

        /// <summary>
        /// Holds command for about message.
        /// </summary>
        public RelayCommand CommandAbout
        {
            get
            {
                return _CommandAbout ?? (_CommandAbout = new RelayCommand(ExecuteCommandAbout));
            }

            private set
            {
                Set(ref _CommandAbout, value);
            }
        }

        private void ExecuteCommandAbout()
        {
            StopEdit();
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.AboutView, null, null);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandShowSettings;

        /// <summary>
        /// Holds command for showing settings.
        /// </summary>
        public RelayCommand CommandShowSettings
        {
            get
            {
                return _CommandShowSettings ?? (_CommandShowSettings = new RelayCommand(ExecuteCommandShowSettings));
            }

            private set
            {
                Set(ref _CommandShowSettings, value);
            }
        }

        private void ExecuteCommandShowSettings()
        {
            StopEdit();
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.SettingsView, Settings, null);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandShowQuizSettings;

        /// <summary>
        /// Holds command for showing quiz settings.
        /// </summary>
        public RelayCommand CommandShowQuizSettings
        {
            get
            {
                return _CommandShowQuizSettings ?? (_CommandShowQuizSettings = new RelayCommand(ExecuteCommandShowQuizSettings));
            }

            private set
            {
                Set(ref _CommandShowQuizSettings, value);
            }
        }

        /// <summary>
        /// On the Windows desktop the settings view gets a quiz settings object with auto save
        /// turned off and this document's language names; on other platforms the view is opened
        /// with null data.
        /// </summary>
        private void ExecuteCommandShowQuizSettings()
        {
            StopEdit();

            QuizSettingsViewModel dataObject = null;
            if (Platform.IsWindowsDesktop)
            {
                dataObject = new QuizSettingsViewModel();
                dataObject.ReadSettingsAndInit();
                dataObject.AllowAutoSave = false;
                dataObject.Language0String = Document.Language0;
                dataObject.Language1String = Document.Language1;
            }

            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.QuizSettingsView, dataObject, null);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandUndo;

        /// <summary>
        /// Get command for Undo.
        /// </summary>
        public RelayCommand CommandUndo
        {
            get
            {
                return _CommandUndo ?? (_CommandUndo = new RelayCommand(ExecuteCommandUndoCommand, CanExecuteCommandUndoCommand));
            }
        }

        private bool CanExecuteCommandUndoCommand()
        {
            return Document.canUndo();
        }

        /// <summary>
        /// Ends any edit and undoes one step in the book, then rebuilds the rows. It selects the
        /// index returned by undo, or the new-word row when that index is negative or past the end;
        /// for example, -1 with 10 rows selects row 9. It then refreshes the command states and
        /// scrolls to the selection.
        /// </summary>
        private void ExecuteCommandUndoCommand()
        {
            StopEdit();

            // Checked again because this method is also called from OnKeyPress, which does not go
            // through CanExecute.
            if (!Document.canUndo())
            {
                return;
            }

            int newSelectionIndex = Document.undo();
            // Rebuilt without reset, so text in the new-word row survives the undo.
            UpdateWordList();

            if (newSelectionIndex >= 0 && newSelectionIndex < Words.Count)
            {
                SelectedWordListIndex = newSelectionIndex;
            }
            else
            {
                SelectedWordListIndex = Words.Count - 1;
            }

            UpdateUndoRedoState();

            if (ScrollIntoView != null)
            {
                ScrollIntoView(SelectedWord);
            }
        }

        public void UpdateUndoState()
        {
            CommandUndo.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandRedo;

        /// <summary>
        /// Get command for Redo.
        /// </summary>
        public RelayCommand CommandRedo
        {
            get
            {
                return _CommandRedo ?? (_CommandRedo = new RelayCommand(ExecuteCommandRedoCommand, CanExecuteCommandRedoCommand));
            }
        }

        private bool CanExecuteCommandRedoCommand()
        {
            return Document.canRedo();
        }

        private void ExecuteCommandRedoCommand()
        {
            StopEdit();

            if (!Document.canRedo())
            {
                return;
            }

            int newSelectionIndex = Document.redo();
            UpdateWordList();

            if (newSelectionIndex >= 0 && newSelectionIndex < Words.Count)
            {
                SelectedWordListIndex = newSelectionIndex;
            }
            else
            {
                SelectedWordListIndex = Words.Count - 1;
            }

            UpdateUndoRedoState();

            if (ScrollIntoView != null)
            {
                ScrollIntoView(SelectedWord);
            }
        }

        public void UpdateRedoState()
        {
            CommandRedo.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandShowDocumentProperties;

        /// <summary>
        /// Holds command for opening document properties.
        /// </summary>
        public RelayCommand CommandShowDocumentProperties
        {
            get
            {
                return _CommandShowDocumentProperties ?? (_CommandShowDocumentProperties = new RelayCommand(ExecuteCommandShowDocumentProperties));
            }
        }

        /// <summary>
        /// On Universal Windows the properties view is opened with this document's ObjectId; on
        /// other platforms with a null id.
        /// </summary>
        private void ExecuteCommandShowDocumentProperties()
        {
            VokabelDocumentHeaderViewModel dataObject = new VokabelDocumentHeaderViewModel(Document);
            
            if (Platform.IsUniversalWindows)
            {
                IoC.Resolve<IViewOpener>().OpenView(ViewTypes.DocumentProperites, dataObject, ObjectId);
            }
            else
            {
                IoC.Resolve<IViewOpener>().OpenView(ViewTypes.DocumentProperites, dataObject, null);
            }
        }

        #endregion Commands

        #region Selection

        /// <summary>
        /// Reacts to every selection change. The cached selection is dropped first, so every
        /// CanExecute check and row query below reads the new selection.
        /// </summary>
        private void _SelectionManager_SelectionChanged(object sender, EventArgs e)
        {
            ClearCachedSelection();

            CommandDeleteItems.RaiseCanExecuteChanged();
            CommandMoveUp.RaiseCanExecuteChanged();
            CommandMoveDown.RaiseCanExecuteChanged();
            CommandCopy.RaiseCanExecuteChanged();
            CommandLookUpOnlineSearch.RaiseCanExecuteChanged();
            CommandLookUpOnlineSearch0.RaiseCanExecuteChanged();
            CommandLookUpOnlineSearch1.RaiseCanExecuteChanged();
            CommandLookUpOnlineSearchComment.RaiseCanExecuteChanged();
            CommandLookUpOnlineTranslate.RaiseCanExecuteChanged();
            CommandLookUpOnlineTranslate0.RaiseCanExecuteChanged();
            CommandLookUpOnlineTranslate1.RaiseCanExecuteChanged();
            CommandLookUpOnlineTranslateComment.RaiseCanExecuteChanged();
            CommandCopyLanguage0.RaiseCanExecuteChanged();
            CommandCopyLanguage1.RaiseCanExecuteChanged();
            CommandCopyNotes.RaiseCanExecuteChanged();
            CommandCut.RaiseCanExecuteChanged();
            CommandSetStars.RaiseCanExecuteChanged();
            CommandClearStars.RaiseCanExecuteChanged();
            CommandToggleStars.RaiseCanExecuteChanged();
            CommandSetStarsLanguage0.RaiseCanExecuteChanged();
            CommandSetStarsLanguage1.RaiseCanExecuteChanged();
            CommandClearStarsLanguage0.RaiseCanExecuteChanged();
            CommandClearStarsLanguage1.RaiseCanExecuteChanged();
            CommandToggleStarsLanguage0.RaiseCanExecuteChanged();
            CommandToggleStarsLanguage1.RaiseCanExecuteChanged();
            CommandSwapLanguageData.RaiseCanExecuteChanged();

            // HasSelection and HasMultiSelection are computed properties, so bindings are told to
            // re-read them.
            RaisePropertyChanged(() => HasSelection);
            RaisePropertyChanged(() => HasMultiSelection);

            // With nothing selected at all, every row is simply marked unselected. Otherwise rows
            // forget their known state and ask again through IsWordSelected when needed.
            if (!HasSelectionIncludingNewWord)
            {
                foreach (WordViewModel word in Words)
                {
                    word.IsSelected = false;
                }
            }
            else
            {
                foreach (WordViewModel word in Words)
                {
                    word.ClearIsSelectedStateKnown();
                }
            }

            UpdateEditorStatusText();
        }

        /// <summary>
        /// Looked up in a hash set of word positions. The set is built once after each selection
        /// change, so many rows asking in turn do not each walk the selection manager.
        /// </summary>
        internal bool IsWordSelected(WordViewModel word)
        {
            return CachedSelectedPositionsSet.Contains(word.WordPos);
        }

        #region Cached Selection

        /// <summary>
        /// Each of these three getters builds all three caches together when its own field is null,
        /// so the list, the set and the manager always come from the same selection.
        /// </summary>
        private HashSet<int> CachedSelectedPositionsSet
        {
            get
            {
                if (_CachedSelectedPositionsSet == null)
                {
                    CreateCachedSelection();
                }

                return _CachedSelectedPositionsSet;
            }
        }

        private List<int> CachedSelectedPositions
        {
            get
            {
                if (_CachedSelectedPositions == null)
                {
                    CreateCachedSelection();
                }

                return _CachedSelectedPositions;
            }
        }

        private MultipleSelectorManager CachedSelectionManager
        {
            get
            {
                if (_CachedSelectionManager == null)
                {
                    CreateCachedSelection();
                }

                return _CachedSelectionManager;
            }
        }

        /// <summary>
        /// Holds current selection positions.
        /// </summary>
        private List<int> _CachedSelectedPositions;

        /// <summary>
        /// Holds current selection manager.
        /// </summary>
        private MultipleSelectorManager _CachedSelectionManager;

        /// <summary>
        /// Holds current selection set.
        /// </summary>
        private HashSet<int> _CachedSelectedPositionsSet;

        /// <summary>
        /// Unlike most callers of GetSelection, the cache includes the new-word row, so that row
        /// can also report itself as selected.
        /// </summary>
        private void CreateCachedSelection()
        {
            _CachedSelectedPositions = new List<int>();
            _CachedSelectionManager = GetSelection(_CachedSelectedPositions, true);
            _CachedSelectedPositionsSet = new HashSet<int>();
            foreach (int i in _CachedSelectedPositions)
            {
                _CachedSelectedPositionsSet.Add(i);
            }
        }

        /// <summary>
        /// Nulling all three fields makes the next read of any cached getter rebuild them from the
        /// current selection manager.
        /// </summary>
        private void ClearCachedSelection()
        {
            _CachedSelectedPositions = null;
            _CachedSelectionManager = null;
            _CachedSelectedPositionsSet = null;
        }

        #endregion

        /// <summary>
        /// Counts every selected row, including the new-word row. Example: the new-word row plus
        /// one word gives 2 and returns true, although HasSelection would count only one real word.
        /// </summary>
        public bool HasMultiSelection
        {
            get
            {
                if (_SelectionManager == null || !_SelectionManager.HasSelection)
                {
                    return false;
                }

                if (_SelectionManager.SelectionCount > 1)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True when more than one row is selected, or when the single selected row is not the
        /// new-word row. The new-word row alone therefore does not count as a selection.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                if (_SelectionManager == null || !_SelectionManager.HasSelection)
                {
                    return false;
                }

                if (_SelectionManager.SelectionCount > 1)
                {
                    return true;
                }

                if (!_SelectionManager.Contains(NewWordViewObject))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True for any selection, including one that holds only the new-word row.
        /// </summary>
        public bool HasSelectionIncludingNewWord
        {
            get
            {
                if (_SelectionManager == null || !_SelectionManager.HasSelection)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Collects the selected rows' WordPos values into selectedPositions, in the order the
        /// selection manager returns them, so callers sort them when order matters. It also returns
        /// a MultipleSelectorManager sized Words.Count with the same positions marked. With
        /// includeNewWord false the new-word row is skipped and an empty result is returned when
        /// HasSelection is false.
        /// </summary>
        private MultipleSelectorManager GetSelection(List<int> selectedPositions, Boolean includeNewWord = false)
        {
            MultipleSelectorManager selection = new MultipleSelectorManager(Words.Count);

            if (!includeNewWord)
            {
                if (!HasSelection)
                {
                    return selection;
                }
            }
            else
            {
                if (!HasSelectionIncludingNewWord)
                {
                    return selection;
                }
            }

            // Enumerates the external selection manager directly, so its elements are assumed to
            // be WordViewModel rows.
            foreach (WordViewModel word in SelectionManager)
            {
                if (includeNewWord || !word.IsNewWord)
                {
                    selection.toggleSelection(word.WordPos);
                    selectedPositions.Add(word.WordPos);
                }
            }

            return selection;
        }

        /// <summary>
        /// Renumbers from firstPos through the last row.
        /// </summary>
        private void UpdateWordPositions(int firstPos)
        {
            UpdateWordPositions(firstPos, Words.Count - 1);
        }

        /// <summary>
        /// Sets ListIndex for every row in range, including the new-word row, but WordPos only for
        /// real words. Example: 5 rows (4 words plus the new-word row) and firstPos 1 give
        /// ListIndex 1 to 4 and WordPos 1 to 3. A negative firstPos starts at 0 and a too-large
        /// lastPos stops at the last row.
        /// </summary>
        private void UpdateWordPositions(int firstPos, int lastPos)
        {
            // Allow pos to reach number of element.
            if (lastPos >= Words.Count - 1)
            {
                lastPos = Words.Count - 1;
            }

            if (firstPos < 0)
            {
                firstPos = 0;
            }

            // Set ListIndex to pos.
            for (int i = firstPos; i <= lastPos; i++)
            {
                Words[i].ListIndex = i;
            }

            // Set WordPos to ListIndex.
            if (lastPos >= Words.Count - 1)
            {
                // The new-word row has no book index, so the WordPos loop stops one row before the
                // end when the range reaches the last row.
                lastPos = Words.Count - 2;
            }

            // Set WordPos to pos.
            for (int i = firstPos; i <= lastPos; i++)
            {
                Words[i].WordPos = i;
            }
        }

        #endregion Selection

        #region Column

        /// <summary>
        /// Backing field.
        /// </summary>
        private bool _IsColumnSelectionPossible;

        public bool IsColumnSelectionPossible
        {
            get
            {
                return _IsColumnSelectionPossible;
            }

            set
            {
                if (Set(ref _IsColumnSelectionPossible, value))
                {
                    // SelectedColumn's getter depends on this flag, so its change is announced
                    // too.
                    RaisePropertyChanged("SelectedColumn");
                    UpdateElementsAffectedByColumnSelection();
                }
            }
        }

        /// <summary>
        /// Back field for binding object.
        /// </summary>
        private int _SelectedColumn;

        /// <summary>
        /// Reads ColumnNone while column selection is disabled, whatever value is stored. The
        /// setter ignores values outside 0 to MaxColumn, so an increment past the comment column
        /// leaves the column unchanged.
        /// </summary>
        public int SelectedColumn
        {
            get
            {
                if (!IsColumnSelectionPossible)
                {
                    return ColumnNone;
                }

                return _SelectedColumn;
            }

            set
            {
                if (value >= 0 && value <= MaxColumn)
                {
                    if (Set(ref _SelectedColumn, value))
                    {
                        UpdateElementsAffectedByColumnSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Checks number of words that should be shown for each column.
        /// </summary>
        private void UpdateElementsAffectedByColumnSelection()
        {
            // Selected rows are told about the column change only while SelectedWordListIndex
            // points at a row.
            if (IsSelectionValid)
            {
                foreach (WordViewModel word in Words)
                {
                    if (word.IsSelected)
                    {
                        word.NotifyColumnSelectionChanged();
                    }
                }
            }

            // The general star commands are disabled on the comment column, so they re-query
            // whenever the column changes.
            CommandSetStars.RaiseCanExecuteChanged();
            CommandClearStars.RaiseCanExecuteChanged();
            CommandToggleStars.RaiseCanExecuteChanged();
        }

        private const int MaxColumn = 2;

        /// <summary>
        /// Moves one column left and stops at column 0; it does nothing while column selection is
        /// disabled.
        /// </summary>
        public void PreviousColumn()
        {
            if (!IsColumnSelectionPossible)
            {
                return;
            }

            if (SelectedColumn > 0)
            {
                SelectedColumn--;
            }
        }

        /// <summary>
        /// Moves one column right. Values beyond MaxColumn are rejected by the SelectedColumn
        /// setter, so the comment column is the last reachable one.
        /// </summary>
        public void NextColumn()
        {
            if (!IsColumnSelectionPossible)
            {
                return;
            }

            if (SelectedColumn < (MaxColumn + 2))
            {
                SelectedColumn++;
            }
        }

        public bool IsColumnLanguage0Selected()
        {
            return SelectedColumn == ColumnLanguage0Text;
        }

        public bool IsColumnLanguage1Selected()
        {
            return SelectedColumn == ColumnLanguage1Text;
        }

        public bool IsColumnCommentSelected()
        {
            return SelectedColumn == ColumnComment;
        }

        #endregion Column

        #region Edit

        /// <summary>
        /// Back field for binding object.
        /// </summary>
        private int _SelectedWordListIndex;

        /// <summary>
        /// Set or gets current selecten list position. If no word is selected, -1 is returned.
        /// </summary>
        public int SelectedWordListIndex
        {
            get
            {
                return _SelectedWordListIndex;
            }

            // Ends any edit before moving, so the old row commits its text first. The old row is
            // captured before the change, so both the old and the new row get a column-selection
            // notification.
            set
            {
                StopEdit();
                WordViewModel oldWord = SelectedWord;

                if (Set(ref _SelectedWordListIndex, value))
                {
                    RaisePropertyChanged(() => IsSelectionValid);

                    WordViewModel newWord = SelectedWord;

                    if (oldWord != null)
                    {
                        oldWord.NotifyColumnSelectionChanged();
                    }

                    if (newWord != null)
                    {
                        newWord.NotifyColumnSelectionChanged();
                    }
                }
            }
        }

        /// <summary>
        /// True for any index inside the rows, the new-word row included; -1 means no selected row.
        /// </summary>
        public bool IsSelectionValid
        {
            get
            {
                if (SelectedWordListIndex >= 0 && SelectedWordListIndex < Words.Count)
                {
                    return true;
                }

                return false;
            }
        }

        public WordViewModel SelectedWord
        {
            get
            {
                if (IsSelectionValid)
                {
                    return Words[SelectedWordListIndex];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Checks if current word is in edit mode.
        /// </summary>
        /// <returns>Return true of current word is in edit mode, false otherwise.</returns>
        public bool IsEditing
        {
            // Reports the selected row's edit state; with no valid selection it is false.
            get
            {
                WordViewModel word = this.SelectedWord;

                if (word == null)
                {
                    return false;
                }

                return word.IsEditing;
            }
        }

        /// <summary>
        /// Ends the running edit or starts one on the selected row; used for Enter and F2 when not
        /// editing.
        /// </summary>
        public void ToggleEdit()
        {
            if (IsEditing)
            {
                StopEdit();
            }
            else
            {
                StartEdit(SelectedWordListIndex);
            }
        }

        /// <summary>
        /// Ends any current edit, then puts row index into edit mode. Focus goes to the first
        /// string of the selected column, with ColumnNone treated as language 0. A charToAdd other
        /// than '\0' is appended to that field first, so a typed key starts the edit with that
        /// character already entered.
        /// </summary>
        public void StartEdit(int index, char charToAdd = '\0')
        {
            StopEdit();

            // Nothing starts while editing is switched off, which is the selection mode.
            if (!IsEditingPossible)
            {
                return;
            }

            if (index >= 0 && index < Words.Count)
            {
                // Selecting the row first also ends any edit again and notifies both the old and
                // new row about the column.
                SelectedWordListIndex = index;

                Words[index].StartEdit();
                // Remembered so StopEdit and the synonym-button update know which row is in edit
                // mode.
                _ActiveWordEdit = Words[index];

                if ((SelectedColumn == ColumnLanguage0Text) || (SelectedColumn == ColumnNone))
                {
                    if (charToAdd != '\0')
                    {
                        Words[index].Language0Strings[0].Text += charToAdd.ToString();
                    }

                    Words[index].Language0Strings[0].HasFocus = true;
                }
                else if (SelectedColumn == ColumnLanguage1Text)
                {
                    if (charToAdd != '\0')
                    {
                        Words[index].Language1Strings[0].Text += charToAdd.ToString();
                    }

                    Words[index].Language1Strings[0].HasFocus = true;
                }
                else
                {
                    // Any column other than language 0 or 1 means the comment field.
                    if (charToAdd != '\0')
                    {
                        Words[index].Comment.Text += charToAdd.ToString();
                    }

                    Words[index].Comment.HasFocus = true;
                }
            }
        }

        /// <summary>
        /// Backing field.
        /// </summary>
        private bool _ListHasFocus;

        /// <summary>
        /// Gets or sets if list has focus. If not, all elements in list should be unselected.
        /// </summary>
        public bool ListHasFocus
        {
            // Two-state flag raised to the view. Setting it false and then true in a row produces
            // two changes, which the edit methods use to push keyboard focus back to the list.
            get
            {
                return _ListHasFocus;
            }

            set
            {
                Set(ref _ListHasFocus, value);
            }
        }

        /// <summary>
        /// The row currently in edit mode, or null; StopEdit and CancelEdit clear it when editing
        /// ends.
        /// </summary>
        private WordViewModel _ActiveWordEdit;

        /// <summary>
        /// rowCountBefore records the row count before the row's StopEdit runs. If stopping the placeholder's
        /// edit added a word, the count changes and editing continues in the new empty placeholder,
        /// so several words can be typed in a row.
        /// </summary>
        public void StopEdit()
        {
            // With no remembered edit row, or a row no longer in edit mode, there is nothing to
            // stop.
            if (_ActiveWordEdit != null)
            {
                if (_ActiveWordEdit.IsEditing)
                {
                    // Captured before the row's StopEdit, so the check below still knows that the
                    // edit was in the new-word row.
                    bool stopNewPosWordEdit = _ActiveWordEdit.IsNewWord;

                    int rowCountBefore = Words.Count;

                    if (!stopNewPosWordEdit || (rowCountBefore == Words.Count))
                    {
                        // Go back to selection mode whilst stopping edit.
                        // This is to make sure that controls that are removed from
                        // the kayboard focus is not active anymore.
                        ListHasFocus = false;
                        ListHasFocus = true;
                    }

                    // The row commits its own text here. For the new-word row that can add a word
                    // to the book and the row list, which the count comparison below detects.
                    _ActiveWordEdit.StopEdit();

                    if (stopNewPosWordEdit && (rowCountBefore != Words.Count))
                    {
                        // A word was added from the new-word row, so editing continues in the
                        // fresh new-word row at the first language column.
                        SelectedWordListIndex = Words.Count - 1;
                        SelectedColumn = ColumnLanguage0Text;

                        StartEdit(SelectedWordListIndex);
                    }
                    else
                    {
                        // Go back to tree mode.
                        ListHasFocus = false;
                        // Focus goes back to the list as in the branch above, and the edit row is
                        // forgotten.
                        ListHasFocus = true;

                        _ActiveWordEdit = null;
                    }

                    // A committed edit can change whether the book can be quizzed, so the value
                    // and the quiz commands are refreshed.
                    IsQuizzable = Document.isQuizzable();
                    NotifyStartQuizEnabilityChanged();
                }
            }
        }

        /// <summary>
        /// Cancels the edit on the selected row, which is assumed to be the edited one, after
        /// pushing focus back to the list; with no valid selection nothing happens.
        /// </summary>
        public void CancelEdit()
        {
            if (IsSelectionValid)
            {
                ListHasFocus = false;
                ListHasFocus = true;

                SelectedWord.CancelEdit();
                _ActiveWordEdit = null;
            }
        }

        /// <summary>
        /// Keys the view translates and forwards to OnKeyPress; ordinary characters go to
        /// OnCharacterPress instead.
        /// </summary>
        public enum KeyType
        {
            Up,
            Down,
            Left,
            Right,
            F2,
            F5,
            CtrlDot,
            Enter,
            ShiftEnter,
            Escape,
            Space,

            Delete,
            ControlZ,
            ControlY,
            ControlC,
            ControlX,
            ControlV
        }

        /// <summary>
        /// Dispatches one key. Arrow keys move between columns when not editing and between fields
        /// when editing. Enter and F2 start or end an edit, Escape cancels it, and F5 or Ctrl+.
        /// speak the selected column. Delete, the Ctrl shortcuts and Space act on the list only
        /// while no edit is running, so they do not interfere with typing in a text field.
        /// </summary>
        public void OnKeyPress(KeyType key)
        {
            if (key == KeyType.Left)
            {
                if (!IsEditing)
                {
                    PreviousColumn();
                }
            }
            else if (key == KeyType.Right)
            {
                if (!IsEditing)
                {
                    NextColumn();
                }
            }
            else if (key == KeyType.Up)
            {
                // Up and Down move between the fields of the edited row and do nothing when not
                // editing, because MoveEditingWordFocus returns at once.
                MoveEditingWordFocus(false, true);
            }
            else if (key == KeyType.Down)
            {
                MoveEditingWordFocus(true, true);
            }
            else if (key == KeyType.ShiftEnter && IsEditing)
            {
                // Shift+Enter in a language field calls OnAddRemoveButton for that language,
                // passing its first string.
                for (int i = 0; i < SelectedWord.Language0Strings.Count; i++)
                {
                    if (SelectedWord.Language0Strings[i].HasFocus)
                    {
                        SelectedWord.OnAddRemoveButton(SelectedWord.Language0Strings[0], true);
                        break;
                    }
                }

                for (int i = 0; i < SelectedWord.Language1Strings.Count; i++)
                {
                    if (SelectedWord.Language1Strings[i].HasFocus)
                    {
                        SelectedWord.OnAddRemoveButton(SelectedWord.Language1Strings[0], false);
                        break;
                    }
                }
            }
            else if (key == KeyType.Enter && IsEditing)
            {
                // In the new-word row, Enter pressed in a language-0 field while every language-1
                // field is empty moves focus to language 1 instead of ending the edit, so both
                // sides of a new word can be typed before it is committed.
                if ((SelectedWord == NewWordViewObject) && (SelectedWord.Language0Strings.Count > 0))
                {
                    foreach (WordTextModel stringElement in SelectedWord.Language0Strings)
                    {
                        if (stringElement.HasFocus)
                        {
                            bool isEmpty = true;

                            foreach (WordTextModel stringElement2 in SelectedWord.Language1Strings)
                            {
                                if (!string.IsNullOrWhiteSpace(stringElement2.Text))
                                {
                                    isEmpty = false;
                                }
                            }

                            if (isEmpty)
                            {
                                SelectedWord.Language1Strings[0].HasFocus = true;
                                return;
                            }
                        }
                    }
                }

                // Any other Enter while editing commits the row; for the new-word row, StopEdit
                // then continues in the next empty row.
                StopEdit();
            }
            else if (key == KeyType.Enter || key == KeyType.F2)
            {
                // This branch is reached by Enter only when not editing, because the branch above
                // takes Enter while editing.
                ToggleEdit();
            }
            else if (key == KeyType.Escape)
            {
                CancelEdit();
            }
            else if (key == KeyType.F5 || key == KeyType.CtrlDot)
            {
                // F5 or Ctrl+. speaks the selected word in the selected language column; on the
                // comment or no column it stops any running speech instead.
                if (SelectedWord != null)
                {
                    if (SelectedColumn == ColumnLanguage0Text)
                    {
                        SelectedWord.Speech(0);
                    }
                    else if (SelectedColumn == ColumnLanguage1Text)
                    {
                        SelectedWord.Speech(1);
                    }
                    else
                    {
                        SpeechHelper.StopSpeech();
                    }
                }
            }
            else if (key == KeyType.Delete) 
            {
                // Delete removes the selected words only when no text is being edited.
                if (!IsEditing)
                {
                    ExecuteCommandDeleteItems();
                }
            }
            else if (key == KeyType.ControlZ) 
            {
                if (!IsEditing)
                {
                    ExecuteCommandUndoCommand();
                }
            }
            else if (key == KeyType.ControlY) 
            {
                if (!IsEditing)
                {
                    ExecuteCommandRedoCommand();
                }
            }
            else if (key == KeyType.ControlC) 
            {
                if (!IsEditing)
                {
                    ExecuteCommandCopy();
                }
            }
            else if (key == KeyType.ControlX) 
            {
                if (!IsEditing)
                {
                    ExecuteCommandCut();
                }
            }
            else if (key == KeyType.ControlV) 
            {
                if (!IsEditing)
                {
                    ExecuteCommandPaste();
                }
            }
            else if (key == KeyType.Space)
            {
                if (!IsEditing)
                {
                    // Space toggles stars only on a language column; on the comment or no column
                    // it does nothing.
                    if ((SelectedColumn == ColumnComment) || (SelectedColumn == ColumnNone))
                    {
                        return;
                    }

                    ChangeStars(ChangeStarMode.Toggle);
                }
            }
        }

        /// <summary>
        /// A character typed while not editing starts an edit on the selected row with that
        /// character added. preStartEditAction, when given, runs before the edit starts.
        /// </summary>
        public void OnCharacterPress(char key, Action preStartEditAction)
        {
            if (!IsEditing)
            {
                if (preStartEditAction != null)
                {
                    preStartEditAction();
                }

                StartEdit(SelectedWordListIndex, key);
            }
        }

        /// <summary>
        /// Moves focus one field forward or back within the edited row. The fields are ordered as
        /// all language-0 strings, then all language-1 strings, then the comment when inludeComment
        /// is true. Example: two language-0 strings and one language-1 string give [a0, a1, b0,
        /// comment]; Down from b0 focuses the comment, and Up from a0 returns false because focus
        /// does not wrap.
        /// </summary>
        private bool MoveEditingWordFocus(bool moveForward, bool inludeComment)
        {
            if (!IsEditing)
            {
                return false;
            }

            if (SelectedWord == null)
            {
                return false;
            }

            List<BaseTextModel> textModels = new List<BaseTextModel>();
            textModels.AddRange(SelectedWord.Language0Strings.ToArray());
            textModels.AddRange(SelectedWord.Language1Strings.ToArray());

            if (inludeComment)
            {
                textModels.Add(SelectedWord.Comment);
            }

            for (int i = 0; i < textModels.Count; i++)
            {
                if (textModels[i].HasFocus)
                {
                    // Only the first field that has focus is moved from, and the method returns
                    // right after moving.
                    int newIndex = i + (moveForward ? 1 : -1);
                    if (newIndex >= 0 && newIndex < textModels.Count)
                    {
                        textModels[newIndex].HasFocus = true;
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion Edit

        #region Quiz

        /// <summary>
        /// Every quiz command's CanExecute reads IsQuizzable, so all six are told to re-query
        /// together.
        /// </summary>
        private void NotifyStartQuizEnabilityChanged()
        {
            CommandStartQuizNormal.RaiseCanExecuteChanged();
            CommandStartQuizLearning.RaiseCanExecuteChanged();
            CommandStartQuizFlashcard.RaiseCanExecuteChanged();
            CommandStartQuizHangman.RaiseCanExecuteChanged();
            CommandStartQuizAnagram.RaiseCanExecuteChanged();
            CommandStartQuizMultipleChoice.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStartQuizNormal;

        /// <summary>
        /// Handles command for normal quiz.
        /// </summary>
        public RelayCommand CommandStartQuizNormal
        {
            get
            {
                return _CommandStartQuizNormal ?? (_CommandStartQuizNormal = new RelayCommand(ExecuteCommandStartQuizNormal, CanExecuteCommandStartQuizNormal));
            }
        }

        /// <summary>
        /// The quiz commands are enabled only while the book can be quizzed.
        /// </summary>
        private bool CanExecuteCommandStartQuizNormal()
        {
            return IsQuizzable;
        }

        private void ExecuteCommandStartQuizNormal()
        {
            StopEdit();

            // The normal and learning quizzes share NormalQuizViewModel and differ only in the
            // last argument, false here and true for learning.
            NormalQuizViewModel NormalQuizViewModel = new NormalQuizViewModel(CreateQuiz(false, false), ObjectId, false);

            // Each quiz view model is added to SharedObjects and its view opened with the view
            // model's own ObjectId; this document's ObjectId is passed to the constructor.
            IoC.Resolve<SharedObjects>().Add(NormalQuizViewModel);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.Quiz_Normal, NormalQuizViewModel, NormalQuizViewModel.ObjectId);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStartQuizLearning;

        /// <summary>
        /// Handles command for learning quiz.
        /// </summary>
        public RelayCommand CommandStartQuizLearning
        {
            get
            {
                return _CommandStartQuizLearning ?? (_CommandStartQuizLearning = new RelayCommand(ExecuteCommandStartQuizLearning, CanExecuteCommandStartQuizLearning));
            }
        }

        private bool CanExecuteCommandStartQuizLearning()
        {
            return IsQuizzable;
        }

        private void ExecuteCommandStartQuizLearning()
        {
            StopEdit();

            NormalQuizViewModel NormalQuizViewModel = new NormalQuizViewModel(CreateQuiz(false, false), ObjectId, true);

            IoC.Resolve<SharedObjects>().Add(NormalQuizViewModel);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.Quiz_Normal, NormalQuizViewModel, NormalQuizViewModel.ObjectId);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStartQuizFlashcard;

        /// <summary>
        /// Handles command for flash card quiz.
        /// </summary>
        public RelayCommand CommandStartQuizFlashcard
        {
            get
            {
                return _CommandStartQuizFlashcard ?? (_CommandStartQuizFlashcard = new RelayCommand(ExecuteCommandStartQuizFlashcard, CanExecuteCommandStartQuizFlashcard));
            }
        }

        private bool CanExecuteCommandStartQuizFlashcard()
        {
            return IsQuizzable;
        }

        private void ExecuteCommandStartQuizFlashcard()
        {
            StopEdit();

            // Flash card, hangman and anagram quizzes use CreateQuiz with both checks left to the
            // correction settings.
            FlashCardViewModel FlashcardQuizViewModel = new FlashCardViewModel(CreateQuiz(), ObjectId);
            IoC.Resolve<SharedObjects>().Add(FlashcardQuizViewModel);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.Quiz_Flashcard, FlashcardQuizViewModel, FlashcardQuizViewModel.ObjectId);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStartQuizHangman;

        /// <summary>
        /// Handles command for hangman quiz.
        /// </summary>
        public RelayCommand CommandStartQuizHangman
        {
            get
            {
                return _CommandStartQuizHangman ?? (_CommandStartQuizHangman = new RelayCommand(ExecuteCommandStartQuizHangman, CanExecuteCommandStartQuizHangman));
            }
        }

        private bool CanExecuteCommandStartQuizHangman()
        {
            return IsQuizzable;
        }

        private void ExecuteCommandStartQuizHangman()
        {
            StopEdit();

            HangManViewModel hangManViewModel = new HangManViewModel(CreateQuiz(), ObjectId);
            IoC.Resolve<SharedObjects>().Add(hangManViewModel);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.Quiz_Hangman, hangManViewModel, hangManViewModel.ObjectId);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStartQuizAnagram;

        /// <summary>
        /// Handles command for anagram quiz.
        /// </summary>
        public RelayCommand CommandStartQuizAnagram
        {
            get
            {
                return _CommandStartQuizAnagram ?? (_CommandStartQuizAnagram = new RelayCommand(ExecuteCommandStartQuizAnagram, CanExecuteCommandStartQuizAnagram));
            }
        }

        private bool CanExecuteCommandStartQuizAnagram()
        {
            return IsQuizzable;
        }

        private void ExecuteCommandStartQuizAnagram()
        {
            StopEdit();

            AnagramViewModel anagramViewModel = new AnagramViewModel(CreateQuiz(), ObjectId);
            IoC.Resolve<SharedObjects>().Add(anagramViewModel);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.Quiz_Anagram, anagramViewModel, anagramViewModel.ObjectId);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandStartQuizMultipleChoice;

        /// <summary>
        /// Handles command for multile choice quiz.
        /// </summary>
        public RelayCommand CommandStartQuizMultipleChoice
        {
            get
            {
                return _CommandStartQuizMultipleChoice ?? (_CommandStartQuizMultipleChoice = new RelayCommand(ExecuteCommandStartQuizMultipleChoice, CanExecuteCommandStartQuizMultipleChoice));
            }
        }

        private bool CanExecuteCommandStartQuizMultipleChoice()
        {
            return IsQuizzable;
        }

        private void ExecuteCommandStartQuizMultipleChoice()
        {
            StopEdit();

            // Multiple choice forces case checking and checking of all characters, whatever the
            // correction settings say.
            MultipleChoiceViewModel multiQuizViewModel = new MultipleChoiceViewModel(CreateQuiz(true, true), ObjectId);
            IoC.Resolve<SharedObjects>().Add(multiQuizViewModel);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.Quiz_Alternatives, multiQuizViewModel, multiQuizViewModel.ObjectId);
        }
        #endregion Quiz

        #region List Manipulation

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandDeleteItems;

        /// <summary>
        /// Holds command for deleting words.
        /// </summary>
        public RelayCommand CommandDeleteItems
        {
            get
            {
                return _CommandDeleteItems ?? (_CommandDeleteItems = new RelayCommand(ExecuteCommandDeleteItems, CanExecuteCommandDeleteItems));
            }
        }

        /// <summary>
        /// Deleting needs at least one real word selected; the new-word row alone does not enable
        /// it.
        /// </summary>
        private bool CanExecuteCommandDeleteItems()
        {
            return HasSelection;
        }

        /// <summary>
        /// Ends any edit, deletes the selected real words from the book, and removes their rows
        /// from the highest position down. It then renumbers from the first deleted position and
        /// selects that index, which now holds the row that followed the first deleted word.
        /// </summary>
        private void ExecuteCommandDeleteItems()
        {
            StopEdit();

            // Checked again because OnKeyPress calls this without going through CanExecute.
            if (!HasSelection)
            {
                return;
            }

            List<int> selectedPositions = new List<int>();
            MultipleSelectorManager selection = GetSelection(selectedPositions);

            if (selection.getSelectedCount() > 0)
            {
                selectedPositions.Sort();

                Document.deleteWords(selection); // Delete words from xml.

                for (int i = selectedPositions.Count - 1; i >= 0; i--)
                {
                    Words.RemoveAt(selectedPositions[i]);
                }

                // Rows after the first removed one shifted up and need new ListIndex and WordPos
                // values.
                UpdateWordPositions(selectedPositions[0]);
                OnNumberOfWordsChanged(false);
                // Set after renumbering, so the selection refers to the row now at that index.
                SelectedWordListIndex = selectedPositions[0];
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandMoveUp;

        /// <summary>
        /// Holds command for moving selected items up and down in list.
        /// </summary>
        public RelayCommand CommandMoveUp
        {
            get
            {
                return _CommandMoveUp ?? (_CommandMoveUp = new RelayCommand(ExecuteCommandMoveUp, CanExecuteCommanMoveUp));
            }
        }

        private bool CanExecuteCommanMoveUp()
        {
            return HasSelection;
        }

        private void ExecuteCommandMoveUp()
        {
            ExecuteCommandMoveGeneral(true);
        }

        /// <summary>
        /// Moves the selected words one step up or down. The row collection is passed to the book
        /// call together with the selection; this method does not reorder Words itself and
        /// afterwards only renumbers the affected span. Example: selected positions [3, 4] moved up
        /// renumber rows 2 to 4, and moved down renumber rows 3 to 5.
        /// </summary>
        private void ExecuteCommandMoveGeneral(bool moveUp)
        {
            StopEdit();

            List<int> selectedPositions = new List<int>();
            MultipleSelectorManager selection = GetSelection(selectedPositions);

            if (selection.getSelectedCount() > 0)
            {
                if (moveUp)
                {
                    Document.moveWordsUp(selection, Words);
                }
                else
                {
                    Document.moveWordsDown(selection, Words);
                }

                // Sorted so First and Last are the lowest and highest selected positions.
                selectedPositions.Sort();

                // The span reaches one row past the selection in the direction of the move,
                // covering the row that changed places with the block; UpdateWordPositions clamps
                // both ends to the list.
                UpdateWordPositions(selectedPositions.First() - (moveUp ? 1 : 0), selectedPositions.Last() + (moveUp ? 0 : 1));
                UpdateUndoRedoState();
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandMoveDown;

        /// <summary>
        /// Holds command for moving selected items up and down in list.
        /// </summary>
        public RelayCommand CommandMoveDown
        {
            get
            {
                return _CommandMoveDown ?? (_CommandMoveDown = new RelayCommand(ExecuteCommandMoveDown, CanExecuteCommandMoveDown));
            }
        }

        private bool CanExecuteCommandMoveDown()
        {
            return HasSelection;
        }

        private void ExecuteCommandMoveDown()
        {
            ExecuteCommandMoveGeneral(false);
        }

        #endregion List Manipulation

        #region Quiz Helpers

        /// <summary>
        /// Builds a quiz from the quiz and correction settings read fresh at each call. The requiz
        /// setting and flag setting are mapped to quiz modes, and the word order comes from the
        /// selection when more than one real word is selected. forceCheckCasing and
        /// forceCheckAllCharacters override the corresponding correction settings.
        /// </summary>
        private Models.VokabelCore.Quiz CreateQuiz(Boolean forceCheckCasing = false, Boolean forceCheckAllCharacters = false)
        {
            // QuizSettings comes from the IoC container, while CorrectionSettings is created here;
            // both read their stored values before use.
            QuizSettings qSettings = IoC.Resolve<QuizSettings>();
            CorrectionSettings cSettings = new CorrectionSettings();

            qSettings.ReadSettings();
            cSettings.ReadSettings();

            // Requiz mapping: AskImmediately gives Immediately with 0 retries; AfterEachQuiz gives
            // AfterQuiz with -1; AfterEachQuizMax1 to Max3 give AfterQuiz with 1 to 3; any other
            // value keeps None with 0.
            RequizTypeMode requiztype = RequizTypeMode.None;
            int retries = 0;
            if (qSettings.Requiz == QuizSettings.RequizSetting.AskImmediately)
            {
                requiztype = RequizTypeMode.Immediately;
            }
            else if (qSettings.Requiz == QuizSettings.RequizSetting.AfterEachQuiz)
            {
                requiztype = RequizTypeMode.AfterQuiz;
                retries = -1;
            }
            else if (qSettings.Requiz == QuizSettings.RequizSetting.AfterEachQuizMax1)
            {
                requiztype = RequizTypeMode.AfterQuiz;
                retries = 1;
            }
            else if (qSettings.Requiz == QuizSettings.RequizSetting.AfterEachQuizMax2)
            {
                requiztype = RequizTypeMode.AfterQuiz;
                retries = 2;
            }
            else if (qSettings.Requiz == QuizSettings.RequizSetting.AfterEachQuizMax3)
            {
                requiztype = RequizTypeMode.AfterQuiz;
                retries = 3;
            }

            // Flag mapping: Never keeps ExcludeFlags with threshold 0; Always gives IncludeFlags
            // with 100; any other value gives RandomFlags with the enum's numeric value as
            // threshold.
            IncludeFlagMode flagincludingtype = IncludeFlagMode.ExcludeFlags;
            int flagdeletethresold = 0;
            if (qSettings.IncludeFlagMode == QuizSettings.IncludeFlags.Always)
            {
                flagincludingtype = IncludeFlagMode.IncludeFlags;
                flagdeletethresold = 100;
            }
            else if (qSettings.IncludeFlagMode != QuizSettings.IncludeFlags.Never)
            {
                flagincludingtype = IncludeFlagMode.RandomFlags;
                // The numeric value of the enum member is used directly as the threshold, so the
                // members' values carry meaning here.
                flagdeletethresold = (int)qSettings.IncludeFlagMode;
            }

            // Get new order.
            int[] wordToSelectOrder = null;
            // Word order is taken from the selection only when at least two real words are
            // selected; otherwise it stays null.
            if (HasSelection && _SelectionManager.SelectionCount > 1)
            {
                List<int> selectedPositions = new List<int>();
                GetSelection(selectedPositions);

                // Checked again after GetSelection, because the selection count above includes the
                // new-word row. For example, one word plus the new-word row gives one position and
                // no order.
                if (selectedPositions.Count > 1)
                {
                    // Positions are kept in the order the selection manager returned them, without
                    // sorting.
                    wordToSelectOrder = selectedPositions.ToArray();
                }
            }

            CharacterCheckingMode characterChecking = cSettings.CharacterCheckingModeValue;
            if (forceCheckAllCharacters)
            {
                characterChecking = CharacterCheckingMode.All;
            }

            bool checkCase = cSettings.CheckCase;
            if (forceCheckCasing)
            {
                checkCase = true;
            }

            // The Language1To0 setting is passed negated, and "all answers required" is passed as
            // a boolean comparison of the several-answers mode.
            return new Models.VokabelCore.Quiz(
                Document,
                qSettings.QuizCount,
                qSettings.QuestionCount,
                requiztype,
                qSettings.MultipleQuestionShowOrderMode,
                retries,
                !qSettings.Language1To0,
                qSettings.Order,
                cSettings.SeveralAnswersSettingMode == CorrectionSettings.SeveralAnswersSetting.AllAnswersRequired,
                flagincludingtype,
                flagdeletethresold,
                characterChecking,
                checkCase,
                wordToSelectOrder
                );
        }

        #endregion Quiz Helpers

        #region Save

        /// <summary>
        /// Save the current file if it is not already saved.
        /// </summary>
        public async Task<bool> SaveIfDirty()
        {
            // Saves to the open file only when the document has unsaved changes. It returns true
            // after awaiting that save and false when there was nothing to save or no file to save
            // to.
            if (IsDocumentDirty)
            {
                if (ActiveFile != null)
                {
                    // The result of SaveFileAsync is not inspected, so this method returns true
                    // once the save call has completed.
                    await SaveFileAsync(ActiveFile, false, false);
                    return true;
                }
            }

            return false;
        }

        #endregion Save

        #region Speak

        /// <summary>
        /// Speaks text using the language name of the given column: 0 selects Language0 and any
        /// other value Language1.
        /// </summary>
        internal void Speech(string text, int languageid)
        {
            if (languageid == 0)
            {
                SpeechHelper.FindLanguageAndSpeech(text, Document.Language0, false);
            }
            else
            {
                SpeechHelper.FindLanguageAndSpeech(text, Document.Language1, false);
            }
        }

        /// <summary>
        /// Backing field.
        /// </summary>
        private bool _IsLanguage0Speakable;

        /// <summary>
        /// Get or sets whatever it is possible to speak in language 0.
        /// </summary>
        /// <value>Retrns true if it possible in language 0, false otherwise.</value>
        public bool IsLanguage0Speakable
        {
            get
            {
                return _IsLanguage0Speakable;
            }

            set
            {
                // Each row re-evaluates its speak buttons when the value actually changes.
                if (Set(ref _IsLanguage0Speakable, value))
                {
                    foreach (WordViewModel word in Words)
                    {
                        word.UpdateSpeakButtonsVisibility();
                    }
                }
            }
        }

        /// <summary>
        /// Backing field.
        /// </summary>
        private bool _IsLanguage1Speakable;

        /// <summary>
        /// Get or sets whatever it is possible to speak in language 1.
        /// </summary>
        /// <value>Retrns true if it possible in language 1, false otherwise.</value>
        public bool IsLanguage1Speakable
        {
            get
            {
                return _IsLanguage1Speakable;
            }

            set
            {
                if (Set(ref _IsLanguage1Speakable, value))
                {
                    foreach (WordViewModel word in Words)
                    {
                        word.UpdateSpeakButtonsVisibility();
                    }
                }
            }
        }

        /// <summary>
        /// In design mode the values are fixed: language 0 can be spoken and language 1 cannot.
        /// Otherwise FindSpeechSetting is called for language 0 before both languages are checked
        /// with HasActiveSpeechSetting.
        /// </summary>
        private void UpdateSpeakability()
        {
            if (IsInDesignModeStatic)
            {
                IsLanguage0Speakable = true;
                IsLanguage1Speakable = false;
            }
            else
            {
                IoC.Resolve<SpeechSettings>().FindSpeechSetting(Document.Language0, true);

                IsLanguage0Speakable = IoC.Resolve<SpeechSettings>().HasActiveSpeechSetting(Document.Language0);
                IsLanguage1Speakable = IoC.Resolve<SpeechSettings>().HasActiveSpeechSetting(Document.Language1);
            }
        }

        private void VokabelDocumentViewModel_OnSpeechSettingChanged(object sender, EventArgs e)
        {
            // Speech settings are shared across views, so a change made anywhere re-evaluates both
            // languages here.
            UpdateSpeakability();
        }

        #endregion Speak

        #region Sort

        /// <summary>
        /// Sort words in current book.
        /// </summary>
        /// <param name="language">Declares language to sort after (0 or 1).</param>
        public void Sort(int language)
        {
            // Ends any edit, then sorts by the given language; the rows are rebuilt, keeping the
            // new-word row, only when the book reports that the sort was applied.
            StopEdit();

            if (Document.sort(language))
            {
                UpdateWordList();
                UpdateUndoRedoState();
            }
        }

        #endregion Sort

        #region QuizSettings

        /// <summary>
        /// Gets the quiz settings.
        /// </summary>
        public QuizSettings QuizSettings
        {
            get
            {
                // In design mode a new QuizSettings is returned instead of resolving one from the
                // container.
                if (IsInDesignModeStatic)
                {
                    return new QuizSettings();
                }

                return IoC.Resolve<QuizSettings>();
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandSetStars;

        /// <summary>
        /// Handles command for setting stars on selected words.
        /// </summary>
        public RelayCommand CommandSetStars
        {
            get
            {
                return _CommandSetStars ?? (_CommandSetStars = new RelayCommand(ExecuteCommandSetStars, CanExecuteCommandSetStars));
            }
        }

        /// <summary>
        /// The column-based star commands (set, clear and toggle share this check) are disabled on
        /// the comment column and when no column is selected. Otherwise they need a real word
        /// selected.
        /// </summary>
        private bool CanExecuteCommandSetStars()
        {
            if ((SelectedColumn == ColumnComment) || (SelectedColumn == ColumnNone))
            {
                return false;
            }

            return HasSelection;
        }

        private void ExecuteCommandSetStars()
        {
            ChangeStars(ChangeStarMode.Set);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandSetStarsLanguage0;

        /// <summary>
        /// Handles command for setting stars on selected words.
        /// </summary>
        public RelayCommand CommandSetStarsLanguage0
        {
            get
            {
                return _CommandSetStarsLanguage0 ?? (_CommandSetStarsLanguage0 = new RelayCommand(ExecuteCommandSetStarsLanguage0, CanExecuteCommandSetStarsLanguage0));
            }
        }

        /// <summary>
        /// The per-language star commands name their language themselves, so only a selection is
        /// needed; the clear and toggle variants reuse these checks.
        /// </summary>
        private bool CanExecuteCommandSetStarsLanguage0()
        {
            return HasSelection;
        }

        private void ExecuteCommandSetStarsLanguage0()
        {
            ChangeStars(ChangeStarMode.Set, 0);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandSetStarsLanguage1;

        /// <summary>
        /// Handles command for setting stars on selected words.
        /// </summary>
        public RelayCommand CommandSetStarsLanguage1
        {
            get
            {
                return _CommandSetStarsLanguage1 ?? (_CommandSetStarsLanguage1 = new RelayCommand(ExecuteCommandSetStarsLanguage1, CanExecuteCommandSetStarsLanguage1));
            }
        }

        private bool CanExecuteCommandSetStarsLanguage1()
        {
            return HasSelection;
        }

        private void ExecuteCommandSetStarsLanguage1()
        {
            ChangeStars(ChangeStarMode.Set, 1);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandClearStars;

        /// <summary>
        /// Handles command for clearing stars on selected words.
        /// </summary>
        public RelayCommand CommandClearStars
        {
            get
            {
                return _CommandClearStars ?? (_CommandClearStars = new RelayCommand(ExecuteCommandClearStars, CanExecuteCommandSetStars));
            }
        }

        private void ExecuteCommandClearStars()
        {
            ChangeStars(ChangeStarMode.Clear);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandClearStarsLanguage0;

        /// <summary>
        /// Handles command for clearing stars on selected words.
        /// </summary>
        public RelayCommand CommandClearStarsLanguage0
        {
            get
            {
                return _CommandClearStarsLanguage0 ?? (_CommandClearStarsLanguage0 = new RelayCommand(ExecuteCommandClearStarsLanguage0, CanExecuteCommandSetStarsLanguage0));
            }
        }

        private void ExecuteCommandClearStarsLanguage0()
        {
            ChangeStars(ChangeStarMode.Clear, 0);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandClearStarsLanguage1;

        /// <summary>
        /// Handles command for clearing stars on selected words.
        /// </summary>
        public RelayCommand CommandClearStarsLanguage1
        {
            get
            {
                return _CommandClearStarsLanguage1 ?? (_CommandClearStarsLanguage1 = new RelayCommand(ExecuteCommandClearStarsLanguage1, CanExecuteCommandSetStarsLanguage1));
            }
        }

        private void ExecuteCommandClearStarsLanguage1()
        {
            ChangeStars(ChangeStarMode.Clear, 1);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandToggleStars;

        /// <summary>
        /// Handles command for toggeling stars on selected words.
        /// </summary>
        public RelayCommand CommandToggleStars
        {
            get
            {
                return _CommandToggleStars ?? (_CommandToggleStars = new RelayCommand(ExecuteCommandToggleStars, CanExecuteCommandSetStars));
            }
        }

        private void ExecuteCommandToggleStars()
        {
            ChangeStars(ChangeStarMode.Toggle);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandToggleStarsLanguage0;

        /// <summary>
        /// Handles command for toggeling stars on selected words.
        /// </summary>
        public RelayCommand CommandToggleStarsLanguage0
        {
            get
            {
                return _CommandToggleStarsLanguage0 ?? (_CommandToggleStarsLanguage0 = new RelayCommand(ExecuteCommandToggleStarsLanguage0, CanExecuteCommandSetStarsLanguage0));
            }
        }

        private void ExecuteCommandToggleStarsLanguage0()
        {
            ChangeStars(ChangeStarMode.Toggle, 0);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandToggleStarsLanguage1;

        /// <summary>
        /// Handles command for toggeling stars on selected words.
        /// </summary>
        public RelayCommand CommandToggleStarsLanguage1
        {
            get
            {
                return _CommandToggleStarsLanguage1 ?? (_CommandToggleStarsLanguage1 = new RelayCommand(ExecuteCommandToggleStarsLanguage1, CanExecuteCommandSetStarsLanguage1));
            }
        }

        private void ExecuteCommandToggleStarsLanguage1()
        {
            ChangeStars(ChangeStarMode.Toggle, 1);
        }

        /// <summary>
        /// What ChangeStars does with the flag of each selected word: set it, clear it or invert
        /// it.
        /// </summary>
        private enum ChangeStarMode
        {
            Set,
            Clear,
            Toggle
        }

        /// <summary>
        /// Picks the language from the selected column: language 1 for its column and language 0
        /// for anything else. The callers' CanExecute checks keep this away from the comment
        /// column.
        /// </summary>
        private void ChangeStars(ChangeStarMode mode)
        {
            int language = 0;

            if (SelectedColumn == ColumnLanguage1Text)
            {
                language = 1;
            }

            ChangeStars(mode, language);
        }

        /// <summary>
        /// Ends any edit, then changes the star flag in one language for every selected real word.
        /// Only when the book reports a change are rows between the first and last selected
        /// position refreshed and undo/redo updated.
        /// </summary>
        private void ChangeStars(ChangeStarMode mode, int language)
        {
            StopEdit();

            List<int> selectedPositions = new List<int>();
            MultipleSelectorManager selection = GetSelection(selectedPositions);

            // Sorted so the first and last elements bound the range to refresh, and so toggle
            // receives positions in book order.
            selectedPositions.Sort();

            // && binds tighter than ||, so only the book call that matches mode runs; set and
            // clear use the selector manager, while toggle uses the position array.
            if (mode == ChangeStarMode.Set && Document.setStars(selection, language, true) ||
                mode == ChangeStarMode.Clear && Document.setStars(selection, language, false) ||
                mode == ChangeStarMode.Toggle && Document.multiToggleFlag(selectedPositions.ToArray(), language))
            {
                int firstPos = selectedPositions[0];
                int lastPos = selectedPositions[selectedPositions.Count - 1];

                // The refreshed range also covers unselected rows between the first and last
                // position, which only re-read unchanged stars.
                UpdateListStars(firstPos, lastPos);
                UpdateUndoRedoState();
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandSwapLanguageData;

        /// <summary>
        /// Handles command for swapping lanuage data for selected words.
        /// </summary>
        public RelayCommand CommandSwapLanguageData
        {
            get
            {
                return _CommandSwapLanguageData ?? (_CommandSwapLanguageData = new RelayCommand(ExecuteCommandSwapLanguageData, CanExecuteCommandSwapLanguageData));
            }
        }

        private bool CanExecuteCommandSwapLanguageData()
        {
            return HasSelection;
        }

        /// <summary>
        /// Ends any edit and swaps the two language sides of every selected real word. When the
        /// book reports a change, the affected rows re-read their data and undo/redo is refreshed.
        /// </summary>
        private void ExecuteCommandSwapLanguageData()
        {
            StopEdit();

            List<int> selectedPositions = new List<int>();
            MultipleSelectorManager selection = GetSelection(selectedPositions);

            selectedPositions.Sort();

            if (Document.swapLanguageData(selection))
            {
                int firstPos = selectedPositions[0];
                int lastPos = selectedPositions[selectedPositions.Count - 1];

                // The range overload of UpdateWordList re-reads the rows in place instead of
                // rebuilding the whole list.
                UpdateWordList(firstPos, lastPos);
                UpdateUndoRedoState();
            }
        }

        /// <summary>
        /// Each row in the inclusive range re-reads only its stars from the book.
        /// </summary>
        private void UpdateListStars(int firstPos, int lastPos)
        {
            for (int i = firstPos; i <= lastPos; i++)
            {
                Words[i].ReadStarsFromBook();
            }
        }



        /// <summary>
        /// Each row in the inclusive range re-reads all its data from the book, keeping the row
        /// objects and their selection.
        /// </summary>
        private void UpdateWordList(int firstPos, int lastPos)
        {
            for (int i = firstPos; i <= lastPos; i++)
            {
                Words[i].ReadDataFromBook();
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandImportFiles;

        /// <summary>
        /// Handles command for importing files.
        /// </summary>
        public RelayCommand CommandImportFiles
        {
            get
            {
                return _CommandImportFiles ?? (_CommandImportFiles = new RelayCommand(ExecuteCommandImportFiles));
            }
        }

        /// <summary>
        /// The import view model gets this document's ObjectId and is opened under its own ObjectId
        /// after being added to SharedObjects.
        /// </summary>
        private void ExecuteCommandImportFiles()
        {
            ImportViewModel importViewModel = new ImportViewModel(ObjectId);
            IoC.Resolve<SharedObjects>().Add(importViewModel);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.ImportView, importViewModel, importViewModel.ObjectId);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandSpeak0;

        /// <summary>
        /// Holds command for the speech synthesis.
        /// </summary>
        public RelayCommand CommandSpeak0
        {
            get
            {
                return _CommandSpeak0 ?? (_CommandSpeak0 = new RelayCommand(ExecuteCommandSpeak0, CanExecuteCommandSpeak0));
            }
        }

        /// <summary>
        /// Speaking needs exactly one real word selected, with speech available for the language;
        /// the new-word row alone does not count.
        /// </summary>
        private bool CanExecuteCommandSpeak0()
        {
            if (IsLanguage0Speakable && HasSelection && !HasMultiSelection)
            {
                return true;
            }

            return false;
        }

        private void ExecuteCommandSpeak0()
        {
            if (CanExecuteCommandSpeak0())
            {
                // Delegates to the selected row's own speech command; SelectedWord is the row at
                // SelectedWordListIndex, not necessarily the one in the selection manager.
                SelectedWord.CommandSpeechLanguage0.Execute(null);
            }
        }

        private RelayCommand _CommandSpeak1;

        /// <summary>
        /// Holds command for the speech synthesis.
        /// </summary>
        public RelayCommand CommandSpeak1
        {
            get
            {
                return _CommandSpeak1 ?? (_CommandSpeak1 = new RelayCommand(ExecuteCommandSpeak1, CanExecuteCommandSpeak1));
            }
        }

        private bool CanExecuteCommandSpeak1()
        {
            if (IsLanguage1Speakable && HasSelection && !HasMultiSelection)
            {
                return true;
            }

            return false;
        }

        private void ExecuteCommandSpeak1()
        {
            if (CanExecuteCommandSpeak1())
            {
                SelectedWord.CommandSpeechLanguage1.Execute(null);
            }
        }

        #endregion QuizSettings

        #region External Information

        /// <summary>
        /// Appends words given by another view and patches the rows. Example: 5 words give 6 rows
        /// and wordStartPos 5. After two words are added the book holds 7, the new-word row is
        /// taken out, rows for book indexes 5 and 6 are added, and the same new-word row is put
        /// back at index 7 and selected.
        /// </summary>
        internal void AddWords(List<Word> wordsToBeAdded, bool removeAllStars)
        {
            // The old word count, read from the rows minus the new-word row before the book
            // changes.
            int wordStartPos = Words.Count - 1;

            Document.addWords(wordsToBeAdded, removeAllStars);

            WordViewModel newWord = NewWordViewObject;

            // The same new-word row instance is removed and re-added, so text typed into it is
            // kept.
            Words.Remove(newWord);

            // Rows are created for book indexes from the old word count up to the new count.
            for (int i = wordStartPos; i < Document.Words.Count; i++)
            {
                _Words.Add(new WordViewModel(this, i, i));
            }

            Words.Add(newWord);

            NewWordViewObject.ListIndex = _Words.Count - 1;
            SelectedWordListIndex = _Words.Count - 1;
            OnNumberOfWordsChanged(true);
        }

        /// <summary>
        /// Returns the words that have at least one string on both language sides, in random order;
        /// the book itself is not reordered.
        /// </summary>
        public List<Word> GetLiveTilesWords()
        {
            // Get list of possible words to show as live tile.
            List<Word> liveTileWords = new List<Word>();
            var legalWords = from w in Document.Words
                             where w.Words[0].Words.Length != 0 && w.Words[1].Words.Length != 0
                             select w;
            liveTileWords.AddRange(legalWords);
            ArrayTools.Shuffle(liveTileWords);

            return liveTileWords;
        }

        /// <summary>
        /// Dragging is refused whenever the new-word row is part of the selection; otherwise it
        /// needs a real word selected.
        /// </summary>
        public bool CanSelectionBeDragged
        {
            get
            {
                if ((_SelectionManager != null) && _SelectionManager.Contains(NewWordViewObject))
                {
                    return false;
                }

                return HasSelection;
            }
        }

        /// <summary>
        /// Updates data in Book from list of
        /// </summary>
        public void UpdateDataFromNewWordListOrder()
        {
            if (Words.Count <= 0)
            {
                return;
            }

            if (!Words[Words.Count - 1].IsNewWord)
            {
                for (int i = 0; i < Words.Count; i++)
                {
                    if (Words[i].IsNewWord)
                    {
                        // Move to bottom.
                        WordViewModel savedWord = Words[i];
                        for (int j = i; j < Words.Count - 1; j++)
                        {
                            Words[j] = Words[j + 1];
                        }

                        Words[Words.Count - 1] = savedWord;
                        break;
                    }
                }
            }

            // One entry per real word, leaving out the new-word row, which is now guaranteed to be
            // last.
            int[] order = new int[Words.Count - 1];

            for (int i = 0; i < order.Length; i++)
            {
                order[i] = Words[i].WordPos;
            }

            // The rows still hold their old WordPos values here, which is what the order array
            // needs; renumbering happens only afterwards.
            Document.setNewWordOrder(order);

            UpdateWordPositions(0);
            UpdateUndoRedoState();
        }

        public void LoadLatestUsedFile()
        {
            // Only the most recent entry is tried, and only when the list exists and that entry is
            // valid; nothing happens otherwise.
            if (RecentFileList.HasRecentFileList && RecentFileList.RecentFiles[0].IsValid)
            {
                RecentFileList.RecentFiles[0].OpenFileCommand.Execute(null);
            }
        }

        #region Quizzable

        /// <summary>
        /// Computed from the book on first read and then cached; OnNumberOfWordsChanged, StopEdit
        /// and UpdateWordList set it again when words change.
        /// </summary>
        public bool IsQuizzable
        {
            get
            {
                if (!_IsQuizzable.HasValue)
                {
                    _IsQuizzable = Document.isQuizzable();
                }

                return _IsQuizzable.Value;
            }

            set
            {
                Set(ref _IsQuizzable, value);
            }
        }

        private bool? _IsQuizzable;

        #endregion Quizzable

        /// <summary>
        /// A new header view model for the current book is created on every read; InitDocument
        /// raises this property when a book is assigned.
        /// </summary>
        public VokabelDocumentHeaderViewModel DocumentHeaderViewModel
        {
            get
            {
                return new VokabelDocumentHeaderViewModel(Document);
            }
        }

        #endregion External Information

        #region OpenExamlpe

        /// <summary>
        /// Collects text from the selected rows, the new-word row included, and hands it to the
        /// manager's selected service. A maxRowCount of 1, used for search, uses only the first
        /// field of a language and skips rows without a word. A larger count, used for translate,
        /// sorts the positions and uses each row's whole language entry. The comment column always
        /// uses the comment text.
        /// </summary>
        private void LookUpOnline(int column, OnlineLookUpServiceManager manager, int maxRowCount)
        {
            List<int> selectedPositions = new List<int>();
            GetSelection(selectedPositions, true);

            if (selectedPositions.Count > 0)
            {
                StringBuilder txt = new StringBuilder();

                int count = 0;
                bool sorting = maxRowCount > 1;

                if (sorting)
                {
                    selectedPositions.Sort();
                    // After sorting, a negative position stands for the new-word row and would
                    // come first, so it is moved to the end to match where that row is shown.
                    if (selectedPositions[0] < 0)
                    {
                        // Match select word at bottom.
                        int newPos = selectedPositions[0];
                        selectedPositions.RemoveAt(0);
                        selectedPositions.Add(newPos);
                    }
                }

                for (int i = 0; i < selectedPositions.Count && count < maxRowCount; i++)
                {
                    WordViewModel word = NewWordViewObject;

                    // Positions below zero keep the new-word row chosen above; every other
                    // position indexes Words directly.
                    if (selectedPositions[i] >= 0)
                    {
                        word = Words[selectedPositions[i]];
                    }

                    if (column == ColumnLanguage0Text)
                    {
                        // When sorting, the whole entry of the language, rebuilt through WordUnit,
                        // is added even if it is empty, and it counts toward the row limit.
                        if (sorting)
                        {
                            txt.AppendLine(new WordUnit(word.Language0AsVokabelString).ToString());
                            count++;
                        }
                        else if (word.Language0HasWord)
                        {
                            // When not sorting, only the first string of the language is used, and
                            // only for a row that has a word.
                            txt.AppendLine(word.Language0Strings[0].Text);
                            count++;
                        }
                    }
                    else if (column == ColumnLanguage1Text)
                    {
                        if (sorting)
                        {
                            txt.AppendLine(new WordUnit(word.Language1AsVokabelString).ToString());
                            count++;
                        }
                        else if (word.Language1HasWord)
                        {
                            txt.AppendLine(word.Language1Strings[0].Text);
                            count++;
                        }
                    }
                    else
                    {
                        txt.AppendLine(word.Comment.Text);
                        count++;
                    }
                }

                string txtString = txt.ToString();
                // AppendLine leaves a trailing line end, which is removed so the service receives
                // no empty last line.
                if (txtString.EndsWith(Environment.NewLine))
                {
                    txtString = txtString.Substring(0, txtString.Length - Environment.NewLine.Length);
                }

                manager.SelectedService.LaunchUrl(txtString);
            }
        }

        /// <summary>
        /// Search sends at most one line.
        /// </summary>
        private void LookUpOnlineSearch(int column)
        {
            LookUpOnline(column, OnlineLookUpServiceSearch, 1);
        }

        /// <summary>
        /// Backing field
        /// </summary>
        private OnlineLookUpServiceManager _OnlineLookUpServiceSearch;

        /// <summary>
        /// Holds service manager for the first service.
        /// </summary>
        public OnlineLookUpServiceManager OnlineLookUpServiceSearch
        {
            get
            {
                return _OnlineLookUpServiceSearch ?? (_OnlineLookUpServiceSearch = new OnlineLookUpServiceManager(OnlineLookUpServiceManager.ServiceType.Search));
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandLookUpOnlineSearch;

        /// <summary>
        /// Handles command for lookup, general column.
        /// </summary>
        public RelayCommand CommandLookUpOnlineSearch
        {
            get { return _CommandLookUpOnlineSearch ?? (_CommandLookUpOnlineSearch = new RelayCommand(ExecuteCommandLookUpOnlineSearch, CanExecuteCommandLookUpOnlineSearch)); }
        }

        /// <summary>
        /// Search needs exactly one selected row, which may be the new-word row.
        /// </summary>
        private bool CanExecuteCommandLookUpOnlineSearch()
        {
            return HasSelectionIncludingNewWord && (_SelectionManager.SelectionCount == 1);
        }

        private void ExecuteCommandLookUpOnlineSearch()
        {
            LookUpOnlineSearch(SelectedColumn);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandAdd;

        /// <summary>
        /// Handles command for adding a new word.
        /// </summary>
        public RelayCommand CommandAdd
        {
            get
            {
                return _CommandAdd ?? (_CommandAdd = new RelayCommand(ExecuteCommandAdd));
            }
        }

        /// <summary>
        /// Jumps to the new-word row and starts editing it, scrolling it into view; nothing happens
        /// while editing is switched off.
        /// </summary>
        private void ExecuteCommandAdd()
        {
            if (IsEditingPossible)
            {
                StopEdit();
                // Selecting the last row, which is the new-word row, also ends any other edit
                // first.
                SelectedWordListIndex = Words.Count - 1;
                StartEdit(SelectedWordListIndex);

                if (ScrollIntoView != null)
                {
                    ScrollIntoView(SelectedWord);
                }
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandLookUpOnlineSearch0;

        /// <summary>
        /// Handles command for lookup, column 0.
        /// </summary>
        public RelayCommand CommandLookUpOnlineSearch0
        {
            get { return _CommandLookUpOnlineSearch0 ?? (_CommandLookUpOnlineSearch0 = new RelayCommand(ExecuteCommandLookUpOnlineSearch0, CanExecuteCommandLookUpOnlineSearch0)); }
        }

        private bool CanExecuteCommandLookUpOnlineSearch0()
        {
            return CanExecuteCommandLookUpOnlineSearch();
        }

        private void ExecuteCommandLookUpOnlineSearch0()
        {
            LookUpOnlineSearch(ColumnLanguage0Text);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandLookUpOnlineSearch1;

        /// <summary>
        /// Handles command for lookup, column 1.
        /// </summary>
        public RelayCommand CommandLookUpOnlineSearch1
        {
            get { return _CommandLookUpOnlineSearch1 ?? (_CommandLookUpOnlineSearch1 = new RelayCommand(ExecuteCommandLookUpOnlineSearch1, CanExecuteCommandLookUpOnlineSearch1)); }
        }

        private bool CanExecuteCommandLookUpOnlineSearch1()
        {
            return CanExecuteCommandLookUpOnlineSearch();
        }

        private void ExecuteCommandLookUpOnlineSearch1()
        {
            LookUpOnlineSearch(ColumnLanguage1Text);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandLookUpOnlineSearchComment;

        /// <summary>
        /// Handles command for lookup, comment column.
        /// </summary>
        public RelayCommand CommandLookUpOnlineSearchComment
        {
            get { return _CommandLookUpOnlineSearchComment ?? (_CommandLookUpOnlineSearchComment = new RelayCommand(ExecuteCommandLookUpOnlineSearchComment, CanExecuteCommandLookUpOnlineSearchComment)); }
        }

        private bool CanExecuteCommandLookUpOnlineSearchComment()
        {
            return CanExecuteCommandLookUpOnlineSearch();
        }

        private void ExecuteCommandLookUpOnlineSearchComment()
        {
            LookUpOnlineSearch(ColumnComment);
        }

        private void LookUpOnlineTranslate(int column)
        {
            // Translate allows up to 1000 lines, which makes LookUpOnline sort the rows and use
            // whole language entries.
            LookUpOnline(column, OnlineLookUpServiceTranslate, 1000);
        }

        /// <summary>
        /// Backing field
        /// </summary>
        private OnlineLookUpServiceManager _OnlineLookUpServiceTranslate;

        /// <summary>
        /// Holds service manager for second serivce.
        /// </summary>
        public OnlineLookUpServiceManager OnlineLookUpServiceTranslate
        {
            get
            {
                return _OnlineLookUpServiceTranslate ?? (_OnlineLookUpServiceTranslate = new OnlineLookUpServiceManager(OnlineLookUpServiceManager.ServiceType.Translate));
            }
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandLookUpOnlineTranslate;

        /// <summary>
        /// Handles command for lookup, general column.
        /// </summary>
        public RelayCommand CommandLookUpOnlineTranslate
        {
            get
            {
                return _CommandLookUpOnlineTranslate ?? (_CommandLookUpOnlineTranslate = new RelayCommand(ExecuteCommandLookUpOnlineTranslate, CanExecuteCommandLookUpOnlineTranslate));
            }
        }

        /// <summary>
        /// Translate works on any number of selected rows, the new-word row included.
        /// </summary>
        private bool CanExecuteCommandLookUpOnlineTranslate()
        {
            return HasSelectionIncludingNewWord;
        }

        private void ExecuteCommandLookUpOnlineTranslate()
        {
            LookUpOnlineTranslate(SelectedColumn);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandLookUpOnlineTranslate0;

        /// <summary>
        /// Handles command for lookup, column 0.
        /// </summary>
        public RelayCommand CommandLookUpOnlineTranslate0
        {
            get { return _CommandLookUpOnlineTranslate0 ?? (_CommandLookUpOnlineTranslate0 = new RelayCommand(ExecuteCommandLookUpOnlineTranslate0, CanExecuteCommandLookUpOnlineTranslate0)); }
        }

        private bool CanExecuteCommandLookUpOnlineTranslate0()
        {
            return CanExecuteCommandLookUpOnlineTranslate();
        }

        private void ExecuteCommandLookUpOnlineTranslate0()
        {
            LookUpOnlineTranslate(ColumnLanguage0Text);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandLookUpOnlineTranslate1;

        /// <summary>
        /// Handles command for lookup, column 1.
        /// </summary>
        public RelayCommand CommandLookUpOnlineTranslate1
        {
            get { return _CommandLookUpOnlineTranslate1 ?? (_CommandLookUpOnlineTranslate1 = new RelayCommand(ExecuteCommandLookUpOnlineTranslate1, CanExecuteCommandLookUpOnlineTranslate1)); }
        }

        private bool CanExecuteCommandLookUpOnlineTranslate1()
        {
            return CanExecuteCommandLookUpOnlineTranslate();
        }

        private void ExecuteCommandLookUpOnlineTranslate1()
        {
            LookUpOnlineTranslate(ColumnLanguage1Text);
        }

        /// <summary>
        /// Backing field for command.
        /// </summary>
        private RelayCommand _CommandLookUpOnlineTranslateComment;

        /// <summary>
        /// Handles command for lookup, comment column.
        /// </summary>
        public RelayCommand CommandLookUpOnlineTranslateComment
        {
            get { return _CommandLookUpOnlineTranslateComment ?? (_CommandLookUpOnlineTranslateComment = new RelayCommand(ExecuteCommandLookUpOnlineTranslateComment, CanExecuteCommandLookUpOnlineTranslateComment)); }
        }

        private bool CanExecuteCommandLookUpOnlineTranslateComment()
        {
            return CanExecuteCommandLookUpOnlineTranslate();
        }

        private void ExecuteCommandLookUpOnlineTranslateComment()
        {
            LookUpOnlineTranslate(ColumnComment);
        }

        #endregion OpenExamlpe

        #region Editor Status

        /// <summary>
        /// Bakcing field.
        /// </summary>
        private string _EditorStatusText;

        /// <summary>
        /// Gets text that should be shown in editor status bar.
        /// </summary>
        public string EditorStatusText
        {
            // Computed the first time it is read, so a binding gets text before any selection or
            // word change has happened.
            get
            {
                if (_EditorStatusText == null)
                {
                    UpdateEditorStatusText();
                }

                return _EditorStatusText;
            }

            set
            {
                Set(ref _EditorStatusText, value);
            }
        }

        /// <summary>
        /// Updates status bar text.
        /// </summary>
        private void UpdateEditorStatusText()
        {
            // Builds the status bar text. numOfItems is the row count minus the new-word row; for
            // example 10 rows make 9 items. Selection mode is chosen on the Windows desktop when
            // more than one real word is selected, and on other platforms when editing is switched
            // off. In selection mode the selected count leaves out the new-word row; for example,
            // 3 selected rows including it report 2.
            string text = "";
            int numOfItems = Words.Count - 1;
            bool selectionMode = false;

            if (SelectionManager != null)
            {
                if (Platform.IsWindowsDesktop)
                {
                    // The new-word row is subtracted before comparing, so one word plus the
                    // new-word row still shows the edit text.
                    if ((SelectionManager.SelectionCount - (SelectionManager.Contains(NewWordViewObject) ? 1 : 0)) > 1)
                    {
                        selectionMode = true;
                    }
                }
                else
                {
                    // On platforms other than the Windows desktop only the editing flag decides,
                    // whatever the number of selected rows.
                    if (!IsEditingPossible)
                    {
                        selectionMode = true;
                    }
                }
            }

            if (!selectionMode)
            {
                // Exactly one item uses its own text; zero and every larger count use the
                // several-items format.
                if (numOfItems == 1)
                {
                    text = T.Editor_StatusBar_Edit_OneItem;
                }
                else 
                {
                    text = String.Format(T.Editor_StatusBar_Edit_SeveralItems, numOfItems.ToString());
                }
            }
            else 
            {
                // In selection mode SelectionManager is known to be non-null, because
                // selectionMode is only set inside the null check above.
                int numOfSelectedItems = SelectionManager.SelectionCount;
                if (_SelectionManager.Contains(NewWordViewObject))
                {
                    numOfSelectedItems--;
                }

                if (numOfSelectedItems == 1)
                {
                    // With one selected item the single-selection format receives the total item
                    // count.
                    text = String.Format(T.Editor_StatusBar_Selection_Single, numOfItems);
                }
                else 
                {
                    text = String.Format(T.Editor_StatusBar_Selection_Several, numOfSelectedItems, numOfItems);
                }
            }

            EditorStatusText = text;
        }

        /// <summary>
        /// Holds current search text.
        /// </summary>
        private String _SearchText;

        /// <summary>
        /// Gets or sets current search text.
        /// </summary>
        public String SearchText
        {
            get
            {
                return _SearchText;
            }

            set
            {
                Set(ref _SearchText, value);
            }
        }

        /// <summary>
        /// Command backing field.
        /// </summary>
        private RelayCommand _CommandSearch;

        /// <summary>
        /// Handles command for search.
        /// </summary>
        public RelayCommand CommandSearch
        {
            get
            {
                return _CommandSearch ?? (_CommandSearch = new RelayCommand(ExecuteCommandSearch));
            }
        }

        private void ExecuteCommandSearch()
        {
            // Searches from the selected row index; a negative result means nothing was found, and
            // then the selection stays unchanged.
            int pos = Document.Find(SelectedWordListIndex, SearchText);

            if (pos >= 0)
            {
                SelectedWordListIndex = pos;
                ScrollIntoView?.Invoke(SelectedWord);
            }
        }

        /// <summary>
        /// Backing field.
        /// </summary>
        private bool _IsSearchVisible;

        /// <summary>
        /// Gets or sets if search box is visible.
        /// </summary>
        /// <value>Returns true if search box is visible, false otherwise.</value>
        public bool IsSearchVisible
        {
            // Always visible in design mode, so the designer shows the search box.
            get
            {
                if (IsInDesignModeStatic)
                {
                    return true;
                }

                return _IsSearchVisible;
            }

            set
            {
                Set(ref _IsSearchVisible, value);
            }
        }

        /// <summary>
        /// Command backing field.
        /// </summary>
        private RelayCommand _CommandToggleIsSearchVisible;

        /// <summary>
        /// Handles command for toggling search box visibility.
        /// </summary>
        public RelayCommand CommandToggleIsSearchVisible
        {
            get
            {
                return _CommandToggleIsSearchVisible ?? (_CommandToggleIsSearchVisible = new RelayCommand(ExecuteCommandToggleIsSearchVisible));
            }
        }

        private void ExecuteCommandToggleIsSearchVisible()
        {
            IsSearchVisible = !IsSearchVisible;
        }

        /// <summary>
        /// Command backing field.
        /// </summary>
        private RelayCommand _CommandShowSearch;

        /// <summary>
        /// Handles command for showing search box.
        /// </summary>
        public RelayCommand CommandShowSearch
        {
            get
            {
                return _CommandShowSearch ?? (_CommandShowSearch = new RelayCommand(ExecuteCommandShowSearch));
            }
        }

        private void ExecuteCommandShowSearch()
        {
            IsSearchVisible = true;
        }

        /// <summary>
        /// Command backing field.
        /// </summary>
        private RelayCommand _CommandHideSearch;

        /// <summary>
        /// Handles command for hiding search box.
        /// </summary>
        public RelayCommand CommandHideSearch
        {
            get
            {
                return _CommandHideSearch ?? (_CommandHideSearch = new RelayCommand(ExecuteCommandHideSearch));
            }
        }

        private void ExecuteCommandHideSearch()
        {
            IsSearchVisible = false;
        }

        #endregion Editor Status
    }
}
