/*
 * Lets a view model receive a dropped file reference through one callback.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.File;

namespace com.minera.Mvvm.Interfaces
{
    public interface IViewModelFileDrop
    {
        void OnFileDrop(IFileReference fileref);
    }
}
