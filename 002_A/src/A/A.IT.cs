/*
 * Lets the user view and pick the folder stored in AppPreferences.Instance.TempDir, through a text
 * box and a folder browser. OnLoad fills the text box from the stored value, and OnBrowse replaces
 * the text with a chosen folder. DoPersist, the IPrefUI method, writes the text back only when it
 * names an existing directory, so nothing is stored until DoPersist is called.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.QuickFX;

namespace A
{
    /// <summary>
    /// General Special Recording prefs
    /// </summary>
    public class PrefsRecordingFolderControl : System.Windows.Forms.UserControl, IPrefUI
    {
        private System.Windows.Forms.GroupBox _mhUTGroupBoxSPDefault;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox _mhIUTextBoxSPDefaultDir;
        System.Windows.Forms.Button _mhIUBrowse;
        private System.Windows.Forms.FolderBrowserDialog _mhFolderBrowserDialog;
        private System.ComponentModel.Container components = null;

        public PrefsRecordingFolderControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrefsRecordingFolderControl));
			this._mhUTGroupBoxSPDefault = new System.Windows.Forms.GroupBox();
			this._mhIUBrowse = new System.Windows.Forms.Button();
			this._mhIUTextBoxSPDefaultDir = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this._mhFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this._mhUTGroupBoxSPDefault.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mhUTGroupBoxSPDefault
			// 
			resources.ApplyResources(this._mhUTGroupBoxSPDefault, "_mhUTGroupBoxSPDefault");
			this._mhUTGroupBoxSPDefault.Controls.Add(this._mhIUBrowse);
			this._mhUTGroupBoxSPDefault.Controls.Add(this._mhIUTextBoxSPDefaultDir);
			this._mhUTGroupBoxSPDefault.Controls.Add(this.label2);
			this._mhUTGroupBoxSPDefault.Controls.Add(this.label14);
			this._mhUTGroupBoxSPDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._mhUTGroupBoxSPDefault.Name = "_mhUTGroupBoxSPDefault";
			this._mhUTGroupBoxSPDefault.TabStop = false;
			// 
			// _mhIUBrowse
			// 
			resources.ApplyResources(this._mhIUBrowse, "_mhIUBrowse");
			this._mhIUBrowse.Name = "_mhIUBrowse";
			this._mhIUBrowse.Click += new System.EventHandler(this.OnBrowse);
			// 
			// _mhIUTextBoxSPDefaultDir
			// 
			resources.ApplyResources(this._mhIUTextBoxSPDefaultDir, "_mhIUTextBoxSPDefaultDir");
			this._mhIUTextBoxSPDefaultDir.Name = "_mhIUTextBoxSPDefaultDir";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Name = "label2";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.BackColor = System.Drawing.Color.Black;
			this.label14.ForeColor = System.Drawing.Color.White;
			this.label14.Name = "label14";
			// 
			// _mhFolderBrowserDialog
			// 
			resources.ApplyResources(this._mhFolderBrowserDialog, "_mhFolderBrowserDialog");
			// 
			// IT
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._mhUTGroupBoxSPDefault);
			this.Name = "IT";
			this.Load += new System.EventHandler(this.OnLoad);
			this._mhUTGroupBoxSPDefault.ResumeLayout(false);
			this._mhUTGroupBoxSPDefault.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

        #region IPrefUI Members

        public bool DoPersist()
        {
            bool bRet = false;
            // A path that does not exist, including an empty text box, leaves TempDir unchanged
            // and makes the method return false.
            if (System.IO.Directory.Exists(_mhIUTextBoxSPDefaultDir.Text))
            {
                AppPreferences.Instance.TempDir =
                    _mhIUTextBoxSPDefaultDir.Text;

                bRet = true;
            }

            return bRet;
        }
        #endregion

        private void OnLoad(object mh, System.EventArgs mhEventArgs)
        {
            string strPath = AppPreferences.Instance.TempDir;

            // A stored value that is null, empty or names a missing directory makes
            // Directory.Exists return false, so the box starts with the system temp path instead.
            if (!Directory.Exists(strPath))
            {
                strPath = System.IO.Path.GetTempPath();
            }

            _mhIUTextBoxSPDefaultDir.Text = strPath ;
        }

        /// <summary>
        /// let user change the special recording output path
        /// </summary>
        private void OnBrowse(object mh, System.EventArgs mhEventArgs)
        {
            // Cancelling the dialog keeps the current text; nothing is stored until DoPersist
            // runs.
            if (DialogResult.OK == _mhFolderBrowserDialog.ShowDialog(this))
            {
                _mhIUTextBoxSPDefaultDir.Text = _mhFolderBrowserDialog.SelectedPath;
            }
        }
    }
}
