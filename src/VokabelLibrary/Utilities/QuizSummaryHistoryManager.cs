/*
 * Keeps a list of quiz results with UTC timestamps and stores it as GZip-compressed JSON in two
 * copies, one under the local and one under the roaming application-data folder. AddResult appends
 * a result, sorts newest first, trims to the size cap and starts saving both copies without
 * waiting. Read loads both copies, merges them when they differ, writes the merged list back and
 * then replaces History. Saves pass through a one-slot semaphore so file writes do not overlap,
 * and file read and write errors are swallowed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VokabelLibrary.Utilities
{
    public class QuizSummaryHistoryManager
    {
        /// <summary>
        /// Read replaces this object as a whole, while AddResult changes its list in place.
        /// </summary>
        public HistoryData History { get; set; } = new HistoryData();

        const String HistoryFileName = "resulthistory.dat";
        bool IsBusy = false;
        /// <summary>
        /// The initial count of 1 lets one SaveFile write at a time, and both the local and the
        /// roaming writes share it.
        /// </summary>
        readonly SemaphoreSlim SaveLock = new SemaphoreSlim(1);

        /// <summary>
        /// Appended to each application-data root, so both copies use the same subfolder and file
        /// name.
        /// </summary>
        const string SubFolderPath = "Sample Studio\\Vokabel 3";

        /// <summary>
        /// Serializes once and writes the same compressed bytes to the local copy, then to the
        /// roaming copy.
        /// </summary>
        async Task SaveFiles()
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(History);
            byte[] data = DataCompressionHelper.Compress(json);
            await SaveLocalFile(data);
            await SaveRoamingFile(data);
        }

        public void AddResult(int result)
        {
            if (IsBusy)
            {
                return;
            }

            // Ticks are stored in UTC. QuizStatisticsViewModel relies on this when it converts its
            // local day boundaries to UTC before comparing.
            History.Data.Add(new QuizSummary()
            {
                EventTicks = DateTime.UtcNow.Ticks,
                Result = result
            });

            // Sorting newest first before trimming means EnsureNotToLarge drops the oldest entries
            // beyond the cap.
            History.Normalize();
            History.EnsureNotToLarge();

            // The save is not awaited, so AddResult returns at once while the write runs on.
            // SaveFile catches its own exceptions, so a failed write does not surface here.
            SaveFiles().ConfigureAwait(false);
        }

        /// <summary>
        /// Callers cannot await this method. History changes only at the end, after both files are
        /// read and any merge has been saved.
        /// </summary>
        public async void Read()
        {
            if (IsBusy)
            {
                return;
            }

            HistoryData localHistory = null;
            HistoryData roamingHistory = null;

            // Read local history file
            var dataLocal = await ReadLocalFile().ConfigureAwait(false);
            String stringLocal = null;

            if (dataLocal != null)
            {
                stringLocal = DataCompressionHelper.DecompressToString(dataLocal);
            }

            if (stringLocal != null)
            {
                localHistory = DeserializeHistory(stringLocal);
            }

            // Read roaming history file
            var dataRoaming = await ReadRoamingFile().ConfigureAwait(false);
            String stringRoaming = null;

            if (dataRoaming != null)
            {
                stringRoaming = DataCompressionHelper.DecompressToString(dataRoaming);
            }

            if (stringRoaming != null)
            {
                roamingHistory = DeserializeHistory(stringRoaming);
            }

            // If they are not the same, we have to merge them.
            localHistory = localHistory ?? new HistoryData();
            // A missing or unreadable copy becomes an empty history, so a copy that exists on only
            // one side is merged into the other.
            roamingHistory = roamingHistory ?? new HistoryData();

            // Equals compares entries pairwise in list order, so the same entries in a different
            // order also count as different and trigger a merge.
            if (!localHistory.Equals(roamingHistory))
            {
                localHistory = Merge(localHistory, roamingHistory);

                // Merge sorts newest first, so trimming keeps the newest 1000 entries.
                localHistory.EnsureNotToLarge();

                string json = Newtonsoft.Json.JsonConvert.SerializeObject(localHistory);
                byte[] data = DataCompressionHelper.Compress(json);
                await SaveLocalFile(data).ConfigureAwait(false);

                // The roaming file is rewritten only when the merged list differs from what was
                // read from it, for example when the local copy held entries the roaming one
                // lacked.
                if (!localHistory.Equals(roamingHistory))
                {
                    await SaveRoamingFile(data).ConfigureAwait(false);
                }
            }

            // This also runs when both copies matched, in which case History becomes the loaded
            // local copy. If neither file could be read, History becomes an empty history.
            History = localHistory;
        }

        /// <summary>
        /// A damaged copy gives null, so it counts as empty.
        /// </summary>
        static HistoryData DeserializeHistory(string json)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<HistoryData>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Joins both lists newest first; entries with equal ticks count as one event, and of those
        /// the one with the highest result stays.
        /// </summary>
        HistoryData Merge(HistoryData localHistory, HistoryData roamingHistory)
        {
            List<QuizSummary> retVal = new List<QuizSummary>();
            retVal.AddRange(localHistory.Data);
            retVal.AddRange(roamingHistory.Data);
            retVal = retVal.OrderByDescending((a) => a.EventTicks).ThenBy((a) => a.Result).ToList();

            // DateTime ticks are never negative, so -1 matches no entry and the last element is
            // always kept.
            long lastEventTicks = -1;

            // Walking backwards keeps indices valid during removal; with equal ticks sorted by
            // ascending result, the first met from the end is the highest and is kept, and the
            // entries before it with the same ticks are removed.
            for (int i = retVal.Count - 1; i >= 0; i--)
            {
                if (retVal[i].EventTicks == lastEventTicks)
                {
                    retVal.RemoveAt(i);
                }
                else
                {
                    lastEventTicks = retVal[i].EventTicks;
                }
            }

            return new HistoryData()
            {
                Data = retVal
            };
        }

        Task SaveLocalFile(byte[] content)
        {
            // LocalApplicationData stays on this machine, while ApplicationData is the roaming
            // profile folder.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return SaveFile(path, content);
        }

        Task SaveRoamingFile(byte[] content)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return SaveFile(path, content);
        }

        /// <summary>
        /// Creates the subfolder if needed; any I/O failure is swallowed, so a failed save leaves
        /// the previous file in place. Saves write one at a time, in the order they were started.
        /// </summary>
        async Task SaveFile(string path, byte[] content)
        {
            await SaveLock.WaitAsync();
            try
            {
                // The file work runs on the thread pool, off the caller's thread, and
                // WriteAllBytes replaces the whole file.
                await Task.Run(() =>
                    {
                        path = Path.Combine(path, SubFolderPath);

                        Directory.CreateDirectory(path);
                        File.WriteAllBytes(Path.Combine(path, HistoryFileName), content);
                    });
            }
            catch(Exception)
            {
            }
            finally
            {
                SaveLock.Release();
            }
        }

        Task<byte[]> ReadLocalFile()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return ReadFile(path);
        }

        Task<byte[]> ReadRoamingFile()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return ReadFile(path);
        }

        /// <summary>
        /// A missing folder or file, or any other read error, returns null, which Read treats as an
        /// empty history.
        /// </summary>
        async Task<byte[]> ReadFile(string path)
        {
            try
            {
                byte[] data = null;

                await Task.Run(() =>
                    {
                        string realPath = Path.Combine(path, SubFolderPath, HistoryFileName);
                        data = File.ReadAllBytes(realPath);
                    });

                return data;
            }
            catch (Exception)
            {
            }

            return null;
        }

        public class QuizSummary
        {
            /// <summary>
            /// The short JSON names "E" and "R" are the stored format; if they are renamed, values
            /// in existing files are no longer read.
            /// </summary>
            [JsonProperty(PropertyName="E")]
            public long EventTicks { get; set; }

            [JsonProperty(PropertyName = "R")]
            public int Result { get; set; }

            [JsonIgnore]
            public DateTime EventTime
            {
                get
                {
                    // The DateTime built from these UTC ticks has Kind Unspecified. Comparisons
                    // use ticks only, so it still lines up with the UTC boundaries in
                    // QuizStatisticsViewModel.
                    return new DateTime(EventTicks);
                }
            }

            /// <summary>
            /// Two summaries are equal when both ticks and result match. This decides
            /// HistoryData.Equals and so whether Read merges.
            /// </summary>
            public override bool Equals(object obj)
            {
                QuizSummary other = obj as QuizSummary;

                if (other == null)
                {
                    return false;
                }

                return other.EventTicks == EventTicks &&
                    other.Result == Result;
            }

            public override int GetHashCode()
            {
                int hashCode = 1922537705;
                hashCode = hashCode * -1521134295 + EventTicks.GetHashCode();
                hashCode = hashCode * -1521134295 + Result.GetHashCode();
                hashCode = hashCode * -1521134295 + EventTime.GetHashCode();
                return hashCode;
            }
        }

        public class HistoryData
        {
            /// <summary>
            /// The cap applied by EnsureNotToLarge.
            /// </summary>
            const int MaxSize = 1000;

            public override bool Equals(object obj)
            {
                HistoryData other = obj as HistoryData;

                if (other == null)
                {
                    return false;
                }

                // Checking the counts first keeps the indexed loop below within both lists.
                if (Data.Count != other.Data.Count)
                {
                    return false;
                }

                for (int i = 0; i < Data.Count; i++)
                {
                    if (!Data[i].Equals(other.Data[i]))
                    {
                        return false;
                    }
                }

                return true;
            }

            public void Normalize()
            {
                // Uses the same order as Merge: newest first, with ties ordered by ascending
                // result.
                Data = Data.OrderByDescending((a) => a.EventTicks).ThenBy((a) => a.Result).ToList();
            }

            public void EnsureNotToLarge()
            {
                if (Data.Count > MaxSize)
                {
                    // Removes everything from index 1000 to the end. With 1003 entries it removes
                    // 3 and keeps indices 0 to 999, which after Normalize are the newest.
                    Data.RemoveRange(MaxSize, Data.Count - MaxSize);
                }
            }

            public override int GetHashCode()
            {
                return -301143667 + EqualityComparer<List<QuizSummary>>.Default.GetHashCode(Data);
            }

            public List<QuizSummary> Data { get; set; } = new List<QuizSummary>();
        }
    }
}
