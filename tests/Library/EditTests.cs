/*
 * Exercises editing in the document view model: typing rows, deleting, moving, sorting, stars,
 * swapping, undo and redo, search, and copy and paste. Each test loads words with Open, selects
 * rows by index with Select, runs a command and compares DocWords with the expected
 * "first=second=comment" strings. Doc.Words holds one more row than the book, the trailing
 * new-word row, which explains the row counts checked here. Several tests type into a row without
 * ending the edit, to check that a command commits the typed text before it acts.
 */
using System.Collections.Generic;
using System.Linq;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;
using Vokabel.Tests.Support;
using Xunit;

namespace Vokabel.Tests.Library
{
    public class EditTests : AppTest
    {
        [Fact]
        public void TypedWordsWithSynonymsAndACommentAreAddedAndEdited()
        {
            // CommandAdd selects the new-word row and starts editing it.
            Doc.CommandAdd.Execute(null);
            WordViewModel row = Doc.SelectedWord;
            row.Language0Strings[0].Text = "Haus";
            row.CommandAddSynonymLanguage0.Execute(null);
            row.Language0Strings[1].Text = "Gebäude";
            // Enter in the first language moves focus to the second language and does not commit
            // yet.
            Doc.OnKeyPress(VokabelDocumentViewModel.KeyType.Enter);
            Assert.True(row.Language1Strings[0].HasFocus);
            row.Language1Strings[0].Text = "house";
            row.Comment.Text = "noun";
            // Enter after the comment commits the row and leaves a fresh new-word row selected and
            // in editing.
            Doc.OnKeyPress(VokabelDocumentViewModel.KeyType.Enter);

            Assert.Equal(new[] { "Haus * Gebäude=house=noun" }, DocWords());
            Assert.True(Doc.SelectedWord.IsNewWord && Doc.SelectedWord.IsEditing);

            // CancelEdit drops the empty new row, and StartEdit(0) reopens the committed word.
            Doc.CancelEdit();
            Doc.StartEdit(0);
            // This removes the synonym "Gebäude"; StopEdit then writes the row back to the book.
            Doc.Words[0].Language0Strings[1].AddRemoveCommand.Execute(null);
            Doc.Words[0].Language1Strings[0].Text = "building";
            Doc.StopEdit();

            Assert.Equal(new[] { "Haus=building=noun" }, DocWords());
            Assert.Equal("Haus", Doc.Words[0].Language0StringsAsParagraph);
            Assert.True(Doc.IsQuizzable);
        }

        [Fact]
        public void DeleteRemovesTheSelectedWords()
        {
            Open("a=1", "b=2", "c=3", "d=4");
            // Select(0, 2) picks "a" and "c".
            Select(0, 2);

            Doc.CommandDeleteItems.Execute(null);

            Assert.Equal(new[] { "b=2", "d=4" }, DocWords());
            // WordPos is renumbered from 0 after the delete, and the count of 3 is the two words
            // plus the new-word row.
            Assert.Equal(new[] { 0, 1 }, Doc.Words.Take(2).Select(w => w.WordPos));
            Assert.Equal(3, Doc.Words.Count);
            Assert.Equal(0, Doc.SelectedWordListIndex);
        }

        [Fact]
        public void MoveUpAndDownMovesTheSelectedWords()
        {
            Open("a=1", "b=2", "c=3");
            Select(2);

            // "c" at index 2 moves above "b", and the WordPos values follow the new order.
            Doc.CommandMoveUp.Execute(null);
            Assert.Equal(new[] { "a=1", "c=3", "b=2" }, DocWords());
            Assert.Equal("c", Doc.Words[1].Language0Strings[0].Text);
            Assert.Equal(new[] { 0, 1, 2 }, Doc.Words.Take(3).Select(w => w.WordPos));

            Select(0);
            // "a" moves below "c", which gives c, a, b.
            Doc.CommandMoveDown.Execute(null);
            Assert.Equal(new[] { "c=3", "a=1", "b=2" }, DocWords());
        }

        [Fact]
        public void SortOrdersByTheLanguageIgnoringCase()
        {
            Open("z=b", "Y=C", "x=a");

            // Sort(1) orders by the second language without regard to case, so "a", "b", "C" come
            // in that order.
            Doc.Sort(1);

            Assert.Equal(new[] { "x=a", "z=b", "Y=C" }, DocWords());
            Assert.Equal("x", Doc.Words[0].Language0Strings[0].Text);
            Assert.True(Doc.CommandUndo.CanExecute(null));
        }

