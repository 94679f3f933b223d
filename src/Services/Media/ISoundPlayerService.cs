/*
 * Declares sound playback from an embedded resource found by type or assembly, from a stream, or
 * by numeric id.
 */
using System;
using System.Reflection;
using System.IO;

namespace com.minera.Mvvm.Services.Media
{
    public interface ISoundPlayerService
    {
        void PlaySound(Type typeFromAssembly, string resourceName);

        void PlaySound(Assembly assembly, string resourceName);

        void PlaySound(Stream stream);

        void PlaySound(int soundId);
    }
}
