/*
 * Declares opening a view from separate type, context and id arguments or from one bundle.
 */
using com.minera.Mvvm.Common;

namespace com.minera.Mvvm.Services.View
{
    public interface IViewOpener
    {
        void OpenView(string viewtype, object datacontext, object objectid);

        void OpenView(OpenViewData viewData);
    }
}
