/*
 * Runs the two jobs that call the vocabulary service end to end against a server in the test
 * process: the example-book window and the software update check. Init from ServiceTestHost resets
 * the IoC registrations and settings, optionally with a recording view opener, and returns the
 * settings it installed. The view models work asynchronously, so each step polls its state with
 * WaitFor before asserting. RegisterVersion sets the version the program reports about itself, and
 * UseProxy together with ResetLocatorCache redirects the calls to another port.
 */
using System;
using System.Linq;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Vokabel.Library;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.OpenExample;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;
using Vokabel.Tests.Support;
using Xunit;
using static com.minera.Mvvm.Vokabel.Desktop.Utilities.SoftwareVersionChecker;
using static com.minera.Mvvm.Vokabel.Library.ViewModels.Settings.MainSettings;
using static Vokabel.Tests.Support.ServiceTestHost;

namespace Vokabel.Tests.Services
{
    /// <summary>
    /// The two jobs that call the vocabulary service, run against the in-process stand-in.
    /// </summary>
    public class VocabularyServiceTests
    {
        [Fact]
        public void ExampleBookIsListedFilteredFetchedAndOpenedIntoTheDocument()
        {
            RecordingViewOpener opener = new RecordingViewOpener();
            // The recording opener keeps every view the commands open, with its view type and data
            // context.
            Init(opener);
            VokabelDocumentViewModel document = new VokabelDocumentViewModel();
            // The document is added to SharedObjects so that the example window can find it
            // through TargetId, which is the document's ObjectId.
            IoC.Resolve<SharedObjects>().Add(document);

            // The editor's command opens the example window for this document.
            document.CommandOpenExample.Execute(null);
            Assert.True(WaitFor(() => opener.Opened.Length == 1));
            Assert.Equal(ViewTypes.OpenExampleView, opener.Opened[0].ViewType);
            OpenExampleViewModel examples = Assert.IsType<OpenExampleViewModel>(opener.Opened[0].DataContext);
            Assert.Equal(document.ObjectId, examples.TargetId);

            // The window, once shown, fetches the list.
            examples.OnNavigatedTo(NavigationToReason.CurrentViewCreated);
            // The code waits until the list fetch leaves FetchingFileList and then requires Done,
            // so a failed fetch shows up as a wrong state rather than a timeout.
            Assert.True(WaitFor(() => examples.FetchingListState != OpenExampleViewModel.FetchingListStateEnum.FetchingFileList));
            Assert.Equal(OpenExampleViewModel.FetchingListStateEnum.FetchingFileListDone, examples.FetchingListState);
            Assert.Equal(new[] { "French", "German", "Spanish" }, examples.FilteredFiles.Select(f => f.Header1));

            // Every word of the search text must be found in the headers, author or comment.
            examples.SearchFilter = "german ANIMALS";
            Assert.True(WaitFor(() => examples.FilteredFiles.Count == 1));
            ViewFileData animals = examples.FilteredFiles[0];
            Assert.Equal("German", animals.Header1);

            // Selecting a file starts its download. The word count then matches the ItemCount
            // reported in the list.
            examples.SelectedFile = animals;
            Assert.True(WaitFor(() => examples.FetchingFileState == OpenExampleViewModel.FetchingFileStateEnum.FetchingFileDone));
            Assert.Equal(animals.ItemCount, examples.Words.Count);
            Assert.True(examples.CommandOpen.CanExecute(null));

            // Opening copies the book into the target document. The first word's first unit holds
            // "dog" and its second unit holds "Hund", with German as Language1.
            examples.CommandOpen.Execute(null);
            Assert.Equal("German", document.Document.Language1);
            Assert.Equal(12, document.Document.Words.Count);
            Assert.Equal("dog", document.Document.Words[0].Words[0].Words[0]);
            Assert.Equal("Hund", document.Document.Words[0].Words[1].Words[0]);
            // Opening the book opens no further window.
            Assert.Single(opener.Opened);
        }

        [Fact]
        public void FailedBookDownloadCannotBeOpened()
        {
            Init();
            OpenExampleViewModel examples = new OpenExampleViewModel();

            // The stand-in has no book with this id and answers 404.
            examples.SelectedFile = new ViewFileData { VokabelBookID = Guid.NewGuid() };
            // The code waits only until the fetch leaves FetchingFile, since the 404 ends it in a
            // state other than Done.
            Assert.True(WaitFor(() => examples.FetchingFileState != OpenExampleViewModel.FetchingFileStateEnum.FetchingFile));
            Assert.Null(examples.DownloadedBook);
            Assert.False(examples.CommandOpen.CanExecute(null));
            // The word list, empty from the start, says so.
            Assert.Equal(Strings.Instance.GetString(StringId.BookNoWordsFoundCount), examples.WordListCountText.Text);
        }

