using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.Clipboard;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.Dispatcher;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Media;
using com.minera.Mvvm.Services.Process;
using com.minera.Mvvm.Services.Text;
using com.minera.Mvvm.Services.Version;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Services.Speech;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Result;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;
using Xunit;

namespace Vokabel.Tests.Support
{
    /// <summary>
    /// Records every view the library asks to open, as the program's view opener would get it.
    /// </summary>
    public class RecordingViewOpener : IViewOpener
    {
        /// <summary>
        /// Both writes and reads take a lock on this list, so views opened from another thread can
        /// be recorded while a test reads a snapshot.
        /// </summary>
        readonly List<OpenViewData> _Opened = new List<OpenViewData>();

        /// <summary>
        /// Runs as each view opens, as its window takes the focus.
        /// </summary>
        public Action Opening;

        /// <summary>
        /// Returns a copy taken under the lock, so views opened later do not change an array that a
        /// test already holds.
        /// </summary>
        public OpenViewData[] Opened
        {
            get { lock (_Opened) { return _Opened.ToArray(); } }
        }

        public void OpenView(string viewtype, object datacontext, object objectid) => OpenView(new OpenViewData(viewtype, datacontext, objectid));

        public void OpenView(OpenViewData viewData)
        {
            // Opening runs before the view is recorded, so a handler sees the list without this
            // view in it.
            Opening?.Invoke();
            lock (_Opened)
            {
                _Opened.Add(viewData);
            }
        }

        /// <summary>
        /// The latest view of the type, or null.
        /// </summary>
        public OpenViewData Find(string viewType)
        {
            lock (_Opened)
            {
                // When the same view type opened several times, LastOrDefault returns the most
                // recent one; it returns null when none opened.
                return _Opened.LastOrDefault(v => v.ViewType == viewType);
            }
        }

        /// <summary>
        /// Throws NullReferenceException when no view of that type has opened, and
        /// InvalidCastException when its data context is of another type.
        /// </summary>
        public T Last<T>(string viewType) => (T)Find(viewType).DataContext;
    }

    /// <summary>
    /// The disk file manager reporting a failure in its task, as an async file manager does.
    /// </summary>
    public class FaultingFileManager : IFileManager
    {
        /// <summary>
        /// DiskFileManager does its work synchronously and throws straight from the call, for
        /// example when the file is missing. This wrapper turns such a throw into a faulted task,
        /// so callers see the exception only when they await it.
        /// </summary>
        readonly DiskFileManager Disk = new DiskFileManager();

        public Task<object> ReadFileAsync(IFileReference filereference, OnReadFile readFileCallback, CancellationToken cancelObject)
        {
            try
            {
                // Any exception from opening the file or from the callback becomes a faulted
                // Task<object> rather than being thrown to the caller.
                return Disk.ReadFileAsync(filereference, readFileCallback, cancelObject);
            }
            catch (Exception e)
            {
                return Task.FromException<object>(e);
            }
        }

