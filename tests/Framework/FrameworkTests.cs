/*
 * Unit tests for shared framework helpers: conversion of stored settings values, query-string
 * building, string downloads, the recent-file list, reading the quiz result history, and
 * RelayCommand. The settings tests run on an in-memory MemorySettings store, while the recent-file
 * and history classes each make a temp folder per test instance and delete it in Dispose. The
 * history tests also point the process's local and roaming data folders at that temp folder
 * through environment variables and restore them afterwards. The download and recent-file tests
 * call ServiceTestHost.Init or TestHost.Init first, and the recent-file tests fill the roaming
 * recent list of the returned resolver before building a RecentFileListHelper.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Utilities.Json;
using com.minera.Mvvm.Utilities.RecentFile;
using com.minera.Mvvm.Utilities.Uri;
using Vokabel.Tests.Support;
using VokabelLibrary.Utilities;
using Xunit;

namespace Vokabel.Tests.Framework
{
    public class SettingsReaderTests
    {
        enum Mode { First, Second, Third }

        [Fact]
        public void MissingOrUnreadableValuesGiveTheDefault()
        {
            MemorySettings settings = new MemorySettings();
            settings["text"] = "not a number";

            // Each call reads a key that is absent, or whose text cannot be read as the requested
            // type, and expects the given default back.
            Assert.True(settings.ValueAsBool("absent", true));
            Assert.Equal("x", settings.ValueAsString("absent", "x"));
            Assert.Equal(7, settings.ValueAsInt32("text", 7, 0, 10));
            // The default -1 lies outside the range 0..10 and still comes back unchanged, so the
            // range applies to stored values, not to the default.
            Assert.Equal(-1, settings.ValueAsInt32("absent", -1, 0, 10));
            Assert.Equal(Mode.Second, settings.ValueAsEnum("absent", Mode.Second));
            // Text that is no date gives back the default passed in.
            Assert.Equal(new DateTime(2020, 1, 2), settings.ValueAsDateTime("text", new DateTime(2020, 1, 2)));
        }

        [Fact]
        public void StoredValuesAreConverted()
        {
            MemorySettings settings = new MemorySettings();
            settings["bool"] = "True";
            // The int 1 is stored as an object, and the reader is expected to turn it into true as
            // well as into the text "1".
            settings["int"] = 1;

            Assert.True(settings.ValueAsBool("bool", false));
            Assert.True(settings.ValueAsBool("int", false));
            Assert.Equal("1", settings.ValueAsString("int", null));
        }

        [Fact]
        public void Int32IsClampedToItsRange()
        {
            MemorySettings settings = new MemorySettings();
            settings["low"] = -5;
            settings["high"] = "500";
            settings["inside"] = 42;

            // Clamping examples: -5 is below 1 and gives 1, the text "500" is above 100 and gives
            // 100, and 42 lies inside and stays 42; the default 3 is never used because every
            // value is readable.
            Assert.Equal(1, settings.ValueAsInt32("low", 3, 1, 100));
            Assert.Equal(100, settings.ValueAsInt32("high", 3, 1, 100));
            Assert.Equal(42, settings.ValueAsInt32("inside", 3, 1, 100));
        }

        [Fact]
        public void EnumsReadFromIntOrName()
        {
            MemorySettings settings = new MemorySettings();
            settings["asInt"] = 2;
            settings["asName"] = "Second";
            settings["unknownName"] = "Fourth";

            // The stored int 2 maps to Mode.Third, since enum members count from 0.
            Assert.Equal(Mode.Third, settings.ValueAsEnum("asInt", Mode.First));
            // This overload takes the enum type as an argument, and its result needs a cast back
            // to Mode.
            Assert.Equal(Mode.Second, (Mode)settings.ValueAsEnum("asName", Mode.First, typeof(Mode)));
            // A name that is not a member falls back to the default instead of throwing.
            Assert.Equal(Mode.First, settings.ValueAsEnum("unknownName", Mode.First));
        }

        [Fact]
        public void DatesReadFromDateOrText()
        {
            MemorySettings settings = new MemorySettings();
            DateTime when = new DateTime(2024, 5, 6, 7, 8, 9);
            settings["date"] = when;
            // when.ToString() uses the current culture and the general format, which keeps seconds
            // but not fractions; the value has no fractions, so parsing the text back should give
            // the same DateTime.
            settings["text"] = when.ToString();

            Assert.Equal(when, settings.ValueAsDateTime("date", DateTime.MinValue));
            Assert.Equal(when, settings.ValueAsDateTime("text", DateTime.MinValue));
        }
    }

    public class UriQueryBuilderTests
    {
        [Fact]
        public void ActionAndParametersAreAppended()
        {
            UriQueryBuilder builder = new UriQueryBuilder("http://host.example/services", "GetExampleBooks");
            builder.Parameters.Add("product", "vokabel");
            builder.Parameters.Add("platform", "100");

            // Expected form: base, "/", action, "?", then the parameters joined by "&" in the
            // order they were added.
            Assert.Equal("http://host.example/services/GetExampleBooks?product=vokabel&platform=100", builder.FormattedUri);
        }

        [Fact]
        public void ValuesAreEscapedAndNoActionKeepsTheBase()
        {
            UriQueryBuilder builder = new UriQueryBuilder("http://host.example/a/");
            builder.Parameters.Add("q", "a b&c=d/é");

            // Escaping example: a space becomes %20 (not +), while '&', '=' and '/' become %26,
            // %3D and %2F, and é becomes its two UTF-8 bytes %C3%A9; the base already ends with
            // '/', and no second slash is added.
            Assert.Equal("http://host.example/a/?q=a%20b%26c%3Dd%2F%C3%A9", builder.FormattedUri);
            // Without parameters no '?' is appended and the base is kept as given.
            Assert.Equal("http://host.example/a/", new UriQueryBuilder("http://host.example/a/").FormattedUri);
        }
    }

    public class HttpHelperTests
    {
        [Fact]
        public async Task ASharedCancelSourceOutlivesItsFinishedDownloads()
        {
            ServiceTestHost.Init();
            UriQueryBuilder locator = new UriQueryBuilder("http://www.vocabulary-services.example/services/servicelocator/vokabel/services");
            // One source is shared by both downloads and cancelled after they finish. Cancel on a
            // disposed source throws ObjectDisposedException, so the final call fails the test if
            // either download disposes the shared source.
            CancellationTokenSource cancel = new CancellationTokenSource();

            await HttpHelper.DownloadStringAsync(locator, cancel);
            await HttpHelper.DownloadStringAsync(locator, cancel);

            cancel.Cancel();
        }
    }

    public class RecentFileListHelperTests : IDisposable
    {
        /// <summary>
        /// CreateTempSubdirectory makes a new, uniquely named folder under the temp path, one per
        /// test instance.
        /// </summary>
        readonly string Folder = Directory.CreateTempSubdirectory("recent").FullName;

        public void Dispose() => Directory.Delete(Folder, true);

        class Opener : IViewModelOpenRecentFile
        {
            /// <summary>
            /// Records the reference passed by an item's command so a test can check which file was
            /// opened; the returned task is already completed.
            /// </summary>
            public IFileReference Opened;
            public Task OnOpenRecentFile(IFileReference fileref) { Opened = fileref; return Task.CompletedTask; }
        }

        TestFileReference NewFile(string name)
        {
            string path = Path.Combine(Folder, name);
            // The file gets content so that it exists on disk, since the helper is expected to
            // skip entries whose files are gone.
            File.WriteAllText(path, "x");
            return new TestFileReference(path);
        }

        /// <summary>
        /// A file whose name is found only when the test says so.
        /// </summary>
        class SlowFile : TestFileReference
        {
            /// <summary>
            /// UpdateFileNameAsync returns this task, so any refresh awaiting it waits until the
            /// test calls SetResult.
            /// </summary>
            public readonly TaskCompletionSource<bool> Found = new TaskCompletionSource<bool>();
            public SlowFile() : base("slow.gls") { }
            public override Task<bool> UpdateFileNameAsync() => Found.Task;
        }

        [Fact]
        public void ListsRecentFilesInOrderAndFillsTenItems()
        {
            TestSettingsResolver resolver = TestHost.Init();
            // Adds f0 to f11 in turn, so f11 is the most recent and the list runs f11, f10, and so
            // on down to f0.
            for (int i = 0; i < 12; i++)
            {
                resolver.Roaming.AddMostRecentFile(NewFile("f" + i + ".gls"));
            }
            Opener opener = new Opener();

            RecentFileListHelper helper = new RecentFileListHelper(resolver, 12, opener);

            // With a limit of 12 all twelve files are listed, while the numbered items show the
            // front of the list: Item1 is f10, and Item9, at index 9 counting from f11, is f2.
            Assert.Equal(12, helper.RecentFiles.Count);
            Assert.Equal("f11.gls", helper.RecentFiles[0].FileName);
            Assert.Equal("f10.gls", helper.Item1.FileName);
            Assert.Equal("f2.gls", helper.Item9.FileName);
            Assert.True(helper.HasRecentFileList);
            // Executing the first item's command must pass that item's file reference to the
            // opener.
            helper.Item0.OpenFileCommand.Execute(null);
            Assert.Equal("f11.gls", opener.Opened.UserFriendlyFileName);
        }

        [Fact]
        public void SkipsFilesThatNoLongerExistAndFollowsChanges()
        {
            TestSettingsResolver resolver = TestHost.Init();
            TestFileReference kept = NewFile("kept.gls");
            TestFileReference gone = NewFile("gone.gls");
            resolver.Roaming.AddMostRecentFile(kept);
            resolver.Roaming.AddMostRecentFile(gone);
            // gone.gls was added last and so would head the list, but its file is deleted before
            // the helper is built.
            File.Delete(gone.FullPathAndFileName);

            RecentFileListHelper helper = new RecentFileListHelper(resolver, 10, new Opener());
            // Listening starts before the asserts, so the later ClearRecentFiles is expected to
            // reach the helper without it being rebuilt.
            helper.StartListenOnChanges();

            Assert.Single(helper.RecentFiles);
            Assert.Equal("kept.gls", helper.Item0.FileName);
            Assert.False(helper.HasItem1);

            resolver.Roaming.ClearRecentFiles();
            Assert.False(helper.HasRecentFileList);
            Assert.False(helper.HasItem0);
        }

        [Fact]
        public void BindingsLearnOfTheListOnceItIsFilled()
        {
            TestSettingsResolver resolver = TestHost.Init();
            resolver.Roaming.AddMostRecentFile(NewFile("a.gls"));
            RecentFileListHelper helper = new RecentFileListHelper(resolver, 10, new Opener());
            bool shown = false;
            // Records HasRecentFileList each time the helper reports a change to it; shown stays
            // false if no such event fires.
            helper.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(helper.HasRecentFileList)) shown = helper.HasRecentFileList; };

            // The test expects a change reporting true by the time StartListenOnChanges returns,
            // so bindings attached after construction still learn of the list.
            helper.StartListenOnChanges();

            Assert.True(shown);
        }

        [Fact]
        public void ARefreshOvertakenWhileWaitingAddsNothing()
        {
            // The waiting refresh resumes at once when its file name is found.
            SynchronizationContext.SetSynchronizationContext(null);
            TestSettingsResolver resolver = TestHost.Init();
            SlowFile slow = new SlowFile();
            resolver.Roaming.AddMostRecentFile(slow);
            // The helper is built while SlowFile is the only entry, and its refresh is left
            // waiting on SlowFile's unfinished task.
            RecentFileListHelper helper = new RecentFileListHelper(resolver, 10, new Opener());

            // The list is replaced behind the helper's back, and listening refreshes it with
            // kept.gls only. The older refresh then resumes on SetResult and must not add SlowFile
            // to the newer result.
            resolver.Roaming.Recent.Clear();
            resolver.Roaming.AddMostRecentFile(NewFile("kept.gls"));
            helper.StartListenOnChanges();
            slow.Found.SetResult(true);

            // Assert.Single fails unless there is exactly one entry, and it returns that entry for
            // the name check.
            Assert.Equal("kept.gls", Assert.Single(helper.RecentFiles).FileName);
            Assert.False(helper.HasItem1);
        }
    }

    public class QuizSummaryHistoryManagerTests : IDisposable
    {
        readonly string Folder = Directory.CreateTempSubdirectory("history").FullName;
        /// <summary>
        /// Saves the current values so that Dispose can restore them; restoring null removes a
        /// variable that was unset before.
        /// </summary>
        readonly string DataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string ConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public QuizSummaryHistoryManagerTests()
        {
            // The local and the roaming application data folders.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Folder, "local")).FullName);
            // On Linux, .NET takes LocalApplicationData from XDG_DATA_HOME and ApplicationData
            // from XDG_CONFIG_HOME, so these two settings redirect both folders into the temp
            // folder for the whole process.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Folder, "roaming")).FullName);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            Directory.Delete(Folder, true);
        }

        static void WriteHistory(Environment.SpecialFolder folder, string json)
        {
            // The history is gzip-compressed UTF-8 JSON in resulthistory.dat under a fixed
            // subfolder of the given data folder; CreateDirectory returns that folder whether or
            // not it already exists.
            string path = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(folder), "Sample Studio\\Vokabel 3")).FullName;
            // Disposing the GZipStream writes the gzip trailer and closes the file, so the file is
            // complete before the manager reads it.
            using (GZipStream zip = new GZipStream(File.Create(Path.Combine(path, "resulthistory.dat")), CompressionMode.Compress))
            {
                byte[] data = Encoding.UTF8.GetBytes(json);
                zip.Write(data, 0, data.Length);
            }
        }

        [Fact]
        public void ADamagedCopyCountsAsEmpty()
        {
            // The local copy is cut off in mid-object and cannot be parsed, while the roaming copy
            // holds one whole entry. The test expects the damaged copy to count as empty and that
            // entry, with Result 3, to be the history.
            WriteHistory(Environment.SpecialFolder.LocalApplicationData, "{\"Data\":[{\"E\":5,");
            WriteHistory(Environment.SpecialFolder.ApplicationData, "{\"Data\":[{\"E\":5,\"R\":3}]}");
            QuizSummaryHistoryManager manager = new QuizSummaryHistoryManager();

            manager.Read();

            // Read is expected to finish in the background, so the test polls with WaitFor until
            // one entry is present instead of checking the count at once.
            Assert.True(ServiceTestHost.WaitFor(() => manager.History.Data.Count == 1));
            Assert.Equal(3, manager.History.Data[0].Result);
        }
    }

    public class RelayCommandTests
    {
        [Fact]
        public void CanExecuteFollowsItsConditionAndRaisesChanges()
        {
            bool allowed = false;
            int runs = 0, changes = 0;
            // The condition reads the captured variable on each CanExecute call, so changing
            // allowed changes the answer, but it cannot notify listeners by itself.
            RelayCommand command = new RelayCommand(() => runs++, () => allowed);
            command.CanExecuteChanged += (s, e) => changes++;

            Assert.False(command.CanExecute(null));
            allowed = true;
            command.RaiseCanExecuteChanged();
            Assert.True(command.CanExecute(null));
            // Exactly one event is expected, the one RaiseCanExecuteChanged raised.
            Assert.Equal(1, changes);

            command.Execute(null);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void ParameterCommandGetsItsParameterAndIsAlwaysExecutable()
        {
            object received = null;
            // With a parameter action and no condition, the command is expected to be executable
            // for any argument, including null.
            RelayCommand command = new RelayCommand(o => received = o);

            Assert.True(command.CanExecute(null));
            command.Execute("value");
            Assert.Equal("value", received);
        }
    }
}
