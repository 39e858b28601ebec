using System;
using ZalriDor.MorphVOX.PluginInterface;

namespace A
{
    /// <summary>
    /// The sound-buffer handler that OU hands to an add-on: the add-on's buffers are played by the
    /// program through the event hub, with the voice effects on; when a buffer ends, the add-on
    /// that started it gets UpdateStatus(1, "").
    /// </summary>
    internal class GU : MarshalByRefObject, IAppPlugStreamSoundBufferHandler
    {
        private int callerProcID;

        public void StartStreamBuffer(byte[] buffer, int callerID)
        {
            callerProcID = callerID;
            EventHub.Instance.RaiseML(buffer, true, new SY(this.OnAudioComplete));
        }

        public void StopStreamBuffer()
        {
            EventHub.Instance.RaiseYL();
        }

        public void PreviewStreamBuffer(byte[] buffer)
        {
            EventHub.Instance.RaiseSL(buffer);
        }

        public bool IsPlayingAsync()
        {
            return EventHub.Instance.RequestPL();
        }

        private void OnAudioComplete()
        {
            if (callerProcID > 0)
            {
                IPlugInterface callerProc = PluginManager.Instance.GetPlugin(callerProcID);
                if (callerProc != null)
                {
                    callerProc.UpdateStatus(1, string.Empty);
                }
            }
        }
    }
}
