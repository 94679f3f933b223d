/*
 * Tracks selection over an observable list of items by index, keeping each item's IsSelected flag
 * and a private list of selected items in step and announcing SelectedCount after each change.
 */
using com.minera.Mvvm.Common;
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.minera.Mvvm.Utilities.Gui.List
{
    public class ListSelectionManager<T> : BaseViewModel
        where T : ListSelectionManager<T>.ISelectable
    {
        public interface ISelectable
        {
            bool IsSelected { get; set; }
        }

        private List<ISelectable> _SelectedItems = new List<ISelectable>();

        private ObservableCollection<T> _AllItems = null;

        public ListSelectionManager(ObservableCollection<T> allItems)
        {
            _AllItems = allItems;
        }

        public int SelectedCount
        {
            get
            {
                return _SelectedItems.Count;
            }
        }

        /// <summary>
        /// Resets only items this manager selected; a flag set on an item elsewhere is left as is.
        /// </summary>
        public void Clear()
        {
            foreach (ISelectable item in _SelectedItems)
            {
                item.IsSelected = false;
            }

            _SelectedItems.Clear();

            RaisePropertyChanged(() => SelectedCount);
        }

        public void SetSingleSelection(int pos)
        {
            // Clearing first leaves at most one tracked item after the toggle.
            Clear();
            ToggleSelection(pos);
        }

        public void ToggleSelection(int pos)
        {
            // The item's own flag decides the direction, and an index outside the collection
            // throws ArgumentOutOfRangeException.
            if (_AllItems[pos].IsSelected)
            {
                _AllItems[pos].IsSelected = false;
                _SelectedItems.Remove(_AllItems[pos]);
            }
            else
            {
                _AllItems[pos].IsSelected = true;
                _SelectedItems.Add(_AllItems[pos]);
            }

            RaisePropertyChanged(() => SelectedCount);
        }
    }
}
