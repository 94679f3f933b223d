/*
 * Declares opening a URI, given as text or a Uri, and starting an email.
 */
using System;

namespace com.minera.Mvvm.Services.Process
{
    public interface IUriLauncherService
    {
        void LaunchUri(string uri);

        void LaunchUri(Uri uri);

        void LaunchEmail(string emailAddress);
    }
}
