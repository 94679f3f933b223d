/*
 * Drives the document view model through its new, open, drop, save-as, close and properties paths,
 * and checks the book it holds along with its rows, window title, recent list and dirty flag. Doc,
 * Settings, the file and message dialogs and helpers such as Open, BookFile, Write and DocWords
 * all come from the inherited AppTest fixture. DocWords writes each word on one line: the first
 * language, the second language and the comment are joined by '=', synonyms by ' * ', and a
 * leading '!' marks a starred side. The dialog stubs answer from values that each test sets before
 * it runs the command.
 */
using System.IO;
using System.Text;
using com.minera.Mvvm.Misc;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Vokabel.Library;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Header;
using Vokabel.Tests.Support;
using Xunit;

namespace Vokabel.Tests.Library
{
    public class DocumentTests : AppTest
    {
        [Fact]
        public void NewDocumentTakesTheDefaultsAndShowsItsProperties()
        {
            // These roaming entries are the defaults for a new book. A book is opened first so
            // that CommandNew has something to replace.
            Settings.Roaming["language0"] = "German";
            Settings.Roaming["language1"] = "French";
            Settings.Roaming["author"] = "Bert";
            Open("Haus=house");

            Doc.CommandNew.Execute(null);

            // The new book takes its languages and author from the roaming entries, not from the
            // book that was open before.
            Assert.Equal(new[] { "German", "French", "Bert" }, new[] { Doc.Document.Language0, Doc.Document.Language1, Doc.Document.Author });
            Assert.Empty(Doc.Document.Words);
            // Doc.Words keeps one extra new-word row at the end, so an empty book still shows a
            // row, and that row is the new-word row.
            Assert.True(Doc.Words[0].IsNewWord);
            Assert.Null(Doc.ActiveFile);
            Assert.False(Doc.IsDocumentDirty);
            // The properties view is expected to open at once and to work on the same document
            // instance as the editor.
            Assert.Same(Doc.Document, Views.Last<VokabelDocumentHeaderViewModel>(ViewTypes.DocumentProperites).Document);
        }

        [Fact]
        public void OpenReadsABook()
        {
            // BookFile writes a book whose header is the one asserted below.
            TestFileReference file = BookFile("animals.gls", "!Haus * Gebäude=house=noun", "Hund=!dog");
            FileDialogs.OpenResult = new IFileReference[] { file };

            Doc.CommandOpen.Execute(null);

            Assert.Equal(new[] { "Anna", "Animals", "German", "English" }, new[] { Doc.Document.Author, Doc.Document.Comment, Doc.Document.Language0, Doc.Document.Language1 });
            Assert.Equal(new[] { "!Haus * Gebäude=house=noun", "Hund=!dog" }, DocWords());
            Assert.Equal(new[] { "Haus", "Gebäude" }, Doc.Document.Words[0].Words[0].Words);
            // Two words give three rows; the third is the new-word row.
            Assert.Equal(3, Doc.Words.Count);
            Assert.Equal("Gebäude", Doc.Words[0].Language0Strings[1].Text);
            Assert.True(Doc.Words[1].Language1Flagged);
            Assert.Equal("animals.gls - Vokabel", Doc.WindowTitle);
            // The opened reference itself is first in the recent list.
            Assert.Same(file, Settings.Roaming.Recent[0]);
            Assert.False(Doc.IsDocumentDirty);
        }

        /// <summary>
        /// A book file whose change time cannot be had.
        /// </summary>
        class FileWithoutChangeTime : TestFileReference
        {
            /// <summary>
            /// The book's path is kept, so the read itself succeeds.
            /// </summary>
            public FileWithoutChangeTime(TestFileReference book) : base(book.FullPathAndFileName) { }
            /// <summary>
            /// Returning false makes the step after the read fail.
            /// </summary>
            public override bool UpdateLatestChangedTimeSync() => false;
        }

        [Fact]
        public void OpenFailingAfterTheReadEndsBusyAndReportsTheError()
        {
            // After the failure the busy flag must be cleared and exactly one message shown.
            Doc.OpenFile(new FileWithoutChangeTime(BookFile("animals.gls", "Haus=house")));

            Assert.False(Doc.IsBusy);
            Assert.Single(Dialogs.Messages);
        }

        [Theory]
        [InlineData("Vokabel 1", "!Haus\r\nhouse\r\nHund\r\n! dog", "!Haus=house|Hund=!dog")]
        [InlineData("Vokabel 2.0", "1 0\r\nHaus\r\nhouse\r\n0 1\r\nHund\r\ndog", "!Haus=house|Hund=!dog")]
        [InlineData("Vokabel 2.3-mini", "1\r\nWort\r\n0\r\n\r\n\r\nHaus\r\nhouse\r\nnoun\r\nHund\r\ndog", "Haus=house=noun|Hund=dog")]
        [InlineData("Vokabel 2.3-micro", "0\r\n\r\n0\r\n\r\n\r\nHaus\r\nhouse\r\nHund\r\ndog", "Haus=house|Hund=dog")]
        public void OpenReadsOlderLayouts(string header, string words, string expected)
        {
            // Layouts before 2.3 carry one extra empty line after the word count of 2; the 2.3
            // layouts do not.
            string blank = header.StartsWith("Vokabel 2.3") ? "" : "\r\n";

            // Every layout has the same header after its version line: author, comment, two
            // languages and the word count.
            Doc.OpenFile(new TestFileReference(Write("old.gls", header + "\r\nAnna\r\nAnimals\r\nGerman\r\nEnglish\r\n2\r\n" + blank + words)));

            Assert.Equal("English", Doc.Document.Language1);
            // Version 1 marks stars with a '!' prefix and 2.0 with a "1 0" or "0 1" line, and both
            // read as "!Haus=house" and "Hund=!dog".
            Assert.Equal(expected.Split('|'), DocWords());
        }