        public Task WriteFileAsync(IFileReference filereference, OnWriteFile writeFileCallback, CancellationToken cancelObject)
        {
            try
            {
                return Disk.WriteFileAsync(filereference, writeFileCallback, cancelObject);
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }

    public class TestSpeechService : ISpeechService
    {
        /// <summary>
        /// One installed voice, with id "voice-de" and language "de". The list is returned by
        /// reference, so a test can add voices or clear it.
        /// </summary>
        public readonly List<SpeechData> Voices = new List<SpeechData> { new SpeechData("voice-de", "Anna", false, "German voice", "de") };
        public readonly List<string> Spoken = new List<string>();

        public List<SpeechData> GetInstalledVoices() => Voices;

        public bool Speech(string voiceid, string text, double volume, double speed)
        {
            // Formats with the invariant culture, so a volume of 0.5 is recorded as "0.5" whatever
            // the machine culture, for example "voice-de|Hund|0.5|1".
            Spoken.Add(string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}", voiceid, text, volume, speed));
            // Always reports success, and IsSpeaking is always false, so nothing waits for speech
            // to end.
            return true;
        }

        public void Speech(SpeechData voice, string text, double volume, double speed) => Speech(voice.Id, text, volume, speed);

        public bool IsSpeaking => false;

        public void Stop()
        {
        }
    }

    public class TestUriLauncher : IUriLauncherService
    {
        public readonly List<string> Launched = new List<string>();

        public void LaunchUri(string uri) => Launched.Add(uri);
        public void LaunchUri(Uri uri) => Launched.Add(uri.ToString());
        /// <summary>
        /// Records the address with a "mailto:" prefix, so one list holds both links and mail
        /// addresses.
        /// </summary>
        public void LaunchEmail(string emailAddress) => Launched.Add("mailto:" + emailAddress);
    }

    public class TestSoundPlayer : ISoundPlayerService
    {
        public readonly List<int> Played = new List<int>();

        public void PlaySound(int soundId) => Played.Add(soundId);
        /// <summary>
        /// Only sounds played by id are recorded; the resource and stream overloads throw
        /// NotSupportedException, so a test that reaches them fails.
        /// </summary>
        public void PlaySound(Type typeFromAssembly, string resourceName) => throw new NotSupportedException();
        public void PlaySound(Assembly assembly, string resourceName) => throw new NotSupportedException();
        public void PlaySound(Stream stream) => throw new NotSupportedException();
    }

    public class TestDateFormatter : IDateTimeFormatter
    {
        /// <summary>
        /// A fixed format independent of the culture: two-digit day and month and a four-digit
        /// year, separated by dots.
        /// </summary>
        public string GetShortDateString(DateTime time) => time.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The selected rows of the word list, as the list view's selection manager reports them.
    /// </summary>
    public class TestSelection : ISelectionManager
    {
        /// <summary>
        /// Select replaces this list as a whole; it is never changed in place.
        /// </summary>
        List<object> Items = new List<object>();

        public event SelectionChangedEventHandler SelectionChanged;

        public void Select(params object[] items)
        {
            // Replaces the whole selection (calling it with no items clears it), then raises
            // SelectionChanged as a list view would.
            Items = items.ToList();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool HasSelection => Items.Count > 0;
        public int SelectionCount => Items.Count;
        public bool Contains(object obj) => Items.Contains(obj);
        /// <summary>
        /// Throws ArgumentOutOfRangeException for a position at or past SelectionCount.
        /// </summary>
        public object this[int pos] => Items[pos];
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>
    /// The desktop program as the tests start it: every service the library resolves, the shared
    /// settings, and one editor (registered in SharedObjects, shown, with a list selection).
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly TestSettingsResolver Settings;
        protected readonly RecordingViewOpener Views = new RecordingViewOpener();
        protected readonly TestDialogManager Dialogs;
        protected readonly TestFileDialogManager FileDialogs;
        protected readonly TestClipboard Clipboard;
        protected readonly TestSpeechService Speech = new TestSpeechService();
        protected readonly TestUriLauncher Launcher = new TestUriLauncher();
        protected readonly TestSoundPlayer Sounds = new TestSoundPlayer();
        protected readonly TestSelection Selection = new TestSelection();
        protected readonly VokabelDocumentViewModel Doc;
        /// <summary>
        /// Each fixture gets a new temporary folder, created when the field initializes, which
        /// happens before the constructor body runs.
        /// </summary>
        protected readonly string Folder = Directory.CreateTempSubdirectory("vokabel").FullName;
        protected bool Closed;

        protected AppTest()
        {
            Settings = TestHost.Init();
            Dialogs = (TestDialogManager)IoC.Resolve<IDialogManager>();
            FileDialogs = (TestFileDialogManager)IoC.Resolve<IFileDialogManager>();
            Clipboard = (TestClipboard)IoC.Resolve<IClipboardManager>();
            // Replaces the DiskFileManager registered by TestHost.Init, so file errors reach the
            // library as faulted tasks.
            IoC.Register<IFileManager>(new FaultingFileManager());
            IoC.Register(new SharedObjects());
            IoC.Register<IViewOpener>(Views);
            IoC.Register<ISpeechService>(Speech);
            IoC.Register<IUriLauncherService>(Launcher);
            IoC.Register<ISoundPlayerService>(Sounds);
            IoC.Register<IDateTimeFormatter>(new TestDateFormatter());
            IoC.Register(new ApplicationVersion());

            // Every settings object is registered in IoC before the document view model is created
            // below.
            MainSettings main = new MainSettings();
            IoC.Register(main);
            SpeechSettings speech = new SpeechSettings();
            speech.ReadSettings();
            IoC.Register(speech);
            QuizSettings quiz = new QuizSettings();
            quiz.ReadSettings();
            // Turned on after the stored quiz settings are read.
            quiz.AutoSaveSettings = true;
            IoC.Register(quiz);
            // The main settings are read last, after the speech and quiz settings are registered.
            main.ReadSettingsAndSetLanguage();

            // The document is created only after every service and setting above is in place.
            Doc = new VokabelDocumentViewModel();
            IoC.Resolve<SharedObjects>().Add(Doc);
            Doc.SelectionManager = Selection;
            // The flag lets tests check that the editor asked for its window to close.
            Doc.OnViewModelClose = () => Closed = true;
            // Simulates the editor's window being created and shown, after the selection manager
            // and close callback are set.
            Doc.OnNavigatedTo(NavigationToReason.CurrentViewCreated);
        }

        /// <summary>
        /// Deletes the temporary folder recursively, together with every file written into it.
        /// </summary>
        public void Dispose() => Directory.Delete(Folder, true);

        protected string Write(string name, string text, Encoding encoding = null)
        {
            string path = Path.Combine(Folder, name);
            // Defaults to Encoding.UTF8, which writes a byte order mark first; tests pass another
            // encoding to write files in other encodings.
            File.WriteAllText(path, text, encoding ?? Encoding.UTF8);
            return path;
        }

        /// <summary>
        /// A 2.3 book file by Anna, German - English. A word is "lang0=lang1[=comment]"; a leading
        /// "!" on a side stars it.
        /// </summary>
        protected TestFileReference BookFile(string name, params string[] words)
        {
            // Eleven header lines: the format line, author, title, the two language names, the
            // word count, then fixed "0" and empty lines.
            List<string> lines = new List<string> { "Vokabel 2.3", "Anna", "Animals", "German", "English", words.Length.ToString(), "0", "", "0", "", "" };
            foreach (string[] p in words.Select(w => w.Split('=')))
            {
                // One star line per word, "1" or "0" for each side, separated by a space; for
                // example "!Hund=dog" gives "1 0". A word without "=" throws here, because p[1] is
                // missing.
                lines.Add((p[0].StartsWith("!") ? "1" : "0") + (p[1].StartsWith("!") ? " 1" : " 0"));
                // Then three lines per word: both sides without the "!" and the comment, or an
                // empty line; for example "Hund=dog=pet" gives "Hund", "dog", "pet".
                lines.AddRange(new[] { p[0].TrimStart('!'), p[1].TrimStart('!'), p.Length > 2 ? p[2] : "" });
            }

            // The lines are joined with CRLF, and there is no newline after the last one.
            return new TestFileReference(Write(name, string.Join("\r\n", lines)));
        }

        /// <summary>
        /// Opens a book of these words in the editor.
        /// </summary>
        protected void Open(params string[] words) => Doc.OpenFile(BookFile("words.gls", words));

        /// <summary>
        /// The rows are indices into Doc.Words, and the selection holds those word objects rather
        /// than the numbers.
        /// </summary>
        protected void Select(params int[] rows) => Selection.Select(rows.Select(r => (object)Doc.Words[r]).ToArray());

        /// <summary>
        /// The document's words in the form Book takes them.
        /// </summary>
        protected string[] DocWords() => Doc.Document.Words.Select(Spec).ToArray();

        /// <summary>
        /// Carriage returns are dropped before splitting, so CRLF and LF text give the same lines;
        /// a trailing newline yields an empty last element.
        /// </summary>
        protected static string[] Lines(string text) => text.Replace("\r", "").Split('\n');

        /// <summary>
        /// The reverse of BookFile's word form: star markers, then "=comment" only when the comment
        /// is not empty. So "Hund=dog" comes back without a trailing "=".
        /// </summary>
        protected static string Spec(Word w) => (w.Words[0].Flagged ? "!" : "") + w.Words[0] + "=" + (w.Words[1].Flagged ? "!" : "") + w.Words[1]
            + (w.Comment.Length > 0 ? "=" + w.Comment : "");

        /// <summary>
        /// The editor gets the focus back, which opens the view queued for it (a quiz result) once
        /// the navigation is done.
        /// </summary>
        protected QuizResultViewModel ResultShown()
        {
            // Navigating to the editor again lets it queue work through RunLaterOnUI. The next
            // line runs that queue, which opens the quiz result view; Last then throws if no such
            // view opened.
            Doc.OnNavigatedTo(NavigationToReason.CurrentViewCreated);
            ((UiThreadDispatcher)IoC.Resolve<IDispatcherService>()).RunQueued();
            return Views.Last<QuizResultViewModel>(ViewTypes.Quiz_Result);
        }
    }
}