        [Fact]
        public void StarsAreSetClearedAndToggled()
        {
            Open("a=1", "!b=2", "c=3");
            Select(0, 1);
            // Column 1 is the second language, so setting stars puts a '!' on "1" and "2".
            Doc.SelectedColumn = 1;

            Doc.CommandSetStars.Execute(null);
            Assert.Equal(new[] { "a=!1", "!b=!2", "c=3" }, DocWords());
            Assert.True(Doc.Words[0].Language1Flagged);

            // Toggling flips the first-language star of both selected rows, so "a" gains one and
            // "b" loses one. Clearing then removes the second-language stars, and the third row is
            // starred by hand.
            Doc.CommandToggleStarsLanguage0.Execute(null);
            Doc.CommandClearStarsLanguage1.Execute(null);
            Doc.Words[2].Language0Flagged = true;
            Assert.Equal(new[] { "!a=1", "b=2", "!c=3" }, DocWords());
            Assert.False(Doc.Words[1].Language0Flagged);
        }

        [Fact]
        public void SwapExchangesTheLanguagesOfTheSelectedWords()
        {
            Open("!a=1=note", "b=2");
            Select(0);

            // Each side moves together with its star, and the comment stays where it is.
            Doc.CommandSwapLanguageData.Execute(null);

            Assert.Equal(new[] { "1=!a=note", "b=2" }, DocWords());
            Assert.Equal("1", Doc.Words[0].Language0Strings[0].Text);
            Assert.True(Doc.Words[0].Language1Flagged);
        }

        [Fact]
        public void UndoAndRedoStepThroughTheEdits()
        {
            Open("b=2", "a=1", "c=3");
            Assert.False(Doc.CommandUndo.CanExecute(null));
            Select(2);
            // Deleting "c" and then sorting "b", "a" into "a", "b" makes two undo steps.
            Doc.CommandDeleteItems.Execute(null);
            Doc.Sort(0);

            // Two undos restore the original order and put the selection back on the deleted row.
            Doc.CommandUndo.Execute(null);
            Doc.CommandUndo.Execute(null);
            Assert.Equal(new[] { "b=2", "a=1", "c=3" }, DocWords());
            Assert.Equal(2, Doc.SelectedWordListIndex);
            Assert.Equal("c", Doc.Words[2].Language0Strings[0].Text);
            Assert.False(Doc.CommandUndo.CanExecute(null));

            // Redo replays only the delete; the sort can still be redone.
            Doc.CommandRedo.Execute(null);
            Assert.Equal(new[] { "b=2", "a=1" }, DocWords());
            Assert.True(Doc.CommandRedo.CanExecute(null));
        }

        /// <summary>
        /// Starts editing a row and types over its second language, as the editor's word box does.
        /// </summary>
        void Typing(int row, string text)
        {
            Doc.StartEdit(row);
            Doc.Words[row].Language1Strings[0].Text = text;
        }

        [Fact]
        public void CommandsEndTheRunningEditFirst()
        {
            // Each step below types into a row, runs a command and only then calls StopEdit. The
            // result shows that the command had already committed the typing.
            Open("b=2", "a=1", "c=3", "d=4");
            Select(1);
            Typing(1, "one");
            // Cut removes row 1 along with its typed "one", which leaves b, c, d.
            Doc.CommandCut.Execute(null);
            Doc.StopEdit();
            Assert.Equal(new[] { "b=2", "c=3", "d=4" }, DocWords());

            Typing(0, "two");
            // "two" is committed before the sort, so "b=two" sorts after "3" and "4".
            Doc.Sort(1);
            Doc.StopEdit();
            Assert.Equal(new[] { "c=3", "d=4", "b=two" }, DocWords());

            Typing(0, "drei");
            // Undo first commits "drei" and then undoes that commit, so "c=3" stays.
            Doc.CommandUndo.Execute(null);
            Doc.StopEdit();
            Assert.Equal(new[] { "c=3", "d=4", "b=two" }, DocWords());

            Typing(2, "zwei");
            // The typing "zwei" is committed before the redo. "c=3" remains, so the undone "drei"
            // does not come back.
            Doc.CommandRedo.Execute(null);
            Doc.StopEdit();
            Assert.Equal(new[] { "c=3", "d=4", "b=zwei" }, DocWords());

            Select(1);
            Typing(1, "vier");
            // Delete removes "d", the row being typed in.
            Doc.CommandDeleteItems.Execute(null);
            Doc.StopEdit();
            Assert.Equal(new[] { "c=3", "b=zwei" }, DocWords());

            Clipboard.SetText("C");
            Typing(0, "drei");
            // "drei" is committed, and the clipboard text "C" replaces the first language of that
            // row.
            Doc.CommandPasteLanguage0.Execute(null);
            Doc.StopEdit();
            Assert.Equal(new[] { "C=drei", "b=zwei" }, DocWords());

            Select(0);
            Doc.CommandCopy.Execute(null);
            // Row 2 is the new-word row. Its typed text becomes "e=fünf" before the copied word is
            // pasted after it.
            Typing(2, "fünf");
            Doc.SelectedWord.Language0Strings[0].Text = "e";
            Doc.CommandPaste.Execute(null);
            Doc.StopEdit();
            Assert.Equal(new[] { "C=drei", "b=zwei", "e=fünf", "C=drei" }, DocWords());
        }

