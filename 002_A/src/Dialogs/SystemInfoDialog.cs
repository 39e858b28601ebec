/*
 * Builds a read-only monospace report of machine, licence and audio settings when the dialog is
 * constructed, and lets the user edit a numeric affiliate id. The constructor fills the report
 * through LoadSystemInfo, then takes the ADID value from the string
 * AdInfoProvider.smethod_15(4100) returns, falling back to "1". Every change to the id box is
 * checked, and a rejected edit restores affiliateId, the last accepted value. The Change button
 * stays hidden until an accepted edit and then passes that value to AdInfoProvider.smethod_5 under
 * the same 4100. Both copy commands put the whole report on the clipboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using ns12;
using ns13;
using ImageButtons;
using ns8;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Properties;

namespace Dialogs
{
	public class SystemInfoDialog : Form
	{
		private void LoadSystemInfo()
		{
			this.AppendSystemInfo();
			this.AppendExtraInfo();
		}

		/// <summary>
		/// Each SelectionFont change applies to the text appended after it, so only the heading is
		/// underlined.
		/// </summary>
		private void AppendSystemInfo()
		{
			this.txtSysInfo.SelectionFont = new Font(FontFamily.GenericMonospace, 9f, FontStyle.Underline);
			this.txtSysInfo.AppendText("Machine Information" + this.newLine + this.newLine);
			this.txtSysInfo.SelectionFont = new Font(FontFamily.GenericMonospace, 9f);
			this.txtSysInfo.AppendText("Machine Name: ");
			// Padding is cut from a 17-space string at the caption's length, so values start at
			// column 19: "Machine Name" (12) gets 5 spaces and "Operating System" (16) gets 1. A
			// caption longer than 17 would make Substring throw.
			this.txtSysInfo.AppendText("                 ".Substring("Machine Name".Length));
			this.txtSysInfo.AppendText(Environment.MachineName + this.newLine);
			this.txtSysInfo.AppendText("Current User: ");
			this.txtSysInfo.AppendText("                 ".Substring("Current User".Length));
			this.txtSysInfo.AppendText(Environment.UserName + this.newLine);
			this.txtSysInfo.AppendText("Operating System: ");
			this.txtSysInfo.AppendText("                 ".Substring("Operating System".Length));
			this.txtSysInfo.AppendText(Environment.OSVersion.ToString() + this.newLine);
			this.txtSysInfo.AppendText(".NET Framework: ");
			this.txtSysInfo.AppendText("                 ".Substring(".NET Framework".Length));
			this.txtSysInfo.AppendText(Environment.Version.ToString() + this.newLine);
			int tickCount = Environment.TickCount;
			// TickCount counts milliseconds since system start, and Hours is only the 0–23
			// component, so 90,061,000 ms prints as 1 hours, 1 minutes, 1 seconds with the day
			// dropped.
			TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, tickCount);
			string text = string.Concat(new object[]
			{
				timeSpan.Hours,
				" hours, ",
				timeSpan.Minutes,
				" minutes, ",
				timeSpan.Seconds,
				" seconds"
			});
			this.txtSysInfo.AppendText("Time Running: ");
			this.txtSysInfo.AppendText("                 ".Substring("Time Running".Length));
			this.txtSysInfo.AppendText(text + this.newLine);
			// Joins every address the machine name resolves to with ", " and no trailing
			// separator; an empty list prints nothing. A lookup failure is not caught and escapes
			// the constructor.
			IPHostEntry hostEntry = Dns.GetHostEntry(Environment.MachineName);
			IPAddress[] addressList = hostEntry.AddressList;
			string text2 = "";
			for (int i = 0; i < addressList.Length; i++)
			{
				text2 += addressList[i].ToString();
				if (i < addressList.Length - 1)
				{
					text2 += ", ";
				}
			}
			this.txtSysInfo.AppendText("IP Address: ");
			this.txtSysInfo.AppendText("                 ".Substring("IP Address".Length));
			this.txtSysInfo.AppendText(text2 + this.newLine);
			this.txtSysInfo.AppendText(this.newLine);
			this.txtSysInfo.AppendText(Application.ProductName);
			this.txtSysInfo.AppendText(" " + Application.ProductVersion);
			this.txtSysInfo.AppendText(this.newLine);
			string productID = ProductInfo.ProductID;
			string text3 = string.Empty;
			int num = 0;
			AdInfoProvider.smethod_24(productID, out text3, out num);
			this.txtSysInfo.AppendText("User: ");
			this.txtSysInfo.AppendText("                 ".Substring("User".Length));
			this.txtSysInfo.AppendText(text3 + this.newLine);
			this.txtSysInfo.AppendText(IdRClientFlavor.RclientTrialRemainingUsesMess);
			// This padding is sized from "Remaining" (8 spaces), not from the message text
			// appended just before it.
			this.txtSysInfo.AppendText("                 ".Substring("Remaining".Length));
			this.txtSysInfo.AppendText(num + this.newLine);
			// CodeBase is a file: URI rather than a plain path, so the file:\ prefix left in the
			// directory name is removed.
			string text4 = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase).Replace("file:\\", "");
			this.txtSysInfo.AppendText("INSTALL PATH:" + text4 + this.newLine);
			this.txtSysInfo.AppendText("CONNECTION TEST: " + AppMessages.smethod_1().ToString() + this.newLine);
			this.txtSysInfo.AppendText(this.newLine);
			this.txtSysInfo.AppendText("Sound Driver Mode: ");
			// Boolean_5 decides how devices are identified throughout the report: when true it
			// prints DS and matches devices by name (String_0), otherwise Legacy with matching by
			// Guid_0.
			if (AppSettings2.GClass74_0.Boolean_5)
			{
				this.txtSysInfo.AppendText("DS");
			}
			else
			{
				this.txtSysInfo.AppendText("Legacy");
			}
			this.txtSysInfo.AppendText(this.newLine);
			this.txtSysInfo.AppendText(string.Format("Audio Format: {0} Hz {1} bits {2} channels", AppSettings2.GClass74_0.Double_1, AppSettings2.GClass74_0.Int32_20, AppSettings2.GClass74_0.Int32_21));
			this.txtSysInfo.AppendText(this.newLine);
			this.txtSysInfo.AppendText(this.newLine);
			this.txtSysInfo.AppendText("Microphones:" + this.newLine);
			// The default capture device is held as String_5 in one mode and Guid_1 in the other.
			// The other variable stays empty, so only the active mode can mark a device.
			Guid captureDevice = Guid.Empty;
			string capture = string.Empty;
			if (!AppSettings2.GClass74_0.Boolean_5)
			{
				captureDevice = AppSettings2.GClass74_0.Guid_1;
			}
			else
			{
				capture = AppSettings2.GClass74_0.String_5;
			}
			// Lists each capture device smethod_0 returns for the current mode and marks the one
			// equal to the stored default; if none matches, no line is marked.
			foreach (AudioDevice device in ns8.AudioEngine.smethod_0(AppSettings2.GClass74_0.Boolean_5))
			{
				this.txtSysInfo.AppendText(device.String_0);
				if (AppSettings2.GClass74_0.Boolean_5)
				{
					if (device.String_0 == capture)
					{
						this.txtSysInfo.AppendText(" <<<< DEFAULT");
					}
				}
				else if (device.Guid_0 == captureDevice)
				{
					this.txtSysInfo.AppendText(" <<<< DEFAULT");
				}
				this.txtSysInfo.AppendText(this.newLine);
			}
			this.txtSysInfo.AppendText(this.newLine);
			this.txtSysInfo.AppendText("Playback Speakers:" + this.newLine);
			// Playback mirrors capture, with String_4 as the name in one mode, Guid_0 in the
			// other, and devices taken from smethod_2.
			Guid playbackDevice = Guid.Empty;
			string playback = string.Empty;
			if (AppSettings2.GClass74_0.Boolean_5)
			{
				playback = AppSettings2.GClass74_0.String_4;
			}
			else
			{
				playbackDevice = AppSettings2.GClass74_0.Guid_0;
			}
			foreach (AudioDevice device2 in ns8.AudioEngine.smethod_2(AppSettings2.GClass74_0.Boolean_5))
			{
				this.txtSysInfo.AppendText(device2.String_0);
				if (AppSettings2.GClass74_0.Boolean_5)
				{
					if (device2.String_0 == playback)
					{
						this.txtSysInfo.AppendText(" <<<< DEFAULT");
					}
				}
				else if (device2.Guid_0 == playbackDevice)
				{
					this.txtSysInfo.AppendText(" <<<< DEFAULT");
				}
				this.txtSysInfo.AppendText(this.newLine);
			}
			this.txtSysInfo.AppendText(this.newLine);
			string quality = string.Empty;
			// Only four pairs of Int32_0 and Int32_1 have names; for example, 2048 and 8 give
			// Medium-High. Any other pair leaves the value blank after the caption.
			if (AppSettings2.GClass74_0.Int32_0 == 1024 && AppSettings2.GClass74_0.Int32_1 == 4)
			{
				quality = "Lowest";
			}
			else if (AppSettings2.GClass74_0.Int32_0 == 2048 && AppSettings2.GClass74_0.Int32_1 == 4)
			{
				quality = "Medium-Low";
			}
			else if (AppSettings2.GClass74_0.Int32_0 == 2048 && AppSettings2.GClass74_0.Int32_1 == 8)
			{
				quality = "Medium-High";
			}
			else if (AppSettings2.GClass74_0.Int32_0 == 2048 && AppSettings2.GClass74_0.Int32_1 == 16)
			{
				quality = "Highest";
			}
			this.txtSysInfo.AppendText("Sound Quality: " + quality + this.newLine);
			this.txtSysInfo.AppendText("Sound Threshold: " + AppSettings2.GClass74_0.Int32_15 + "%" + this.newLine);
			// Integer arithmetic that falls as Int32_14 rises: 20 gives (80 - 20) * 100 / 80 =
			// 75%, 0 gives 100% and 80 gives 0%.
			int num2 = (80 - AppSettings2.GClass74_0.Int32_14) * 100 / 80;
			this.txtSysInfo.AppendText("Voice Pick-up: " + num2 + "%" + this.newLine);
			// Each flag here prints Вкл. when true and Откл. when false.
			this.txtSysInfo.AppendText("Background Cancellation: " + (AppSettings2.GClass74_0.Boolean_25 ? "Вкл." : "Откл.") + this.newLine);
			this.txtSysInfo.AppendText(string.Concat(new object[]
			{
				"Hum Reduction (",
				AppSettings2.GClass74_0.Int32_16,
				" Hz): ",
				AppSettings2.GClass74_0.Boolean_26 ? "Вкл." : "Откл.",
				this.newLine
			}));
			this.txtSysInfo.AppendText("Full Spectrum Sound: " + (AppSettings2.GClass74_0.Boolean_24 ? "Вкл." : "Откл.") + this.newLine);
			this.txtSysInfo.AppendText("Echo Cancellation: " + (AppSettings2.GClass74_0.Boolean_18 ? "Вкл." : "Откл.") + this.newLine);
			this.txtSysInfo.AppendText(this.newLine);
			this.txtSysInfo.AppendText("Microphone Mute: " + (AppSettings2.GClass74_0.Boolean_1 ? "Вкл." : "Откл.") + this.newLine);
			this.txtSysInfo.AppendText("Morphing: " + (AppSettings2.GClass74_0.Boolean_2 ? "Вкл." : "Откл.") + this.newLine);
			this.txtSysInfo.AppendText("Listen: " + (AppSettings2.GClass74_0.Boolean_3 ? "Вкл." : "Откл.") + this.newLine);
			// Push-to-Talk counts as on only when String_6 is non-empty and Boolean_7 is set.
			this.txtSysInfo.AppendText("Push-to-Talk: " + ((AppSettings2.GClass74_0.String_6 != string.Empty && AppSettings2.GClass74_0.Boolean_7) ? "Вкл." : "Откл.") + this.newLine);
			this.txtSysInfo.AppendText(this.newLine);
			// The preset lines appear only if a preset is found for Guid_2, and the pitch, timbre
			// and effect lines only if that preset also has learning data.
			PresetItem presetItem = PresetDialogs.AudioEngine.GClass120_0.method_27(AppSettings2.GClass74_0.Guid_2);
			if (presetItem != null)
			{
				this.txtSysInfo.AppendText("Last Alias: " + presetItem.PresetName + this.newLine);
				LearningItem learningItem = LearningDataLocator.GClass98_0.method_2(presetItem);
				if (learningItem != null)
				{
					// Shown as a base-2 logarithm, so a Pitch of 2 prints 1, 0.5 prints -1 and 1
					// prints 0.
					float num3 = (float)Math.Log((double)learningItem.Pitch, 2.0);
					this.txtSysInfo.AppendText("Pitch Shift: " + num3 + this.newLine);
					this.txtSysInfo.AppendText("Timbre Shift: " + learningItem.TimbreShift + this.newLine);
					this.txtSysInfo.AppendText(string.Concat(new object[]
					{
						"Timbre Strength: ",
						learningItem.TimbreStrength,
						this.newLine,
						this.newLine
					}));
					this.txtSysInfo.AppendText("Effects: " + this.newLine);
					foreach (PostEffect postEffect in learningItem.Effects)
					{
						this.txtSysInfo.AppendText(postEffect.EffectsType.ToString() + this.newLine);
					}
				}
			}
		}

		private void AppendExtraInfo()
		{
		}

		/// <summary>
		/// InitializeComponent must run first because LoadSystemInfo writes into txtSysInfo.
		/// </summary>
		public SystemInfoDialog()
		{
			this.InitializeComponent();
			this.txtSysInfo.Font = new Font(FontFamily.GenericMonospace, 9f);
			this.LoadSystemInfo();
			// Takes the text between "ADID=" and the next & or the end. In "X=1&ADID=42&Y=2", num
			// moves 5 past the key onto the 4, num2 is the following &, and the result is "42". A
			// missing key gives an empty id.
			string environmentVariable = AdInfoProvider.smethod_15(4100);
			int num = environmentVariable.IndexOf("ADID=");
			int num2 = (-1 == num) ? -1 : environmentVariable.IndexOf("&", num);
			if (-1 != num)
			{
				num += 5;
			}
			if (-1 == num)
			{
				this.affiliateId = string.Empty;
			}
			else if (-1 == num2)
			{
				this.affiliateId = environmentVariable.Substring(num);
			}
			else
			{
				this.affiliateId = environmentVariable.Substring(num, num2 - num);
			}
			// An empty id, or one with any non-numeric character, becomes "1".
			if (this.affiliateId.Length != 0)
			{
				string text = this.affiliateId;
				for (int i = 0; i < text.Length; i++)
				{
					if (!char.IsNumber(text[i]))
					{
						this.affiliateId = "1";
						break;
					}
				}
			}
			else
			{
				this.affiliateId = "1";
			}
			// Setting the text raises txtAdid_TextChanged, which shows btnChange for an accepted
			// value, so the button must be hidden after this line.
			this.txtAdid.Text = this.affiliateId;
			this.btnChange.Visible = false;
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
		/// Enter and Esc both press btnOK, whose DialogResult is OK. load_resources runs only after
		/// layout has resumed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SystemInfoDialog));
			this.txtSysInfo = new RichTextBox();
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.copyToClipboardToolStripMenuItem = new ToolStripMenuItem();
			this.btnOK = new Button();
			this.label1 = new Label();
			this.txtAdid = new TextBox();
			this.btnChange = new Button();
			this.btnCopyClip = new ImageButton();
			this.contextMenuStrip1.SuspendLayout();
			((ISupportInitialize)this.btnCopyClip).BeginInit();
			this.SuspendLayout();
			componentResourceManager.ApplyResources(this.txtSysInfo, "txtSysInfo");
			this.txtSysInfo.ContextMenuStrip = this.contextMenuStrip1;
			this.txtSysInfo.Name = "txtSysInfo";
			this.txtSysInfo.ReadOnly = true;
			this.txtSysInfo.TabStop = false;
			this.contextMenuStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.copyToClipboardToolStripMenuItem
			});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			componentResourceManager.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
			componentResourceManager.ApplyResources(this.copyToClipboardToolStripMenuItem, "copyToClipboardToolStripMenuItem");
			this.copyToClipboardToolStripMenuItem.Click += new EventHandler(this.copyToClipboardToolStripMenuItem_Click);
			componentResourceManager.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Name = "btnOK";
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.FlatStyle = FlatStyle.System;
			this.label1.Name = "label1";
			componentResourceManager.ApplyResources(this.txtAdid, "txtAdid");
			this.txtAdid.Name = "txtAdid";
			this.txtAdid.TextChanged += new EventHandler(this.txtAdid_TextChanged);
			componentResourceManager.ApplyResources(this.btnChange, "btnChange");
			this.btnChange.Name = "btnChange";
			this.btnChange.UseVisualStyleBackColor = true;
			this.btnChange.Click += new EventHandler(this.btnChange_Click);
			this.btnCopyClip.AllowDrag = false;
			componentResourceManager.ApplyResources(this.btnCopyClip, "btnCopyClip");
			this.btnCopyClip.Checked = false;
			this.btnCopyClip.Image = null;
			this.btnCopyClip.Name = "btnCopyClip";
			this.btnCopyClip.TabStop = false;
			this.btnCopyClip.Click += new EventHandler(this.btnCopyClip_Click);
			base.AcceptButton = this.btnOK;
			componentResourceManager.ApplyResources(this, "$this");
			base.CancelButton = this.btnOK;
			this.ControlBox = false;
			base.Controls.Add(this.btnCopyClip);
			base.Controls.Add(this.btnChange);
			base.Controls.Add(this.txtAdid);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.txtSysInfo);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "SystemInfoDialog";
			this.ShowInTaskbar = false;
			this.contextMenuStrip1.ResumeLayout(false);
			((ISupportInitialize)this.btnCopyClip).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			Loader.ResourceLoader.load_resources(this);
		}

		/// <summary>
		/// Rejects more than three characters or any non-numeric one and writes affiliateId back
		/// into the box, which raises this handler again with the restored text. An accepted
		/// change, including an empty box, updates affiliateId and shows btnChange.
		/// </summary>
		private void txtAdid_TextChanged(object sender, EventArgs e)
		{
			if (this.txtAdid.Text.Length > 3)
			{
				MessageBox.Show(this, Resources.SYSINFO_AFFILIATE_TOOBIG, Resources.SYSINFO_AFFILIATE_INVALID_CAP, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				this.txtAdid.Text = this.affiliateId;
				return;
			}
			bool flag = true;
			string text = this.txtAdid.Text;
			for (int i = 0; i < text.Length; i++)
			{
				if (!char.IsNumber(text[i]))
				{
					MessageBox.Show(this, Resources.SYSINFO_AFFILIATE_NUMONLY, Resources.SYSINFO_AFFILIATE_INVALID_CAP, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.txtAdid.Text = this.affiliateId;
					flag = false;
					break;
				}
			}
			if (flag)
			{
				this.affiliateId = this.txtAdid.Text;
				this.btnChange.Visible = true;
			}
		}

		/// <summary>
		/// Passes the accepted id as an int, along with the same 4100 read in the constructor and
		/// "SB".
		/// </summary>
		private void btnChange_Click(object sender, EventArgs e)
		{
			int affiliate;
			// An empty box is accepted by txtAdid_TextChanged but is no id, so nothing is saved.
			if (!int.TryParse(this.affiliateId, out affiliate))
			{
				return;
			}
			AdInfoProvider.smethod_5(4100, affiliate, "SB");
		}

		/// <summary>
		/// Selects the whole report and copies it, as btnCopyClip_Click also does; the text stays
		/// selected afterwards.
		/// </summary>
		private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.txtSysInfo.SelectAll();
			this.txtSysInfo.Copy();
			MessageBox.Show(this, Resources.SYSINFO_COPYCLIP, Resources.SYSINFO_COPYCLIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		private void btnCopyClip_Click(object sender, EventArgs e)
		{
			this.txtSysInfo.SelectAll();
			this.txtSysInfo.Copy();
			MessageBox.Show(this, Resources.SYSINFO_COPYCLIP, Resources.SYSINFO_COPYCLIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		private RichTextBox txtSysInfo;

		private const string PadSpaces = "                 ";

		private const string MachineNameCaption = "Machine Name";

		private const string CurrentUserCaption = "Current User";

		private const string DomainCaption = "Domain";

		private const string OperatingSystemCaption = "Operating System";

		private const string FrameworkCaption = ".NET Framework";

		private const string TimeRunningCaption = "Time Running";

		private const string IpAddressCaption = "IP Address";

		private const string UserCaption = "User";

		private const string RemainingCaption = "Remaining";

		/// <summary>
		/// The last accepted id text; edits that fail validation are reverted to it.
		/// </summary>
		private string affiliateId;

		private string newLine = Environment.NewLine;

		private Button btnOK;

		private Label label1;

		private TextBox txtAdid;

		private Button btnChange;

		private ContextMenuStrip contextMenuStrip1;

		private ToolStripMenuItem copyToClipboardToolStripMenuItem;

		private ImageButton btnCopyClip;

		private IContainer components;
	}
}
