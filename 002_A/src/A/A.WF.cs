/*
 * Handles the main form's responses to dialogs, menu toggles and preset commands by writing values
 * into MJ.UN and passing them on to the tp object. The restart path runs through
 * NN(object,bool,int): DN stops tp, then eaq builds an FC object from MJ.UN, preset and learning
 * data, resolves two identifiers through UN(out,out) and NN(out,out), and starts tp again. Many
 * public entry points re-post themselves to the UI thread with BeginInvoke before they touch
 * controls. MN(bool) opens or closes a TCP remoting channel and its helper objects, and RC runs
 * the shutdown sequence that saves the window geometry and releases them.
 */
using ZalriDor.MorphVOX.PluginInterface;
using ZalriDor.Security.Client.Helpers;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.QuickFX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
namespace A {
	public partial class WF : Form {
		/// <summary>
		/// Shows the NJ dialog and, on OK, applies MJ.UN values to the form and tp. RN and EN are
		/// captured before the dialog, so a change in either forces the restart flag passed to
		/// UN(bool,int) even when eav returns false.
		/// </summary>
		public void ZN() {
			string rN = MJ.UN.RN;
			string eN = MJ.UN.EN;
			NJ nJ = new NJ();
			nJ.Owner = this;
			nJ.UN = tp;
			nJ.UN = uk;
			if (DialogResult.OK == nJ.ShowDialog(this)) {
				bool flag = this.eav();
				if (!flag) {
					flag = (!rN.Equals(MJ.UN.RN) || !eN.Equals(MJ.UN.EN));
				}
				A.DM.UN.NN();
				this.TopMost = MJ.UN.HC;
				// Opens the channel when FC is on and none exists, or closes it when FC is off and
				// one is open; in the other two cases the channel already matches the setting.
				if ((this.uf != null && !MJ.UN.FC) || (this.uf == null && MJ.UN.FC)) {
					this.MN(MJ.UN.FC);
				}
				float uN = MJ.UN.UN;
				float nN = MJ.UN.NN;
				float cN = MJ.UN.CN;
				this.MN(uN);
				this.EN(nN);
				this.RN(cN);
				MJ.UN.EN();
				LG.UN.NN();
				this.UN(flag, -1);
				this.DM();
				tp.UN(MJ.UN.MN);
				aam.Visible = MJ.UN.PC;
				if (MJ.UN.PC) {
					this.UN();
				}
				IPlugInterface iPlugInterface = WH.UN.NN(8449);
				if (iPlugInterface != null && iPlugInterface.IsUIOpen()) {
					JF.UN.NN(this, true, -1);
				}
			} else {
				// On cancel, the eav result alone decides whether UN(bool,int) restarts.
				bool id = this.eav();
				this.UN(id, -1);
			}
			// Runs after either branch: when tp.MN is set, a Yes answer (DialogResult.Yes is 6) to
			// the reinstall prompt calls XE, restarts, then refreshes with DM.
			if (tp.MN) {
				if (6 == (int)BL.UN(this, IP.MISSINGDRIVERREINSTALL, IP.MISSINGDRIVERREINSTALL_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)) {
					bool id2 = this.eav();
					XE();
					this.UN(id2, -1);
					DM();
				}
			}
			// Copies nJ.UN back into uk whatever the dialog result was.
			uk = nJ.UN;
		}
		/// <summary>
		/// Clears tp's key registrations with FN, then registers each enabled key string under a
		/// fixed numeric id: 1 to 12 and 400 for MJ.UN entries, 13 upward for tm and 200 upward for
		/// tn.
		/// </summary>
		private void QN() {
			tp.FN();
			tp.RN(MJ.UN.DC);
			// When FN is off, XN is called instead, and ids 0 and 1 are not registered.
			if (MJ.UN.FN) {
				tp.UN(this, MJ.UN.YN);
				if (MJ.UN.WC) {
					tp.UN(this, 1, MJ.UN.YN, tk);
				}
			} else {
				tp.XN();
			}
			// Each entry needs both its flag and a non-empty key string; an empty string just
			// skips that id.
			if (MJ.UN.JN && MJ.UN.AN.Length > 0) {
				tp.UN(this, 2, MJ.UN.AN, th);
			}
			if (MJ.UN.TN && MJ.UN.XN.Length > 0) {
				tp.UN(this, 3, MJ.UN.XN, th);
			}
			if (MJ.UN.PN && MJ.UN.ZN.Length > 0) {
				tp.UN(this, 8, MJ.UN.ZN, th);
			}
			if (MJ.UN.KN && MJ.UN.FN.Length > 0) {
				tp.UN(this, 4, MJ.UN.FN, th);
			}
			if (MJ.UN.ZN && MJ.UN.JN.Length > 0) {
				tp.UN(this, 5, MJ.UN.JN, th);
			}
			if (MJ.UN.BN && MJ.UN.PN.Length > 0) {
				tp.UN(this, 12, MJ.UN.PN, th);
			}
			if (MJ.UN.IN && MJ.UN.HN.Length > 0) {
				tp.UN(this, 400, MJ.UN.HN, th);
			}
			// tm and tn are loaded once and reused, so a later change to their sources is only
			// picked up if the field is reset to null.
			if (tm == null) {
				tm = PK.UN(YT.UN.edb());
			}
			// Ids follow position: num advances for inactive or keyless items too, so with three
			// items where the second is inactive, ids 13 and 15 are used.
			int num = 13;
			foreach (QuickKeyInfo current in tm) {
				if (current.Active) {
					if (current.Key.Length > 0) {
						tp.UN(this, num, current.Key, ti);
					}
				}
				num++;
			}
			if (tn == null) {
				tn = OK.UN(JH.UN.UN);
			}
			// Same positional scheme, starting at 200.
			num = 200;
			foreach (QuickKeyInfo current2 in tn) {
				if (current2.Active) {
					if (current2.Key.Length > 0) {
						tp.UN(this, num, current2.Key, tj);
					}
				}
				num++;
			}
		}
		/// <summary>
		/// Toggles wl, stores the new state in MJ.UN.CN and passes its inverse to tp.CN; the new
		/// state is returned so callers such as XN can mirror it.
		/// </summary>
		public bool ebd() {
			bool @checked = false;
			this.wl.Checked = !this.wl.Checked;
			@checked = this.wl.Checked;
			wl.Invalidate();
			MJ.UN.CN = @checked;
			if (tp != null) {
				tp.CN(!@checked);
			}
			return @checked;
		}
		/// <summary>
		/// Toggles wk and pushes the state to tp; if tp then reports MN, it offers the same
		/// reinstall prompt as ZN.
		/// </summary>
		public bool ebg() {
			bool @checked = false;
			this.wk.Checked = !this.wk.Checked;
			this.wk.Invalidate();
			@checked = this.wk.Checked;
			MJ.UN.MN = @checked;
			if (tp != null) {
				tp.UN(@checked);
				// When IC is set, tp.AN also receives the current MN and EN values.
				if (MJ.UN.IC) {
					tp.AN(MJ.UN.MN, MJ.UN.EN);
				}
				DM();
				if (tp.MN) {
					if (6 == (int)BL.UN(this, IP.MISSINGDRIVERREINSTALL, IP.MISSINGDRIVERREINSTALL_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)) {
						bool id = eav();
						XE();
						UN(id, -1);
						DM();
					}
				}
			}
			return @checked;
		}
		public void GN() {
			ICN.UN(this, Application.ProductName, LJ.aje, Application.ProductVersion);
		}
		/// <summary>
		/// Runs only after a Yes answer and when GJ.UN.UN is non-empty. It strips the current
		/// preset's learned items from profile NC, shows QJ for that preset, saves GJ on OK, and
		/// reapplies the preset through CN(PresetItem,bool).
		/// </summary>
		public void PN() {
			if (6 == (int)BL.UN(this, IP.RESTORE_VOICE, IP.RESTORE_VOICE_TITLE, MessageBoxButtons.YesNo) && GJ.UN.UN.Length != 0) {
				PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
				if (presetItem != null) {
					LearningProfile learningProfile = GJ.UN.UN(MJ.UN.NC);
					if (learningProfile != null) {
						this.UN(learningProfile, presetItem);
					}
					QJ qJ = new QJ(new List<PresetItem> {
						presetItem
					}, tp, eax());
					if (DialogResult.OK == qJ.ShowDialog(this)) {
						GJ.UN.ecv();
					}
					bool amp = CN(presetItem, true);
				}
			}
		}
		/// <summary>
		/// Same as PN without the QJ dialog: clears the preset's learned items and reapplies it
		/// directly.
		/// </summary>
		public void HN() {
			if (6 == (int)BL.UN(this, IP.RESET_VOICE, IP.RESET_VOICE_TITLE, MessageBoxButtons.YesNo) && GJ.UN.UN.Length != 0) {
				PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
				if (presetItem != null) {
					LearningProfile learningProfile = GJ.UN.UN(MJ.UN.NC);
					if (learningProfile != null) {
						this.UN(learningProfile, presetItem);
					}
					CN(presetItem, true);
				}
			}
		}
		/// <summary>
		/// Rebuilds LearnedItems from UN.Items without any item whose PresetID matches NN, keeping
		/// the others in Items order, then saves through GJ.UN.ecv.
		/// </summary>
		private void UN(LearningProfile UN, PresetItem NN) {
			JH.UN.MN();
			LearningItem[] items = UN.Items;
			List<LearningItem> list = new List<LearningItem>();
			for (int i = 0; i < items.Length; i++) {
				LearningItem learningItem = items[i];
				if (NN.PresetID != learningItem.PresetID) {
					list.Add(learningItem);
				}
			}
			UN.LearnedItems.Clear();
			UN.LearnedItems.AddRange(list.ToArray());
			GJ.UN.ecv();
		}
		public bool ebj() {
			bool result = false;
			PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
			if (presetItem != null) {
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Only presets with ProductID -1 are handled; a null result from JH.UN.UN skips both the
		/// VB panel update and the UN() refresh.
		/// </summary>
		public void UN(PresetItem UN) {
			if (UN != null) {
				if (UN.ProductID == -1) {
					PresetItem presetItem = JH.UN.UN(this, UN.PresetID);
					if (presetItem != null) {
						VB vB = ebp(KD.UN(8121)) as VB;
						if (vB != null) {
							vB.UN();
							vB.NN(presetItem);
						}
						this.UN();
					}
				}
			}
		}
		/// <summary>
		/// Deletes the current preset only when its ProductID is -1, the user confirms and its file
		/// exists. Its learning item is first removed from every profile and saved, then JH.UN.efl
		/// removes the preset by id.
		/// </summary>
		public void LN() {
			PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
			if (presetItem != null && presetItem.ProductID == -1) {
				if (6 == (int)BL.UN(this, string.Format(IP.VERIFY_DELETE_TEXT, presetItem.PresetName), IP.DELETE_ALIAS, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) && File.Exists(presetItem.PresetFile)) {
					LearningItem learningItem = GJ.UN.UN(presetItem);
					if (learningItem != null && GJ.UN.UN != null && GJ.UN.UN.GetLength(0) > 0) {
						LearningProfile[] uN = GJ.UN.UN;
						for (int i = 0; i < uN.Length; i++) {
							LearningProfile learningProfile = uN[i];
							learningProfile.LearnedItems.Remove(learningItem);
						}
						GJ.UN.ecv();
					}
					JH.UN.efl(presetItem.PresetID);
				}
			}
		}
		public void BN() {
		}
		/// <summary>
		/// Menu handler; the flag returned by EN(true,false) is not used.
		/// </summary>
		private void RN(object UN, EventArgs NN) {
			bool flag = EN(true, false);
		}
		/// <summary>
		/// Passes no preloaded result, so the private overload queries ICN.UN itself.
		/// </summary>
		public bool EN(bool UN, bool NN) {
			return this.UN(UN, NN, false, string.Empty, string.Empty, string.Empty);
		}
		/// <summary>
		/// Returns true only when the BT dialog was shown. flag2 starts as UN and decides whether
		/// IF.UN is called; if the dialog appears, its Yes/No answer replaces it. With NN set, the
		/// dialog is skipped when MN equals MJ.UN.BN, and MN is stored afterwards, so the same MN
		/// prompts only once.
		/// </summary>
		private bool UN(bool UN, bool NN, bool CN, string MN, string EN, string RN) {
			bool flag = false;
			bool flag2 = UN;
			bool flag3 = CN;
			string text = string.Empty;
			try {
				// The culture name is optional; any failure leaves text empty and it is then not
				// appended.
				if (Thread.CurrentThread.CurrentUICulture != null) {
					text = Thread.CurrentThread.CurrentUICulture.Name;
				}
			} catch {
			}
			// When CN is false, the three strings passed in are overwritten by ICN.UN's out
			// values.
			if (!flag3) {
				flag3 = ICN.UN(LJ.aje, Application.ProductVersion, out MN, out EN, out RN);
			}
			if (flag3 && !string.IsNullOrEmpty(MN) && (!NN || MJ.UN.BN != MN)) {
				flag = true;
				BT bT = new BT();
				bT.UN = MN;
				bT.NN = EN;
				bT.CN = RN;
				bT.UN = MJ.UN.YC;
				if (6 == (int)bT.ShowDialog(this)) {
					flag2 = true;
				} else {
					flag2 = false;
				}
				MJ.UN.YC = bT.UN;
				if (NN) {
					MJ.UN.BN = MN;
				}
			}
			if (flag2) {
				// Starts from LJ.aje and the product version, then appends the KNN fields and the
				// culture name only when each is present.
				string text2 = KD.UN(8424) + LJ.aje.ToString() + KD.UN(8523) + Application.ProductVersion;
				KNN kNN = ICN.NN(LJ.aje);
				if (kNN != null) {
					text2 = text2 + KD.UN(8534) + kNN.AdId.ToString() + KD.UN(8547) + kNN.AdType;
				}
				if (text.Length > 0) {
					text2 = text2 + KD.UN(8564) + text;
				}
				IF.UN(this, text2);
			}
			return flag;
		}
		/// <summary>
		/// Passes the inverse of wm's state, so a click toggles it.
		/// </summary>
		private void YN(object UN, EventArgs NN) {
			this.CN(!wm.Checked);
		}
		/// <summary>
		/// True stops the we timer, calls CE(0,0) and checks wm; false restarts the timer. Either
		/// way xh, MJ.UN.NN and tp.NN receive the same value.
		/// </summary>
		public void CN(bool UN) {
			if (UN) {
				this.we.Stop();
				this.we.Enabled = false;
				CE(0f, 0f);
				this.wm.Checked = true;
			} else {
				this.we.Enabled = true;
				this.we.Start();
				this.wm.Checked = false;
			}
			this.wm.Invalidate();
			this.xh.Checked = UN;
			MJ.UN.NN = UN;
			this.tp.NN(UN);
		}
		public void IN() {
			TT tT = new TT();
			tT.UN = tp;
			DialogResult result = tT.ShowDialog(this);
		}
		/// <summary>
		/// Reads entry NN through an AH built on UN. When SD.UN(stream) returns true, the stream is
		/// replaced by SD.UN's output before it is rewound, copied whole into an array and passed
		/// through A.DM.UN. Returns null when AH yields no stream.
		/// </summary>
		private byte[] UN(string UN, string NN) {
			byte[] result = null;
			MemoryStream memoryStream = null;
			AH aH = new AH(UN);
			memoryStream = aH.UN(NN);
			if (memoryStream != null) {
				if (SD.UN(memoryStream)) {
					memoryStream = SD.UN((Stream)memoryStream);
				}
				memoryStream.Seek(0L, SeekOrigin.Begin);
				result = new byte[memoryStream.Length];
				int read = memoryStream.Read(result, 0, (int)memoryStream.Length);
				result = A.DM.UN(result);
				memoryStream.Close();
			}
			return result;
		}
		/// <summary>
		/// tp.LN is always called first. For translation presets, each clip is read by
		/// UN(string,string), passed on if non-empty, and then the clip settings and XN(true) are
		/// applied. NH is shown only when tr is false; nH.Close runs even if it was never shown.
		/// </summary>
		private void NN(PresetItem UN) {
			NH nH = new NH();
			nH.Owner = this;
			nH.UN = JH.UN.efj(UN);
			bool flag = !tr && UN.TranslationPreset;
			if (flag) {
				nH.Show(this);
				nH.Update();
			}
			tp.LN();
			if (UN.TranslationPreset) {
				int num = 0;
				foreach (string current in UN.TranslationClips) {
					if (flag) {
						// num is formatted before it is incremented, so the first update passes 0
						// with the clip total.
						nH.UN = string.Format(IP.LOADING_CLIPS, num, UN.TranslationClips.Count);
						nH.Update();
					}
					num++;
					byte[] array = this.UN(UN.PresetFile, current);
					if (array != null && array.Length > 0) {
						tp.UN(array);
					}
				}
				tp.BN(MJ.UN.WN, UN.ClipInSilence, UN.ClipAllowVoice, UN.ClipReplacePercent, UN.ClipMixVoice, UN.ClipOneShot, UN.ClipTimeSpace, UN.ClipPostVoiceTime);
				tp.XN(true);
			}
			nH.Close();
		}
		/// <summary>
		/// Returns the string id when MJ.UN.AN is set, otherwise fills the Guid; NN reports whether
		/// the stored value changed. In string mode, an empty RN forces EN true before tp.NN picks
		/// the value. In Guid mode, the stored Guid is kept if an EC in A.SN.UN's list has it;
		/// otherwise tp.NN() supplies one, which is saved.
		/// </summary>
		public string UN(out Guid UN, out bool NN) {
			NN = false;
			string text = string.Empty;
			UN = Guid.Empty;
			if (MJ.UN.AN) {
				if (MJ.UN.RN.Length == 0) {
					MJ.UN.EN = true;
				}
				text = tp.NN(MJ.UN.RN, MJ.UN.EN);
				NN = (text != MJ.UN.RN);
				MJ.UN.RN = text;
			} else {
				bool flag = false;
				UN = MJ.UN.NN;
				using (List<EC>.Enumerator enumerator = A.SN.UN(false, false, false).GetEnumerator()) {
					while (enumerator.MoveNext()) {
						if (enumerator.Current.UN == UN) {
							flag = true;
							break;
						}
					}
				}
				if (!flag) {
					NN = true;
					UN = tp.NN();
					MJ.UN.NN = UN;
				}
			}
			return text;
		}
		/// <summary>
		/// Same pattern for the second value: string mode checks MJ.UN.EN against A.SN.UN(true, EN)
		/// and replaces it via tp.NN(string); Guid mode checks MJ.UN.UN and replaces it via
		/// tp.UN().
		/// </summary>
		public string NN(out Guid UN, out bool NN) {
			NN = false;
			bool flag = false;
			string text = string.Empty;
			UN = Guid.Empty;
			if (MJ.UN.AN) {
				text = MJ.UN.EN;
				using (List<EC>.Enumerator enumerator = A.SN.UN(true, MJ.UN.EN).GetEnumerator()) {
					while (enumerator.MoveNext()) {
						if (enumerator.Current.UN == text) {
							flag = true;
							break;
						}
					}
				}
				if (!flag) {
					NN = true;
					text = tp.NN(MJ.UN.EN);
					MJ.UN.EN = text;
				}
			} else {
				UN = MJ.UN.UN;
				using (List<EC>.Enumerator enumerator = A.SN.UN(false, false).GetEnumerator()) {
					while (enumerator.MoveNext()) {
						if (enumerator.Current.UN == UN) {
							flag = true;
							break;
						}
					}
				}
				if (!flag) {
					NN = true;
					UN = tp.UN();
					MJ.UN.UN = UN;
				}
			}
			return text;
		}
		/// <summary>
		/// Sets YC to 32 and CN to 44100 only when AN and EN are set and tp is null; if tp exists
		/// in that mode, both are left unchanged. Every other case sets 16 and 44100.
		/// </summary>
		private void VN() {
			if (MJ.UN.AN) {
				if (MJ.UN.EN) {
					if (tp != null) {
						return;
					}
					MJ.UN.YC = 32;
					MJ.UN.CN = 44100.0;
					return;
				}
			}
			MJ.UN.YC = 16;
			MJ.UN.CN = 44100.0;
		}
		/// <summary>
		/// Builds FC from MJ.UN and starts tp; a UN other than -1 replaces MJ.UN.AC. Any exception
		/// is swallowed, so a failure part-way leaves tp as the failing call left it.
		/// </summary>
		private void eaq(int UN = -1) {
			if (tp != null) {
				try {
					FC fC = new FC();
					fC.UN = MJ.UN.UN;
					fC.UN = MJ.UN.UN;
					fC.NN = MJ.UN.NN;
					fC.NN = MJ.UN.NN;
					fC.CN = MJ.UN.CN;
					fC.AN = MJ.UN.UC;
					fC.UN = MJ.UN.CC;
					fC.XN = MJ.UN.NC;
					fC.NN = MJ.UN.MC;
					fC.CN = MJ.UN.EC;
					fC.YN = (float)MJ.UN.CC;
					fC.EN = MJ.UN.IC;
					fC.RN = MJ.UN.VC;
					if (MJ.UN.MN) {
						fC.MN = MJ.UN.MN;
					} else {
						fC.MN = 0f;
					}
					fC.CN = MJ.UN.UN / 2;
					float[] nN = VV.NN(eax(), ebf(), MJ.UN.UN, MJ.UN.CN);
					fC.UN = nN;
					fC.MN = MJ.UN.UN / 2;
					float[] nN2 = VV.NN(eax(), ebi(), MJ.UN.UN, MJ.UN.CN);
					fC.NN = nN2;
					// When a preset is current, its learning envelopes (if present) and TDMode go
					// into fC, and NN(PresetItem) loads its clips before tp starts.
					PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
					if (presetItem != null) {
						LearningItem learningItem = GJ.UN.UN(presetItem);
						if (learningItem != null) {
							if (learningItem.SourceEnvelope != null) {
								fC.CN = learningItem.SourceEnvelope;
								fC.EN = learningItem.SourceEnvelope.Length;
							}
							if (learningItem.TargetEnvelope != null) {
								fC.MN = learningItem.TargetEnvelope;
							}
						}
						fC.MN = presetItem.TDMode;
						NN(presetItem);
					}
					bool flag;
					Guid gUID;
					// flag from the first lookup is overwritten by the second; only the returned
					// ids are used here.
					string uN2 = this.UN(out gUID, out flag);
					Guid gUID2;
					string uN3 = this.NN(out gUID2, out flag);
					VN();
					float num = (float)MJ.UN.CN;
					int num2 = MJ.UN.YC;
					int num3 = MJ.UN.AC;
					if (UN != -1) {
						num3 = UN;
					}
					// String mode passes the names plus three extra MJ.UN values; Guid mode passes
					// the checked Guids.
					if (MJ.UN.AN) {
						tp.UN(this, uN2, uN3, fC, MJ.UN.MN, MJ.UN.VN, num, num2, num3, MJ.UN.EN, MJ.UN.RN, MJ.UN.DN);
					} else {
						tp.UN(this, gUID, gUID2, fC, MJ.UN.MN, MJ.UN.VN, num, num2, num3);
					}
					tp.NN();
					tp.UN(MJ.UN.WN);
					tp.CN(DO.UN.UN);
					if (MJ.UN.IC) {
						tp.AN(MJ.UN.MN, MJ.UN.EN);
					}
				} catch {
				}
			}
		}
		/// <summary>
		/// NN(object,bool,int) calls this before eaq, so eaq starts tp from a stopped state.
		/// </summary>
		private void DN() {
			if (tp != null) {
				tp.CN();
			}
		}
		/// <summary>
		/// Called from another thread, it re-posts itself with BeginInvoke and returns without
		/// waiting. The value is clamped to 0.25–4 (5 becomes 4), stored, and applied only while
		/// tp.CN is true.
		/// </summary>
		public void UN(object UN, float NN) {
			if (base.InvokeRequired) {
				OR oR = this.UN;
				IAsyncResult iAsyncResult = base.BeginInvoke(oR, new object[]
				{
					UN,
					NN
				});
				return;
			}
			NN = Math.Min(4f, Math.Max(0.25f, NN));
			MJ.UN.UN = NN;
			if (tp != null && tp.CN) {
				tp.UN(NN);
			}
		}
		/// <summary>
		/// Clamps NN to -1..0.5 and CN to 0..1 (-2 becomes -1) before storing both and, while tp.CN
		/// holds, applying them together.
		/// </summary>
		public void CN(object UN, float NN, float CN) {
			if (base.InvokeRequired) {
				ZR zR = this.CN;
				IAsyncResult iAsyncResult = base.BeginInvoke(zR, new object[]
				{
					UN,
					NN,
					CN
				});
				return;
			}
			NN = Math.Min(0.5f, Math.Max(-1f, NN));
			CN = Math.Min(1f, Math.Max(0f, CN));
			MJ.UN.NN = NN;
			MJ.UN.CN = CN;
			if (tp != null && tp.CN) {
				tp.QN(NN, CN);
			}
		}
		/// <summary>
		/// Checks both ids again, skipping the second once the first reports a change. Any change
		/// runs eav and then a restart through UN(true,-1); the panel from ebp is refreshed in
		/// between.
		/// </summary>
		public void WN() {
			if (base.InvokeRequired) {
				EN eN = this.WN;
				IAsyncResult iAsyncResult = base.BeginInvoke(eN, new object[0]);
				return;
			}
			Guid guid;
			bool flag;
			string uN = this.UN(out guid, out flag);
			if (!flag) {
				Guid guid2;
				string uN2 = NN(out guid2, out flag);
			}
			if (flag) {
				bool id = eav();
			}
			ZB zB = ebp(KD.UN(8276));
			if (zB != null) {
				((QB)zB).UN();
			}
			if (flag) {
				UN(true, -1);
			}
		}
		private void MN(object UN) {
			if (base.InvokeRequired) {
				QR qR = this.MN;
				IAsyncResult iAsyncResult = base.BeginInvoke(qR, new object[]
				{
					UN
				});
				return;
			}
			Close();
		}
		/// <summary>
		/// Shows aah and sets aab to NB.NN only when the current preset has a learning item.
		/// </summary>
		public void EN(object UN) {
			if (base.InvokeRequired) {
				PR pR = this.EN;
				IAsyncResult iAsyncResult = base.BeginInvoke(pR, new object[]
				{
					UN
				});
				return;
			}
			if (ebj()) {
				PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
				if (presetItem != null) {
					LearningItem learningItem = GJ.UN.UN(presetItem);
					if (learningItem != null) {
						aah.Visible = true;
						aab.UN = NB.NN;
					}
				}
			}
		}
		/// <summary>
		/// Undoes EN(object): resets aab, hides aah, calls XM if a preset is current and repaints
		/// wc.
		/// </summary>
		private void SN() {
			if (base.InvokeRequired) {
				SL sL = this.SN;
				IAsyncResult iAsyncResult = base.BeginInvoke(sL, new object[0]);
				return;
			}
			aab.UN = NB.UN;
			aah.Visible = false;
			PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
			if (presetItem != null) {
				XM();
			}
			wc.Invalidate();
		}
		/// <summary>
		/// NN true restarts through UN(bool,int) with CN; otherwise only eav runs.
		/// </summary>
		private void UN(object UN, bool NN, int CN = -1) {
			if (base.InvokeRequired) {
				HR hR = this.UN;
				IAsyncResult iAsyncResult = base.BeginInvoke(hR, new object[]
				{
					UN,
					NN,
					CN
				});
				return;
			}
			if (NN) {
				this.UN(true, CN);
				return;
			}
			bool id = eav();
		}
		/// <summary>
		/// Does nothing unless tp.CN is true. Otherwise it stops tp and restarts it through eaq,
		/// and when NN is set it then calls A.DM.UN.UN.CN(true) and UN(true).
		/// </summary>
		public void NN(object UN, bool NN, int CN = -1) {
			if (base.InvokeRequired) {
				IR iR = this.NN;
				IAsyncResult iAsyncResult = base.BeginInvoke(iR, new object[]
				{
					UN,
					NN,
					CN
				});
				return;
			}
			if (tp.CN) {
				DN();
				if (NN) {
					eaq(CN);
					A.DM.UN.UN.CN(true);
					A.DM.UN.UN.UN(true);
					return;
				}
				eaq(CN);
			}
		}
		public void NN(string UN) {
			if (base.InvokeRequired) {
				FF fF = this.NN;
				IAsyncResult iAsyncResult = base.BeginInvoke(fF, new object[]
				{
					UN
				});
				return;
			}
			QT.UN(this, UN);
		}
		/// <summary>
		/// Makes the same QT.UN call as NN(string), without switching threads.
		/// </summary>
		public void CN(string UN) {
			QT.UN(this, UN);
		}
		public void UC() {
			QT.NN(this);
		}
		/// <summary>
		/// Hides eight items, then shows zk when the UI language differs from KD.UN(8577), and one
		/// item per subfolder of the executable's folder whose last two characters match a listed
		/// code other than the current language. zr is shown if any item was.
		/// </summary>
		private void NC() {
			this.zk.Visible = false;
			this.zl.Visible = false;
			this.zn.Visible = false;
			this.zm.Visible = false;
			this.zo.Visible = false;
			this.zq.Visible = false;
			this.zp.Visible = false;
			this.zr.Visible = false;
			bool flag = false;
			CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
			if (currentUICulture.TwoLetterISOLanguageName.ToLower() != KD.UN(8577)) {
				this.zk.Visible = true;
				flag = true;
			}
			IEnumerator<string> enumerator = Directory.EnumerateDirectories(Path.GetDirectoryName(Application.ExecutablePath)).GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					string current = enumerator.Current;
					// Uses the last two characters of each full path, whatever the rest of the
					// folder name is.
					string text = current.Substring(current.Length - 2, 2);
					// This comparison is case-sensitive, unlike the lowercased check above.
					if (!text.Equals(currentUICulture.TwoLetterISOLanguageName)) {
						if (text == KD.UN(8582)) {
							this.zl.Visible = true;
							flag = true;
						} else {
							if (text == KD.UN(8587)) {
								this.zn.Visible = true;
								flag = true;
							} else {
								if (text == KD.UN(8592)) {
									this.zm.Visible = true;
									flag = true;
								} else {
									if (text == KD.UN(8597)) {
										this.zq.Visible = true;
										flag = true;
									} else {
										if (text == KD.UN(8602)) {
											this.zp.Visible = true;
											flag = true;
										}
									}
								}
							}
						}
					}
				}
			} finally {
				if (enumerator != null) {
					enumerator.Dispose();
				}
			}
			this.zr.Visible = flag;
		}
		/// <summary>
		/// Reapplies three MJ.UN values to tp after EC; CN is passed inverted, as in ebd.
		/// </summary>
		private void CC() {
			this.EC();
			tp.NN(MJ.UN.NN);
			tp.CN(!MJ.UN.CN);
			tp.UN(MJ.UN.MN);
		}
		private void AN(object UN, EventArgs NN) {
			WH.UN.UN(this, UN.ToString());
		}
		/// <summary>
		/// True registers a TCP channel on port MJ.UN.XC that rejects remote requests, publishes
		/// the remoting type as a SingleCall service, creates FL and starts AL's task with a
		/// cancellation token. On any failure, the pieces already made are cancelled, awaited and
		/// unregistered, leaving uf null so ZN tries again on the next apply.
		/// </summary>
		public void MN(bool UN) {
			if (UN) {
				try {
					IDictionary channelProperties = new Hashtable();
					channelProperties["port"] = MJ.UN.XC;
					channelProperties["rejectRemoteRequests"] = true;
					BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
					// Low limits which types the binary formatter will deserialize for incoming
					// calls.
					serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
					this.uf = new TcpChannel(channelProperties, new BinaryClientFormatterSinkProvider(), serverProvider);
					ChannelServices.RegisterChannel(this.uf, false);
					RemotingConfiguration.RegisterWellKnownServiceType(typeof(ZalriDor.Voice.VoiceRemoting), KD.UN(8607), WellKnownObjectMode.SingleCall);
					this.ug = new FL();
					bool id = this.ug.UN(KD.UN(8607));
					this.ui = new CancellationTokenSource();
					this.uh = new AL(MJ.UN.CC);
					this.uj = this.uh.UN(this.ui.Token);
					return;
				} catch (Exception ex) {
					Console.WriteLine(KD.UN(8636), ex.Message);
					if (this.ui != null) {
						this.ui.Cancel();
					}
					if (this.uh != null) {
						this.uh.UN();
					}
					if (this.uj != null) {
						this.uj.Wait();
					}
					this.uj = null;
					this.uh = null;
					if (this.uf != null) {
						try {
							ChannelServices.UnregisterChannel(this.uf);
						} catch {
						}
						this.uf = null;
					}
					return;
				}
			}
			// Shutdown: cancels the token, stops AL, waits for its task, then releases FL and
			// unregisters the channel; errors are ignored.
			try {
				if (this.uh != null) {
					this.ui.Cancel();
					this.uh.UN();
					// A faulted task is not waited on, and uj keeps its reference in that case.
					if (!this.uj.IsFaulted) {
						this.uj.Wait();
						this.uj = null;
					}
					this.uh = null;
				}
				if (this.ug != null) {
					this.ug.UN();
					this.ug = null;
				}
				if (this.uf != null) {
					ChannelServices.UnregisterChannel(this.uf);
					this.uf = null;
				}
			} catch {
			}
		}
		private void MC() {
		}
		private void EC() {
		}
		/// <summary>
		/// Sets Aborting, closes remoting, stops tp and the three timers, and saves the window
		/// geometry. The window is restored to Normal first, so the stored values are the normal
		/// bounds rather than the minimized or maximized ones. EN(false) runs last unless ut is
		/// set.
		/// </summary>
		private void RC() {
			this.Aborting = true;
			this.MN(false);
			this.DN();
			if (this.aac != null) {
				this.aac.Stop();
				this.aac.Enabled = false;
			}
			if (this.aad != null) {
				this.aad.Stop();
				this.aad.Enabled = false;
			}
			if (this.aae != null) {
				this.aae.Stop();
				this.aae.Enabled = false;
			}
			WH.UN.YN();
			WH.UN.AN();
			if (this.WindowState != FormWindowState.Normal) {
				this.WindowState = FormWindowState.Normal;
			}
			MJ.UN.UN = this.Location;
			MJ.UN.NN = this.MinimumSize;
			MJ.UN.UN = this.Size;
			MJ.UN.EN();
			LG.UN.NN();
			DO.UN.CN();
			if (tt != null) {
				tt.CN();
			}
			if (tu != null) {
				tu.CN();
			}
			if (tv != null) {
				tv.CN();
			}
			WH.UN.UN(false);
			if (tp != null) {
				tp.CN();
				tp.FN();
				tp.UN();
			}
			if (!ut) {
				EN(false);
			}
		}
		/// <summary>
		/// If UseEmbedded is set, the AnnounceInfo is shown in IG, and BrowserUrl is opened only if
		/// that throws; otherwise BrowserUrl is opened directly. A null result or any outer error
		/// does nothing.
		/// </summary>
		private void EN(bool UN) {
			try {
				AnnounceInfo announceInfo = FMN.UN(LJ.aje, Application.ProductVersion, MJ.UN.TC, UN);
				if (announceInfo != null) {
					if (announceInfo.UseEmbedded) {
						try {
							IG iG = new IG();
							iG.UN(announceInfo);
							iG.ShowDialog();
							return;
						} catch {
							IF.UN(this, announceInfo.BrowserUrl);
							return;
						}
					}
					IF.UN(this, announceInfo.BrowserUrl);
				}
			} catch {
			}
		}
		private void XN(object UN, EventArgs NN) {
			// ebd already toggles wl; xf copies the result, and wl is set again to match.
			this.xf.Checked = ebd();
			this.wl.Checked = this.xf.Checked;
			this.wl.Invalidate();
		}
		private void FN(object UN, EventArgs NN) {
			// Toggles xh first, so CN(bool) receives the new value.
			this.xh.Checked = !this.xh.Checked;
			this.CN(this.xh.Checked);
		}
		private void UN(object UN, MouseEventArgs NN) {
			YC();
		}
		private void YC() {
			Visible = true;
			WindowState = FormWindowState.Normal;
			base.BringToFront();
		}
		/// <summary>
		/// When PC is off, the window goes through a minimize and restore before aae starts; JN
		/// stops aae and then calls JC.
		/// </summary>
		private void AC() {
			if (!MJ.UN.PC) {
				WindowState = FormWindowState.Minimized;
				WindowState = FormWindowState.Normal;
			}
			this.aae.Enabled = true;
			this.aae.Start();
		}
		private void JN(object UN, EventArgs NN) {
			this.aae.Stop();
			this.aae.Enabled = false;
			JC();
		}
		private void XC() {
			this.aac.Enabled = true;
			this.aac.Start();
		}
		/// <summary>
		/// Shows HT modally; any exception from creating or showing it is ignored.
		/// </summary>
		public void FC() {
			try {
				HT hT = new HT();
				DialogResult result = hT.ShowDialog(this);
			} catch {
			}
		}
	}
}
