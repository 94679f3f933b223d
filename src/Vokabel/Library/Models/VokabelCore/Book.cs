/*
 * Holds one vocabulary book in memory and keeps it editable with undo and redo: header text, two
 * language names, per-language question settings and an ordered list of word pairs. Most edit
 * methods snapshot or record what they change as a ChangeEvent, push it through addToUndoStack,
 * and then clear the saved flag. Undo and redo pop those events and return a row index for the
 * view to show. Loading goes from ReadFile to ReadFileLines, which picks the format from the first
 * line and hands the rest to ReadSimpleWords or ReadWords. Save writes the 2.3 layout those
 * readers accept, and the edit methods lock on the instance.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    /// <summary>
    /// The edits here replace Word objects with new ones rather than changing them in place. That
    /// is why a shallow copy of the list is enough as an undo snapshot.
    /// </summary>
    public class Book : BaseViewModel
    {
        /// <summary>
        /// Header strings are compared lower-cased against a file's first line. A first line that
        /// starts with this prefix but matches none of the exact headers below is read as format
        /// Vokabel2x.
        /// </summary>
        private static readonly string VokabelHeader_Unknown_Init = "Vokabel";
        private static readonly string VokabelHeader_2_3_Mini = "Vokabel 2.3-mini";
        private static readonly string VokabelHeader_2_3_Micro = "Vokabel 2.3-micro";
        /// <summary>
        /// This is the only header that save writes.
        /// </summary>
        private static readonly string VokabelHeader_2_3 = "Vokabel 2.3";
        private static readonly string VokabelHeader_2_0 = "Vokabel 2.0";
        private static readonly string VokabelHeader_1_2 = "Vokabel 1.2";
        private static readonly string VokabelHeader_1 = "Vokabel 1";

        /**
		 * Max number of undo steps.
		 */
        public static readonly int MaxUndoSteps = 25;

        /**
		 * Unknown undo position.
		 */
        public static readonly int UnknownUndoPos = -1;

        /**
		 * Operation aborted.
		 */
        public static readonly int ReadingCancelled = -2;

        /**
		 * Bad format of file.
		 */
        public static readonly int BadFile = -1;

        /**
		 * Not an actual word file.
		 */
        public static readonly int TextFile = 0;

        /**
		 * Old Vokabel file format, 1.0
		 */
        public static readonly int Vokabel10 = 10;

        /**
		 * Old Vokabel file format, 1.2
		 */
        public static readonly int Vokabel12 = 12;

        /**
		 * Vokabel file format, 2.0.
		 */
        public static readonly int Vokabel20 = 20;

        /**
		 * Vokabel file format, 2.3.
		 */
        public static readonly int Vokabel23 = 2300;

        /**
		 * Vokabel file format, 2.3-mini.
		 */
        public static readonly int Vokabel23mini = 2301;

        /**
		 * Vokabel file format, 2.3-micro.
		 */
        public static readonly int Vokabel23micro = 2302;

        /**
		 * Vokabel file format, 2.x.
		 */
        public static readonly int Vokabel2x = 2999;

        /// <summary>
        /// Raised after a change through Language0 or Language1. Writes straight into the Language
        /// array, including those done by setHeader and the readers, do not raise it.
        /// </summary>
        public event EventHandler OnLanguageSettingChanged;

        private string _Author = "";
        public string Author
        {
            get { return _Author; }
            set
            {
                // The saved flag is cleared only when Set reports that the value changed.
                if (Set(ref _Author, value, false, "Author"))
                {
                    clearSavedFlag();
                }
            }
        }

        private string _Comment = "";
        public string Comment
        {
            get { return _Comment; }
            set
            {
                if (Set(ref _Comment, value, false, "Comment"))
                {
                    clearSavedFlag();
                }
            }
        }

        /// <summary>
        /// Index 0 and 1 are the two languages. The array is public, so writing an element directly
        /// skips the saved flag, the property notification and OnLanguageSettingChanged that the
        /// Language0 and Language1 setters provide.
        /// </summary>
        public string[] Language = new string[2];

        public string Language0
        {
            get
            {
                return Language[0];
            }

            set
            {
                // Set gets a ref to the array element itself, so the new value lands in
                // Language[0], which save and clone read.
                if (Set(ref Language[0], value, false, "Language0"))
                {
                    clearSavedFlag();
                    OnLanguageSettingChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public string Language1
        {
            get
            {
                return Language[1];
            }

            set
            {
                if (Set(ref Language[1], value, false, "Language1"))
                {
                    clearSavedFlag();
                    OnLanguageSettingChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Question and UseQuestion are indexed per language. They only round-trip through the
        /// 2.3-family layouts; older formats leave them at the constructor defaults.
        /// </summary>
        public string[] Question = new string[2];
        public bool[] UseQuestion = new bool[2];
        /// <summary>
        /// Undo positions, selection indices and the guiWords collection passed to the move methods
        /// all refer to indexes in this list. Undo and redo of a MultipleChangeEvent replace this
        /// list with another instance, so a reference taken before those calls goes stale.
        /// </summary>
        public List<Word> Words = new List<Word>();

        /// <summary>
        /// This is separate from _IsSaved, which IsSaved reports. Within this class it is only
        /// copied by clone.
        /// </summary>
        protected bool mIsSaved = true;
        /// <summary>
        /// The newest entry is last on both stacks. The methods here touch the stacks only while
        /// holding lock(this), directly or through their caller.
        /// </summary>
        public List<ChangeEvent> mUndoStack = new List<ChangeEvent>();
        public List<ChangeEvent> mRedoStack = new List<ChangeEvent>();

        private bool _IsSaved = true;
        public bool IsSaved
        {
            get
            {
                return _IsSaved;
            }

            set
            {
                // IsDirty is computed from the same field, so it gets its own change notification
                // whenever IsSaved actually changes.
                if (Set(ref _IsSaved, value, false, "IsSaved"))
                {
                    RaisePropertyChanged(() => IsDirty);
                }
            }
        }

        public bool IsDirty
        {
            get
            {
                return !_IsSaved;
            }

            set
            {
                IsSaved = !value;
            }
        }

        public Book()
        {
            // Starts with both names and questions empty and both question switches off. A file
            // without those header lines leaves the values this way.
            Language[0] = Language[1] = "";
            Question[0] = Question[1] = "";
            UseQuestion[0] = UseQuestion[1] = false;
        }

        #region Edit functions

        private void clearSavedFlag()
        {
            IsSaved = false;
        }

        /// <summary>
        /// Trims from the oldest end first. With 24 entries, 24 + 1 &gt;= 25 removes one to leave
        /// 23, and the new event makes 24, so the stack never holds more than MaxUndoSteps - 1
        /// events. Any new edit also empties the redo stack, because redo events only fit the state
        /// they were undone from.
        /// </summary>
        private void addToUndoStack(ChangeEvent ev)
        {
            lock (this)
            {
                while (mUndoStack.Count + 1 >= MaxUndoSteps)
                {
                    mUndoStack.RemoveAt(0);
                }

                mRedoStack.Clear();
                mUndoStack.Add(ev);
            }
        }

        public bool canUndo()
        {
            lock (this)
            {
                return mUndoStack.Count > 0;
            }
        }

        public bool canRedo()
        {
            lock (this)
            {
                return mRedoStack.Count > 0;
            }
        }

        /// <summary>
        /// The caller must already hold the lock; undo calls this inside lock(this), and canUndo's
        /// own lock re-enters because Monitor locks are reentrant. Moving the event onto the redo
        /// stack here is what lets a following redo replay it.
        /// </summary>
        private ChangeEvent popUndoEvent()
        {
            if (canUndo())
            {
                int undoStackPos = mUndoStack.Count - 1;
                ChangeEvent undoEvent = mUndoStack[undoStackPos];
                mUndoStack.RemoveAt(undoStackPos);
                mRedoStack.Add(undoEvent);
                return undoEvent;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This mirrors popUndoEvent: the event goes back onto the undo stack so it can be undone
        /// again.
        /// </summary>
        private ChangeEvent popRedoEvent()
        {
            if (canRedo())
            {
                int redoStackPos = mRedoStack.Count - 1;
                ChangeEvent redoEvent = mRedoStack[redoStackPos];
                mRedoStack.RemoveAt(redoStackPos);
                mUndoStack.Add(redoEvent);
                return redoEvent;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reverts the newest recorded change and returns the row index the view should show. It
        /// returns UnknownUndoPos when there is nothing to undo or the event type is not one of the
        /// handled subclasses.
        /// </summary>
        public int undo()
        {
            lock (this)
            {
                ChangeEvent undoEvent = popUndoEvent();

                if (undoEvent == null)
                {
                    return UnknownUndoPos;
                }

                // The flag is cleared even when the undo brings back the state that was last
                // saved.
                clearSavedFlag();

                if (undoEvent is AddChangeEvent)
                {
                    AddChangeEvent addEvent = (AddChangeEvent)undoEvent;
                    Words.RemoveAt(addEvent.AddPosition);
                    return addEvent.AddPosition;
                }
                else if (undoEvent is DeleteChangeEvent)
                {
                    DeleteChangeEvent delEvent = (DeleteChangeEvent)undoEvent;
                    Words.Insert(delEvent.DeletePosition, delEvent.DeletedWord);
                    return delEvent.DeletePosition;
                }
                else if (undoEvent is MultipleChangeEvent)
                {
                    MultipleChangeEvent mulEvent = (MultipleChangeEvent)undoEvent;
                    // Swapping instead of copying leaves the event holding the post-edit list, so
                    // a later redo swaps it back. The same event instance flips between both
                    // states on every undo and redo.
                    List<Word> tmpList = Words;
                    Words = mulEvent.Words;
                    mulEvent.Words = tmpList;
                    // For a sort this is UnknownUndoPos, because sort records -1 for both
                    // positions.
                    return mulEvent.VisibleOnUndo;
                }
                else if (undoEvent is UpdateChangeEvent)
                {
                    UpdateChangeEvent updateEvent = (UpdateChangeEvent)undoEvent;
                    Words[updateEvent.Position] = updateEvent.OldWord;
                    return updateEvent.Position;
                }
                else if (undoEvent is MultiFlagToggleEvent)
                {
                    MultiFlagToggleEvent flagEvent = (MultiFlagToggleEvent)undoEvent;
                    // Toggling the same positions again is its own inverse, so undo and redo both
                    // repeat the same toggle.
                    doMultiToggleFlag(flagEvent.WordPositions, flagEvent.Language);
                    // Returns the number of toggled positions, not a row index.
                    return flagEvent.WordPositions.Length;
                }

                return UnknownUndoPos;
            }
        }

        public int redo()
        {
            lock (this)
            {
                ChangeEvent redoEvent = popRedoEvent();

                if (redoEvent == null)
                {
                    return UnknownUndoPos;
                }

                clearSavedFlag();

                if (redoEvent is AddChangeEvent)
                {
                    AddChangeEvent addEvent = (AddChangeEvent)redoEvent;
                    Words.Insert(addEvent.AddPosition, addEvent.AddedWord);
                    return addEvent.AddPosition;
                }
                else if (redoEvent is DeleteChangeEvent)
                {
                    DeleteChangeEvent delEvent = (DeleteChangeEvent)redoEvent;
                    Words.RemoveAt(delEvent.DeletePosition);
                    return delEvent.DeletePosition;
                }
                else if (redoEvent is MultipleChangeEvent)
                {
                    MultipleChangeEvent mulEvent = (MultipleChangeEvent)redoEvent;
                    List<Word> tmpList = Words;
                    Words = mulEvent.Words;
                    mulEvent.Words = tmpList;
                    // An empty list after redo has no row to show, for example after redoing the
                    // deletion of every row.
                    if (Words.Count == 0)
                    {
                        return UnknownUndoPos;
                    }
                    else
                    {
                        // Clamps the -1 that sort records, so a redone sort shows row 0.
                        return Math.Max(0, mulEvent.VisibleOnRedo);
                    }
                }
                else if (redoEvent is UpdateChangeEvent)
                {
                    UpdateChangeEvent updateEvent = (UpdateChangeEvent)redoEvent;
                    Words[updateEvent.Position] = updateEvent.NewWord;
                    return updateEvent.Position;
                }
                else if (redoEvent is MultiFlagToggleEvent)
                {
                    MultiFlagToggleEvent flagEvent = (MultiFlagToggleEvent)redoEvent;
                    doMultiToggleFlag(flagEvent.WordPositions, flagEvent.Language);
                    return flagEvent.WordPositions.Length;
                }

                return UnknownUndoPos;
            }
        }

        public void clearUndoRedoHistory()
        {
            lock (this)
            {
                mUndoStack.Clear();
                mRedoStack.Clear();
            }
        }

        /// <summary>
        /// Inserts at Words.Count to append. The lock taken again by the other overload re-enters.
        /// </summary>
        public void addWord(string word1, string word2, bool word1flagged, bool word2flagged, string comment)
        {
            lock (this)
            {
                addWord(word1, word2, word1flagged, word2flagged, comment, Words.Count);
            }
        }

        /// <summary>
        /// pos must be within 0..Words.Count, or List.Insert throws ArgumentOutOfRangeException.
        /// </summary>
        public void addWord(string word1, string word2, bool word1flagged, bool word2flagged, string comment, int pos)
        {
            lock (this)
            {
                Word w = new Word(word1, word2, word1flagged, word2flagged, comment);
                addToUndoStack(new AddChangeEvent(pos, w));
                Words.Insert(pos, w);
                clearSavedFlag();
            }
        }

        /// <summary>
        /// Appends a batch as one undoable step by snapshotting the whole list first. A null or
        /// empty batch changes and records nothing.
        /// </summary>
        public void addWords(List<Word> wordsToAdd, bool removeFlags)
        {
            lock (this)
            {
                if (wordsToAdd == null || wordsToAdd.Count <= 0)
                {
                    return;
                }

                List<Word> orgList = new List<Word>();
                orgList.AddRange(Words);

                // Entries with either unit flagged are replaced, in the caller's own list, by a
                // Word rebuilt from WordUnit copies. Unflagged entries stay the same objects.
                if (removeFlags)
                {
                    for (int i = 0; i < wordsToAdd.Count; i++)
                    {
                        Word w = wordsToAdd[i];
                        if (w.Words[0].Flagged || w.Words[1].Flagged)
                        {
                            WordUnit wu1 = w.Words[0];
                            WordUnit wu2 = w.Words[1];
                            wordsToAdd[i] = new Word(new WordUnit(wu1, wu1.Flagged), new WordUnit(wu2, wu2.Flagged), w.Comment);
                        }
                    }
                }

                // Undo shows the old last row and redo the new last row: with 10 rows and 3 added
                // these are 9 and 12. Adding to an empty book gives -1 for undo, which equals
                // UnknownUndoPos.
                int visibleOnUndo = Words.Count;
                Words.AddRange(wordsToAdd);
                int visibleOnRedo = Words.Count;

                addToUndoStack(new MultipleChangeEvent(orgList, visibleOnUndo - 1, visibleOnRedo - 1));
                clearSavedFlag();
            }
        }

        /// <summary>
        /// Positions outside the list are ignored, and nothing is recorded for them.
        /// </summary>
        public void deleteWord(int pos)
        {
            lock (this)
            {
                if (pos >= 0 && pos < Words.Count)
                {
                    Word word = Words[pos];

                    Words.RemoveAt(pos);
                    addToUndoStack(new DeleteChangeEvent(pos, word));
                    clearSavedFlag();
                }
            }
        }

        /// <summary>
        /// selections is indexed by row number in the current list. A null manager, or one with no
        /// selected row, changes nothing and records no undo step.
        /// </summary>
        public void deleteWords(MultipleSelectorManager selections)
        {
            lock (this)
            {
                if (selections != null)
                {
                    List<Word> orgList = new List<Word>();
                    orgList.AddRange(Words);

                    int firstPosition = -1;
                    // Walks from the end so each removal only shifts rows already visited, which
                    // keeps the remaining indices aligned with selections. firstPosition ends as
                    // the lowest removed index: removing rows 2 and 5 gives 2.
                    for (int i = Words.Count - 1; i >= 0; i--)
                    {
                        if (selections.isSelected(i))
                        {
                            Words.RemoveAt(i);
                            firstPosition = i;
                        }
                    }

                    if (firstPosition < 0)
                    {
                        return;
                    }

                    addToUndoStack(new MultipleChangeEvent(orgList, firstPosition, firstPosition));
                    clearSavedFlag();
                }
            }
        }

        /// <summary>
        /// language is passed straight to WordComparer, and the list is sorted in place. The
        /// snapshot is then compared slot by slot, so a sort that changes nothing returns false and
        /// leaves both the undo stack and the saved flag alone.
        /// </summary>
        public bool sort(int language)
        {
            lock (this)
            {
                List<Word> orgList = new List<Word>();
                orgList.AddRange(Words);

                Words.Sort(new WordComparer(language));

                bool changed = false;
                for (int i = 0; i < Words.Count; i++)
                {
                    if (Words[i] != orgList[i])
                    {
                        changed = true;
                        break;
                    }
                }

                if (!changed)
                {
                    return false;
                }

                // Both positions are UnknownUndoPos: undo returns that value as is, and redo
                // clamps it to 0.
                addToUndoStack(new MultipleChangeEvent(orgList, UnknownUndoPos, UnknownUndoPos));
                clearSavedFlag();
                return true;
            }
        }

        /// <summary>
        /// Swaps the two units of each selected row, so each side's flag moves with its text while
        /// the comment stays. Returns false and records nothing when no row is selected or
        /// selections is null.
        /// </summary>
        public bool swapLanguageData(MultipleSelectorManager selections)
        {
            lock (this)
            {
                if (selections != null)
                {
                    List<Word> orgList = new List<Word>();
                    orgList.AddRange(Words);

                    int firstPosition = -1;

                    for (int i = Words.Count - 1; i >= 0; i--)
                    {
                        if (selections.isSelected(i))
                        {
                            Word org = Words[i];
                            Word neww = new Word(org.Words[1], org.Words[0], org.Comment);
                            Words[i] = neww;
                            firstPosition = i;
                        }
                    }

                    if (firstPosition < 0)
                    {
                        return false;
                    }

                    addToUndoStack(new MultipleChangeEvent(orgList, firstPosition, firstPosition));
                    clearSavedFlag();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Sets the flag of one language on the selected rows to value. A language outside 0..1 or
        /// a null manager returns false without touching anything.
        /// </summary>
        public bool setStars(MultipleSelectorManager selections, int language, bool value)
        {
            lock (this)
            {
                if (language < 0 || language > 1)
                {
                    return false;
                }

                if (selections != null)
                {
                    List<Word> orgList = new List<Word>();
                    orgList.AddRange(Words);

                    int firstPosition = -1;

                    for (int i = Words.Count - 1; i >= 0; i--)
                    {
                        if (selections.isSelected(i))
                        {
                            Word org = Words[i];
                            // Only rows whose flag differs are rebuilt, using the same Word(org,
                            // language) constructor that toggleFlag uses. If every selected row
                            // already has value, no undo step is recorded and false is returned.
                            if (org.Words[language].Flagged != value)
                            {
                                Word neww = new Word(org, language);
                                Words[i] = neww;
                                firstPosition = i;
                            }
                        }
                    }

                    if (firstPosition < 0)
                    {
                        return false;
                    }

                    addToUndoStack(new MultipleChangeEvent(orgList, firstPosition, firstPosition));
                    clearSavedFlag();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Moves every selected row up one place and keeps the model, the GUI collection and the
        /// selection marks in step. guiWords must list exactly the rows of Words, in the same
        /// order.
        /// </summary>
        public int moveWordsUp(MultipleSelectorManager selections, ObservableCollection<WordViewModel> guiWords)
        {
            lock (this)
            {
                if (selections != null)
                {
                    List<Word> orgList = new List<Word>();
                    orgList.AddRange(Words);

                    int firstPosition = -1;
                    int lastPosition = -1;

                    // Scanning upward with toggled selections moves a selected block as a unit.
                    // With rows 2 and 3 selected, i = 2 swaps rows 1 and 2 and leaves 1 and 3
                    // selected; then i = 3 sees row 2 unselected and swaps rows 2 and 3, leaving 1
                    // and 2 selected. A block touching row 0 cannot move, because for it i - 1 is
                    // always selected.
                    for (int i = 1; i < Words.Count; i++)
                    {
                        if (selections.isSelected(i) && !selections.isSelected(i - 1))
                        {
                            // Change model
                            Word sw = Words[i];
                            Words[i] = Words[i - 1];
                            Words[i - 1] = sw;
                            
                            // Change GUI
                            var guiWord = guiWords[i - 1];
                            // Removing the item at i - 1 and inserting it at i swaps the two GUI
                            // rows through collection remove and insert notifications.
                            guiWords.RemoveAt(i - 1);
                            guiWords.Insert(i, guiWord);

                            // Change selections
                            selections.toggleSelection(i - 1);
                            selections.toggleSelection(i);

                            if (firstPosition < 0)
                            {
                                firstPosition = i;
                            }

                            lastPosition = i;
                        }
                    }

                    if (firstPosition >= 0)
                    {
                        // firstPosition is the lowest i that moved and lastPosition the highest.
                        // Undo shows the highest and redo the lowest.
                        addToUndoStack(new MultipleChangeEvent(orgList, lastPosition, firstPosition));
                        clearSavedFlag();
                        // Returns the original index of the first moved row, which now sits at
                        // firstPosition - 1.
                        return firstPosition;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Mirrors moveWordsUp. The loop runs downward from the second-to-last row, so a selected
        /// block moves down together, and a block touching the last row stays put.
        /// </summary>
        public int moveWordsDown(MultipleSelectorManager selections, ObservableCollection<WordViewModel> guiWords)
        {
            lock (this)
            {
                if (selections != null)
                {
                    List<Word> orgList = new List<Word>();
                    orgList.AddRange(Words);

                    int firstPosition = -1;
                    int lastPosition = -1;

                    for (int i = Words.Count - 2; i >= 0; i--)
                    {
                        if (selections.isSelected(i) && !selections.isSelected(i + 1))
                        {
                            // Change model
                            Word sw = Words[i];
                            Words[i] = Words[i + 1];
                            Words[i + 1] = sw;

                            // Change GUI
                            var guiWord = guiWords[i + 1];
                            guiWords.RemoveAt(i + 1);
                            guiWords.Insert(i, guiWord);

                            // Change selections
                            selections.toggleSelection(i + 1);
                            selections.toggleSelection(i);

                            // Because the loop runs downward, the first match is the highest index
                            // and the last match the lowest. Undo shows the lowest, redo the
                            // highest, and the lowest is returned; that row now sits at that index
                            // + 1.
                            if (lastPosition < 0)
                            {
                                lastPosition = i;
                            }

                            firstPosition = i;
                        }
                    }

                    if (firstPosition >= 0)
                    {
                        addToUndoStack(new MultipleChangeEvent(orgList, firstPosition, lastPosition));
                        clearSavedFlag();
                        return firstPosition;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// newOrder[i] is the old index of the row that should end up at i, so the array must be a
        /// permutation of 0..Words.Count-1; only its length is checked. Example: [1, 0, 2] swaps
        /// the first two rows, giving first 0 and last 1.
        /// </summary>
        public int setNewWordOrder(int[] newOrder)
        {
            lock (this)
            {
                if (newOrder != null && newOrder.Length == Words.Count)
                {
                    List<Word> orgList = new List<Word>();
                    orgList.AddRange(Words);

                    int firstPosition = -1;
                    int lastPosition = -1;

                    for (int i = 0; i < newOrder.Length; i++)
                    {
                        if (i != newOrder[i])
                        {
                            if (firstPosition == UnknownUndoPos)
                            {
                                firstPosition = i;
                            }
                            lastPosition = i;
                        }
                        // Reading from the snapshot instead of Words means rows already rewritten
                        // in this loop are never read back.
                        Words[i] = orgList[newOrder[i]];
                    }

                    if (firstPosition >= 0)
                    {
                        addToUndoStack(new MultipleChangeEvent(orgList, firstPosition, lastPosition));
                        clearSavedFlag();
                        return firstPosition;
                    }
                }

                // Returns -1 for a null or wrong-length array. It also returns -1 for the identity
                // order, and then no undo step is recorded.
                return -1;
            }
        }

        /// <summary>
        /// pos must be a valid row index, or the list indexer throws. When the new contents equal
        /// the old ones per Word.Equals, nothing is recorded and the saved flag is kept.
        /// </summary>
        public void updateWord(int pos, string word1, string word2, bool word1flagged, bool word2flagged, string comment)
        {
            lock (this)
            {
                Word newWord = new Word(word1, word2, word1flagged, word2flagged, comment);
                Word orgWord = Words[pos];

                if (!newWord.Equals(orgWord))
                {
                    addToUndoStack(new UpdateChangeEvent(pos, orgWord, newWord));
                    Words[pos] = newWord;
                    clearSavedFlag();
                }
            }
        }

        /// <summary>
        /// Always records an undo step and replaces the row with the Word built from orgWord and
        /// language. setFlag and setStars only reach this path when the flag differs from the value
        /// they want.
        /// </summary>
        public void toggleFlag(int pos, int language)
        {
            lock (this)
            {
                Word orgWord = Words[pos];
                Word newWord = new Word(orgWord, language);

                addToUndoStack(new UpdateChangeEvent(pos, orgWord, newWord));

                Words[pos] = newWord;
                clearSavedFlag();
            }
        }

        /// <summary>
        /// The positions array is stored in the undo event as is, not copied, so changing it later
        /// changes what undo and redo apply. A null or empty array records nothing and returns
        /// false.
        /// </summary>
        public bool multiToggleFlag(int[] positions, int language)
        {
            lock (this)
            {
                if (doMultiToggleFlag(positions, language))
                {
                    addToUndoStack(new MultiFlagToggleEvent(positions, language));
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The caller must hold the lock, and every position must be a valid index. A position
        /// listed twice is processed twice.
        /// </summary>
        private bool doMultiToggleFlag(int[] positions, int language)
        {
            if (positions != null && positions.Length != 0)
            {
                for (int i = 0; i < positions.Length; i++)
                {
                    Word neww = new Word(Words[positions[i]], language);
                    Words[positions[i]] = neww;
                }

                // Clearing the flag here also covers undo and redo of a MultiFlagToggleEvent,
                // since both call this method.
                clearSavedFlag();
                return true;
            }

            return false;
        }

        public void setFlag(int pos, int language, bool flag)
        {
            lock (this)
            {
                // The flag is already at the wanted value, so there is no undo step and no
                // saved-flag change.
                if (Words[pos].Words[language].Flagged == flag)
                {
                    return;
                }

                toggleFlag(pos, language);
            }
        }

        public void setAllFlag(int language, bool flag)
        {
            lock (this)
            {
                // Collects only the rows whose flag differs, so the single MultiFlagToggleEvent
                // later undoes exactly those rows. If every row already matches, nothing is
                // recorded.
                List<int> list = new List<int>();
                for (int i = 0; i < Words.Count; i++)
                {
                    if (Words[i].Words[language].Flagged != flag)
                    {
                        list.Add(i);
                    }
                }

                if (list.Count > 0)
                {
                    int size = list.Count;

                    int[] pos = new int[size];
                    for (int i = 0; i < size; i++)
                    {
                        pos[i] = list[i];
                    }

                    multiToggleFlag(pos, language);
                }
            }
        }

        /// <summary>
        /// All four arguments must be non-null, because Equals is called on each of them. Unlike
        /// most edits, a header change pushes no undo event, so undo cannot revert it.
        /// </summary>
        public void setHeader(string language1, string language2, string author, string comment)
        {
            lock (this)
            {
                if (!language1.Equals(Language[0]) || !language2.Equals(Language[1]) ||
                    !author.Equals(Author) || !comment.Equals(Comment))
                {
                    // Writing the array elements directly skips the Language0 and Language1
                    // setters, so OnLanguageSettingChanged is not raised here. Author and Comment
                    // go through their setters and notify.
                    Language[0] = language1;
                    Language[1] = language2;
                    Author = author;
                    Comment = comment;
                    clearSavedFlag();
                }
            }
        }
        #endregion

        /**
		 * Clones this object. 
		 * @return the clone
		 */
        public Book clone(bool setSavedFlag)
        {
            // The copy gets fresh arrays and its own list, but the Word objects are shared. The
            // undo and redo history is not carried over.
            lock (this)
            {
                Book b = new Book
                {
                    Author = Author,
                    Comment = Comment,
                    Language = (string[])Language.Clone(),
                    Question = (string[])Question.Clone(),
                    UseQuestion = (bool[])UseQuestion.Clone(),
                    mIsSaved = mIsSaved,
                    Words = new List<Word>(Words),
                };

                // IsSaved here is this book's own property, not the copy's, so setSavedFlag marks
                // the source book as saved.
                if (setSavedFlag)
                {
                    IsSaved = true;
                }

                return b;
            }
        }

        /// <summary>
        /// Writes the 2.3 layout one value per line: the header, author, comment, both language
        /// names and the word count. Then comes a use-question line and a question line per
        /// language, a blank separator, and four lines per word: the "f f" flags, first word,
        /// second word and comment. ReadFileLines reads back exactly this sequence, and a value
        /// containing a line break would shift every line after it.
        /// </summary>
        public bool save(IFileReference filereference, Stream fileStream, CancellationToken cancelToken)
        {
            lock (this)
            {
                bool retVal = true;

                // The writer is flushed but never disposed, so the caller's stream stays open and
                // remains the caller's to close. Encoding.UTF8 can make the writer emit a byte
                // order mark first.
                StreamWriter w = new StreamWriter(fileStream, Encoding.UTF8);

                w.WriteLine(VokabelHeader_2_3);
                w.WriteLine(Author);
                w.WriteLine(Comment);
                w.WriteLine(Language[0]);
                w.WriteLine(Language[1]);
                w.WriteLine("" + Words.Count);

                for (int l = 0; l < 2; l++)
                {
                    w.WriteLine(UseQuestion[l] ? "1" : "0");
                    w.WriteLine(Question[l]);
                }

                w.WriteLine("");

                for (int i = 0; i < Words.Count; i++)
                {
                    // Cancellation throws OperationCanceledException partway through, leaving the
                    // lines written so far. When the method finishes it always returns true.
                    cancelToken.ThrowIfCancellationRequested();

                    Word wordEntry = Words[i];

                    w.WriteLine((wordEntry.Words[0].Flagged ? "1 " : "0 ") + (wordEntry.Words[1].Flagged ? "1" : "0"));
                    w.WriteLine(wordEntry.Words[0].ToString());
                    w.WriteLine(wordEntry.Words[1].ToString());
                    w.WriteLine(wordEntry.Comment);
                }

                w.Flush();

                return retVal;
            }
        }

        public int GetWordCount()
        {
            // Enumerable.Count on a List reads its Count property directly.
            return Words.Count();
        }

        /// <summary>
        /// language must be 0 or 1. Unlike the edit methods, this read takes no lock.
        /// </summary>
        public int GetFlagCount(int language)
        {
            int flagged = 0;

            for (int i = 0; i < Words.Count; i++)
            {
                if (Words[i].Words[language].Flagged)
                {
                    flagged++;
                }
            }

            return flagged;
        }

        /// <summary>
        /// The file manager comes from IoC.Resolve and is given readHeader as the callback that
        /// parses the stream. Any exception from the read is swallowed and gives null, the same as
        /// readHeader's null for unrecognized content.
        /// </summary>
        public static async Task<BookHeader> ReadHeaderAsync(IFileReference filereference)
        {
            CancellationTokenSource cancelToken = new CancellationTokenSource();
            Task<object> t = IoC.Resolve<IFileManager>().ReadFileAsync(filereference,
                readHeader, cancelToken.Token);

            try
            {
                await t;
                return t.Result as BookHeader;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the entire file into a throwaway Book, because the word and star counts need
        /// every word; only the summary is kept. BadFile and TextFile give null, so plain text is
        /// not offered as a book, while ReadingCancelled is not filtered here.
        /// </summary>
        public static BookHeader readHeader(IFileReference filereference, Stream fileStream, CancellationToken cancelToken)
        {
            Book test = new Book();
            int retVal = test.ReadFile(fileStream, cancelToken);

            if (retVal == BadFile || retVal == TextFile)
                return null;

            return new BookHeader
            {
                Creator = test.Author,
                Language0 = test.Language0,
                Language1 = test.Language1,
                Note = test.Comment,
                NumberOfWords = test.Words.Count,
                StarCount0 = test.GetFlagCount(0),
                StarCount1 = test.GetFlagCount(1)
            };
        }
        /**
		 * Parse given byte array as word file.
		 * @param filedata the data to read
		 * @return the file format, or an error code
		 */
        public int ReadFile(byte[] filedata)
        {
            // A default CancellationToken never signals, so this overload always reads to the end.
            using (MemoryStream ms = new MemoryStream(filedata))
            {
                return ReadFile(ms, new CancellationToken());
            }
        }

        /**
		 * Parse given stream as word file.
		 * @param inStream the data to read
		 * @return the file format, or an error code
		 */
        public int ReadFile(Stream inStream, CancellationToken cancelObject)
        {
            using (TextLineReader reader = new TextLineReader(inStream))
            {
                return ReadFile(reader, cancelObject);
            }
        }

        /**
		 * Parse given stream as word file.
		 * @param reader the data to read
		 * @return the file format, or an error code
		 */
        private int ReadFile(TextLineReader reader, CancellationToken cancelObject)
        {
            // A null reader yields BadFile without reading anything.
            int retVal = BadFile;
            if (reader != null)
            {
                retVal = ReadFileLines(reader, cancelObject);
            }

            // The readers set Author and Comment through their setters, which clear the saved
            // flag, so resetting it here makes a freshly loaded book count as saved, even when
            // parsing failed. Parsed words are appended to Words and the undo history is left
            // untouched, so reading into a book that already has rows adds to them.
            IsSaved = true;

            return retVal;
        }

        private int ReadFileLines(TextLineReader reader, CancellationToken cancelObject)
        {
            // A stream with no lines at all gives BadFile. Any other first line gives a recognized
            // format or TextFile, so BadFile has no other source in this method.
            string s = reader.ReadTrimmedLine();

            if (s == null)
            {
                return BadFile;
            }

            int fileVersion = TextFile;
            // Stays -1 for plain text and when the count line is missing or not a number. The word
            // readers receive it but stop only at end of input.
            int expectedNumberOfWords = -1;

            string orgS = s;
            // Matching is case-insensitive, so "VOKABEL 2.3" selects Vokabel23 just like the
            // written header.
            s = s.ToLower();

            //Check if it is a Vokabel-file
            if (s.CompareTo(VokabelHeader_1.ToLower()) == 0)
            {
                // Exact headers are tested before the prefix test, because every one of them also
                // starts with "vokabel". A first line such as "vokabel 3.0" falls through to the
                // prefix and is read with the 2.3 layout as Vokabel2x.
                fileVersion = Vokabel10;
            }
            else if (s.CompareTo(VokabelHeader_1_2.ToLower()) == 0)
            {
                fileVersion = Vokabel12;
            }
            else if (s.CompareTo(VokabelHeader_2_0.ToLower()) == 0)
            {
                fileVersion = Vokabel20;
            }
            else if (s.CompareTo(VokabelHeader_2_3.ToLower()) == 0)
            {
                fileVersion = Vokabel23;
            }
            else if (s.CompareTo(VokabelHeader_2_3_Micro.ToLower()) == 0)
            {
                fileVersion = Vokabel23micro;
            }
            else if (s.CompareTo(VokabelHeader_2_3_Mini.ToLower()) == 0)
            {
                fileVersion = Vokabel23mini;
            }
            else if (s.StartsWith(VokabelHeader_Unknown_Init.ToLower()))
            {
                // This is a unknown format
                fileVersion = Vokabel2x;
            }

            // A missing header line leaves the current value in place; for a fresh Book that is
            // the empty default.
            if (fileVersion != TextFile)
            {
                //Read the file-header
                if ((s = reader.ReadTrimmedLine()) != null)
                    Author = s;
                if ((s = reader.ReadTrimmedLine()) != null)
                    Comment = s;
                if ((s = reader.ReadTrimmedLine()) != null)
                    Language[0] = s;
                if ((s = reader.ReadTrimmedLine()) != null)
                    Language[1] = s;
                try
                {
                    // Int32.Parse throws on a non-number and also on null at end of input. Both
                    // are swallowed and leave expectedNumberOfWords at -1.
                    expectedNumberOfWords = Int32.Parse(reader.ReadTrimmedLine());
                }
                catch (Exception) { }

                if (fileVersion == Vokabel23 || fileVersion == Vokabel23micro ||
                    fileVersion == Vokabel23mini || fileVersion == Vokabel2x)
                {
                    // Only the 2.3 family and unknown 2.x headers carry a use-question line and a
                    // question line per language. A use-question value is on when it parses to a
                    // number above zero, and a non-number keeps the previous value.
                    for (int l = 0; l < 2; l++)
                    {
                        if ((s = reader.ReadTrimmedLine()) != null)
                        {
                            try
                            {
                                int i = int.Parse(s);
                                UseQuestion[l] = i > 0;
                            }
                            catch (Exception) { }
                        }

                        if ((s = reader.ReadTrimmedLine()) != null)
                            Question[l] = s;
                    }
                }

                // Consumes one separator line after the header for every format, including 1.x and
                // 2.0, and discards its content. The word layouts differ: 1.0 and 1.2 use two
                // lines per word with a leading '!' marking a flag, and 2.3-micro two plain lines.
                // 2.3-mini adds a comment line to that; 2.0 uses a flag line plus two words; 2.3
                // and unknown 2.x use a flag line, two words and a comment.
                s = reader.ReadTrimmedLine();

                //Now we know type of file => read words according to it.
                if (fileVersion == Vokabel10 || fileVersion == Vokabel12)
                {
                    // Version 1.0 and 1.2
                    ReadSimpleWords(null, reader, true, false, cancelObject, expectedNumberOfWords);
                }
                else if (fileVersion == Vokabel23micro)
                {
                    // Version 2.3-micro
                    ReadSimpleWords(null, reader, false, false, cancelObject, expectedNumberOfWords);
                }
                else if (fileVersion == Vokabel23mini)
                {
                    // Version 2.3-mini
                    ReadSimpleWords(null, reader, false, true, cancelObject, expectedNumberOfWords);
                }
                else if (fileVersion == Vokabel20)
                {
                    // Version 2.0
                    ReadWords(reader, false, cancelObject, expectedNumberOfWords);
                }
                else if (fileVersion == Vokabel23 || fileVersion == Vokabel2x)
                {
                    // Version 2.1 and higher
                    ReadWords(reader, true, cancelObject, expectedNumberOfWords);
                }
            }
            else
            {
                // Text without a recognized header is read from its very first line, in its
                // original casing, as plain pairs. Odd lines become the first word and even lines
                // the second, with no flags or comments.
                ReadSimpleWords(orgS, reader, false, false, cancelObject, expectedNumberOfWords);
            }

            // The word readers throw OperationCanceledException when cancelled mid-read.
            // ReadingCancelled is therefore returned only when cancellation arrives after the last
            // word was read.
            if (cancelObject.IsCancellationRequested)
                return ReadingCancelled;

            return fileVersion;
        }

        /**
		 * Read words without flag lines, possibly with comments.
		 * @param firstline an already read line to use first, or null.
		 * @param reader the data to read
		 * @param oldFlagMark true if "!" should be interpreted as flag flaged.
		 * @param readComments true if file should contain comments for each word
		 */
        private void ReadSimpleWords(string firstline, TextLineReader reader, bool oldFlagMark, bool readComments,
            CancellationToken cancelObject, int expectedNumberOfWords)
        {
            // When firstline is given, it is used as the first word of the first pair and then
            // dropped.
            string line = null;

            // Each pass builds one Word. The loop ends only at end of input before a pair's first
            // line, or through cancellation.
            while (true)
            {
                cancelObject.ThrowIfCancellationRequested();
                string[] word = new string[2];
                bool[] flag = new bool[2];
                string comment = "";
                for (int l = 0; l < 2; l++)
                {
                    if (firstline != null)
                    {
                        line = firstline;
                        firstline = null;
                    }
                    else
                    {
                        line = reader.ReadTrimmedLine();
                    }

                    // End of input on a pair's second line still keeps the pair, with an empty
                    // second word. A blank line is not end of input and becomes an empty word.
                    if (line == null)
                    {
                        // End of file
                        if (l == 0)
                            return;

                        // Error in file...
                        line = "";
                    }

                    // flaged?
                    bool flagged = false;
                    // A leading '!' marks a flag and is stripped together with the whitespace
                    // after it: "!Haus" gives "Haus", flagged, and "!" alone gives an empty
                    // flagged word.
                    if (oldFlagMark && line.Length > 0 && line[0] == '!')
                    {
                        flagged = true;
                        line = line.Substring(1).Trim();
                    }

                    word[l] = line;
                    flag[l] = flagged;
                }

                if (readComments)
                {
                    // A comment line missing at end of input leaves the comment empty, and the
                    // next pass then returns at once.
                    line = reader.ReadTrimmedLine();
                    if (line != null)
                        comment = line;
                }

                Words.Add(new Word(word[0], word[1], flag[0], flag[1], comment));
            }
        }

        /**
		 * Read words, possibly with comments.
		 * @param reader the data to read
		 * @param readComments true if file should contain comments for each word 
		 */
        private void ReadWords(TextLineReader reader, bool readComments, CancellationToken cancelObject, int expectedNumberOfWords)
        {
            // Each entry is a flag line, then the two words, then a comment line when readComments
            // is set.
            string line = null;
            while (true)
            {
                cancelObject.ThrowIfCancellationRequested();

                line = reader.ReadTrimmedLine();
                if (line == null)
                {
                    break;
                }

                string word1 = "";
                string word2 = "";
                string comment = "";

                bool f1 = false;
                bool f2 = false;

                // Only the characters at positions 0 and 2 matter, and anything other than '0'
                // counts as flagged. "1 0" flags the first word, "0 1" the second, "x" only the
                // first, and an empty line neither.
                if (line.Length >= 3)
                {
                    if (line[0] != '0')
                    {
                        f1 = true;
                    }
                    if (line[2] != '0')
                    {
                        f2 = true;
                    }
                }
                else if (line.Length > 0)
                {
                    if (line[0] != '0')
                    {
                        f1 = true;
                    }
                }

                for (int l = 0; l < 2; l++)
                {
                    line = reader.ReadTrimmedLine();
                    if (line == null)
                    {
                        // End of file
                        if (l == 0)
                        {
                            // End of input right after a flag line drops that entry.
                            return;
                        }

                        // Error in file...
                        line = "";
                    }

                    if (l == 0)
                    {
                        word1 = line;
                    }
                    else
                    {
                        word2 = line;
                    }
                }

                if (readComments)
                {
                    line = reader.ReadTrimmedLine();
                    if (line != null)
                        comment = line;
                }

                Words.Add(new Word(word1, word2, f1, f2, comment));
            }
        }

        /// <summary>
        /// Every index must be valid and language must be 0 or 1. An empty list returns true.
        /// </summary>
        public bool isAllWordsFlagged(int[] wordList, int language)
        {
            for (int i = 0; i < wordList.Length; i++)
            {
                if (!Words[wordList[i]].Words[language].Flagged)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as one word reports itself quizzable, so an empty book gives false.
        /// </summary>
        public bool isQuizzable()
        {
            foreach (Word w in Words)
            {
                if (w.isQuizzable())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes one column of lines downward from startPos: column 0 is the first word, 1 the
        /// second, and any other value the comment. Existing rows keep their other fields and
        /// flags, and lines past the end become new unflagged rows.
        /// </summary>
        public void insertLines(string[] lines, int startPos, int column)
        {
            lock (this)
            {
                if (lines == null || lines.Length == 0)
                {
                    return;
                }

                // A negative start is clamped to 0. A start beyond the end is not clamped, so
                // every line is appended right after the last row rather than at startPos.
                if (startPos < 0)
                {
                    startPos = 0;
                }

                List<Word> orgList = new List<Word>();
                orgList.AddRange(Words);

                for (int i = 0; i < lines.Length; i++)
                {
                    int pos = i + startPos;
                    if (pos < Words.Count)
                    {
                        Word org = Words[pos];

                        string word1 = org.Words[0].ToString();
                        bool wordFlag1 = org.Words[0].Flagged;

                        string word2 = org.Words[1].ToString();
                        bool wordFlag2 = org.Words[1].Flagged;

                        string comment = org.Comment;

                        if (column == 0)
                        {
                            word1 = lines[i];
                        }
                        else if (column == 1)
                        {
                            word2 = lines[i];
                        }
                        else
                        {
                            comment = lines[i];
                        }

                        Word w = new Word(word1, word2, wordFlag1, wordFlag2, comment);

                        Words[pos] = w;
                    }
                    else
                    {
                        //Added new line

                        string word1 = "";
                        string word2 = "";
                        string comment = "";

                        if (column == 0)
                        {
                            word1 = lines[i];
                        }
                        else if (column == 1)
                        {
                            word2 = lines[i];
                        }
                        else
                        {
                            comment = lines[i];
                        }

                        Word w = new Word(word1, word2, false, false, comment);
                        Words.Add(w);
                    }
                }

                // Undo shows startPos and redo startPos + lines.Length, one past the last written
                // row. With 5 rows, startPos 3 and 4 lines, rows 3 and 4 are rewritten, two rows
                // are appended, and the positions are 3 and 7.
                addToUndoStack(new MultipleChangeEvent(orgList, startPos, startPos + lines.Length));
                clearSavedFlag();
            }
        }

        public interface StopReadInterface
        {
            bool stopRead(int wordsRead, int expectedNumberOfWords);
        }

        /// <summary>
        /// Base type for undo entries. Undo and redo choose the action by testing the concrete
        /// type, so a new subclass needs a branch in both, or they return UnknownUndoPos for it.
        /// </summary>
        public class ChangeEvent
        {
        }

        /// <summary>
        /// Undo removes the word at AddPosition and redo inserts AddedWord there again. This relies
        /// on the list at that moment matching the list right after the add.
        /// </summary>
        public class AddChangeEvent : ChangeEvent
        {
            public readonly int AddPosition;
            public readonly Word AddedWord;

            public AddChangeEvent(int position, Word word)
            {
                AddPosition = position;
                AddedWord = word;
            }
        }

        /// <summary>
        /// Undo inserts DeletedWord back at DeletePosition, and redo removes that row again.
        /// </summary>
        public class DeleteChangeEvent : ChangeEvent
        {
            public readonly int DeletePosition;
            public readonly Word DeletedWord;

            public DeleteChangeEvent(int position, Word word)
            {
                DeletePosition = position;
                DeletedWord = word;
            }
        }

        /// <summary>
        /// Holds a whole-list snapshot. Words is not readonly because undo and redo swap it with
        /// the book's list each time. VisibleOnUndo and VisibleOnRedo are the rows to show after
        /// each direction, with -1 meaning no particular row.
        /// </summary>
        public class MultipleChangeEvent : ChangeEvent
        {
            public readonly int VisibleOnUndo;
            public readonly int VisibleOnRedo;
            public List<Word> Words;

            public MultipleChangeEvent(List<Word> orgList, int visibleOnUndo, int visibleOnRedo)
            {
                Words = orgList;
                VisibleOnUndo = visibleOnUndo;
                VisibleOnRedo = visibleOnRedo;
            }
        }

        /// <summary>
        /// Undo puts OldWord back at Position and redo puts NewWord there.
        /// </summary>
        public class UpdateChangeEvent : ChangeEvent
        {
            public readonly int Position;
            public readonly Word OldWord;
            public readonly Word NewWord;

            public UpdateChangeEvent(int position, Word oldWord, Word newWord)
            {
                Position = position;
                OldWord = oldWord;
                NewWord = newWord;
            }
        }

        /// <summary>
        /// Toggling the same rows again reverts the change, so undo and redo apply the identical
        /// operation.
        /// </summary>
        public class MultiFlagToggleEvent : ChangeEvent
        {
            public readonly int[] WordPositions;
            public readonly int Language;

            public MultiFlagToggleEvent(int[] wordPositions, int language)
            {
                WordPositions = wordPositions;
                Language = language;
            }
        }

        /// <summary>
        /// Splits text on single spaces, drops empty pieces, and passes all terms to
        /// Word.IsContainingStrings. Text that is null or only spaces gives -1, and so does an
        /// empty book.
        /// </summary>
        public int Find(int startPos, string text)
        {
            if (text == null)
                return -1;

            var parts = text.Split(" ".ToArray());
            List<string> terms = new List<string>();
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length > 0)
                {
                    terms.Add(parts[i]);
                }
            }

            if (terms.Count <= 0)
                return -1;

            if (Words.Count == 0)
                return -1;

            string[] strings = terms.ToArray();

            // The search starts after startPos and wraps around: with 5 rows and startPos 3, rows
            // 4, 0, 1 and 2 are tested. If none matches, the loop stops on reaching startPos and
            // returns startPos itself, whose row is not tested. With a single row and startPos 0
            // the loop body never runs and 0 is returned.
            int pos = startPos + 1;
            if (pos >= Words.Count)
                pos = 0;
            while (pos != startPos)
            {
                if (Words[pos].IsContainingStrings(strings))
                {
                    return pos;
                }

                pos++;
                if (pos >= Words.Count)
                {
                    // For startPos outside 0..Count-1, -1 included, one pass from 0 is made and
                    // then -1 is returned.
                    if (startPos < 0 || startPos >= Words.Count)
                        return -1;
                    pos = 0;
                }
            }

            return pos;
        }
    }
}
