using com.minera.Mvvm.Services.File;
using System;
using System.Globalization;

namespace com.minera.Mvvm.Services.Settings
{
    public delegate void RecentFilesChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// A settings store. Each store gives its values through the indexer; the ValueAs readers
    /// turn them into typed values and give the default when a value is missing or unreadable.
    /// </summary>
    public abstract class SettingsReadWriterAbstract
    {
        public interface IRecentFilesManager
        {
            event RecentFilesChangedEventHandler OnRecentFilesChanged;

            void AddMostRecentFile(IFileReference f);

            IFileReference[] GetMostRecentFiles();

            void RemoveRecentFile(IFileReference fileref);

            void RemoveRecentFileAt(int pos);

            void ClearRecentFiles();
        }

        /// <summary>
        /// Null when the key has no value.
        /// </summary>
        public abstract object this[string keyname] { get; set; }

        public bool ValueAsBool(string keyname, bool defaultValue)
        {
            object value = this[keyname];

            try
            {
                return value == null ? defaultValue : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// A stored value outside minValue to maxValue is moved to the nearest of the two; the
        /// default comes back as given.
        /// </summary>
        public int ValueAsInt32(string keyname, int defaultValue, int minValue, int maxValue)
        {
            object value = this[keyname];
            int result;

            if (value == null)
            {
                return defaultValue;
            }

            try
            {
                result = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }

            return Math.Max(minValue, Math.Min(maxValue, result));
        }

        public string ValueAsString(string keyname, string defaultValue)
        {
            object value = this[keyname];

            return value == null ? defaultValue : value.ToString();
        }

        /// <summary>
        /// The value may be stored as the enum's integer or as its name.
        /// </summary>
        public object ValueAsEnum(string keyname, object defaultValue, Type enumType)
        {
            object value = this[keyname];

            try
            {
                if (value is string)
                {
                    return Enum.Parse(enumType, (string)value);
                }

                return value == null ? defaultValue : Enum.ToObject(enumType, value);
            }
            catch (ArgumentException)
            {
                return defaultValue;
            }
        }

        public T ValueAsEnum<T>(string keyname, T defaultValue)
        {
            return (T)ValueAsEnum(keyname, defaultValue, typeof(T));
        }

        /// <summary>
        /// A date stored as text is read in the current culture first, then in the invariant one.
        /// </summary>
        public DateTime ValueAsDateTime(string keyname, DateTime defaultValue)
        {
            object value = this[keyname];
            DateTime result;

            if (value is DateTime)
            {
                return (DateTime)value;
            }

            if (value != null &&
                (DateTime.TryParse(value.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out result) ||
                 DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result)))
            {
                return result;
            }

            return defaultValue;
        }
    }
}
