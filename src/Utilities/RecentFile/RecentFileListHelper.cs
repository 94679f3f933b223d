/*
 * Keeps RecentFiles, a bindable list of recent files from the settings service, and mirrors its
 * first ten entries into Item0 to Item9 with matching HasItem flags. Each refresh resets the list,
 * fetches the references, awaits each one's UpdateFileNameAsync and adds only those that succeed,
 * stopping early once a newer refresh starts. On Windows desktop the list holds just the
 * successes; elsewhere it keeps RecentFileListSize slots with a placeholder in any unfilled one.
 * Refreshes run at construction on Windows desktop, on StartListenOnChanges, and on each change
 * event until StopListenOnChanges.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Settings;
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace com.minera.Mvvm.Utilities.RecentFile
{
    public class RecentFileListHelper : BaseViewModel
    {
        /// <summary>
        /// Used only to subscribe and unsubscribe; refreshes read the list from the resolver
        /// registered in IoC.
        /// </summary>
        ISettingsTypeResolver SettingResolver;
        bool _HasRecentFileList;
        int _UpdateRecentFileListCounter;
        /// <summary>
        /// Number of slots kept on non-desktop platforms and the cap on entries taken per refresh.
        /// </summary>
        int RecentFileListSize;
        IViewModelOpenRecentFile Target;
        public ObservableCollection<OpenRecentFileItem> RecentFiles { get; private set; }

        /// <summary>
        /// Backing fields for Item0 to Item9, which mirror at most the first ten list entries
        /// whatever RecentFileListSize is.
        /// </summary>
        OpenRecentFileItem _Item0 = null;
        OpenRecentFileItem _Item1 = null;
        OpenRecentFileItem _Item2 = null;
        OpenRecentFileItem _Item3 = null;
        OpenRecentFileItem _Item4 = null;
        OpenRecentFileItem _Item5 = null;
        OpenRecentFileItem _Item6 = null;
        OpenRecentFileItem _Item7 = null;
        OpenRecentFileItem _Item8 = null;
        OpenRecentFileItem _Item9 = null;

        public RecentFileListHelper(ISettingsTypeResolver settingResolver, int recentListSize, IViewModelOpenRecentFile target)
        {
            Target = target;
            RecentFileListSize = recentListSize;
            RecentFiles = new ObservableCollection<OpenRecentFileItem>();
            SettingResolver = settingResolver;

            // The refresh is async void, so the constructor returns before any file name update
            // completes.
            if (Platform.IsWindowsDesktop)
            {
                UpdateRecentFileList();
            }
        }

        /// <summary>
        /// Each call adds another handler, so two calls without Stop make every change refresh
        /// twice; the immediate refresh picks up changes made before listening began.
        /// </summary>
        public void StartListenOnChanges()
        {
            SettingResolver.RecentFiles.OnRecentFilesChanged += RecentFiles_OnRecentFilesChanged;
            UpdateRecentFileList();
        }

        public void StopListenOnChanges()
        {
            // Removes one subscription; a refresh already running still completes.
            SettingResolver.RecentFiles.OnRecentFilesChanged -= RecentFiles_OnRecentFilesChanged;
        }

        private void RecentFiles_OnRecentFilesChanged(object sender, EventArgs e)
        {
            UpdateRecentFileList();
        }

        public bool HasRecentFileList
        {
            get
            {
                // An empty list always reads false; on non-desktop platforms placeholders keep
                // Count at RecentFileListSize, so when that is positive the stored flag decides.
                if (RecentFiles == null ||
                    RecentFiles.Count <= 0)
                {
                    return false;
                }

                return _HasRecentFileList;
            }

            set
            {
                Set(ref _HasRecentFileList, value);
            }
        }

        private async void UpdateRecentFileList()
        {
            // One shared placeholder fills every unfilled slot on non-desktop platforms.
            OpenRecentFileItem emptyItem = new OpenRecentFileItem();

            if (Platform.IsWindowsDesktop)
            {
                RecentFiles.Clear();
            }
            else
            {
                // Pad the list to its slot count, then overwrite every slot, so stale items vanish
                // without changing Count; size 4 with 2 items adds 2, then sets all 4 to the
                // placeholder.
                while (RecentFiles.Count < RecentFileListSize)
                {
                    RecentFiles.Add(emptyItem);
                }

                for (int j = 0; j < RecentFileListSize; j++)
                {
                    RecentFiles[j] = emptyItem;
                }
            }

            // Cleared before the design-mode check, so a designer sees an empty list.
            HasRecentFileList = false;

            if (ViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            IFileReference[] recentFileList = IoC
                .Resolve<ISettingsTypeResolver>()
                .RecentFiles
                .GetMostRecentFiles();

            // The flag turns on if any reference exists, even when none later passes
            // UpdateFileNameAsync.
            if (recentFileList.Length > 0)
            {
                HasRecentFileList = true;
            }

            // Generation counter. Each refresh takes a new value, and an older refresh stops
            // looping once a newer one has started. Example: refresh A runs with 3 and is
            // awaiting; refresh B sets 4; A drops its current item and then leaves the loop.
            _UpdateRecentFileListCounter++;
            int counterValues = _UpdateRecentFileListCounter;

            // Desktop appends successes, so failures close up; other platforms write slot i from
            // reference i, leaving a placeholder where one fails. Example: A, B, C with B failing
            // gives [A, C] on desktop and [A, placeholder, C, ...] elsewhere.
            for (int i = 0; i < RecentFileListSize && i < recentFileList.Length && counterValues == _UpdateRecentFileListCounter; i++)
            {
                // The generation is checked again after the await, since a newer refresh may have
                // cleared the list meanwhile.
                if (await recentFileList[i].UpdateFileNameAsync() && counterValues == _UpdateRecentFileListCounter)
                {
                    OpenRecentFileItem newItem = new OpenRecentFileItem(recentFileList[i], Target);

                    if (Platform.IsWindowsDesktop)
                    {
                        RecentFiles.Add(newItem);
                    }
                    else
                    {
                        RecentFiles[i] = newItem;
                    }
                }
            }

            // The flag was set while the list was still being filled, so bindings read it again.
            RaisePropertyChanged(() => HasRecentFileList);

            // A refresh that left its loop early still reaches this mirroring, using the list as
            // it now stands. On non-desktop platforms an empty slot holds the placeholder, not
            // null, so its HasItem flag is true and IsValid tells it apart.
            Item0 = RecentFiles.Count >= 1 ? RecentFiles[0] : null;
            Item1 = RecentFiles.Count >= 2 ? RecentFiles[1] : null;
            Item2 = RecentFiles.Count >= 3 ? RecentFiles[2] : null;
            Item3 = RecentFiles.Count >= 4 ? RecentFiles[3] : null;
            Item4 = RecentFiles.Count >= 5 ? RecentFiles[4] : null;
            Item5 = RecentFiles.Count >= 6 ? RecentFiles[5] : null;
            Item6 = RecentFiles.Count >= 7 ? RecentFiles[6] : null;
            Item7 = RecentFiles.Count >= 8 ? RecentFiles[7] : null;
            Item8 = RecentFiles.Count >= 9 ? RecentFiles[8] : null;
            Item9 = RecentFiles.Count >= 10 ? RecentFiles[9] : null;
        }

        /// <summary>
        /// Set returns true only when the value changes, so HasItem0 is announced only then; Item1
        /// to Item9 repeat this.
        /// </summary>
        public OpenRecentFileItem Item0
        {
            get
            {
                return _Item0;
            }
            set
            {
                if (Set(ref _Item0, value))
                {
                    RaisePropertyChanged(() => HasItem0);
                }
            }
        }

        /// <summary>
        /// Computed from the field, so it relies on the Item0 setter to announce changes.
        /// </summary>
        public bool HasItem0 => _Item0 != null;

        public OpenRecentFileItem Item1
        {
            get
            {
                return _Item1;
            }
            set
            {
                if (Set(ref _Item1, value))
                {
                    RaisePropertyChanged(() => HasItem1);
                }
            }
        }

        public bool HasItem1 => _Item1 != null;

        public OpenRecentFileItem Item2
        {
            get
            {
                return _Item2;
            }
            set
            {
                if (Set(ref _Item2, value))
                {
                    RaisePropertyChanged(() => HasItem2);
                }
            }
        }

        public bool HasItem2 => _Item2 != null;

        public OpenRecentFileItem Item3
        {
            get
            {
                return _Item3;
            }
            set
            {
                if (Set(ref _Item3, value))
                {
                    RaisePropertyChanged(() => HasItem3);
                }
            }
        }

        public bool HasItem3 => _Item3 != null;

        public OpenRecentFileItem Item4
        {
            get
            {
                return _Item4;
            }
            set
            {
                if (Set(ref _Item4, value))
                {
                    RaisePropertyChanged(() => HasItem4);
                }
            }
        }

        public bool HasItem4 => _Item4 != null;

        public OpenRecentFileItem Item5
        {
            get
            {
                return _Item5;
            }
            set
            {
                if (Set(ref _Item5, value))
                {
                    RaisePropertyChanged(() => HasItem5);
                }
            }
        }

        public bool HasItem5 => _Item5 != null;

        public OpenRecentFileItem Item6
        {
            get
            {
                return _Item6;
            }
            set
            {
                if (Set(ref _Item6, value))
                {
                    RaisePropertyChanged(() => HasItem6);
                }
            }
        }

        public bool HasItem6 => _Item6 != null;

        public OpenRecentFileItem Item7
        {
            get
            {
                return _Item7;
            }
            set
            {
                if (Set(ref _Item7, value))
                {
                    RaisePropertyChanged(() => HasItem7);
                }
            }
        }

        public bool HasItem7 => _Item7 != null;

        public OpenRecentFileItem Item8
        {
            get
            {
                return _Item8;
            }
            set
            {
                if (Set(ref _Item8, value))
                {
                    RaisePropertyChanged(() => HasItem8);
                }
            }
        }

        public bool HasItem8 => _Item8 != null;

        /// <summary>
        /// Last mirrored slot; entries from index 10 on are reachable only through RecentFiles.
        /// </summary>
        public OpenRecentFileItem Item9
        {
            get
            {
                return _Item9;
            }
            set
            {
                if (Set(ref _Item9, value))
                {
                    RaisePropertyChanged(() => HasItem9);
                }
            }
        }

        public bool HasItem9 => _Item9 != null;
    }
}
