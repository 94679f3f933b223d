using GalaSoft.MvvmLight.Ioc;

namespace com.minera.Mvvm.Utilities
{
    /// <summary>
    /// The program's service locator; GalaSoft's SimpleIoc holds the instances.
    /// </summary>
    public static class IoC
    {
        /// <summary>
        /// Registers the instance that Resolve returns for T; an earlier one for T is replaced.
        /// </summary>
        public static void Register<T>(T instance) where T : class
        {
            if (SimpleIoc.Default.IsRegistered<T>())
            {
                SimpleIoc.Default.Unregister<T>();
            }

            SimpleIoc.Default.Register<T>(() => instance);
        }

        public static T Resolve<T>()
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        public static bool IsRegistred<T>()
        {
            return SimpleIoc.Default.IsRegistered<T>();
        }
    }
}
