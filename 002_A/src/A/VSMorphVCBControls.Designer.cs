using System.Drawing;
using System.Windows.Forms;

namespace A
{
	// The designer halves of the hot-key page HotKeyPage and the voice-pack page VoicePacksPage, which are not in the repository:
	// they build the controls that the pages' code names, in a plain layout.
	public partial class HotKeyPage
	{
		private void KY()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			this.headerLabel = new Label { Text = MorphVOXPro.MyResources.KEYMAP_BTN_SET, Location = new Point(8, 8), AutoSize = true };
			this.titleLabel = new Label { Location = new Point(8, 28), AutoSize = true };
			this.mainPanel = new Panel { Location = new Point(8, 48), Size = new Size(460, 300) };
			int y = 8;
			this.talkKeyCheckBox = this.KeyRow(MorphVOXPro.MyResources.PUSH_TO_TALK, ref y, out this.talkKeyTextBox, out this.talkKeyButton);
			this.bypassKeyCheckBox = this.KeyRow("Bypass", ref y, out this.bypassKeyTextBox, out this.bypassKeyButton);
			this.muteKeyCheckBox = this.KeyRow(MorphVOXPro.MyResources.MICROPHONE_MUTE, ref y, out this.muteKeyTextBox, out this.muteKeyButton);
			this.timeKeyCheckBox = this.KeyRow("Time", ref y, out this.timeKeyTextBox, out this.timeKeyButton);
			this.listenKeyCheckBox = this.KeyRow(MorphVOXPro.MyResources.LISTEN, ref y, out this.listenKeyTextBox, out this.listenKeyButton);
			this.use24HourCheckBox = new CheckBox { Location = new Point(8, y), Size = new Size(20, 20) };
			this.use24HourLabel = new Label { Text = "24h", Location = new Point(30, y + 3), AutoSize = true };
			y += 26;
			this.pttSoundCheckBox = new CheckBox { Location = new Point(8, y), Size = new Size(20, 20) };
			this.pttSoundLabel = new Label { Text = MorphVOXPro.MyResources.SOUND_EFFECTS, Location = new Point(30, y + 3), AutoSize = true };
			this.pttSoundComboBox = new ComboBox { Location = new Point(170, y), Size = new Size(180, 21), DropDownStyle = ComboBoxStyle.DropDownList };
			y += 26;
			this.pttSoundOptionCheckBox = new CheckBox { Location = new Point(8, y), Size = new Size(20, 20) };
			this.pttSoundOptionLabel = new Label { Text = "Echo", Location = new Point(30, y + 3), AutoSize = true };
			y += 26;
			this.directInputCheckBox = new CheckBox { Text = "DirectInput", Location = new Point(8, y), AutoSize = true };
			y += 26;
			this.presetSwitchAudioCheckBox = new CheckBox { Text = "Preset switch audio", Location = new Point(8, y), AutoSize = true };
			this.mainPanel.Controls.AddRange(new Control[] { this.use24HourCheckBox, this.use24HourLabel, this.pttSoundCheckBox, this.pttSoundLabel, this.pttSoundComboBox,
				this.pttSoundOptionCheckBox, this.pttSoundOptionLabel, this.directInputCheckBox, this.presetSwitchAudioCheckBox });
			this.defaultsButton = new FlatButton { Text = "Defaults", Location = new Point(8, 356), Size = new Size(80, 26) };
			this.resetButton = new FlatButton { Text = "Reset", Location = new Point(96, 356), Size = new Size(80, 26) };
			this.applyButton = new FlatButton { Text = "Apply", Location = new Point(184, 356), Size = new Size(80, 26) };
			this.okButton = new FlatButton { Text = "Voice keys", Location = new Point(300, 356), Size = new Size(80, 26) };
			this.closeButton = new FlatButton { Text = "Sound keys", Location = new Point(388, 356), Size = new Size(80, 26) };

