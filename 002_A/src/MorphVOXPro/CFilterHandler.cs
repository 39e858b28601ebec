using System;
using System.Collections.Generic;
using A;
using ZalriDor.MorphVOX.PluginInterface;

namespace MorphVOXPro
{
    /////////////////////////////////////////////////////////////////////////////////////
    /// IAppPlugFilterHandler interface implementation
    /////////////////////////////////////////////////////////////////////////////////////
    class CFilterHandler : MarshalByRefObject, IAppPlugFilterHandler, IDisposable
    {
        // match plugin callerID with us
        int m_callerID;

        public void Dispose()
        {
        }

        /// <summary>
        /// Only this call stores the caller ID; the other calls go straight to the event hub.
        /// </summary>
        public bool LoadFilterModule(Guid uniqueVSTID, IntPtr hostHandle, String filename, int callerID)
        {
            m_callerID = callerID;
            return EventHub.Instance.RequestKL(uniqueVSTID, hostHandle, filename);
        }

        public bool UnloadFilterModule(Guid uniqueVSTID, String filename, int callerID)
        {
            return EventHub.Instance.RequestNL(uniqueVSTID, filename);
        }

        public void SetFilterActive(Guid uniqueVSTID, bool active)
        {
            EventHub.Instance.RaiseEL(uniqueVSTID, active);
        }

        public bool AddFilter(Guid uniqueVSTID, int index, int srcPins, int dstPins, int uniqueID, bool bypass, ref List<int> inputConnections, ref List<int> outputConnections)
        {
            return EventHub.Instance.RequestHL(uniqueVSTID, index, srcPins, dstPins, uniqueID, bypass, ref inputConnections, ref outputConnections);
        }

        public void RemoveAllFilters(Guid uniqueVSTID)
        {
            EventHub.Instance.RaiseLL(uniqueVSTID);
        }

        public void UpdateFilterStatus(Guid uniqueVSTID)
        {
            EventHub.Instance.RaiseWL(uniqueVSTID);
        }

        public bool CheckFilterStatus(Guid uniqueVSTID)
        {
            return EventHub.Instance.RequestCL(uniqueVSTID);
        }

        // called from gui to toggle vst effect on / off
        public void ToggleVSTBypass(Guid uniqueVSTID, int uniqueID, bool bypass)
        {
            EventHub.Instance.RaiseRL(uniqueVSTID, uniqueID, bypass);
        }

        public void SetVSTGain(Guid uniqueVSTID, int uniqueID, float gain)
        {
            EventHub.Instance.RaiseTL(uniqueVSTID, uniqueID, gain);
        }

        public void SetVSTMix(Guid uniqueVSTID, int uniqueID, float mix)
        {
            EventHub.Instance.RaiseBL(uniqueVSTID, uniqueID, mix);
        }

        public void SetVSTMasterBypass(Guid uniqueVSTID, bool bypass)
        {
            EventHub.Instance.RaiseVL(uniqueVSTID, bypass);
        }

        public void SetVSTMasterGain(Guid uniqueVSTID, float gain)
        {
            EventHub.Instance.RaiseDL(uniqueVSTID, gain);
        }

        public void SetVSTMasterMix(Guid uniqueVSTID, float mix)
        {
            EventHub.Instance.RaiseQL(uniqueVSTID, mix);
        }

        public void GetPostVSTValues(Guid uniqueVSTID, ref float left, ref float right)
        {
            EventHub.Instance.RaiseZL(uniqueVSTID, ref left, ref right);
        }

        public void GetAliasInfo(Guid uniqueVSTID)
        {
            EventHub.Instance.RaiseUL(uniqueVSTID);
        }

        public void SetPresetDirtyFlag(Guid uniqueVSTID)
        {
            EventHub.Instance.RaiseOL(uniqueVSTID);
        }
    }
}