        /// <summary>
        /// The command only starts the check, so the helper waits until the checker is no longer
        /// busy and its status has left Off. If the wait times out, the assertion fails the test
        /// there.
        /// </summary>
        static SoftwareVersionChecker CheckForUpdate()
        {
            SoftwareVersionChecker checker = new SoftwareVersionChecker();
            checker.CommandCheckForUpdate.Execute(null);
            Assert.True(WaitFor(() => !checker.IsBusy && checker.CurrentUpdateStatus != UpdateStatus.Off));
            return checker;
        }

        [Fact]
        public void UpdateCheckFindsTheNewerVersion()
        {
            TestSettingsResolver settings = Init();
            RegisterVersion(2, 4, 9, 9); // the stand-in's current version is 2.5.0.0

            SoftwareVersionChecker checker = CheckForUpdate();

            Assert.Equal(UpdateStatus.UpdateAvailible, checker.CurrentUpdateStatus);
            Assert.True(checker.NotificationIsVisible);
            Assert.Equal(Strings.Instance.SoftwareUpdateCheck_Status_UpdateFound, checker.ButtonText);
            // A finished check stores today's date as the last check.
            Assert.Equal(DateTime.Today, settings.Local.Values["LatestSoftwareVersionCheck"]);
        }

        [Fact]
        public void UpdateCheckFindsNoneForTheCurrentVersion()
        {
            Init();
            // An equal version gives UpToDate and no notification.
            RegisterVersion(2, 5, 0, 0);

            SoftwareVersionChecker checker = CheckForUpdate();

            Assert.Equal(UpdateStatus.UpToDate, checker.CurrentUpdateStatus);
            Assert.False(checker.NotificationIsVisible);
        }

        [Fact]
        public void UpdateCheckFailsWhenTheServiceIsDown()
        {
            Init();
            // The locator cache is reset so that the next call resolves its address through the
            // proxy pointed at a stopped port.
            ResetLocatorCache();
            UseProxy(StoppedServerPort());
            try
            {
                SoftwareVersionChecker checker = CheckForUpdate();

                Assert.Equal(UpdateStatus.CheckFailed, checker.CurrentUpdateStatus);
                Assert.Equal(Strings.Instance.SoftwareUpdateCheck_Status_CheckFailed, checker.ButtonText);
            }
            finally
            {
                ResetLocatorCache();
                UseProxy(Server.Port);
            }
        }

        [Fact]
        public void InitChecksAtStartOnlyWhenTheIntervalHasPassed()
        {
            DateTime today = DateTime.Today;
            // The thresholds the rows test are 1 day for daily, 7 days for weekly and 30 days for
            // monthly. Never does not check even after 100 days.
            var cases = new (SoftwareUpdateCheckIntervallEnum Interval, DateTime? LastCheck, bool Checks)[]
            {
                (SoftwareUpdateCheckIntervallEnum.Never, today.AddDays(-100), false),
                (SoftwareUpdateCheckIntervallEnum.OncePerDay, null, false), // first start: today is stored
                (SoftwareUpdateCheckIntervallEnum.OncePerDay, today, false),
                (SoftwareUpdateCheckIntervallEnum.OncePerDay, today.AddDays(-1), true),
                (SoftwareUpdateCheckIntervallEnum.OncePerWeek, today.AddDays(-6), false),
                (SoftwareUpdateCheckIntervallEnum.OncePerWeek, today.AddDays(-7), true),
                (SoftwareUpdateCheckIntervallEnum.OncePerWeek, today.AddDays(3), false), // Abs: a future date counts too
                (SoftwareUpdateCheckIntervallEnum.OncePerMonth, today.AddDays(-29), false),
                (SoftwareUpdateCheckIntervallEnum.OncePerMonth, today.AddDays(-30), true),
            };

            foreach (var c in cases)
            {
                // Each case starts from a fresh Init, so a date stored by one case cannot affect
                // the next.
                TestSettingsResolver settings = Init();
                IoC.Resolve<MainSettings>().SoftwareUpdateCheckIntervall = c.Interval;
                if (c.LastCheck.HasValue)
                {
                    settings.Local.Values["LatestSoftwareVersionCheck"] = c.LastCheck.Value;
                }

                SoftwareVersionChecker checker = new SoftwareVersionChecker();
                checker.Init();

                // A check sets the busy state before its first wait, so Init's choice shows at once.
                string name = c.Interval + " after " + (c.LastCheck.HasValue ? (today - c.LastCheck.Value).TotalDays + " days" : "nothing stored");
                // A check has started if the checker is busy or its status has already left Off.
                Assert.True(c.Checks == (checker.IsBusy || checker.CurrentUpdateStatus != UpdateStatus.Off), name);
                if (c.Checks)
                {
                    Assert.True(WaitFor(() => !checker.IsBusy), name);
                    Assert.Equal(UpdateStatus.UpdateAvailible, checker.CurrentUpdateStatus); // caller 1.0.0.0
                }

                // After a check, the stored date is today. Without a check, the earlier date
                // stays, for example today minus 6 days for the weekly row, or today when nothing
                // was stored.
                Assert.Equal(c.Checks ? today : c.LastCheck ?? today, settings.Local.Values["LatestSoftwareVersionCheck"]);
            }
        }
    }
}
