/*
 * Edits the hotkey and push-to-talk preferences held in MJ.UN through pairs of check boxes and key
 * text boxes, with Apply, Revert and Defaults buttons. LoadSettings copies the stored values into
 * the controls under the isLoading guard, so the change handlers that fire while it runs do not
 * mark the page dirty. UpdateDirtyState then compares every control with its stored value and
 * enables Apply and Revert only while something differs. NN writes the controls back, and
 * ApplySettings follows it with JF.UN.KN() when voiceEngine.CN is true. Hiding the control clears
 * isLoaded so the next show reloads, and Validating applies pending edits while the page is
 * visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace A{public partial class GB:UserControl,ZB{private SN voiceEngine;private WF mainForm;private bool isDirty;private bool isLoaded;private bool isLoading=true;private System.ComponentModel.IContainer
components;private Label titleLabel;private QM talkKeyButton;private TextBox talkKeyTextBox;private
CheckBox talkKeyCheckBox;private CheckBox talkSoundCheckBox;private AB talkSoundList;private QM defaultsButton;private QM
revertButton;private QM applyButton;private CheckBox talkSoundOptionCheckBox;private Label talkSoundOptionLabel;private Label talkSoundLabel;private Panel contentPanel;private QM optionsButton;private QM hotkeysButton;private Label
hintLabel;private QM listenKeyButton;private TextBox listenKeyTextBox;private CheckBox listenKeyCheckBox;private
CheckBox directInputCheckBox;private QM muteKeyButton;private TextBox muteKeyTextBox;private CheckBox muteKeyCheckBox;private
QM bypassKeyButton;private TextBox bypassKeyTextBox;private CheckBox bypassKeyCheckBox;private QM timeKeyButton;private
TextBox timeKeyTextBox;private CheckBox timeKeyCheckBox;private CheckBox clock24CheckBox;private CheckBox presetAudioCheckBox;private Label clock24Label;public GB(SN UN,WF NN){InitializeComponent();voiceEngine=UN;mainForm=NN;LoadSettings();}public
bool NN(){MJ.UN.FN=talkKeyCheckBox.Checked?string.Empty!=talkKeyTextBox.Text:false;MJ.UN.YN=talkKeyTextBox.Text;MJ.UN.JN=bypassKeyCheckBox.Checked&&bypassKeyTextBox.Text.Length>0;MJ.UN.AN=bypassKeyTextBox.Text;MJ.UN.TN=muteKeyCheckBox.Checked&&
muteKeyTextBox.Text.Length>0;MJ.UN.XN=muteKeyTextBox.Text;MJ.UN.BN=timeKeyCheckBox.Checked&&
timeKeyTextBox.Text.Length>0;MJ.UN.PN=timeKeyTextBox.Text;MJ.UN.WN=clock24CheckBox.Checked;MJ.UN.IN=listenKeyCheckBox.Checked
&& listenKeyTextBox.Text.Length>0;MJ.UN.HN=listenKeyTextBox.Text;MJ.UN.DC=!directInputCheckBox.Checked;MJ.UN.WC=talkSoundCheckBox.Checked;if(talkSoundList.NN.Count>0)MJ.UN.MN=(talkSoundList.CN as AT).UN;MJ.UN.SC=talkSoundOptionCheckBox.Checked;MJ.UN.OC=presetAudioCheckBox.Checked;return true;
}private void LoadSettings(){isLoading=true;isDirty=false;talkKeyCheckBox.Checked=
MJ.UN.FN?string.Empty!=MJ.UN.YN:false;talkKeyTextBox.Text=MJ.UN.YN;talkKeyButton.Enabled=talkKeyCheckBox.Checked;talkKeyTextBox.Enabled=talkKeyCheckBox.Checked;bypassKeyCheckBox.Checked=MJ.UN.JN;bypassKeyTextBox.Text=MJ.UN.AN;bypassKeyButton.Enabled=bypassKeyCheckBox.Checked;bypassKeyTextBox.Enabled=bypassKeyCheckBox.Checked;muteKeyCheckBox.Checked=MJ.UN.TN;muteKeyTextBox.Text=MJ.UN.XN;muteKeyButton.Enabled=muteKeyCheckBox.Checked;muteKeyTextBox.Enabled=muteKeyCheckBox.Checked;timeKeyCheckBox.Checked=MJ.UN.BN;timeKeyTextBox.Text=MJ.UN.PN;timeKeyButton.Enabled=timeKeyCheckBox.Checked;timeKeyTextBox.Enabled=timeKeyCheckBox.Checked;clock24CheckBox.Checked=MJ.UN.WN;clock24CheckBox.Enabled=timeKeyCheckBox.Checked;clock24Label.ForeColor=clock24CheckBox.Enabled?Color.White:Color.Gray;listenKeyCheckBox.Checked=MJ.UN.IN;listenKeyTextBox.Text=MJ.UN.HN;listenKeyButton.Enabled=listenKeyCheckBox.Checked;listenKeyTextBox.Enabled=listenKeyCheckBox.Checked;directInputCheckBox.Checked=!MJ.UN.DC;FillSoundList(talkSoundList);talkSoundCheckBox.Checked=MJ.UN.WC;talkSoundOptionCheckBox.Checked=MJ.UN.SC;talkSoundList.Enabled=talkSoundCheckBox.Checked;talkSoundCheckBox.Enabled=talkKeyCheckBox.Checked;talkSoundLabel.ForeColor=talkSoundCheckBox.Enabled?Color.White:Color.Gray;talkSoundList.Enabled=talkKeyCheckBox.Checked;talkSoundOptionCheckBox.Enabled=talkKeyCheckBox.Checked&&
talkSoundCheckBox.Checked;talkSoundOptionLabel.ForeColor=talkSoundOptionCheckBox.Enabled?Color.White:Color.Gray;if(talkSoundList.NN.Count>0){talkSoundList.SelectedIndex=0;int index=0;while(index<talkSoundList.NN.Count){if((talkSoundList.NN[index]as AT).UN==MJ.UN.MN){talkSoundList.SelectedIndex=index;break;
}index++;}}presetAudioCheckBox.Checked=MJ.UN.OC;applyButton.Enabled=false;revertButton.Enabled=false;isLoaded=true;isLoading=false;}private
void FillSoundList(AB list){talkSoundList.NN.Clear();foreach(AT item in YT.UN.edb()){if(item.Loaded)talkSoundList.NN.Add(item);}
}private void UpdateDirtyState(){if(!isLoading){isDirty=MJ.UN.FN!=talkKeyCheckBox.Checked;isDirty=isDirty||MJ.UN.YN!=talkKeyTextBox.Text;isDirty=isDirty||MJ.UN.JN!=bypassKeyCheckBox.Checked;isDirty=isDirty||MJ.UN.AN!=
bypassKeyTextBox.Text;isDirty=isDirty||MJ.UN.TN!=muteKeyCheckBox.Checked;isDirty=isDirty||MJ.UN.XN!=
muteKeyTextBox.Text;isDirty=isDirty||MJ.UN.BN!=timeKeyCheckBox.Checked;isDirty=isDirty||MJ.UN.PN!=
timeKeyTextBox.Text;isDirty=isDirty||MJ.UN.WN!=clock24CheckBox.Checked;isDirty=isDirty||MJ.UN.IN!=
listenKeyCheckBox.Checked;isDirty=isDirty||MJ.UN.HN!=listenKeyTextBox.Text;isDirty=isDirty||MJ.UN.DC!=!directInputCheckBox.Checked;isDirty=isDirty||MJ.UN.WC!=
talkSoundCheckBox.Checked;isDirty=isDirty||MJ.UN.SC!=talkSoundOptionCheckBox.Checked;if(talkSoundList.NN.Count>0){isDirty=isDirty||MJ.UN.MN!=
(talkSoundList.CN as AT).UN;}isDirty=isDirty||MJ.UN.OC!=presetAudioCheckBox.Checked;applyButton.Enabled=isDirty;revertButton.Enabled=isDirty;}}private void ApplySettings(){bool saved=
NN();if(null!=voiceEngine){if(voiceEngine.CN){JF.UN.KN();}}isDirty=false;applyButton.Enabled=false;revertButton.Enabled=false;}private void OnTalkKeyCheckedChanged(object sender,EventArgs
e){talkKeyTextBox.Enabled=talkKeyCheckBox.Checked;talkKeyButton.Enabled=talkKeyCheckBox.Checked;talkSoundCheckBox.Enabled=
talkKeyCheckBox.Checked;talkSoundLabel.ForeColor=talkSoundCheckBox.Enabled?Color.White:Color.Gray;talkSoundList.Enabled=
talkKeyCheckBox.Checked;talkSoundOptionCheckBox.Enabled=talkKeyCheckBox.Checked&&talkSoundCheckBox.Checked;
// The talk key box also gates the sound controls: the sound check box and list follow it, and the
// sound option check box is enabled only when both the talk key and sound boxes are checked. For
// example, talk key on with sound off leaves the option disabled and its label gray. Every handler
// ends by recomputing the dirty state so Apply and Revert follow the edit.
talkSoundOptionLabel.ForeColor=talkSoundOptionCheckBox.Enabled?Color.White:Color.Gray;UpdateDirtyState();}private void OnBypassKeyCheckedChanged(object
sender,EventArgs e){bypassKeyTextBox.Enabled=bypassKeyCheckBox.Checked;bypassKeyButton.Enabled=bypassKeyCheckBox.Checked;UpdateDirtyState();}private void OnMuteKeyCheckedChanged(object
sender,EventArgs e){muteKeyTextBox.Enabled=muteKeyCheckBox.Checked;muteKeyButton.Enabled=muteKeyCheckBox.Checked;UpdateDirtyState();}private void OnTimeKeyCheckedChanged(object sender,EventArgs e){timeKeyTextBox.Enabled=timeKeyCheckBox.Checked;timeKeyButton.Enabled=timeKeyCheckBox.Checked;clock24CheckBox.Enabled=timeKeyCheckBox.Checked;clock24Label.ForeColor=timeKeyCheckBox.Checked?Color.White:Color.Gray;UpdateDirtyState();}
/// <summary>
/// Each key button opens PromptForKey with the current text, and the box keeps its old text unless
/// the IK dialog closes with OK; the dialog is disposed after its result is read. NoDirectInput is
/// set from the inverse of the direct-input box as it stands on screen, not from the saved DC,
/// matching how NN stores DC inverted. When NN saves, an on flag is true only if its box is checked
/// and its text is non-empty, so a checked mute box with empty text saves TN false. The sound ID is
/// written only when the list has items. On load the selection falls back to item 0 when no loaded
/// AT has a matching UN.
/// </summary>
private void OnSettingChanged(object sender,EventArgs e){UpdateDirtyState();}private void OnTalkKeyButtonClick(object sender,EventArgs
e){talkKeyTextBox.Text=PromptForKey(talkKeyTextBox.Text);UpdateDirtyState();}private void OnBypassKeyButtonClick(object sender,EventArgs e){bypassKeyTextBox.Text=PromptForKey(bypassKeyTextBox.Text);UpdateDirtyState();
}private void OnMuteKeyButtonClick(object sender,EventArgs e){muteKeyTextBox.Text=PromptForKey(muteKeyTextBox.Text);UpdateDirtyState();}private void OnTimeKeyButtonClick(object
sender,EventArgs e){timeKeyTextBox.Text=PromptForKey(timeKeyTextBox.Text);UpdateDirtyState();}private string PromptForKey(string key){IK
keyDialog=new IK();keyDialog.TopMost=true;keyDialog.TopLevel=true;keyDialog.NoDirectInput=!directInputCheckBox.Checked;keyDialog.UN=voiceEngine;keyDialog.UN=key;if(DialogResult.OK==keyDialog.ShowDialog(this))
key=keyDialog.UN;keyDialog.Dispose();return
key;}private void OnOptionsButtonClick(object sender,EventArgs e){mainForm.AN();}private void OnHotkeysButtonClick(object sender,EventArgs
e){mainForm.YN();}private void OnListenKeyCheckedChanged(object sender,EventArgs e){UpdateDirtyState();listenKeyTextBox.Enabled=listenKeyCheckBox.Checked;listenKeyButton.Enabled=
listenKeyCheckBox.Checked;}private void OnListenKeyButtonClick(object sender,EventArgs e){listenKeyTextBox.Text=PromptForKey(listenKeyTextBox.Text);UpdateDirtyState();
}private void OnTalkSoundCheckedChanged(object sender,EventArgs e){UpdateDirtyState();talkSoundList.Enabled=talkSoundCheckBox.Checked;talkSoundOptionCheckBox.Enabled=talkKeyCheckBox.Checked&&talkSoundCheckBox.Checked;talkSoundOptionLabel.ForeColor=talkSoundOptionCheckBox.Enabled?Color.White:Color.Gray;}private void OnSoundSelectionChanged(object
sender,EventArgs e){UpdateDirtyState();}private void OnDefaultsButtonClick(object sender,EventArgs e){if(A.BL.UN(this,IP.DEFAULT_PREFS,IP.DEFAULT_PREFS_TITLE,
MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation)==DialogResult.Yes){MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.TalkKeyOn);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.TalkKeyValue);
// Runs only after the user answers Yes to the defaults prompt; each preference key below is passed
// to MJ.UN.UN in turn. The keys cover the talk, bypass, mute, time and listen keys with their on
// flags, direct input, the talk sound flag and ID, the 24-hour clock and preset switch audio.
MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.BypassKeyOn);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.BypassKeyValue);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.MuteKeyOn);
MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.MuteKeyValue);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.KMCCurTimeOn);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.KMCCurTimeValue);
MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.KMListenOn);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.KMListenValue);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.NoDirectInput);
// This path bypasses NN and ApplySettings, so JF.UN.KN() is not called here. LoadSettings below
// rereads MJ.UN into the controls and leaves Apply and Revert disabled.
MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.PTTSoundOn);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.PTTSoundID);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.Use24HourClock);MJ.UN.UN(ZalriDor.VoiceMorph.PrefKey.PresetSwitchAudio);
// Revert does nothing unless isDirty is set. It reloads the stored values over the edits and calls
// JF.UN.KN() when the engine's CN flag is set, the same step ApplySettings takes, then disables
// both buttons. OnVisibleChanged and OnValidating below tie loading and saving to whether the page
// is shown. Hiding clears isLoaded so the next show reloads, and validation while the page is
// visible and dirty applies the edits rather than dropping them.
LoadSettings();}}private void OnRevertButtonClick(object sender,EventArgs e){if(isDirty){LoadSettings();if(null!=voiceEngine){if(voiceEngine.CN){JF.UN.KN();}}isDirty=false;applyButton.Enabled=false;
revertButton.Enabled=false;}}private void OnApplyButtonClick(object sender,EventArgs e){ApplySettings();}private void
OnVisibleChanged(object sender,EventArgs e){if(Visible){if(!isLoaded){LoadSettings();}}else{isLoaded=false;}}private void OnValidating(object sender,CancelEventArgs e){if(isDirty){if(Visible){ApplySettings();}}}public void
UN(){LoadSettings();}private void OnDirectInputChanged(object sender,EventArgs e){UpdateDirtyState();}private void OnClockChanged(object sender,EventArgs
e){UpdateDirtyState();}private void OnPresetAudioChanged(object sender,EventArgs e){UpdateDirtyState();}protected override void Dispose(bool
disposing){if(disposing){if(null!=components){components.Dispose();}}base.Dispose(disposing);}}}
