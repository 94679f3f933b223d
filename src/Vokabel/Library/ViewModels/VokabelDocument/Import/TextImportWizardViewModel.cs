/*
 * Drives a multi-page wizard that turns pasted text into question/answer word pairs and adds them
 * to a vocabulary document. The text is split into rows, and ImportViewModelInit guesses a layout
 * (separated columns, alternating rows, or a block of questions followed by a block of answers), a
 * separator, and row or column numbers. Each layout setting's setter reruns UpdateSample, which
 * gives every TextImportLine a role and rebuilds SampleWords as the preview. The pages follow
 * State through CommandNext and CommandPrevious, and CommandFinish turns SampleWords into Word
 * objects for the document looked up in SharedObjects. Only MainViewObjectId and the raw lines are
 * serialized, and everything else is rebuilt from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.ViewModels;
using GalaSoft.MvvmLight;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import
{
    [DataContract]
    public class TextImportWizardViewModel : SerializableBaseViewModel, IViewModelCloseEvent,
        IViewModelNavigatedFrom, IViewModelNavigatedTo
    {
        /// <summary>
        /// One row of the pasted text as shown in the preview, holding its 1-based row number, its
        /// raw text and the role UpdateSample assigned to it.
        /// </summary>
        public class TextImportLine : BaseViewModel
        {
            /// <summary>
            /// Role of a row in the current preview. Question and Answer come from the alternating
            /// and group layouts, and AnswerAndQuestion comes from the column layout, where one row
            /// yields a whole pair.
            /// </summary>
            public enum TextImportLineState
            {
                Ignored,
                Answer,
                Question,
                AnswerAndQuestion,
            }

            private int _RowNumber;
            private string _Text;
            private TextImportLineState _State;
            /// <summary>
            /// Separators used to display the row as columns; null outside the column layout.
            /// </summary>
            private string[] _ColumnSeparator;

            public TextImportLine(int rowNumber, string text)
            {
                _RowNumber = rowNumber;
                _Text = text;
                // Every row starts as ignored until UpdateSample assigns a role.
                State = TextImportLineState.Ignored;
            }

            public int RowNumber
            {
                get
                {
                    return _RowNumber;
                }
            }

            /// <summary>
            /// Returns the raw text, or, once a separator is set, each split part wrapped in
            /// braces: with separator "\t", "alfa\ta" becomes "{alfa} {a}". Empty parts are kept,
            /// so "a\t\tb" shows "{a} {} {b}".
            /// </summary>
            public string Text
            {
                get
                {
                    if (ColumnSeparator != null)
                    {
                        string[] lSplit = _Text.Split(ColumnSeparator, StringSplitOptions.None);
                        return "{" + string.Join("} {", lSplit) + "}";
                    }
                    else
                    { 
                        return _Text; 

                    }
                }
            }

            public TextImportLineState State
            {
                get
                {
                    return _State;
                }
                
                set
                {
                    Set(ref _State, value);
                }
            }

            public string [] ColumnSeparator
            {
                get
                {
                    return _ColumnSeparator;
                }

                set
                {
                    // Text is derived from the separator, so a change here also raises a change
                    // notification for Text.
                    if (Set(ref _ColumnSeparator, value))
                    { 
                        RaisePropertyChanged(()=> Text); 
                    }
                }
            }
        }

        /// <summary>
        /// Preview of one imported pair. Question and answer are passed through WordUnit and kept
        /// as its string form, and ExecuteCommandFinish hands these same strings to Word.
        /// </summary>
        public class WordImportSample
        {
            private int _RowNumber;
            private string _Question;
            private string _Answer;

            /// <summary>
            /// rowNumber is the source row in the column layout, but a running pair count in the
            /// other layouts.
            /// </summary>
            public WordImportSample(int rowNumber, string question, string answer)
            {
                _RowNumber = rowNumber;
                _Question = new WordUnit(question).ToString();
                _Answer = new WordUnit(answer).ToString();
            }

            public int RowNumber
            {
                get
                {
                    return _RowNumber;
                }
            }

            public string Question
            {
                get
                {
                    return _Question;
                }
            }

            public string Answer
            {
                get
                {
                    return _Answer;
                }
            }
        }

        /// <summary>
        /// Wizard pages. SelectOrientation is the first page, and the other three are the setup
        /// pages for the column, alternating-row and group layouts, reached through CommandNext.
        /// </summary>
        public enum ImportState
        {
            SelectOrientation,
            SetupColumnImport,
            SetupRowImport,
            SetupGroupImport
        }

        /// <summary>
        /// Invoked through ActionHelper by cancel, finish and close-from-next to close the wizard.
        /// </summary>
        public Action OnViewModelClose { get; set; }

        public Strings T
        {
            get
            {
                return Strings.Instance;
            }
        }

        /// <summary>
        /// Values of SeparatorSelectionPosition. Positions 0 to 4 match the order of the separator
        /// array in UpdateSample; Custom (5) lies outside that array and makes UpdateSample use
        /// SeparatorString instead.
        /// </summary>
        private const int SpecialSeparatorPosTab = 0;
        private const int SpecialSeparatorPosSemicolon = 1;
        private const int SpecialSeparatorPosComma = 2;
        private const int SpecialSeparatorPosHyphen = 3;
        private const int SpecialSeparatorPosSpace = 4;
        private const int SpecialSeparatorPosCustom = 5;

        /// <summary>
        /// Key of the target document view model in the SharedObjects registry; it is a data
        /// member, so a restored wizard can find its document again.
        /// </summary>
        [DataMember]
        private string MainViewObjectId;

        /// <summary>
        /// Looked up on every access; the as-cast yields null when the registry entry is not a
        /// VokabelDocumentViewModel.
        /// </summary>
        public VokabelDocumentViewModel Document
        {
            get
            {
                SharedObjects lSharedObjects = IoC.Resolve<SharedObjects>();
                return lSharedObjects.Objects[MainViewObjectId] as VokabelDocumentViewModel;
            }
        }

        /// <summary>
        /// Gate for UpdateSample. While false, setters change values without rebuilding the
        /// preview, so ImportViewModelInit can set many properties and build the preview only once
        /// at its end.
        /// </summary>
        private bool AllowUpdateSample;

        /// <summary>
        /// The pasted text split into rows, blank rows included; row N of every 1-based row setting
        /// is TextLines[N - 1].
        /// </summary>
        [DataMember]
        private List<string> _TextLines;
        public List<string> TextLines
        {
            get
            {
                return _TextLines;
            }

            set
            {
                Set(ref _TextLines, value);
            }
        }

        /// <summary>
        /// One preview row per entry of TextLines, index for index. UpdateSample creates the
        /// entries only when this list is empty and afterwards reuses them.
        /// </summary>
        private List<TextImportLine> _ImportLines;
        public List<TextImportLine> ImportLines
        {
            get
            {
                return _ImportLines;
            }

            set
            {
                Set(ref _ImportLines, value);
            }
        }

        /// <summary>
        /// Pairs found by the last UpdateSample run; replaced with a new list each time, and the
        /// source of the words added on finish.
        /// </summary>
        private List<WordImportSample> _SampleWords;
        public List<WordImportSample> SampleWords
        {
            get
            {
                return _SampleWords;
            }

            set
            {
                Set(ref _SampleWords, value);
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
                // The enabled state of all three commands depends on State, so each is told to
                // re-query CanExecute after a change.
                if (Set(ref _State, value))
                {
                    CommandNext.RaiseCanExecuteChanged();
                    CommandPrevious.RaiseCanExecuteChanged();
                    CommandFinish.RaiseCanExecuteChanged();
                }
            }
        }

        private TextImportMode _Mode;
        /// <summary>
        /// Selected layout; it decides which row, column or separator settings UpdateSample reads,
        /// and ExecuteCommandNext uses it to pick the setup page.
        /// </summary>
        public TextImportMode Mode
        {
            get
            {
                return _Mode;
            }

            set
            {
                if (Set(ref _Mode, value))
                {
                    UpdateSample();
                }
            }
        }

        /// <summary>
        /// Alternating layout: 1-based row of the first question. Together with FirstAnswerRow and
        /// SecondQuestionRow it defines a repeating pattern, so the gaps between these three set
        /// the step for all later pairs.
        /// </summary>
        private int _FirstQuestionRow;
        public int FirstQuestionRow 
        {
            get
            {
                return _FirstQuestionRow;
            }
            set
            {
                if (Set(ref _FirstQuestionRow, value))
                {
                    UpdateSample();
                }
            }
        }

        private int _FirstAnswerRow;
        public int FirstAnswerRow
        {
            get
            {
                return _FirstAnswerRow;
            }
            set
            {
                if (Set(ref _FirstAnswerRow, value))
                {
                    UpdateSample();
                }
            }
        }

        /// <summary>
        /// 1-based row where the second question starts; rows between an answer and the next
        /// question are ignored. A value equal to FirstAnswerRow acts like FirstAnswerRow + 1.
        /// </summary>
        private int _SecondQuestionRow;
        public int SecondQuestionRow
        {
            get
            {
                return _SecondQuestionRow;
            }
            set
            {
                if (Set(ref _SecondQuestionRow, value))
                {
                    UpdateSample();
                }
            }
        }

        /// <summary>
        /// Group layout: 1-based first row of the question block. Questions run to LastQuestionRow,
        /// answers start at FirstAnswerRowInGroup, and they are paired in order.
        /// </summary>
        private int _FirstQuestionRowInGroup;
        public int FirstQuestionRowInGroup
        {
            get
            {
                return _FirstQuestionRowInGroup;
            }
            set
            {
                if (Set(ref _FirstQuestionRowInGroup, value))
                {
                    UpdateSample();
                }
            }
        }

        private int _LastQuestionRow;
        public int LastQuestionRow
        {
            get
            {
                return _LastQuestionRow;
            }
            set
            {
                if (Set(ref _LastQuestionRow, value))
                {
                    UpdateSample();
                }
            }
        }

        private int _FirstAnswerRowInGroup;
        public int FirstAnswerRowInGroup
        {
            get
            {
                return _FirstAnswerRowInGroup;
            }
            set
            {
                if (Set(ref _FirstAnswerRowInGroup, value))
                {
                    UpdateSample();
                }
            }
        }

        /// <summary>
        /// One of the SpecialSeparatorPos values. UseCustomSeparator is derived from it, so its
        /// notification is raised before the preview is rebuilt.
        /// </summary>
        private int _SeparatorSelectionPosition;
        public int SeparatorSelectionPosition 
        { 
            get
            {
                return _SeparatorSelectionPosition;
            }
            set
            {
                if (Set(ref _SeparatorSelectionPosition, value))
                {
                    RaisePropertyChanged(() => UseCustomSeparator);
                    UpdateSample();
                }
            }
        }

        public bool UseCustomSeparator
        {
            get 
            { 
                return _SeparatorSelectionPosition == SpecialSeparatorPosCustom;
            }
        }

        /// <summary>
        /// Separator text used only when UseCustomSeparator is true; it may be longer than one
        /// character, as UpdateSample splits on the whole string.
        /// </summary>
        private string _SeparatorString;
        public string SeparatorString 
        { 
            get
            {
                return _SeparatorString;
            }
            set
            {
                if (Set(ref _SeparatorString, value))
                {
                    UpdateSample();
                }
            }
        }

        /// <summary>
        /// Column layout: 1-based column holding the question; 0 or less, or a number beyond a
        /// row's column count, makes that row ignored.
        /// </summary>
        private int _QuestionColumn;
        public int QuestionColumn
        {
            get
            {
                return _QuestionColumn;
            }
            set
            {
                if (Set(ref _QuestionColumn, value))
                {
                    UpdateSample();
                }
            }
        }

        /// <summary>
        /// 1-based column holding the answer, checked the same way as QuestionColumn.
        /// </summary>
        private int _AnswerColumn;
        public int AnswerColumn
        {
            get
            {
                return _AnswerColumn;
            }
            set
            {
                if (Set(ref _AnswerColumn, value))
                {
                    UpdateSample();
                }
            }
        }

        /// <summary>
        /// With no text, the built-in sample rows are loaded and MainViewObjectId stays null.
        /// </summary>
        public TextImportWizardViewModel()
        { 
            ImportViewModelInit(null);
        }

        /// <summary>
        /// mainViewObjectId names the target document in SharedObjects; text is the raw pasted text
        /// to import.
        /// </summary>
        public TextImportWizardViewModel(string mainViewObjectId, string text)
        {
            MainViewObjectId = mainViewObjectId;
            ImportViewModelInit(text);
        }

        /// <summary>
        /// Resets all wizard settings and guesses them from text: preview updates are disabled,
        /// defaults set, the text split, alternating rows, group ranges, separator, mode and
        /// columns guessed, then updates are enabled and the preview built once. Runs from both
        /// constructors and after deserialization.
        /// </summary>
        private void ImportViewModelInit(String text)
        {
            AllowUpdateSample = false;

            State = ImportState.SelectOrientation;
            // A fresh empty list makes UpdateSample create rows from the new TextLines.
            ImportLines = new List<TextImportLine>();

            Mode = TextImportMode.Alternating;
            FirstQuestionRowInGroup = 1;
            SeparatorSelectionPosition = SpecialSeparatorPosTab;
            SeparatorString = ";";
            QuestionColumn = 1;
            AnswerColumn = 2;

            // A null text, or running in the designer, loads fixed sample rows instead.
            if ((text == null) || IsInDesignModeStatic)
            {
                SetLines("alfa\ta\r\nbeta\tb\r\ngamma;g\r\ndelta;d\taad\r\naa,aaa\r\nbb,bbbb,bbbbbbb\r\ncc cccc cccccc\r\ncc.cccc.cccccc\r\n\r\na\r\nb\r\nc\r\nd\r\ne\r\nf\r\ng\r\nh\r\ni\r\nj\r\nk\r\nl\r\n\r\n");
            }
            else
            {
                SetLines(text); 
            }

            // Default group split before guessing, with blank rows counted: with 10 rows,
            // LastQuestionRow is 5 and answers start at row 6.
            LastQuestionRow = TextLines.Count / 2;
            FirstAnswerRowInGroup = LastQuestionRow + 1;

            FirstQuestionRow = 1;
            FirstAnswerRow = 2;
            SecondQuestionRow = 3;

            // Try to guess 
            int lRealTextCount = 0;
            // Uses the first three non-blank rows as first question, first answer and second
            // question. With rows "a", "", "b", "c" this gives 1, 3 and 4, so the gaps in the text
            // become the pattern. With only one non-blank row at index i, answer and second
            // question both fall on row i + 2.
            for (int i = 0; i < TextLines.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(TextLines[i]) == false)
                {
                    lRealTextCount++;

                    if (lRealTextCount == 1)
                    {
                        FirstQuestionRow = i + 1;
                        FirstAnswerRow = i + 2;
                        // Provisional; overwritten when a second non-blank row is found.
                        SecondQuestionRow = i + 2;
                    }
                    else if (lRealTextCount == 2)
                    {
                        FirstAnswerRow = i + 1;
                        SecondQuestionRow = i + 1;
                    }
                    else if (lRealTextCount == 3)
                    {
                        SecondQuestionRow = i + 1;
                        break;
                    }
                }
            }

            // Group guess: spans the first to the last non-blank row, taking half of the non-blank
            // rows as questions at the top and half as answers at the bottom.
            int lRealTextCountAll = 0, lFirstRow = -1, lLastRow = -1;
            for (int i = 0; i < TextLines.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(TextLines[i]) == false)
                {
                    if (lFirstRow < 0)
                    {
                        lFirstRow = i;
                    }

                    lLastRow = i;
                    
                    lRealTextCountAll++;
                }
            }

            if (lRealTextCountAll > 0)
            {
                // Six non-blank rows at indexes 0 to 5 give questions in rows 1 to 3 (1 + 3 - 1)
                // and answers from row 4 (5 - 3 + 2). With five non-blank rows and no blanks, rows
                // 1 and 2 are questions, 4 and 5 answers, and row 3 falls between the blocks.
                FirstQuestionRowInGroup = lFirstRow + 1;
                LastQuestionRow = FirstQuestionRowInGroup + (lRealTextCountAll / 2) - 1;
                FirstAnswerRowInGroup = lLastRow - (lRealTextCountAll / 2) + 1 + 1;
            }

            // - find separator

            int lTabCount = 0, lCommaCount = 0, lSemicolonCount = 0, lHyphenCount = 0;

            // Only the first 100 rows are sampled for separator counts and column guessing.
            int lToCheck = Math.Min(TextLines.Count, 100);

            // Counts rows containing each candidate, not occurrences, so a row with three commas
            // counts once.
            for (int i = 0; i < lToCheck; i++)
            {
                if (TextLines[i].Contains("\t"))
                    lTabCount++;
                if (TextLines[i].Contains(","))
                    lCommaCount++;
                if (TextLines[i].Contains(";"))
                    lSemicolonCount++;
                if (TextLines[i].Contains("-"))
                    lHyphenCount++;
            }

            string lSeparator = null;

            // The candidate found in the most rows wins; ties go to the earlier branch in the
            // order tab, comma, semicolon, hyphen.
            if ((lTabCount >= lCommaCount) &&
                (lTabCount >= lSemicolonCount) &&
                (lTabCount >= lHyphenCount) &&
                (lTabCount > 0))
            {
                SeparatorSelectionPosition = SpecialSeparatorPosTab;

                // The column layout is chosen only when more than half of the sampled rows contain
                // the separator: with 10 rows the threshold (10 + 1) / 2 is 5, so 6 rows are
                // needed; otherwise the Alternating default stays.
                if (lTabCount > (lToCheck + 1) / 2)
                {
                    Mode = TextImportMode.Column;
                }

                lSeparator = "\t";
            }
            else if ((lCommaCount >= lTabCount) &&
                (lCommaCount >= lSemicolonCount) &&
                (lCommaCount >= lHyphenCount) &&
                (lCommaCount > 0))
            {
                SeparatorSelectionPosition = SpecialSeparatorPosComma;

                if (lCommaCount > (lToCheck + 1) / 2)
                {
                    Mode = TextImportMode.Column;
                }

                lSeparator = ",";
            }
            else if ((lSemicolonCount >= lTabCount) &&
                (lSemicolonCount >= lCommaCount) &&
                (lSemicolonCount >= lHyphenCount) &&
                (lSemicolonCount > 0))
            {
                SeparatorSelectionPosition = SpecialSeparatorPosSemicolon;

                if (lSemicolonCount > (lToCheck + 1) / 2)
                {
                    Mode = TextImportMode.Column;
                }

                lSeparator = ";";
            }
            else if ((lHyphenCount >= lTabCount) &&
                (lHyphenCount >= lSemicolonCount) &&
                (lHyphenCount >= lCommaCount) &&
                (lHyphenCount > 0))
            {
                SeparatorSelectionPosition = SpecialSeparatorPosHyphen;

                if (lHyphenCount > (lToCheck + 1) / 2)
                {
                    Mode = TextImportMode.Column;
                }

                lSeparator = "-";
            }
            else
            {
                // No candidate occurs in the sampled rows; space is only preselected, and neither
                // mode nor columns are guessed.
                SeparatorSelectionPosition = SpecialSeparatorPosSpace;

                // Do not set space here.
            }
            
            if (lSeparator != null)
            {
                // Counts, per 0-based column index, how many sampled rows have non-blank text
                // there.
                Dictionary<int, int> lColumnCounter = new Dictionary<int, int>();

                char [] lSepChar = lSeparator.ToCharArray();

                for (int i = 0; i < lToCheck; i++)
                {
                    string [] lSplit = TextLines[i].Split(lSepChar);

                    for (int j = 0; j < lSplit.Length; j++)
                    {
                        if (!string.IsNullOrWhiteSpace(lSplit[j]))
                        {
                            if (!lColumnCounter.ContainsKey(j))
                            {
                                lColumnCounter.Add(j, 1);
                            }
                            else
                            {
                                lColumnCounter[j]++;
                            }
                        }
                    }
                }

                // The two most often filled columns become question and answer, ties going to the
                // lower index, then converted to 1-based. Counts {0: 2, 1: 9, 2: 9} give
                // QuestionColumn 2 and AnswerColumn 3. With fewer than two filled columns the
                // defaults 1 and 2 stay.
                if (lColumnCounter.Count >= 2)
                {
                    var lMostLiklyColumns = lColumnCounter.OrderByDescending(c => c.Value).ThenBy(c => c.Key).Take(2).ToArray();
                    QuestionColumn = lMostLiklyColumns[0].Key + 1;
                    AnswerColumn = lMostLiklyColumns[1].Key + 1;
                }
            }

            // Enabled only now, so the preview is built once with all guesses applied.
            AllowUpdateSample = true;
            UpdateSample();
        }

        /// <summary>
        /// Splits on CRLF, CR or LF; "\r\n" is listed first so a CRLF pair counts as one break
        /// rather than two. Empty entries are kept, so blank rows and a trailing line break each
        /// add an empty row.
        /// </summary>
        public void SetLines(string document)
        {
            SetLines(document.Split(new string[] { "\r\n", "\r", "\n"}, StringSplitOptions.None));
        }

        /// <summary>
        /// Copies the array into a new list for TextLines; this alone rebuilds neither ImportLines
        /// nor the preview.
        /// </summary>
        public void SetLines(string [] lines)
        {
            List<string> lLines = new List<string>(lines);
            TextLines = lLines;
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            // Only MainViewObjectId and the pasted lines are data members. Everything else is
            // rebuilt after deserialization from those lines, as when the wizard was first opened.
            ImportViewModelInit(string.Join("\r\n", TextLines));
        }

        public override ObjectSerializingType SerializingType
        {
            get
            {
                return ObjectSerializingType.Global;
            }
        }

        public void OnNavigatedFrom(NavigationFromReason navigationReason)
        {
            // The shared registry entry is removed only when this view closes. Other
            // navigation reasons leave it registered.
            if (navigationReason == NavigationFromReason.CurrentViewClosed)
            {
                if (this.ObjectId != null)
                {
                    SharedObjects lSharedObjects = IoC.Resolve<SharedObjects>();
                    lSharedObjects.Objects.Remove(this.ObjectId); 
                }
            }
        }

        public void OnNavigatedTo(NavigationToReason navigationReason)
        {
        }

        /// <summary>
        /// Rebuilds the preview from TextLines and the settings of the current Mode: sets a State
        /// on each ImportLines row and replaces SampleWords with the pairs found. Called from every
        /// layout setter and at the end of ImportViewModelInit.
        /// </summary>
        private void UpdateSample()
        {
            // Returns while init is still setting properties, or before any rows exist.
            if ((TextLines == null) || (AllowUpdateSample == false))
            {
                return;
            }

            List<string> lLines = TextLines;

            List<WordImportSample> lSampleWords = new List<WordImportSample>();

            // Rows are created once; later runs index ImportLines with TextLines positions.
            if (ImportLines.Count <= 0)
            {
                for (int i = 0; i < lLines.Count; i++)
                {
                    TextImportLine lNewImportLine = new TextImportLine(i + 1, lLines[i]);
                    ImportLines.Add(lNewImportLine);
                }
            }

            // Outside the column layout the separators are cleared, so rows show their plain text
            // again.
            if (Mode != TextImportMode.Column)
            {
                for (int i = 0; i < lLines.Count; i++)
                {
                    ImportLines[i].ColumnSeparator = null;
                }
            }

            if (Mode == TextImportMode.Column)
            {
                // Indexed by SeparatorSelectionPosition in the order of the SpecialSeparatorPos
                // values; any position outside this array other than Custom falls back to tab.
                string[] lSeparatorStrings = new string[] { "\t", ";", ",", "-", " " };
                string[] lRealSeparator = new string[] { "\t" };

                if (UseCustomSeparator)
                {
                    lRealSeparator[0] = SeparatorString;
                }
                else if ((SeparatorSelectionPosition >= 0) && (SeparatorSelectionPosition < lSeparatorStrings.Length))
                {
                    lRealSeparator[0] = lSeparatorStrings[SeparatorSelectionPosition];
                }

                for (int i = 0; i < lLines.Count; i++)
                {
                    // Every row gets the same array instance.
                    ImportLines[i].ColumnSeparator = lRealSeparator;
                }

                for (int i = 0; i < lLines.Count; i++)
                {
                    string[] lSplit = lLines[i].Split(lRealSeparator, StringSplitOptions.None);

                    // Column numbers are 1-based. A line qualifies only if both chosen columns
                    // exist and neither one is blank after splitting. Columns set to 0 or less
                    // match no column.
                    if ((AnswerColumn > 0) && (AnswerColumn <= lSplit.Length) && 
                        (QuestionColumn > 0) && (QuestionColumn <= lSplit.Length) && 
                        !string.IsNullOrWhiteSpace(lSplit[AnswerColumn - 1]) && 
                        !string.IsNullOrWhiteSpace(lSplit[QuestionColumn - 1]))
                    {
                        // The sample number here is the source row, while the other layouts number
                        // pairs consecutively.
                        lSampleWords.Add(new WordImportSample(i + 1, lSplit[QuestionColumn - 1], lSplit[AnswerColumn - 1]));
                        ImportLines[i].State = TextImportLine.TextImportLineState.AnswerAndQuestion;
                    }
                    else
                    {
                        ImportLines[i].State = TextImportLine.TextImportLineState.Ignored;
                    }
                }
            }
            else if (Mode == TextImportMode.Alternating)
            {
                // Rejects a pattern without a positive first question, with the answer not after
                // the question, or with the second question before the answer; every row is then
                // ignored.
                if ((FirstQuestionRow <= 0) ||
                    (FirstAnswerRow <= FirstQuestionRow) ||
                    (SecondQuestionRow < FirstAnswerRow))
                {
                    for (int i = 0; i < lLines.Count; i++)
                    {
                        ImportLines[i].State = TextImportLine.TextImportLineState.Ignored;
                    }
                }
                else
                {
                    for (int i = 0; (i < lLines.Count) && (i < FirstQuestionRow - 1); i++)
                    {
                        ImportLines[i].State = TextImportLine.TextImportLineState.Ignored;
                    }

                    // i2 walks the rows: it stands on a question, skips the rows before the
                    // answer, takes the answer, skips the rows up to the next question, and the
                    // loop increment moves it onto that next question.
                    int i2 = FirstQuestionRow - 1;

                    for (; i2 < lLines.Count; i2++)
                    {
                        int lQuestionPos = i2;
                        string lCurrQuestion = lLines[i2];

                        int lInner;

                        // Rows between question and answer: with FirstQuestionRow 1 and
                        // FirstAnswerRow 3, row 2 is skipped each round.
                        for (lInner = 0; lInner < FirstAnswerRow - FirstQuestionRow - 1; lInner++)
                        {
                            i2++;

                            // The text ends before the answer, so the pending question is dropped.
                            if (i2 >= lLines.Count)
                            {
                                ImportLines[lQuestionPos].State = TextImportLine.TextImportLineState.Ignored;
                                break;
                            }

                            ImportLines[i2].State = TextImportLine.TextImportLineState.Ignored;
                        }

                        i2++;

                        if (i2 >= lLines.Count)
                        {
                            ImportLines[lQuestionPos].State = TextImportLine.TextImportLineState.Ignored;
                            break;
                        }

                        string lCurrAnswer = lLines[i2];

                        // Only truly empty rows break a pair; whitespace rows still count as text
                        // here, unlike in the guessing code and the column layout.
                        if (!string.IsNullOrEmpty(lCurrAnswer) && !string.IsNullOrEmpty(lCurrQuestion))
                        {
                            lSampleWords.Add(new WordImportSample(lSampleWords.Count + 1, lCurrQuestion, lCurrAnswer));
                            ImportLines[lQuestionPos].State = TextImportLine.TextImportLineState.Question;
                            ImportLines[i2].State = TextImportLine.TextImportLineState.Answer;
                        }
                        else
                        {
                            ImportLines[lQuestionPos].State = TextImportLine.TextImportLineState.Ignored;
                            ImportLines[i2].State = TextImportLine.TextImportLineState.Ignored;
                        }

                        // Rows between answer and next question: with rows 1, 3 and 5 as the
                        // pattern, one row is skipped, so pairs come from rows (1, 3), (5, 7) and
                        // so on.
                        for (lInner = 0; lInner < SecondQuestionRow - FirstAnswerRow - 1; lInner++)
                        {
                            i2++;

                            if (i2 >= lLines.Count)
                            {
                                break;
                            }

                            ImportLines[i2].State = TextImportLine.TextImportLineState.Ignored;
                        }
                    }
                }
            }
            else
            {
                // Questions fill rows FirstQuestionRowInGroup to LastQuestionRow, lNoOfIgnore gap
                // rows follow, then the answer block, and question i pairs with answer i. With 1,
                // 3 and 5 this gives 3 questions and 1 gap row, pairing rows (1, 5), (2, 6), (3,
                // 7).
                int lNoOfQuestions = LastQuestionRow - FirstQuestionRowInGroup + 1;
                int lNoOfIgnore = FirstAnswerRowInGroup - FirstQuestionRowInGroup - lNoOfQuestions;

                // Rejects ranges where answers start inside the question block, the block is empty
                // or starts before row 1, or the question block reaches the last row so no answer
                // can follow; all rows are then ignored.
                if ((FirstAnswerRowInGroup <= LastQuestionRow) ||
                    (LastQuestionRow < FirstQuestionRowInGroup) ||
                    (FirstQuestionRowInGroup <= 0) ||
                    (FirstQuestionRowInGroup <= 0) ||
                    (lNoOfQuestions <= 0) ||
                    (((lNoOfQuestions + (FirstQuestionRowInGroup - 1)) >= lLines.Count)))
                {   
                    for (int i = 0; i < lLines.Count; i++)
                    {
                        ImportLines[i].State = TextImportLine.TextImportLineState.Ignored;
                    }
                }
                else
                {
                    for (int i = 0; (i < lLines.Count) && (i < FirstQuestionRowInGroup - 1); i++)
                    {
                        ImportLines[i].State = TextImportLine.TextImportLineState.Ignored;
                    }

                    for (int i = 0; i < lNoOfQuestions; i++)
                    {
                        // Zero-based answer position for question i, the same as
                        // FirstAnswerRowInGroup - 1 + i.
                        int lPos2 = (FirstQuestionRowInGroup - 1) + i + lNoOfQuestions + lNoOfIgnore;

                        // The answer block runs past the text, so this question and every
                        // remaining one are ignored.
                        if (lPos2 >= lLines.Count)
                        {
                            ImportLines[FirstQuestionRowInGroup - 1 + i].State = TextImportLine.TextImportLineState.Ignored;

                            for (; i < lNoOfQuestions; i++)
                            {
                                ImportLines[FirstQuestionRowInGroup - 1 + i].State = TextImportLine.TextImportLineState.Ignored;
                            }
                            
                            break;
                        }

                        int lPos1 = (FirstQuestionRowInGroup - 1) + i;
                        string lCurrQuestion = lLines[lPos1];
                        string lCurrAnswer = lLines[lPos2];

                        if (!string.IsNullOrEmpty(lCurrAnswer) && !string.IsNullOrEmpty(lCurrQuestion))
                        {
                            lSampleWords.Add(new WordImportSample(lSampleWords.Count + 1, lCurrQuestion, lCurrAnswer));
                            ImportLines[lPos1].State = TextImportLine.TextImportLineState.Question;
                            ImportLines[lPos2].State = TextImportLine.TextImportLineState.Answer;
                        }
                        else
                        {
                            ImportLines[lPos1].State = TextImportLine.TextImportLineState.Ignored;
                            ImportLines[lPos2].State = TextImportLine.TextImportLineState.Ignored;
                        }
                    }

                    // Marks the gap rows between the two blocks as ignored, stopping at the end of
                    // the text.
                    for (int i = 0; i < lNoOfIgnore; i++)
                    {
                        int lPos = i + (FirstQuestionRowInGroup - 1) + lNoOfQuestions;

                        if (lPos >= ImportLines.Count)
                        {
                            break;
                        }

                        ImportLines[lPos].State = TextImportLine.TextImportLineState.Ignored;
                    }

                    // Rows after the answer block are ignored as well.
                    for (int i = (FirstQuestionRowInGroup - 1) + (2 * lNoOfQuestions) + lNoOfIgnore; i < lLines.Count; i++)
                    {
                        ImportLines[i].State = TextImportLine.TextImportLineState.Ignored;
                    }
                }
            }

            // Assigned last, so listeners see the complete new list in one change.
            SampleWords = lSampleWords;
        }

        RelayCommand _CommandCancel;
        public RelayCommand CommandCancel
        {
            get
            {
                // Created on first access and reused afterwards.
                return _CommandCancel = _CommandCancel ?? new RelayCommand(ExecuteCommandCancel);
            }
        }

        /// <summary>
        /// Closes the wizard without adding words.
        /// </summary>
        private void ExecuteCommandCancel()
        {
            ActionHelper.ExecuteAction(OnViewModelClose);
        }

        RelayCommand _CommandPrevious;
        public RelayCommand CommandPrevious
        {
            get
            {
                return _CommandPrevious = _CommandPrevious ?? new RelayCommand(ExecuteCommandPrevious, CanExecuteCommandPrevious);
            }
        }

        /// <summary>
        /// Back is enabled on every page except the first.
        /// </summary>
        private bool CanExecuteCommandPrevious()
        {
            return (State != ImportState.SelectOrientation);
        }

        /// <summary>
        /// Each setup page goes straight back to the orientation page.
        /// </summary>
        private void ExecuteCommandPrevious()
        {
            if ((State == ImportState.SetupColumnImport) || (State == ImportState.SetupRowImport) || (State == ImportState.SetupGroupImport))
            {
                State = ImportState.SelectOrientation;
            }
        }

        RelayCommand _CommandNext;
        public RelayCommand CommandNext
        {
            get
            {
                return _CommandNext = _CommandNext ?? new RelayCommand(ExecuteCommandNext, CanExecuteCommandNext);
            }
        }

        /// <summary>
        /// Next is enabled only on the first page; words are added through CommandFinish.
        /// </summary>
        private bool CanExecuteCommandNext()
        {
            return (State == ImportState.SelectOrientation);
        }

        private void ExecuteCommandNext()
        {
            if (State == ImportState.SelectOrientation)
            {
                // The page follows Mode: Column and Alternating have their own pages, and any
                // other mode leads to the group page.
                if (Mode == TextImportMode.Column)
                {
                    State = ImportState.SetupColumnImport;
                }
                else if (Mode == TextImportMode.Alternating)
                {
                    State = ImportState.SetupRowImport;
                }
                else
                {
                    State = ImportState.SetupGroupImport;
                }
            }
            else if ((State == ImportState.SetupColumnImport) ||
                (State == ImportState.SetupRowImport))
            {
                // From the column or row setup page this closes the wizard without adding words;
                // from the group page nothing happens.
                ActionHelper.ExecuteAction(OnViewModelClose);
            }
        }

        RelayCommand _CommandImportFiles;
        public RelayCommand CommandImportFiles
        {
            get
            {
                return _CommandImportFiles = _CommandImportFiles ?? new RelayCommand(ExecuteCommandImportFiles, CanExecuteCommandImportFiles);
            }
        }

        private bool CanExecuteCommandImportFiles()
        {
            return true;
        }

        private void ExecuteCommandImportFiles()
        {
        }

        RelayCommand _CommandFinish;
        public RelayCommand CommandFinish
        {
            get
            {
                return _CommandFinish = _CommandFinish ?? new RelayCommand(ExecuteCommandFinish, CanExecuteCommandFinish);
            }
        }

        private bool CanExecuteCommandFinish()
        {
            // Always enabled, so finish can run with no sample pairs, and AddWords then receives
            // an empty list.
            return true;
        }

        /// <summary>
        /// Imports exactly the pairs shown in the preview, in their order, into the document found
        /// through MainViewObjectId, then closes the wizard.
        /// </summary>
        private void ExecuteCommandFinish()
        {
            List<Word> lNewWords = new List<Word>();

            foreach (WordImportSample lSample in SampleWords)
            {
                lNewWords.Add(new Word(lSample.Question, lSample.Answer));
            }

            Document.AddWords(lNewWords, false);

            Close();
        }

        /// <summary>
        /// Uses the same close path as cancel, through OnViewModelClose.
        /// </summary>
        private void Close()
        {
            ActionHelper.ExecuteAction(OnViewModelClose);
        }
    }
}
