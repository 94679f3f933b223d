/*
 * Lets the user build a list of book and text files, read them into one list of words, and hand
 * that list to a document. The list is filled through AddFiles, which both the open-file dialog
 * command and outside callers use. ImportAsync then reads each listed file through IFileManager
 * with ReadBook as the parser. State moves from AddingFiles to Importing to Done, and the import
 * and add-words commands test it for their availability. Confirming passes a copy of the words to
 * the document stored in SharedObjects under BookManagerId, then raises OnViewModelClose. Of this
 * class's fields, only BookManagerId carries DataMember.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Utilities;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import
{
    /// <summary>
    /// Imports the words of book and text files into an open document. The files are collected
    /// first, then read; the words found are added when the user confirms.
    /// </summary>
    [DataContract]
    public class ImportViewModel : SerializableBaseViewModel, IViewModelCloseEvent
    {
        /// <summary>
        /// The steps run in declaration order, and no code in this class sets State back to
        /// AddingFiles.
        /// </summary>
        public enum ImportState
        {
            AddingFiles,
            Importing,
            Done
        }

        [DataMember]
        private string BookManagerId;

        /// <summary>
        /// ImportAsync clears and refills this list, and the add-words command copies it out; it is
        /// not serialized.
        /// </summary>
        private List<Word> ImportedWords;

        public ImportViewModel(string bookManagerId)
        {
            BookManagerId = bookManagerId;
            ImportViewModelInit();
        }

        /// <summary>
        /// Called by both the constructor and OnDeserialized, because data-contract deserialization
        /// skips constructors and would otherwise leave Files and ImportedWords null.
        /// </summary>
        private void ImportViewModelInit()
        {
            Files = new ObservableCollection<IFileReference>();
            ImportedWords = new List<Word>();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            ImportViewModelInit();
        }

        public Action OnViewModelClose { get; set; }

        public Strings T
        {
            get
            {
                return Strings.Instance;
            }
        }

        /// <summary>
        /// The document that receives the words, looked up in SharedObjects on each access.
        /// </summary>
        private VokabelDocumentViewModel Document
        {
            get
            {
                return IoC.Resolve<SharedObjects>().Objects[BookManagerId] as VokabelDocumentViewModel;
            }
        }

        public ObservableCollection<IFileReference> Files { get; private set; }

        private IFileReference _SelectedFile;
        public IFileReference SelectedFile
        {
            get
            {
                return _SelectedFile;
            }

            set
            {
                // The remove command can run only while a file is selected, so it is re-queried
                // when the selection changes.
                if (Set(ref _SelectedFile, value))
                {
                    CommandRemoveFile.RaiseCanExecuteChanged();
                }
            }
        }

        private ImportState _State;
        public ImportState State
        {
            get
            {
                return _State;
            }

            set
            {
                // Both the import command and the add-words command test State in their
                // CanExecute.
                if (Set(ref _State, value))
                {
                    CommandImport.RaiseCanExecuteChanged();
                    CommandAddWords.RaiseCanExecuteChanged();
                }
            }
        }

        private int _FilesRead;
        public int FilesRead
        {
            get { return _FilesRead; }
            private set { Set(ref _FilesRead, value); }
        }

        private int _FilesFailed;
        public int FilesFailed
        {
            get { return _FilesFailed; }
            private set { Set(ref _FilesFailed, value); }
        }

        private int _WordCount;
        /// <summary>
        /// The number of words read from the files, which are added to the document.
        /// </summary>
        public int WordCount
        {
            get { return _WordCount; }
            private set { Set(ref _WordCount, value); }
        }

        private bool _RemoveStars;
        public bool RemoveStars
        {
            get { return _RemoveStars; }
            set { Set(ref _RemoveStars, value); }
        }

        /// <summary>
        /// Adds files to the list; a file already listed is not added again.
        /// </summary>
        public void AddFiles(IFileReference[] files)
        {
            foreach (IFileReference file in files)
            {
                // Matching is by exact path text, and Files grows inside the loop, so a path
                // repeated within one array is added only once too.
                if (!Files.Any(f => f.FullPathAndFileName == file.FullPathAndFileName))
                {
                    Files.Add(file);
                }
            }

            // Import is available only while Files is not empty.
            CommandImport.RaiseCanExecuteChanged();
        }

        RelayCommand _CommandAddFiles;
        public RelayCommand CommandAddFiles
        {
            get
            {
                return _CommandAddFiles = _CommandAddFiles ?? new RelayCommand(ExecuteCommandAddFiles);
            }
        }

        private async void ExecuteCommandAddFiles()
        {
            FileFilter[] filters = new FileFilter[] {
                new FileFilter("." + T.ExtensionVokabelGls, T.Editor_Dialog_File_Type_VokabelFile),
                new FileFilter("." + T.ExtensionTxt, T.Editor_Dialog_File_Type_TextFile) };

            IFileReference[] files = await IoC.Resolve<IFileDialogManager>().ShowOpenFileDialogAsync(
                T.Editor_Dialog_File_Open_Title, T.Editor_Dialog_File_Open_OpenButton, null,
                T.ExtensionVokabelGls, filters, true, 0);

            // A null result, as when no file is chosen, leaves the list unchanged.
            if (files != null)
            {
                AddFiles(files);
            }
        }

        RelayCommand _CommandRemoveFile;
        public RelayCommand CommandRemoveFile
        {
            get
            {
                return _CommandRemoveFile = _CommandRemoveFile ?? new RelayCommand(ExecuteCommandRemoveFile, () => SelectedFile != null);
            }
        }

        private void ExecuteCommandRemoveFile()
        {
            Files.Remove(SelectedFile);
            CommandImport.RaiseCanExecuteChanged();
        }

        RelayCommand _CommandImport;
        public RelayCommand CommandImport
        {
            get
            {
                // Import is offered only before any run has started and only when at least one
                // file is listed.
                return _CommandImport = _CommandImport ?? new RelayCommand(async () => await ImportAsync(),
                    () => State == ImportState.AddingFiles && Files.Count > 0);
            }
        }

        /// <summary>
        /// Reads every listed file as a book or a text file and counts the files read, the files
        /// that failed and the words found.
        /// </summary>
        public async Task ImportAsync()
        {
            // Switching state before the first await disables the import command, so a second
            // click cannot start a parallel run.
            State = ImportState.Importing;

            ImportedWords.Clear();
            int read = 0;
            int failed = 0;

            foreach (IFileReference file in Files)
            {
                Book book = null;

                try
                {
                    // A thrown exception and a result that is not a Book, including ReadBook's
                    // null, both count as a failure. For example, three files of which one cannot
                    // be parsed give 2 read and 1 failed.
                    book = await IoC.Resolve<IFileManager>().ReadFileAsync(file, ReadBook, CancellationToken.None) as Book;
                }
                catch (Exception)
                {
                    book = null;
                }

                if (book == null)
                {
                    failed++;
                }
                else
                {
                    read++;
                    ImportedWords.AddRange(book.Words);
                }
            }

            // The totals are published only after every file is tried. WordCount includes repeats
            // across files, so books of 10 and 5 words give 15.
            FilesRead = read;
            FilesFailed = failed;
            WordCount = ImportedWords.Count;

            State = ImportState.Done;
        }

        /// <summary>
        /// The file manager calls this with the opened stream. The book is kept only when ReadFile
        /// returns at least Book.TextFile, and a lower result becomes null, which ImportAsync
        /// counts as failed.
        /// </summary>
        private static object ReadBook(IFileReference fileReference, Stream fileStream, CancellationToken cancelToken)
        {
            Book book = new Book();

            return book.ReadFile(fileStream, cancelToken) >= Book.TextFile ? book : null;
        }

        RelayCommand _CommandAddWords;
        public RelayCommand CommandAddWords
        {
            get
            {
                // When every file failed or none had words, only closing remains.
                return _CommandAddWords = _CommandAddWords ?? new RelayCommand(ExecuteCommandAddWords,
                    () => State == ImportState.Done && ImportedWords.Count > 0);
            }
        }

        private void ExecuteCommandAddWords()
        {
            // A new list is passed, so the document never holds the same list instance this view
            // model clears.
            Document.AddWords(new List<Word>(ImportedWords), RemoveStars);
            Close();
        }

        RelayCommand _CommandClose;
        public RelayCommand CommandClose
        {
            get
            {
                return _CommandClose = _CommandClose ?? new RelayCommand(Close);
            }
        }

        private void Close()
        {
            // Closing is left to whoever assigned OnViewModelClose.
            ActionHelper.ExecuteAction(OnViewModelClose);
        }
    }
}
