using com.minera.Mvvm.Common;

namespace com.minera.Mvvm.Interfaces
{
    public enum NavigationFromReason
    {
        /// <summary>
        /// The current view have been closed
        /// </summary>
        CurrentViewClosed,

        /// <summary>
        /// A new view have been opened
        /// </summary>
        NewViewOpened,

        /// <summary>
        /// The application is suspended
        /// </summary>
        AppSuspended
    };

    public interface IViewModelNavigatedFrom
    {
        /// <summary>
        /// The reason tells apart closing, being replaced by a new view and the app being
        /// suspended.
        /// </summary>
        void OnNavigatedFrom(NavigationFromReason navigationReason);
    }
}
