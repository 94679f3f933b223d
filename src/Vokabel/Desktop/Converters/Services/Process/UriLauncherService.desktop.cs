/*
 * Desktop implementation that hands URIs and mailto addresses to the operating system through
 * Process.Start.
 */
using System;
using com.minera.Mvvm.Services.Process;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters.Services.Process
{
    public class UriLauncherService : IUriLauncherService
    {
        public void LaunchUri(string uri)
        {
            try
            {
                System.Diagnostics.Process.Start(uri);
            }
            catch(Exception)
            {
                // Any failure to start is swallowed, so callers get no exception. With a debugger
                // attached, execution breaks here instead.
                if(System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }

        public void LaunchUri(Uri uri)
        {
            LaunchUri(uri.ToString());
        }

        public void LaunchEmail(string emailAddress)
        {
            // Prefixing mailto: lets the system's mail handler open it; for example, an address x
            // becomes mailto:x.
            LaunchUri("mailto:" + emailAddress);
        }
    }
}
