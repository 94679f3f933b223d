/*
 * Declares two ways to schedule an action onto the UI thread.
 */
using System;

namespace com.minera.Mvvm.Services.Dispatcher
{
    public interface IDispatcherService
    {
        void CheckBeginInvokeOnUI(Action action);

        void RunLaterOnUI(Action action);
    }
}
