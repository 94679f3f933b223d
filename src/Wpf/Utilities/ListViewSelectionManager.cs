using com.minera.Mvvm.Interfaces;
using System;
using System.Collections;
using System.Windows.Controls;

namespace com.minera.Mvvm.Wpf.Utilities
{
    /// <summary>
    /// The selected items of a list view, as the view model sees them.
    /// </summary>
    public class ListViewSelectionManager : ISelectionManager
    {
        private readonly ListView List;

        public event com.minera.Mvvm.Interfaces.SelectionChangedEventHandler SelectionChanged;

        public ListViewSelectionManager(ListView list)
        {
            List = list;
            List.SelectionChanged += List_SelectionChanged;
        }

        /// <summary>
        /// Selection changes of lists inside the items bubble up too; only the list's own count.
        /// </summary>
        private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != List)
            {
                return;
            }

            com.minera.Mvvm.Interfaces.SelectionChangedEventHandler handler = SelectionChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public bool HasSelection
        {
            get { return List.SelectedItems.Count > 0; }
        }

        public int SelectionCount
        {
            get { return List.SelectedItems.Count; }
        }

        public bool Contains(object obj)
        {
            return List.SelectedItems.Contains(obj);
        }

        /// <summary>
        /// In the order the items were selected, not the order of the list.
        /// </summary>
        public object this[int pos]
        {
            get { return List.SelectedItems[pos]; }
        }

        public IEnumerator GetEnumerator()
        {
            return List.SelectedItems.GetEnumerator();
        }
    }
}
