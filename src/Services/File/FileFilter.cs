namespace com.minera.Mvvm.Services.File
{
    /// <summary>
    /// One entry of a file dialog's type list.
    /// </summary>
    public class FileFilter
    {
        public FileFilter(string extension, string description)
        {
            Extension = extension;
            Description = description;
        }

        /// <summary>
        /// With its leading dot, for example ".txt".
        /// </summary>
        public string Extension { get; private set; }

        public string Description { get; private set; }
    }
}
