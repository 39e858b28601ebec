/*
 * Shows one of five preference pages stacked in a single panel. Each show method first disables
 * every page and clears every category link's visited mark, then enables, raises and focuses the
 * chosen page, marks its link and records the mode. The mode set before the dialog opens picks the
 * first page on load, and load also hands the skin and general pages a reference back to this
 * dialog. Confirming saves every page in a fixed order. A help request tries to open a help page
 * in a browser and shows an offline message if that fails.
 */
using ns12;
using PreferencePages;
using ns8;
using ZalriDor.VoiceMorph;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs
{
	/// <summary>
	/// Each of the five LinkClicked handlers only forwards to its show method, so clicking a link
	/// and opening with a preset mode run exactly the same steps.
	/// </summary>
	public class PrefDialog : Form
	{
		/// <summary>
		/// Changed only through the Modified property; the constructor starts it at false and
		/// nothing else in this class reads or writes it.
		/// </summary>
		private bool modified;

		/// <summary>
		/// When true, the next close attempt is cancelled and the flag is reset, so it blocks
		/// exactly one close.
		/// </summary>
		private bool cancelClosing;

		private PrefsPanelMode panelMode;

		private Panel panelBottom;

		private Panel panelTop;

		private Panel panelCategories;

		private Panel panelInfo;

		private Button btnCancel;

		private Button btnOK;

		private PrefsGeneralControl prefsGeneralControl1;

		private PrefsSoundControl prefsSoundControl1;

		private PrefsDeviceControl prefsDeviceControl;

		private PrefsSkinControl prefsSkinControl1;

		private PrefsKeyMap prefsKeyMapping;

		private LinkLabel linkGeneral;

		private LinkLabel linkSkins;

		private LinkLabel linkSound;

		private LinkLabel linkDevices;

		private LinkLabel linkKeys;

		private Container components;

		public bool Modified
		{
			get
			{
				return this.modified;
			}
			set
			{
				this.modified = value;
			}
		}

		/// <summary>
		/// Gives the same engine to the sound, device and key-map pages. The owner is cast to
		/// VoiceMorphForm, so Owner must be assigned first: an owner of another type makes the cast
		/// throw, and no owner passes null.
		/// </summary>
		public AudioEngine AudioEngine
		{
			set
			{
				// The three pages receive the same engine reference; the skin and general pages
				// get none here.
				this.prefsSoundControl1.AudioEngine = value;
				this.prefsDeviceControl.AudioEngine = value;
				this.prefsKeyMapping.AudioEngine = value;
				this.prefsKeyMapping.MorphFormHost = (VoiceMorphForm)base.Owner;
			}
		}

		/// <summary>
		/// Set before showing to choose the opening page; every show method overwrites it, so
		/// afterwards it holds the last page shown.
		/// </summary>
		public PrefsPanelMode PanelMode
		{
			get
			{
				return this.panelMode;
			}
			set
			{
				this.panelMode = value;
			}
		}

		public PrefDialog()
		{
			// This must run before anything else touches the page or link fields: the AudioEngine
			// setter and every show method dereference them, and they are null until it has run.
			this.InitializeComponent();
			this.modified = false;
			this.cancelClosing = false;
		}

		/// <summary>
		/// components is disposed only on an explicit Dispose (disposing true); the base call then
		/// releases the form and its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the panels, pages and links, then nests the pages in panelInfo and the links in
		/// panelCategories. ApplyResources takes each control's layout and text from the form's
		/// resources, and layout is suspended throughout so that nothing is arranged until every
		/// control is configured. The resource loader call comes last, after layout has resumed.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PrefDialog));
			this.panelBottom = new Panel();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.panelTop = new Panel();
			this.panelInfo = new Panel();
			this.prefsSoundControl1 = new PrefsSoundControl();
			this.prefsDeviceControl = new PrefsDeviceControl();
			this.prefsSkinControl1 = new PrefsSkinControl();
			this.prefsKeyMapping = new PrefsKeyMap();
			this.prefsGeneralControl1 = new PrefsGeneralControl();
			this.panelCategories = new Panel();
			this.linkKeys = new LinkLabel();
			this.linkDevices = new LinkLabel();
			this.linkSound = new LinkLabel();
			this.linkSkins = new LinkLabel();
			this.linkGeneral = new LinkLabel();
			this.panelBottom.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelInfo.SuspendLayout();
			this.panelCategories.SuspendLayout();
			base.SuspendLayout();
			this.panelBottom.AccessibleDescription = null;
			this.panelBottom.AccessibleName = null;
			componentResourceManager.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.BackgroundImage = null;
			this.panelBottom.Controls.Add(this.btnOK);
			this.panelBottom.Controls.Add(this.btnCancel);
			this.panelBottom.Font = null;
			this.panelBottom.Name = "panelBottom";
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			componentResourceManager.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			componentResourceManager.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.panelTop.AccessibleDescription = null;
			this.panelTop.AccessibleName = null;
			componentResourceManager.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.BackgroundImage = null;
			this.panelTop.Controls.Add(this.panelInfo);
			this.panelTop.Controls.Add(this.panelCategories);
			this.panelTop.Font = null;
			this.panelTop.Name = "panelTop";
			this.panelInfo.AccessibleDescription = null;
			this.panelInfo.AccessibleName = null;
			componentResourceManager.ApplyResources(this.panelInfo, "panelInfo");
			this.panelInfo.BackgroundImage = null;
			this.panelInfo.Controls.Add(this.prefsSoundControl1);
			this.panelInfo.Controls.Add(this.prefsDeviceControl);
			this.panelInfo.Controls.Add(this.prefsSkinControl1);
			this.panelInfo.Controls.Add(this.prefsKeyMapping);
			this.panelInfo.Controls.Add(this.prefsGeneralControl1);
			this.panelInfo.Font = null;
			this.panelInfo.Name = "panelInfo";
			this.prefsSoundControl1.AccessibleDescription = null;
			this.prefsSoundControl1.AccessibleName = null;
			componentResourceManager.ApplyResources(this.prefsSoundControl1, "prefsSoundControl1");
			this.prefsSoundControl1.BackgroundImage = null;
			this.prefsSoundControl1.Font = null;
			this.prefsSoundControl1.Name = "prefsSoundControl1";
			this.prefsDeviceControl.AccessibleDescription = null;
			this.prefsDeviceControl.AccessibleName = null;
			componentResourceManager.ApplyResources(this.prefsDeviceControl, "prefsDeviceControl");
			this.prefsDeviceControl.BackgroundImage = null;
			this.prefsDeviceControl.Font = null;
			this.prefsDeviceControl.Name = "prefsDeviceControl";
			this.prefsSkinControl1.AccessibleDescription = null;
			this.prefsSkinControl1.AccessibleName = null;
			componentResourceManager.ApplyResources(this.prefsSkinControl1, "prefsSkinControl1");
			this.prefsSkinControl1.BackColor = SystemColors.Control;
			this.prefsSkinControl1.BackgroundImage = null;
			this.prefsSkinControl1.Font = null;
			this.prefsSkinControl1.Name = "prefsSkinControl1";
			this.prefsSkinControl1.OwnerDialog = null;
			this.prefsKeyMapping.AccessibleDescription = null;
			this.prefsKeyMapping.AccessibleName = null;
			componentResourceManager.ApplyResources(this.prefsKeyMapping, "prefsKeyMapping");
			this.prefsKeyMapping.BackgroundImage = null;
			this.prefsKeyMapping.Font = null;
			this.prefsKeyMapping.Name = "prefsKeyMapping";
			this.prefsGeneralControl1.AccessibleDescription = null;
			this.prefsGeneralControl1.AccessibleName = null;
			componentResourceManager.ApplyResources(this.prefsGeneralControl1, "prefsGeneralControl1");
			this.prefsGeneralControl1.BackgroundImage = null;
			this.prefsGeneralControl1.Font = null;
			this.prefsGeneralControl1.Name = "prefsGeneralControl1";
			this.prefsGeneralControl1.PrefDialog = null;
			this.panelCategories.AccessibleDescription = null;
			this.panelCategories.AccessibleName = null;
			componentResourceManager.ApplyResources(this.panelCategories, "panelCategories");
			this.panelCategories.BackColor = Color.Black;
			this.panelCategories.Controls.Add(this.linkKeys);
			this.panelCategories.Controls.Add(this.linkDevices);
			this.panelCategories.Controls.Add(this.linkSound);
			this.panelCategories.Controls.Add(this.linkSkins);
			this.panelCategories.Controls.Add(this.linkGeneral);
			this.panelCategories.Font = null;
			this.panelCategories.Name = "panelCategories";
			this.linkKeys.AccessibleDescription = null;
			this.linkKeys.AccessibleName = null;
			this.linkKeys.ActiveLinkColor = Color.FromArgb(255, 255, 128);
			componentResourceManager.ApplyResources(this.linkKeys, "linkKeys");
			this.linkKeys.BackColor = Color.Transparent;
			this.linkKeys.FlatStyle = FlatStyle.System;
			this.linkKeys.ForeColor = Color.WhiteSmoke;
			this.linkKeys.LinkBehavior = LinkBehavior.HoverUnderline;
			this.linkKeys.LinkColor = Color.WhiteSmoke;
			this.linkKeys.Name = "linkKeys";
			this.linkKeys.TabStop = true;
			this.linkKeys.VisitedLinkColor = Color.PaleGoldenrod;
			this.linkKeys.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkKeys_LinkClicked);
			this.linkDevices.AccessibleDescription = null;
			this.linkDevices.AccessibleName = null;
			this.linkDevices.ActiveLinkColor = Color.FromArgb(255, 255, 128);
			componentResourceManager.ApplyResources(this.linkDevices, "linkDevices");
			this.linkDevices.BackColor = Color.Transparent;
			this.linkDevices.FlatStyle = FlatStyle.System;
			this.linkDevices.ForeColor = Color.WhiteSmoke;
			this.linkDevices.LinkBehavior = LinkBehavior.HoverUnderline;
			this.linkDevices.LinkColor = Color.WhiteSmoke;
			this.linkDevices.Name = "linkDevices";
			this.linkDevices.TabStop = true;
			this.linkDevices.VisitedLinkColor = Color.PaleGoldenrod;
			this.linkDevices.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkDevices_LinkClicked);
			this.linkSound.AccessibleDescription = null;
			this.linkSound.AccessibleName = null;
			this.linkSound.ActiveLinkColor = Color.FromArgb(255, 255, 128);
			componentResourceManager.ApplyResources(this.linkSound, "linkSound");
			this.linkSound.BackColor = Color.Transparent;
			this.linkSound.FlatStyle = FlatStyle.System;
			this.linkSound.ForeColor = Color.WhiteSmoke;
			this.linkSound.LinkBehavior = LinkBehavior.HoverUnderline;
			this.linkSound.LinkColor = Color.WhiteSmoke;
			this.linkSound.Name = "linkSound";
			this.linkSound.TabStop = true;
			this.linkSound.VisitedLinkColor = Color.PaleGoldenrod;
			this.linkSound.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSound_LinkClicked);
			this.linkSkins.AccessibleDescription = null;
			this.linkSkins.AccessibleName = null;
			this.linkSkins.ActiveLinkColor = Color.FromArgb(255, 255, 128);
			componentResourceManager.ApplyResources(this.linkSkins, "linkSkins");
			this.linkSkins.BackColor = Color.Transparent;
			this.linkSkins.FlatStyle = FlatStyle.System;
			this.linkSkins.ForeColor = Color.WhiteSmoke;
			this.linkSkins.LinkBehavior = LinkBehavior.HoverUnderline;
			this.linkSkins.LinkColor = Color.WhiteSmoke;
			this.linkSkins.Name = "linkSkins";
			this.linkSkins.TabStop = true;
			this.linkSkins.VisitedLinkColor = Color.PaleGoldenrod;
			this.linkSkins.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSkins_LinkClicked);
			this.linkGeneral.AccessibleDescription = null;
			this.linkGeneral.AccessibleName = null;
			this.linkGeneral.ActiveLinkColor = Color.FromArgb(255, 255, 128);
			componentResourceManager.ApplyResources(this.linkGeneral, "linkGeneral");
			this.linkGeneral.BackColor = Color.Transparent;
			this.linkGeneral.DisabledLinkColor = Color.WhiteSmoke;
			this.linkGeneral.FlatStyle = FlatStyle.System;
			this.linkGeneral.ForeColor = Color.WhiteSmoke;
			this.linkGeneral.LinkBehavior = LinkBehavior.HoverUnderline;
			this.linkGeneral.LinkColor = Color.WhiteSmoke;
			this.linkGeneral.Name = "linkGeneral";
			this.linkGeneral.TabStop = true;
			this.linkGeneral.VisitedLinkColor = Color.PaleGoldenrod;
			this.linkGeneral.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkGeneral_LinkClicked);
			base.AcceptButton = this.btnOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			componentResourceManager.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			base.CancelButton = this.btnCancel;
			base.Controls.Add(this.panelTop);
			base.Controls.Add(this.panelBottom);
			this.Font = null;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.HelpButton = true;
			base.Icon = null;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "PrefDialog";
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.Load += new EventHandler(this.PrefDialog_Load);
			base.Closing += new CancelEventHandler(this.PrefDialog_Closing);
			base.HelpRequested += new HelpEventHandler(this.PrefDialog_HelpRequested);
			this.panelBottom.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panelInfo.ResumeLayout(false);
			this.panelCategories.ResumeLayout(false);
			base.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);
		}

		/// <summary>
		/// InitializeComponent sets both back references to null, so the pages have no dialog
		/// reference until this point.
		/// </summary>
		private void PrefDialog_Load(object sender, EventArgs e)
		{
			// These references are set before ShowCurrentPanel, so whichever page opens first
			// already holds them.
			this.prefsSkinControl1.OwnerDialog = this;
			this.prefsGeneralControl1.PrefDialog = this;
			this.ShowCurrentPanel();
		}

		/// <summary>
		/// A mode outside the five cases leaves every page disabled and no link marked.
		/// </summary>
		private void ShowCurrentPanel()
		{
			// This call matters only for the default case; each of the five show methods calls
			// DisableAllPanels again itself.
			this.DisableAllPanels();
			switch (this.panelMode)
			{
				case PrefsPanelMode.General:
				{
					this.ShowGeneralPanel();
					return;
				}
				case PrefsPanelMode.Skin:
				{
					this.ShowSkinPanel();
					return;
				}
				case PrefsPanelMode.SoundSettings:
				{
					this.ShowSoundPanel();
					return;
				}
				case PrefsPanelMode.DeviceSettings:
				{
					this.ShowDevicePanel();
					return;
				}
				case PrefsPanelMode.KeyMapping:
				{
					this.ShowKeyMappingPanel();
					return;
				}
				default:
				{
					return;
				}
			}
		}

		/// <summary>
		/// Pages are disabled, not hidden; which page is seen depends only on BringToFront in the
		/// show methods.
		/// </summary>
		private void DisableAllPanels()
		{
			// Clearing every link first leaves at most one link drawn in the visited colour,
			// PaleGoldenrod: the one the show method sets next.
			this.linkGeneral.LinkVisited = false;
			this.linkSkins.LinkVisited = false;
			this.linkSound.LinkVisited = false;
			this.linkDevices.LinkVisited = false;
			this.linkKeys.LinkVisited = false;
			// A disabled control cannot take focus, so the pages underneath cannot be tabbed into
			// or clicked while another page is in front.
			this.prefsGeneralControl1.Enabled = false;
			this.prefsSkinControl1.Enabled = false;
			this.prefsSoundControl1.Enabled = false;
			this.prefsDeviceControl.Enabled = false;
			this.prefsKeyMapping.Enabled = false;
		}

		private void linkGeneral_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.ShowGeneralPanel();
		}

		private void ShowGeneralPanel()
		{
			this.DisableAllPanels();
			// Enabling must come before Focus, because Focus does nothing on a disabled control.
			// The order relative to BringToFront does not matter, and the other show methods raise
			// the page first.
			this.prefsGeneralControl1.Enabled = true;
			this.prefsGeneralControl1.BringToFront();
			this.linkGeneral.LinkVisited = true;
			// Recording the mode here keeps PanelMode in step with the page on screen.
			this.panelMode = PrefsPanelMode.General;
			this.prefsGeneralControl1.Focus();
		}

		private void linkSkins_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.ShowSkinPanel();
		}

		private void ShowSkinPanel()
		{
			this.DisableAllPanels();
			this.prefsSkinControl1.BringToFront();
			this.prefsSkinControl1.Enabled = true;
			this.linkSkins.LinkVisited = true;
			this.panelMode = PrefsPanelMode.Skin;
			this.prefsSkinControl1.Focus();
		}

		/// <summary>
		/// btnOK has DialogResult.OK, so the form closes once this returns. All five pages are
		/// saved, even ones never opened; if one save throws, the pages after it are not saved.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// The pages are saved in the same order as the links: general, skin, sound, devices,
			// then keys.
			this.prefsGeneralControl1.DoPersist();
			this.prefsSkinControl1.DoPersist();
			this.prefsSoundControl1.DoPersist();
			this.prefsDeviceControl.DoPersist();
			this.prefsKeyMapping.DoPersist();
		}

		private void PrefDialog_Closing(object sender, CancelEventArgs e)
		{
			// When cancelClosing is false, nothing is changed and the close goes ahead as
			// requested.
			if (this.cancelClosing)
			{
				e.Cancel = true;
				this.cancelClosing = false;
			}
		}

		private void linkSound_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.ShowSoundPanel();
		}

		private void ShowSoundPanel()
		{
			this.DisableAllPanels();
			this.prefsSoundControl1.BringToFront();
			this.prefsSoundControl1.Enabled = true;
			this.linkSound.LinkVisited = true;
			this.panelMode = PrefsPanelMode.SoundSettings;
			this.prefsSoundControl1.Focus();
		}

		private void linkDevices_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.ShowDevicePanel();
		}

		private void ShowDevicePanel()
		{
			this.DisableAllPanels();
			this.prefsDeviceControl.BringToFront();
			this.prefsDeviceControl.Enabled = true;
			this.linkDevices.LinkVisited = true;
			this.panelMode = PrefsPanelMode.DeviceSettings;
			this.prefsDeviceControl.Focus();
		}

		/// <summary>
		/// Failures anywhere in the try, whether in building the address or in opening the browser,
		/// are reported as being offline.
		/// </summary>
		private void PrefDialog_HelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				int adId;
				string adType;
				// The returned type and id become the ADTYPE and ADID query parameters.
				AdInfoProvider.smethod_29(4100, out adId, out adType);
				// In the query string, {0} receives the type string and {1} the id, in that order.
				string helpUrl = string.Format("http://www.voicevendor.example/support/MVPro40/MorphDocPrefs.aspx?ADTYPE={0}&ADID={1}", adType, adId);
				// The dialog is passed as the owner of the browser launch.
				BrowserLauncher.smethod_0(this, helpUrl);
			}
			catch
			{
				// Both the title and the text come from the application's resources, and the
				// message box is owned by this dialog so that it appears above it.
				MessageBox.Show(this, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TEXT, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TITLE);
			}
			// Marks the request handled so no further help processing runs, whether or not the
			// browser opened.
			e.Handled = true;
		}

		private void linkKeys_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.ShowKeyMappingPanel();
		}

		private void ShowKeyMappingPanel()
		{
			// This page follows the same pattern as the others: disable all, raise and enable this
			// page, mark its link, record KeyMapping, then focus.
			this.DisableAllPanels();
			this.prefsKeyMapping.BringToFront();
			this.prefsKeyMapping.Enabled = true;
			this.linkKeys.LinkVisited = true;
			this.panelMode = PrefsPanelMode.KeyMapping;
			this.prefsKeyMapping.Focus();
		}
	}
}
