/*
 * Holds a view type name, its data context and an object id in readonly fields set once by the
 * constructor.
 */
namespace com.minera.Mvvm.Services.View
{
    public class OpenViewData
    {
        public readonly string ViewType;

        public readonly object DataContext;

        public readonly object ObjectId;

        public OpenViewData(string viewtype, object datacontext, object objectid)
        {
            ViewType = viewtype;
            DataContext = datacontext;
            ObjectId = objectid;
        }
    }
}
