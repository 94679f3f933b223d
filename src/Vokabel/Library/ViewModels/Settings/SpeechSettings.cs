using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Utilities.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Settings
{
    /// <summary>
    /// Remembers one voice, rate and volume per language in local settings under the keys Voice0 to
    /// Voice9. The list is kept newest first and holds at most MaxItemCount entries on disk.
    /// </summary>
    public class SpeechSettings : BaseViewModel
    {
        /// <summary>
        /// The max number of speech items.
        /// </summary>
        public const int MaxItemCount = 10;

        /// <summary>
        /// If an item is at a higher index, we want to move it to a higher pos to make the 
        /// list order independent of the latest usage.
        /// </summary>
        public const int SavePosThreashold = 2;

        public event EventHandler OnSpeechSettingChanged;

        /// <summary>
        /// Prefix in the settings.
        /// </summary>
        private const string SavePrefix = "Voice";

        List<SpeechSettingItem> Items = new List<SpeechSettingItem>();

        public SpeechSettings()
        {
        }

        /// <summary>
        /// Read the settings.
        /// </summary>
        public void ReadSettings()
        {
            SettingsReadWriterAbstract localSettings = IoC.Resolve<ISettingsTypeResolver>().LocalSettings;
            // Clearing before reading means a second call replaces the list instead of appending
            // duplicates.
            Items.Clear();

            for (int i = 0; i < MaxItemCount; i++)
            {
                string setting = localSettings.ValueAsString(SavePrefix + i, null);
                if (!string.IsNullOrEmpty(setting))
                {
                    // Entries that cannot be parsed return null and are skipped, so the list can
                    // be shorter than the number of stored keys.
                    SpeechSettingItem item = SpeechSettingItem.Parse(setting);
                    if (item != null)
                    {
                        Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Save the settings.
        /// </summary>
        public void SaveSettings()
        {
            SettingsReadWriterAbstract localSettings = IoC.Resolve<ISettingsTypeResolver>().LocalSettings;

            // All MaxItemCount keys are written each time. Slots past the list end get an empty
            // string, so stale entries from a longer earlier list are erased and ReadSettings
            // skips them.
            for (int i = 0; i < MaxItemCount; i++)
            {
                if (i < Items.Count)
                {
                    localSettings[SavePrefix + i] = Items[i].SaveString;
                }
                else
                {
                    localSettings[SavePrefix + i] = "";
                }
            }
        }

        /// <summary>
        /// Find a voice for a given language.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public SpeechSettingItem FindSpeechSetting(string language, bool save = true)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Language.Equals(language, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (save)
                    {
                        // An item at SavePosThreashold or below moves to the top, so a language in
                        // use is not pushed out of the saved slots by later additions.
                        if (i >= SavePosThreashold)
                        {
                            /// Move it to top
                            SpeechSettingItem save_item = Items[i];

                            Items.RemoveAt(i);
                            Items.Insert(0, save_item);

                            SaveSettings();

                            return save_item;
                        }
                    }

                    return Items[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Check if an active speech setting exist for a certain language,
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public bool HasActiveSpeechSetting(string language)
        {
            // Passes save as false so that a lookup never reorders or writes the list.
            SpeechSettingItem speechSetting = FindSpeechSetting(language, false);
            if (speechSetting != null && !string.IsNullOrEmpty(speechSetting.ID))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces any earlier entry for the same language, ignoring case, and puts the new one at
        /// index 0. Because the list is newest first, SaveSettings keeps the ten most recently used
        /// languages when there are more than ten.
        /// </summary>
        public void Add(SpeechSettingItem item)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Language.Equals(item.Language, StringComparison.CurrentCultureIgnoreCase))
                {
                    Items.RemoveAt(i);
                    break;
                }
            }

            Items.Insert(0, item);
            SaveSettings();

            if (OnSpeechSettingChanged != null)
            {
                OnSpeechSettingChanged(this, EventArgs.Empty);
            }
        }

        [DataContract]
        public class SpeechSettingItem
        {
            public SpeechSettingItem(string id, string language, double rate, double volume)
            {
                this.ID = id;
                this.Language = language;
                this.Rate = rate;
                this.Volume = volume;
            }

            [DataMember]
            public readonly string ID;

            [DataMember]
            public readonly string Language;

            [DataMember]
            public readonly double Volume;

            [DataMember]
            public readonly double Rate;

            /// <summary>
            /// Returns null if serialization fails. The indexer then stores null for that slot.
            /// </summary>
            public string SaveString
            {
                get
                {
                    try
                    {
                        return JsonHelper.Serialize(this);
                    }
                    catch
                    {
                        System.Diagnostics.Debugger.Break();
                        return null;
                    }
                }
            }

            /// <summary>
            /// Bad or foreign JSON yields null rather than an exception, so ReadSettings can skip
            /// the entry.
            /// </summary>
            public static SpeechSettingItem Parse(string data)
            {
                try
                {
                    return JsonHelper.DeserializeObject<SpeechSettingItem>(data);
                }
                catch
                {
                    System.Diagnostics.Debugger.Break();
                    return null;
                }
            }
        }
    }
}
