/*
 * Shows a tool window for browsing sound effects and forwards the user's actions to a shared
 * StandardGUI and its main form. Selecting an item in the tree fills the title, product and
 * description labels, then passes the selection to the main form. The play, customize and volume
 * controls also pass their requests to the main form. Setting AccentColor recolours the backing
 * panel, labels, tree arrows and slider. Closing the window while it is active hides it instead,
 * so the tree stays alive for callers that hold EffectsTree, unless the session ends or the
 * application exits.
 */
namespace MainWindowParts
{
	/// <summary>
	/// Dialog for browsing and previewing sound effects.
	/// </summary>
	public class SoundEffectsDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared hub for this dialog: it receives the selected effect and the effects volume, and
		/// it supplies the main form.
		/// </summary>
		private StandardGUI				standardGUI;			// standard GUI
		/// <summary>
		/// True while Volume is being set from code, so sliderVolume_ValueChanged does not write
		/// the value back to standardGUI.SfxVolume.
		/// </summary>
		private bool 					updatingVolume;
		/// <summary>
		/// Set by Deactivate and cleared by Activated; while it is true, FormClosing lets the close
		/// go ahead instead of hiding.
		/// </summary>
		private bool					closing;
		private System.ComponentModel.IContainer components;
		private BackingPanel controlBackingPanel1;
		private System.Windows.Forms.Label labelSFXName;
		private Dialogs.BackgroundTree treeSoundFX;
		private System.Windows.Forms.CheckBox btnPlaySFX;
		private System.Windows.Forms.Button btnCustomize;
		private Dialogs.MorphSlider sliderVolume;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelProduct;
		private TitleLabel labelSFXTitle;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Starts as Maroon, which matches the Maroon values set in InitializeComponent.
		/// </summary>
		private System.Drawing.Color	color = System.Drawing.Color.Maroon;

		/// <summary>
		/// Gets the sound effects tree.
		/// </summary>
		public Dialogs.BackgroundTree EffectsTree
		{
			get
			{
				return this.treeSoundFX;
			}
		}

		/// <summary>
		/// get/set play sound effect checked
		/// </summary>
		public bool PlayingEffect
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
		/// get/set sound effect component.
		/// </summary>
		public string EffectTitle
		{
			get
			{
				return this.labelSFXTitle.Caption;
			}
			set
			{
				this.labelSFXTitle.Caption = value;
			}
		}

		/// <summary>
		/// get/set sound effect product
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
		/// get/set sound effect description
		/// </summary>
		public string EffectDescription
		{
			get
			{
				return this.labelDescription.Text;
			}
			set
			{
				// Adds a localized label prefix, and the getter returns the prefixed text, so
				// copying the getter's value back into the setter adds the prefix twice.
				string text = ZalriDor.VoiceMorph.Properties.Resources.DESCRIPTION + ": " + value;
				this.labelDescription.Text = text;
			}
		}

		/// <summary>
		/// get/set sound effect volume
		/// </summary>
		public int Volume
		{
			get
			{
				return this.sliderVolume.Value2;
			}

			set
			{
				// The guard brackets the assignment because setting Value2 raises ValueChanged
				// during the call.
				this.updatingVolume = true;
				this.sliderVolume.Value2 = value;
				this.updatingVolume = false;
			}
		}

