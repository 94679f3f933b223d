using com.minera.Mvvm.Services.File;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace com.minera.Mvvm.Wpf.Services.File
{
    /// <summary>
    /// Reads and writes files on the local disk. The callback runs on a worker thread with the
    /// open stream, so a synced caller that waits on the task does not block the work.
    /// </summary>
    public class FileManagerService : IFileManager
    {
        /// <summary>
        /// A token cancelled before the start or during the read ends the task as cancelled; the
        /// file is then closed and its data dropped.
        /// </summary>
        public Task<object> ReadFileAsync(IFileReference filereference, OnReadFile readFileCallback, CancellationToken cancelObject)
        {
            return Task.Run(() =>
            {
                cancelObject.ThrowIfCancellationRequested();

                using (Stream stream = new FileStream(filereference.FullPathAndFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    object result = readFileCallback(filereference, stream, cancelObject);
                    cancelObject.ThrowIfCancellationRequested();

                    return result;
                }
            }, cancelObject);
        }

        /// <summary>
        /// Creates or replaces the file. A token cancelled before the start leaves the file as it
        /// was; one cancelled during the write leaves what was written so far.
        /// </summary>
        public Task WriteFileAsync(IFileReference filereference, OnWriteFile writeFileCallback, CancellationToken cancelObject)
        {
            return Task.Run(() =>
            {
                cancelObject.ThrowIfCancellationRequested();

                using (Stream stream = new FileStream(filereference.FullPathAndFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    writeFileCallback(filereference, stream, cancelObject);
                }
            }, cancelObject);
        }
    }
}
