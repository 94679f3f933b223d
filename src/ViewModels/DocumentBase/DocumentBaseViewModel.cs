/*
 * Provides a base view model for a single file-backed document, running the new, open, save,
 * save-as, close and cancel commands and tracking whether a read or write is in progress.
 * Subclasses supply the file dialogs, the save prompt and the code that reads a document from a
 * stream or writes it to one. This class resolves IFileManager from IoC to run the I/O, then
 * updates ActiveFile, LastFileChangedTime, the dirty flag and the recent-files list. Each read or
 * write runs between StartBusyMode and EndBusyMode, which share a CancellationTokenSource and a
 * timer under a lock on the instance; the cancel command cancels that source. Commands that would
 * replace the document first pass through VerifyIfSavedAsync, so unsaved changes can be saved or
 * discarded.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Misc;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.Dispatcher;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;
using System;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace com.minera.Mvvm.ViewModels.DocumentBase
{
    /// <summary>
    /// Defines a view model for document.
    /// </summary>
    [DataContract]
    public abstract class DocumentBaseViewModel : SerializableBaseViewModel, IViewModelCloseEvent, IViewModelCloseCommand, IDisposable, IViewModelFileDrop, IViewModelOpenRecentFile
    {
        #region Constants

        /// <summary>
        /// Busy state
        /// </summary>
        public enum BusyStateEnum
        {
            /// <summary>
            /// Nothing happens.
            /// </summary>
            None,

            /// <summary>
            /// Reading from file.
            /// </summary>
            ReadingFile,

            /// <summary>
            /// Writing to file.
            /// </summary>
            SavingFile,
        }

        /// <summary>
        /// Simple busy state
        /// </summary>
        public enum SimpleBusyStateEnum
        {
            /// <summary>
            /// Nothing happens.
            /// </summary>
            NotBusy,

            /// <summary>
            /// Reading from file or writing to file.
            /// </summary>
            IsBusy,
        }

        #endregion

        #region Members

        /// <summary>
        /// Cancellation source of the current read or write, null when idle. It is also the timer
        /// state, so OnLongTimeBusy can tell whether its busy period is still the current one.
        /// </summary>
        private CancellationTokenSource CancellationObject = null;

        /// <summary>
        /// Set by OnLongTimeBusy once a busy period has lasted about a second, and read only
        /// through IsLongTimeBusy.
        /// </summary>
        private bool _IsLongTimeBusy = false;

        /// <summary>
        /// Created for each busy period and disposed by EndBusyMode, OnLongTimeBusy or Dispose.
        /// </summary>
        private Timer LongTimeBusyTimer;

        /// <summary>
        /// True only while ReadFileCloseIfClosedCall is awaiting its read. A close request during
        /// that read then closes the view.
        /// </summary>
        private bool _CloseIfClosedCallInBusyMode;

        #endregion

        #region Constructor

        /// <summary>
        /// Releases resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed resources are released, and the timer is the only disposable this class
            // holds.
            if (disposing)
            {
                if (this.LongTimeBusyTimer != null)
                {
                    this.LongTimeBusyTimer.Dispose();
                }

                this.LongTimeBusyTimer = null;
            }
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DocumentBaseViewModel()
        {
            DocumentBaseViewInit();
        }

        /// <summary>
        /// Resets the state that is not serialized: no cancellation source, not busy and not
        /// long-time busy.
        /// </summary>
        private void DocumentBaseViewInit()
        {
            this.CancellationObject = null;
            BusyState = BusyStateEnum.None;
            _IsLongTimeBusy = false;
        }

        /// <summary>
        /// Called when the view model has been deserialized.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // Deserializing a [DataContract] type does not run constructors or field initializers,
            // so the busy fields are reset here the same way the constructor resets them.
            DocumentBaseViewInit();
        }
        #endregion

        #region DataMembers

        /// <summary>
        /// Latest file changed time.
        /// </summary>
        [DataMember]
        private DateTime? _LastChangedTime = null;

        /// <summary>
        /// The _latest changed time.
        /// </summary>
        public DateTime? LastFileChangedTime
        {
            get
            {
                return _LastChangedTime;
            }

            private set
            {
                Set(ref _LastChangedTime, value);
            }
        }

        /// <summary>
        /// Tells if view model is busy. This can be reading from file or writing to file,
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // Any state other than None counts as busy.
                return BusyState != BusyStateEnum.None;
            }
        }

        /// <summary>
        /// Tells if view model is busy mor than about a second. This can be reading from file or writing to file,
        /// </summary>
        public bool IsLongTimeBusy
        {
            get
            {
                // Gated by IsBusy, so a flag left over from an ended period never reads as long
                // busy.
                return IsBusy && _IsLongTimeBusy;
            }
        }

        /// <summary>
        /// Tells if view model have been busy but is done.
        /// </summary>
        public bool IsLongTimeBusyDone
        {
            get
            {
                return !IsBusy;
            }
        }

        /// <summary>
        /// Triggers when view model is not busy, and can start reading og writing to file.
        /// </summary>
        public bool IsIdle
        {
            get
            {
                return !IsBusy;
            }
        }

        /// <summary>
        /// Gives the simply busy state.
        /// </summary>
        public SimpleBusyStateEnum SimpleBusyState
        {
            get
            {
                return IsBusy ? SimpleBusyStateEnum.IsBusy : SimpleBusyStateEnum.NotBusy;
            }
        }

        /// <summary>
        /// Gives the busy state.
        /// </summary>
        public BusyStateEnum BusyState
        {
            get
            {
                return _BusyState;
            }

            private set
            {
                // Set returns true only when the value changed. In that case every property
                // derived from BusyState, including the subclass's BusyText, is raised so bindings
                // refresh together.
                if (Set(ref _BusyState, value))
                {
                    RaisePropertyChanged(() => IsBusy);
                    RaisePropertyChanged(() => SimpleBusyState);
                    RaisePropertyChanged(() => IsIdle);
                    RaisePropertyChanged(() => IsLongTimeBusy);
                    RaisePropertyChanged(() => IsLongTimeBusyDone);
                    RaisePropertyChanged(() => BusyText);
                }
            }
        }

        /// <summary>
        /// Holds the busy state.
        /// </summary>
        private BusyStateEnum _BusyState;

        /// <summary>
        /// The active document.
        /// </summary>
        [DataMember]
        private IFileReference _ActiveFile;

        /// <summary>
        /// True if title is enabled. 
        /// </summary>
        private bool _IsDocumentTitleEnabled;

        public abstract bool IsDocumentDirty { get; protected set; }

        protected abstract bool AutoSaveOnClose { get; }

        public abstract string BusyText { get; }

        protected abstract void OnActiveFileChanged();

        protected abstract Task<IFileReference> SelectFileToOpen();

        protected abstract Task<IFileReference> SelectFileToSave();

        protected abstract Task<DialogManagerButton> AskIfDocumentShouldBeSaved();

        protected abstract void SetDocument(object obj);

        protected abstract void CreateNewDocument();

        protected abstract object ReadDocument(IFileReference filereference, System.IO.Stream fileStream, CancellationToken cancelToken);

        protected abstract void OnReadError(IFileReference file, Exception exception);

        protected abstract void SaveDocument(IFileReference filereference, System.IO.Stream fileStream, CancellationToken cancelToken);

        protected abstract Task<bool> OnSaveError(IFileReference file, Exception exception, bool askToContinue);

        /// <summary>
        /// Active file
        /// </summary>
        public IFileReference ActiveFile
        {
            get
            {
                return _ActiveFile;
            }

            set
            {
                // Raised by name, and followed by OnActiveFileChanged, only when the reference
                // actually changes.
                if (Set(ref _ActiveFile, value))
                {
                    RaisePropertyChanged("HasFileName");
                    RaisePropertyChanged("ActiveShortFileName");
                    RaisePropertyChanged("DocumentTitle");
                    RaisePropertyChanged("DocumentTitleIfEnabled");
                    OnActiveFileChanged();
                }
            }
        }

        /// <summary>
        /// Get true if a filename is set.
        /// </summary>
        public bool HasFileName
        {
            get
            {
                return ActiveFile != null;
            }
        }
        
        /// <summary>
        /// Gets short file name, to be used in title etc.
        /// </summary>
        public string ActiveShortFileName
        {
            get
            {
                // Placeholder so the title shows something in the designer.
                if (IsInDesignModeStatic)
                {
                    return "My short file name";
                }
                if (!HasFileName)
                {
                    // A document with no file yet gives an empty title rather than null.
                    return "";
                }
                
                return ActiveFile.UserFriendlyFileName;
            }
        }

        /// <summary>
        /// The document title may need to change depending on what type of content we have.
        /// </summary>
        public string DocumentTitle
        {
            get
            {
                return ActiveShortFileName;
            }
        }

        /// <summary>
        /// The document title if enabled to use in root title bar.
        /// </summary>
        public string DocumentTitleIfEnabled
        {
            get
            {
                if (IsDocumentTitleEnabled)
                {
                    return DocumentTitle;
                }

                // Empty string rather than null when titles are disabled.
                return string.Empty;
            }
        }

        /// <summary>
        /// Decides if title shall be included in <see cref="DocumentTitleIfEnabled"/>.
        /// </summary>
        public bool IsDocumentTitleEnabled
        {
            get
            {
                return _IsDocumentTitleEnabled;
            }

            set
            {
                if (Set(ref _IsDocumentTitleEnabled, value))
                {
                    RaisePropertyChanged("DocumentTitleIfEnabled");
                }
            }
        }

        #endregion

        #region IViewModelCloseEvent

        /// <summary>
        /// Handler that actually closes the view; Close does nothing while it is null.
        /// </summary>
        public Action OnViewModelClose { get; set; }

        /// <summary>
        /// Closes the view.
        /// </summary>
        protected void Close()
        {
            ActionHelper.ExecuteAction(this.OnViewModelClose);
        }

        #endregion

        #region Command CommandClose

        private RelayCommand _CommandClose;

        public RelayCommand CommandClose
        {
            get
            {
                // Created on first access and reused afterwards.
                return _CommandClose = _CommandClose ?? new RelayCommand(ExecuteCommandClose);
            }
        }

        /// <summary>
        /// Re-entry guard: a second close request while the first is still awaiting a save or a
        /// prompt is ignored.
        /// </summary>
        private bool _IsExecutingClose;

        private async void ExecuteCommandClose(Object obj)
        {
            if (_IsExecutingClose)
            {
                return;
            }
            
            try
            {
                _IsExecutingClose = true;

                // See if we shall stay opened.
                ExecuteCloseCommandArgs args = obj as ExecuteCloseCommandArgs;

                if (args != null)
                {
                    // Defaults to keeping the view open, so every early exit and the asynchronous
                    // path below leave the caller's args cancelled.
                    args.CancelClose = true;
                }

                // Take care of if we are in a busy state.          
                if (IsBusy)
                {
                    // A close request during a read or write never prompts. Whether the view
                    // closes is left to OnCloseCommandInBusyMode.
                    this.OnCloseCommandInBusyMode();
                    return;
                }

                Task<bool> verifyResult;

                // With AutoSaveOnClose, a dirty document is saved without asking (with a name
                // prompt if it has none) and a clean one may close at once. Otherwise the user is
                // asked through VerifyIfSavedAsync.
                if (AutoSaveOnClose)
                {
                    if (IsDocumentDirty)
                    {
                        verifyResult = this.SaveOrAskForSaveName(true);
                    }
                    else
                    {
                        verifyResult = Task.FromResult(true);
                    }
                }
                else
                {
                    verifyResult = VerifyIfSavedAsync();
                }

                // If verification finished without yielding, the caller can still be answered
                // through args: CancelClose is cleared so the caller closes, or Close is called
                // when no args were passed. Example: a clean document with AutoSaveOnClose gets
                // Task.FromResult(true), so args.CancelClose becomes false.
                if (verifyResult.IsCompleted)
                {
                    if (verifyResult.Result)
                    {
                        if (args != null)
                        {
                            args.CancelClose = false;
                        }
                        else
                        {
                            Close();
                        }
                    }
                    else
                    {
                        if (args != null)
                        {
                            args.CancelClose = true;
                        }
                    } 
                        
                    return;
                }

                // Once this await yields, the caller has already returned and seen CancelClose as
                // true. On success the view is therefore closed through Close rather than through
                // args.
                await verifyResult;

                // Close the view.
                if (verifyResult.Result)
                {
                    Close();
                }
            }
            finally
            {
                // Reset in finally so the guard is released on every return path and on
                // exceptions.
                _IsExecutingClose = false;
            }
        }

        /// <summary>
        /// Called when close command is called when in busy mode.
        /// </summary>
        protected virtual void OnCloseCommandInBusyMode()
        {
            // Closes only while ReadFileCloseIfClosedCall has its read running; the read itself is
            // not cancelled here.
            if (_CloseIfClosedCallInBusyMode)
            {
                Close();
            }
        }

        #endregion

        #region Command CommandNew

        private RelayCommand _CommandNew;

        public RelayCommand CommandNew
        {
            get
            {
                return _CommandNew = _CommandNew ?? new RelayCommand(ExecuteCommandNew);
            }

            private set
            {
                Set(ref _CommandNew, value);
            }
        }

        /// <summary>
        /// Called when Command New is executed.
        /// </summary>
        private async void ExecuteCommandNew()
        {
            // The new-document command stops if the user cancels the save prompt or the save
            // fails.
            if (!await this.VerifyIfSavedAsync())
            {
                return;
            }

            StartCreateNewDocument();

            OnNewDocumentCreatedFromMenu();
        }

        /// <summary>
        /// Starts to create a new document.
        /// </summary>
        protected void StartCreateNewDocument()
        {
            // The timestamp and file are cleared so the new document starts unnamed. Setting
            // ActiveFile to null also raises the title notifications and OnActiveFileChanged
            // before CreateNewDocument runs.
            this.LastFileChangedTime = null;
            this.ActiveFile = null;
            this.CreateNewDocument();
        }

        /// <summary>
        /// Hook that runs only after the New command, not when StartCreateNewDocument is called
        /// directly.
        /// </summary>
        protected virtual void OnNewDocumentCreatedFromMenu()
        {
        }

        #endregion

        #region CommandOpen

        private RelayCommand _CommandOpen;

        public RelayCommand CommandOpen
        {
            get
            {
                return _CommandOpen = _CommandOpen ?? new RelayCommand(ExecuteCommandOpenFile);
            }

            private set
            {
                Set(ref _CommandOpen, value);
            }
        }

        private async void ExecuteCommandOpenFile()
        {
            if (!await this.VerifyIfSavedAsync())
            {
                return;
            }

            await this.ShowOpenFileDialogAsync();
        }

        protected async Task<bool> ShowOpenFileDialogAsync()
        {
            // A null reference from SelectFileToOpen means no file was chosen, so nothing is read
            // and false is returned.
            IFileReference fileRef = await this.SelectFileToOpen();

            if (fileRef != null)
            {
                return await ReadFile(fileRef, false);
            }         

            return false;
        }

        /// <summary>
        /// Starts a read without checking for unsaved changes, and its result is not observed.
        /// </summary>
        public async void OpenFile(IFileReference filereference)
        {
            await ReadFile(filereference, false);
        }   

        protected async Task<bool> ReadFile(IFileReference filereference, bool runSynced)
        {
            // A new source for each read. StartBusyMode stores it so the cancel command can reach
            // this read.
            CancellationTokenSource cancelToken = new CancellationTokenSource();

            this.StartBusyMode(BusyStateEnum.ReadingFile, cancelToken);
            
            // ReadDocumentCancelCheck is handed to the file manager as the read callback, so the
            // subclass's ReadDocument runs with this token.
            Task<object> getDataTask = IoC.Resolve<IFileManager>().ReadFileAsync(filereference, ReadDocumentCancelCheck, cancelToken.Token);

            try
            {
                // With runSynced the calling thread blocks on Wait. A failure then arrives wrapped
                // in an AggregateException, and that is what OnReadError receives.
                if (!runSynced)
                {
                    await getDataTask;

                    // Get file information.
                    if (!await filereference.UpdateLatestChangedTimeAsync())
                    {
                        // A file whose change time cannot be read is treated as a failed read and
                        // goes to the catch below.
                        throw new Exception("Failed to get latest file time");
                    }

                    this.LastFileChangedTime = filereference.LatestChangedTime;
                }
                else
                {
                    getDataTask.Wait();

                    if (!filereference.UpdateLatestChangedTimeSync())
                    {
                        throw new Exception("Failed to get latest file time");
                    }

                    this.LastFileChangedTime = filereference.LatestChangedTime;
                }

    
                // Set document.
                this.ActiveFile = filereference;
                // SetDocument runs after ActiveFile is assigned, so OnActiveFileChanged has
                // already run for the new file while the previous document is still in place.
                this.SetDocument(getDataTask.Result);

                // Shall be set to true by SetDocument.
                this.IsDocumentDirty = false;

                this.EndBusyMode();

                // Add to the recent used files.
                IoC.Resolve<ISettingsTypeResolver>().RecentFiles.AddMostRecentFile(filereference);

                return true;
            }
            catch (Exception e)
            {
                // A cancelled read is not reported and busy mode is not ended here, because
                // ExecuteCommandCancelTask has already ended it. False is still returned, and
                // ActiveFile is left unchanged.
                if (!getDataTask.IsCanceled)
                {
                    this.EndBusyMode();
                    OnReadError(filereference, e);
                }

                return false;
            }
        }

        protected object ReadDocumentCancelCheck(IFileReference filereference, System.IO.Stream fileStream, CancellationToken cancelToken)
        {
            object value = this.ReadDocument(filereference, fileStream, cancelToken);

            // Checked after ReadDocument returns, so a read that completes after cancellation
            // throws and its result is never set as the document.
            cancelToken.ThrowIfCancellationRequested();

            return value;
        }

        #endregion

        #region Command Save

        private RelayCommand _CommandSave;

        public RelayCommand CommandSave
        {
            get
            {
                return _CommandSave = _CommandSave ?? new RelayCommand(ExecuteCommandSave);
            }

            private set
            {
                Set(ref _CommandSave, value);
            }
        }

        private async void ExecuteCommandSave()
        {
            // The result is ignored, since failures are already reported through OnSaveError.
            await this.SaveOrAskForSaveName(false);
        }

        private async Task<bool> SaveOrAskForSaveName(bool askToContinueIfError)
        {
            // An unnamed document goes through Save As, and a named one is written back to
            // ActiveFile.
            if (this.ActiveFile == null)
            {
                return await this.AskForFilenameAndSaveAsync(askToContinueIfError);
            }
            else
            {
                return await SaveFileAsync(this.ActiveFile, askToContinueIfError);
            }
        }

        #endregion

        #region Command SaveAs

        private RelayCommand _CommandSaveAs;

        public RelayCommand CommandSaveAs
        {
            get
            {
                return _CommandSaveAs = _CommandSaveAs ?? new RelayCommand(ExecuteCommandSaveAs);
            }

            private set
            {
                Set(ref _CommandSaveAs, value);
            }
        }

        private async void ExecuteCommandSaveAs()
        {
            await AskForFilenameAndSaveAsync(false);
        }

        public async Task<bool> AskForFilenameAndSaveAsync(bool askToContinueIfError)
        {
            // A null result from SelectFileToSave means no target was chosen, so nothing is
            // written and false is returned.
            IFileReference fileRef = await this.SelectFileToSave();

            if (fileRef != null)
            {
                return await this.SaveFileAsync(fileRef, askToContinueIfError);
            }

            return false;
        }

        protected async Task<bool> SaveFileAsync(IFileReference filereference, bool askToContinueIfError, bool runSynced = false)
        {
            CancellationTokenSource saveFileSource = new CancellationTokenSource();
            
            this.StartBusyMode(BusyStateEnum.SavingFile, saveFileSource);

            Exception wrtiteFileException = null;

            // The subclass's SaveDocument is passed directly as the write callback with this
            // token.
            Task writeFileTask = IoC.Resolve<IFileManager>().WriteFileAsync(filereference, SaveDocument, saveFileSource.Token);

            try
            {
                if (!runSynced)
                {
                    await writeFileTask;

                    // Get file information.
                    if (!await filereference.UpdateLatestChangedTimeAsync())
                    {
                        throw new Exception("Failed to get latest file time");
                    }

                    this.LastFileChangedTime = filereference.LatestChangedTime;
                }
                else
                {
                    writeFileTask.Wait();

                    if (!filereference.UpdateLatestChangedTimeSync())
                    {
                        throw new Exception("Failed to get latest file time");
                    }

                    this.LastFileChangedTime = filereference.LatestChangedTime;
                }

                // The document is marked clean and ActiveFile is switched only after the write and
                // the time refresh succeed, so a failed Save As keeps the previous file name.
                this.EndBusyMode();

                // Shall not be dirty anymore. 
                this.IsDocumentDirty = false;

                // Set new file name if all went OK.
                this.ActiveFile = filereference;

                // Add to the recent used files.
                IoC.Resolve<ISettingsTypeResolver>().RecentFiles.AddMostRecentFile(filereference);

                // Return success.
                return true;
            }
            catch (Exception e)
            {
                // If the task ended cancelled or cancellation was requested, nothing is reported
                // and false is returned, because the cancel command has already ended busy mode.
                if (!writeFileTask.IsCanceled && !saveFileSource.IsCancellationRequested)
                {
                    this.EndBusyMode();
                    wrtiteFileException = e;
                }
            }

            // With askToContinueIfError, OnSaveError decides the result, and true lets the caller
            // go on as if the save had succeeded. Example: a dirty document with AutoSaveOnClose
            // whose save fails still closes if OnSaveError returns true.
            if (wrtiteFileException != null)
            {
                if (askToContinueIfError)
                {
                    if (await this.OnSaveError(filereference, wrtiteFileException, true))
                    {
                        return true;
                    }
                }
                else
                {
                    // Its answer is ignored here, and the save reports failure.
                    await this.OnSaveError(filereference, wrtiteFileException, false);
                }
            }

            return false;
        }

        #endregion

        #region Command Cancel task

        private RelayCommand _CommandCancelTask;

        public RelayCommand CommandCancelTask
        {
            get
            {
                return _CommandCancelTask = _CommandCancelTask ?? new RelayCommand(ExecuteCommandCancelTask);
            }

            private set
            {
                Set(ref _CommandCancelTask, value);
            }
        }

        private void ExecuteCommandCancelTask()
        {
            // Copied to a local so the null check and Cancel act on the same reference.
            var request = this.CancellationObject;

            if (request != null)
            {
                request.Cancel();

                // Busy mode ends at once rather than waiting for the I/O task to notice the token.
                // This is why ReadFile and SaveFileAsync skip EndBusyMode for cancelled work.
                this.EndBusyMode();

                if (this.CloseIfBusyStateCancelled)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// When a subclass sets this, cancelling a read or write also closes the view.
        /// </summary>
        protected bool CloseIfBusyStateCancelled = false;
        #endregion

        #region Command SaveAndOpen

        /// <summary>
        /// Save and open file <param name="fileref"/>
        /// </summary>
        /// <param name="fileref">File to open.</param>
        /// <returns>Returns true if OK, otherwise false.</returns>
        public async Task SaveAndOpenFile(IFileReference fileref)
        {
            // Nothing is opened if the user cancels the save prompt or the save fails.
            if (!await this.VerifyIfSavedAsync())
            {
                return;
            }

            await ReadFile(fileref, false);
        }

        #endregion

        #region Open Save functionality

        /// <summary>
        /// Verify if document is dirty, in this case a save request is made.
        /// </summary>
        /// <returns>Returns true if document is is fine to continue and new or an open command, otherwise false.</returns>
        protected async Task<bool> VerifyIfSavedAsync()
        {
            if (this.IsDocumentDirty)
            {
                DialogManagerButton result = await AskIfDocumentShouldBeSaved();

                if (result == DialogManagerButton.Yes)
                {
                    // Yes saves (with a name prompt if needed), and the caller continues only if
                    // that save succeeds.
                    return await SaveOrAskForSaveName(false);
                }
                else if (result == DialogManagerButton.No)
                {
                    return true;
                }
                else
                {
                    // Any other answer stops the pending action.
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        protected async Task<bool> ReadFileCloseIfClosedCall(IFileReference fileref)
        {
            // The flag covers only this read and is reset once ReadFile returns, whatever its
            // result.
            this._CloseIfClosedCallInBusyMode = true;
            bool result = await ReadFile(fileref, false);
            this._CloseIfClosedCallInBusyMode = false;

            return result;
        }

        /// <summary>
        /// Start busy mode.
        /// </summary>
        /// <param name="state">State.</param>
        private void StartBusyMode(BusyStateEnum state, CancellationTokenSource cancelToken)
        {
            // Locked together with EndBusyMode and OnLongTimeBusy so the state, the source and the
            // timer change as one.
            lock (this)
            {
                this.BusyState = state;
                this.CancellationObject = cancelToken;
                _IsLongTimeBusy = false;

                // The first tick comes after 1000 ms. The period is 1000 * 3600 * 24 = 86,400,000
                // ms, one day, but OnLongTimeBusy disposes the timer on its first tick for the
                // current period. The source is passed as the timer state so a stale tick can be
                // recognised.
                this.LongTimeBusyTimer = new Timer(OnLongTimeBusy, CancellationObject, 1000, 1000 * 3600 * 24);
            }
        }

        /// <summary>
        /// End busy mode.
        /// </summary>
        private void EndBusyMode()
        {
            lock (this)
            {
                this.BusyState = BusyStateEnum.None;
                this.CancellationObject = null;
                _IsLongTimeBusy = false;

                if (this.LongTimeBusyTimer != null)
                {
                    this.LongTimeBusyTimer.Dispose();
                    this.LongTimeBusyTimer = null;
                }
            }
        }

        /// <summary>
        /// Called when busy mode is busy for a while.
        /// </summary>
        private void OnLongTimeBusy(object obj)
        {
            bool hasBusyStateChanged = false;

            lock (this)
            {
                // A reference comparison: a tick from an earlier busy period, whose source has
                // since been replaced or cleared, is ignored.
                if (obj == this.CancellationObject)
                {
                    _IsLongTimeBusy = true;
                    hasBusyStateChanged = true;

                    if (this.LongTimeBusyTimer != null)
                    {
                        this.LongTimeBusyTimer.Dispose();
                        this.LongTimeBusyTimer = null;
                    }
                }
            }

            // Raised outside the lock and marshalled to the UI thread, because
            // System.Threading.Timer callbacks run on a thread-pool thread.
            if (hasBusyStateChanged)
            {
                IoC.Resolve<IDispatcherService>().CheckBeginInvokeOnUI(() =>
                {
                    RaisePropertyChanged(() => IsLongTimeBusy);
                });
            }
        }

        #endregion

        #region Drag drop

        public async void OnFileDrop(IFileReference fileref)
        {
            // Dropped files go through the unsaved-changes check before they are opened.
            await this.SaveAndOpenFile(fileref);
        }

        #endregion

        #region Open recent file

        public Task OnOpenRecentFile(IFileReference fileref)
        {
            // The task is returned so the caller can await both the save check and the read.
            return this.SaveAndOpenFile(fileref);
        }

        #endregion
    }
}
