/*
 * Shows read-only rich text in a fixed tool window and sends clicked links to BrowserLauncher. The
 * MarkupText setter cuts the link segments out of the incoming RTF and loads the rest. It then
 * passes each cut segment back to the text box.
 */
namespace Dialogs {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using ns29;

    public class LinkTextForm : Form {
        private LinkRichTextBox linkTextBox;
        private Button btnClose;
        private Panel panelText;
        private Container components;

        public LinkTextForm() {
            InitializeComponent();
            // The box is created after InitializeComponent because it goes into panelText, which
            // exists only once that method has run.
            this.linkTextBox = new LinkRichTextBox();
            this.linkTextBox.ReadOnly = true;
            this.panelText.Controls.Add(this.linkTextBox);
            this.linkTextBox.Size = this.panelText.ClientSize;
            this.linkTextBox.LinkClicked += new LinkClickedEventHandler(this.linkTextBox_LinkClicked);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LinkTextForm));
            this.btnClose = new Button();
            this.panelText = new Panel();
            this.SuspendLayout();
            this.btnClose.AccessibleDescription = null;
            this.btnClose.AccessibleName = null;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackgroundImage = null;
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Font = null;
            this.btnClose.Name = "btnClose";
            this.panelText.AccessibleDescription = null;
            this.panelText.AccessibleName = null;
            resources.ApplyResources(this.panelText, "panelText");
            this.panelText.BackgroundImage = null;
            this.panelText.Font = null;
            this.panelText.Name = "panelText";
            this.AcceptButton = this.btnClose;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.btnClose;
            this.ControlBox = false;
            this.Controls.Add(this.panelText);
            this.Controls.Add(this.btnClose);
            this.Font = null;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = string.Intern(ns9.x1110bdd110cdcea4_3.Decode("", 605248110));
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new EventHandler(this.LinkTextForm_Load);
            this.ResumeLayout(false);
        }

        private void LinkTextForm_Load(object sender, EventArgs e) {
        }

        private void linkTextBox_LinkClicked(object sender, LinkClickedEventArgs e) {
            // Keeps the text after the first '#'. With no '#', IndexOf returns -1, so the whole
            // link text is passed on.
            string text = e.LinkText.Substring(e.LinkText.IndexOf("#") + 1);
            BrowserLauncher.smethod_0(this, text);
        }

        public string MarkupText {
            set {
                string metadata = value;
                int startIndex = metadata.IndexOf("**SBLINK_START");
                ArrayList list = new ArrayList();
                // Each pass cuts one segment from its start marker through the first end marker;
                // 12 is the end marker's length. E.g. a start at 10 and an end at 40 give a
                // 42-character segment.
                while (startIndex >= 0) {
                    int num2 = metadata.IndexOf("**SBLINK_END");
                    int length = (num2 + 12) - startIndex;
                    list.Add(metadata.Substring(startIndex, length));
                    metadata = metadata.Remove(startIndex, length);
                    startIndex = metadata.IndexOf("**SBLINK_START");
                }
                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(metadata));
                this.linkTextBox.LoadFile(stream, RichTextBoxStreamType.RichText);
                foreach (string str3 in list) {
                    string str;
                    int num4;
                    // The segment is read as: start marker plus one character, a first part, the
                    // text marker plus one character, a second part, then a space and the end
                    // marker. A segment with no text marker after index 0 is dropped.
                    startIndex = str3.IndexOf("**SBLINK_TEXT");
                    if (startIndex > 0) {
                        str = str3.Substring(15, startIndex - 15);
                        startIndex += 14;
                        num4 = str3.IndexOf(" **SBLINK_END");
                        string data = str3.Substring(startIndex, num4 - startIndex);
                        this.linkTextBox.method_3(data, str, this.linkTextBox.Text.Length - 1);
                    }
                }
            }
        }
    }
}
