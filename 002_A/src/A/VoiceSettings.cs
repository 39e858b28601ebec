namespace A
{
    /// <summary>
    /// A voice to create: the pitch ratio, timbre shift and strength it morphs with, its phrase and the recording
    /// it was made from. The voice-match page fills one for the main window, which turns it into a new voice.
    /// </summary>
    public class VoiceSettings
    {
        public float Pitch { get; set; }

        public float TimbreShift { get; set; }

        public float TimbreStrength { get; set; }

        public string Phrase { get; set; }

        public string RecordedFile { get; set; }
    }
}
