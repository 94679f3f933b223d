/*
 * Describes file reading and writing as async operations that pass an open stream to
 * caller-supplied callbacks, plus a file reference with a display name, a full path and a
 * last-change time. Reading yields an object, the same type the read callback returns. Both
 * operations take a cancellation token, and each callback receives one too.
 */
using System;
using System.Threading.Tasks;
using System.IO;

namespace com.minera.Mvvm.Services.File
{
    public delegate object OnReadFile(IFileReference filereference, Stream fileStream, System.Threading.CancellationToken cancelToken);
    public delegate void OnWriteFile(IFileReference filereference, Stream fileStream, System.Threading.CancellationToken cancelToken);


    public interface IFileManager
    {
        Task<object> ReadFileAsync(IFileReference filereference, OnReadFile readFileCallback, 
            System.Threading.CancellationToken cancelObject);

        Task WriteFileAsync(IFileReference filereference, OnWriteFile writeFileCallback,
            System.Threading.CancellationToken cancelObject);
    }

    public interface IFileReference
    {
        string UserFriendlyFileName { get; }

        string FullPathAndFileName { get; }

        DateTime? LatestChangedTime { get; }

        /// <summary>
        /// Each update exists in async and sync forms, and each reports success as a bool.
        /// </summary>
        Task<bool> UpdateLatestChangedTimeAsync();

        Task<bool> UpdateFileNameAsync();

        bool UpdateLatestChangedTimeSync();

        bool UpdateFileNameSync();
    }
}
