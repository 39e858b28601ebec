/*
 * Provides the main voice-changing panel as a UserControl. It mirrors state set by the owning
 * VoiceMorphForm (morph, listen, mute, push-to-talk, volumes, equalizer gains, profile) into its
 * controls, and forwards user actions back to that form through GetMainForm. Each pitch and timbre
 * slider is paired with a numeric box and kept in step by one-way reentrancy flags. The shared
 * suppressNotify flag lets public setters move controls without reporting the change back to the
 * form. The sound-effect and background dialogs are created in the constructor and get volume,
 * play state and accent color from here. Plugin toolbar buttons are inserted before a named
 * separator and tracked by name so they can be removed together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dialogs;
using ns22;
using PresetDialogs;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Properties;

namespace MainWindowParts
{
	/// <summary>
	/// Nearly every handler and several setters call GetMainForm() and use the result at once, so
	/// the control must be hosted inside a VoiceMorphForm before the user touches it or the volume
	/// setters run. The two dialogs, the reentrancy flags and the plugin name list all live here
	/// for the control's whole lifetime.
	/// </summary>
	public class StandardGUI : UserControl
	{
		/// <summary>
		/// The three "FromSlider" flags are set while a slider handler writes its numeric box, and
		/// the three "Slider" flags are set while a numeric handler writes its slider. Trace for
		/// pitch: dragging the slider sets updatingPitchFromSlider and writes numericPitch.
		/// numericPitch_ValueChanged then sets updatingPitchSlider and writes sliderPitch back. Any
		/// echo from the slider returns at once because updatingPitchFromSlider is still set, so
		/// the loop stops after one round trip.
		/// </summary>
		private bool updatingPitchFromSlider;
		private bool updatingTimbreFromSlider;
		/// <summary>
		/// The strength pair needs no scaling: the slider's 0 to 100 is copied into the box as a
		/// whole number, and the box value is cast back to int for the slider.
		/// </summary>
		private bool updatingStrengthFromSlider;
		/// <summary>
		/// Checked only by numericPitch_ValueChanged. It is cleared after the form has been
		/// notified, so any slider echo raised during the form call is also ignored.
		/// </summary>
		private bool updatingPitchSlider;
		private bool updatingTimbreSlider;
		private bool updatingStrengthSlider;
		/// <summary>
		/// Set by public setters such as SetPitchValue, SelectProfile and the Eq*Gain properties.
		/// While it is set, the change handlers still sync sliders and tooltips but skip calling
		/// the main form, so pushing values in from outside does not report them back.
		/// </summary>
		private bool suppressNotify;
		/// <summary>
		/// Set while the profile combo is rebuilt or reverted, so the selection changes made then
		/// do not load a profile or open the profile dialog.
		/// </summary>
		private bool loadingProfiles;
		/// <summary>
		/// Built once in the constructor and never replaced. ShowSoundEffectsDialog reuses this
		/// same instance on every show, and Dispose(true) releases it.
		/// </summary>
		private SoundEffectsDialog soundEffectsDialog;
		/// <summary>
		/// The selecting* flags mark programmatic combo selections made by SelectSoundEffect,
		/// SelectBackground and SelectVoice. They tell the matching SelectedIndexChanged handler to
		/// skip the work done only for user picks.
		/// </summary>
		private bool selectingSoundEffect;
		/// <summary>
		/// Like soundEffectsDialog, this is created once in the constructor, reused by
		/// ShowBackgroundsDialog and released only in Dispose(true).
		/// </summary>
		private BackgroundsDialog backgroundsDialog;
		private bool selectingBackground;
		private bool selectingVoice;
		/// <summary>
		/// Owns the ToolTip built in InitializeComponent. Dispose releases it only when disposing
		/// is true.
		/// </summary>
		private IContainer components;
		private ToolStrip toolStripMorph;
		private StatusStrip statusStripMorph;
		/// <summary>
		/// Its panel minimum sizes are set in StandardGUI_Load, not in InitializeComponent.
		/// </summary>
		private SplitContainer splitContainerMain;
		private Panel panelFill;
		private Panel panelRight;
		/// <summary>
		/// Its Color_2 is one of the five panel headers that ApplyAccentColor retints.
		/// </summary>
		private BackingPanel panelVoiceBack;
		private GClass136 panelImage;
		private Label labelVoiceList;
		private Button buttonUpdateAlias;
		private BackingPanel panelBackTweakVoice;
		private Label labelPitchAndTimbre;
		private GClass136 panelVUMeter;
		/// <summary>
		/// Handed out through VuMeter. The designer sets its Ceiling to 32000 and both trace values
		/// to 0.
		/// </summary>
		private DualPlotControl morphVUMeter1;
		private BackingPanel panelBackSound;
		/// <summary>
		/// This box, not the slider, is what matters for pitch. Only its ValueChanged handler
		/// notifies the form, and the slider just mirrors it in hundredths.
		/// </summary>
		private NumericUpDown numericPitch;
		private BackingPanel panelBackEQ;
		private BackingPanel panelBackVoiceFX;
		private Label labelEQ;
		private Label labelVoiceEffects;
		private Label labelSounds;
		/// <summary>
		/// Its Event_0, DoCustomAction and FocusOnControl events are wired to OnAliasSelected,
		/// OnAliasCustomAction and OnAliasFocusRequest.
		/// </summary>
		private BackgroundTree treeAlias;
		private GClass137 horizSliderTickPanelPitch;
		private Label labelPitch;
		private GroupPanel customGroupBox1;
		private NumericUpDown numericTimbreStrength;
		private NumericUpDown numericTimbreShift;
		private MorphSlider sliderTimbreStrength;
		private Label labelTimbreStrength;
		/// <summary>
		/// Runs from -100 to 100, and OnTimbreSliderChanged divides that by 100 into the shift box.
		/// </summary>
		private MorphSlider sliderTimbre;
		private Label labelTimbre;
		private GClass137 horizSliderTickPanelTimbreStrength;
		private GClass137 horizSliderTickPanelTimbreShift;
		/// <summary>
		/// Splits the pitch and timbre panel from the sound and VU meter area. Its minimum sizes
		/// are set at load.
		/// </summary>
		private SplitContainer splitContainerFill;
		/// <summary>
		/// A sorted drop-down list. Its change handler only updates the sound-effects dialog; it
		/// never notifies the form.
		/// </summary>
		private ComboBox comboSFX;
		private MorphSlider sliderSFXVolume;
		private Button buttonSFXManager;
		/// <summary>
		/// Sorted like comboSFX. Its change handler, unlike comboSFX's, always notifies the form
		/// first.
		/// </summary>
		private ComboBox comboBoxBackground;
		private Button buttonBackgroundManage;
		private MorphSlider sliderBackgroundVolume;
		private EqTickPanel eqTickPanel1;
		/// <summary>
		/// The ten band sliders are vertical (Horizontal is false) and start at 0. Each reports
		/// through its own OnEq*Changed handler.
		/// </summary>
		private MorphSlider eq30;
		private MorphSlider eq60;
		private MorphSlider eq125;
		private MorphSlider eq250;
		private MorphSlider eq500;
		private MorphSlider eq1000;
		private MorphSlider eq2000;
		private MorphSlider eq4000;
		private MorphSlider eq8000;
		private MorphSlider eq16000;
		private Label labelEQ30;
		private Label labelEQ60;
		private Label labelEQ125;
		private Label labelEQ250;
		private Label labelEQ500;
		private Label labelEQ1000;
		private Label labelEQ2000;
		private Label labelEQ4000;
		private Label labelEQ8000;
		private Label labelEQ16000;
		private Button btnDeleteEQ;
		private Button btnAddEQ;
		/// <summary>
		/// Its Enter handler preselects a first entry when nothing is selected, and activating a
		/// node can open the tweak dialog.
		/// </summary>
		private BackgroundTree treeVoiceEffects;
		private CheckBox btnPlayBackground;
		/// <summary>
		/// AutoCheck is off, so its Checked state is written only through PlaySfxChecked. That
		/// write drives the image, the tooltip and the dialog's PlayingEffect.
		/// </summary>
		private CheckBox btnPlaySFX;
		private Button btnResetPitchTimbre;
		private Button btnResetEQ;
		private Button btnTweakVoiceFX;
		private NamePlatePanel namePlatePanel1;
		private Label labelProduct;
		private TitleLabel labelAliasName;
		private CheckBox buttonMorph;
		private CheckBox buttonListen;
		/// <summary>
		/// Shows MuteOn or MuteOff images. The status-bar mute label is updated only by the
		/// MuteChecked setter, not by CheckedChanged.
		/// </summary>
		private CheckBox btnMute;
		private Button btnSetEQ;
		private VoicePictureBox pictureBoxVoice;
		private GroupPanel gbSoundEffects;
		private GroupPanel gbBackgrounds;
		private GradientPanel gradientBackPanel1;
		/// <summary>
		/// Runs from -200 to 200 in hundredths of the pitch box. The box's ValueChanged handler
		/// writes it as value × 100.
		/// </summary>
		private MorphSlider sliderPitch;
		/// <summary>
		/// Holds the fill area and the right panel. StandardGUI_Load sets its minimum sizes and its
		/// initial splitter position of 346.
		/// </summary>
		private SplitContainer splitContainerOtherSide;
		private ToolStripButton toolStripButtonPreferences;
		/// <summary>
		/// ToolStripButton does not check itself on click by default, so its Checked state comes
		/// only from the PushToTalkStatus setter.
		/// </summary>
		private ToolStripButton toolStripButtonPushToTalk;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton toolStripButtonManageAddOns;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonAlarms;
		private ToolStripButton toolStripButtonQuickEffects;
		private ToolStripButton toolStripButtonQuickVoices;
		/// <summary>
		/// AddPluginButton finds this separator by its Name string, not through this field. Its
		/// Name must stay "toolStripSeparatorPlugin" or no plugin buttons are inserted.
		/// </summary>
		private ToolStripSeparator toolStripSeparatorPlugin;
		/// <summary>
		/// Holds plain title strings plus a trailing new-profile entry. SelectProfile casts every
		/// item to string.
		/// </summary>
		private ToolStripComboBox toolStripComboProfile;
		private ToolStripLabel toolStripLabelProfile;
		private ToolStripButton toolStripButtonVoiceDoctor;
		/// <summary>
		/// One tooltip component serves every control. ShowAlways is on, and the EQ band tooltips
		/// are rewritten on each value change.
		/// </summary>
		private ToolTip toolTip;
		private ToolStripStatusLabel toolStripStatusVoiceCount;
		/// <summary>
		/// The designer gives it a red foreground. It switches to the normal text color only when
		/// PushToTalkStatus is set to false.
		/// </summary>
		private ToolStripStatusLabel toolStripStatusPPT;
		private ToolStripStatusLabel toolStripStatusSFXCount;
		/// <summary>
		/// Starts red from the designer until MuteChecked is first assigned.
		/// </summary>
		private ToolStripStatusLabel toolStripStatusMute;
		private ToolStripStatusLabel toolStripStatusBuffer;
		private ToolStripButton toolStripButtonHelp;
		/// <summary>
		/// SelectVoice casts every item to PresetItem, so only PresetItem objects may be added
		/// here.
		/// </summary>
		private ComboBox comboBoxVoice;
		private ToolStripStatusLabel toolStripStatusLabelStereo;
		/// <summary>
		/// Defaults to the same maroon the designer code gives panels, sliders and trees, so
		/// nothing changes until AccentColor is assigned.
		/// </summary>
		private Color accentColor = Color.Maroon;
		/// <summary>
		/// Names of plugin buttons already added. It blocks duplicates in AddPluginButton and
		/// drives removal in RemovePluginButtons.
		/// </summary>
		private List<string> pluginButtonNames = new List<string>();

		/// <summary>
		/// The setter only swaps the reference. Any image it replaces stays the caller's to
		/// dispose.
		/// </summary>
		public Image PreviewImage
		{
			get
			{
				return this.pictureBoxVoice.Image;
			}
			set
			{
				this.pictureBoxVoice.Image = value;
			}
		}
	
		/// <summary>
		/// Reads and writes the title label's String_0, which the designer seeds with a bracketed
		/// placeholder.
		/// </summary>
		public string AliasName
		{
			get
			{
				return this.labelAliasName.String_0;
			}
			set
			{
				this.labelAliasName.String_0 = value;
			}
		}
	
		/// <summary>
		/// The new modifier hides Control.ProductName. Code holding this object as a Control or
		/// UserControl gets the base property, not the label text.
		/// </summary>
		public new string ProductName
		{
			get
			{
				return this.labelProduct.Text;
			}
			set
			{
				this.labelProduct.Text = value;
			}
		}
	
		/// <summary>
		/// The setter refreshes the image itself because CheckedChanged does not fire when the
		/// assigned value equals the current one.
		/// </summary>
		public bool MorphChecked
		{
			get
			{
				return this.buttonMorph.Checked;
			}
			set
			{
				this.buttonMorph.Checked = value;
				// If the assignment above did raise CheckedChanged, that handler already swapped
				// the image. This block then disposes that image and loads a fresh one.
				if (this.buttonMorph.Image != null)
				{
					this.buttonMorph.Image.Dispose();
					this.buttonMorph.Image = null;
				}
				this.UpdateMorphImage();
			}
		}
		
		/// <summary>
		/// Same pattern as MorphChecked, applied to the listen toggle and its on and off images.
		/// </summary>
		public bool ListenChecked
		{
			get
			{
				return this.buttonListen.Checked;
			}
			set
			{
				this.buttonListen.Checked = value;
				if (this.buttonListen.Image != null)
				{
					this.buttonListen.Image.Dispose();
					this.buttonListen.Image = null;
				}
				this.UpdateListenImage();
			}
		}
	
		/// <summary>
		/// Returned so the form can fill and query the alias tree directly. The selection,
		/// custom-action and focus events stay wired to handlers in this class.
		/// </summary>
		public BackgroundTree AliasTree
		{
			get
			{
				return this.treeAlias;
			}
		}
		
		public BackgroundTree VoiceEffectsTree
		{
			get
			{
				return this.treeVoiceEffects;
			}
		}
		
		/// <summary>
		/// Exposes the tree hosted in the sound-effects dialog, not one on this panel;
		/// BackgroundsTree below does the same for the backgrounds dialog.
		/// </summary>
		public BackgroundTree SoundEffectsTree
		{
			get
			{
				return this.soundEffectsDialog.EffectsTree;
			}
		}
	
		public BackgroundTree BackgroundsTree
		{
			get
			{
				return this.backgroundsDialog.BackgroundsTree;
			}
		}
	
		public DualPlotControl VuMeter
		{
			get
			{
				return this.morphVUMeter1;
			}
		}
	
		/// <summary>
		/// Besides the toggle, the setter rewrites the status-bar mute label, showing it in red
		/// when muting is on and in the normal text color when it is off.
		/// </summary>
		public bool MuteChecked
		{
			get
			{
				return this.btnMute.Checked;
			}
			set
			{
				this.btnMute.Checked = value;
				if (value)
				{
					this.toolStripStatusMute.Text = Resources.MICROPHONE_MUTE + ": " + Resources.ON;
					this.toolStripStatusMute.ForeColor = Color.Red;
					return;
				}

				this.toolStripStatusMute.Text = Resources.MICROPHONE_MUTE + ": " + Resources.OFF;
				this.toolStripStatusMute.ForeColor = SystemColors.ControlText;
			}
		}
	
		/// <summary>
		/// Only enables or disables the update button. Its click goes to the form's method_164.
		/// </summary>
		public bool UpdateAliasEnabled
		{
			get
			{
				return this.buttonUpdateAlias.Enabled;
			}
			set
			{
				this.buttonUpdateAlias.Enabled = value;
			}
		}
	
		/// <summary>
		/// When the value differs, assigning it raises CheckedChanged. That swaps the play or stop
		/// image and tooltip and updates the dialog's PlayingEffect.
		/// </summary>
		public bool PlaySfxChecked
		{
			get
			{
				return this.btnPlaySFX.Checked;
			}
			set
			{
				this.btnPlaySFX.Checked = value;
			}
		}
	
		/// <summary>
		/// The setter pushes one value to three places: the slider, the sound-effects dialog, and
		/// the main form through method_157. The slider range is 0 to 100.
		/// </summary>
		public int SfxVolume
		{
			get
			{
				return this.sliderSFXVolume.Value2;
			}
			set
			{
				this.sliderSFXVolume.Value2 = value;
				this.soundEffectsDialog.Volume = value;
				VoiceMorphForm voiceMorphForm = this.GetMainForm();
				voiceMorphForm.method_157(this, value);
			}
		}
	
		/// <summary>
		/// When the value changes, assigning it raises btnPlayBackground_CheckedChanged, which
		/// swaps the image and sets the dialog's IsPlaying.
		/// </summary>
		public bool PlayBackgroundChecked
		{
			get
			{
				return this.btnPlayBackground.Checked;
			}
			set
			{
				this.btnPlayBackground.Checked = value;
			}
		}
	
		/// <summary>
		/// Same three-way push as SfxVolume: the slider, then the backgrounds dialog, then the form
		/// through method_206.
		/// </summary>
		public int BackgroundVolume
		{
			get
			{
				return this.sliderBackgroundVolume.Value2;
			}
			set
			{
				this.sliderBackgroundVolume.Value2 = value;
				this.backgroundsDialog.Volume = value;
				VoiceMorphForm voiceMorphForm = this.GetMainForm();
				voiceMorphForm.method_206(this, value);
			}
		}

		/// <summary>
		/// All ten Eq*Gain setters follow the same pattern. suppressNotify is set around the slider
		/// write, so OnEq30Changed only refreshes the tooltip and does not call the form. The
		/// tooltip is then set again in case the value was unchanged and no event fired. Gains
		/// range from -20 to 20, and a value of 5 shows as "30 Гц: +5 дБ".
		/// </summary>
		public int Eq30Gain
		{
			get
			{
				return this.eq30.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq30.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq30, "30 Гц: " + this.FormatGain(value) + " дБ");
			}
		}

		public int Eq60Gain
		{
			get
			{
				return this.eq60.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq60.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq60, "60 Гц: " + this.FormatGain(value) + " дБ");
			}
		}

		public int Eq125Gain
		{
			get
			{
				return this.eq125.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq125.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq125, "125 Гц: " + this.FormatGain(value) + " дБ");
			}
		}
	
		public int Eq250Gain
		{
			get
			{
				return this.eq250.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq250.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq250, "250 Гц: " + this.FormatGain(value) + " дБ");
			}
		}
	
		public int Eq500Gain
		{
			get
			{
				return this.eq500.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq500.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq500, "500 Гц: " + this.FormatGain(value) + " дБ");
			}
		}
	
		public int Eq1kGain
		{
			get
			{
				return this.eq1000.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq1000.Value2 = value;
				this.suppressNotify = false;
				// From 1000 upward the bands are labeled in kilohertz, so this tooltip reads "1
				// кГц" rather than "1000 Гц". The 2k, 4k, 8k and 16k setters follow the same rule.
				this.toolTip.SetToolTip(this.eq1000, "1 кГц: " + this.FormatGain(value) + " дБ");
			}
		}
	
		public int Eq2kGain
		{
			get
			{
				return this.eq2000.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq2000.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq2000, "2 кГц: " + this.FormatGain(value) + " дБ");
			}
		}
	
		public int Eq4kGain
		{
			get
			{
				return this.eq4000.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq4000.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq4000, "4 кГц: " + this.FormatGain(value) + " дБ");
			}
		}
	
		public int Eq8kGain
		{
			get
			{
				return this.eq8000.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq8000.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq8000, "8 кГц: " + this.FormatGain(value) + " дБ");
			}
		}
	
		public int Eq16kGain
		{
			get
			{
				return this.eq16000.Value2;
			}
			set
			{
				this.suppressNotify = true;
				this.eq16000.Value2 = value;
				this.suppressNotify = false;
				this.toolTip.SetToolTip(this.eq16000, "16 кГц: " + this.FormatGain(value) + " дБ");
			}
		}
	
		public ComboBox VoiceComboBox
		{
			get
			{
				return this.comboBoxVoice;
			}
		}
	
		public ComboBox SfxComboBox
		{
			get
			{
				return this.comboSFX;
			}
		}
	
		public ComboBox BackgroundComboBox
		{
			get
			{
				return this.comboBoxBackground;
			}
		}
	
		/// <summary>
		/// Assigning the same color again still reapplies it to every part and repaints.
		/// </summary>
		public Color AccentColor
		{
			get
			{
				return this.accentColor;
			}
			set
			{
				this.accentColor = value;
				this.ApplyAccentColor();
			}
		}
	
		/// <summary>
		/// Stores nothing here; it reads and writes the backgrounds dialog's CustomizeEnabled.
		/// </summary>
		public bool BackgroundsDialogOption
		{
			get
			{
				return this.backgroundsDialog.CustomizeEnabled;
			}
			set
			{
				this.backgroundsDialog.CustomizeEnabled = value;
			}
		}
	
		/// <summary>
		/// Write-only: only the status-bar text is kept, so the count cannot be read back. SfxCount
		/// below works the same way.
		/// </summary>
		public int VoiceCount
		{
			set
			{
				// The count is appended as plain integer text after the localized label and a
				// colon.
				this.toolStripStatusVoiceCount.Text = Resources.VOICES + ": " + value;
			}
		}
	
		public int SfxCount
		{
			set
			{
				this.toolStripStatusSFXCount.Text = Resources.SOUND_EFFECTS + ": " + value;
			}
		}
	
		/// <summary>
		/// Turning push-to-talk on shows the status label in red and checks the toolbar button;
		/// turning it off restores the normal color and unchecks it.
		/// </summary>
		public bool PushToTalkStatus
		{
			set
			{
				// The prefix is written first and exactly one state word is appended, so repeated
				// assignments never build up text.
				this.toolStripStatusPPT.Text = Resources.PUSH_TO_TALK + ": ";
				if (!value)
				{
					this.toolStripStatusPPT.Text += Resources.OFF;
					this.toolStripStatusPPT.ForeColor = SystemColors.ControlText;
					this.toolStripButtonPushToTalk.Checked = false;
					return;
				}

				this.toolStripStatusPPT.Text += Resources.ON;
				this.toolStripStatusPPT.ForeColor = Color.Red;
				this.toolStripButtonPushToTalk.Checked = true;
			}
		}
	
		/// <summary>
		/// Unlike PushToTalkStatus, this has a getter and controls only whether the toolbar button
		/// can be clicked.
		/// </summary>
		public bool PushToTalkEnabled
		{
			get
			{
				return this.toolStripButtonPushToTalk.Enabled;
			}
			set
			{
				this.toolStripButtonPushToTalk.Enabled = value;
			}
		}
	
		/// <summary>
		/// Control.Focused is true only when the dialog form itself holds input focus, so a focused
		/// child inside the dialog does not count.
		/// </summary>
		public bool SoundEffectsDialogFocused
		{
			get
			{
				return this.soundEffectsDialog.Focused;
			}
		}
	
		public bool BackgroundsDialogFocused
		{
			get
			{
				return this.backgroundsDialog.Focused;
			}
		}
	
		/// <summary>
		/// Write-only; it only rewrites the status-bar text to the mono or stereo resource string.
		/// </summary>
		public bool StereoMode
		{
			set
			{
				// Builds the full text each time from the localized audio label and either the
				// mono or the stereo word.
				string text = Resources.AUDIO + ": ";
				if (!value)
				{
					text += Resources.MONO;
				}
				else
				{
					text += Resources.STEREO;
				}
				this.toolStripStatusLabelStereo.Text = text;
			}
		}
	
		/// <summary>
		/// InitializeComponent must run first because both dialogs are built with this control and
		/// read its controls. A new control has no parent, so GetMainForm yields null here.
		/// ShowBackgroundsDialog reassigns the owner each time it shows the dialog.
		/// </summary>
		public StandardGUI()
		{
			this.InitializeComponent();
			this.soundEffectsDialog = new SoundEffectsDialog(this);
			this.backgroundsDialog = new BackgroundsDialog(this);
			this.backgroundsDialog.Owner = this.GetMainForm();
		}
					
		/// <summary>
		/// Takes a ContextMenuStrip, while SetVoiceEffectsContextMenu below takes the older
		/// ContextMenu type and assigns the tree's ContextMenu property.
		/// </summary>
		public void SetAliasContextMenu(ContextMenuStrip menu)
		{
			this.treeAlias.ContextMenuStrip = menu;
		}
	
		public void SetVoiceEffectsContextMenu(ContextMenu menu)
		{
			this.treeVoiceEffects.ContextMenu = menu;
		}
	
		/// <summary>
		/// Attaches the menu to the tree inside the sound-effects dialog. SetBackgroundsContextMenu
		/// does the same for the backgrounds dialog's tree.
		/// </summary>
		public void SetSoundEffectsContextMenu(ContextMenuStrip menu)
		{
			this.soundEffectsDialog.EffectsTree.ContextMenuStrip = menu;
		}
	
		public void SetBackgroundsContextMenu(ContextMenuStrip menu)
		{
			this.backgroundsDialog.BackgroundsTree.ContextMenuStrip = menu;
		}
	
		/// <summary>
		/// Rebuilds the profile list under loadingProfiles. Each title is added, and the one equal
		/// to the saved setting String_24 is selected. If none matches, the first profile is
		/// selected. A "new voice profile..." entry is always appended last. With profiles A and B
		/// and B saved, the items are A, B, New and index 1 is selected. With no profiles, only the
		/// New entry exists and index 0 selects it.
		/// </summary>
		public void RefreshProfiles()
		{
			this.loadingProfiles = true;
			// Clearing the items drops the selection to -1 and can raise SelectedIndexChanged.
			// loadingProfiles, set just above, makes that handler ignore it.
			this.toolStripComboProfile.Items.Clear();
			LearningDataLocator locator = LearningDataLocator.GClass98_0;
			if (locator.LearningProfile_0 != null)
			{
				// The profile collection is enumerated without generics, so each element is cast
				// to LearningProfile.
				IEnumerator enumerator = locator.LearningProfile_0.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						LearningProfile learningProfile = (LearningProfile)enumerator.Current;
						this.toolStripComboProfile.Items.Add(learningProfile.Title);
						// If two profiles share the saved title, the later one wins, because each
						// match overwrites SelectedIndex. With titles A, B, B and B saved, index 2
						// is selected.
						if (learningProfile.Title == AppSettings2.GClass74_0.String_24)
						{
							this.toolStripComboProfile.SelectedIndex = this.toolStripComboProfile.Items.Count - 1;
						}
					}
				}
				finally
				{
					IDisposable disposable;
					if ((disposable = (enumerator as IDisposable)) != null)
					{
						disposable.Dispose();
					}
				}
				// This runs only when profiles exist but none matched. The new-profile entry is
				// not added yet, so index 0 here is always a real profile.
				if (this.toolStripComboProfile.Items.Count > 0 && this.toolStripComboProfile.SelectedIndex < 0)
				{
					this.toolStripComboProfile.SelectedIndex = 0;
				}
			}
			// The entry is appended after the loop, so the Count - 1 indices used inside the loop
			// always point at real profiles.
			this.toolStripComboProfile.Items.Add(Resources.NEW_VOICE_PROFILE + "...");
			// Still -1 only when no profiles were listed, so the new-profile entry at index 0
			// becomes the selection.
			if (this.toolStripComboProfile.SelectedIndex == -1)
			{
				this.toolStripComboProfile.SelectedIndex = 0;
			}
			// Cleared only at the end, so every selection event raised during the rebuild saw
			// loadingProfiles set.
			this.loadingProfiles = false;
		}
	
		/// <summary>
		/// Finds the first item whose text equals the title exactly. If none matches, the current
		/// selection stays. suppressNotify keeps the handler from loading the profile again. The
		/// cast assumes every item is a string, which RefreshProfiles ensures.
		/// </summary>
		public void SelectProfile(string title)
		{
			this.suppressNotify = true;
			// Tracks the position of the current item, because the enumerator gives items and not
			// indices. With items A, B, New and title "B", index 1 is selected.
			int index = 0;
			IEnumerator enumerator = this.toolStripComboProfile.Items.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					string text = (string)enumerator.Current;
					if (text == title)
					{
						// This raises SelectedIndexChanged, which returns at once because
						// suppressNotify is set. So the combo tooltip also keeps its previous
						// description.
						this.toolStripComboProfile.SelectedIndex = index;
						break;
					}
					index++;
				}
			}
			finally
			{
				if (((enumerator as IDisposable)) != null)
				{
					((IDisposable)enumerator).Dispose();
				}
			}
			this.suppressNotify = false;
		}
	
		/// <summary>
		/// A direct cast: it returns null before the control is parented and throws if the parent
		/// form is not a VoiceMorphForm. Almost every handler here depends on it.
		/// </summary>
		public VoiceMorphForm GetMainForm()
		{
			// ParentForm walks up to the containing form, so any VoiceMorphForm that hosts this
			// control works, even through nested containers.
			return (VoiceMorphForm)this.ParentForm;
		}
	
		/// <summary>
		/// Clamps the value to the box's range because NumericUpDown throws when given a value
		/// outside Minimum and Maximum. Pitch runs from -2 to 2, so 3.5 becomes 2. The slider still
		/// follows through numericPitch_ValueChanged; only the call to the form is skipped.
		/// </summary>
		public void SetPitchValue(float value)
		{
			this.suppressNotify = true;
			this.numericPitch.Value = Math.Max(this.numericPitch.Minimum, Math.Min(this.numericPitch.Maximum, (decimal)value));
			this.suppressNotify = false;
		}
	
		public void SetTimbreShiftValue(float value)
		{
			this.suppressNotify = true;
			// Timbre shift is clamped to its box's ±1. For example 1.4 becomes 1.00, and the
			// slider then follows at 100 through the box handler.
			this.numericTimbreShift.Value = Math.Max(this.numericTimbreShift.Minimum, Math.Min(this.numericTimbreShift.Maximum, (decimal)value));
			this.suppressNotify = false;
		}
	
		public void SetTimbreStrengthValue(int value)
		{
			this.suppressNotify = true;
			// Strength is clamped to whatever Minimum and Maximum the box has after its resources
			// are applied.
			this.numericTimbreStrength.Value = Math.Max(this.numericTimbreStrength.Minimum, Math.Min(this.numericTimbreStrength.Maximum, (decimal)value));
			this.suppressNotify = false;
		}
	
		/// <summary>
		/// Control.Refresh invalidates and repaints synchronously, which shows changes that did not
		/// go through the Image setter.
		/// </summary>
		public void RefreshPictureBox()
		{
			this.pictureBoxVoice.Refresh();
		}
	
		/// <summary>
		/// Pushes the accent color into every tinted part: panel headers, tree arrows, all slider
		/// thumbs, the two sound group captions and both dialogs. It then repaints once.
		/// </summary>
		private void ApplyAccentColor()
		{
			this.panelVoiceBack.Color_2 = this.accentColor;
			this.panelBackTweakVoice.Color_2 = this.accentColor;
			this.panelBackSound.Color_2 = this.accentColor;
			this.panelBackVoiceFX.Color_2 = this.accentColor;
			this.panelBackEQ.Color_2 = this.accentColor;
			this.treeAlias.ArrowColor = this.accentColor;
			this.treeVoiceEffects.ArrowColor = this.accentColor;
			this.sliderPitch.ButtonColor = this.accentColor;
			this.sliderTimbre.ButtonColor = this.accentColor;
			this.sliderTimbreStrength.ButtonColor = this.accentColor;
			this.sliderSFXVolume.ButtonColor = this.accentColor;
			this.sliderBackgroundVolume.ButtonColor = this.accentColor;
			this.eq30.ButtonColor = this.accentColor;
			this.eq60.ButtonColor = this.accentColor;
			this.eq125.ButtonColor = this.accentColor;
			this.eq250.ButtonColor = this.accentColor;
			this.eq500.ButtonColor = this.accentColor;
			this.eq1000.ButtonColor = this.accentColor;
			this.eq2000.ButtonColor = this.accentColor;
			this.eq4000.ButtonColor = this.accentColor;
			this.eq8000.ButtonColor = this.accentColor;
			this.eq16000.ButtonColor = this.accentColor;
			this.gbSoundEffects.ForeColor = this.accentColor;
			this.gbBackgrounds.ForeColor = this.accentColor;
			this.soundEffectsDialog.AccentColor = this.accentColor;
			this.backgroundsDialog.AccentColor = this.accentColor;
			// A single Refresh after all the assignments repaints this control and its children
			// together.
			Refresh();
		}
	
		/// <summary>
		/// Clicking the voice picture only hands off to the form's method_118; nothing changes
		/// here.
		/// </summary>
		private void pictureBoxVoice_Click(object sender, EventArgs e)
		{
			VoiceMorphForm voiceMorphForm = this.GetMainForm();
			voiceMorphForm.method_118();
		}
	
		/// <summary>
		/// Disposes the image currently shown before UpdateMorphImage assigns the one for the new
		/// state. The listen and mute handlers below do the same.
		/// </summary>
		private void buttonMorph_CheckedChanged(object sender, EventArgs e)
		{
			if (this.buttonMorph.Image != null)
			{
				this.buttonMorph.Image.Dispose();
				this.buttonMorph.Image = null;
			}
			this.UpdateMorphImage();
		}
	
		private void UpdateMorphImage()
		{
			// Each call loads a new image. Every caller disposes the previous one first, so the
			// toggle never holds more than one image from here.
			if (this.buttonMorph.Checked)
			{
				this.buttonMorph.Image = ImageLoader.smethod_3("ToggleButtonsOn.png");
				return;
			}

			this.buttonMorph.Image = ImageLoader.smethod_3("ToggleButtonsOff.png");
		}
	
		private void buttonListen_CheckedChanged(object sender, EventArgs e)
		{
			if (this.buttonListen.Image != null)
			{
				this.buttonListen.Image.Dispose();
				this.buttonListen.Image = null;
			}
			this.UpdateListenImage();
		}
	
		private void UpdateListenImage()
		{
			if (this.buttonListen.Checked)
			{
				this.buttonListen.Image = ImageLoader.smethod_3("ToggleButtonsOn.png");
				return;
			}
			this.buttonListen.Image = ImageLoader.smethod_3("ToggleButtonsOff.png");
		}
	
		/// <summary>
		/// AutoCheck is off for this box, so a click does not toggle it. The form decides the new
		/// state and writes it back through MorphChecked.
		/// </summary>
		private void buttonMorph_Click(object sender, EventArgs e)
		{
			this.GetMainForm().method_31();
		}
	
		private void buttonListen_Click(object sender, EventArgs e)
		{
			this.GetMainForm().method_32();
		}
	
		/// <summary>
		/// The tree receives whatever the form's method_85 returns for the chosen node.
		/// </summary>
		private bool OnAliasSelected(object sender, BackgroundNode node, bool activated)
		{
			VoiceMorphForm voiceMorphForm = this.GetMainForm();
			// The activated flag is not passed on; the form receives only the node.
			bool flag = voiceMorphForm.method_85(node);
			return flag;
		}
	
		private void btnMute_CheckedChanged(object sender, EventArgs e)
		{
			if (this.btnMute.Image != null)
			{
				this.btnMute.Image.Dispose();
				this.btnMute.Image = null;
			}
			// The image follows Checked, which the form sets through MuteChecked after
			// btnMute_Click asks it to.
			if (!this.btnMute.Checked)
			{
				this.btnMute.Image = ImageLoader.smethod_3("MuteOff.png");
				return;
			}
			this.btnMute.Image = ImageLoader.smethod_3("MuteOn.png");
		}
	
		/// <summary>
		/// Passes the requested state, the opposite of the current check. Because AutoCheck is off,
		/// Checked changes only when the form sets MuteChecked.
		/// </summary>
		private void btnMute_Click(object sender, EventArgs e)
		{
			this.GetMainForm().method_50(!this.btnMute.Checked);
		}
	
		/// <summary>
		/// The slider works in hundredths: its range of -200 to 200 maps to -2.00 to 2.00 in the
		/// box, so 150 becomes 1.50.
		/// </summary>
		private void OnPitchSliderChanged(object sender, int value)
		{
			if (!this.updatingPitchFromSlider)
			{
				this.updatingPitchFromSlider = true;
				// Dividing by 100m keeps the result exact in decimal, so 37 becomes 0.37 with no
				// float rounding.
				this.numericPitch.Value = value / 100m;
				this.updatingPitchFromSlider = false;
			}
		}
	
		private void OnTimbreSliderChanged(object sender, int value)
		{
			if (!this.updatingTimbreFromSlider)
			{
				this.updatingTimbreFromSlider = true;
				// Same hundredths mapping on a narrower range: -100 to 100 becomes -1.00 to 1.00,
				// so -25 becomes -0.25.
				this.numericTimbreShift.Value = value / 100m;
				this.updatingTimbreFromSlider = false;
			}
		}
	
		private void OnTimbreStrengthSliderChanged(object sender, int value)
		{
			if (!this.updatingStrengthFromSlider)
			{
				this.updatingStrengthFromSlider = true;
				// Copied unchanged, so a slider position of 80 puts 80 in the box.
				this.numericTimbreStrength.Value = value;
				this.updatingStrengthFromSlider = false;
			}
		}
	
		/// <summary>
		/// Sets the slider to value × 100, then, unless suppressed, turns the box value into a
		/// factor of 2^value. So 1.00 gives 2.0, -1.00 gives 0.5, and 0 gives 1.0. AudioEngine
		/// method_25 runs before the form gets the factor through method_60, followed by method_63.
		/// </summary>
		private void numericPitch_ValueChanged(object sender, EventArgs e)
		{
			if (!this.updatingPitchSlider)
			{
				this.updatingPitchSlider = true;
				// The box has two decimal places, so the product is already whole before the cast.
				// For example 1.25 gives 125.
				this.sliderPitch.Value2 = (int)(this.numericPitch.Value * 100m);
				if (!this.suppressNotify)
				{
					float pitchFactor = (float)Math.Pow(2.0, (double)this.numericPitch.Value);
					AudioEngine.GClass120_0.method_25();
					VoiceMorphForm voiceMorphForm = this.GetMainForm();
					voiceMorphForm.method_60(this, pitchFactor);
					voiceMorphForm.method_63(this);
				}
				// Cleared only after the form calls, so a pitch write that the form triggers
				// during method_60 or method_63 does not move the slider again.
				this.updatingPitchSlider = false;
			}
		}
	
		/// <summary>
		/// Positive shifts are halved before they are sent and negative shifts pass unchanged;
		/// strength goes from percent to a fraction. A shift of 0.80 with strength 50 sends 0.40
		/// and 0.5, while -0.60 sends -0.60. The strength handler below sends the same pair, so
		/// changing either value resends both.
		/// </summary>
		private void numericTimbreShift_ValueChanged(object sender, EventArgs e)
		{
			if (!this.updatingTimbreSlider)
			{
				this.updatingTimbreSlider = true;
				this.sliderTimbre.Value2 = (int)(this.numericTimbreShift.Value * 100m);
				if (!this.suppressNotify)
				{
					// At the extremes, a shift of -1.00 is sent as -1.0 while 1.00 is sent as 0.5,
					// so the positive side reaches half the magnitude of the negative side.
					float num = (float)this.numericTimbreShift.Value;
					if (num > 0f)
					{
						num /= 2f;
					}
					float strength = (float)this.numericTimbreStrength.Value / 100f;
					AudioEngine.GClass120_0.method_25();
					VoiceMorphForm voiceMorphForm = this.GetMainForm();
					voiceMorphForm.method_61(this, num, strength);
					voiceMorphForm.method_63(this);
				}
				this.updatingTimbreSlider = false;
			}
		}
	
		private void numericTimbreStrength_ValueChanged(object sender, EventArgs e)
		{
			if (!this.updatingStrengthSlider)
			{
				this.updatingStrengthSlider = true;
				// The strength box value is cast to int, matching the slider's whole-number range
				// of 0 to 100.
				this.sliderTimbreStrength.Value2 = (int)this.numericTimbreStrength.Value;
				if (!this.suppressNotify)
				{
					float num = (float)this.numericTimbreShift.Value;
					if (num > 0f)
					{
						num /= 2f;
					}
					float strength = (float)this.numericTimbreStrength.Value / 100f;
					AudioEngine.GClass120_0.method_25();
					VoiceMorphForm voiceMorphForm = this.GetMainForm();
					voiceMorphForm.method_61(this, num, strength);
					voiceMorphForm.method_63(this);
				}
				this.updatingStrengthSlider = false;
			}
		}
	
		/// <summary>
		/// Each assignment raises its box's ValueChanged without suppression when the value
		/// actually changes. The sliders and the form are therefore updated through the normal
		/// handlers, up to three separate notifications.
		/// </summary>
		private void btnResetPitchTimbre_Click(object sender, EventArgs e)
		{
			this.numericPitch.Value = 0;
			this.numericTimbreShift.Value = 0;
			this.numericTimbreStrength.Value = 100;
		}
	
		private void buttonUpdateAlias_Click(object sender, EventArgs e)
		{
			// The form decides what updating the alias means. This control only enables or
			// disables the button through UpdateAliasEnabled.
			this.GetMainForm().method_164();
		}
	
		/// <summary>
		/// Runs for user drags and for programmatic writes. The form's method_130 is called only
		/// when suppressNotify is clear, but the tooltip is always refreshed. The other nine band
		/// handlers differ only in the form method and the label.
		/// </summary>
		private void OnEq30Changed(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				// Each band has its own form method in ascending order: 30 Hz uses method_130, and
				// each band up to 16 kHz uses the next number through method_139.
				this.GetMainForm().method_130(this, value);
			}
			this.toolTip.SetToolTip(this.eq30, "30 Гц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq60Changed(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_131(this, value);
			}
			this.toolTip.SetToolTip(this.eq60, "60 Гц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq125Changed(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_132(this, value);
			}
			this.toolTip.SetToolTip(this.eq125, "125 Гц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq250Changed(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_133(this, value);
			}
			this.toolTip.SetToolTip(this.eq250, "250 Гц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq500Changed(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_134(this, value);
			}
			this.toolTip.SetToolTip(this.eq500, "500 Гц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq1kChanged(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_135(this, value);
			}
			this.toolTip.SetToolTip(this.eq1000, "1 кГц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq2kChanged(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_136(this, value);
			}
			this.toolTip.SetToolTip(this.eq2000, "2 кГц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq4kChanged(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_137(this, value);
			}
			this.toolTip.SetToolTip(this.eq4000, "4 кГц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq8kChanged(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_138(this, value);
			}
			this.toolTip.SetToolTip(this.eq8000, "8 кГц: " + this.FormatGain(value) + " дБ");
		}
	
		private void OnEq16kChanged(object sender, int value)
		{
			if (!this.suppressNotify)
			{
				this.GetMainForm().method_139(this, value);
			}
			this.toolTip.SetToolTip(this.eq16000, "16 кГц: " + this.FormatGain(value) + " дБ");
		}
	
		/// <summary>
		/// Prefixes "+" only for positive gains: 6 gives "+6", -4 gives "-4", and 0 gives "0".
		/// </summary>
		private string FormatGain(int value)
		{
			// value.ToString() formats with the current culture's number rules before the plus
			// sign is added.
			string text = value.ToString();
			if (value > 0)
			{
				text = "+" + text;
			}
			return text;
		}
	
		private void btnResetEQ_Click(object sender, EventArgs e)
		{
			// The reset, add and delete preset buttons all forward the original EventArgs with
			// this control as the sender.
			this.GetMainForm().btnResetEQ_Click(this, e);
		}
	
		private void btnAddEQ_Click(object sender, EventArgs e)
		{
			this.GetMainForm().btnAddEQPreset_Click(this, e);
		}
	
		private void btnDeleteEQ_Click(object sender, EventArgs e)
		{
			this.GetMainForm().btnRemoveEQPreset_Click(this, e);
		}
	
		/// <summary>
		/// Unlike the other EQ buttons, this one passes the button itself as the sender instead of
		/// this control.
		/// </summary>
		private void btnSetEQ_Click(object sender, EventArgs e)
		{
			this.GetMainForm().btnSetEQPreset_Click(this.btnSetEQ, e);
		}
	
		/// <summary>
		/// Opens the tweak dialog only for an activated node whose GClass108_0 is set, and always
		/// reports true to the tree.
		/// </summary>
		private bool OnVoiceEffectSelected(object sender, BackgroundNode node, bool activated)
		{
			if (node != null && node.GClass108_0 != null && activated)
			{
				// A new EventArgs is built because no click event exists to pass on. Tree
				// activation and the tweak button reach the same form handler.
				this.GetMainForm().btnTweakPostFX_Click(this, new EventArgs());
			}
			return true;
		}
	
		private void btnTweakVoiceFX_Click(object sender, EventArgs e)
		{
			this.GetMainForm().btnTweakPostFX_Click(this, e);
		}
	
		/// <summary>
		/// Swaps the play or stop image and tooltip to match the new state, then mirrors the state
		/// into the sound-effects dialog.
		/// </summary>
		private void btnPlaySFX_CheckedChanged(object sender, EventArgs e)
		{
			if (this.btnPlaySFX.Image != null)
			{
				this.btnPlaySFX.Image.Dispose();
				this.btnPlaySFX.Image = null;
			}
			if (!this.btnPlaySFX.Checked)
			{
				this.btnPlaySFX.Image = ImageLoader.smethod_3("PlayButton16.png");
				this.toolTip.SetToolTip(this.btnPlaySFX, Resources.TT_PLAY_SFX);
			}
			else
			{
				this.btnPlaySFX.Image = ImageLoader.smethod_3("StopButton16.png");
				this.toolTip.SetToolTip(this.btnPlaySFX, Resources.TT_STOP_SFX);
			}
			// Written after the image and tooltip swap, so the dialog follows the button whether
			// the change came from the form or from PlaySfxChecked.
			this.soundEffectsDialog.PlayingEffect = this.btnPlaySFX.Checked;
		}
	
		/// <summary>
		/// AutoCheck is off, so the form decides whether playback toggles and sets PlaySfxChecked.
		/// The background play button works the same way.
		/// </summary>
		private void btnPlaySFX_Click(object sender, EventArgs e)
		{
			this.GetMainForm().btnPlaySoundFX_Click(this, e);
		}
	
		/// <summary>
		/// Updates the dialog first and then the form, the same order the SfxVolume setter uses.
		/// </summary>
		private void OnSfxVolumeChanged(object sender, int value)
		{
			this.soundEffectsDialog.Volume = value;
			this.GetMainForm().method_157(this, value);
		}
	
		private void btnPlayBackground_Click(object sender, EventArgs e)
		{
			this.GetMainForm().btnPlayBackground_Click(this, e);
		}
	
		/// <summary>
		/// Like the sound-effect button it swaps play and stop images, but it leaves the tooltip
		/// unchanged.
		/// </summary>
		private void btnPlayBackground_CheckedChanged(object sender, EventArgs e)
		{
			if (this.btnPlayBackground.Image != null)
			{
				this.btnPlayBackground.Image.Dispose();
				this.btnPlayBackground.Image = null;
			}
			if (!this.btnPlayBackground.Checked)
			{
				this.btnPlayBackground.Image = ImageLoader.smethod_3("PlayButton16.png");
			}
			else
			{
				this.btnPlayBackground.Image = ImageLoader.smethod_3("StopButton16.png");
			}
			this.backgroundsDialog.IsPlaying = this.btnPlayBackground.Checked;
		}
	
		/// <summary>
		/// The form is notified first on every change, including ones made by SelectBackground. The
		/// dialog's title, description, product name and tree selection are refreshed only for user
		/// picks of a BackgroundItem.
		/// </summary>
		private void comboBoxBackground_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.GetMainForm().comboBackgrounds_SelectedIndexChanged(this, e);
			if (!this.selectingBackground)
			{
				// The as-cast skips the dialog update when nothing is selected or the item is not
				// a BackgroundItem.
				BackgroundItem backgroundItem = this.comboBoxBackground.SelectedItem as BackgroundItem;
				if (backgroundItem != null)
				{
					this.backgroundsDialog.BackgroundTitle = backgroundItem.GetLocalizedName();
					this.backgroundsDialog.Description = backgroundItem.GetLocalizedDescription();
					this.backgroundsDialog.ProductName = backgroundItem.GetLocalizedProductName();
					BackgroundLibrary.Class18_0.method_0(this.backgroundsDialog.BackgroundsTree, backgroundItem);
				}
			}
		}
	
		/// <summary>
		/// Routes the value to the backgrounds dialog and the form, as BackgroundVolume's setter
		/// does.
		/// </summary>
		private void OnBackgroundVolumeChanged(object sender, int value)
		{
			this.backgroundsDialog.Volume = value;
			this.GetMainForm().method_206(this, value);
		}
	
		private void buttonSFXManager_Click(object sender, EventArgs e)
		{
			this.ShowSoundEffectsDialog();
		}

		/// <summary>
		/// The owner is reassigned on every call to the current top-level form. A hidden dialog is
		/// shown, and it is centered only when its Location was still Point.Empty before showing,
		/// so a position the user chose is kept on later shows. A visible dialog is just brought
		/// forward.
		/// </summary>
		public void ShowSoundEffectsDialog()
		{
			// The owner comes from AppEvents' current top-level form, not from GetMainForm, so it
			// can differ between calls.
			Form topLevelFormNotify = AppEvents.GClass82_0.GetTopLevelFormNotify();
			this.soundEffectsDialog.Owner = topLevelFormNotify;
			if (!this.soundEffectsDialog.Visible)
			{
				// Location is captured before Show because showing the window moves it. Only the
				// earlier value tells a first show from later ones.
				Point location = this.soundEffectsDialog.Location;
				this.soundEffectsDialog.Show(topLevelFormNotify);
				if (location == Point.Empty)
				{
					this.soundEffectsDialog.CenterOnParent();
					return;
				}
				return;
			}
			else
			{
				// A visible dialog is only raised in z-order. It is neither shown again nor
				// recentered.
				this.soundEffectsDialog.BringToFront();
			}
		}
	
		/// <summary>
		/// Matches by PresetID, not by reference, so a preset object from elsewhere selects the
		/// combo's own item with that ID. If no ID matches, the selection stays. selectingVoice
		/// keeps the change from being sent back to the form.
		/// </summary>
		public void SelectVoice(object sender, PresetItem preset)
		{
			this.selectingVoice = true;
			IEnumerator enumerator = this.comboBoxVoice.Items.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					PresetItem presetItem = (PresetItem)enumerator.Current;
					// Each item's PresetID is compared with that of the preset passed in, so
					// preset must not be null. The first item with the same ID wins and the loop
					// stops.
					if (presetItem.PresetID == preset.PresetID)
					{
						// Setting SelectedItem raises SelectedIndexChanged only when the index
						// actually changes, and the handler then sees selectingVoice set.
						this.comboBoxVoice.SelectedItem = presetItem;
						break;
					}
				}
			}
			finally
			{
				IDisposable disposable;
				if ((disposable = (enumerator as IDisposable)) != null)
				{
					disposable.Dispose();
				}
			}
			this.selectingVoice = false;
		}
	
		private void comboBoxVoice_SelectedIndexChanged(object sender, EventArgs e)
		{
			// User picks go to the form's preset handler with this control as sender and the
			// original EventArgs.
			if (!this.selectingVoice)
			{
				this.GetMainForm().comboPresets_SelectedIndexChanged(this, e);
			}
		}
	
		/// <summary>
		/// selectingSoundEffect stops comboSFX_SelectedIndexChanged from rewriting the dialog while
		/// the selection is set from outside.
		/// </summary>
		public void SelectSoundEffect(object sender, SoundEffectItem effect)
		{
			this.selectingSoundEffect = true;
			this.comboSFX.SelectedItem = effect;
			this.selectingSoundEffect = false;
		}
	
		/// <summary>
		/// For user picks only, fills the dialog with the effect's name and description and the
		/// product name of its catalog entry, then selects the effect in the dialog's tree. This
		/// handler does not notify the main form.
		/// </summary>
		private void comboSFX_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.selectingSoundEffect)
			{
				SoundEffectItem soundEffectItem = this.comboSFX.SelectedItem as SoundEffectItem;
				if (soundEffectItem != null)
				{
					this.soundEffectsDialog.EffectTitle = soundEffectItem.GetLocalizedName();
					// The description comes from String_1 directly, while the title and product
					// name come from localized getters.
					this.soundEffectsDialog.EffectDescription = soundEffectItem.String_1;
					// The catalog entry returned by method_15 is used at once, so every effect in
					// this combo is expected to belong to a catalog entry.
					AddOnEntry addOnEntry = AddOnCatalog.GClass125_0.method_15(soundEffectItem);
					this.soundEffectsDialog.ProductName = addOnEntry.GetLocalizedName();
					AddOnCatalog.GClass125_0.SelectMorphTreeItem(this.soundEffectsDialog.EffectsTree, soundEffectItem);
				}
			}
		}
	
		private void buttonBackgroundManage_Click(object sender, EventArgs e)
		{
			this.ShowBackgroundsDialog();
		}
	
		/// <summary>
		/// Same show, center-once or bring-forward logic as ShowSoundEffectsDialog, applied to the
		/// backgrounds dialog.
		/// </summary>
		public void ShowBackgroundsDialog()
		{
			Form topLevelFormNotify = AppEvents.GClass82_0.GetTopLevelFormNotify();
			this.backgroundsDialog.Owner = topLevelFormNotify;
			if (!this.backgroundsDialog.Visible)
			{
				// Same capture-before-Show order as the sound-effects dialog, so only a dialog
				// still at Point.Empty gets centered.
				Point location = this.backgroundsDialog.Location;
				this.backgroundsDialog.Show(topLevelFormNotify);
				if (location == Point.Empty)
				{
					this.backgroundsDialog.CenterOnParent();
					return;
				}
				return;
			}
			else
			{
				this.backgroundsDialog.BringToFront();
			}
		}
	
		/// <summary>
		/// selectingBackground limits the handler to notifying the form and leaves the dialog's
		/// details alone.
		/// </summary>
		public void SelectBackground(object sender, BackgroundItem background)
		{
			this.selectingBackground = true;
			this.comboBoxBackground.SelectedItem = background;
			this.selectingBackground = false;
		}
	
		/// <summary>
		/// Sets the split container minimum sizes and the initial splitter position at load time.
		/// Toggle images are loaded only if a setter has not already assigned one; each on or off
		/// image follows a saved settings flag. Play buttons start with the play image.
		/// </summary>
		private void StandardGUI_Load(object sender, EventArgs e)
		{
			// The main split keeps at least 266 pixels for the voice side and 508 for the rest. It
			// can honor both only when it is at least 774 pixels wide plus the splitter.
			this.splitContainerMain.Panel1MinSize = 266;
			this.splitContainerMain.Panel2MinSize = 508;
			this.splitContainerOtherSide.Panel1MinSize = 260;
			this.splitContainerOtherSide.Panel2MinSize = 248;
			// 346 is at least Panel1's minimum of 260. It leaves Panel2 its 248 only when the
			// container is at least 594 pixels wide plus the splitter.
			this.splitContainerOtherSide.SplitterDistance = 346;
			this.splitContainerFill.Panel1MinSize = 240;
			this.splitContainerFill.Panel2MinSize = 220;
			if (this.buttonMorph.Image == null)
			{
				// Boolean_2 picks the morph image, Boolean_3 the listen image and Boolean_1 the
				// mute image. These flags choose pictures only and do not set Checked.
				if (!AppSettings2.GClass74_0.Boolean_2)
				{
					this.buttonMorph.Image = ImageLoader.smethod_3("ToggleButtonsOff.png");
				}
				else
				{
					this.buttonMorph.Image = ImageLoader.smethod_3("ToggleButtonsOn.png");
				}
			}
			if (this.buttonListen.Image == null)
			{
				if (!AppSettings2.GClass74_0.Boolean_3)
				{
					this.buttonListen.Image = ImageLoader.smethod_3("ToggleButtonsOff.png");
				}
				else
				{
					this.buttonListen.Image = ImageLoader.smethod_3("ToggleButtonsOn.png");
				}
			}
			if (this.btnMute.Image == null)
			{
				if (!AppSettings2.GClass74_0.Boolean_1)
				{
					this.btnMute.Image = ImageLoader.smethod_3("MuteOff.png");
				}
				else
				{
					this.btnMute.Image = ImageLoader.smethod_3("MuteOn.png");
				}
			}
			if (this.btnPlaySFX.Image == null)
			{
				this.btnPlaySFX.Image = ImageLoader.smethod_3("PlayButton16.png");
			}
			if (this.btnPlayBackground.Image == null)
			{
				this.btnPlayBackground.Image = ImageLoader.smethod_3("PlayButton16.png");
			}
			// Only the three voice sliders get tooltips here. The EQ bands get their gain tooltips
			// from the Eq*Gain setters and OnEq*Changed handlers.
			this.toolTip.SetToolTip(this.sliderPitch, Resources.ADJ_PITCH);
			this.toolTip.SetToolTip(this.sliderTimbre, Resources.ADJ_TIMBRE);
			this.toolTip.SetToolTip(this.sliderTimbreStrength, Resources.ADJ_TIMBRE_STRENGTH);
		}

		/// <summary>
		/// Ignored during suppressed or loading changes. If the lookup finds no profile for the
		/// selected title, the selection is reverted to the saved title under loadingProfiles,
		/// unless that title is empty, and the form opens its profile dialog through method_16.
		/// Otherwise the form loads the profile and the combo tooltip shows its description.
		/// </summary>
		private void toolStripComboProfile_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.suppressNotify && !this.loadingProfiles)
			{
				// Picking the trailing new-profile entry finds no profile, so it always goes to
				// the revert branch below and opens the profile dialog.
				string profileTitle = this.toolStripComboProfile.SelectedItem as string;
				LearningProfile learningProfile = LearningDataLocator.GClass98_0.GetLearningProfile(profileTitle);
				if (learningProfile == null)
				{
					this.loadingProfiles = true;
					if (AppSettings2.GClass74_0.String_24 != string.Empty)
					{
						this.toolStripComboProfile.SelectedItem = AppSettings2.GClass74_0.String_24;
					}
					this.loadingProfiles = false;
					this.GetMainForm().method_16(false, true, true);
					return;
				}
				// The form loads the profile by title before the tooltip is set, so the tooltip
				// changes only after that call returns.
				this.GetMainForm().method_228(profileTitle);
				this.toolStripComboProfile.ToolTipText = learningProfile.Description;
			}
		}

		private void toolStripButtonVoiceDoctor_Click(object sender, EventArgs e)
		{
			// Calls the same method_16 as the profile combo's missing-profile branch, but with
			// flags true, true, false instead of false, true, true.
			this.GetMainForm().method_16(true, true, false);
		}
	
		private void toolStripButtonPreferences_Click(object sender, EventArgs e)
		{
			this.GetMainForm().method_27();
		}
	
		private void toolStripButtonPushToTalk_Click(object sender, EventArgs e)
		{
			// The click does not change the button's state. The form reports back through
			// PushToTalkStatus, which sets Checked and the status label.
			this.GetMainForm().method_196();
		}
	
		private void toolStripButtonManageAddOns_Click(object sender, EventArgs e)
		{
			this.GetMainForm().method_215();
		}
	
		private void toolStripButtonAlarms_Click(object sender, EventArgs e)
		{
			this.GetMainForm().method_198();
		}
	
		private void toolStripButtonQuickEffects_Click(object sender, EventArgs e)
		{
			this.GetMainForm().method_20();
		}
	
		private void toolStripButtonQuickVoices_Click(object sender, EventArgs e)
		{
			this.GetMainForm().method_21();
		}
	
		private void toolStripButtonHelp_Click(object sender, EventArgs e)
		{
			// The main form is passed to BrowserLauncher together with a fixed help address.
			BrowserLauncher.smethod_1(this.GetMainForm(), "http://www.voicehelp.example/support/MVPro40/MorphDoc.aspx");
		}
	
		/// <summary>
		/// On focus, if nothing is selected and there is more than one top-level node, the first
		/// child of the first node is selected. This assumes that node has at least one child.
		/// </summary>
		private void treeVoiceEffects_Enter(object sender, EventArgs e)
		{
			if (this.treeVoiceEffects.GClass108_0 == null && this.treeVoiceEffects.GClass110_0.Count > 1)
			{
				this.treeVoiceEffects.method_5(this.treeVoiceEffects.GClass110_0[0].GClass110_0[0]);
			}
		}
	
		/// <summary>
		/// Acts only when the selected alias node carries an Object_0, which is handed back to the
		/// tree's method_23.
		/// </summary>
		private void OnAliasCustomAction(object sender)
		{
			BackgroundNode node = this.treeAlias.GClass108_0;
			if (node != null && node.Object_0 != null)
			{
				this.treeAlias.method_23(this, node.Object_0);
			}
		}
	
		/// <summary>
		/// Calls AudioEngine method_25 before the form's menu handler, the same first step the
		/// pitch and timbre handlers take.
		/// </summary>
		private void OnVoiceEffectsCustomAction(object sender)
		{
			AudioEngine.GClass120_0.method_25();
			this.GetMainForm().menuItem_1_Click(this, new EventArgs());
		}
	
		/// <summary>
		/// Both focus handlers cast the sender to BackgroundTree and let the form choose which
		/// control gets focus.
		/// </summary>
		private void OnAliasFocusRequest(object sender)
		{
			this.GetMainForm().method_237((BackgroundTree)sender);
		}
	
		private void OnVoiceEffectsFocusRequest(object sender)
		{
			this.GetMainForm().method_237((BackgroundTree)sender);
		}
	
		/// <summary>
		/// Names already added are ignored. Each new button goes just before
		/// toolStripSeparatorPlugin. On the first add, a start separator is inserted at that same
		/// index, which pushes the button one place right. Trace: with the plugin separator at 8,
		/// the first add gives start 8, button 9, separator 10, and the second add places its
		/// button at 10. Buttons therefore keep their add order between the two separators. The
		/// name is recorded even when the plugin separator is missing and no button is made.
		/// </summary>
		public void AddPluginButton(string name, Icon icon)
		{
			if (!this.pluginButtonNames.Contains(name))
			{
				// Both lookups match item Name strings. The start separator is found by the name
				// AddPluginButton gives it, and -1 means no plugin button was added since the last
				// removal.
				int separatorIndex = this.toolStripMorph.Items.IndexOfKey("toolStripSeparatorPlugin");
				int startIndex = this.toolStripMorph.Items.IndexOfKey("toolStripPluginStart");
				if (separatorIndex >= 0)
				{
					Image image = icon.ToBitmap();
					ToolStripButton toolStripButton = new ToolStripButton(image);
					toolStripButton.Name = name;
					toolStripButton.ToolTipText = name;
					// All plugin buttons share one handler, which tells them apart only by Name,
					// so two plugins with the same name cannot both get buttons.
					toolStripButton.Click += this.PluginButton_Click;
					this.toolStripMorph.Items.Insert(separatorIndex, toolStripButton);
					if (startIndex == -1)
					{
						ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
						toolStripSeparator.Name = "toolStripPluginStart";
						this.toolStripMorph.Items.Insert(separatorIndex, toolStripSeparator);
					}
				}
				this.pluginButtonNames.Add(name);
			}
		}
	
		/// <summary>
		/// The button's Name, set from the plugin name in AddPluginButton, tells PluginHost which
		/// plugin to run.
		/// </summary>
		private void PluginButton_Click(object sender, EventArgs e)
		{
			// The as-cast means a sender that is not a ToolStripButton is ignored.
			ToolStripButton toolStripButton = sender as ToolStripButton;
			if (toolStripButton != null)
			{
				// base.ParentForm is the same form GetMainForm returns, passed without the cast to
				// VoiceMorphForm.
				PluginHost.Class13_0.method_10(base.ParentForm, toolStripButton.Name);
			}
		}
	
		/// <summary>
		/// Finds each recorded button by name anywhere in the strip, unhooks its click handler and
		/// removes it. It then drops the start separator and clears the list, so a later
		/// AddPluginButton starts fresh with a new separator.
		/// </summary>
		public void RemovePluginButtons()
		{
			foreach (string text in this.pluginButtonNames)
			{
				// Find with searchAllChildren true also searches drop-down items. Only the first
				// match found for each name is removed.
				ToolStripItem[] array = this.toolStripMorph.Items.Find(text, true);
				if (array.Length > 0)
				{
					ToolStripButton toolStripButton = array[0] as ToolStripButton;
					toolStripButton.Click -= this.PluginButton_Click;
					this.toolStripMorph.Items.Remove(toolStripButton);
				}
			}
			// Looked up after the buttons are gone, so the index reflects the strip as it is now.
			// -1 means nothing was added and nothing is removed.
			int num = this.toolStripMorph.Items.IndexOfKey("toolStripPluginStart");
			if (-1 != num)
			{
				this.toolStripMorph.Items.RemoveAt(num);
			}
			this.pluginButtonNames.Clear();
		}
	
		/// <summary>
		/// Releases the five toggle images on every call, then the two tool windows and the designer
		/// components only when disposing, and finally the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (this.buttonMorph.Image != null)
			{
				this.buttonMorph.Image.Dispose();
				this.buttonMorph.Image = null;
			}

			if (this.buttonListen.Image != null)
			{
				this.buttonListen.Image.Dispose();
				this.buttonListen.Image = null;
			}

			if (this.btnMute.Image != null)
			{
				this.btnMute.Image.Dispose();
				this.btnMute.Image = null;
			}

			if (this.btnPlaySFX.Image != null)
			{
				this.btnPlaySFX.Image.Dispose();
				this.btnPlaySFX.Image = null;
			}

			if (this.btnPlayBackground.Image != null)
			{
				this.btnPlayBackground.Image.Dispose();
				this.btnPlayBackground.Image = null;
			}

			if (disposing)
			{
				// Both dialogs were created with this control in the constructor, so disposing
				// this control also disposes them.
				this.soundEffectsDialog.Dispose();
				this.backgroundsDialog.Dispose();
			}

			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			// The base call runs last, so the buttons still exist when their images are released
			// above.
			base.Dispose(disposing);
		}
	
		/// <summary>
		/// Designer layout. The settings other code depends on are these. AutoCheck is off on the
		/// toggle boxes, so the form drives their state. The pitch slider runs from -200 to 200
		/// against a box of ±2 in steps of 0.01, and the timbre slider runs from -100 to 100
		/// against a box of ±1. Each EQ slider runs from -20 to 20. The separator is named
		/// toolStripSeparatorPlugin, which AddPluginButton looks up.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(StandardGUI));
			this.splitContainerMain = new SplitContainer();
			this.panelVoiceBack = new BackingPanel();
			this.comboBoxVoice = new ComboBox();
			this.namePlatePanel1 = new NamePlatePanel();
			this.buttonListen = new CheckBox();
			this.buttonMorph = new CheckBox();
			this.labelAliasName = new TitleLabel();
			this.labelProduct = new Label();
			this.panelImage = new GClass136();
			this.pictureBoxVoice = new VoicePictureBox();
			this.treeAlias = new BackgroundTree();
			this.buttonUpdateAlias = new Button();
			this.labelVoiceList = new Label();
			this.splitContainerOtherSide = new SplitContainer();
			this.panelFill = new Panel();
			this.splitContainerFill = new SplitContainer();
			this.panelBackTweakVoice = new BackingPanel();
			this.btnResetPitchTimbre = new Button();
			this.customGroupBox1 = new GroupPanel();
			this.horizSliderTickPanelTimbreStrength = new GClass137();
			this.sliderTimbreStrength = new MorphSlider();
			this.horizSliderTickPanelTimbreShift = new GClass137();
			this.sliderTimbre = new MorphSlider();
			this.numericTimbreStrength = new NumericUpDown();
			this.numericTimbreShift = new NumericUpDown();
			this.labelTimbreStrength = new Label();
			this.labelTimbre = new Label();
			this.horizSliderTickPanelPitch = new GClass137();
			this.sliderPitch = new MorphSlider();
			this.labelPitch = new Label();
			this.numericPitch = new NumericUpDown();
			this.labelPitchAndTimbre = new Label();
			this.panelBackSound = new BackingPanel();
			this.gbBackgrounds = new GroupPanel();
			this.btnPlayBackground = new CheckBox();
			this.sliderBackgroundVolume = new MorphSlider();
			this.buttonBackgroundManage = new Button();
			this.comboBoxBackground = new ComboBox();
			this.gbSoundEffects = new GroupPanel();
			this.btnPlaySFX = new CheckBox();
			this.comboSFX = new ComboBox();
			this.buttonSFXManager = new Button();
			this.sliderSFXVolume = new MorphSlider();
			this.labelSounds = new Label();
			this.panelVUMeter = new GClass136();
			this.btnMute = new CheckBox();
			this.morphVUMeter1 = new DualPlotControl();
			this.panelRight = new Panel();
			this.panelBackVoiceFX = new BackingPanel();
			this.btnTweakVoiceFX = new Button();
			this.treeVoiceEffects = new BackgroundTree();
			this.labelVoiceEffects = new Label();
			this.panelBackEQ = new BackingPanel();
			this.btnSetEQ = new Button();
			this.btnResetEQ = new Button();
			this.btnDeleteEQ = new Button();
			this.btnAddEQ = new Button();
			this.labelEQ16000 = new Label();
			this.labelEQ8000 = new Label();
			this.labelEQ4000 = new Label();
			this.labelEQ2000 = new Label();
			this.labelEQ1000 = new Label();
			this.labelEQ500 = new Label();
			this.labelEQ250 = new Label();
			this.labelEQ125 = new Label();
			this.labelEQ60 = new Label();
			this.labelEQ30 = new Label();
			this.eqTickPanel1 = new EqTickPanel();
			this.eq16000 = new MorphSlider();
			this.eq8000 = new MorphSlider();
			this.eq4000 = new MorphSlider();
			this.eq2000 = new MorphSlider();
			this.eq1000 = new MorphSlider();
			this.eq500 = new MorphSlider();
			this.eq250 = new MorphSlider();
			this.eq125 = new MorphSlider();
			this.eq60 = new MorphSlider();
			this.eq30 = new MorphSlider();
			this.labelEQ = new Label();
			this.toolStripMorph = new ToolStrip();
			this.toolStripButtonPreferences = new ToolStripButton();
			this.toolStripButtonPushToTalk = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.toolStripButtonManageAddOns = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.toolStripButtonAlarms = new ToolStripButton();
			this.toolStripButtonQuickEffects = new ToolStripButton();
			this.toolStripButtonQuickVoices = new ToolStripButton();
			this.toolStripSeparatorPlugin = new ToolStripSeparator();
			this.toolStripButtonVoiceDoctor = new ToolStripButton();
			this.toolStripComboProfile = new ToolStripComboBox();
			this.toolStripLabelProfile = new ToolStripLabel();
			this.toolStripButtonHelp = new ToolStripButton();
			this.statusStripMorph = new StatusStrip();
			this.toolStripStatusVoiceCount = new ToolStripStatusLabel();
			this.toolStripStatusSFXCount = new ToolStripStatusLabel();
			this.toolStripStatusPPT = new ToolStripStatusLabel();
			this.toolStripStatusMute = new ToolStripStatusLabel();
			this.toolStripStatusLabelStereo = new ToolStripStatusLabel();
			this.toolStripStatusBuffer = new ToolStripStatusLabel();
			this.toolTip = new ToolTip(this.components);
			this.gradientBackPanel1 = new GradientPanel();
			this.splitContainerMain.Panel1.SuspendLayout();
			this.splitContainerMain.Panel2.SuspendLayout();
			this.splitContainerMain.SuspendLayout();
			this.panelVoiceBack.SuspendLayout();
			this.namePlatePanel1.SuspendLayout();
			this.panelImage.SuspendLayout();
			((ISupportInitialize)this.pictureBoxVoice).BeginInit();
			this.splitContainerOtherSide.Panel1.SuspendLayout();
			this.splitContainerOtherSide.Panel2.SuspendLayout();
			this.splitContainerOtherSide.SuspendLayout();
			this.panelFill.SuspendLayout();
			this.splitContainerFill.Panel1.SuspendLayout();
			this.splitContainerFill.Panel2.SuspendLayout();
			this.splitContainerFill.SuspendLayout();
			this.panelBackTweakVoice.SuspendLayout();
			this.customGroupBox1.SuspendLayout();
			this.horizSliderTickPanelTimbreStrength.SuspendLayout();
			this.horizSliderTickPanelTimbreShift.SuspendLayout();
			((ISupportInitialize)this.numericTimbreStrength).BeginInit();
			((ISupportInitialize)this.numericTimbreShift).BeginInit();
			this.horizSliderTickPanelPitch.SuspendLayout();
			((ISupportInitialize)this.numericPitch).BeginInit();
			this.panelBackSound.SuspendLayout();
			this.gbBackgrounds.SuspendLayout();
			this.gbSoundEffects.SuspendLayout();
			this.panelVUMeter.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.panelBackVoiceFX.SuspendLayout();
			this.panelBackEQ.SuspendLayout();
			this.eqTickPanel1.SuspendLayout();
			this.toolStripMorph.SuspendLayout();
			this.statusStripMorph.SuspendLayout();
			this.gradientBackPanel1.SuspendLayout();
			base.SuspendLayout();
			this.splitContainerMain.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this.splitContainerMain, "splitContainerMain");
			this.splitContainerMain.Name = "splitContainerMain";
			this.splitContainerMain.Panel1.Controls.Add(this.panelVoiceBack);
			this.splitContainerMain.Panel2.Controls.Add(this.splitContainerOtherSide);
			this.splitContainerMain.TabStop = false;
			componentResourceManager.ApplyResources(this.panelVoiceBack, "panelVoiceBack");
			this.panelVoiceBack.Color_0 = SystemColors.Control;
			this.panelVoiceBack.Int32_0 = 4;
			this.panelVoiceBack.Int32_1 = 14;
			this.panelVoiceBack.Controls.Add(this.comboBoxVoice);
			this.panelVoiceBack.Controls.Add(this.namePlatePanel1);
			this.panelVoiceBack.Controls.Add(this.treeAlias);
			this.panelVoiceBack.Controls.Add(this.buttonUpdateAlias);
			this.panelVoiceBack.Controls.Add(this.labelVoiceList);
			this.panelVoiceBack.Int32_3 = 16;
			this.panelVoiceBack.Int32_4 = 12;
			this.panelVoiceBack.Int32_5 = 12;
			this.panelVoiceBack.Int32_2 = 160;
			this.panelVoiceBack.Color_1 = Color.FromArgb(80, 80, 80);
			this.panelVoiceBack.Name = "panelVoiceBack";
			this.panelVoiceBack.Color_2 = Color.Maroon;
			this.panelVoiceBack.Boolean_0 = true;
			componentResourceManager.ApplyResources(this.comboBoxVoice, "comboBoxVoice");
			this.comboBoxVoice.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxVoice.FormattingEnabled = true;
			this.comboBoxVoice.Name = "comboBoxVoice";
			this.toolTip.SetToolTip(this.comboBoxVoice, componentResourceManager.GetString("comboBoxVoice.ToolTip"));
			this.comboBoxVoice.SelectedIndexChanged += this.comboBoxVoice_SelectedIndexChanged;
			componentResourceManager.ApplyResources(this.namePlatePanel1, "namePlatePanel1");
			this.namePlatePanel1.BackColor = Color.Transparent;
			this.namePlatePanel1.Int32_1 = 84;
			this.namePlatePanel1.Int32_2 = 64;
			this.namePlatePanel1.Controls.Add(this.buttonListen);
			this.namePlatePanel1.Controls.Add(this.buttonMorph);
			this.namePlatePanel1.Controls.Add(this.labelAliasName);
			this.namePlatePanel1.Controls.Add(this.labelProduct);
			this.namePlatePanel1.Controls.Add(this.panelImage);
			this.namePlatePanel1.Int32_3 = 6;
			this.namePlatePanel1.Color_1 = Color.FromArgb(64, 64, 64);
			this.namePlatePanel1.Int32_0 = 1;
			this.namePlatePanel1.Color_0 = Color.FromArgb(80, 80, 80);
			this.namePlatePanel1.Name = "namePlatePanel1";
			componentResourceManager.ApplyResources(this.buttonListen, "buttonListen");
			this.buttonListen.AutoCheck = false;
			this.buttonListen.Name = "buttonListen";
			this.toolTip.SetToolTip(this.buttonListen, componentResourceManager.GetString("buttonListen.ToolTip"));
			this.buttonListen.UseVisualStyleBackColor = true;
			this.buttonListen.Click += this.buttonListen_Click;
			this.buttonListen.CheckedChanged += this.buttonListen_CheckedChanged;
			componentResourceManager.ApplyResources(this.buttonMorph, "buttonMorph");
			this.buttonMorph.AutoCheck = false;
			this.buttonMorph.Name = "buttonMorph";
			this.toolTip.SetToolTip(this.buttonMorph, componentResourceManager.GetString("buttonMorph.ToolTip"));
			this.buttonMorph.UseVisualStyleBackColor = true;
			this.buttonMorph.Click += this.buttonMorph_Click;
			this.buttonMorph.CheckedChanged += this.buttonMorph_CheckedChanged;
			this.labelAliasName.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this.labelAliasName, "labelAliasName");
			this.labelAliasName.ForeColor = Color.White;
			this.labelAliasName.Name = "labelAliasName";
			this.labelAliasName.String_0 = "[ALIAS]";
			componentResourceManager.ApplyResources(this.labelProduct, "labelProduct");
			this.labelProduct.AutoEllipsis = true;
			this.labelProduct.ForeColor = Color.White;
			this.labelProduct.Name = "labelProduct";
			this.panelImage.BackColor = Color.Transparent;
			this.panelImage.Color_0 = Color.Black;
			this.panelImage.Controls.Add(this.pictureBoxVoice);
			this.panelImage.Int32_0 = 6;
			this.panelImage.Color_1 = Color.Gray;
			componentResourceManager.ApplyResources(this.panelImage, "panelImage");
			this.panelImage.Name = "panelImage";
			this.pictureBoxVoice.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this.pictureBoxVoice, "pictureBoxVoice");
			this.pictureBoxVoice.Name = "pictureBoxVoice";
			this.pictureBoxVoice.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxVoice, componentResourceManager.GetString("pictureBoxVoice.ToolTip"));
			this.pictureBoxVoice.Click += this.pictureBoxVoice_Click;
			componentResourceManager.ApplyResources(this.treeAlias, "treeAlias");
			this.treeAlias.AccessibleRole = AccessibleRole.List;
			this.treeAlias.ArrowColor = Color.Maroon;
			this.treeAlias.BackColor = Color.FromArgb(80, 80, 80);
			this.treeAlias.Image_1 = (Image)componentResourceManager.GetObject("treeAlias.ContractIcon");
			this.treeAlias.Image_0 = (Image)componentResourceManager.GetObject("treeAlias.ExpandIcon");
			this.treeAlias.Font_1 = new Font("Microsoft Sans Serif", 9.25f, FontStyle.Bold);
			this.treeAlias.Font_0 = new Font("Microsoft Sans Serif", 8.25f);
			this.treeAlias.Int32_0 = 15;
			this.treeAlias.Image_2 = (Image)componentResourceManager.GetObject("treeAlias.ItemIcon");
			this.treeAlias.Image_4 = (Image)componentResourceManager.GetObject("treeAlias.ItemIcon2");
			this.treeAlias.Image_5 = (Image)componentResourceManager.GetObject("treeAlias.ItemIcon2Highlight");
			this.treeAlias.Image_3 = (Image)componentResourceManager.GetObject("treeAlias.ItemIconHighlight");
			this.treeAlias.Image_6 = (Image)componentResourceManager.GetObject("treeAlias.ListenIcon");
			this.treeAlias.Image_7 = (Image)componentResourceManager.GetObject("treeAlias.ListenIconHighlight");
			this.treeAlias.Name = "treeAlias";
			this.treeAlias.ScrollColor = SystemColors.Control;
			this.treeAlias.Color_1 = Color.FromArgb(40, 255, 255, 255);
			this.treeAlias.Boolean_0 = false;
			this.treeAlias.Boolean_1 = true;
			this.treeAlias.TabStop = true;
			this.treeAlias.Color_0 = Color.White;
			this.treeAlias.TreeType = MorphTreeType.Voice;
			this.treeAlias.TroughColor = Color.FromArgb(80, 80, 80);
			this.treeAlias.Event_0 += this.OnAliasSelected;
			this.treeAlias.DoCustomAction += this.OnAliasCustomAction;
			this.treeAlias.FocusOnControl += this.OnAliasFocusRequest;
			componentResourceManager.ApplyResources(this.buttonUpdateAlias, "buttonUpdateAlias");
			this.buttonUpdateAlias.Name = "buttonUpdateAlias";
			this.toolTip.SetToolTip(this.buttonUpdateAlias, componentResourceManager.GetString("buttonUpdateAlias.ToolTip"));
			this.buttonUpdateAlias.UseVisualStyleBackColor = true;
			this.buttonUpdateAlias.Click += this.buttonUpdateAlias_Click;
			componentResourceManager.ApplyResources(this.labelVoiceList, "labelVoiceList");
			this.labelVoiceList.BackColor = Color.Transparent;
			this.labelVoiceList.ForeColor = Color.White;
			this.labelVoiceList.Name = "labelVoiceList";
			componentResourceManager.ApplyResources(this.splitContainerOtherSide, "splitContainerOtherSide");
			this.splitContainerOtherSide.Name = "splitContainerOtherSide";
			this.splitContainerOtherSide.Panel1.Controls.Add(this.panelFill);
			this.splitContainerOtherSide.Panel2.Controls.Add(this.panelRight);
			this.panelFill.Controls.Add(this.splitContainerFill);
			componentResourceManager.ApplyResources(this.panelFill, "panelFill");
			this.panelFill.Name = "panelFill";
			componentResourceManager.ApplyResources(this.splitContainerFill, "splitContainerFill");
			this.splitContainerFill.Name = "splitContainerFill";
			this.splitContainerFill.Panel1.Controls.Add(this.panelBackTweakVoice);
			this.splitContainerFill.Panel2.Controls.Add(this.panelBackSound);
			this.splitContainerFill.Panel2.Controls.Add(this.panelVUMeter);
			componentResourceManager.ApplyResources(this.panelBackTweakVoice, "panelBackTweakVoice");
			this.panelBackTweakVoice.Color_0 = SystemColors.Control;
			this.panelBackTweakVoice.Int32_0 = 4;
			this.panelBackTweakVoice.Int32_1 = 14;
			this.panelBackTweakVoice.Controls.Add(this.btnResetPitchTimbre);
			this.panelBackTweakVoice.Controls.Add(this.customGroupBox1);
			this.panelBackTweakVoice.Controls.Add(this.horizSliderTickPanelPitch);
			this.panelBackTweakVoice.Controls.Add(this.labelPitch);
			this.panelBackTweakVoice.Controls.Add(this.numericPitch);
			this.panelBackTweakVoice.Controls.Add(this.labelPitchAndTimbre);
			this.panelBackTweakVoice.Int32_3 = 32;
			this.panelBackTweakVoice.Int32_4 = 12;
			this.panelBackTweakVoice.Int32_5 = 12;
			this.panelBackTweakVoice.Int32_2 = 34;
			this.panelBackTweakVoice.Color_1 = Color.FromArgb(80, 80, 80);
			this.panelBackTweakVoice.Name = "panelBackTweakVoice";
			this.panelBackTweakVoice.Color_2 = Color.Maroon;
			this.panelBackTweakVoice.Boolean_0 = true;
			componentResourceManager.ApplyResources(this.btnResetPitchTimbre, "btnResetPitchTimbre");
			this.btnResetPitchTimbre.Name = "btnResetPitchTimbre";
			this.toolTip.SetToolTip(this.btnResetPitchTimbre, componentResourceManager.GetString("btnResetPitchTimbre.ToolTip"));
			this.btnResetPitchTimbre.UseVisualStyleBackColor = true;
			this.btnResetPitchTimbre.Click += this.btnResetPitchTimbre_Click;
			componentResourceManager.ApplyResources(this.customGroupBox1, "customGroupBox1");
			this.customGroupBox1.BackColor = Color.FromArgb(80, 80, 80);
			this.customGroupBox1.Color_0 = Color.DarkGray;
			this.customGroupBox1.Controls.Add(this.horizSliderTickPanelTimbreStrength);
			this.customGroupBox1.Controls.Add(this.horizSliderTickPanelTimbreShift);
			this.customGroupBox1.Controls.Add(this.numericTimbreStrength);
			this.customGroupBox1.Controls.Add(this.numericTimbreShift);
			this.customGroupBox1.Controls.Add(this.labelTimbreStrength);
			this.customGroupBox1.Controls.Add(this.labelTimbre);
			this.customGroupBox1.ForeColor = Color.White;
			this.customGroupBox1.Name = "customGroupBox1";
			componentResourceManager.ApplyResources(this.horizSliderTickPanelTimbreStrength, "horizSliderTickPanelTimbreStrength");
			this.horizSliderTickPanelTimbreStrength.Int32_5 = 6;
			this.horizSliderTickPanelTimbreStrength.Controls.Add(this.sliderTimbreStrength);
			this.horizSliderTickPanelTimbreStrength.Int32_3 = 8;
			this.horizSliderTickPanelTimbreStrength.Int32_2 = 10;
			this.horizSliderTickPanelTimbreStrength.Int32_0 = 10;
			this.horizSliderTickPanelTimbreStrength.Int32_4 = 5;
			this.horizSliderTickPanelTimbreStrength.Int32_1 = -10;
			this.horizSliderTickPanelTimbreStrength.Name = "horizSliderTickPanelTimbreStrength";
			componentResourceManager.ApplyResources(this.sliderTimbreStrength, "sliderTimbreStrength");
			this.sliderTimbreStrength.BackColor = Color.Transparent;
			this.sliderTimbreStrength.TrackImage = (Image)componentResourceManager.GetObject("sliderTimbreStrength.BackImage");
			this.sliderTimbreStrength.ButtonColor = Color.Maroon;
			this.sliderTimbreStrength.ButtonHalfSize = 6;
			this.sliderTimbreStrength.Value2 = 100;
			this.sliderTimbreStrength.Horizontal = true;
			this.sliderTimbreStrength.Maximum = 100;
			this.sliderTimbreStrength.Minimum = 0;
			this.sliderTimbreStrength.Name = "sliderTimbreStrength";
			this.sliderTimbreStrength.TabStop = false;
			this.sliderTimbreStrength.ThumbHoverImage = null;
			this.sliderTimbreStrength.ThumbImage = null;
			this.sliderTimbreStrength.ValueChanged += this.OnTimbreStrengthSliderChanged;
			componentResourceManager.ApplyResources(this.horizSliderTickPanelTimbreShift, "horizSliderTickPanelTimbreShift");
			this.horizSliderTickPanelTimbreShift.Int32_5 = 6;
			this.horizSliderTickPanelTimbreShift.Controls.Add(this.sliderTimbre);
			this.horizSliderTickPanelTimbreShift.Int32_3 = 8;
			this.horizSliderTickPanelTimbreShift.Int32_2 = 10;
			this.horizSliderTickPanelTimbreShift.Int32_0 = 10;
			this.horizSliderTickPanelTimbreShift.Int32_4 = 5;
			this.horizSliderTickPanelTimbreShift.Int32_1 = -10;
			this.horizSliderTickPanelTimbreShift.Name = "horizSliderTickPanelTimbreShift";
			componentResourceManager.ApplyResources(this.sliderTimbre, "sliderTimbre");
			this.sliderTimbre.BackColor = Color.Transparent;
			this.sliderTimbre.TrackImage = (Image)componentResourceManager.GetObject("sliderTimbre.BackImage");
			this.sliderTimbre.ButtonColor = Color.Maroon;
			this.sliderTimbre.ButtonHalfSize = 6;
			this.sliderTimbre.Value2 = 0;
			this.sliderTimbre.Horizontal = true;
			this.sliderTimbre.Maximum = 100;
			this.sliderTimbre.Minimum = -100;
			this.sliderTimbre.Name = "sliderTimbre";
			this.sliderTimbre.TabStop = false;
			this.sliderTimbre.ThumbHoverImage = null;
			this.sliderTimbre.ThumbImage = null;
			this.sliderTimbre.ValueChanged += this.OnTimbreSliderChanged;
			componentResourceManager.ApplyResources(this.numericTimbreStrength, "numericTimbreStrength");
			this.numericTimbreStrength.AccessibleRole = AccessibleRole.SpinButton;
			this.numericTimbreStrength.BackColor = Color.FromArgb(80, 80, 80);
			this.numericTimbreStrength.ForeColor = Color.White;
			this.numericTimbreStrength.Name = "numericTimbreStrength";
			this.toolTip.SetToolTip(this.numericTimbreStrength, componentResourceManager.GetString("numericTimbreStrength.ToolTip"));
			this.numericTimbreStrength.Value = 100;
			this.numericTimbreStrength.ValueChanged += this.numericTimbreStrength_ValueChanged;
			componentResourceManager.ApplyResources(this.numericTimbreShift, "numericTimbreShift");
			this.numericTimbreShift.AccessibleRole = AccessibleRole.SpinButton;
			this.numericTimbreShift.BackColor = Color.FromArgb(80, 80, 80);
			this.numericTimbreShift.DecimalPlaces = 2;
			this.numericTimbreShift.ForeColor = Color.White;
			this.numericTimbreShift.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
			this.numericTimbreShift.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericTimbreShift.Minimum = new decimal(new int[] { 1, 0, 0, int.MinValue });
			this.numericTimbreShift.Name = "numericTimbreShift";
			this.toolTip.SetToolTip(this.numericTimbreShift, componentResourceManager.GetString("numericTimbreShift.ToolTip"));
			this.numericTimbreShift.ValueChanged += this.numericTimbreShift_ValueChanged;
			componentResourceManager.ApplyResources(this.labelTimbreStrength, "labelTimbreStrength");
			this.labelTimbreStrength.Name = "labelTimbreStrength";
			componentResourceManager.ApplyResources(this.labelTimbre, "labelTimbre");
			this.labelTimbre.Name = "labelTimbre";
			componentResourceManager.ApplyResources(this.horizSliderTickPanelPitch, "horizSliderTickPanelPitch");
			this.horizSliderTickPanelPitch.BackColor = Color.FromArgb(80, 80, 80);
			this.horizSliderTickPanelPitch.Int32_5 = 6;
			this.horizSliderTickPanelPitch.Controls.Add(this.sliderPitch);
			this.horizSliderTickPanelPitch.Int32_3 = 8;
			this.horizSliderTickPanelPitch.Int32_2 = 10;
			this.horizSliderTickPanelPitch.Int32_0 = 10;
			this.horizSliderTickPanelPitch.Int32_4 = 5;
			this.horizSliderTickPanelPitch.Int32_1 = -10;
			this.horizSliderTickPanelPitch.Name = "horizSliderTickPanelPitch";
			componentResourceManager.ApplyResources(this.sliderPitch, "sliderPitch");
			this.sliderPitch.BackColor = Color.Transparent;
			this.sliderPitch.TrackImage = (Image)componentResourceManager.GetObject("sliderPitch.BackImage");
			this.sliderPitch.ButtonColor = Color.Maroon;
			this.sliderPitch.ButtonHalfSize = 6;
			this.sliderPitch.Value2 = 0;
			this.sliderPitch.Horizontal = true;
			this.sliderPitch.Maximum = 200;
			this.sliderPitch.Minimum = -200;
			this.sliderPitch.Name = "sliderPitch";
			this.sliderPitch.TabStop = false;
			this.sliderPitch.ThumbHoverImage = null;
			this.sliderPitch.ThumbImage = null;
			this.sliderPitch.ValueChanged += this.OnPitchSliderChanged;
			componentResourceManager.ApplyResources(this.labelPitch, "labelPitch");
			this.labelPitch.BackColor = Color.Transparent;
			this.labelPitch.ForeColor = Color.White;
			this.labelPitch.Name = "labelPitch";
			componentResourceManager.ApplyResources(this.numericPitch, "numericPitch");
			this.numericPitch.AccessibleRole = AccessibleRole.SpinButton;
			this.numericPitch.BackColor = Color.FromArgb(80, 80, 80);
			this.numericPitch.BorderStyle = BorderStyle.FixedSingle;
			this.numericPitch.DecimalPlaces = 2;
			this.numericPitch.ForeColor = Color.White;
			this.numericPitch.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
			this.numericPitch.Maximum = new decimal(new int[] { 2, 0, 0, 0 });
			this.numericPitch.Minimum = new decimal(new int[] { 2, 0, 0, int.MinValue });
			this.numericPitch.Name = "numericPitch";
			this.toolTip.SetToolTip(this.numericPitch, componentResourceManager.GetString("numericPitch.ToolTip"));
			this.numericPitch.ValueChanged += this.numericPitch_ValueChanged;
			componentResourceManager.ApplyResources(this.labelPitchAndTimbre, "labelPitchAndTimbre");
			this.labelPitchAndTimbre.BackColor = Color.Transparent;
			this.labelPitchAndTimbre.ForeColor = Color.White;
			this.labelPitchAndTimbre.Name = "labelPitchAndTimbre";
			componentResourceManager.ApplyResources(this.panelBackSound, "panelBackSound");
			this.panelBackSound.Color_0 = SystemColors.Control;
			this.panelBackSound.Int32_0 = 4;
			this.panelBackSound.Int32_1 = 14;
			this.panelBackSound.Controls.Add(this.gbBackgrounds);
			this.panelBackSound.Controls.Add(this.gbSoundEffects);
			this.panelBackSound.Controls.Add(this.labelSounds);
			this.panelBackSound.Int32_3 = 16;
			this.panelBackSound.Int32_4 = 12;
			this.panelBackSound.Int32_5 = 12;
			this.panelBackSound.Int32_2 = 48;
			this.panelBackSound.Color_1 = Color.FromArgb(34, 34, 34);
			this.panelBackSound.Name = "panelBackSound";
			this.panelBackSound.Color_2 = Color.Maroon;
			this.panelBackSound.Boolean_0 = false;
			componentResourceManager.ApplyResources(this.gbBackgrounds, "gbBackgrounds");
			this.gbBackgrounds.BackColor = SystemColors.Control;
			this.gbBackgrounds.Color_0 = SystemColors.ControlDark;
			this.gbBackgrounds.Controls.Add(this.btnPlayBackground);
			this.gbBackgrounds.Controls.Add(this.sliderBackgroundVolume);
			this.gbBackgrounds.Controls.Add(this.buttonBackgroundManage);
			this.gbBackgrounds.Controls.Add(this.comboBoxBackground);
			this.gbBackgrounds.ForeColor = Color.Maroon;
			this.gbBackgrounds.Name = "gbBackgrounds";
			componentResourceManager.ApplyResources(this.btnPlayBackground, "btnPlayBackground");
			this.btnPlayBackground.AccessibleRole = AccessibleRole.CheckButton;
			this.btnPlayBackground.AutoCheck = false;
			this.btnPlayBackground.Name = "btnPlayBackground";
			this.toolTip.SetToolTip(this.btnPlayBackground, componentResourceManager.GetString("btnPlayBackground.ToolTip"));
			this.btnPlayBackground.UseVisualStyleBackColor = true;
			this.btnPlayBackground.Click += this.btnPlayBackground_Click;
			this.btnPlayBackground.CheckedChanged += this.btnPlayBackground_CheckedChanged;
			componentResourceManager.ApplyResources(this.sliderBackgroundVolume, "sliderBackgroundVolume");
			this.sliderBackgroundVolume.BackColor = Color.Transparent;
			this.sliderBackgroundVolume.TrackImage = (Image)componentResourceManager.GetObject("sliderBackgroundVolume.BackImage");
			this.sliderBackgroundVolume.ButtonColor = Color.Maroon;
			this.sliderBackgroundVolume.ButtonHalfSize = 6;
			this.sliderBackgroundVolume.Value2 = 0;
			this.sliderBackgroundVolume.Horizontal = true;
			this.sliderBackgroundVolume.Maximum = 100;
			this.sliderBackgroundVolume.Minimum = 0;
			this.sliderBackgroundVolume.Name = "sliderBackgroundVolume";
			this.sliderBackgroundVolume.ThumbHoverImage = null;
			this.sliderBackgroundVolume.ThumbImage = null;
			this.toolTip.SetToolTip(this.sliderBackgroundVolume, componentResourceManager.GetString("sliderBackgroundVolume.ToolTip"));
			this.sliderBackgroundVolume.ValueChanged += this.OnBackgroundVolumeChanged;
			componentResourceManager.ApplyResources(this.buttonBackgroundManage, "buttonBackgroundManage");
			this.buttonBackgroundManage.ForeColor = SystemColors.ControlText;
			this.buttonBackgroundManage.Name = "buttonBackgroundManage";
			this.toolTip.SetToolTip(this.buttonBackgroundManage, componentResourceManager.GetString("buttonBackgroundManage.ToolTip"));
			this.buttonBackgroundManage.UseVisualStyleBackColor = true;
			this.buttonBackgroundManage.Click += this.buttonBackgroundManage_Click;
			componentResourceManager.ApplyResources(this.comboBoxBackground, "comboBoxBackground");
			this.comboBoxBackground.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxBackground.FormattingEnabled = true;
			this.comboBoxBackground.Name = "comboBoxBackground";
			this.comboBoxBackground.Sorted = true;
			this.toolTip.SetToolTip(this.comboBoxBackground, componentResourceManager.GetString("comboBoxBackground.ToolTip"));
			this.comboBoxBackground.SelectedIndexChanged += this.comboBoxBackground_SelectedIndexChanged;
			componentResourceManager.ApplyResources(this.gbSoundEffects, "gbSoundEffects");
			this.gbSoundEffects.BackColor = SystemColors.Control;
			this.gbSoundEffects.Color_0 = SystemColors.ControlDark;
			this.gbSoundEffects.Controls.Add(this.btnPlaySFX);
			this.gbSoundEffects.Controls.Add(this.comboSFX);
			this.gbSoundEffects.Controls.Add(this.buttonSFXManager);
			this.gbSoundEffects.Controls.Add(this.sliderSFXVolume);
			this.gbSoundEffects.ForeColor = Color.Maroon;
			this.gbSoundEffects.Name = "gbSoundEffects";
			componentResourceManager.ApplyResources(this.btnPlaySFX, "btnPlaySFX");
			this.btnPlaySFX.AccessibleRole = AccessibleRole.CheckButton;
			this.btnPlaySFX.AutoCheck = false;
			this.btnPlaySFX.Name = "btnPlaySFX";
			this.toolTip.SetToolTip(this.btnPlaySFX, componentResourceManager.GetString("btnPlaySFX.ToolTip"));
			this.btnPlaySFX.UseVisualStyleBackColor = true;
			this.btnPlaySFX.Click += this.btnPlaySFX_Click;
			this.btnPlaySFX.CheckedChanged += this.btnPlaySFX_CheckedChanged;
			componentResourceManager.ApplyResources(this.comboSFX, "comboSFX");
			this.comboSFX.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboSFX.FormattingEnabled = true;
			this.comboSFX.Name = "comboSFX";
			this.comboSFX.Sorted = true;
			this.toolTip.SetToolTip(this.comboSFX, componentResourceManager.GetString("comboSFX.ToolTip"));
			this.comboSFX.SelectedIndexChanged += this.comboSFX_SelectedIndexChanged;
			componentResourceManager.ApplyResources(this.buttonSFXManager, "buttonSFXManager");
			this.buttonSFXManager.ForeColor = SystemColors.ControlText;
			this.buttonSFXManager.Name = "buttonSFXManager";
			this.toolTip.SetToolTip(this.buttonSFXManager, componentResourceManager.GetString("buttonSFXManager.ToolTip"));
			this.buttonSFXManager.UseVisualStyleBackColor = true;
			this.buttonSFXManager.Click += this.buttonSFXManager_Click;
			componentResourceManager.ApplyResources(this.sliderSFXVolume, "sliderSFXVolume");
			this.sliderSFXVolume.BackColor = Color.Transparent;
			this.sliderSFXVolume.TrackImage = (Image)componentResourceManager.GetObject("sliderSFXVolume.BackImage");
			this.sliderSFXVolume.ButtonColor = Color.Maroon;
			this.sliderSFXVolume.ButtonHalfSize = 6;
			this.sliderSFXVolume.Value2 = 0;
			this.sliderSFXVolume.Horizontal = true;
			this.sliderSFXVolume.Maximum = 100;
			this.sliderSFXVolume.Minimum = 0;
			this.sliderSFXVolume.Name = "sliderSFXVolume";
			this.sliderSFXVolume.ThumbHoverImage = null;
			this.sliderSFXVolume.ThumbImage = null;
			this.toolTip.SetToolTip(this.sliderSFXVolume, componentResourceManager.GetString("sliderSFXVolume.ToolTip"));
			this.sliderSFXVolume.ValueChanged += this.OnSfxVolumeChanged;
			componentResourceManager.ApplyResources(this.labelSounds, "labelSounds");
			this.labelSounds.BackColor = Color.Transparent;
			this.labelSounds.ForeColor = Color.White;
			this.labelSounds.Name = "labelSounds";
			componentResourceManager.ApplyResources(this.panelVUMeter, "panelVUMeter");
			this.panelVUMeter.Color_0 = SystemColors.Control;
			this.panelVUMeter.Controls.Add(this.btnMute);
			this.panelVUMeter.Controls.Add(this.morphVUMeter1);
			this.panelVUMeter.Int32_0 = 6;
			this.panelVUMeter.Color_1 = Color.Black;
			this.panelVUMeter.Name = "panelVUMeter";
			componentResourceManager.ApplyResources(this.btnMute, "btnMute");
			this.btnMute.AutoCheck = false;
			this.btnMute.Name = "btnMute";
			this.toolTip.SetToolTip(this.btnMute, componentResourceManager.GetString("btnMute.ToolTip"));
			this.btnMute.UseVisualStyleBackColor = true;
			this.btnMute.Click += this.btnMute_Click;
			this.btnMute.CheckedChanged += this.btnMute_CheckedChanged;
			componentResourceManager.ApplyResources(this.morphVUMeter1, "morphVUMeter1");
			this.morphVUMeter1.BackColor = Color.Transparent;
			this.morphVUMeter1.TraceColor = Color.DimGray;
			this.morphVUMeter1.FirstTraceValue = 0f;
			this.morphVUMeter1.Name = "morphVUMeter1";
			this.morphVUMeter1.Mode = PlotMode.const_0;
			this.morphVUMeter1.SecondTraceValue = 0f;
			this.morphVUMeter1.Ceiling = 32000f;
			this.morphVUMeter1.Background = null;
			this.panelRight.Controls.Add(this.panelBackVoiceFX);
			this.panelRight.Controls.Add(this.panelBackEQ);
			componentResourceManager.ApplyResources(this.panelRight, "panelRight");
			this.panelRight.Name = "panelRight";
			componentResourceManager.ApplyResources(this.panelBackVoiceFX, "panelBackVoiceFX");
			this.panelBackVoiceFX.Color_0 = SystemColors.Control;
			this.panelBackVoiceFX.Int32_0 = 4;
			this.panelBackVoiceFX.Int32_1 = 14;
			this.panelBackVoiceFX.Controls.Add(this.btnTweakVoiceFX);
			this.panelBackVoiceFX.Controls.Add(this.treeVoiceEffects);
			this.panelBackVoiceFX.Controls.Add(this.labelVoiceEffects);
			this.panelBackVoiceFX.Int32_3 = 32;
			this.panelBackVoiceFX.Int32_4 = 12;
			this.panelBackVoiceFX.Int32_5 = 12;
			this.panelBackVoiceFX.Int32_2 = 34;
			this.panelBackVoiceFX.Color_1 = Color.FromArgb(80, 80, 80);
			this.panelBackVoiceFX.Name = "panelBackVoiceFX";
			this.panelBackVoiceFX.Color_2 = Color.Maroon;
			this.panelBackVoiceFX.Boolean_0 = true;
			componentResourceManager.ApplyResources(this.btnTweakVoiceFX, "btnTweakVoiceFX");
			this.btnTweakVoiceFX.Name = "btnTweakVoiceFX";
			this.toolTip.SetToolTip(this.btnTweakVoiceFX, componentResourceManager.GetString("btnTweakVoiceFX.ToolTip"));
			this.btnTweakVoiceFX.UseVisualStyleBackColor = true;
			this.btnTweakVoiceFX.Click += this.btnTweakVoiceFX_Click;
			componentResourceManager.ApplyResources(this.treeVoiceEffects, "treeVoiceEffects");
			this.treeVoiceEffects.ArrowColor = Color.Maroon;
			this.treeVoiceEffects.BackColor = Color.FromArgb(80, 80, 80);
			this.treeVoiceEffects.Image_1 = (Image)componentResourceManager.GetObject("treeVoiceEffects.ContractIcon");
			this.treeVoiceEffects.Image_0 = (Image)componentResourceManager.GetObject("treeVoiceEffects.ExpandIcon");
			this.treeVoiceEffects.Font_1 = new Font("Microsoft Sans Serif", 9.25f, FontStyle.Bold);
			this.treeVoiceEffects.Font_0 = new Font("Microsoft Sans Serif", 8.25f);
			this.treeVoiceEffects.ForeColor = Color.White;
			this.treeVoiceEffects.Int32_0 = 15;
			this.treeVoiceEffects.Image_2 = (Image)componentResourceManager.GetObject("treeVoiceEffects.ItemIcon");
			this.treeVoiceEffects.Image_4 = (Image)componentResourceManager.GetObject("treeVoiceEffects.ItemIcon2");
			this.treeVoiceEffects.Image_5 = (Image)componentResourceManager.GetObject("treeVoiceEffects.ItemIcon2Highlight");
			this.treeVoiceEffects.Image_3 = (Image)componentResourceManager.GetObject("treeVoiceEffects.ItemIconHighlight");
			this.treeVoiceEffects.Image_6 = null;
			this.treeVoiceEffects.Image_7 = null;
			this.treeVoiceEffects.Name = "treeVoiceEffects";
			this.treeVoiceEffects.ScrollColor = SystemColors.Control;
			this.treeVoiceEffects.Color_1 = Color.FromArgb(40, 255, 255, 255);
			this.treeVoiceEffects.Boolean_0 = true;
			this.treeVoiceEffects.Boolean_1 = false;
			this.treeVoiceEffects.TabStop = true;
			this.treeVoiceEffects.Color_0 = Color.White;
			this.treeVoiceEffects.TreeType = MorphTreeType.VoiceEffects;
			this.treeVoiceEffects.TroughColor = Color.FromArgb(80, 80, 80);
			this.treeVoiceEffects.Event_0 += this.OnVoiceEffectSelected;
			this.treeVoiceEffects.DoCustomAction += this.OnVoiceEffectsCustomAction;
			this.treeVoiceEffects.FocusOnControl += this.OnVoiceEffectsFocusRequest;
			this.treeVoiceEffects.Enter += this.treeVoiceEffects_Enter;
			componentResourceManager.ApplyResources(this.labelVoiceEffects, "labelVoiceEffects");
			this.labelVoiceEffects.BackColor = Color.Transparent;
			this.labelVoiceEffects.ForeColor = Color.White;
			this.labelVoiceEffects.Name = "labelVoiceEffects";
			componentResourceManager.ApplyResources(this.panelBackEQ, "panelBackEQ");
			this.panelBackEQ.Color_0 = SystemColors.Control;
			this.panelBackEQ.Int32_0 = 4;
			this.panelBackEQ.Int32_1 = 14;
			this.panelBackEQ.Controls.Add(this.btnSetEQ);
			this.panelBackEQ.Controls.Add(this.btnResetEQ);
			this.panelBackEQ.Controls.Add(this.btnDeleteEQ);
			this.panelBackEQ.Controls.Add(this.btnAddEQ);
			this.panelBackEQ.Controls.Add(this.labelEQ16000);
			this.panelBackEQ.Controls.Add(this.labelEQ8000);
			this.panelBackEQ.Controls.Add(this.labelEQ4000);
			this.panelBackEQ.Controls.Add(this.labelEQ2000);
			this.panelBackEQ.Controls.Add(this.labelEQ1000);
			this.panelBackEQ.Controls.Add(this.labelEQ500);
			this.panelBackEQ.Controls.Add(this.labelEQ250);
			this.panelBackEQ.Controls.Add(this.labelEQ125);
			this.panelBackEQ.Controls.Add(this.labelEQ60);
			this.panelBackEQ.Controls.Add(this.labelEQ30);
			this.panelBackEQ.Controls.Add(this.eqTickPanel1);
			this.panelBackEQ.Controls.Add(this.labelEQ);
			this.panelBackEQ.Int32_3 = 32;
			this.panelBackEQ.Int32_4 = 12;
			this.panelBackEQ.Int32_5 = 12;
			this.panelBackEQ.Int32_2 = 34;
			this.panelBackEQ.Color_1 = Color.FromArgb(80, 80, 80);
			this.panelBackEQ.Name = "panelBackEQ";
			this.panelBackEQ.Color_2 = Color.Maroon;
			this.panelBackEQ.Boolean_0 = true;
			componentResourceManager.ApplyResources(this.btnSetEQ, "btnSetEQ");
			this.btnSetEQ.Name = "btnSetEQ";
			this.toolTip.SetToolTip(this.btnSetEQ, componentResourceManager.GetString("btnSetEQ.ToolTip"));
			this.btnSetEQ.UseVisualStyleBackColor = true;
			this.btnSetEQ.Click += this.btnSetEQ_Click;
			componentResourceManager.ApplyResources(this.btnResetEQ, "btnResetEQ");
			this.btnResetEQ.Name = "btnResetEQ";
			this.toolTip.SetToolTip(this.btnResetEQ, componentResourceManager.GetString("btnResetEQ.ToolTip"));
			this.btnResetEQ.UseVisualStyleBackColor = true;
			this.btnResetEQ.Click += this.btnResetEQ_Click;
			componentResourceManager.ApplyResources(this.btnDeleteEQ, "btnDeleteEQ");
			this.btnDeleteEQ.Name = "btnDeleteEQ";
			this.toolTip.SetToolTip(this.btnDeleteEQ, componentResourceManager.GetString("btnDeleteEQ.ToolTip"));
			this.btnDeleteEQ.UseVisualStyleBackColor = false;
			this.btnDeleteEQ.Click += this.btnDeleteEQ_Click;
			componentResourceManager.ApplyResources(this.btnAddEQ, "btnAddEQ");
			this.btnAddEQ.Name = "btnAddEQ";
			this.toolTip.SetToolTip(this.btnAddEQ, componentResourceManager.GetString("btnAddEQ.ToolTip"));
			this.btnAddEQ.UseVisualStyleBackColor = false;
			this.btnAddEQ.Click += this.btnAddEQ_Click;
			componentResourceManager.ApplyResources(this.labelEQ16000, "labelEQ16000");
			this.labelEQ16000.BackColor = Color.Transparent;
			this.labelEQ16000.ForeColor = Color.White;
			this.labelEQ16000.Name = "labelEQ16000";
			componentResourceManager.ApplyResources(this.labelEQ8000, "labelEQ8000");
			this.labelEQ8000.BackColor = Color.Transparent;
			this.labelEQ8000.ForeColor = Color.White;
			this.labelEQ8000.Name = "labelEQ8000";
			componentResourceManager.ApplyResources(this.labelEQ4000, "labelEQ4000");
			this.labelEQ4000.BackColor = Color.Transparent;
			this.labelEQ4000.ForeColor = Color.White;
			this.labelEQ4000.Name = "labelEQ4000";
			componentResourceManager.ApplyResources(this.labelEQ2000, "labelEQ2000");
			this.labelEQ2000.BackColor = Color.Transparent;
			this.labelEQ2000.ForeColor = Color.White;
			this.labelEQ2000.Name = "labelEQ2000";
			componentResourceManager.ApplyResources(this.labelEQ1000, "labelEQ1000");
			this.labelEQ1000.BackColor = Color.Transparent;
			this.labelEQ1000.ForeColor = Color.White;
			this.labelEQ1000.Name = "labelEQ1000";
			componentResourceManager.ApplyResources(this.labelEQ500, "labelEQ500");
			this.labelEQ500.BackColor = Color.Transparent;
			this.labelEQ500.ForeColor = Color.White;
			this.labelEQ500.Name = "labelEQ500";
			componentResourceManager.ApplyResources(this.labelEQ250, "labelEQ250");
			this.labelEQ250.BackColor = Color.Transparent;
			this.labelEQ250.ForeColor = Color.White;
			this.labelEQ250.Name = "labelEQ250";
			componentResourceManager.ApplyResources(this.labelEQ125, "labelEQ125");
			this.labelEQ125.BackColor = Color.Transparent;
			this.labelEQ125.ForeColor = Color.White;
			this.labelEQ125.Name = "labelEQ125";
			componentResourceManager.ApplyResources(this.labelEQ60, "labelEQ60");
			this.labelEQ60.BackColor = Color.Transparent;
			this.labelEQ60.ForeColor = Color.White;
			this.labelEQ60.Name = "labelEQ60";
			componentResourceManager.ApplyResources(this.labelEQ30, "labelEQ30");
			this.labelEQ30.BackColor = Color.Transparent;
			this.labelEQ30.ForeColor = Color.White;
			this.labelEQ30.Name = "labelEQ30";
			componentResourceManager.ApplyResources(this.eqTickPanel1, "eqTickPanel1");
			this.eqTickPanel1.BackColor = Color.FromArgb(80, 80, 80);
			this.eqTickPanel1.Controls.Add(this.eq16000);
			this.eqTickPanel1.Controls.Add(this.eq8000);
			this.eqTickPanel1.Controls.Add(this.eq4000);
			this.eqTickPanel1.Controls.Add(this.eq2000);
			this.eqTickPanel1.Controls.Add(this.eq1000);
			this.eqTickPanel1.Controls.Add(this.eq500);
			this.eqTickPanel1.Controls.Add(this.eq250);
			this.eqTickPanel1.Controls.Add(this.eq125);
			this.eqTickPanel1.Controls.Add(this.eq60);
			this.eqTickPanel1.Controls.Add(this.eq30);
			this.eqTickPanel1.Name = "eqTickPanel1";
			componentResourceManager.ApplyResources(this.eq16000, "eq16000");
			this.eq16000.BackColor = Color.Transparent;
			this.eq16000.TrackImage = (Image)componentResourceManager.GetObject("eq16000.BackImage");
			this.eq16000.ButtonColor = Color.Maroon;
			this.eq16000.ButtonHalfSize = 5;
			this.eq16000.Value2 = 0;
			this.eq16000.Horizontal = false;
			this.eq16000.Maximum = 20;
			this.eq16000.Minimum = -20;
			this.eq16000.Name = "eq16000";
			this.eq16000.ThumbHoverImage = null;
			this.eq16000.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq16000, componentResourceManager.GetString("eq16000.ToolTip"));
			this.eq16000.ValueChanged += this.OnEq16kChanged;
			componentResourceManager.ApplyResources(this.eq8000, "eq8000");
			this.eq8000.BackColor = Color.Transparent;
			this.eq8000.TrackImage = (Image)componentResourceManager.GetObject("eq8000.BackImage");
			this.eq8000.ButtonColor = Color.Maroon;
			this.eq8000.ButtonHalfSize = 5;
			this.eq8000.Value2 = 0;
			this.eq8000.Horizontal = false;
			this.eq8000.Maximum = 20;
			this.eq8000.Minimum = -20;
			this.eq8000.Name = "eq8000";
			this.eq8000.ThumbHoverImage = null;
			this.eq8000.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq8000, componentResourceManager.GetString("eq8000.ToolTip"));
			this.eq8000.ValueChanged += this.OnEq8kChanged;
			componentResourceManager.ApplyResources(this.eq4000, "eq4000");
			this.eq4000.BackColor = Color.Transparent;
			this.eq4000.TrackImage = (Image)componentResourceManager.GetObject("eq4000.BackImage");
			this.eq4000.ButtonColor = Color.Maroon;
			this.eq4000.ButtonHalfSize = 5;
			this.eq4000.Value2 = 0;
			this.eq4000.Horizontal = false;
			this.eq4000.Maximum = 20;
			this.eq4000.Minimum = -20;
			this.eq4000.Name = "eq4000";
			this.eq4000.ThumbHoverImage = null;
			this.eq4000.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq4000, componentResourceManager.GetString("eq4000.ToolTip"));
			this.eq4000.ValueChanged += this.OnEq4kChanged;
			componentResourceManager.ApplyResources(this.eq2000, "eq2000");
			this.eq2000.BackColor = Color.Transparent;
			this.eq2000.TrackImage = (Image)componentResourceManager.GetObject("eq2000.BackImage");
			this.eq2000.ButtonColor = Color.Maroon;
			this.eq2000.ButtonHalfSize = 5;
			this.eq2000.Value2 = 0;
			this.eq2000.Horizontal = false;
			this.eq2000.Maximum = 20;
			this.eq2000.Minimum = -20;
			this.eq2000.Name = "eq2000";
			this.eq2000.ThumbHoverImage = null;
			this.eq2000.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq2000, componentResourceManager.GetString("eq2000.ToolTip"));
			this.eq2000.ValueChanged += this.OnEq2kChanged;
			componentResourceManager.ApplyResources(this.eq1000, "eq1000");
			this.eq1000.BackColor = Color.Transparent;
			this.eq1000.TrackImage = (Image)componentResourceManager.GetObject("eq1000.BackImage");
			this.eq1000.ButtonColor = Color.Maroon;
			this.eq1000.ButtonHalfSize = 5;
			this.eq1000.Value2 = 0;
			this.eq1000.Horizontal = false;
			this.eq1000.Maximum = 20;
			this.eq1000.Minimum = -20;
			this.eq1000.Name = "eq1000";
			this.eq1000.ThumbHoverImage = null;
			this.eq1000.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq1000, componentResourceManager.GetString("eq1000.ToolTip"));
			this.eq1000.ValueChanged += this.OnEq1kChanged;
			componentResourceManager.ApplyResources(this.eq500, "eq500");
			this.eq500.BackColor = Color.Transparent;
			this.eq500.TrackImage = (Image)componentResourceManager.GetObject("eq500.BackImage");
			this.eq500.ButtonColor = Color.Maroon;
			this.eq500.ButtonHalfSize = 5;
			this.eq500.Value2 = 0;
			this.eq500.Horizontal = false;
			this.eq500.Maximum = 20;
			this.eq500.Minimum = -20;
			this.eq500.Name = "eq500";
			this.eq500.ThumbHoverImage = null;
			this.eq500.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq500, componentResourceManager.GetString("eq500.ToolTip"));
			this.eq500.ValueChanged += this.OnEq500Changed;
			componentResourceManager.ApplyResources(this.eq250, "eq250");
			this.eq250.BackColor = Color.Transparent;
			this.eq250.TrackImage = (Image)componentResourceManager.GetObject("eq250.BackImage");
			this.eq250.ButtonColor = Color.Maroon;
			this.eq250.ButtonHalfSize = 5;
			this.eq250.Value2 = 0;
			this.eq250.Horizontal = false;
			this.eq250.Maximum = 20;
			this.eq250.Minimum = -20;
			this.eq250.Name = "eq250";
			this.eq250.ThumbHoverImage = null;
			this.eq250.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq250, componentResourceManager.GetString("eq250.ToolTip"));
			this.eq250.ValueChanged += this.OnEq250Changed;
			componentResourceManager.ApplyResources(this.eq125, "eq125");
			this.eq125.BackColor = Color.Transparent;
			this.eq125.TrackImage = (Image)componentResourceManager.GetObject("eq125.BackImage");
			this.eq125.ButtonColor = Color.Maroon;
			this.eq125.ButtonHalfSize = 5;
			this.eq125.Value2 = 0;
			this.eq125.Horizontal = false;
			this.eq125.Maximum = 20;
			this.eq125.Minimum = -20;
			this.eq125.Name = "eq125";
			this.eq125.ThumbHoverImage = null;
			this.eq125.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq125, componentResourceManager.GetString("eq125.ToolTip"));
			this.eq125.ValueChanged += this.OnEq125Changed;
			componentResourceManager.ApplyResources(this.eq60, "eq60");
			this.eq60.BackColor = Color.Transparent;
			this.eq60.TrackImage = (Image)componentResourceManager.GetObject("eq60.BackImage");
			this.eq60.ButtonColor = Color.Maroon;
			this.eq60.ButtonHalfSize = 5;
			this.eq60.Value2 = 0;
			this.eq60.Horizontal = false;
			this.eq60.Maximum = 20;
			this.eq60.Minimum = -20;
			this.eq60.Name = "eq60";
			this.eq60.ThumbHoverImage = null;
			this.eq60.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq60, componentResourceManager.GetString("eq60.ToolTip"));
			this.eq60.ValueChanged += this.OnEq60Changed;
			componentResourceManager.ApplyResources(this.eq30, "eq30");
			this.eq30.BackColor = Color.Transparent;
			this.eq30.TrackImage = (Image)componentResourceManager.GetObject("eq30.BackImage");
			this.eq30.ButtonColor = Color.Maroon;
			this.eq30.ButtonHalfSize = 5;
			this.eq30.Value2 = 0;
			this.eq30.Horizontal = false;
			this.eq30.Maximum = 20;
			this.eq30.Minimum = -20;
			this.eq30.Name = "eq30";
			this.eq30.ThumbHoverImage = null;
			this.eq30.ThumbImage = null;
			this.toolTip.SetToolTip(this.eq30, componentResourceManager.GetString("eq30.ToolTip"));
			this.eq30.ValueChanged += this.OnEq30Changed;
			componentResourceManager.ApplyResources(this.labelEQ, "labelEQ");
			this.labelEQ.BackColor = Color.Transparent;
			this.labelEQ.ForeColor = Color.White;
			this.labelEQ.Name = "labelEQ";
			this.toolStripMorph.GripStyle = ToolStripGripStyle.Hidden;
			ToolStripItemCollection items = this.toolStripMorph.Items;
			ToolStripItem[] array = new ToolStripItem[13];
			array[0] = this.toolStripButtonPreferences;
			array[1] = this.toolStripButtonPushToTalk;
			array[2] = this.toolStripSeparator2;
			array[3] = this.toolStripButtonManageAddOns;
			array[4] = this.toolStripSeparator1;
			array[5] = this.toolStripButtonAlarms;
			array[6] = this.toolStripButtonQuickEffects;
			array[7] = this.toolStripButtonQuickVoices;
			array[8] = this.toolStripSeparatorPlugin;
			array[9] = this.toolStripButtonVoiceDoctor;
			array[10] = this.toolStripComboProfile;
			array[11] = this.toolStripLabelProfile;
			array[12] = this.toolStripButtonHelp;
			items.AddRange(array);
			componentResourceManager.ApplyResources(this.toolStripMorph, "toolStripMorph");
			this.toolStripMorph.Name = "toolStripMorph";
			this.toolStripMorph.TabStop = true;
			this.toolStripButtonPreferences.DisplayStyle = ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonPreferences, "toolStripButtonPreferences");
			this.toolStripButtonPreferences.Margin = new Padding(5, 1, 0, 2);
			this.toolStripButtonPreferences.Name = "toolStripButtonPreferences";
			this.toolStripButtonPreferences.Click += this.toolStripButtonPreferences_Click;
			this.toolStripButtonPushToTalk.DisplayStyle = ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonPushToTalk, "toolStripButtonPushToTalk");
			this.toolStripButtonPushToTalk.Name = "toolStripButtonPushToTalk";
			this.toolStripButtonPushToTalk.Click += this.toolStripButtonPushToTalk_Click;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			componentResourceManager.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.toolStripButtonManageAddOns.DisplayStyle = ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonManageAddOns, "toolStripButtonManageAddOns");
			this.toolStripButtonManageAddOns.Name = "toolStripButtonManageAddOns";
			this.toolStripButtonManageAddOns.Click += this.toolStripButtonManageAddOns_Click;
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			componentResourceManager.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripButtonAlarms.DisplayStyle = ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonAlarms, "toolStripButtonAlarms");
			this.toolStripButtonAlarms.Name = "toolStripButtonAlarms";
			this.toolStripButtonAlarms.Click += this.toolStripButtonAlarms_Click;
			this.toolStripButtonQuickEffects.DisplayStyle = ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonQuickEffects, "toolStripButtonQuickEffects");
			this.toolStripButtonQuickEffects.Name = "toolStripButtonQuickEffects";
			this.toolStripButtonQuickEffects.Click += this.toolStripButtonQuickEffects_Click;
			this.toolStripButtonQuickVoices.DisplayStyle = ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonQuickVoices, "toolStripButtonQuickVoices");
			this.toolStripButtonQuickVoices.Name = "toolStripButtonQuickVoices";
			this.toolStripButtonQuickVoices.Click += this.toolStripButtonQuickVoices_Click;
			this.toolStripSeparatorPlugin.Name = "toolStripSeparatorPlugin";
			componentResourceManager.ApplyResources(this.toolStripSeparatorPlugin, "toolStripSeparatorPlugin");
			this.toolStripButtonVoiceDoctor.Alignment = ToolStripItemAlignment.Right;
			this.toolStripButtonVoiceDoctor.DisplayStyle = ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonVoiceDoctor, "toolStripButtonVoiceDoctor");
			this.toolStripButtonVoiceDoctor.Margin = new Padding(0, 1, 5, 2);
			this.toolStripButtonVoiceDoctor.Name = "toolStripButtonVoiceDoctor";
			this.toolStripButtonVoiceDoctor.Click += this.toolStripButtonVoiceDoctor_Click;
			this.toolStripComboProfile.Alignment = ToolStripItemAlignment.Right;
			this.toolStripComboProfile.DropDownStyle = ComboBoxStyle.DropDownList;
			this.toolStripComboProfile.Name = "toolStripComboProfile";
			componentResourceManager.ApplyResources(this.toolStripComboProfile, "toolStripComboProfile");
			this.toolStripComboProfile.SelectedIndexChanged += this.toolStripComboProfile_SelectedIndexChanged;
			this.toolStripLabelProfile.Alignment = ToolStripItemAlignment.Right;
			componentResourceManager.ApplyResources(this.toolStripLabelProfile, "toolStripLabelProfile");
			this.toolStripLabelProfile.ForeColor = Color.DarkBlue;
			this.toolStripLabelProfile.Name = "toolStripLabelProfile";
			this.toolStripButtonHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Click += this.toolStripButtonHelp_Click;
			ToolStripItemCollection items2 = this.statusStripMorph.Items;
			ToolStripItem[] array2 = new ToolStripItem[6];
			array2[0] = this.toolStripStatusVoiceCount;
			array2[1] = this.toolStripStatusSFXCount;
			array2[2] = this.toolStripStatusPPT;
			array2[3] = this.toolStripStatusMute;
			array2[4] = this.toolStripStatusLabelStereo;
			array2[5] = this.toolStripStatusBuffer;
			items2.AddRange(array2);
			componentResourceManager.ApplyResources(this.statusStripMorph, "statusStripMorph");
			this.statusStripMorph.Name = "statusStripMorph";
			this.toolStripStatusVoiceCount.BackColor = Color.Transparent;
			this.toolStripStatusVoiceCount.BorderSides = ToolStripStatusLabelBorderSides.Right;
			this.toolStripStatusVoiceCount.BorderStyle = Border3DStyle.Etched;
			this.toolStripStatusVoiceCount.Margin = new Padding(4, 2, 0, 1);
			this.toolStripStatusVoiceCount.Name = "toolStripStatusVoiceCount";
			componentResourceManager.ApplyResources(this.toolStripStatusVoiceCount, "toolStripStatusVoiceCount");
			this.toolStripStatusSFXCount.BackColor = Color.Transparent;
			this.toolStripStatusSFXCount.BorderSides = ToolStripStatusLabelBorderSides.Right;
			this.toolStripStatusSFXCount.BorderStyle = Border3DStyle.Etched;
			this.toolStripStatusSFXCount.Margin = new Padding(0, 2, 0, 1);
			this.toolStripStatusSFXCount.Name = "toolStripStatusSFXCount";
			componentResourceManager.ApplyResources(this.toolStripStatusSFXCount, "toolStripStatusSFXCount");
			this.toolStripStatusPPT.BackColor = Color.Transparent;
			this.toolStripStatusPPT.BorderSides = ToolStripStatusLabelBorderSides.Right;
			this.toolStripStatusPPT.BorderStyle = Border3DStyle.Etched;
			this.toolStripStatusPPT.ForeColor = Color.Red;
			this.toolStripStatusPPT.Margin = new Padding(0, 2, 0, 1);
			this.toolStripStatusPPT.Name = "toolStripStatusPPT";
			componentResourceManager.ApplyResources(this.toolStripStatusPPT, "toolStripStatusPPT");
			this.toolStripStatusMute.BackColor = Color.Transparent;
			this.toolStripStatusMute.BorderSides = ToolStripStatusLabelBorderSides.Right;
			this.toolStripStatusMute.BorderStyle = Border3DStyle.Etched;
			this.toolStripStatusMute.ForeColor = Color.Red;
			this.toolStripStatusMute.Margin = new Padding(0, 2, 0, 1);
			this.toolStripStatusMute.Name = "toolStripStatusMute";
			componentResourceManager.ApplyResources(this.toolStripStatusMute, "toolStripStatusMute");
			this.toolStripStatusLabelStereo.BorderSides = ToolStripStatusLabelBorderSides.Right;
			this.toolStripStatusLabelStereo.BorderStyle = Border3DStyle.Etched;
			this.toolStripStatusLabelStereo.Margin = new Padding(0, 2, 0, 1);
			this.toolStripStatusLabelStereo.Name = "toolStripStatusLabelStereo";
			componentResourceManager.ApplyResources(this.toolStripStatusLabelStereo, "toolStripStatusLabelStereo");
			this.toolStripStatusBuffer.BackColor = Color.Transparent;
			this.toolStripStatusBuffer.BorderStyle = Border3DStyle.SunkenOuter;
			this.toolStripStatusBuffer.Margin = new Padding(0, 2, 0, 1);
			this.toolStripStatusBuffer.Name = "toolStripStatusBuffer";
			componentResourceManager.ApplyResources(this.toolStripStatusBuffer, "toolStripStatusBuffer");
			this.toolStripStatusBuffer.Spring = true;
			this.toolTip.ShowAlways = true;
			this.gradientBackPanel1.BackColor = Color.FromArgb(60, 60, 60);
			this.gradientBackPanel1.Controls.Add(this.splitContainerMain);
			componentResourceManager.ApplyResources(this.gradientBackPanel1, "gradientBackPanel1");
			this.gradientBackPanel1.Name = "gradientBackPanel1";
			base.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = SystemColors.Control;
			base.Controls.Add(this.gradientBackPanel1);
			base.Controls.Add(this.statusStripMorph);
			base.Controls.Add(this.toolStripMorph);
			componentResourceManager.ApplyResources(this, "$this");
			base.Name = "StandardGUI";
			base.Load += this.StandardGUI_Load;
			this.splitContainerMain.Panel1.ResumeLayout(false);
			this.splitContainerMain.Panel2.ResumeLayout(false);
			this.splitContainerMain.ResumeLayout(false);
			this.panelVoiceBack.ResumeLayout(false);
			this.panelVoiceBack.PerformLayout();
			this.namePlatePanel1.ResumeLayout(false);
			this.panelImage.ResumeLayout(false);
			((ISupportInitialize)this.pictureBoxVoice).EndInit();
			this.splitContainerOtherSide.Panel1.ResumeLayout(false);
			this.splitContainerOtherSide.Panel2.ResumeLayout(false);
			this.splitContainerOtherSide.ResumeLayout(false);
			this.panelFill.ResumeLayout(false);
			this.splitContainerFill.Panel1.ResumeLayout(false);
			this.splitContainerFill.Panel2.ResumeLayout(false);
			this.splitContainerFill.ResumeLayout(false);
			this.panelBackTweakVoice.ResumeLayout(false);
			this.panelBackTweakVoice.PerformLayout();
			this.customGroupBox1.ResumeLayout(false);
			this.customGroupBox1.PerformLayout();
			this.horizSliderTickPanelTimbreStrength.ResumeLayout(false);
			this.horizSliderTickPanelTimbreShift.ResumeLayout(false);
			((ISupportInitialize)this.numericTimbreStrength).EndInit();
			((ISupportInitialize)this.numericTimbreShift).EndInit();
			this.horizSliderTickPanelPitch.ResumeLayout(false);
			((ISupportInitialize)this.numericPitch).EndInit();
			this.panelBackSound.ResumeLayout(false);
			this.panelBackSound.PerformLayout();
			this.gbBackgrounds.ResumeLayout(false);
			this.gbSoundEffects.ResumeLayout(false);
			this.panelVUMeter.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.panelBackVoiceFX.ResumeLayout(false);
			this.panelBackVoiceFX.PerformLayout();
			this.panelBackEQ.ResumeLayout(false);
			this.panelBackEQ.PerformLayout();
			this.eqTickPanel1.ResumeLayout(false);
			this.toolStripMorph.ResumeLayout(false);
			this.toolStripMorph.PerformLayout();
			this.statusStripMorph.ResumeLayout(false);
			this.statusStripMorph.PerformLayout();
			this.gradientBackPanel1.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
