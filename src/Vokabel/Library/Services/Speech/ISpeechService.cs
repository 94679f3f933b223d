/*
 * Declares text-to-speech: listing installed voices, speaking text with a chosen voice, volume and
 * speed, checking whether speech is running, and stopping it.
 */
using System.Collections.Generic;

namespace com.minera.Mvvm.Vokabel.Library.Services.Speech
{
    public interface ISpeechService
    {
        List<SpeechData> GetInstalledVoices();

        bool Speech(string voiceid, string text, double volume, double speed);

        void Speech(SpeechData voice, string text,  double volume, double speed);

        bool IsSpeaking { get; }

        void Stop();
    }
}
