using System;
using System.Runtime.InteropServices;

namespace A
{
    public class TextSpeaker
    {
        /// <summary>
        /// The one instance is built at type load, so the speech object is created once and shared.
        /// </summary>
        private static TextSpeaker _instance = new TextSpeaker();

        private SpeechLib.SpVoice _voice;

        private TextSpeaker()
        {
            try
            {
                _voice = (SpeechLib.SpVoice)(Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(SJ.MY(32298)))));
            }
            catch
            {
                // Where the speech COM object cannot be created, the speech stand-in speaks.
                _voice = new SpeechLib.SpVoice();
            }
        }

        public static TextSpeaker Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// This method will speak the text given.
        /// </summary>
        /// <param name="text"></param>
        public void Speak(string text)
        {
            try
            {
                if (null != _voice)
                {
                    int ret = _voice.Speak(text, SpeechLib.SpeechVoiceSpeakFlags.SVSFDefault);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This method will speak the text given followed by the current time.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="use24HourClock"></param>
        public void Speak(string text, bool use24HourClock)
        {
            try
            {
                string suffix = string.Empty;
                // Hour and minute are taken from a single reading of the clock so they always match.
                DateTime now = DateTime.Now;
                int hour = now.Hour;

                if (false == use24HourClock)
                {
                    // Hours 13 to 23 become 1 to 11; 0 becomes 12, and 12 keeps its value and
                    // takes the same suffix as the afternoon hours.
                    if (hour >= 12)
                    {
                        if (hour > 12)
                            hour -= 12;
                        suffix = SJ.MY(32275);
                    }
                    else
                    {
                        if (hour == 0)
                            hour = 12;

                        suffix = SJ.MY(32284);
                    }
                }

                string minuteText;
                int minute = now.Minute;
                // Minutes below 10 get a prefix so that, for example, 7 is not spoken like 70.
                if (minute < 10)
                    minuteText = SJ.MY(32293) + minute.ToString();
                else
                    minuteText = minute.ToString();

                string s = text + SJ.MY(772) + hour.ToString() + SJ.MY(772) + minuteText + suffix;

                if (null != _voice)
                {
                    int ret = _voice.Speak(s, SpeechLib.SpeechVoiceSpeakFlags.SVSFDefault);
                }
            }
            catch
            {
            }
        }
    }
}
