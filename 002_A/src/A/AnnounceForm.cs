/*
 * Shows an announcement page inside an embedded WebView, in a small always-on-top tool window with
 * close, refresh and browser buttons. SetAnnounceInfo must run before the form loads, because
 * Load, both click handlers and the refresh all read announceInfo's URLs. A navigation request
 * whose address contains the string from KD.UN(47133) is cancelled in the WebView and passed to
 * IF.UN instead.
 */
using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;
using ZalriDor.Security.Client.Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
    public class AnnounceForm : Form
    {
        private QM buttonClose;
        private Microsoft.Toolkit.Forms.UI.Controls.WebView webView;
        private QM buttonRefresh;
        private QM buttonBrowser;
        private Container components = null;
        private AnnounceInfo announceInfo;

        public AnnounceForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing );
        }

        public void SetAnnounceInfo(AnnounceInfo info)
        {
            announceInfo = info;
        }

        /// <summary>
        /// Close is both AcceptButton and CancelButton, with DialogResult.OK, so Enter and Esc each
        /// dismiss the form with OK.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AnnounceForm));
            buttonClose = new QM();
            webView = new Microsoft.Toolkit.Forms.UI.Controls.WebView();
            buttonRefresh = new QM();
            buttonBrowser = new QM();
            ((System.ComponentModel.ISupportInitialize)(webView)).BeginInit();
            SuspendLayout();

            resources.ApplyResources(buttonClose, ((string)(KD.UN(7718))));
            buttonClose.BorderColor = Color.FromArgb(80, 80, 80);
            buttonClose.BorderRoundSize = 3;
            buttonClose.BorderThickness = 2;
            buttonClose.CheckBoxMode = false; 
            buttonClose.UN = false;
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.ForeColor = Color.Silver;
            buttonClose.HighlightColor = Color.FromArgb(50, 75, 100);
            buttonClose.Name = KD.UN(7718);
            buttonClose.PrimaryImage = null;
            buttonClose.SecondaryImage = null;
            resources.ApplyResources(webView, ((string)(KD.UN(47051))));
            webView.Name = KD.UN(47051);
            webView.NavigationStarting += new System.EventHandler<WebViewControlNavigationStartingEventArgs>(webView_NavigationStarting);
            resources.ApplyResources(buttonRefresh, ((string)(KD.UN(47068))));
            buttonRefresh.BorderColor = Color.FromArgb(80, 80, 80);
            buttonRefresh.BorderRoundSize = 3;
            buttonRefresh.BorderThickness = 2;
            buttonRefresh.CheckBoxMode = false;
            buttonRefresh.UN = false;
            buttonRefresh.ForeColor = Color.Silver;
            buttonRefresh.HighlightColor = Color.FromArgb(50, 75, 100);
            buttonRefresh.Name = KD.UN(47068);
            buttonRefresh.PrimaryImage = null;
            buttonRefresh.SecondaryImage = null;
            buttonRefresh.UseVisualStyleBackColor = false;
            buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            resources.ApplyResources(buttonBrowser, ((string)(KD.UN(47083))));
            buttonBrowser.BorderColor = Color.FromArgb(80, 80, 80);
            buttonBrowser.BorderRoundSize = 3;
            buttonBrowser.BorderThickness = 2;
            buttonBrowser.CheckBoxMode = false;
            buttonBrowser.UN = false;
            buttonBrowser.ForeColor = Color.Silver;
            buttonBrowser.HighlightColor = Color.FromArgb(50, 75, 100);
            buttonBrowser.Name = KD.UN(47083);
            buttonBrowser.PrimaryImage = null;
            buttonBrowser.SecondaryImage = null;
            buttonBrowser.UseVisualStyleBackColor = false;
            buttonBrowser.Click += new System.EventHandler(this.buttonBrowser_Click);
            AcceptButton = buttonClose;
            resources.ApplyResources(this, ((string)(KD.UN(466))));
            this.BackColor = Color.FromArgb(20, 20, 20);
            CancelButton = buttonClose;
            ControlBox = false;
            Controls.Add(buttonRefresh);
            Controls.Add(buttonBrowser);
            Controls.Add(webView);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = KD.UN(47104);
            ShowInTaskbar = false;
            TopMost = true;
            Load += new System.EventHandler(AnnounceForm_Load);
            ((System.ComponentModel.ISupportInitialize)(webView)).EndInit();
            ResumeLayout(false);

        }

        private void AnnounceForm_Load(object sender, System.EventArgs e)
        {
            // If navigating the WebView throws, the BrowserUrl is handed to EMN.UN together with
            // the parent, and the form closes.
            try
            {
                webView.Navigate(announceInfo.EmbeddedUrl);
            }
            catch
            {
                EMN.UN(Parent, announceInfo.BrowserUrl);
                Close();
            }
        }

        private void buttonBrowser_Click(object sender, EventArgs e)
        {
            IF.NN(this, announceInfo.BrowserUrl);
            Close();
        }

        private void buttonRefresh_Click(object sender, System.EventArgs e)
        {
            webView.Navigate(announceInfo.EmbeddedUrl);
        }

        private void webView_NavigationStarting(object sender, WebViewControlNavigationStartingEventArgs e)
        {
            if (e.Uri.AbsoluteUri.Contains(KD.UN(47133)))
            {
                // TopMost is dropped first, so the form stops staying above other windows before
                // the link is handed off.
                TopMost = false;
                IF.UN(this, e.Uri.AbsoluteUri);
                e.Cancel = true;
            }
        }
    }
}