		/// <summary>
		/// get/set the theme color for the dialog.
		/// </summary>
		public System.Drawing.Color AccentColor
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
				// Applies the new colour at once, so the window repaints on every assignment.
				this.ApplyThemeColor();
			}
		}

		/// <summary>
		/// SoundEffectsDialog constructor
		/// </summary>
		/// <param name="standardGUI">our standard GUI</param>
		public SoundEffectsDialog(StandardGUI standardGUI)
		{
			// The controls must exist before UpdateTitleColor changes labelSFXTitle.
			this.InitializeComponent();

			this.standardGUI = standardGUI;
			this.UpdateTitleColor();
		}

		/// <summary>
		/// safety clean up
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region hooks to standard GUI

		private Dialogs.VoiceMorphForm GetMainForm()
		{
			return this.standardGUI.GetMainForm();
		}

		#endregion


		private void UpdateTitleColor()
		{
			// Brightens each channel by 20 and caps it at 255; Maroon (128,0,0) becomes
			// (148,20,20), and a channel of 250 becomes 255.
			int R = System.Math.Min(255, this.color.R + 20);
			int G = System.Math.Min(255, this.color.G + 20);
			int B = System.Math.Min(255, this.color.B + 20);

			this.labelSFXTitle.ForeColor = System.Drawing.Color.FromArgb(R, G, B);
		}
		#region ColorPack implementation

		/// <summary>
		/// center this form on its parent.
		/// </summary>
		public void CenterOnParent()
		{
			// center this dialog on its parent
			this.CenterToParent();
		}

		void ApplyThemeColor()
		{
			this.controlBackingPanel1.ThemeColor = this.color;				// control backing panel uses theme color

			this.UpdateTitleColor();

			this.labelProduct.ForeColor = this.color;					// product name uses theme color
			this.treeSoundFX.ArrowColor = this.color;					// arrow color in style property tree
			this.sliderVolume.ButtonColor = this.color;					// slider volume button should use color.

			// Repaints so that owner-drawn controls show the new colour.
			this.Refresh();
		}
		
		#endregion ColorPack implementation


		#region Dialog Events
		private void SoundEffectsDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Lets a close through when the window is not active, or when the session ends or the
			// application exits.
			if (this.closing
				|| e.CloseReason == System.Windows.Forms.CloseReason.WindowsShutDown
				|| e.CloseReason == System.Windows.Forms.CloseReason.ApplicationExitCall)
			{
				return;
			}

			// cancel close, immediately bury
			// this way we dont lose our treeview of sounds and the parent can continue to refer to it
			e.Cancel = true;
			// Clears Owner before hiding, so the hidden window is no longer tied to its owner.
			this.Owner = null;
			this.Hide();
		}

		private void btnPlaySFX_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disposes the previous image before replacing it, so each toggle releases the bitmap
			// it replaces.
			if (btnPlaySFX.Image != null)
			{
				btnPlaySFX.Image.Dispose();
				btnPlaySFX.Image = null;
			}

			if (btnPlaySFX.Checked)
			{
				btnPlaySFX.Image = Dialogs.ImageLoader.LoadImage("StopButton16.png");
				btnPlaySFX.Text = ZalriDor.VoiceMorph.Properties.Resources.STOP_EFFECT;
				toolTip.SetToolTip(btnPlaySFX, ZalriDor.VoiceMorph.Properties.Resources.TT_STOP_SFX);
			}
			else
			{
				btnPlaySFX.Image = Dialogs.ImageLoader.LoadImage("PlayButton16.png");
				btnPlaySFX.Text = ZalriDor.VoiceMorph.Properties.Resources.PLAY_EFFECT;
				toolTip.SetToolTip(btnPlaySFX, ZalriDor.VoiceMorph.Properties.Resources.TT_PLAY_SFX);
			}
		}

		private void btnPlaySFX_Click(object sender, System.EventArgs e)
		{
			// AutoCheck is false, so a click does not toggle Checked; the main form decides
			// whether to play or stop, and the check state changes only when code sets it, for
			// example through PlayingEffect.
			GetMainForm().btnPlaySoundFX_Click(this, e);
		}

		#endregion


		#region treeSoundFX Events
		/// <summary>
		/// A node whose item is not a SoundEffectItem leaves the labels unchanged but is still
		/// passed to the main form, and the main form's answer becomes the handler's result.
		/// </summary>
		private bool treeSoundFX_ItemSelected(object sender, Dialogs.BackgroundNode node, bool listen)
		{
			Dialogs.SoundEffectItem soundEffect = node.Item as Dialogs.SoundEffectItem;
			if (soundEffect != null)
			{
				// update sound fx name in our GUI
				this.EffectTitle = soundEffect.GetLocalizedName();
				this.EffectDescription = soundEffect.GetLocalizedDescription();
				Dialogs.AddOnEntry addOn = Dialogs.AddOnCatalog.Instance.FindAddOn(soundEffect);
				this.ProductName = addOn.GetLocalizedName();

				// let the standard GUI know which sound effect is selected
				this.standardGUI.SelectSoundEffect(this, soundEffect);

				// if we should listen to sound fx, then play it
				if (listen)
				{
					// Plays the effect through the same path as the play button, after the
					// selection has been registered.
					this.GetMainForm().btnPlaySoundFX_Click(this, new System.EventArgs());
				}
			}

			return this.standardGUI.GetMainForm().OnSoundEffectSelected(this, node, listen);
		}

		/// <summary>
		/// handle volume slider moving
		/// </summary>
		private void sliderVolume_ValueChanged(object sender, int value)
		{
			if (!this.updatingVolume)
			{
				// Only changes made by the user reach the shared volume.
				this.standardGUI.SfxVolume = value;
			}
		}

		#endregion

		private void btnCustomize_Click(object sender, System.EventArgs e)
		{
			this.standardGUI.GetMainForm().ShowSoundEffectsCustomizer();
		}

		private void SoundEffectsDialog_Activated(object sender, System.EventArgs e)
		{
			this.closing = false;
			// Moves keyboard focus to the tree each time the window is activated.
			this.treeSoundFX.ForceFocusOnControl();
		}

		private void SoundEffectsDialog_Deactivate(object sender, System.EventArgs e)
		{
			this.closing = true;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Goes through FormClosing, so while the window is active this hides it instead of
			// closing it.
			this.Close();
		}

		private void treeSoundFX_DoCustomAction(object sender)
		{
			// The custom action runs only when a node with an item is selected.
			Dialogs.BackgroundNode selectedNode = this.treeSoundFX.SelectedNode;
			if (selectedNode != null && selectedNode.Item != null)
			{
				this.treeSoundFX.RunCustomAction(this, selectedNode.Item);
			}
		}

		private void treeSoundFX_FocusOnControl(object sender)
		{
			// The sender is always treeSoundFX, because this handler is attached only to it.
			GetMainForm().FocusTree((Dialogs.BackgroundTree)sender);
		}

		private void SoundEffectsDialog_Load(object sender, System.EventArgs e)
		{
			// Sets the default play image only when CheckedChanged has not already supplied one.
			if (this.btnPlaySFX.Image == null)
			{
				this.btnPlaySFX.Image = Dialogs.ImageLoader.LoadImage("PlayButton16.png");
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the controls, puts them inside the backing panel and attaches the handlers;
		/// load_resources runs last, after layout has resumed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundEffectsDialog));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.sliderVolume = new Dialogs.MorphSlider();
			this.btnCustomize = new System.Windows.Forms.Button();
			this.btnPlaySFX = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.controlBackingPanel1 = new BackingPanel();
			this.treeSoundFX = new Dialogs.BackgroundTree();
			this.labelSFXTitle = new TitleLabel();
			this.labelProduct = new System.Windows.Forms.Label();
			this.labelDescription = new System.Windows.Forms.Label();
			this.labelSFXName = new System.Windows.Forms.Label();
			this.controlBackingPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// sliderVolume
			// 
			this.sliderVolume.AccessibleDescription = null;
			this.sliderVolume.AccessibleName = null;
			resources.ApplyResources(this.sliderVolume, "sliderVolume");
			this.sliderVolume.BackColor = System.Drawing.Color.Transparent;
			this.sliderVolume.BackgroundImage = null;
			this.sliderVolume.TrackImage = (System.Drawing.Image)resources.GetObject("sliderVolume.BackImage");
			this.sliderVolume.ButtonColor = System.Drawing.Color.Maroon;
			this.sliderVolume.ButtonHalfSize = 5;
			this.sliderVolume.Value2 = 100;
			this.sliderVolume.Font = null;
			this.sliderVolume.Horizontal = true;
			this.sliderVolume.Maximum = 100;
			this.sliderVolume.Minimum = 0;
			this.sliderVolume.Name = "sliderVolume";
			this.sliderVolume.ThumbHoverImage = null;
			this.sliderVolume.ThumbImage = null;
			this.toolTip.SetToolTip(this.sliderVolume, resources.GetString("sliderVolume.ToolTip"));
			this.sliderVolume.ValueChanged += new Dialogs.SliderChangedHandler(this.sliderVolume_ValueChanged);
			// 
			// btnCustomize
			// 
			this.btnCustomize.AccessibleDescription = null;
			this.btnCustomize.AccessibleName = null;
			resources.ApplyResources(this.btnCustomize, "btnCustomize");
			this.btnCustomize.BackgroundImage = null;
			this.btnCustomize.Font = null;
			this.btnCustomize.Name = "btnCustomize";
			this.toolTip.SetToolTip(this.btnCustomize, resources.GetString("btnCustomize.ToolTip"));
			this.btnCustomize.UseVisualStyleBackColor = true;
			this.btnCustomize.Click += new System.EventHandler(this.btnCustomize_Click);
			// 
			// btnPlaySFX
			// 
			this.btnPlaySFX.AccessibleDescription = null;
			this.btnPlaySFX.AccessibleName = null;
			resources.ApplyResources(this.btnPlaySFX, "btnPlaySFX");
			this.btnPlaySFX.AutoCheck = false;
			this.btnPlaySFX.BackgroundImage = null;
			this.btnPlaySFX.Font = null;
			this.btnPlaySFX.Name = "btnPlaySFX";
			this.toolTip.SetToolTip(this.btnPlaySFX, resources.GetString("btnPlaySFX.ToolTip"));
			this.btnPlaySFX.UseVisualStyleBackColor = true;
			this.btnPlaySFX.Click += new System.EventHandler(this.btnPlaySFX_Click);
			this.btnPlaySFX.CheckedChanged += new System.EventHandler(this.btnPlaySFX_CheckedChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabStop = false;
			this.toolTip.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// controlBackingPanel1
			// 
			this.controlBackingPanel1.AccessibleDescription = null;
			this.controlBackingPanel1.AccessibleName = null;
			resources.ApplyResources(this.controlBackingPanel1, "controlBackingPanel1");
			this.controlBackingPanel1.BackgroundColor = System.Drawing.SystemColors.Control;
			this.controlBackingPanel1.BackgroundImage = null;
			this.controlBackingPanel1.EdgeSize = 4;
			this.controlBackingPanel1.CornerRadius = 14;
			this.controlBackingPanel1.Controls.Add(this.treeSoundFX);
			this.controlBackingPanel1.Controls.Add(this.btnCancel);
			this.controlBackingPanel1.Controls.Add(this.labelSFXTitle);
			this.controlBackingPanel1.Controls.Add(this.labelProduct);
			this.controlBackingPanel1.Controls.Add(this.labelDescription);
			this.controlBackingPanel1.Controls.Add(this.sliderVolume);
			this.controlBackingPanel1.Controls.Add(this.btnCustomize);
			this.controlBackingPanel1.Controls.Add(this.btnPlaySFX);
			this.controlBackingPanel1.Controls.Add(this.labelSFXName);
			this.controlBackingPanel1.Font = null;
			this.controlBackingPanel1.BottomMargin = 64;
			this.controlBackingPanel1.LeftMargin = 12;
			this.controlBackingPanel1.RightMargin = 12;
			this.controlBackingPanel1.TopMargin = 80;
			this.controlBackingPanel1.PanelColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.controlBackingPanel1.Name = "controlBackingPanel1";
			this.controlBackingPanel1.ThemeColor = System.Drawing.Color.Maroon;
			this.controlBackingPanel1.DrawBorder = true;
			this.toolTip.SetToolTip(this.controlBackingPanel1, resources.GetString("controlBackingPanel1.ToolTip"));
			// 
			// treeSoundFX
			// 
			this.treeSoundFX.AccessibleDescription = null;
			this.treeSoundFX.AccessibleName = null;
			resources.ApplyResources(this.treeSoundFX, "treeSoundFX");
			this.treeSoundFX.ArrowColor = System.Drawing.SystemColors.WindowText;
			this.treeSoundFX.BackColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.treeSoundFX.BackgroundImage = null;
			this.treeSoundFX.ContractIcon = (System.Drawing.Image)resources.GetObject("treeSoundFX.ContractIcon");
			this.treeSoundFX.ExpandIcon = (System.Drawing.Image)resources.GetObject("treeSoundFX.ExpandIcon");
			this.treeSoundFX.Font = null;
			this.treeSoundFX.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9.25f, System.Drawing.FontStyle.Bold);
			this.treeSoundFX.ItemFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.treeSoundFX.ItemHeight = 15;
			this.treeSoundFX.ItemIcon = (System.Drawing.Image)resources.GetObject("treeSoundFX.ItemIcon");
			this.treeSoundFX.ItemIcon2 = (System.Drawing.Image)resources.GetObject("treeSoundFX.ItemIcon2");
			this.treeSoundFX.ItemIcon2Highlight = (System.Drawing.Image)resources.GetObject("treeSoundFX.ItemIcon2Highlight");
			this.treeSoundFX.ItemIconHighlight = (System.Drawing.Image)resources.GetObject("treeSoundFX.ItemIconHighlight");
			this.treeSoundFX.ListenIcon = (System.Drawing.Image)resources.GetObject("treeSoundFX.ListenIcon");
			this.treeSoundFX.ListenIconHighlight = (System.Drawing.Image)resources.GetObject("treeSoundFX.ListenIconHighlight");
			this.treeSoundFX.Name = "treeSoundFX";
			this.treeSoundFX.ScrollColor = System.Drawing.SystemColors.Control;
			this.treeSoundFX.HighlightColor = System.Drawing.Color.FromArgb(40, 255, 255, 255);
			this.treeSoundFX.MultiSelect = false;
			this.treeSoundFX.ShowListenIcons = true;
			this.treeSoundFX.TabStop = true;
			this.treeSoundFX.TextColor = System.Drawing.Color.White;
			this.toolTip.SetToolTip(this.treeSoundFX, resources.GetString("treeSoundFX.ToolTip"));
			this.treeSoundFX.TreeType = ZalriDor.VoiceMorph.MorphTreeType.SoundEffects;
			this.treeSoundFX.TroughColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.treeSoundFX.ItemSelected += new Dialogs.EffectSelectedHandler(this.treeSoundFX_ItemSelected);
			this.treeSoundFX.DoCustomAction += new Dialogs.CustomActionHandler(this.treeSoundFX_DoCustomAction);
			this.treeSoundFX.FocusOnControl += new Dialogs.FocusRequestHandler(this.treeSoundFX_FocusOnControl);
			// 
			// labelSFXTitle
			// 
			this.labelSFXTitle.AccessibleDescription = null;
			this.labelSFXTitle.AccessibleName = null;
			resources.ApplyResources(this.labelSFXTitle, "labelSFXTitle");
			this.labelSFXTitle.BackColor = System.Drawing.Color.Transparent;
			this.labelSFXTitle.BackgroundImage = null;
			this.labelSFXTitle.ForeColor = System.Drawing.Color.Maroon;
			this.labelSFXTitle.Name = "labelSFXTitle";
			this.labelSFXTitle.Caption = "[NAME]";
			this.toolTip.SetToolTip(this.labelSFXTitle, resources.GetString("labelSFXTitle.ToolTip"));
			// 
			// labelProduct
			// 
			this.labelProduct.AccessibleDescription = null;
			this.labelProduct.AccessibleName = null;
			resources.ApplyResources(this.labelProduct, "labelProduct");
			this.labelProduct.AutoEllipsis = true;
			this.labelProduct.BackColor = System.Drawing.Color.Transparent;
			this.labelProduct.ForeColor = System.Drawing.Color.Maroon;
			this.labelProduct.Name = "labelProduct";
			this.toolTip.SetToolTip(this.labelProduct, resources.GetString("labelProduct.ToolTip"));
			// 
			// labelDescription
			// 
			this.labelDescription.AccessibleDescription = null;
			this.labelDescription.AccessibleName = null;
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.AutoEllipsis = true;
			this.labelDescription.BackColor = System.Drawing.Color.Transparent;
			this.labelDescription.Font = null;
			this.labelDescription.ForeColor = System.Drawing.Color.DimGray;
			this.labelDescription.Name = "labelDescription";
			this.toolTip.SetToolTip(this.labelDescription, resources.GetString("labelDescription.ToolTip"));
			// 
			// labelSFXName
			// 
			this.labelSFXName.AccessibleDescription = null;
			this.labelSFXName.AccessibleName = null;
			resources.ApplyResources(this.labelSFXName, "labelSFXName");
			this.labelSFXName.BackColor = System.Drawing.Color.Transparent;
			this.labelSFXName.ForeColor = System.Drawing.Color.White;
			this.labelSFXName.Name = "labelSFXName";
			this.toolTip.SetToolTip(this.labelSFXName, resources.GetString("labelSFXName.ToolTip"));
			// 
			// SoundEffectsDialog
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(45, 45, 45);
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.controlBackingPanel1);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SoundEffectsDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Deactivate += new System.EventHandler(this.SoundEffectsDialog_Deactivate);
			this.Load += new System.EventHandler(this.SoundEffectsDialog_Load);
			this.Activated += new System.EventHandler(this.SoundEffectsDialog_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SoundEffectsDialog_FormClosing);
			this.controlBackingPanel1.ResumeLayout(false);
			this.controlBackingPanel1.PerformLayout();
			this.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);
		}

		#endregion
	}
}
