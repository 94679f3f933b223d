/*
 * Declares a selection that can be enumerated, counted, tested for membership and read by
 * position, and that raises an event whenever it changes.
 */
using System;
using System.Collections.Generic;

namespace com.minera.Mvvm.Interfaces
{
    public delegate void SelectionChangedEventHandler(object sender, EventArgs e);

    public interface ISelectionManager : System.Collections.IEnumerable
    {
        event SelectionChangedEventHandler SelectionChanged;

        bool HasSelection { get; }

        int SelectionCount { get; }

        bool Contains(object obj);

        object this[int pos] { get; }
    }
}
