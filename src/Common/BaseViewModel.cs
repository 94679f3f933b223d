using GalaSoft.MvvmLight;

namespace com.minera.Mvvm.Common
{
    /// <summary>
    /// Base of the view models: a GalaSoft MvvmLight ViewModelBase.
    /// </summary>
    public class BaseViewModel : ViewModelBase
    {
        /// <summary>
        /// An empty property name tells the bindings that every property may have changed.
        /// </summary>
        protected void NotifyAllPropertiesChanged()
        {
            RaisePropertyChanged(string.Empty);
        }
    }
}
