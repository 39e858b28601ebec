using System;
using System.Threading;
using System.Threading.Tasks;

namespace A
{
    #region event handlers

    /// <summary>
    /// Shared callback signatures. Binding a method needs only a matching parameter list and return
    /// type, so changing a signature breaks every method bound to it. Parameter names matter only
    /// to callers using named arguments.
    /// </summary>
    public delegate void AF(ZalriDor.VoiceMorph.EqualizerItem eqItem, bool pre);

    public delegate int AP();

    public delegate void AR(object sender, object item);

    public delegate bool AX(Guid uniqueVSTID);

    public delegate void AY(object sender, string id);

    /// <summary>
    /// The values are explicit, so reordering or adding members keeps the existing numbers.
    /// </summary>
    public enum AZ
    {
        UN = 0,
        NN = 1,
        CN = 2,
        MN = 3,
    }

    public delegate void BA();

    public delegate void BR(object sender, bool cancelled);

    public delegate void BX(Guid presetID);

    public delegate bool BY(object sender);

    public enum CV
    {
        UN = 0,
        NN = 1,
        CN = 2,
    }

    public delegate bool CX(Guid uniqueVSTID, string filename);

    public delegate void CY(object sender);

    public delegate void DA(byte[] buffer, bool dspOn, CN callBack);

    public delegate void DE(object sender, SE action);

    public delegate void DR(object sender);

    public delegate AJ DX();

    public delegate void DY(int threshold);

    public delegate void EA(float pitch);

    public delegate void EB(object sender, System.Windows.Forms.DrawItemEventArgs e);

    public delegate void EF();

    /// <summary>
    /// Both lists are passed by ref, so a handler can fill or replace the caller's lists.
    /// </summary>
    public delegate bool EX(Guid uniqueVSTID, int index, int srcPins, int dstPins, int uniqueID, bool bypass, ref System.Collections.Generic.List<int> inputConnections, ref System.Collections.Generic.List<int> outputConnections);

    public delegate void EY();

    public delegate void FP(TimeSpan span);

    public delegate void FR(object sender);

    public delegate System.Collections.Generic.List<string> FY(object sender);

    public delegate void GA(object sender, string deviceName, bool was);

    public delegate void GR(object sender, string skinName);

    public delegate void GV(LV item);

    public delegate void GX(Guid uniqueVSTID);

    public delegate bool GY(object sender);

    public delegate void HI(int percent, string message);

    /// <summary>
    /// The default of -1 is compiled into each call site that omits the argument. Changing it
    /// affects only code compiled afterwards.
    /// </summary>
    public delegate void HR(object sender, bool on, int channelOverride = -1);

    public delegate void HV(LV item, string error);

    public delegate void HX();

    public delegate bool HY(object sender);

    public delegate void IA(object sender);

    /// <summary>
    /// Follows the same default-argument rule as HR.
    /// </summary>
    public delegate void IR(object sender, bool lofi, int channelOverride = -1);

    public delegate void IX(ZalriDor.VoiceMorph.PresetItem presetItem);

    public delegate void IY();

    public delegate void JA();

    public delegate void JP();

    public delegate void JR(object sender);

    public delegate void JX(Guid uniqueVSTID, int uniqueID, float gain);

    public delegate string JY(object sender, string id);

    public delegate void JZ(object sender);

    public enum KE
    {
        UN = 0,
        NN = 1,
        CN = 2,
        MN = 3,
        EN = 4
    }

    public delegate void KX(Guid uniqueVSTID, bool bypass);

    public delegate string KY(object sender);

    public delegate void KZ(object sender, object item);

    public delegate void LE(object sender, int pos);

    public delegate void LI(NV info);

    public delegate void LR(object sender, ZalriDor.VoiceMorph.PresetItem item, int task, int taskTotal, int progress, string message);

    public delegate void LX(double newVolume);

    public delegate void LY(object sender, bool isListening);

    public delegate void MB(object sender, EventArgs e);

    public delegate void MF(long msPos);

    public delegate void MX(Guid uniqueVSTID, bool active);

    public delegate void MY(object sender);

    public delegate void MZ(object sender, int pos);

    public delegate void NA();

    public enum NB
    {
        UN = 0,
        NN = 1,
    }

    public enum NK
    {
        UN = 0,
        NN = 1,
    }

    public enum NP
    {
        UN = 0,
        NN = 1,
        CN = 2,
        MN = 3,
        EN = 4,
    }

    public delegate bool NX(Guid uniqueVSTID, IntPtr hostHandle, string filename);

