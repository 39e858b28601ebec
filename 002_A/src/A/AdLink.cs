/*
 * Shows one entry from a list of ad links and moves the list on by one for the next showing. The
 * list comes from an AdLinks.xml file in a folder named by the two-letter UI language next to the
 * executable, or else from an embedded resource. The stored TipOfDayIndex picks the entry. Load
 * fills the labels and builds linkUrl from the entry's sub items, and clicking the link label
 * hands linkUrl to ShellHelper.ShowMessage. Closing the form saves the checkbox into the TipOfDay
 * preference.
 */
using System;
using ZalriDor.Security.Client.Helpers;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Reflection;

namespace A
{
	public class AdLink : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set in AdLink_Load from the chosen entry's sub items and passed on by
		/// morphLnkLbl_LinkClicked; it stays null when the entry has no sub items.
		/// </summary>
		string linkUrl;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.CheckBox onTopCkBx;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox copyrightTxBx;
		private System.Windows.Forms.LinkLabel morphLnkLbl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public AdLink()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdLink));
			this.okBtn = new System.Windows.Forms.Button();
			this.onTopCkBx = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.copyrightTxBx = new System.Windows.Forms.TextBox();
			this.morphLnkLbl = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// okBtn
			// 
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.okBtn.Name = "okBtn";
			// 
			// onTopCkBx
			// 
			resources.ApplyResources(this.onTopCkBx, "onTopCkBx");
			this.onTopCkBx.Checked = true;
			this.onTopCkBx.CheckState = System.Windows.Forms.CheckState.Checked;
			this.onTopCkBx.Name = "onTopCkBx";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// copyrightTxBx
			// 
			resources.ApplyResources(this.copyrightTxBx, "copyrightTxBx");
			this.copyrightTxBx.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.copyrightTxBx.Name = "copyrightTxBx";
			this.copyrightTxBx.ReadOnly = true;
			// 
			// morphLnkLbl
			// 
			resources.ApplyResources(this.morphLnkLbl, "morphLnkLbl");
			this.morphLnkLbl.Name = "morphLnkLbl";
			this.morphLnkLbl.TabStop = true;
			this.morphLnkLbl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.morphLnkLbl_LinkClicked);
			// 
			// AdLink
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.okBtn;
			this.ControlBox = false;
			this.Controls.Add(this.morphLnkLbl);
			this.Controls.Add(this.copyrightTxBx);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.onTopCkBx);
			this.Controls.Add(this.okBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdLink";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Closed += new System.EventHandler(this.AdLink_Closed);
			this.Load += new System.EventHandler(this.AdLink_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		private void AdLink_Load(object sender, System.EventArgs e)
		{
			List<AdLinkEntry> mYList = new List<AdLinkEntry>();
			string langStr = string.Empty;
			Stream ioStr = null;
			try
			{
				// The length test keeps Substring(0, 2) in range: "de-DE" gives "de", while the
				// invariant culture's empty name leaves langStr empty and skips the localized
				// lookup.
				if (Thread.CurrentThread.CurrentUICulture.Name.Length > 1)
				{
					langStr = Thread.CurrentThread.CurrentUICulture.Name.Substring(0, 2);

					// see if installation has been localized
					string testPathFileName = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
					// For "de" this is <exe folder>\de\AdLinks.xml.
					testPathFileName = System.IO.Path.Combine(testPathFileName, System.IO.Path.Combine(langStr, "AdLinks.xml"));
					if (File.Exists(testPathFileName))
					{
						ioStr = File.OpenRead(testPathFileName);
					}
				}
				// If there is no localized file, or langStr is empty, the embedded resource is
				// read instead.
				if (ioStr == null)
				{
					ioStr = Assembly.GetEntryAssembly().GetManifestResourceStream("MorphVOXPro.AdLinks.xml");
				}
				if (ioStr != null)
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(ioStr);

					// The root element must be AdLink, and each link child needs message and url;
					// subs/sub is optional.
					XmlNode linksNode = doc.SelectSingleNode("AdLink");
					if (linksNode != null)
					{
						foreach (XmlNode mylink in linksNode.SelectNodes("link"))
						{
							XmlNode mess = mylink.SelectSingleNode("message");
							XmlNode u = mylink.SelectSingleNode("url");
							XmlNodeList subNodes = mylink.SelectNodes(@"subs/sub");

							// A link without message or url throws here, and the empty catch ends
							// parsing, but entries already added stay in mYList.
							AdLinkEntry addMetHuge = new AdLinkEntry(mess.InnerText);
							addMetHuge.Prompt = u.InnerText;
							foreach (XmlNode sub in subNodes)
							{
								addMetHuge.Items.Add(sub.InnerText);
							}
							mYList.Add(addMetHuge);
						}
					}
					ioStr.Close();
				}
			}
			catch
			{}
			finally
			{
				if (ioStr != null)
				{
					ioStr.Close();
				}
			}
			// With an empty list nothing is set, so the form keeps its resource text and linkUrl
			// stays null.
			if (mYList.Count > 0)
			{
				int starts = AppPreferences.Instance.TipOfDayIndex;
				// A stored index that no longer fits the list falls back to the first entry; with
				// 3 entries a stored 5 becomes 0.
				if ((starts < 0) || (starts >= mYList.Count))
				{
					starts = 0;
				}
				AdLinkEntry addMet = mYList[starts];

				label1.Text = addMet.Name;
				copyrightTxBx.Text = addMet.Prompt;

				GMY fb = NSY.YY(SingleInstance.ProductCode);
				if (addMet.Items != null)
				{
					// Each pass overwrites linkUrl, so only the last sub item decides the final
					// URL.
					foreach (string subStr in addMet.Items)
					{
						int hashLoc = subStr.IndexOf('#');
						if (-1 != hashLoc)
						{
							// A sub item such as "42#top" with langStr "de" gives
							// "/code/goto.php?id=42&at=<AdId>&lang=-de#top": the id comes from
							// before '#', and the fragment is appended after the language.
							linkUrl = String.Format("/code/goto.php?id={0}&at={1}&lang=", subStr.Substring(0, hashLoc), fb.AdId, fb.AdType);
							if (langStr.Length > 0)
							{
								linkUrl += "-" + langStr;
							}
							linkUrl += subStr.Substring(hashLoc);
						}
						else if (-1 == subStr.IndexOf(SJ.MY(31791)))
						{
							// With no '#' and no match for the SJ.MY string, the whole sub item
							// becomes the id.
							linkUrl = String.Format("/code/goto.php?id={0}&at={1}&lang=", subStr, fb.AdId, fb.AdType);
							if (langStr.Length > 0)
							{
								linkUrl += "-" + langStr;
							}
						}
						else
						{
							// Sub items that contain the SJ.MY(31791) text use the SJ.MY(31794)
							// format instead.
							linkUrl = String.Format(SJ.MY(31794), subStr, fb.AdId, fb.AdType);
							if (langStr.Length > 0)
							{
								linkUrl += "-" + langStr;
							}
						}
					}
					// cycle the next one
					starts += 1;
					// The index wraps around: with 3 entries, index 2 becomes 3 and then 0.
					if (starts >= mYList.Count)
					{
						starts = 0;
					}
					// The index is saved only when the entry has Items, so the next showing uses
					// the following entry.
					AppPreferences.Instance.TipOfDayIndex = starts;
				}
				else
				{
					// An entry with no Items collection closes the form at once.
					this.Close();
				}
			}
		}
		private void AdLink_Closed(object sender, System.EventArgs e)
		{
			AppPreferences.Instance.TipOfDay = onTopCkBx.Checked;
		}
		private void copyrightTxBx_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			// If there is no '#', IndexOf returns -1, so the +1 makes the start 0 and the whole
			// text is passed on.
			string goLink = e.LinkText.Substring(e.LinkText.IndexOf('#') + 1);
			ShellHelper.ShowMessage(this, goLink);
		}
		private void morphLnkLbl_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ShellHelper.ShowMessage(this, linkUrl);
		}
	}
}
