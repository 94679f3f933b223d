/*
 * Checks the two import paths that add words to an open book: pasted text going through the text
 * import wizard, and files added in the import view. Each test takes the view that has just opened
 * from Views.Last and sets its close callback to set Closed, so it can assert that the flow ended
 * with the view closed.
 */
using System.IO;
using System.Threading.Tasks;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Vokabel.Library;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import;
using Vokabel.Tests.Support;
using Xunit;
using WizardState = com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import.TextImportWizardViewModel.ImportState;

namespace Vokabel.Tests.Library
{
    public class ImportTests : AppTest
    {
        [Theory]
        [InlineData("Haus\thouse\r\nHund\tdog", TextImportMode.Column, WizardState.SetupColumnImport)]
        [InlineData("Haus\r\nhouse\r\n\r\nHund\r\ndog", TextImportMode.Alternating, WizardState.SetupRowImport)]
        [InlineData("Haus\nHund\nhouse\ndog", TextImportMode.Group, WizardState.SetupGroupImport)]
        public void PastedTextGoesThroughTheImportWizard(string text, TextImportMode mode, WizardState step)
        {
            // The three cases hold the same two words in different layouts: tab columns,
            // alternating lines with blank separators, and a block of first-language lines
            // followed by the matching second-language lines.
            Open("Katze=cat");
            Clipboard.SetText(text);

            Doc.CommandPaste.Execute(null);
            TextImportWizardViewModel wizard = Views.Last<TextImportWizardViewModel>(ViewTypes.TextImportWizardView);
            wizard.OnViewModelClose = () => Closed = true;
            wizard.Mode = mode;
            // Next goes to the setup step that matches the chosen mode.
            wizard.CommandNext.Execute(null);
            Assert.Equal(step, wizard.State);
            // The sample preview already pairs each word with its answer.
            Assert.Equal(new[] { "house", "dog" }, new[] { wizard.SampleWords[0].Answer, wizard.SampleWords[1].Answer });
            wizard.CommandFinish.Execute(null);

            Assert.Equal(new[] { "Katze=cat", "Haus=house", "Hund=dog" }, DocWords());
            // Four rows are three words plus the new-word row.
            Assert.Equal(4, Doc.Words.Count);
            Assert.True(Closed);
        }

        [Fact]
        public void ColumnsBelowOneGiveNoSampleWords()
        {
            Open("Katze=cat");
            Clipboard.SetText("Haus\thouse\r\nHund\tdog");

            Doc.CommandPaste.Execute(null);
            TextImportWizardViewModel wizard = Views.Last<TextImportWizardViewModel>(ViewTypes.TextImportWizardView);
            // Columns are counted from 1, so a column of 0 or -1 gives no samples, while columns 1
            // and 2 give both words.
            wizard.QuestionColumn = 0;
            Assert.Empty(wizard.SampleWords);
            wizard.QuestionColumn = 1;
            wizard.AnswerColumn = -1;
            Assert.Empty(wizard.SampleWords);
            wizard.AnswerColumn = 2;
            Assert.Equal(2, wizard.SampleWords.Count);
        }

        [Fact]
        public async Task FileImportAddsTheWordsOfTheFilesRead()
        {
            Open("Katze=cat");
            Doc.CommandImportFiles.Execute(null);
            ImportViewModel import = Views.Last<ImportViewModel>(ViewTypes.ImportView);
            import.OnViewModelClose = () => Closed = true;
            // Both sides of "Haus" are starred in this book.
            TestFileReference book = BookFile("more.gls", "!Haus=!house", "Hund=dog");

            import.AddFiles(new IFileReference[] { book, new TestFileReference(Write("more.txt", "Maus\r\nmouse")),
                new TestFileReference(Path.Combine(Folder, "missing.gls")), new TestFileReference(book.FullPathAndFileName) });
            // The fourth reference names the book's path again, so only three files are listed.
            Assert.Equal(3, import.Files.Count);
            await import.ImportAsync();
            // The missing file counts as failed; the book gives 2 words and the text file 1.
            Assert.Equal(new[] { 2, 1, 3 }, new[] { import.FilesRead, import.FilesFailed, import.WordCount });
            import.RemoveStars = true;
            import.CommandAddWords.Execute(null);

            // RemoveStars strips the book's stars from the added words.
            Assert.Equal(new[] { "Katze=cat", "Haus=house", "Hund=dog", "Maus=mouse" }, DocWords());
            Assert.Equal(5, Doc.Words.Count);
            Assert.True(Closed);
        }
    }
}
