using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace com.minera.Mvvm.Utilities.Collection
{
    /// <summary>
    /// An ObservableCollection that can clear a long list with one notification instead of one
    /// per item.
    /// </summary>
    public class PrestoObservableCollection<T> : ObservableCollection<T>
    {
        public void ClearItemsAndNotifyChangeOnlyWhenDone()
        {
            Items.Clear();

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
