using System;
using System.Threading.Tasks;

namespace DorriRo.Core
{
    /// <summary>
    /// Reads a text aloud with the system voice.
    /// </summary>
    public static class PlaySpeechSound
    {
        /// <summary>
        /// Speaks the text on a worker thread with the system's SAPI voice, if there is one.
        /// </summary>
        public static Task PlayAsync(string text)
        {
            return Task.Run(() =>
            {
                Type voiceType = Type.GetTypeFromProgID("SAPI.SpVoice");
                if (voiceType != null)
                {
                    dynamic voice = Activator.CreateInstance(voiceType);
                    voice.Speak(text);
                }
            });
        }
    }
}
