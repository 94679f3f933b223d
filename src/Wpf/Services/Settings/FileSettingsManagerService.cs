using com.minera.Mvvm.Services.Settings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace com.minera.Mvvm.Wpf.Services.Settings
{
    /// <summary>
    /// Settings kept in a text file of "key=value" lines, for the settings that belong to this
    /// computer only. Values are stored as invariant text, so they read back as strings; the
    /// ValueAs readers turn them into typed values.
    /// </summary>
    public class FileSettingsManagerService : SettingsReadWriterAbstract
    {
        private readonly string FilePath;

        private readonly SortedDictionary<string, string> Values = new SortedDictionary<string, string>(StringComparer.Ordinal);

        /// <summary>
        /// Reads the file at once; a missing file is an empty store, and the file and its folder
        /// are made on the first set.
        /// </summary>
        public FileSettingsManagerService(string filePath)
        {
            FilePath = filePath;

            if (System.IO.File.Exists(FilePath))
            {
                foreach (string line in System.IO.File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    ReadLine(line);
                }
            }
        }

        /// <summary>
        /// Setting null removes the key. Every set writes the whole file back.
        /// </summary>
        public override object this[string keyname]
        {
            get
            {
                lock (Values)
                {
                    string value;
                    return Values.TryGetValue(keyname, out value) ? value : null;
                }
            }

            set
            {
                lock (Values)
                {
                    if (value == null)
                    {
                        Values.Remove(keyname);
                    }
                    else
                    {
                        Values[keyname] = AsText(value);
                    }

                    Write();
                }
            }
        }

        #region Text form

        /// <summary>
        /// Dates are written round-trip ("o"), which ValueAsDateTime reads in any culture; enums
        /// by name, which ValueAsEnum reads; numbers and bools in the invariant culture.
        /// </summary>
        private static string AsText(object value)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Backslash, line breaks and '=' are escaped, so any key and value fit on one line.
        /// </summary>
        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("=", "\\=");
        }

        /// <summary>
        /// Splits a line at its first unescaped '='. A line without one is skipped.
        /// </summary>
        private void ReadLine(string line)
        {
            StringBuilder key = new StringBuilder();
            StringBuilder current = key;
            StringBuilder value = null;

            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];

                if (c == '\\' && i + 1 < line.Length)
                {
                    char next = line[++i];
                    current.Append(next == 'r' ? '\r' : next == 'n' ? '\n' : next);
                }
                else if (c == '=' && value == null)
                {
                    current = value = new StringBuilder();
                }
                else
                {
                    current.Append(c);
                }
            }

            if (value != null)
            {
                Values[key.ToString()] = value.ToString();
            }
        }

        private void Write()
        {
            StringBuilder text = new StringBuilder();

            foreach (KeyValuePair<string, string> pair in Values)
            {
                text.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(FilePath, text.ToString(), new UTF8Encoding(false));
        }

        #endregion
    }
}
