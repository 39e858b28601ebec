/*
 * Runs a voice-tweak page with pitch, timbre and timbre-strength controls and a ten-band equalizer
 * that keeps two separate band sets; the mode combo picks which set the sliders show. Values come
 * in from AppPreferences.Instance through RefreshFromSettings into the sliders and number boxes.
 * User edits go back out as EventHub.Instance raise calls, AppPreferences writes and
 * PresetContainer.Instance.MarkChanged(). Four flags (isLoading, isUpdatingMorph, isSettingBand,
 * isSwitchingMode) are set around code-driven control updates so the change handlers can tell
 * those updates apart from user edits. Equalizer presets come from an EqualizerPresetStore and
 * appear in a context menu of default items followed by a submenu of user items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
namespace A
{
	public partial class TweakVoicePage : UserControl, IPage
	{
		private MainForm host;
		private JY config;
		/// <summary>
		/// True during OnControlLoad and MY(). The morph input handlers, OnResetMorphClick and
		/// OnModeChanged skip their work while it is set.
		/// </summary>
		private bool isLoading;
		/// <summary>
		/// True while SetPitchShift, SetTimbre or SetTimbreStrength move controls, so the input
		/// handlers resync the slider but raise no event.
		/// </summary>
		private bool isUpdatingMorph;
		/// <summary>
		/// Created in OnControlLoad; the preset menu handlers and the save and manage dialogs all
		/// work on this one store.
		/// </summary>
		private EqualizerPresetStore equalizerPresets;
		/// <summary>
		/// True while a band property setter moves a slider. The band handlers still store the
		/// value but skip the preference write and the RaiseLW call.
		/// </summary>
		private bool isSettingBand;
		/// <summary>
		/// True while OnModeChanged loads the other band set into the sliders. The band handlers
		/// then only refresh the tooltip.
		/// </summary>
		private bool isSwitchingMode;
		/// <summary>
		/// Each band keeps two values: second* for mode index 1, backed by the AppPreferences
		/// EQBand* members, and first* for mode index 0, backed by the PreEQBand* members. The
		/// sliders show one set at a time, and the hidden set stays here until the mode changes.
		/// </summary>
		private int secondBand30;
		private int firstBand30;
		private int secondBand60;
		private int firstBand60;
		private int secondBand125;
		private int firstBand125;
		private int secondBand250;
		private int firstBand250;
		private int secondBand500;
		private int firstBand500;
		private int secondBand1k;
		private int firstBand1k;
		private int secondBand2k;
		private int firstBand2k;
		private int secondBand4k;
		private int firstBand4k;
		private int secondBand8k;
		private int firstBand8k;
		private int secondBand16k;
		private int firstBand16k;
		private IContainer components;
		private RoundedPanel skinPanel1;
		private RoundedPanel skinPanel2;
		private BorderedPanel effectGroup;
		private SliderFrame strengthFrame;
		private SkinnedSlider strengthSlider;
		private SliderFrame timbreFrame;
		private SkinnedSlider timbreSlider;
		private Label strengthLabel;
		private Label timbreLabel;
		private Label pitchLabel;
		private SliderFrame pitchFrame;
		private SkinnedSlider pitchSlider;
		private Panel morphPanel;
		private FlatButton imageButton1;
		private FlatButton imageButton2;
		private FlatButton imageButton3;
		private FlatButton imageButton4;
		private Label bandLabel1;
		private Label bandLabel2;
		private Label bandLabel3;
		private Label bandLabel4;
		private Label bandLabel5;
		private Label bandLabel6;
		private Label bandLabel7;
		private Label bandLabel8;
		private Label bandLabel9;
		private Label bandLabel10;
		private EqualizerFrame equalizerFrame;
		private SkinnedSlider band16kSlider;
		private SkinnedSlider band8kSlider;
		private SkinnedSlider band4kSlider;
		private SkinnedSlider band2kSlider;
		private SkinnedSlider band1kSlider;
		private SkinnedSlider band500Slider;
		private SkinnedSlider band250Slider;
		private SkinnedSlider band125Slider;
		private SkinnedSlider band60Slider;
		private SkinnedSlider band30Slider;
		private Label equalizerTitleLabel;
		private ToolTip toolTip;
		private ContextMenu presetMenu;
		private Panel equalizerPanel;
		private Panel visualizerPanel;
		private VisualizerView visualizer;
		private FlatButton imageButton5;
		private FlatButton imageButton6;
		private FlatButton imageButton7;
		private BorderedNumberBox pitchInput;
		private BorderedNumberBox timbreInput;
		private BorderedNumberBox strengthInput;
		private DropDownComboBox visualizerCombo;
		private DropDownComboBox modeCombo;

		/// <summary>
		/// The AttachPlayer call comes after InitializeComponent because the visualizer control is
		/// created there.
		/// </summary>
		public TweakVoicePage(MainForm owner, JY settings)
		{
			this.host = owner;
			this.config = settings;
			this.InitializeComponent();
			this.visualizer.AttachPlayer(this.config);
		}

		/// <summary>
		/// Second-set value for the 30 band. The setter always stores the value, but it moves the
		/// slider and its tooltip only when mode index 1 is shown. Otherwise the slider keeps
		/// showing the first set. The later band properties follow the same pattern.
		/// </summary>
		public int YY
		{
			get
			{
				return this.secondBand30;
			}
			set
			{
				this.secondBand30 = value;
				// Set before the slider assignment. If that assignment fires OnBand30Changed, the
				// handler stores the value but writes no preference and raises nothing.
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band30Slider.Value = value;
					this.toolTip.SetToolTip(this.band30Slider, SJ.MY(74109) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set value for the 30 band; the slider moves only while mode index 0 is shown.
		/// </summary>
		public int SY
		{
			get
			{
				return this.firstBand30;
			}
			set
			{
				this.firstBand30 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band30Slider.Value = value;
					this.toolTip.SetToolTip(this.band30Slider, SJ.MY(74109) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 60 band; the slider moves only in mode index 1.
		/// </summary>
		public int PY
		{
			get
			{
				return this.secondBand60;
			}
			set
			{
				this.secondBand60 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band60Slider.Value = value;
					this.toolTip.SetToolTip(this.band60Slider, SJ.MY(74131) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 60 band; the slider moves only in mode index 0.
		/// </summary>
		public int KY
		{
			get
			{
				return this.firstBand60;
			}
			set
			{
				this.firstBand60 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band60Slider.Value = value;
					this.toolTip.SetToolTip(this.band60Slider, SJ.MY(74131) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 125 band; the slider moves only in mode index 1.
		/// </summary>
		public int NY
		{
			get
			{
				return this.secondBand125;
			}
			set
			{
				this.secondBand125 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band125Slider.Value = value;
					this.toolTip.SetToolTip(this.band125Slider, SJ.MY(74146) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 125 band; the slider moves only in mode index 0.
		/// </summary>
		public int EY
		{
			get
			{
				return this.firstBand125;
			}
			set
			{
				this.firstBand125 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band125Slider.Value = value;
					this.toolTip.SetToolTip(this.band125Slider, SJ.MY(74146) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 250 band; the slider moves only in mode index 1.
		/// </summary>
		public int HY
		{
			get
			{
				return this.secondBand250;
			}
			set
			{
				this.secondBand250 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band250Slider.Value = value;
					this.toolTip.SetToolTip(this.band250Slider, SJ.MY(74163) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 250 band; the slider moves only in mode index 0.
		/// </summary>
		public int LY
		{
			get
			{
				return this.firstBand250;
			}
			set
			{
				this.firstBand250 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band250Slider.Value = value;
					this.toolTip.SetToolTip(this.band250Slider, SJ.MY(74163) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 500 band; the slider moves only in mode index 1.
		/// </summary>
		public int WY
		{
			get
			{
				return this.secondBand500;
			}
			set
			{
				this.secondBand500 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band500Slider.Value = value;
					this.toolTip.SetToolTip(this.band500Slider, SJ.MY(74180) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 500 band; the slider moves only in mode index 0.
		/// </summary>
		public int CY
		{
			get
			{
				return this.firstBand500;
			}
			set
			{
				this.firstBand500 = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band500Slider.Value = value;
					this.toolTip.SetToolTip(this.band500Slider, SJ.MY(74180) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 1k band; the slider moves only in mode index 1.
		/// </summary>
		public int RY
		{
			get
			{
				return this.secondBand1k;
			}
			set
			{
				this.secondBand1k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band1kSlider.Value = value;
					this.toolTip.SetToolTip(this.band1kSlider, SJ.MY(74197) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 1k band; the slider moves only in mode index 0.
		/// </summary>
		public int TY
		{
			get
			{
				return this.firstBand1k;
			}
			set
			{
				this.firstBand1k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band1kSlider.Value = value;
					this.toolTip.SetToolTip(this.band1kSlider, SJ.MY(74197) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 2k band; the slider moves only in mode index 1.
		/// </summary>
		public int BY
		{
			get
			{
				return this.secondBand2k;
			}
			set
			{
				this.secondBand2k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band2kSlider.Value = value;
					this.toolTip.SetToolTip(this.band2kSlider, SJ.MY(74212) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 2k band; the slider moves only in mode index 0.
		/// </summary>
		public int VY
		{
			get
			{
				return this.firstBand2k;
			}
			set
			{
				this.firstBand2k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band2kSlider.Value = value;
					this.toolTip.SetToolTip(this.band2kSlider, SJ.MY(74212) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 4k band; the slider moves only in mode index 1.
		/// </summary>
		public int DY
		{
			get
			{
				return this.secondBand4k;
			}
			set
			{
				this.secondBand4k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band4kSlider.Value = value;
					this.toolTip.SetToolTip(this.band4kSlider, SJ.MY(74227) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 4k band; the slider moves only in mode index 0.
		/// </summary>
		public int QY
		{
			get
			{
				return this.firstBand4k;
			}
			set
			{
				this.firstBand4k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band4kSlider.Value = value;
					this.toolTip.SetToolTip(this.band4kSlider, SJ.MY(74227) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 8k band; the slider moves only in mode index 1.
		/// </summary>
		public int ZY
		{
			get
			{
				return this.secondBand8k;
			}
			set
			{
				this.secondBand8k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band8kSlider.Value = value;
					this.toolTip.SetToolTip(this.band8kSlider, SJ.MY(74242) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 8k band; the slider moves only in mode index 0.
		/// </summary>
		public int UY
		{
			get
			{
				return this.firstBand8k;
			}
			set
			{
				this.firstBand8k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band8kSlider.Value = value;
					this.toolTip.SetToolTip(this.band8kSlider, SJ.MY(74242) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Second-set 16k band; the slider moves only in mode index 1.
		/// </summary>
		public int OY
		{
			get
			{
				return this.secondBand16k;
			}
			set
			{
				this.secondBand16k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 1)
				{
					this.band16kSlider.Value = value;
					this.toolTip.SetToolTip(this.band16kSlider, SJ.MY(74257) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// First-set 16k band; the slider moves only in mode index 0.
		/// </summary>
		public int IY
		{
			get
			{
				return this.firstBand16k;
			}
			set
			{
				this.firstBand16k = value;
				this.isSettingBand = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band16kSlider.Value = value;
					this.toolTip.SetToolTip(this.band16kSlider, SJ.MY(74257) + this.FormatGain(value) + SJ.MY(74124));
				}
				this.isSettingBand = false;
			}
		}

		/// <summary>
		/// Builds the gain text for the band tooltips. Only positive gains get the SJ.MY(7965)
		/// prefix: 3 becomes that prefix plus "3", 0 stays "0", and -4 stays "-4" with its own
		/// minus sign from ToString.
		/// </summary>
		private string FormatGain(int gain)
		{
			string text = gain.ToString();
			if (gain > 0)
			{
				text = SJ.MY(7965) + text;
			}
			return text;
		}

		private void OnControlLoad(object sender, EventArgs e)
		{
			// Held through the whole setup so that the combo selections and RefreshFromSettings
			// below neither raise morph events nor run OnModeChanged.
			this.isLoading = true;
			this.equalizerPresets = new EqualizerPresetStore();
			this.equalizerPresets.LoadDefaultItems();
			// BuildPresetMenu clears the menu, so it has to run before the custom placeholder is
			// appended.
			this.BuildPresetMenu();
			// This hidden placeholder must be the menu's last item, because BuildCustomPresetMenu
			// removes the last item before adding the real custom submenu.
			MenuItem menuItem = new MenuItem(MorphVOXPro.MyResources.CUSTOM);
			menuItem.Visible = false;
			this.presetMenu.MenuItems.Add(menuItem);
			this.equalizerPresets.LoadUserItems();
			this.BuildCustomPresetMenu();
			this.visualizerCombo.YY.Add(new VisualizerItem(MorphVOXPro.MyResources.VIZTYPE_COLOR_BLAST, VisPanelType.HeatMap));
			this.visualizerCombo.YY.Add(new VisualizerItem(MorphVOXPro.MyResources.VIZTYPE_SPECTRUM, VisPanelType.Spectrum));
			this.visualizerCombo.YY.Add(new VisualizerItem(SJ.MY(74274), VisPanelType.HeartBeats));
			this.visualizerCombo.SelectedIndex = 0;
			this.modeCombo.YY.Add(SJ.MY(74297));
			this.modeCombo.YY.Add(SJ.MY(74304));
			// Index 1 is chosen before RefreshFromSettings, so the band setters there put the
			// second set on the sliders. OnModeChanged does nothing here because isLoading is
			// still set.
			this.modeCombo.SelectedIndex = 1;
			this.RefreshFromSettings();
			this.isLoading = false;
		}

		/// <summary>
		/// Pushes the stored pitch, timbre, strength and both band sets into the controls. Callers
		/// set isLoading around it, so the morph input handlers do not echo the values back as
		/// events.
		/// </summary>
		private void RefreshFromSettings()
		{
			this.SetPitchShift(AppPreferences.Instance.PitchShift);
			this.SetTimbre(AppPreferences.Instance.TimbreShift);
			this.SetTimbreStrength(AppPreferences.Instance.TimbreStrength);
			this.LoadBandValues();
		}

		/// <summary>
		/// Fills both band sets from NC.MY. The second set comes from AppPreferences.Instance.EQBand30 through RY and the
		/// first set from TY through XY. The band handlers and the reset write to the same members,
		/// so this mapping must stay aligned with them.
		/// </summary>
		private void LoadBandValues()
		{
			// Each setter stores its value. Only the set for the current mode reaches the sliders,
			// with isSettingBand blocking the preference write.
			this.YY = AppPreferences.Instance.EQBand30;
			this.PY = AppPreferences.Instance.EQBand60;
			this.NY = AppPreferences.Instance.EQBand125;
			this.HY = AppPreferences.Instance.EQBand250;
			this.WY = AppPreferences.Instance.EQBand500;
			this.RY = AppPreferences.Instance.EQBand1000;
			this.BY = AppPreferences.Instance.EQBand2000;
			this.DY = AppPreferences.Instance.EQBand4000;
			this.ZY = AppPreferences.Instance.EQBand8000;
			this.OY = AppPreferences.Instance.EQBand16000;
			this.SY = AppPreferences.Instance.PreEQBand30;
			this.KY = AppPreferences.Instance.PreEQBand60;
			this.EY = AppPreferences.Instance.PreEQBand125;
			this.LY = AppPreferences.Instance.PreEQBand250;
			this.CY = AppPreferences.Instance.PreEQBand500;
			this.TY = AppPreferences.Instance.PreEQBand1000;
			this.VY = AppPreferences.Instance.PreEQBand2000;
			this.QY = AppPreferences.Instance.PreEQBand4000;
			this.UY = AppPreferences.Instance.PreEQBand8000;
			this.IY = AppPreferences.Instance.PreEQBand16000;
		}

		/// <summary>
		/// Rebuilds the menu with one item per default preset. OnPresetClick finds the preset by
		/// menuItem.Index, so menu position has to match the order of GetDefaultItems().
		/// </summary>
		private void BuildPresetMenu()
		{
			this.presetMenu.MenuItems.Clear();
			int count = 0;
			foreach (object entry in this.equalizerPresets.GetDefaultItems())
			{
				EqualizerItem preset = (EqualizerItem)entry;
				MenuItem menuItem = new MenuItem(preset.EQName);
				menuItem.Index = count++;
				menuItem.Click += this.OnPresetClick;
				this.presetMenu.MenuItems.Add(menuItem);
			}
		}

		private void BuildCustomPresetMenu()
		{
			// Expects the custom placeholder to be the last menu item. On an empty menu, count - 1
			// is -1.
			int count = this.presetMenu.MenuItems.Count;
			this.presetMenu.MenuItems.RemoveAt(count - 1);
			// Each rebuild puts in a new submenu, so user presets that were removed from the store
			// do not linger in the menu.
			MenuItem menuItem = new MenuItem(MorphVOXPro.MyResources.CUSTOM);
			menuItem.Visible = false;
			this.presetMenu.MenuItems.Add(menuItem);
			int count2 = 0;
			foreach (object entry in this.equalizerPresets.GetUserItems())
			{
				EqualizerItem preset = (EqualizerItem)entry;
				MenuItem menuItem2 = new MenuItem(preset.EQName);
				menuItem2.Index = count2++;
				menuItem2.Click += this.OnCustomPresetClick;
				menuItem.MenuItems.Add(menuItem2);
				// The submenu stays hidden when GetUserItems() is empty and shows once the loop
				// adds any item.
				menuItem.Visible = true;
			}
		}

		private void OnPresetClick(object sender, EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem != null)
			{
				// Uses menuItem.Index, which is the item's position among its siblings, as the
				// list index. This relies on BuildPresetMenu having added items in list order.
				EqualizerItem preset = this.equalizerPresets.GetDefaultItems()[menuItem.Index] as EqualizerItem;
				// The second argument is true when mode index 0 (the first set) is shown, so the
				// preset is sent along with the band set it targets.
				EventHub.Instance.RaiseWW(preset, this.modeCombo.SelectedIndex == 0);
			}
		}

		public void OnCustomPresetClick(object sender, EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem != null)
			{
				// Same lookup as OnPresetClick, but using the position within the custom submenu
				// against GetUserItems().
				EqualizerItem preset = this.equalizerPresets.GetUserItems()[menuItem.Index] as EqualizerItem;
				EventHub.Instance.RaiseWW(preset, this.modeCombo.SelectedIndex == 0);
			}
		}

		/// <summary>
		/// Converts a pitch ratio to octaves with log base 2 and clamps the result to [-2, 2]. For
		/// example, 2.0 becomes 1 octave (slider 100, input 1), and 8.0 gives 3, clamped to 2
		/// (slider 200). A ratio of 0 gives negative infinity, which Math.Max clamps to -2.
		/// </summary>
		public void SetPitchShift(float pitch)
		{
			this.isUpdatingMorph = true;
			float octaves = (float)Math.Log((double)pitch, 2.0);
			octaves = Math.Min(2f, Math.Max(-2f, octaves));
			// The slider works in hundredths of an octave, while the number box holds octaves.
			this.pitchSlider.Value = (int)(octaves * 100f);
			this.pitchInput.Value = (decimal)octaves;
			this.isUpdatingMorph = false;
		}

		/// <summary>
		/// Non-negative timbre is doubled for display, and negative timbre is shown as is, then the
		/// result is clamped to [-1, 1]. For example, 0.3 becomes 0.6 (slider 60), 0.7 becomes 1.4
		/// and is clamped to 1, and -0.4 stays -0.4 (slider -40). OnTimbreInputChanged halves
		/// non-negative values to reverse this.
		/// </summary>
		public void SetTimbre(float timbre)
		{
			this.isUpdatingMorph = true;
			float value = timbre;
			if (timbre >= 0f)
			{
				value *= 2f;
			}
			value = Math.Min(1f, Math.Max(-1f, value));
			this.timbreSlider.Value = (int)(value * 100f);
			this.timbreInput.Value = (decimal)value;
			this.isUpdatingMorph = false;
		}

		/// <summary>
		/// Clamps strength to [0, 1]. The slider and number box both show percent, so 0.75 becomes
		/// 75 on each.
		/// </summary>
		public void SetTimbreStrength(float strength)
		{
			this.isUpdatingMorph = true;
			strength = Math.Min(1f, Math.Max(0f, strength));
			this.strengthSlider.Value = (int)(strength * 100f);
			this.strengthInput.Value = (decimal)strength * 100m;
			this.isUpdatingMorph = false;
		}

		/// <summary>
		/// The slider reports hundredths, so 150 becomes 1.5 octaves in the number box. Events are
		/// raised from the number box handler only.
		/// </summary>
		private void OnPitchSliderChanged(object sender, int value)
		{
			this.pitchInput.Value = (decimal)(value / 100f);
		}

		private void OnPitchInputChanged(object sender, EventArgs e)
		{
			// Keeps the slider in step even during code-driven updates; only user edits raise an
			// event.
			this.pitchSlider.Value = (int)(this.pitchInput.Value * 100m);
			if (!this.isLoading && !this.isUpdatingMorph)
			{
				float octaves = (float)this.pitchInput.Value;
				// Converts octaves back to a ratio: 1 gives 2.0, -0.5 gives about 0.707, and 0
				// gives 1.0.
				float pitch = (float)Math.Pow(2.0, (double)octaves);
				EventHub.Instance.RaiseDN(this, pitch);
				// Flags the current preset as changed after every user pitch edit.
				PresetContainer.Instance.MarkChanged();
			}
		}

		private void OnTimbreSliderChanged(object sender, int value)
		{
			this.timbreInput.Value = (decimal)(value / 100f);
		}

		private void OnTimbreInputChanged(object sender, EventArgs e)
		{
			// Timbre and strength are always raised together, so editing either one sends the
			// current value of both.
			this.timbreSlider.Value = (int)(this.timbreInput.Value * 100m);
			if (!this.isLoading && !this.isUpdatingMorph)
			{
				float timbre = (float)this.timbreInput.Value;
				if (this.timbreInput.Value >= 0m)
				{
					// Reverses the doubling in SetTimbre: an input of 0.6 is sent as 0.3, while
					// negative inputs are sent unchanged.
					timbre = (float)this.timbreInput.Value / 2f;
				}
				// The number box holds percent, so 75 is sent as 0.75.
				float strength = (float)this.strengthInput.Value / 100f;
				EventHub.Instance.RaiseQN(this, timbre, strength);
				PresetContainer.Instance.MarkChanged();
			}
		}

		private void OnStrengthSliderChanged(object sender, int value)
		{
			// Unlike pitch and timbre, the strength slider and number box use the same percent
			// scale, so no division by 100 is needed.
			this.strengthInput.Value = value;
		}

		private void OnStrengthInputChanged(object sender, EventArgs e)
		{
			// The strength handler sends the same pair as OnTimbreInputChanged, recomputing timbre
			// from its number box.
			this.strengthSlider.Value = (int)this.strengthInput.Value;
			if (!this.isLoading && !this.isUpdatingMorph)
			{
				float timbre = (float)this.timbreInput.Value;
				if (this.timbreInput.Value >= 0m)
				{
					timbre = (float)this.timbreInput.Value / 2f;
				}
				float strength = (float)this.strengthInput.Value / 100f;
				EventHub.Instance.RaiseQN(this, timbre, strength);
				PresetContainer.Instance.MarkChanged();
			}
		}

		/// <summary>
		/// Zeroes the three number boxes. With isUpdatingMorph clear, any input handler that fires
		/// from this sends pitch ratio 1.0 and timbre 0 with strength 0, just like a user edit.
		/// </summary>
		private void OnResetMorphClick(object sender, EventArgs e)
		{
			if (!this.isLoading)
			{
				this.pitchInput.Value = 0m;
				this.timbreInput.Value = 0m;
				this.strengthInput.Value = 0m;
			}
		}

		private void OnEffectToggled(object sender)
		{
			PresetContainer.Instance.MarkChanged();
		}

		/// <summary>
		/// Stores the slider value into whichever band set the mode combo shows. It writes the
		/// matching preference and raises RaiseLW (true for the first set) only when the value
		/// differs from the stored preference and no setter is driving the slider. The tooltip is
		/// refreshed in every case, including mode switches.
		/// </summary>
		private void OnBand30Changed(object sender, int value)
		{
			// During a mode switch the slider carries the newly loaded set's value, so nothing is
			// stored or raised.
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand30 = value;
					// The comparison with the preference stops a repeated value from marking the
					// preset changed or raising the event again.
					if (value != AppPreferences.Instance.PreEQBand30 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand30 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand30 = value;
					if (value != AppPreferences.Instance.EQBand30 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand30 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band30Slider, SJ.MY(74109) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 60 band.
		/// </summary>
		private void OnBand60Changed(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand60 = value;
					if (value != AppPreferences.Instance.PreEQBand60 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand60 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand60 = value;
					if (value != AppPreferences.Instance.EQBand60 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand60 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band60Slider, SJ.MY(74131) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 125 band.
		/// </summary>
		private void OnBand125Changed(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand125 = value;
					if (value != AppPreferences.Instance.PreEQBand125 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand125 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand125 = value;
					if (value != AppPreferences.Instance.EQBand125 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand125 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band125Slider, SJ.MY(74146) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 250 band.
		/// </summary>
		private void OnBand250Changed(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand250 = value;
					if (value != AppPreferences.Instance.PreEQBand250 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand250 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand250 = value;
					if (value != AppPreferences.Instance.EQBand250 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand250 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band250Slider, SJ.MY(74163) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 500 band.
		/// </summary>
		private void OnBand500Changed(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand500 = value;
					if (value != AppPreferences.Instance.PreEQBand500 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand500 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand500 = value;
					if (value != AppPreferences.Instance.EQBand500 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand500 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band500Slider, SJ.MY(74180) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 1k band, backed by the 1000 preferences.
		/// </summary>
		private void OnBand1kChanged(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand1k = value;
					if (value != AppPreferences.Instance.PreEQBand1000 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand1000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand1k = value;
					if (value != AppPreferences.Instance.EQBand1000 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand1000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band1kSlider, SJ.MY(74197) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 2k band.
		/// </summary>
		private void OnBand2kChanged(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand2k = value;
					if (value != AppPreferences.Instance.PreEQBand2000 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand2000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand2k = value;
					if (value != AppPreferences.Instance.EQBand2000 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand2000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band2kSlider, SJ.MY(74212) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 4k band.
		/// </summary>
		private void OnBand4kChanged(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand4k = value;
					if (value != AppPreferences.Instance.PreEQBand4000 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand4000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand4k = value;
					if (value != AppPreferences.Instance.EQBand4000 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand4000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band4kSlider, SJ.MY(74227) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 8k band.
		/// </summary>
		private void OnBand8kChanged(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand8k = value;
					if (value != AppPreferences.Instance.PreEQBand8000 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand8000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand8k = value;
					if (value != AppPreferences.Instance.EQBand8000 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand8000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band8kSlider, SJ.MY(74242) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Same flow as OnBand30Changed for the 16k band.
		/// </summary>
		private void OnBand16kChanged(object sender, int value)
		{
			if (!this.isSwitchingMode)
			{
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.firstBand16k = value;
					if (value != AppPreferences.Instance.PreEQBand16000 && !this.isSettingBand)
					{
						AppPreferences.Instance.PreEQBand16000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(true);
					}
				}
				else
				{
					this.secondBand16k = value;
					if (value != AppPreferences.Instance.EQBand16000 && !this.isSettingBand)
					{
						AppPreferences.Instance.EQBand16000 = value;
						PresetContainer.Instance.MarkChanged();
						EventHub.Instance.RaiseLW(false);
					}
				}
			}
			this.toolTip.SetToolTip(this.band16kSlider, SJ.MY(74257) + this.FormatGain(value) + SJ.MY(74124));
		}

		/// <summary>
		/// Zeroes only the shown band set. Each band that is non-zero is cleared through its
		/// property setter, so isSettingBand blocks per-band events, and its preference is cleared
		/// here directly. MarkChanged and one RaiseLW follow only if at least one band changed. For
		/// example, a set that is already flat raises nothing.
		/// </summary>
		private void OnResetEqualizerClick(object sender, EventArgs e)
		{
			bool changed = false;
			if (this.modeCombo.SelectedIndex == 0)
			{
				if (this.SY != 0)
				{
					this.SY = 0;
					AppPreferences.Instance.PreEQBand30 = 0;
					changed = true;
				}
				if (this.KY != 0)
				{
					this.KY = 0;
					AppPreferences.Instance.PreEQBand60 = 0;
					changed = true;
				}
				if (this.EY != 0)
				{
					this.EY = 0;
					AppPreferences.Instance.PreEQBand125 = 0;
					changed = true;
				}
				if (this.LY != 0)
				{
					this.LY = 0;
					AppPreferences.Instance.PreEQBand250 = 0;
					changed = true;
				}
				if (this.CY != 0)
				{
					this.CY = 0;
					AppPreferences.Instance.PreEQBand500 = 0;
					changed = true;
				}
				if (this.TY != 0)
				{
					this.TY = 0;
					AppPreferences.Instance.PreEQBand1000 = 0;
					changed = true;
				}
				if (this.VY != 0)
				{
					this.VY = 0;
					AppPreferences.Instance.PreEQBand2000 = 0;
					changed = true;
				}
				if (this.QY != 0)
				{
					this.QY = 0;
					AppPreferences.Instance.PreEQBand4000 = 0;
					changed = true;
				}
				if (this.UY != 0)
				{
					this.UY = 0;
					AppPreferences.Instance.PreEQBand8000 = 0;
					changed = true;
				}
				if (this.IY != 0)
				{
					this.IY = 0;
					AppPreferences.Instance.PreEQBand16000 = 0;
					changed = true;
				}
			}
			else
			{
				if (this.YY != 0)
				{
					this.YY = 0;
					AppPreferences.Instance.EQBand30 = 0;
					changed = true;
				}
				if (this.PY != 0)
				{
					this.PY = 0;
					AppPreferences.Instance.EQBand60 = 0;
					changed = true;
				}
				if (this.NY != 0)
				{
					this.NY = 0;
					AppPreferences.Instance.EQBand125 = 0;
					changed = true;
				}
				if (this.HY != 0)
				{
					this.HY = 0;
					AppPreferences.Instance.EQBand250 = 0;
					changed = true;
				}
				if (this.WY != 0)
				{
					this.WY = 0;
					AppPreferences.Instance.EQBand500 = 0;
					changed = true;
				}
				if (this.RY != 0)
				{
					this.RY = 0;
					AppPreferences.Instance.EQBand1000 = 0;
					changed = true;
				}
				if (this.BY != 0)
				{
					this.BY = 0;
					AppPreferences.Instance.EQBand2000 = 0;
					changed = true;
				}
				if (this.DY != 0)
				{
					this.DY = 0;
					AppPreferences.Instance.EQBand4000 = 0;
					changed = true;
				}
				if (this.ZY != 0)
				{
					this.ZY = 0;
					AppPreferences.Instance.EQBand8000 = 0;
					changed = true;
				}
				if (this.OY != 0)
				{
					this.OY = 0;
					AppPreferences.Instance.EQBand16000 = 0;
					changed = true;
				}
			}
			if (changed)
			{
				PresetContainer.Instance.MarkChanged();
				// Sends a single notification for the whole reset rather than one per band.
				EventHub.Instance.RaiseLW(this.modeCombo.SelectedIndex == 0);
			}
		}

		private void OnPresetsButtonClick(object sender, EventArgs e)
		{
			// Opens the preset menu under the clicked control, offset 18 pixels to the right.
			this.presetMenu.Show((Control)sender, new Point(18, 0));
		}

		private void OnSavePresetClick(object sender, EventArgs e)
		{
			SaveEqualizerPresetDialog dialog = new SaveEqualizerPresetDialog();
			if (DialogResult.OK == dialog.ShowDialog(this))
			{
				EqualizerItem equalizerItem = new EqualizerItem(dialog.EnteredName);
				equalizerItem.EQDetails = dialog.EnteredDescription;
				// Saves whichever band set is currently shown into the preset's EQBand* fields.
				// Both sets use the same field names in the preset.
				if (this.modeCombo.SelectedIndex == 0)
				{
					equalizerItem.EQBand30 = this.SY;
					equalizerItem.EQBand60 = this.KY;
					equalizerItem.EQBand125 = this.EY;
					equalizerItem.EQBand250 = this.LY;
					equalizerItem.EQBand500 = this.CY;
					equalizerItem.EQBand1000 = this.TY;
					equalizerItem.EQBand2000 = this.VY;
					equalizerItem.EQBand4000 = this.QY;
					equalizerItem.EQBand8000 = this.UY;
					equalizerItem.EQBand16000 = this.IY;
				}
				else
				{
					equalizerItem.EQBand30 = this.YY;
					equalizerItem.EQBand60 = this.PY;
					equalizerItem.EQBand125 = this.NY;
					equalizerItem.EQBand250 = this.HY;
					equalizerItem.EQBand500 = this.WY;
					equalizerItem.EQBand1000 = this.RY;
					equalizerItem.EQBand2000 = this.BY;
					equalizerItem.EQBand4000 = this.DY;
					equalizerItem.EQBand8000 = this.ZY;
					equalizerItem.EQBand16000 = this.OY;
				}
				// The new preset is saved right away and the custom submenu is rebuilt so it
				// appears in the menu.
				this.equalizerPresets.AddUserItem(equalizerItem);
				this.equalizerPresets.SaveUserItems();
				this.BuildCustomPresetMenu();
			}
		}

		private void OnManagePresetsClick(object sender, EventArgs e)
		{
			// The dialog receives the shared store. On OK its current user items are saved and the
			// submenu is rebuilt; on any other result nothing is saved or rebuilt.
			DeleteEqualizerDialog dialog = new DeleteEqualizerDialog(this.equalizerPresets);
			if (DialogResult.OK == dialog.ShowDialog(this))
			{
				this.equalizerPresets.SaveUserItems();
				this.BuildCustomPresetMenu();
			}
		}

		private void OnPanelClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Reloads every control from AppPreferences. isLoading keeps the morph input handlers from
		/// raising events. Band preference writes are blocked by isSettingBand inside the setters
		/// instead.
		/// </summary>
		public void MY()
		{
			this.isLoading = true;
			this.RefreshFromSettings();
			this.isLoading = false;
		}

		private void OnVisualizerTypeChanged(object sender, EventArgs e)
		{
			// Casts the combo's SY value to VisualizerItem and passes its ItemType to the
			// visualizer. This assumes every entry in the combo is a VisualizerItem, as added in
			// OnControlLoad.
			this.visualizer.PanelType = ((VisualizerItem)this.visualizerCombo.SY).ItemType;
		}

		private void OnSettingsButtonClick(object sender, EventArgs e)
		{
			this.host.QY();
		}

		private void OnRestoreButtonClick(object sender, EventArgs e)
		{
			EventHub.Instance.RaiseME(this, true);
		}

		private void OnMoreButtonClick(object sender, EventArgs e)
		{
			this.host.ZY();
		}

		/// <summary>
		/// Loads the chosen set's stored values into the sliders. isSwitchingMode makes the band
		/// handlers refresh only the tooltip, so switching modes writes no preference and raises no
		/// event. Skipped during load, when the stored fields are not yet filled.
		/// </summary>
		private void OnModeChanged(object sender, EventArgs e)
		{
			if (!this.isLoading)
			{
				this.isSwitchingMode = true;
				if (this.modeCombo.SelectedIndex == 0)
				{
					this.band30Slider.Value = this.firstBand30;
					this.band60Slider.Value = this.firstBand60;
					this.band125Slider.Value = this.firstBand125;
					this.band250Slider.Value = this.firstBand250;
					this.band500Slider.Value = this.firstBand500;
					this.band1kSlider.Value = this.firstBand1k;
					this.band2kSlider.Value = this.firstBand2k;
					this.band4kSlider.Value = this.firstBand4k;
					this.band8kSlider.Value = this.firstBand8k;
					this.band16kSlider.Value = this.firstBand16k;
				}
				else
				{
					this.band30Slider.Value = this.secondBand30;
					this.band60Slider.Value = this.secondBand60;
					this.band125Slider.Value = this.secondBand125;
					this.band250Slider.Value = this.secondBand250;
					this.band500Slider.Value = this.secondBand500;
					this.band1kSlider.Value = this.secondBand1k;
					this.band2kSlider.Value = this.secondBand2k;
					this.band4kSlider.Value = this.secondBand4k;
					this.band8kSlider.Value = this.secondBand8k;
					this.band16kSlider.Value = this.secondBand16k;
				}
				this.isSwitchingMode = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Pairs a display name with a visualizer panel type for visualizerCombo. ToString returns
		/// the name so the text shown is the name rather than the type name.
		/// </summary>
		private class VisualizerItem
		{
			private string name;
			private VisPanelType itemType;

			public VisualizerItem(string name, VisPanelType itemType)
			{
				this.Name = name;
				this.ItemType = itemType;
			}

			public string Name
			{
				get
				{
					return this.name;
				}
				set
				{
					this.name = value;
				}
			}

			public VisPanelType ItemType
			{
				get
				{
					return this.itemType;
				}
				set
				{
					this.itemType = value;
				}
			}

			public override string ToString()
			{
				return this.Name;
			}
		}
	}
}
