/*
 * Exposes the shared MainSettings for binding: in the designer it returns a fresh default object,
 * otherwise the one resolved from the IoC container.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public class GlobalObjectsLocator : BaseViewModel
    {
        public MainSettings MainSettings
        {
            get
            {
                if (IsInDesignMode)
                {
                    return new MainSettings();
                }

                return com.minera.Mvvm.Utilities.IoC.Resolve<MainSettings>();
            }
        }
    }
}
