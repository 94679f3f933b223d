using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Clipboard;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.Dispatcher;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Vokabel.Tests.Support
{
    /// <summary>
    /// The tests' own stand-ins for the host services that the desktop program registers.
    /// </summary>
    public class MemorySettings : SettingsReadWriterAbstract, SettingsReadWriterAbstract.IRecentFilesManager
    {
        /// <summary>
        /// Reading a missing key gives null rather than an exception; setting a key stores any
        /// object as it is.
        /// </summary>
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public readonly List<IFileReference> Recent = new List<IFileReference>();

        public override object this[string keyname]
        {
            get { return Values.TryGetValue(keyname, out object value) ? value : null; }
            set { Values[keyname] = value; }
        }

        public event RecentFilesChangedEventHandler OnRecentFilesChanged;

        public void AddMostRecentFile(IFileReference f)
        {
            // Removes entries with the same full path first, so the file appears once and moves to
            // the top, then notifies listeners.
            Recent.RemoveAll(r => r.FullPathAndFileName == f.FullPathAndFileName);
            Recent.Insert(0, f);
            OnRecentFilesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns a copy, so later changes do not reach an array that a caller already holds.
        /// </summary>
        public IFileReference[] GetMostRecentFiles() => Recent.ToArray();

        public void RemoveRecentFile(IFileReference fileref)
        {
            Recent.RemoveAll(r => r.FullPathAndFileName == fileref.FullPathAndFileName);
            OnRecentFilesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// An index out of range throws before the event is raised.
        /// </summary>
        public void RemoveRecentFileAt(int pos)
        {
            Recent.RemoveAt(pos);
            OnRecentFilesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ClearRecentFiles()
        {
            Recent.Clear();
            OnRecentFilesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TestSettingsResolver : ISettingsTypeResolver
    {
        /// <summary>
        /// The roaming store also serves as the recent files manager, so recent files end up in
        /// Roaming.Recent.
        /// </summary>
        public MemorySettings Local = new MemorySettings();
        public MemorySettings Roaming = new MemorySettings();

        public SettingsReadWriterAbstract LocalSettings => Local;
        public SettingsReadWriterAbstract RoamingSettings => Roaming;
        public SettingsReadWriterAbstract.IRecentFilesManager RecentFiles => Roaming;
    }

    /// <summary>
    /// A file on disk; its name resolves while the file exists.
    /// </summary>
    public class TestFileReference : IFileReference
    {
        public TestFileReference(string path)
        {
            FullPathAndFileName = path;
        }

        public string UserFriendlyFileName => Path.GetFileName(FullPathAndFileName);
        public string FullPathAndFileName { get; }
        public DateTime? LatestChangedTime { get; private set; }

        public Task<bool> UpdateLatestChangedTimeAsync() => Task.FromResult(UpdateLatestChangedTimeSync());
        public virtual Task<bool> UpdateFileNameAsync() => Task.FromResult(UpdateFileNameSync());

        /// <summary>
        /// The change time is null when the file is missing, and the result tells whether the file
        /// exists.
        /// </summary>
        public virtual bool UpdateLatestChangedTimeSync()
        {
            LatestChangedTime = File.Exists(FullPathAndFileName) ? File.GetLastWriteTimeUtc(FullPathAndFileName) : (DateTime?)null;
            return LatestChangedTime.HasValue;
        }

        /// <summary>
        /// Only tests whether the file exists, so a file deleted after it was written no longer
        /// resolves.
        /// </summary>
        public bool UpdateFileNameSync() => File.Exists(FullPathAndFileName);
    }

    public class DiskFileManager : IFileManager
    {
        public Task<object> ReadFileAsync(IFileReference filereference, OnReadFile readFileCallback, CancellationToken cancelObject)
        {
            // Runs the callback synchronously and closes the stream before returning a task that
            // has already completed, so the callback must finish reading before it returns.
            // Failures throw from the call itself.
            using (Stream stream = File.OpenRead(filereference.FullPathAndFileName))
            {
                return Task.FromResult(readFileCallback(filereference, stream, cancelObject));
            }
        }

        public Task WriteFileAsync(IFileReference filereference, OnWriteFile writeFileCallback, CancellationToken cancelObject)
        {
            // File.Create creates the file or empties an existing one before the callback writes
            // to it.
            using (Stream stream = File.Create(filereference.FullPathAndFileName))
            {
                writeFileCallback(filereference, stream, cancelObject);
            }

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Answers each dialog with the next queued button (or the given default) and records the messages.
    /// </summary>
    public class TestDialogManager : IDialogManager
    {
        /// <summary>
        /// Queued answers are taken in the order the dialogs open; once the queue is empty, each
        /// dialog gets its default button.
        /// </summary>
        public readonly Queue<DialogManagerButton> Answers = new Queue<DialogManagerButton>();
        public readonly List<string> Messages = new List<string>();

        Task<DialogManagerButton> Answer(string message, DialogManagerButton fallback)
        {
            // The message is recorded even when the dialog is answered with its default.
            Messages.Add(message);
            return Task.FromResult(Answers.Count > 0 ? Answers.Dequeue() : fallback);
        }

        public Task<DialogManagerButton> OpenYesNoCancelDialogAsync(string title, string message, string yesText, string noText, string cancelText,
            DialogManagerImage image, DialogManagerButton defaultButton = DialogManagerButton.Yes, DialogManagerButton escapeButton = DialogManagerButton.Cancel)
            => Answer(message, defaultButton);

        public Task<DialogManagerButton> OpenYesNoDialogAsync(string title, string message, string yesText, string noText, DialogManagerImage image,
            DialogManagerButton defaultButton = DialogManagerButton.Yes, DialogManagerButton escapeButton = DialogManagerButton.No)
            => Answer(message, defaultButton);

        public Task<DialogManagerButton> OpenOKCancelDialogAsync(string title, string message, string okText, string cancelText, DialogManagerImage image,
            DialogManagerButton defaultButton = DialogManagerButton.OK, DialogManagerButton escapeButton = DialogManagerButton.Cancel)
            => Answer(message, defaultButton);

        /// <summary>
        /// Even an OK-only dialog takes the next queued answer when one is waiting, so queued
        /// answers have to allow for such messages too.
        /// </summary>
        public Task<DialogManagerButton> OpenOKDialogAsync(string title, string message, string okText, DialogManagerImage image)
            => Answer(message, DialogManagerButton.OK);
    }

    public class TestFileDialogManager : IFileDialogManager
    {
        /// <summary>
        /// Returned as they are, whatever the arguments; both stay null until a test sets them.
        /// </summary>
        public IFileReference[] OpenResult;
        public IFileReference SaveResult;

        public Task<IFileReference[]> ShowOpenFileDialogAsync(string title, string okButtonText, IFileReference defaultPath, string defaultExtension,
            FileFilter[] filters, bool multiSelect = false, int defaultFilterId = 0)
            => Task.FromResult(OpenResult);

        public Task<IFileReference> ShowSaveFileDialogAsync(string title, string okButtonText, IFileReference defaultPath, string defaultFilename,
            string defaultExtension, FileFilter[] filters, int defaultFilterId = 0)
            => Task.FromResult(SaveResult);
    }

    public class TestClipboard : IClipboardManager
    {
        readonly Dictionary<string, object> Data = new Dictionary<string, object>();
        string Text;

        public event ClipboardChangedEventHandler OnClipboardChanged;

        /// <summary>
        /// Counts subscribers, so tests can check that view models subscribe to clipboard changes
        /// and unsubscribe again.
        /// </summary>
        public int Listeners => OnClipboardChanged?.GetInvocationList().Length ?? 0;

        void Changed() => OnClipboardChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Each setter first clears what was there before, as a system clipboard does, and then
        /// raises the change event. SetData also clears the text, while SetDataAndText keeps both
        /// the data and the text.
        /// </summary>
        public void SetText(string text) { Data.Clear(); Text = text; Changed(); }
        public string GetText() => Text;
        /// <summary>
        /// An empty string still counts as text; only null means the clipboard holds none.
        /// </summary>
        public bool ContainsText() => Text != null;
        public void SetData(object data, string dataformat) { Data.Clear(); Text = null; Data[dataformat] = data; Changed(); }
        public void SetDataAndText(object data, string dataformat, string text) { Data.Clear(); Data[dataformat] = data; Text = text; Changed(); }
        public object GetData(string dataformat) => Data.TryGetValue(dataformat, out object data) ? data : null;
        public bool ContainsData(string dataformat) => Data.ContainsKey(dataformat);
    }

    /// <summary>
    /// The tests' thread is the UI thread: an action for it runs at once, one for later waits
    /// until RunQueued.
    /// </summary>
    public class UiThreadDispatcher : IDispatcherService
    {
        readonly Queue<Action> Later = new Queue<Action>();

        /// <summary>
        /// Runs on the caller's thread before returning.
        /// </summary>
        public void CheckBeginInvokeOnUI(Action action) => action();
        public void RunLaterOnUI(Action action) => Later.Enqueue(action);

        public void RunQueued()
        {
            // Count is checked again on each pass, so actions queued while the queue runs also run
            // in this same call.
            while (Later.Count > 0)
            {
                Later.Dequeue()();
            }
        }
    }

    public static class TestHost
    {
        /// <summary>
        /// Registers fresh stand-ins and returns the settings resolver; the platform is the desktop.
        /// </summary>
        public static TestSettingsResolver Init()
        {
            // Registers the code-page encodings, such as Windows-1252, which .NET Core does not
            // provide by default.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Platform.CurrentPlatformType = Platform.PlatformType.WindowsDesktop;

            TestSettingsResolver resolver = new TestSettingsResolver();
            // Each registration here replaces the one from an earlier Init with a new instance.
            IoC.Register<ISettingsTypeResolver>(resolver);
            IoC.Register<IDialogManager>(new TestDialogManager());
            IoC.Register<IFileDialogManager>(new TestFileDialogManager());
            IoC.Register<IFileManager>(new DiskFileManager());
            IoC.Register<IClipboardManager>(new TestClipboard());
            IoC.Register<IDispatcherService>(new UiThreadDispatcher());

            return resolver;
        }
    }
}
