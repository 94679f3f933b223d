/*
 * Edits a book's header fields, namely the two language names, the author and the comment, through
 * local copies taken from the Book at construction. On every platform except Windows desktop, each
 * real change is written straight to the Book, and a change to a language or the author also
 * updates DefaultDocumentSettings. On desktop the copies stay local until OkCommand writes all
 * four back, saves the defaults and closes. CancelCommand only closes, so on desktop the edits are
 * dropped, while on other platforms they are already in the Book. Closing calls the
 * OnViewModelClose callback if one is set.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using System;


namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Header
{
    public class VokabelDocumentHeaderViewModel : BaseViewModel, IViewModelCloseEvent
    {
        private Book _Document;
        private string _Language0;
        private string _Language1;
        private string _Author;
        private string _Comment;

        public Action OnViewModelClose { get; set; }
        /// <summary>
        /// True on every platform type except WindowsDesktop; when true, the field setters write
        /// through to Document.
        /// </summary>
        private bool AutoUpdate
        {
            get { return Platform.CurrentPlatformType != Platform.PlatformType.WindowsDesktop; }
        }

        /// <summary>
        /// Fills sample values for the designer. Outside design mode Document stays null, and
        /// OkCommand and the auto-updating setters read Document, so real use goes through the Book
        /// constructor.
        /// </summary>
        public VokabelDocumentHeaderViewModel()
        {
            if (IsInDesignMode)
            {
                _Language0 = "Swedish";
                _Language1 = "English";
                _Comment = "Comment";
                _Author = "Author";
            }
        }

        /// <summary>
        /// The fields are copied once. Later changes made directly to the Book are not reflected
        /// here.
        /// </summary>
        public VokabelDocumentHeaderViewModel(Book book)
        {
            Document = book;

            _Language0 = Document.Language0;
            _Language1 = Document.Language1;
            _Comment = Document.Comment;
            _Author = Document.Author;
        }

        public Strings T
        {
            get
            {
                return Strings.Instance;
            }
        }

        public Book Document
        {
            get { return _Document; }
            set { Set(ref _Document, value); }
        }

        public string Language0
        {
            get
            {
                return _Language0;
            }

            set
            {
                if (Set(ref _Language0, value) && AutoUpdate)
                {
                    Document.Language0 = value;

                    if (!Platform.IsWindowsDesktop)
                    {
                        SaveDefaultSettings();
                    }
                }

                // Raised on every assignment, changed or not, so the speech-settings button is
                // enabled as soon as the language is non-blank.
                CommandOpenSpeechSettingsLanguage0.RaiseCanExecuteChanged();
            }
        }

        public string Language1
        {
            get
            {
                return _Language1;
            }

            set
            {
                if (Set(ref _Language1, value) && AutoUpdate)
                {
                    Document.Language1 = value;

                    if (!Platform.IsWindowsDesktop)
                    {
                        SaveDefaultSettings();
                    }
                }

                CommandOpenSpeechSettingsLanguage1.RaiseCanExecuteChanged();
            }
        }

        public string Author
        {
            get
            {
                return _Author;
            }

            set
            {
                if (Set(ref _Author, value) && AutoUpdate)
                {
                    Document.Author = value;

                    if (!Platform.IsWindowsDesktop)
                    {
                        SaveDefaultSettings();
                    }
                }
            }
        }

        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                if (Set(ref _Comment, value) && AutoUpdate)
                {
                    Document.Comment = value;
                }
            }
        }


        private RelayCommand _CommandOpenSpeechSettingsLanguage0;
        /// <summary>
        /// Enabled only while Language0 is non-blank, which the Language0 setter re-checks on every
        /// assignment.
        /// </summary>
        public RelayCommand CommandOpenSpeechSettingsLanguage0
        {
            get
            {
                return _CommandOpenSpeechSettingsLanguage0 ?? (_CommandOpenSpeechSettingsLanguage0 = new RelayCommand(ExecuteCommandOpenSpeechSettingsLanguage0, CanExecuteCommandOpenSpeechSettingsLanguage0));
            }
        }

        private bool CanExecuteCommandOpenSpeechSettingsLanguage0()
        {
            return !String.IsNullOrWhiteSpace(Language0);
        }

        private void ExecuteCommandOpenSpeechSettingsLanguage0()
        {
            // Opens the speech settings view for the language name as it is currently typed.
            SpeechSettingsViewModel speechSettingViewModel = new SpeechSettingsViewModel(Language0, null);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.SpeechSettings, speechSettingViewModel, Language0);
        }

        private RelayCommand _CommandOpenSpeechSettingsLanguage1;
        public RelayCommand CommandOpenSpeechSettingsLanguage1
        {
            get
            {
                return _CommandOpenSpeechSettingsLanguage1 ?? (_CommandOpenSpeechSettingsLanguage1 = new RelayCommand(ExecuteCommandOpenSpeechSettingsLanguage1, CanExecuteCommandOpenSpeechSettingsLanguage1));
            }
        }

        private bool CanExecuteCommandOpenSpeechSettingsLanguage1()
        {
            return !String.IsNullOrWhiteSpace(Language1);
        }

        private void ExecuteCommandOpenSpeechSettingsLanguage1()
        {
            SpeechSettingsViewModel speechSettingViewModel = new SpeechSettingsViewModel(Language1, null);
            IoC.Resolve<IViewOpener>().OpenView(ViewTypes.SpeechSettings, speechSettingViewModel, Language1);
        }

        private void Close()
        {
            OnViewModelClose?.Invoke();
        }

        private RelayCommand _CancelCommand;
        public RelayCommand CancelCommand
        {
            get
            {
                return _CancelCommand ?? (_CancelCommand = new RelayCommand(ExecuteCancelCommand));
            }
        }

        private void ExecuteCancelCommand()
        {
            Close();
        }

        private RelayCommand _OkCommand;
        public RelayCommand OkCommand
        {
            get
            {
                return _OkCommand ?? (_OkCommand = new RelayCommand(ExecuteOkCommand));
            }
        }

        /// <summary>
        /// Writes all four fields whatever the platform; on non-desktop platforms this repeats what
        /// the setters already did.
        /// </summary>
        private void ExecuteOkCommand()
        {
            Document.Language0 = _Language0;
            Document.Language1 = _Language1;
            Document.Comment = _Comment;
            Document.Author = _Author;

            SaveDefaultSettings();

            Close();
        }

        /// <summary>
        /// The comment is not part of the defaults; only the languages and the author carry over to
        /// new documents.
        /// </summary>
        private void SaveDefaultSettings()
        {
            DefaultDocumentSettings.Language0 = _Language0;
            DefaultDocumentSettings.Language1 = _Language1;
            DefaultDocumentSettings.Author = _Author;
        }
    }
}
