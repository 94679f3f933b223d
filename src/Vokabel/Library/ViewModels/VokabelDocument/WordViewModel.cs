/*
 * View model for one vocabulary row in a document list: two lists of synonym text models, a
 * comment, a flag per language, and the row's edit, selection and speech state. ReadData pulls the
 * stored word from the document's Words array at WordPos, and a negative WordPos marks a row not
 * yet stored. StartEdit opens the row for editing; StopEdit joins the synonyms with "*" and either
 * updates the stored word or adds a new one through the document view model, while CancelEdit
 * re-reads the stored data instead. Selection is cached and fetched lazily from the document view
 * model until ClearIsSelectedStateKnown marks it stale.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Utilities.Gui.List;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument
{
    public class WordViewModel : BaseViewModel, ListSelectionManager<WordViewModel>.ISelectable
    {
        /// <summary>
        /// View is a stored or filled row, Edit an open editor, New the untouched blank row;
        /// ModeView derives which one applies.
        /// </summary>
        public enum ViewMode
        {
            View,
            Edit,
            New
        }

        /// <summary>
        /// Used for document access, column selection, settings, undo state and speech; it stays
        /// null when the row is built from a Word alone.
        /// </summary>
        private readonly VokabelDocumentViewModel _DocModel;

        /// <summary>
        /// Creates a blank new row. WordPos -1 makes IsNewWord true, and each language list starts
        /// with one empty entry so the editor has a field and a "+" button.
        /// </summary>
        public WordViewModel(VokabelDocumentViewModel docModel)
        {
            _DocModel = docModel;
            _WordPos = -1;
            _ListIndex = 0;

            _Comment = new CommentTextModel(this, "");

            _Language0Flagged = false;
            _Language1Flagged = false;

            _Language0Strings.Add(new WordTextModel(this, true, ""));
            _Language1Strings.Add(new WordTextModel(this, false, ""));

            UpdateSpeakButtonsVisibility();
        }

        private int _WordPos;

        public int WordPos
        {
            get
            {
                return _WordPos;
            }

            set
            {
                Set(ref _WordPos, value);
            }
        }

        private int _ListIndex;

        public int ListIndex
        {
            get
            {
                return _ListIndex;
            }

            set
            {
                Set(ref _ListIndex, value);
            }
        }

        /// <summary>
        /// Binds the row to the stored word at wordPos. The comment model is created first because
        /// ReadData writes into _Comment.Text. With a negative wordPos, ReadData skips the document
        /// and both lists stay empty.
        /// </summary>
        public WordViewModel(VokabelDocumentViewModel docModel, int wordPos, int listIndex)
        {
            this._Comment = new CommentTextModel(this, "");
            this._DocModel = docModel;
            this._WordPos = wordPos;
            _ListIndex = listIndex;

            this.ReadData();

            UpdateSpeakButtonsVisibility();
        }

        /// <summary>
        /// Builds a detached row from a Word with no document view model. Parent is null, so the
        /// speak buttons stay hidden; _WordPos keeps its default 0, so IsNewWord is false.
        /// </summary>
        public WordViewModel(Models.VokabelCore.Word word)
        {
            this._Comment = new CommentTextModel(this, "");
            this.ReadData(word);

            UpdateSpeakButtonsVisibility();
        }

        /// <summary>
        /// Flag setters, ReadData, NotifyFlagChanged and ReadDataFromBook all skip the document for
        /// such rows.
        /// </summary>
        public bool IsNewWord
        {
            get
            {
                return _WordPos < 0;
            }
        }


        public VokabelDocumentViewModel Parent
        {
            get
            {
                return _DocModel;
            }
        }

        /// <summary>
        /// Only starts editing; a double click on a row that is already being edited does nothing.
        /// </summary>
        public void OnDoubleClick()
        {
            if (!Parent.IsEditing)
            {
                Parent.ToggleEdit();
            }
        }

        private bool _ShowSynonymButton;
        
        public bool ShowSynonymButton
        {
            get
            {
                return _ShowSynonymButton;
            }

            set
            {
                Set(ref _ShowSynonymButton, value);
            }
        }

        public void UpdateShowSynonymButton()
        {
            // In design mode the property is set to false without reading Parent.Settings.
            // Otherwise the button shows only while this row is editing and the setting is on.
            if (IsInDesignMode)
            {
                ShowSynonymButton = false;
            }
            else
            {
                ShowSynonymButton = Parent.Settings.ShowSynonymButton && IsEditing;
            }
        }
      

        private bool _IsSpeakButton0Visible;

        public bool IsSpeakButton0Visible
        {
            get
            {
                return _IsSpeakButton0Visible;
            }

            private set
            {
                Set(ref _IsSpeakButton0Visible, value);
            }
        }

        private bool _IsSpeakButton1Visible;

        public bool IsSpeakButton1Visible
        {
            get
            {
                return _IsSpeakButton1Visible;
            }

            private set
            {
                Set(ref _IsSpeakButton1Visible, value);
            }
        }

        public void UpdateSpeakButtonsVisibility()
        {
            // A speak button shows only for a stored row outside editing, and only when the
            // document view model exists, allows editing, can speak that language and does not
            // hide speak buttons. The null check comes first so the detached Word constructor
            // never dereferences Parent.
            this.IsSpeakButton0Visible = Parent != null && Parent.IsLanguage0Speakable && !IsEditing && !IsNewWord && Parent.IsEditingPossible && !Parent.HideSpeakButtons;
            this.IsSpeakButton1Visible = Parent != null && Parent.IsLanguage1Speakable && !IsEditing && !IsNewWord && Parent.IsEditingPossible && !Parent.HideSpeakButtons;
        }
      
        private bool _IsEditing;

        public bool IsEditing
        {
            get
            {
                return _IsEditing;
            }

            set
            {
                // The follow-up updates run only on a real change; ModeView, IsSpeakable,
                // ShowComment and IsEditButtonVisible all depend on IsEditing, so they are
                // re-announced here.
                if (Set(ref _IsEditing, value))
                {
                    UpdateSpeakButtonsVisibility();
                    UpdateShowSynonymButton();
                    RaisePropertyChanged(() => IsSpeakable);
                    RaisePropertyChanged(() => ModeView);
                    RaisePropertyChanged(() => ShowComment);

                    NotifyIsEditButtonVisibleChanged();
                }
            }
        }

        public WordViewModel.ViewMode ModeView
        {
            get
            {
                if (IsEditing)
                {
                    return ViewMode.Edit;
                }

                // New applies only to the untouched blank row: a new row whose lists each hold one
                // empty entry and whose comment is empty. As soon as one character is typed, a
                // non-editing row reads as View.
                if (IsNewWord &&
                    this._Language0Strings.Count == 1 &&
                    string.IsNullOrEmpty(this._Language0Strings[0].Text) &&
                  this._Language1Strings.Count == 1 &&
                    string.IsNullOrEmpty(this._Language1Strings[0].Text) &&
                    string.IsNullOrEmpty(this.Comment.Text))
                {
                    return ViewMode.New;
                }

                return ViewMode.View;
            }

        }

        public bool IsSpeakable
        {
            get
            {
                return !IsEditing && !IsNewWord;
            }
        }

        private RelayCommand _CommandStartEditing;

        public RelayCommand CommandStartEditing
        {
            get
            {
                return _CommandStartEditing ?? (_CommandStartEditing = new RelayCommand(ExecuteCommandCommandStartEditing));
            }
        }

        private void ExecuteCommandCommandStartEditing()
        {
            // Ignored if the row is already editing or editing is not allowed. Otherwise the
            // document's current edit is ended before editing starts at this row's ListIndex.
            if (IsEditing)
            {
                return;
            }

            if (!Parent.IsEditingPossible)
            {
                return;
            }

            Parent.StopEdit();
            Parent.StartEdit(ListIndex);
        }

        private RelayCommand _CommandCommitEditing;

        public RelayCommand CommandCommitEditing
        {
            get
            {
                return _CommandCommitEditing ?? (_CommandCommitEditing = new RelayCommand(ExecuteCommandCommandCommitEditing));
            }
        }

        private void ExecuteCommandCommandCommitEditing()
        {
            // Goes through StopEdit, so the texts are written back to the document or added as a
            // new word.
            StopEdit();
        }

        public bool IsEditButtonVisible
        {
            get
            {
                // Recomputed on each read; changes to IsEditing re-announce it through
                // NotifyIsEditButtonVisibleChanged.
                return Parent.IsEditingPossible && !IsEditing;
            }
        }

        public void NotifyIsEditButtonVisibleChanged()
        {
            RaisePropertyChanged(() => IsEditButtonVisible);
        }

        public void NotifyFlagChanged()
        {
            if (!IsNewWord)
            {
                // Writes the backing fields directly rather than the setters, so refreshing from
                // the document does not call toggleFlag and flip the stored flag back.
                _Language0Flagged = _DocModel.Document.Words[_WordPos].Words[0].Flagged;
                _Language1Flagged = _DocModel.Document.Words[_WordPos].Words[1].Flagged;
                
                RaisePropertyChanged(() => Language0Flagged);
                RaisePropertyChanged(() => Language1Flagged);
            }
        }

        public void ReadStarsFromBook()
        {
            // Same refresh as NotifyFlagChanged: the flags are read into the fields, then
            // announced.
            if (!this.IsNewWord)
            {
                _Language0Flagged = _DocModel.Document.Words[_WordPos].Words[0].Flagged;
                _Language1Flagged = _DocModel.Document.Words[_WordPos].Words[1].Flagged;

                RaisePropertyChanged(() => Language0Flagged);
                RaisePropertyChanged(() => Language1Flagged);
            }
        }

        public void ReadDataFromBook()
        {
            // Re-reads texts, comment and flags, clears both paragraph caches so they are rebuilt,
            // and re-announces every property; new rows are left as they are.
            if (!this.IsNewWord)
            {
                this.ReadData();

                this._Language0StringsAsParagraph = null;
                this._Language1StringsAsParagraph = null;

                NotifyAllPropertiesChanged();
            }
        }

        private bool _Language0Flagged;

        public bool Language0Flagged
        {
            get
            {
                return _Language0Flagged;
            }

            set
            {
                // toggleFlag flips the stored flag instead of setting it, so this relies on the
                // field matching the document, which ReadData and NotifyFlagChanged keep. A new
                // row keeps the flag locally until StopEdit passes it to AddNewWord.
                if (Set(ref _Language0Flagged, value))
                {
                    if (!this.IsNewWord)
                    {
                        _DocModel.Document.toggleFlag(_WordPos, 0);
                        UpdateUndoStatus();
                    }
                }
            }
        }

        private bool _Language1Flagged;

        public bool Language1Flagged
        {
            get
            {
                return _Language1Flagged;
            }

            set
            {
                // Same as Language0Flagged, for the second language at index 1.
                if (Set(ref _Language1Flagged, value))
                {
                    if (!this.IsNewWord)
                    {
                        _DocModel.Document.toggleFlag(_WordPos, 1);
                        UpdateUndoStatus();
                    }
                }
            }
        }

        private CommentTextModel _Comment;

        public CommentTextModel Comment
        {
            get
            {
                return _Comment;
            }

            set
            {
                Set(ref _Comment, value);
            }
        }

        public bool ShowComment
        {
            get
            {
                // Shown while editing so a comment can be typed; otherwise shown only when there
                // is text.
                return IsEditing || !string.IsNullOrEmpty(_Comment.Text);
            }
        }

        /// <summary>
        /// Cache of the first-language synonyms joined by line breaks, where null means it must be
        /// rebuilt. Only StopEdit and ReadDataFromBook clear it, so it reflects the lists as of its
        /// last build.
        /// </summary>
        private string _Language0StringsAsParagraph;

        public string Language0StringsAsParagraph
        {
            get
            {
                if (_Language0StringsAsParagraph == null)
                {
                    // For example, the entries "go" and "walk" give "go", a line break, then
                    // "walk".
                    _Language0StringsAsParagraph = string.Join(Environment.NewLine, from a in _Language0Strings select a.Text);
                }

                return _Language0StringsAsParagraph;
            }
        }

        private string _Language1StringsAsParagraph;

        public string Language1StringsAsParagraph
        {
            get
            {
                if (_Language1StringsAsParagraph == null)
                {
                    _Language1StringsAsParagraph = string.Join(Environment.NewLine, from a in _Language1Strings select a.Text);
                }

                return _Language1StringsAsParagraph;
            }
        }
        
        private ObservableCollection<WordTextModel> _Language0Strings = new ObservableCollection<WordTextModel>();

        public ObservableCollection<WordTextModel> Language0Strings
        {
            get
            {
                return _Language0Strings;
            }

            private set
            {
                Set(ref _Language0Strings, value);
            }
        }

        private ObservableCollection<WordTextModel> _Language1Strings = new ObservableCollection<WordTextModel>();

        public ObservableCollection<WordTextModel> Language1Strings
        {
            get
            {
                return _Language1Strings;
            }

            private set
            {
                Set(ref _Language1Strings, value);
            }
        }

        internal bool Language0HasWord
        {
            get
            {
                return ListHasWord(_Language0Strings);
            }
        }

        internal bool Language1HasWord
        {
            get
            {
                return ListHasWord(_Language1Strings);
            }
        }

        /// <summary>
        /// True if any entry is non-blank; whitespace-only text counts as empty, so [" ", ""] gives
        /// false. StopEdit requires both languages to pass before adding a new word.
        /// </summary>
        private bool ListHasWord(ObservableCollection<WordTextModel> strings)
        {
            foreach (WordTextModel wtm in strings)
            {
                if (!string.IsNullOrWhiteSpace(wtm.Text))
                {
                    return true;
                }
            }

            return false;
        }

        public void NotifyColumnSelectionChanged()
        {
            // The three combined properties read the document's selected column on each access, so
            // they must be re-announced when that column changes.
            RaisePropertyChanged(() => IsWordAndColumnCommentSelected);
            RaisePropertyChanged(() => IsWordAndColumnLanguage0Selected);
            RaisePropertyChanged(() => IsWordAndColumnLanguage1Selected);
        }

        public bool IsWordAndColumnLanguage0Selected
        {
            get
            {
                return IsSelected && Parent.IsColumnLanguage0Selected();
            }
        }

        public bool IsWordAndColumnLanguage1Selected
        {
            get
            {
                return IsSelected && Parent.IsColumnLanguage1Selected();
            }
        }

        public bool IsWordAndColumnCommentSelected
        {
            get
            {
                return IsSelected && Parent.IsColumnCommentSelected();
            }
        }

        /// <summary>
        /// Only stored rows read from the document, at index _WordPos.
        /// </summary>
        private void ReadData()
        {
            if (!this.IsNewWord)
            {
                Word w = _DocModel.Document.Words[_WordPos];

                ReadData(w);
            }
        }

        /// <summary>
        /// Writes the flag backing fields rather than the setters, so loading never toggles the
        /// document. word.Words must hold both languages, at indexes 0 and 1.
        /// </summary>
        private void ReadData(Word word)
        {
            this._Comment.Text = word.Comment;
            this._Language0Flagged = word.Words[0].Flagged;
            this._Language1Flagged = word.Words[1].Flagged;

            ReadWordList(word.Words[0], this._Language0Strings, true);
            ReadWordList(word.Words[1], this._Language1Strings, false);
        }

        /// <summary>
        /// Reconciles target with the stored synonyms in place, reusing existing text models: it
        /// trims extra entries, overwrites or appends the rest, and finally adds one blank entry if
        /// none are left. For example, if target holds 3 entries and wu.Words is ["a","b"], the
        /// third entry is removed and the first two get "a" and "b".
        /// </summary>
        private void ReadWordList(WordUnit wu, ObservableCollection<WordTextModel> target, bool language0)
        {
            while (target.Count > wu.Words.Length)
            {
                target.RemoveAt(target.Count - 1);
            }

            for (int i = 0; i < wu.Words.Length; i++)
            {
                if (target.Count > i)
                {
                    target[i].Text = wu.Words[i];
                }
                else
                {
                    target.Add(new WordTextModel(this, language0, wu.Words[i]));
                }
            }


            // Without at least one entry there would be no field to type in and no "+" button,
            // since IsButtonFirst needs an entry at index 0.
            if (target.Count <= 0)
            {
                target.Add(new WordTextModel(this, language0));
            }
        }

        private void UpdateUndoStatus()
        {
            _DocModel.UpdateUndoState();
        }

        internal bool IsButtonFirst(WordTextModel text, bool language0)
        {
            ObservableCollection < WordTextModel > target;

            if (language0)
            {
                target = this._Language0Strings;
            }
            else
            {
                target = this._Language1Strings;
            }

            // The check compares by reference against the first entry of the chosen list; for an
            // empty list the answer is false.
            if ((target.Count > 0) && (target[0] == text))
            {
                return true;
            }

            return false;
        }

        private RelayCommand _CommandAddSynonymLanguage0;

        public RelayCommand CommandAddSynonymLanguage0
        {
            get
            {
                return _CommandAddSynonymLanguage0 ?? (_CommandAddSynonymLanguage0 = new RelayCommand(ExecuteCommandAddSynonymLanguage0));
            }
        }

        private void ExecuteCommandAddSynonymLanguage0()
        {
            // Ignored outside editing. Focusing the new blank entry also selects this language's
            // column through WordTextModel.OnFocusChanged.
            if (!IsEditing)
            {
                return;
            }

            var l = _Language0Strings;

            l.Add(new WordTextModel(this, true, ""));
            l.Last().HasFocus = true;
        }

        private RelayCommand _CommandAddSynonymLanguage1;

        public RelayCommand CommandAddSynonymLanguage1
        {
            get
            {
                return _CommandAddSynonymLanguage1 ?? (_CommandAddSynonymLanguage1 = new RelayCommand(ExecuteCommandAddSynonymLanguage1));
            }
        }

        private void ExecuteCommandAddSynonymLanguage1()
        {
            // Same as the first-language command, for the second list.
            if (!IsEditing)
            {
                return;
            }

            var l = _Language1Strings;

            l.Add(new WordTextModel(this, false, ""));
            l.Last().HasFocus = true;
        }

        internal void OnAddRemoveButton(WordTextModel text, bool language0)
        {
            if (!IsEditing)
            {
                return;
            }

            ObservableCollection<WordTextModel> target;

            if (language0)
            {
                target = this._Language0Strings;
            }
            else
            {
                target = this._Language1Strings;
            }

            // The first entry's button appends a blank synonym and focuses it; any other entry's
            // button removes that entry and moves focus to its neighbour.
            if (IsButtonFirst(text, language0))
            {
                target.Add(new WordTextModel(this, language0, ""));

                target[target.Count - 1].HasFocus = true;

            }
            else
            {

                int pos = target.IndexOf(text);

                if (pos >= 0)
                {
                    target.RemoveAt(pos);

                    // Removing the last entry moves focus to the previous one: removing index 2 of
                    // 3 leaves 2 entries, so pos becomes 1. pos cannot drop below 0, because index
                    // 0 is the first entry and is handled by the other branch.
                    if (pos >= target.Count)
                    {
                        pos--;
                    }

                    target[pos].HasFocus = true;
                }

            }
        }


        /// <summary>
        /// Every synonym is prefixed by the separator, so the result starts with it: entries "a"
        /// and "b" give separator+"a"+separator+"b", and an empty list gives "".
        /// </summary>
        public string Language0AsVokabelString
        {
            get
            {
                string s = "";

                foreach (WordTextModel wrt in this.Language0Strings)
                {
                    s += WordUnit.SynonymSeparatorString +  wrt.Text;
                }

                return s;
            }
        }

        public string Language1AsVokabelString
        {
            get
            {
                string s = "";

                foreach (WordTextModel wrt in this.Language1Strings)
                {
                    s += WordUnit.SynonymSeparatorString + wrt.Text;
                }

                return s;
            }
        }

        public void StartEdit()
        {
            this.IsEditing = true;
        }

        public void StopEdit()
        {
            // Edit mode ends first, so IsEditing-dependent properties update even when nothing is
            // saved.
            this.IsEditing = false;

            string lg0 = "";
            // Each synonym gets a leading "*", so "go" and "walk" become "*go*walk", the form
            // passed to updateWord and AddNewWord.
            foreach (WordTextModel wtm in this.Language0Strings)
            {
                lg0 = lg0 + "*" + wtm.Text;
            }

            string lg1 = "";
            foreach (WordTextModel wtm in this.Language1Strings)
            {
                lg1 = lg1 + "*" + wtm.Text;
            }

            if (!IsNewWord)
            {
                // A stored row is updated in the document, undo/redo state is refreshed, and the
                // data is read back so the lists mirror what was stored.
                _DocModel.Document.updateWord(_WordPos, lg0, lg1, this.Language0Flagged, this.Language1Flagged, this.Comment.Text);
                _DocModel.UpdateUndoRedoState();
                this.ReadData();
            }
            else
            {
                // A new row is added only when both languages have a non-blank synonym; otherwise
                // nothing is written to the document.
                if (this.Language0HasWord && this.Language1HasWord)
                {
                    _DocModel.AddNewWord(lg0, lg1, this.Language0Flagged, this.Language1Flagged, this.Comment.Text);
                }
            }

            // Both caches are cleared and announced so the bound paragraphs are rebuilt from the
            // edited lists.
            this._Language0StringsAsParagraph = null;
            this._Language1StringsAsParagraph = null;

            RaisePropertyChanged(() => Language0StringsAsParagraph);
            RaisePropertyChanged(() => Language1StringsAsParagraph);
        }

        public void CancelEdit()
        {
            // Edits are discarded by reading the stored word back in; for a new row ReadData does
            // nothing, so any typed text remains in the lists.
            this.IsEditing = false;

            this.ReadData();
        }

        /// <summary>
        /// False means _IsSelected is stale, and the next read of IsSelected asks the document view
        /// model.
        /// </summary>
        private bool _IsSelectedStateKnown;
        
        private bool _IsSelected;

        public void ClearIsSelectedStateKnown()
        {
            // Nothing is raised when the cache is already stale. Otherwise the raised changes make
            // bound views read IsSelected again, which triggers the fresh query.
            if (_IsSelectedStateKnown)
            {
                _IsSelectedStateKnown = false;
                RaisePropertyChanged(() => IsSelected);
                RaisePropertyChanged(() => IsWordAndColumnCommentSelected);
                RaisePropertyChanged(() => IsWordAndColumnLanguage0Selected);
                RaisePropertyChanged(() => IsWordAndColumnLanguage1Selected);
            }
        }

        public bool IsSelected
        {
            get
            {
                if (!_IsSelectedStateKnown)
                {
                    _IsSelected = _DocModel.IsWordSelected(this);
                    _IsSelectedStateKnown = true;
                }

                return _IsSelected;
            }

            set
            {
                // Set may report no change when a stale cached value happens to equal value; the
                // extra check still marks the cache known and re-announces the dependent
                // properties in that case.
                if (Set(ref _IsSelected, value) || !_IsSelectedStateKnown)
                {
                    _IsSelectedStateKnown = true;
                    _IsSelected = value;

                    RaisePropertyChanged(() => IsWordAndColumnCommentSelected);
                    RaisePropertyChanged(() => IsWordAndColumnLanguage0Selected);
                    RaisePropertyChanged(() => IsWordAndColumnLanguage1Selected);
                }
            }
        }

        private RelayCommand _CommandSpeechLanguage0;

        public RelayCommand CommandSpeechLanguage0
        {
            get
            {
                return _CommandSpeechLanguage0 ?? (_CommandSpeechLanguage0 = new RelayCommand(ExecuteCommandSpeechLanguage0));
            }
        }

        private void ExecuteCommandSpeechLanguage0()
        {
            Speech(0);
        }

        private RelayCommand _CommandSpeechLanguage1;

        public RelayCommand CommandSpeechLanguage1
        {
            get
            {
                return _CommandSpeechLanguage1 ?? (_CommandSpeechLanguage1 = new RelayCommand(ExecuteCommandSpeechLanguage1));
            }
        }

        private void ExecuteCommandSpeechLanguage1()
        {
            Speech(1);
        }

        public void Speech(int languageid)
        {
            // Puts one synonym per line, each followed by a line break, from the list chosen by
            // languageid: 1 selects the second language and any other value the first. The text
            // and the id then go to Parent.Speech.
            var s = new StringBuilder();

            var l = _Language0Strings;
            if (languageid == 1)
            {
                l = _Language1Strings;
            }

            foreach (WordTextModel wtm in l)
            {
                s.AppendLine(wtm.Text);
            }

            Parent.Speech(s.ToString(), languageid);
        }


    }
}
