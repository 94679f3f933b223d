using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Services.Speech;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using System;

#if WINDOWS_STORE || WINDOWS_UAP
using Windows.Media.SpeechSynthesis;
#elif WINDOWS_PHONE
using com.minera.Mvvm.Vokabel.Phone;
using System.Speech.Synthesis;
#elif WPF
using com.minera.Mvvm.Vokabel.Wpf;
using System.Speech.Synthesis;
#endif

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public class SpeechHelper
    {
        static string _LatestSpeechText;

        static string _LatestSpeechVoiceId;

        public static bool IsLanguageSpeakable(string language)
        {
            SpeechSettings lSettings = IoC.Resolve<SpeechSettings>();

            return lSettings.HasActiveSpeechSetting(language);
        }

        /// <summary>
        /// This method uses the speech setting to see which voice that should be used for a specific langauge.
        /// It will use the same voice for all text.
        /// </summary>
        public static void FindLanguageAndSpeech(String text, String language, bool speakBrackets)
        {
            SpeechSettings lSettings = IoC.Resolve<SpeechSettings>();

            SpeechSettings.SpeechSettingItem lVoice = lSettings.FindSpeechSetting(language, true);

            if (lVoice != null)
            {
                Speech(text, lVoice.ID, speakBrackets, lVoice.Rate, lVoice.Volume);
            }
        }

        /// <summary>
        /// This voice turns on the speech on the voice that is specified by voiceid.
        /// If the current voice is playing the specified phrase, the speech will stop instead. 
        /// If it is playing another phrase, it will stop and restart with the new phrase.
        /// </summary>
        public static void Speech(String text, String voiceid, bool speakBrackets, double rate = 1, double volume = 1)
        {
            ISpeechService speech = IoC.Resolve<ISpeechService>();

            if(speakBrackets)
            {
                text = text.Replace(WordUnit.CommentStart.ToString(),"").Replace(WordUnit.CommentEnd.ToString(), "");
            }
            else
            {
                text = WordUnit.removeComments(text);
            }

            if (speech.IsSpeaking)
            {
                speech.Stop();

                if(_LatestSpeechText.Equals(text) && _LatestSpeechVoiceId.Equals(voiceid))
                {
                    // This is that same text. Only stop the speech.
                    return;
                }
            }

            _LatestSpeechText = text;
            _LatestSpeechVoiceId = voiceid;

            IoC.Resolve<ISpeechService>().Speech(voiceid, text, volume, rate);
        }

        public static void StopSpeech()
        {
            IoC.Resolve<ISpeechService>().Stop();
        }
    }
}