			this.talkKeyCheckBox.CheckedChanged += this.talkKeyCheckBox_CheckedChanged;
			this.bypassKeyCheckBox.CheckedChanged += this.bypassKeyCheckBox_CheckedChanged;
			this.muteKeyCheckBox.CheckedChanged += this.muteKeyCheckBox_CheckedChanged;
			this.timeKeyCheckBox.CheckedChanged += this.timeKeyCheckBox_CheckedChanged;
			this.listenKeyCheckBox.CheckedChanged += this.listenKeyCheckBox_CheckedChanged;
			this.talkKeyButton.Click += this.talkKeyButton_Click;
			this.bypassKeyButton.Click += this.bypassKeyButton_Click;
			this.muteKeyButton.Click += this.muteKeyButton_Click;
			this.timeKeyButton.Click += this.timeKeyButton_Click;
			this.listenKeyButton.Click += this.listenKeyButton_Click;
			this.use24HourCheckBox.CheckedChanged += this.use24HourCheckBox_CheckedChanged;
			this.pttSoundCheckBox.CheckedChanged += this.pttSoundCheckBox_CheckedChanged;
			this.pttSoundComboBox.SelectedIndexChanged += this.pttSoundComboBox_SelectedIndexChanged;
			this.pttSoundOptionCheckBox.CheckedChanged += this.pttSoundOptionCheckBox_CheckedChanged;
			this.directInputCheckBox.CheckedChanged += this.directInputCheckBox_CheckedChanged;
			this.presetSwitchAudioCheckBox.CheckedChanged += this.presetSwitchAudioCheckBox_CheckedChanged;
			this.defaultsButton.Click += this.defaultsButton_Click;
			this.resetButton.Click += this.resetButton_Click;
			this.applyButton.Click += this.applyButton_Click;
			this.okButton.Click += this.okButton_Click;
			this.closeButton.Click += this.closeButton_Click;
			this.VisibleChanged += this.PrefsControl_VisibleChanged;
			this.Validating += this.PrefsControl_Validating;

			this.Controls.AddRange(new Control[] { this.headerLabel, this.titleLabel, this.mainPanel, this.defaultsButton, this.resetButton,
				this.applyButton, this.okButton, this.closeButton });
			this.Name = "NI";
			this.ForeColor = Color.Silver;
			this.Size = new Size(480, 392);
			this.ResumeLayout(false);
		}

		/// <summary>One hot key: its switch, the key it is set to and the button that captures a new key.</summary>
		private CheckBox KeyRow(string text, ref int y, out TextBox key, out FlatButton change)
		{
			CheckBox on = new CheckBox { Text = text, Location = new Point(8, y), Size = new Size(150, 22) };
			key = new TextBox { Location = new Point(170, y), Size = new Size(180, 21), ReadOnly = true };
			change = new FlatButton { Text = MorphVOXPro.MyResources.KEYMAP_BTN_SET, Location = new Point(360, y - 1), Size = new Size(80, 24) };
			this.mainPanel.Controls.AddRange(new Control[] { on, key, change });
			y += 28;
			return on;
		}
	}

	public partial class VoicePacksPage
	{
		private void SY()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			this.titleLabel = new Label { Location = new Point(8, 8), AutoSize = true };
			this.infoLabel = new Label { Location = new Point(8, 28), AutoSize = true };
			this.packList = new TileView { Location = new Point(8, 52), Size = new Size(460, 320) };
			this.selectMenuItem = new ToolStripMenuItem("Select");
			this.menuSeparator = new ToolStripSeparator();
			this.deleteMenuItem = new ToolStripMenuItem(MorphVOXPro.MyResources.DELETE);
			this.itemMenu = new ContextMenuStrip(this.components);
			this.itemMenu.Items.AddRange(new ToolStripItem[] { this.selectMenuItem, this.menuSeparator, this.deleteMenuItem });
			this.packList.ItemKeyEnter += this.packList_ItemActivated;
			this.packList.ItemDoubleClick += this.packList_ItemSelecting;
			this.packList.ItemMenuClick += this.packList_ItemRightClick;
			this.selectMenuItem.Click += this.selectMenuItem_Click;
			this.deleteMenuItem.Click += this.deleteMenuItem_Click;
			this.Load += this.PackView_Load;
			this.Controls.AddRange(new Control[] { this.titleLabel, this.infoLabel, this.packList });
			this.Name = "HI";
			this.ForeColor = Color.Silver;
			this.Size = new Size(480, 384);
			this.ResumeLayout(false);
		}
	}
}
