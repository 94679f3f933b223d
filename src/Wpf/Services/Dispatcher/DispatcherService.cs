using com.minera.Mvvm.Services.Dispatcher;
using System;
using System.Windows;

namespace com.minera.Mvvm.Wpf.Services.Dispatcher
{
    /// <summary>
    /// Runs actions on the UI thread through the application's dispatcher.
    /// </summary>
    public class DispatcherService : IDispatcherService
    {
        /// <summary>
        /// Runs the action at once when called on the UI thread, otherwise queues it there.
        /// </summary>
        public void CheckBeginInvokeOnUI(Action action)
        {
            System.Windows.Threading.Dispatcher dispatcher = Application.Current.Dispatcher;

            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Always queues the action, so it runs after the current work on the UI thread.
        /// </summary>
        public void RunLaterOnUI(Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
