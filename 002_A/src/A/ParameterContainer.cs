/*
 * A dialog that edits one preset. Assigning Preset copies the preset's name, icon and flags into
 * the controls. Each checkbox handler then writes its change straight back to that same preset
 * object, so those edits are already on the preset whichever button closes the form. The alias is
 * checked when the text box validates and is copied to the preset only in buttonOK_Click. An icon
 * is stored, and IconChanged set, only when the chosen file loads as an image.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;

namespace A {
	public class ParameterContainer: System.Windows.Forms.Form {
		PresetItem preset;
		bool iconChanged;
		System.Windows.Forms.Label labelAlias;
		FlatButton buttonIcon = null;
		FlatButton buttonOK = null;
		FlatButton buttonCancel = null;
		System.Windows.Forms.TextBox textAlias;
		System.Windows.Forms.CheckBox checkNoTimbreShift;
		System.Windows.Forms.CheckBox checkNoTimbreStrength;
		System.Windows.Forms.OpenFileDialog openIconDialog;
		System.Windows.Forms.GroupBox groupOptions;
		System.Windows.Forms.CheckBox checkRelativeTimbreShift;
		System.Windows.Forms.CheckBox checkNoTDMode;
		System.Windows.Forms.PictureBox pictureIcon;
		private System.ComponentModel.Container components = null;

		public ParameterContainer() {
			InitializeComponent();
		}
		public PresetItem Preset {
			get {
				return this.preset;
			}
			set {
				this.preset = value;
				this.textAlias.Text = this.preset.PresetName;
				// Drawing a new Bitmap from the loaded image lets the file image be disposed.
				// Without a matching file, a clone of the image from GetPresetImage is shown, so
				// the form holds its own object.
				if(File.Exists(this.preset.Icon))
					using(System.Drawing.Image img = System.Drawing.Image.FromFile(this.preset.Icon))
						this.pictureIcon.Image = new System.Drawing.Bitmap(img);
				else
					this.pictureIcon.Image = (System.Drawing.Image)PresetContainer.Instance.GetPresetImage(this.preset).Clone();
				this.checkNoTimbreShift.Checked = this.preset.NoTimbreShift;
				this.checkRelativeTimbreShift.Checked = this.preset.RelativeTimbreShift;
				this.checkNoTimbreStrength.Checked = this.preset.NoTimbreStrength;
				// The checkbox is the inverse of the flag: checked means TDMode is false.
				this.checkNoTDMode.Checked = !this.preset.TDMode;
			}
		}
		/// <summary>
		/// Returns true only if the file loads as an image. On any failure it shows the embedded
		/// fallback picture and returns false, and the caller then leaves the preset untouched.
		/// </summary>
		bool LoadIcon(string path) {
			try {
				using(System.Drawing.Image img = System.Drawing.Image.FromFile(path))
					this.pictureIcon.Image = new System.Drawing.Bitmap(img);
				return true;
			} catch {
				System.IO.Stream stream = System.Reflection.Assembly.GetEntryAssembly().GetManifestResourceStream("ClientApp.bitmaps.tester.jpg");
				this.pictureIcon.Image = new System.Drawing.Bitmap(stream);
				return false;
			}
		}
		public bool IconChanged {
			get {
				return this.iconChanged;
			}
		}
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(this.components != null) {
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(A.ParameterContainer));
			this.labelAlias = new System.Windows.Forms.Label();
			this.textAlias = new System.Windows.Forms.TextBox();
			this.buttonIcon = new FlatButton();
			this.checkNoTimbreShift = new System.Windows.Forms.CheckBox();
			this.checkNoTimbreStrength = new System.Windows.Forms.CheckBox();
			this.buttonOK = new FlatButton();
			this.buttonCancel = new FlatButton();
			this.openIconDialog = new System.Windows.Forms.OpenFileDialog();
			this.groupOptions = new System.Windows.Forms.GroupBox();
			this.checkNoTDMode = new System.Windows.Forms.CheckBox();
			this.checkRelativeTimbreShift = new System.Windows.Forms.CheckBox();
			this.pictureIcon = new System.Windows.Forms.PictureBox();
			this.groupOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureIcon)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.labelAlias, "LB_ALIAS");
			this.labelAlias.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelAlias.ForeColor = System.Drawing.Color.White;
			this.labelAlias.Name = "LB_ALIAS";
			resources.ApplyResources(this.textAlias, "bzd");
			this.textAlias.Name = "bzd";
			this.textAlias.TextChanged += new System.EventHandler(this.textAlias_TextChanged);
			this.textAlias.Validating += new System.ComponentModel.CancelEventHandler(this.textAlias_Validating);
			resources.ApplyResources(this.buttonIcon, "bza");
			this.buttonIcon.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.buttonIcon.BorderRoundSize = 3;
			this.buttonIcon.BorderThickness = 2;
			this.buttonIcon.CheckBoxMode = false;
			this.buttonIcon.Checked = false;
			this.buttonIcon.ForeColor = System.Drawing.Color.Silver;
			this.buttonIcon.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.buttonIcon.Name = "bza";
			this.buttonIcon.PrimaryImage = null;
			this.buttonIcon.SecondaryImage = null;
			this.buttonIcon.Click += new System.EventHandler(this.buttonIcon_Click);
			resources.ApplyResources(this.checkNoTimbreShift, "bze");
			this.checkNoTimbreShift.ForeColor = System.Drawing.Color.White;
			this.checkNoTimbreShift.Name = "bze";
			this.checkNoTimbreShift.CheckedChanged += new System.EventHandler(this.checkNoTimbreShift_CheckedChanged);
			resources.ApplyResources(this.checkNoTimbreStrength, "bzf");
			this.checkNoTimbreStrength.ForeColor = System.Drawing.Color.White;
			this.checkNoTimbreStrength.Name = "bzf";
			this.checkNoTimbreStrength.CheckedChanged += new System.EventHandler(this.checkNoTimbreStrength_CheckedChanged);
			resources.ApplyResources(this.buttonOK, "bzb");
			this.buttonOK.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.buttonOK.BorderRoundSize = 3;
			this.buttonOK.BorderThickness = 2;
			this.buttonOK.CheckBoxMode = false;
			this.buttonOK.Checked = false;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.ForeColor = System.Drawing.Color.Silver;
			this.buttonOK.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.buttonOK.Name = "bzb";
			this.buttonOK.PrimaryImage = null;
			this.buttonOK.SecondaryImage = null;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			resources.ApplyResources(this.buttonCancel, "bzc");
			this.buttonCancel.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.buttonCancel.BorderRoundSize = 3;
			this.buttonCancel.BorderThickness = 2;
			this.buttonCancel.CheckBoxMode = false;
			this.buttonCancel.Checked = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ForeColor = System.Drawing.Color.Silver;
			this.buttonCancel.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.buttonCancel.Name = "bzc";
			this.buttonCancel.PrimaryImage = null;
			this.buttonCancel.SecondaryImage = null;
			resources.ApplyResources(this.openIconDialog, "bzg");
			resources.ApplyResources(this.groupOptions, "bzh");
			this.groupOptions.Controls.Add(this.checkNoTDMode);
			this.groupOptions.Controls.Add(this.checkRelativeTimbreShift);
			this.groupOptions.Controls.Add(this.checkNoTimbreStrength);
			this.groupOptions.Controls.Add(this.checkNoTimbreShift);
			this.groupOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupOptions.ForeColor = System.Drawing.Color.White;
			this.groupOptions.Name = "bzh";
			this.groupOptions.TabStop = false;
			resources.ApplyResources(this.checkNoTDMode, "bzj");
			this.checkNoTDMode.ForeColor = System.Drawing.Color.White;
			this.checkNoTDMode.Name = "bzj";
			this.checkNoTDMode.UseVisualStyleBackColor = true;
			this.checkNoTDMode.CheckedChanged += new System.EventHandler(this.checkNoTDMode_CheckedChanged);
			resources.ApplyResources(this.checkRelativeTimbreShift, "bzi");
			this.checkRelativeTimbreShift.ForeColor = System.Drawing.Color.White;
			this.checkRelativeTimbreShift.Name = "bzi";
			this.checkRelativeTimbreShift.UseVisualStyleBackColor = true;
			this.checkRelativeTimbreShift.Click += new System.EventHandler(this.checkRelativeTimbreShift_Click);
			resources.ApplyResources(this.pictureIcon, "bzk");
			this.pictureIcon.Name = "bzk";
			this.pictureIcon.TabStop = false;
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.Black;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.pictureIcon);
			this.Controls.Add(this.groupOptions);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonIcon);
			this.Controls.Add(this.textAlias);
			this.Controls.Add(this.labelAlias);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParameterContainer";
			this.ShowInTaskbar = false;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ParameterContainer_HelpRequested);
			this.groupOptions.ResumeLayout(false);
			this.groupOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		void buttonIcon_Click(object sender,System.EventArgs e) {
			this.openIconDialog.InitialDirectory = AppPreferences.Instance.LastImageFindFolder;
			if(System.Windows.Forms.DialogResult.OK == this.openIconDialog.ShowDialog(this)) {
				//remember current location and update
				AppPreferences.Instance.LastImageFindFolder = Path.GetDirectoryName(this.openIconDialog.FileName);
				// A file that is no picture leaves the preset's Icon and IconChanged as they were.
				if(LoadIcon(this.openIconDialog.FileName)) {
					preset.Icon = this.openIconDialog.FileName;
					this.iconChanged = true;
				}
			}

		}

		void checkRelativeTimbreShift_Click(object sender, System.EventArgs e) {
			preset.RelativeTimbreShift = checkRelativeTimbreShift.Checked;
			// Unchecking NoTimbreShift here raises its CheckedChanged, which stores false in
			// preset.NoTimbreShift. The two options are kept mutually exclusive.
			if (checkRelativeTimbreShift.Checked)
				checkNoTimbreShift.Checked = false;
		}

		void checkNoTimbreShift_CheckedChanged(object sender, System.EventArgs e) {
			preset.NoTimbreShift = checkNoTimbreShift.Checked;
			if (checkNoTimbreShift.Checked) {
				checkRelativeTimbreShift.Checked = false;
				preset.RelativeTimbreShift = false;
			}
		}

		void checkNoTimbreStrength_CheckedChanged(object sender, System.EventArgs e) {
			preset.NoTimbreStrength = checkNoTimbreStrength.Checked;
		}

		void checkNoTDMode_CheckedChanged(object sender, System.EventArgs e) {
			preset.TDMode = !checkNoTDMode.Checked;
		}

		void textAlias_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			// An unchanged name skips both checks. Setting Cancel keeps focus in the text box
			// until the name is fixed.
			if(preset.PresetName != this.textAlias.Text) {
				e.Cancel = PresetContainer.Instance.HasPreset(this.textAlias.Text);
				if(e.Cancel) {
					MessageBoxForm.UN(this,
						String.Format(MorphVOXPro.MyResources.BADALIAS_TITLE, Environment.NewLine + Environment.NewLine),
						MorphVOXPro.MyResources.BADALIAS_TITLE_TITLE
						,MessageBoxButtons.OK
						,MessageBoxIcon.Warning
						);
					return;
				}
				//Look for bad characters
				string s = this.textAlias.Text;
				// Only letters, digits, space and '-' are allowed. "My-Voice 2" passes, while
				// "My_Voice" stops at '_', which is shown in the warning.
				for(int i=0;i<s.Length ; i++) {
					char c = s[i];
					if(!Char.IsLetterOrDigit(c) &&
						c != ' ' &&
						c != '-') {
						MessageBox.Show(this,
							String.Format(MorphVOXPro.MyResources.ALIAS_BAD_CHARS_TEXT, Environment.NewLine + Environment.NewLine, c),
							MorphVOXPro.MyResources.ALIAS_BAD_CHARS_TITLE
							,MessageBoxButtons.OK
							,MessageBoxIcon.Warning
							);
						e.Cancel = true;
						return;
					}
				}
			}
		}

		void buttonOK_Click(object sender, System.EventArgs e) {
			// The alias reaches the preset only here. Cancel leaves the old name.
			preset.PresetName = this.textAlias.Text;
			this.Close();
		}

		void ParameterContainer_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e) {
			ShellHelper.ShowVersionedMessage(this, "parameter_editing.html");
			e.Handled = true;
		}

		void textAlias_TextChanged(object sender, System.EventArgs e) {
		}
	}
}