    public delegate void NY(object sender, string newVersion, string graphicUrl, string clickUrl);

    public delegate void OR(object sender, float pitch);

    public delegate void OX(Guid uniqueVSTID, float gain);

    public delegate void OY(object sender);

    public delegate void OZ(object sender, YZ item, System.Drawing.Point ptClient);

    public delegate string PA(object sender);

    public delegate void PR(object sender);

    public delegate void PV(LV item, string text, int progress);

    public delegate void PX(Guid uniqueVSTID);

    public delegate void PY(object sender, bool isMorphing);

    public delegate System.Collections.Generic.List<string> QA(object sender, bool was);

    public delegate void QR(object sender);

    /// <summary>
    /// left and right are passed by ref, so the handler's changes reach the caller.
    /// </summary>
    public delegate void QX(Guid uniqueVSTID, ref float left, ref float right);

    /// <summary>
    /// A C# handler must assign profileTitle before it returns.
    /// </summary>
    public delegate void QY(object sender, string profileFilePath, out string profileTitle);

    public delegate float RA();

    public delegate void RB(object sender, System.Windows.Forms.MeasureItemEventArgs e);

    public delegate void RX(Guid uniqueVSTID);

    public delegate System.Collections.Generic.List<string> RY(object sender);

    public delegate void SL();

    public delegate void SR(object sender, bool hasError, string errMsg);

    public delegate bool SX(string fileName);

    public delegate void SY(bool on, int freq);

    public delegate void TX(Guid uniqueVSTID, int uniqueID, float mix);

    public delegate void TY(object sender, string id);

    public delegate void TZ(object sender, object item);

    public delegate void UA(bool on);

    public delegate void UR(object sender);

    public delegate bool UX();

    public delegate void UY(object sender, bool hasError, string errMsg);

    public delegate void VA(object sender, string menuName);

    public delegate void VR(object sender, bool prefs);

    public delegate void VX(ZalriDor.VoiceMorph.PresetItem presetItem);

    public delegate void VY(int threshold);

    public enum WI
    {
        UN = 0,
        NN = 1,
        CN = 2,
    }

    public delegate System.Windows.Forms.Form WX();

    public delegate void WY(bool cancel);

    public delegate void XF(ZalriDor.MorphGlue.EffectType type, bool on);

    public delegate void XP();

    public delegate void XR(object sender, object item);

    public delegate void XX(Guid uniqueVSTID, int uniqueID, bool bypass);

    public delegate string XY(object sender);

    public delegate bool XZ(object sender, YZ item, bool keyEvent);

    public delegate void YA(float timbre);

    public delegate void YB(object sender, EventArgs e);

    public delegate void YF(bool pre);

    public delegate bool YR(object sender, CR item, bool keyEvent);

    public delegate void YX(Guid uniqueVSTID);

    public delegate string YY(object sender, string id);

    public delegate string ZA(object sender);

    public interface ZB
    {
        void UN();
    }

    public delegate void ZM(object sender, EventArgs e);

    public delegate void ZR(object sender, float shift, float strength);

    public delegate void ZX(Guid uniqueVSTID, float mix);

    public delegate bool ZY(object sender);

    public delegate void ZZ(object sender, YZ item);

    #endregion

    public static class TaskHelper
    {
        /// <summary>
        /// Holds a completion source and the task it mirrors. All three fields start unset and must
        /// be assigned before either callback runs. The Try calls make the first outcome win and
        /// turn later ones into no-ops.
        /// </summary>
        private sealed class CancellationState<T0>
        {
            public TaskCompletionSource<T0> completionSource;
            public CancellationToken cancellationToken;
            public Task<T0> task;

            public CancellationState()
            {
            }

            internal void OnCanceled()
            {
                // Passing the token lets the canceled task report which token caused it.
                completionSource.TrySetCanceled(cancellationToken);
            }

            internal void OnCompleted(Task<T0> completed)
            {
                if (task.IsCanceled)
                {
                    completionSource.TrySetCanceled();
                }
                else if (task.IsFaulted)
                {
                    // The whole AggregateException is passed, so awaiting completionSource.Task
                    // throws that AggregateException rather than its first inner exception.
                    completionSource.TrySetException(completed.Exception);
                }
                else
                {
                    completionSource.TrySetResult(completed.Result);
                }
            }
        }
    }
}

namespace ZalriDor.VoiceMorph
{
    public interface IFavorites
    {
        Guid GetObjectID();
    }

    public interface IPrefUI
    {
        bool DoPersist();
    }
}
