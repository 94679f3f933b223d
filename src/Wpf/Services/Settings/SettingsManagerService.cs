/*
 * Stores settings as values under a per-user registry subkey, and keeps a most-recently-used file
 * list in one of those values. Each read or write opens the subkey through OpenKey and disposes it
 * straight after. Each list operation loads the stored list, changes it in memory, writes it back
 * through SaveMru and the indexer, and then raises OnRecentFilesChanged, so listeners see the
 * saved state.
 */
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Wpf.Services.File;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.minera.Mvvm.Wpf.Services.Settings
{
    class SettingsManagerService : SettingsReadWriterAbstract, SettingsReadWriterAbstract.IRecentFilesManager
    {
        private readonly string KeyPath;

        public SettingsManagerService(string keypath)
        {
            KeyPath = keypath;
        }

        public override object this[string keyname]
        {
            get { using (Microsoft.Win32.RegistryKey key = OpenKey()) { return key.GetValue(keyname); } }
            set
            {
                using Microsoft.Win32.RegistryKey key = OpenKey();
                // Enum values are written as their integer value, because the registry cannot hold
                // an arbitrary enum object.
                if (value is Enum)
                {
                    key.SetValue(keyname, (int)value);
                }
                else
                {
                    key.SetValue(keyname, value);
                }
            }
        }

        /// <summary>
        /// CreateSubKey opens the key if it exists and creates it otherwise, so the first use on a
        /// new profile does not fail on a missing key.
        /// </summary>
        Microsoft.Win32.RegistryKey OpenKey()
        {
            return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KeyPath);
        }

        static string MruKey = "mru";
        static int MruMaxSize = 25;

        #region Most recent files

        public void AddMostRecentFile(IFileReference f)
        {
            FileReference fileref = f as FileReference;

            List<IFileReference> list = new List<IFileReference>(GetMostRecentFiles());

            // Walking backwards lets RemoveAt drop every entry with the same filename without
            // skipping items, so a reopened file moves to the front instead of appearing twice;
            // with a,b,c stored, adding b gives b,a,c.
            for (int i = list.Count - 1; i >= 0; i--)
                if (((FileReference)list[i]).Filename.Equals(fileref.Filename))
                    list.RemoveAt(i);

            list.Insert(0, fileref);

            SaveMru(list);

            RaiseRecentFilesChangedEvent();
        }

        void SaveMru(List<IFileReference> list)
        {
            // The entries past the cap are dropped from the end, where the oldest files are.
            while (list.Count > MruMaxSize)
                list.RemoveAt(list.Count - 1);

            // Filenames are joined with a null character, which cannot appear in a Windows path,
            // so a,b,c is stored as a\0b\0c and an empty list as an empty string.
            string result = "";
            if (list.Count > 0)
            {
                result = ((FileReference)list[0]).Filename;

                for (int i = 1; i < list.Count; i++)
                    result += "\0" + ((FileReference)list[i]).Filename;
            }

            this[MruKey] = result;
        }

        public IFileReference[] GetMostRecentFiles()
        {
            string val = ValueAsString(MruKey, null);
            if (val != null)
            {
                string[] files = val.Split(("\0").ToCharArray());
                List<IFileReference> list = new List<IFileReference>();

                // Empty pieces, such as the one that splitting an empty stored string gives, are
                // skipped.
                foreach (string x in files)
                    if (!string.IsNullOrEmpty(x))
                        list.Add(new FileReference(x));

                return list.ToArray();
            }
            else
            {
                return new IFileReference[0];
            }
        }

        public event RecentFilesChangedEventHandler OnRecentFilesChanged;

        public void RemoveRecentFile(IFileReference fileref)
        {
            List<IFileReference> list = new List<IFileReference>(GetMostRecentFiles());
            bool removed = false;

            for (int i = list.Count - 1; i >= 0; i--)
                if (((FileReference)list[i]).Filename.Equals(((FileReference)fileref).Filename))
                {
                    list.RemoveAt(i);
                    removed = true;
                }

            SaveMru(list);

            // The event is raised once, after the shortened list is saved.
            if (removed)
                RaiseRecentFilesChangedEvent();
        }

        public void RemoveRecentFileAt(int pos)
        {
            List<IFileReference> list = new List<IFileReference>(GetMostRecentFiles());

            // A position at or past the end leaves the list unchanged; the list is still written
            // back, but no event is raised.
            bool removed = list.Count > pos;
            if (removed)
            {
                list.RemoveAt(pos);
            }

            SaveMru(list);

            // Raised after the shortened list is saved, so listeners read the new list.
            if (removed)
                RaiseRecentFilesChangedEvent();
        }

        public void ClearRecentFiles()
        {
            // An already empty list returns early, so nothing is written and no event fires.
            if (GetMostRecentFiles().Length == 0)
                return;

            SaveMru(new List<IFileReference>());

            RaiseRecentFilesChangedEvent();
        }

        private void RaiseRecentFilesChangedEvent()
        {
            // Copying the delegate first keeps the null check and the call on the same handler,
            // even if a subscriber detaches in between.
            RecentFilesChangedEventHandler handler = OnRecentFilesChanged;

            // Raise the event
            if (handler != null)
                handler(this, null);
        }
        #endregion
    }
}
