/*
 * Lets a view model handle a recent file reference asynchronously, returning an awaitable task.
 */
using System.Threading.Tasks;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.File;

namespace com.minera.Mvvm.Interfaces
{
    public interface IViewModelOpenRecentFile
    {
        Task OnOpenRecentFile(IFileReference fileref);
    }
}
