/*
 * Adds the query parameters that identify the client to a URI builder: the product, a numeric
 * platform code and the application version. It is an extension method, so callers write
 * builder.AddSoftwareParameters().
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Version;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Utilities.Uri;

namespace com.minera.Mvvm.Vokabel.Library.Utilities.Http
{
    public static class UriQueryBuilderHelper
    {
        /// <summary>
        /// Platforms which are used internally.
        /// </summary>
        public enum PlatformType
        {
            /// <summary>
            /// These numbers, not the enum names, are sent as the platform parameter.
            /// </summary>
            Wpf = 100,
            WindowsStore = 200,
            UniversalWindows = 201,
            WindowsPhone = 300,
            Android = 400
        }

        public static void AddSoftwareParameters(this UriQueryBuilder builder)
        {
            builder.Parameters.Add("product", "vokabel");

            int lPlatform = 0;

            // The checks run in order and the first match wins. A platform matching none of the
            // four checks sends 0.
            if(Platform.IsWindowsDesktop)
            {
                lPlatform = (int)PlatformType.Wpf;
            }
            else if(Platform.IsUniversalWindows)
            {
                lPlatform = (int)PlatformType.UniversalWindows;
            }
            else if (Platform.IsWindowsStore)
            {
                lPlatform = (int)PlatformType.WindowsStore;
            }
            else if (Platform.IsWindowsPhone)
            {
                lPlatform = (int)PlatformType.WindowsPhone;
            }

            builder.Parameters.Add("platform", lPlatform.ToString());

            // The version comes from the ApplicationVersion instance registered in the IoC
            // container, formatted with its ToString.
            builder.Parameters.Add("version", IoC.Resolve<ApplicationVersion>().ToString());
        }
    }
}
