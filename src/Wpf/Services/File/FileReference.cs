using com.minera.Mvvm.Services.File;
using System;
using System.IO;
using System.Threading.Tasks;

namespace com.minera.Mvvm.Wpf.Services.File
{
    /// <summary>
    /// A file on the local disk, named by its full path.
    /// </summary>
    public class FileReference : IFileReference
    {
        /// <summary>
        /// A relative name is made full against the current folder at once, so a later change of
        /// that folder does not move the file.
        /// </summary>
        public FileReference(string filename)
        {
            Filename = Path.GetFullPath(filename);
        }

        /// <summary>
        /// The full path and name, the same as FullPathAndFileName.
        /// </summary>
        public string Filename { get; private set; }

        public string FullPathAndFileName
        {
            get { return Filename; }
        }

        /// <summary>
        /// The name without its folder, for example "words.gls".
        /// </summary>
        public string UserFriendlyFileName
        {
            get { return Path.GetFileName(Filename); }
        }

        /// <summary>
        /// The last write time in UTC as read by the latest update; null until then and while the
        /// file is missing.
        /// </summary>
        public DateTime? LatestChangedTime { get; private set; }

        #region Updates

        /// <summary>
        /// False when the file does not exist; LatestChangedTime is then null.
        /// </summary>
        public bool UpdateLatestChangedTimeSync()
        {
            if (!System.IO.File.Exists(Filename))
            {
                LatestChangedTime = null;
                return false;
            }

            LatestChangedTime = System.IO.File.GetLastWriteTimeUtc(Filename);
            return true;
        }

        /// <summary>
        /// A path names the file for good, so this only tells whether the file still exists.
        /// </summary>
        public bool UpdateFileNameSync()
        {
            return System.IO.File.Exists(Filename);
        }

        public Task<bool> UpdateLatestChangedTimeAsync()
        {
            return Task.FromResult(UpdateLatestChangedTimeSync());
        }

        public Task<bool> UpdateFileNameAsync()
        {
            return Task.FromResult(UpdateFileNameSync());
        }

        #endregion

        public override string ToString()
        {
            return Filename;
        }
    }
}
