using System.Linq;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.File;

namespace com.minera.Mvvm.Interfaces
{
    public enum NavigationToReason
    {
        /// <summary>
        /// The current view is a new created view
        /// </summary>
        CurrentViewCreated,

        /// <summary>
        /// The current view have been restored from the setting file.
        /// </summary>
        CurrentViewRestored
    };

    public interface IViewModelNavigatedTo
    {
        /// <summary>
        /// The reason tells a freshly created view from one restored from the settings file.
        /// </summary>
        void OnNavigatedTo(NavigationToReason navigationReason);
    }
}
