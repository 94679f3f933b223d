using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;

namespace com.minera.Mvvm.Utilities
{
    /// <summary>
    /// Some handy extension methods to common classes.
    /// </summary>
    public static class CommonExtensions
    {
        /// <summary>
        /// Adds range of items to a class deriving from ObservableList
        /// </summary>
        /// <typeparam name="T">The type of all the items in the list.</typeparam>
        /// <param name="list">The list</param>
        /// <param name="data">Collection of items to add to the list.</param>
        public static void AddRange<T>(this ObservableCollection<T> list, IEnumerable<T> data)
        {
            // Adds items one at a time, so one CollectionChanged event is raised per item. A null
            // data argument throws.
            foreach(T item in data)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Tells if an index is a valid is a valid index in list.
        /// </summary>
        /// <param name="collection">The list.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns true if <paramref name="index"/> is valid in <paramref name="collection"/>, otherwise false.</returns>
        public static bool IsIndexValid( this ICollection collection, int index)
        {
            // Valid range is 0 to Count - 1. For an empty collection every index is invalid; with
            // Count 3, index 3 gives false.
            if (index < collection.Count && index >= 0)
            {
                return true;
            }

            return false;
        }
    }
}
