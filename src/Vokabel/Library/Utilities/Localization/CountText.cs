/*
 * Keeps a localized text that matches a count, using three resource ids for zero, one and many.
 * Setting Count recomputes Text, and both raise property change notifications through the base
 * view model. ListCountText takes its Count from a list that raises CollectionChanged, so the text
 * follows the number of items.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;

namespace com.minera.Mvvm.Vokabel.Library.Utilities.Localization
{
    public class CountText : BaseViewModel
    {
        readonly int ZeroId;
        readonly int OneId;
        readonly int MultiId;

        int _Count;
        string _Text;

        public CountText(int zeroid, int oneid, int multiid)
        {
            ZeroId = zeroid;
            OneId = oneid;
            MultiId = multiid;
        }

        /// <summary>
        /// Only this constructor computes Text at once. It writes _Count directly, so no change
        /// notification is raised for the first value.
        /// </summary>
        public CountText(int zeroid, int oneid, int multiid, int count)
            : this(zeroid, oneid, multiid)
        {
            _Count = count;
            UpdateString();
        }

        public int Count
        {
            get
            {
                return _Count;
            }
            set
            {
                // Set reports a change only when the value differs, so setting the same count
                // again leaves Text untouched.
                if (Set(ref _Count, value))
                {
                    UpdateString();
                }
            }
        }

        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                Set(ref _Text, value);
            }
        }

        private void UpdateString()
        {
            // Zero and one use fixed strings without a number. Any other value, including negative
            // ones, uses the many form.
            if (Count == 0)
            {
                Text = Strings.Instance.GetString(ZeroId);
                return;
            }

            if (Count == 1)
            {
                Text = Strings.Instance.GetString(OneId);
                return;
            }

            // Count is format argument 0 of the many string. For example, 5 turns a "{0} words"
            // pattern into "5 words".
            Text = String.Format(Strings.Instance.GetString(MultiId), Count);
        }
    }

    public class ListCountText : CountText
    {
        readonly System.Collections.IList Collection;

        public ListCountText(int zeroid, int oneid, int multiid, INotifyCollectionChanged collection)
            : base(zeroid, oneid, multiid, 0)
        {
            // The count is read through IList, so a collection that only raises events but is not
            // a list is not supported.
            Collection = collection as System.Collections.IList;

            if (Collection == null)
            {
                // On a non-list collection this breaks into an attached debugger and returns
                // without subscribing, so Count stays 0.
                System.Diagnostics.Debugger.Break();

                return;
            }

            // Any change, whether add, remove, replace or reset, recounts the whole list.
            collection.CollectionChanged += collection_CollectionChanged;

            UpdateCount();
        }

        void collection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateCount();
        }

        protected void UpdateCount()
        {
            if (Collection != null)
            {
                Count = Collection.Count;
            }
        }
    }
}