        [Fact]
        public void DroppedPlainTextIsReadAsLinePairsInWindows1252()
        {
            // In code page 1252 'ä' is written as a single byte, so reading back "Mädchen" shows
            // that dropped text is decoded with that encoding.
            string path = Write("words.txt", "Mädchen\r\ngirl\r\nHaus\r\nhouse\r\n", Encoding.GetEncoding(1252));

            Doc.OnFileDrop(new TestFileReference(path));

            // The lines pair up in turn as first and second language.
            Assert.Equal(new[] { "Mädchen=girl", "Haus=house" }, DocWords());
            Assert.Equal(path, Doc.ActiveFile.FullPathAndFileName);
        }

        [Fact]
        public void SaveAsWritesTheBookThatOpensAgain()
        {
            Open("Haus * Gebäude=house=noun", "Hund=dog");
            // The star is set on the view row and must reach the saved file.
            Doc.Words[1].Language1Flagged = true;
            TestFileReference saved = new TestFileReference(Path.Combine(Folder, "saved.gls"));
            FileDialogs.SaveResult = saved;

            // The save dialog returns the SaveResult reference. CommandNew then clears the book,
            // so the reopen reads only from the file.
            Doc.CommandSaveAs.Execute(null);
            Doc.CommandNew.Execute(null);
            FileDialogs.OpenResult = new IFileReference[] { saved };
            Doc.CommandOpen.Execute(null);

            // The file is saved in the 2.3 layout.
            Assert.Equal("Vokabel 2.3", File.ReadAllLines(saved.FullPathAndFileName)[0]);
            Assert.Equal(new[] { "Haus * Gebäude=house=noun", "Hund=!dog" }, DocWords());
            Assert.Equal("Anna", Doc.Document.Author);
            Assert.Same(saved, Doc.ActiveFile);
            Assert.False(Doc.IsDocumentDirty);
        }

        [Fact]
        public void ClosingADirtyDocumentAsksToSave()
        {
            Open("Haus=house");
            Doc.Words[0].Language0Flagged = true;
            ExecuteCloseCommandArgs cancelled = new ExecuteCloseCommandArgs();
            ExecuteCloseCommandArgs saved = new ExecuteCloseCommandArgs();

            // Answers are dequeued in order: Cancel for the first close, Yes for the second.
            Dialogs.Answers.Enqueue(DialogManagerButton.Cancel);
            Doc.CommandClose.Execute(cancelled);
            // Cancel stops the close and keeps the unsaved change.
            Assert.True(cancelled.CancelClose);
            Assert.True(Doc.IsDocumentDirty);

            Dialogs.Answers.Enqueue(DialogManagerButton.Yes);
            // Yes saves to the active file and lets the close go on.
            Doc.CommandClose.Execute(saved);
            Assert.False(saved.CancelClose);
            Assert.False(Doc.IsDocumentDirty);
            // The twelfth line of the saved file holds the flags of the first word: "1 0", the
            // same line the 2.0 layout uses for a first-language star.
            Assert.Equal("1 0", File.ReadAllLines(Doc.ActiveFile.FullPathAndFileName)[11]);
            // Each close attempt asked one question.
            Assert.Equal(2, Dialogs.Messages.Count);
        }

        [Fact]
        public void PropertiesChangeTheBookOnOk()
        {
            Open("Haus=house");
            Doc.CommandShowDocumentProperties.Execute(null);
            VokabelDocumentHeaderViewModel header = Views.Last<VokabelDocumentHeaderViewModel>(ViewTypes.DocumentProperites);
            bool closed = false;
            header.OnViewModelClose = () => closed = true;

            // The edits only reach the header view model; the book keeps its old author until OK.
            header.Author = "Bert";
            header.Language0 = "Deutsch";
            header.Language1 = "Englisch";
            Assert.Equal("Anna", Doc.Document.Author);
            header.OkCommand.Execute(null);

            Assert.Equal(new[] { "Bert", "Deutsch", "Englisch" }, new[] { Doc.Document.Author, Doc.Document.Language0, Doc.Document.Language1 });
            // Language0To1 joins the two language names with an arrow.
            Assert.Equal("Deutsch → Englisch", Doc.Language0To1);
            // OK also stores the new first language as the default.
            Assert.Equal("Deutsch", Settings.Roaming["language0"]);
            Assert.True(Doc.IsDocumentDirty);
            Assert.True(closed);
        }
    }
}
