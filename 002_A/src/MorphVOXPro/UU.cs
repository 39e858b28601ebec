/*
 * Holds the settings for one recorded clip and runs its processing as a background task.
 * ProcessFile passes the whole UserItem to its Audio object, stores the returned path in TempFile
 * and then reports success. If Error runs instead, failure is reported and TempFile keeps its
 * previous value.
 */
namespace MorphVOXPro
{
    public class UserItem
    {
        string _message;
        float _pitch;
        float _timbre;
        float _timbreStrength;
        string _phrase;

        public UserItem()
        {
        }

        /// <summary>
        /// The whole UserItem, including this path, is handed to Audio.Process.
        /// </summary>
        public string RecordedFile
        {
            get { return _message; }
            set { _message = value; }
        }

        public float Pitch
        {
            get { return _pitch; }
            set { _pitch = value; }
        }

        public float TimbreShift
        {
            get { return _timbre; }
            set { _timbre = value; }
        }

        public float TimbreStrength
        {
            get { return _timbreStrength; }
            set { _timbreStrength = value; }
        }

        public string Phrase
        {
            get { return _phrase; }
            set { _phrase = value; }
        }

    }

    internal class ProcessFile : GoToBase
    {
        Audio _audio;
        UserItem _item;
        string _tempFile;
        public ProcessFile(Audio audio, UserItem item)
        {
            _audio = audio;
            _item = item;
        }

        public string TempFile
        {
            get { return _tempFile; }
            set { _tempFile = value; }
        }

        public override void Error()
        {
            Dlg.CompleteSuccess(false);
        }

        public override void Execute()
        {
            // TempFile is assigned before success is reported, so code that reacts to success can
            // already read it.
            TempFile = _audio.Process(_item);
            Dlg.CompleteSuccess(true);
        }
    }
}