        [Fact]
        public void StarCommandsOfOneLanguageFollowTheSelection()
        {
            Open("a=1");
            RelayCommand[] commands = { Doc.CommandSetStarsLanguage0, Doc.CommandSetStarsLanguage1, Doc.CommandClearStarsLanguage0,
                Doc.CommandClearStarsLanguage1, Doc.CommandToggleStarsLanguage0, Doc.CommandToggleStarsLanguage1 };
            List<RelayCommand> asked = new List<RelayCommand>();
            foreach (RelayCommand command in commands)
            {
                // Records the order in which the commands signal that CanExecute may have changed.
                command.CanExecuteChanged += (s, e) => asked.Add(command);
            }

            Select(0);

            // A selection change signals each of the six one-language star commands once, in the
            // order listed.
            Assert.Equal(commands, asked);
        }

        [Fact]
        public void SearchFindsTheNextWordHoldingAllTerms()
        {
            Open("Haus=house", "Hund=dog", "Hof=yard * house");
            // The search text splits at whitespace into "HOUSE" and "h". A word matches only if
            // every term is found in it, ignoring case.
            Doc.SearchText = "HOUSE  h";
            Doc.SelectedWordListIndex = -1;

            // Starting from -1, the search finds "Haus" at 0, skips "Hund", which lacks "house",
            // finds "Hof" at 2, and then wraps back to 0.
            Doc.CommandSearch.Execute(null);
            Assert.Equal(0, Doc.SelectedWordListIndex);
            Doc.CommandSearch.Execute(null);
            Assert.Equal(2, Doc.SelectedWordListIndex);
            Doc.CommandSearch.Execute(null);
            Assert.Equal(0, Doc.SelectedWordListIndex);
        }

        [Fact]
        public void CopyCutAndPasteMoveWholeWords()
        {
            Open("!a * b=1=note", "c=!2");
            Select(0, 1);

            Doc.CommandCopy.Execute(null);
            // Copy writes one tab-separated line per word, without stars, and ends with a line
            // break, which gives the final empty entry.
            Assert.Equal(new[] { "a * b\t1\tnote", "c\t2\t", "" }, Lines(Clipboard.GetText()));
            Doc.CommandCut.Execute(null);
            Assert.Empty(DocWords());
            // Cut leaves an empty book, so the quiz cannot start.
            Assert.False(Doc.CommandStartQuizNormal.CanExecute(null));

            Doc.CommandPaste.Execute(null);
            Doc.CommandPaste.Execute(null);
            // Each paste appends both words, and their stars come back even though the text lines
            // had none; the 5 rows are four words plus the new-word row.
            Assert.Equal(new[] { "!a * b=1=note", "c=!2", "!a * b=1=note", "c=!2" }, DocWords());
            Assert.Equal(5, Doc.Words.Count);
            Assert.True(Doc.CommandStartQuizNormal.CanExecute(null));
        }

        [Fact]
        public void PastedTextBecomesWordsAwayFromTheDesktop()
        {
            Open("a=1");
            // On the store platform, tab-separated lines become words directly, with the third
            // column as the comment.
            Platform.CurrentPlatformType = Platform.PlatformType.WindowsStore;
            Clipboard.SetText("Haus\thouse\r\nHund\tdog\tpet");

            Doc.CommandPaste.Execute(null);
            Assert.Equal(new[] { "a=1", "Haus=house", "Hund=dog=pet" }, DocWords());
        }

        [Fact]
        public void OneColumnIsCopiedAndPastedAsLines()
        {
            Open("a=1=x", "b=2=y");
            // The rows are selected out of order, but the copy still follows row order.
            Select(1, 0);

            Doc.CommandCopyLanguage1.Execute(null);
            Assert.Equal(new[] { "1", "2", "" }, Lines(Clipboard.GetText()));

            // In a one-column paste the text after a tab is dropped, the empty line is skipped,
            // and a bare '\n' also ends a line.
            Clipboard.SetText("B\t-\r\n\r\nC\nD");
            Doc.SelectedWordListIndex = 1;
            // Starting at row 1, "B" overwrites the first language of "b", and "C" and "D" become
            // new words with an empty second language.
            Doc.CommandPasteLanguage0.Execute(null);
            Assert.Equal(new[] { "a=1=x", "B=2=y", "C=", "D=" }, DocWords());
            Assert.Equal(5, Doc.Words.Count);
        }
    }
}
