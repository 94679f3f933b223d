using com.minera.Mvvm.Services.Media;
using System;
using System.IO;
using System.Media;
using System.Reflection;

namespace com.minera.Mvvm.Vokabel.Desktop.Services.Media
{
    /// <summary>
    /// Plays WAV sounds without waiting for them to end; a new sound cuts the one playing.
    /// </summary>
    public class SoundPlayerService : ISoundPlayerService
    {
        /// <summary>
        /// Kept so the player and its sound live until the next sound starts.
        /// </summary>
        private SoundPlayer Player;

        public void PlaySound(Type typeFromAssembly, string resourceName)
        {
            PlaySound(typeFromAssembly.Assembly, resourceName);
        }

        /// <summary>
        /// A name the assembly does not hold plays nothing.
        /// </summary>
        public void PlaySound(Assembly assembly, string resourceName)
        {
            Stream stream = assembly.GetManifestResourceStream(resourceName);

            if (stream != null)
            {
                PlaySound(stream);
            }
        }

        public void PlaySound(Stream stream)
        {
            SoundPlayer player = new SoundPlayer(stream);
            player.Play();

            Player = player;
        }

        /// <summary>
        /// Plays the program's sound for a SoundService.TypeOfSound value; other values play
        /// nothing.
        /// </summary>
        public void PlaySound(int soundId)
        {
            if (soundId == SoundService.TypeOfSound.Right)
            {
                PlaySound(Properties.Resources.right);
            }
            else if (soundId == SoundService.TypeOfSound.Wrong)
            {
                PlaySound(Properties.Resources.wrong);
            }
        }
    }
}
