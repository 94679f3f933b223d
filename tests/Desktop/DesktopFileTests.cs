/*
 * Exercises the desktop file services against real files. Every test class here derives from
 * TempFolderTest, so xUnit builds a new instance with its own unique temp folder for each test and
 * calls Dispose afterwards to delete it. The settings tests write through one
 * FileSettingsManagerService and read back through a second one on the same path, so values must
 * survive a round trip through the file. The file manager tests pass write and read callbacks that
 * receive the open stream, and the file reference tests check path resolution and existence
 * updates.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Wpf.Services.File;
using com.minera.Mvvm.Wpf.Services.Settings;
using Xunit;

namespace Vokabel.Tests.Desktop
{
    /// <summary>
    /// A fresh folder under the temp folder for each test, removed afterwards.
    /// </summary>
    public abstract class TempFolderTest : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each instance, and so each test,
        /// gets its own folder name; the folder itself is not created here but by the tests that
        /// need it or the code under test.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "vokabel-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check is needed because a test may never create the folder, and Directory.Delete
            // throws DirectoryNotFoundException on a missing one; true also removes files and
            // subfolders.
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
        }
    }

    public class FileSettingsManagerServiceTests : TempFolderTest
    {
        enum Mode { First, Second }

        /// <summary>
        /// No test creates this subfolder in advance except LinesWithoutSeparatorAreSkipped, so the
        /// other tests expect the service to make the folder itself on its first write.
        /// </summary>
        string SettingsFile => Path.Combine(Folder, "sub", "settings.txt");

        [Fact]
        public void MissingFileIsAnEmptyStoreUntilTheFirstSet()
        {
            // Constructing and reading must leave the disk untouched: the missing file reads as
            // null, ValueAsInt32 falls back to its default 4 (inside 0..10), and the file appears
            // only after the first set.
            FileSettingsManagerService settings = new FileSettingsManagerService(SettingsFile);

            Assert.Null(settings["absent"]);
            Assert.Equal(4, settings.ValueAsInt32("absent", 4, 0, 10));
            Assert.False(File.Exists(SettingsFile));

            settings["key"] = "value";

            Assert.True(File.Exists(SettingsFile));
        }

        [Fact]
        public void ValuesWrittenReadBackFromTheFile()
        {
            DateTime today = DateTime.Today;
            FileSettingsManagerService written = new FileSettingsManagerService(SettingsFile);
            // The value holds the characters a line-based key=value file could confuse, '=', a
            // backslash and CR LF, and the next key holds '=' as well.
            written["text"] = "a=b\\c\r\nnext line";
            written["odd=key"] = "x";
            written["int"] = 42;
            written["bool"] = true;
            written["enum"] = Mode.Second;
            written["date"] = today;
            written["gone"] = "soon";
            // Setting null afterwards is expected to remove the entry, so the fresh reader sees
            // null rather than "soon".
            written["gone"] = null;

            // A second instance on the same path can only see the values through the file, which
            // makes this a round trip rather than a test of an in-memory cache.
            FileSettingsManagerService read = new FileSettingsManagerService(SettingsFile);

            Assert.Equal("a=b\\c\r\nnext line", read["text"]);
            Assert.Equal("x", read["odd=key"]);
            Assert.Equal(42, read.ValueAsInt32("int", 0, 0, 100));
            Assert.True(read.ValueAsBool("bool", false));
            Assert.Equal(Mode.Second, read.ValueAsEnum("enum", Mode.First));
            // DateTime.Today has no time of day, so the comparison does not depend on any
            // sub-second precision the stored text might drop.
            Assert.Equal(today, read.ValueAsDateTime("date", DateTime.MinValue));
            Assert.Null(read["gone"]);
        }

        [Fact]
        public void LinesWithoutSeparatorAreSkipped()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            // The content mixes a line with no '=', a valid line and an empty line; the test
            // expects both odd lines to be ignored without an exception.
            File.WriteAllText(SettingsFile, "no separator\nkey=value\n\n");

            FileSettingsManagerService settings = new FileSettingsManagerService(SettingsFile);

            Assert.Equal("value", settings["key"]);
            Assert.Null(settings["no separator"]);
        }
    }

    public class FileManagerServiceTests : TempFolderTest
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own manager.
        /// </summary>
        readonly FileManagerService Manager = new FileManagerService();

        IFileReference NewFile(string name)
        {
            // Only the folder is created, so the file exists only if a write callback has run.
            Directory.CreateDirectory(Folder);
            return new FileReference(Path.Combine(Folder, name));
        }

        /// <summary>
        /// Ignores the reference and the token; it only writes the five UTF-8 bytes of "hello" to
        /// the stream it is given.
        /// </summary>
        static void WriteHello(IFileReference f, Stream stream, CancellationToken token)
        {
            byte[] data = Encoding.UTF8.GetBytes("hello");
            stream.Write(data, 0, data.Length);
        }

        static object ReadAll(IFileReference f, Stream stream, CancellationToken token)
        {
            // Returns the whole stream as text; ReadFileAsync hands this object back as its
            // result.
            return new StreamReader(stream).ReadToEnd();
        }

        [Fact]
        public async Task WrittenFileReadsBackThroughTheCallbacks()
        {
            IFileReference file = NewFile("book.gls");

            await Manager.WriteFileAsync(file, WriteHello, CancellationToken.None);

            Assert.Equal("hello", await Manager.ReadFileAsync(file, ReadAll, CancellationToken.None));
        }

        [Fact]
        public async Task CancelledTokenBeforeStartTouchesNoFile()
        {
            IFileReference file = NewFile("book.gls");
            CancellationTokenSource source = new CancellationTokenSource();
            // The token is cancelled before either call, so both must throw
            // OperationCanceledException or a subtype such as TaskCanceledException, which is why
            // ThrowsAnyAsync is used instead of the exact-type ThrowsAsync.
            source.Cancel();
            bool called = false;

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                Manager.ReadFileAsync(file, (f, s, t) => called = true, source.Token));
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                Manager.WriteFileAsync(file, WriteHello, source.Token));

            // The read callback must never have run, and the write must not even have created an
            // empty file.
            Assert.False(called);
            Assert.False(File.Exists(file.FullPathAndFileName));
        }

        [Fact]
        public async Task CancelDuringTheReadDropsTheResult()
        {
            IFileReference file = NewFile("book.gls");
            await Manager.WriteFileAsync(file, WriteHello, CancellationToken.None);
            CancellationTokenSource source = new CancellationTokenSource();

            // The callback cancels the source partway through and still returns a value; the test
            // expects that value to be dropped and the cancellation to surface instead.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                Manager.ReadFileAsync(file, (f, s, t) => { source.Cancel(); return ReadAll(f, s, t); }, source.Token));
        }

        [Fact]
        public async Task MissingFileFailsTheRead()
        {
            IFileReference file = NewFile("missing.gls");

            // ThrowsAsync requires exactly this type, so a subtype or a wrapping exception would
            // fail the test.
            await Assert.ThrowsAsync<FileNotFoundException>(() => Manager.ReadFileAsync(file, ReadAll, CancellationToken.None));
        }
    }

    public class FileReferenceTests : TempFolderTest
    {
        [Fact]
        public void RelativeNameIsMadeFullAtOnce()
        {
            // A bare file name is expected to be resolved against the current directory when the
            // reference is built, not later when it is used.
            FileReference file = new FileReference("words.gls");

            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "words.gls"), file.FullPathAndFileName);
            // Filename is expected to equal the full path, while UserFriendlyFileName keeps only
            // the name.
            Assert.Equal(file.FullPathAndFileName, file.Filename);
            Assert.Equal("words.gls", file.UserFriendlyFileName);
        }

        [Fact]
        public async Task UpdatesTellWhetherTheFileExists()
        {
            string path = Path.Combine(Folder, "words.gls");
            FileReference file = new FileReference(path);

            // Before the folder and file exist, both updates report false and no change time is
            // known.
            Assert.False(file.UpdateFileNameSync());
            Assert.False(await file.UpdateLatestChangedTimeAsync());
            Assert.Null(file.LatestChangedTime);

            Directory.CreateDirectory(Folder);
            File.WriteAllText(path, "x");

            Assert.True(await file.UpdateFileNameAsync());
            Assert.True(file.UpdateLatestChangedTimeSync());
            // The stored time is compared with the UTC write time, so the reference is expected to
            // keep UTC rather than local time.
            Assert.Equal(File.GetLastWriteTimeUtc(path), file.LatestChangedTime);
        }
    }
}
