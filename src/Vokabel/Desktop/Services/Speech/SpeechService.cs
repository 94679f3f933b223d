/*
 * Wraps the System.Speech synthesizer to list enabled voices, pick one by id and speak text
 * asynchronously, with volume and rate given as fractions. Listing voices uses a short-lived
 * synthesizer. Selecting, speaking, state and cancelling all share the one long-lived Speaker
 * field. The voice-taking overloads call SetVoice first and speak only when it succeeds. Dispose
 * releases Speaker, after which no other member may be used.
 */
using com.minera.Mvvm.Vokabel.Library.Services.Speech;
using System;
using System.Collections.Generic;
using System.Speech.Synthesis;

namespace com.minera.Mvvm.Vokabel.Desktop.Services.Speech
{
    public class SpeechService : ISpeechService, IDisposable
    {
        /// <summary>
        /// Builds the list from a temporary synthesizer, so listing leaves the voice chosen on
        /// Speaker alone. Disabled voices are skipped, and the boolean passed to SpeechData is true
        /// only for male voices.
        /// </summary>
        public List<SpeechData> GetInstalledVoices()
        {
            List<SpeechData> voices = new List<SpeechData>();

            using (SpeechSynthesizer speaker = new SpeechSynthesizer())
            {
                foreach (InstalledVoice voice in speaker.GetInstalledVoices())
                {
                    if (voice.Enabled)
                    {
                        voices.Add(new SpeechData(voice.VoiceInfo.Id, voice.VoiceInfo.Name, voice.VoiceInfo.Gender == VoiceGender.Male, 
                            voice.VoiceInfo.Description, voice.VoiceInfo.Culture.ToString()));
                    }
                }
            }

            // The order comes from SpeechData's own comparison.
            voices.Sort();

            return voices;
        }

        private SpeechSynthesizer Speaker = new SpeechSynthesizer();

        ~SpeechService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On the finalizer path (disposing false) only the reference is dropped; the synthesizer
        /// itself is disposed only through the public Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Speaker.Dispose();
            }

            Speaker = null;
        }

        /// <summary>
        /// Looks for an enabled voice with this id and selects it by its name. Returns false when
        /// none matches, leaving the current voice in place.
        /// </summary>
        public bool SetVoice(string id)
        {
            foreach (InstalledVoice voice in Speaker.GetInstalledVoices())
            {
                if (voice.Enabled && voice.VoiceInfo.Id.Equals(id))
                {
                    Speaker.SelectVoice(voice.VoiceInfo.Name);

                    return true;
                }
            }

            return false;
        }

        public void Speech(string text, double volume, double rate)
        {
            try
            {
                // Volume is a 0–1 fraction scaled to the synthesizer's 0–100 range, e.g. 0.5 gives
                // 50. If the synthesizer rejects the value, the old volume stays and speech still
                // starts.
                Speaker.Volume = (int)(volume * 100);
            }
            catch( Exception )
            {
            }

            try
            {
                // http://msdn.microsoft.com/en-us/library/ms720832(v=vs.85).aspx
                if (rate < 1)
                {
                    // Maps 0.32..1 linearly onto -10..0. For example, rate 0.66 gives -10 +
                    // (0.34/0.68)*10 = -5, and the int cast truncates toward zero.
                    Speaker.Rate = (int)(-10 + ((rate - 0.32) / 0.68) * 10);
                }
                else if (rate > 1)
                {
                    // Maps 1..3 onto 0..10, e.g. rate 2 gives (1/2)*10 = 5. A result the
                    // synthesizer rejects is swallowed by the catch, keeping the old rate.
                    Speaker.Rate = (int)(((rate - 1)/2) * 10);
                }
                else
                {
                    Speaker.Rate = 0;
                }
            }
            catch (Exception)
            {
            }

            // Queues the text and returns at once; IsSpeaking and Stop observe and cancel this
            // queue.
            Speaker.SpeakAsync(text);
        }

        public bool Speech(string voiceid, string text, double volume, double rate)
        {
            if (SetVoice(voiceid))
            {
                Speech(text, volume, rate);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as the id overload but drops the success flag; a null voice throws.
        /// </summary>
        public void Speech(SpeechData voice, string text, double volume, double rate)
        {
            if (SetVoice(voice.Id))
            {
                Speech(text, volume, rate);
            }
        }

        public bool IsSpeaking
        {
            get
            {
                // A paused synthesizer does not count as speaking.
                return Speaker.State == SynthesizerState.Speaking;
            }
        }

        public void Stop()
        {
            // Cancels the current utterance and all queued SpeakAsync calls.
            Speaker.SpeakAsyncCancelAll();
        }
    }
}
