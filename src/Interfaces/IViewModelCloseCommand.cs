/*
 * Lets a view model expose one relay command for closing.
 */
using com.minera.Mvvm.Common;

namespace com.minera.Mvvm.Interfaces
{
    public interface IViewModelCloseCommand
    {
        RelayCommand CommandClose { get; }
    }
}
