using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ZalriDor.VoiceMorph.Properties;

namespace Dialogs
{
    using ns12;
    using ns29;

    public class TipOfDay : Form
    {
        private Button btnClose;
        private CheckBox chkShowTips;
        private Font titleFont;
        private Font bodyFont;
        private Font linkFont;
        private LinkRichTextBox tipTextBox;
        private Panel panelText;
        private Container components;

        public TipOfDay()
        {
            this.InitializeComponent();
            this.titleFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
            this.bodyFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Regular);
            this.linkFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Regular);
            this.tipTextBox = new LinkRichTextBox();
            this.tipTextBox.ReadOnly = true;
            this.panelText.Controls.Add(this.tipTextBox);
            this.tipTextBox.Size = this.panelText.ClientSize;
            this.tipTextBox.LinkClicked += new LinkClickedEventHandler(this.tipTextBox_LinkClicked);
        }

        private void tipTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            int num = e.LinkText.IndexOf("#") + 1;
            string url = e.LinkText.Substring(num);
            BrowserLauncher.Open(this, url);
        }

        protected override void Dispose(bool disposing)
        {
            this.titleFont.Dispose();
            this.bodyFont.Dispose();
            this.linkFont.Dispose();
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TipOfDay));
            this.btnClose = new Button();
            this.chkShowTips = new CheckBox();
            this.panelText = new Panel();
            this.SuspendLayout();

            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Name = "btnClose";

            resources.ApplyResources(this.chkShowTips, "chkShowTips");
            this.chkShowTips.Checked = true;
            this.chkShowTips.CheckState = CheckState.Checked;
            this.chkShowTips.Name = "chkShowTips";

            this.panelText.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.panelText, "panelText");
            this.panelText.Name = "panelText";

            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.panelText);
            this.Controls.Add(this.chkShowTips);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TipOfDay";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Load += new EventHandler(this.TipOfDay_Load);
            this.Closed += new EventHandler(this.TipOfDay_Closed);
            this.ResumeLayout(false);
            this.PerformLayout();
            Loader.ResourceLoader.load_resources(this);
        }

        private void TipOfDay_Closed(object sender, EventArgs e)
        {
            AppSettings2.Instance.ShowTips = this.chkShowTips.Checked;
        }

        private void TipOfDay_Load(object sender, EventArgs e)
        {
            ArrayList tips = new ArrayList();

            try
            {
                Stream manifestResourceStream = null;
                string currentUICultureName = Thread.CurrentThread.CurrentUICulture.Name;
                if (currentUICultureName.Length > 1)
                {
                    string item = currentUICultureName.Substring(0x0, 2);
                    string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase).Replace("file:\\", "");
                    directoryName = Path.Combine(directoryName, Path.Combine(item, "TipOfDay.xml"));
                    if (File.Exists(directoryName))
                    {
                        manifestResourceStream = File.OpenRead(directoryName);
                    }
                }
                if (manifestResourceStream == null)
                {
                    Assembly entryAssembly = Assembly.GetEntryAssembly();
                    manifestResourceStream = entryAssembly.GetManifestResourceStream("ZalriDor.VoiceMorph.TipOfDay.TipOfDay.xml");
                }
                if (manifestResourceStream != null)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(manifestResourceStream);
                    XmlNode rootNode = document.SelectSingleNode("TipOfDay");
                    if (rootNode != null)
                    {
                        XmlNodeList tipNodes = rootNode.SelectNodes("Tip");
                        foreach (XmlNode tipNode in tipNodes)
                        {
                            XmlNode titleNode = tipNode.SelectSingleNode("Title");
                            XmlNode bodyNode = tipNode.SelectSingleNode("Body");
                            XmlNodeList urlNodes = tipNode.SelectNodes("URL");
                            TipEntry item = new TipEntry(titleNode.InnerText) {
                                Body = bodyNode.InnerText
                            };
                            foreach (XmlNode urlNode in urlNodes)
                            {
                                item.Urls.Add(urlNode.InnerText);
                            }
                            tips.Add(item);
                        }
                    }
                    manifestResourceStream.Close();
                }
            }
            catch
            {
            }
            if (tips.Count > 0)
            {
                int tipIndex = AppSettings2.Instance.TipIndex;
                if (tipIndex >= tips.Count)
                {
                    tipIndex = 0x0;
                }
                TipEntry tip = tips[tipIndex] as TipEntry;
                this.tipTextBox.SelectionIndent = 10;
                this.tipTextBox.SelectionAlignment = HorizontalAlignment.Center;
                this.tipTextBox.SelectionFont = this.titleFont;
                this.tipTextBox.AppendText(tip.Title);
                this.tipTextBox.AppendText(Environment.NewLine);
                this.tipTextBox.AppendText(Environment.NewLine);
                this.tipTextBox.SelectionAlignment = HorizontalAlignment.Left;
                this.tipTextBox.SelectionFont = this.bodyFont;
                this.tipTextBox.AppendText(tip.Body);
                this.tipTextBox.AppendText(Environment.NewLine);
                this.tipTextBox.AppendText(Environment.NewLine);
                this.tipTextBox.ForeColor = Color.Gray;
                this.tipTextBox.AppendText("____________________________________________________");
                this.tipTextBox.SelectionFont = this.linkFont;
                this.tipTextBox.AppendText(Environment.NewLine);
                this.tipTextBox.ForeColor = Color.Black;
                this.tipTextBox.AppendText(Environment.NewLine);
                this.tipTextBox.AppendText(Environment.NewLine);
                int adId;
                string adType;
                AdInfoProvider.GetAdInfo(0x1004, out adId, out adType);
                int topicNumber = 0x1;
                foreach (string link in tip.Urls)
                {
                    int index = link.IndexOf("#");
                    string url = link;
                    if (-1 != index)
                    {
                        url = string.Format("{0}?ADID={1}&ADTYPE={2}", link.Substring(0, index), adId, adType);
                        url = url + link.Substring(index);
                    }
                    else if (-1 == link.IndexOf("?"))
                    {
                        url = string.Format("{0}?ADID={1}&ADTYPE={2}", link, adId, adType);
                    }
                    else
                    {
                        url = string.Format("{0}&ADID={1}&ADTYPE={2}", link, adId, adType);
                    }
                    if (tip.Urls.Count <= 1)
                    {
                        this.tipTextBox.InsertLink(Resources.TOD_MOREINFO, url, (this.tipTextBox.Text.Length - 1));
                    }
                    else
                    {
                        this.tipTextBox.InsertLink(Resources.TOD_TOPICNUM + topicNumber, url, (this.tipTextBox.Text.Length - 1));
                        topicNumber++;
                    }
                    this.tipTextBox.AppendText(Environment.NewLine);
                }
                tipIndex++;
                if (tipIndex >= tips.Count)
                {
                    tipIndex = 0x0;
                }
                AppSettings2.Instance.TipIndex = tipIndex;
            }
            else
            {
                base.Close();
            }
        }
    }
}
