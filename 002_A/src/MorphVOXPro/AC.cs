/*
 * Three Windows Forms dialogs: a topmost message box showing text and a logo, a yes/no/cancel
 * dialog with a help button, and an editor for a PackInfo's key/value table. The two message forms
 * are filled through the write-only Message and LogoImage properties before they are shown, and
 * the dialog returns its choice through DialogResult. The editor changes the PackInfo's KeyValue
 * dictionary in place, so every change is already on the caller's object with no confirm step.
 * After each change the list is rebuilt from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MorphVOXPro
{
    // MessageBox
    public class GlobalMessageBox : System.Windows.Forms.Form
    {
        Label _messageLabel;
        Label _titleLabel;
        PictureBox _logo;

        System.ComponentModel.Container components = null;

        public GlobalMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only and applied straight to the label, so it can be set at any time after
        /// construction.
        /// </summary>
        public string Message
        {
            set { this._messageLabel.Text = value; }
        }
        public Image LogoImage
        {
            set { this._logo.Image = value; }
        }
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalMessageBox));
            this._messageLabel = new System.Windows.Forms.Label();
            this._titleLabel = new System.Windows.Forms.Label();
            this._logo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._logo)).BeginInit();
            this.SuspendLayout();
            // 
            // _messageLabel
            // 
            resources.ApplyResources(this._messageLabel, "_messageLabel");
            this._messageLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._messageLabel.Name = "_messageLabel";
            // 
            // _titleLabel
            // 
            resources.ApplyResources(this._titleLabel, "_titleLabel");
            this._titleLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._titleLabel.Name = "_titleLabel";
            // 
            // _logo
            // 
            resources.ApplyResources(this._logo, "_logo");
            this._logo.BackColor = System.Drawing.Color.Black;
            this._logo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._logo.Name = "_logo";
            this._logo.TabStop = false;
            // 
            // GlobalMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this._logo);
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this._titleLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlobalMessageBox";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this._logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Centers the box over its parent each time it loads.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            this.CenterToParent();
        }
    }

    public class KeyPairForm : Form
    {
        /// <summary>
        /// PackInfo being edited. Its KeyValue dictionary is changed in place and is the only
        /// source the list is rebuilt from.
        /// </summary>
        PackInfo _pairs;
        System.ComponentModel.IContainer components = null;
        Label _label1;
        TextBox _name;
        ListView _pairList;
        Button _ok;
        Button _add;
        ColumnHeader _colKey;
        ColumnHeader _colValue;
        Button _edit;

        public KeyPairForm(PackInfo kv)
        {
            InitializeComponent();
            _pairs = kv;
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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._label1 = new System.Windows.Forms.Label();
            this._name = new System.Windows.Forms.TextBox();
            this._pairList = new System.Windows.Forms.ListView();
            this._colKey = new System.Windows.Forms.ColumnHeader();
            this._colValue = new System.Windows.Forms.ColumnHeader();
            this._ok = new System.Windows.Forms.Button();
            this._add = new System.Windows.Forms.Button();
            this._edit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _label1
            // 
            this._label1.AutoSize = true;
            this._label1.Location = new System.Drawing.Point(9, 12);
            this._label1.Name = "_label1";
            this._label1.Size = new System.Drawing.Size(78, 13);
            this._label1.TabIndex = 0;
            this._label1.Text = "User source file";
            // 
            // _name
            // 
            this._name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._name.Location = new System.Drawing.Point(96, 9);
            this._name.Name = "_name";
            this._name.ReadOnly = true;
            this._name.Size = new System.Drawing.Size(239, 20);
            this._name.TabIndex = 1;
            // 
            // _pairList
            // 
            this._pairList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._colKey,
            this._colValue});
            this._pairList.Location = new System.Drawing.Point(12, 35);
            this._pairList.Name = "_pairList";
            this._pairList.Size = new System.Drawing.Size(323, 178);
            this._pairList.TabIndex = 2;
            this._pairList.UseCompatibleStateImageBehavior = false;
            this._pairList.View = System.Windows.Forms.View.Details;
            // 
            // _colKey
            // 
            this._colKey.Text = "Item";
            this._colKey.Width = 81;
            // 
            // _colValue
            // 
            this._colValue.Text = "Value";
            this._colValue.Width = 226;
            // 
            // _ok
            // 
            this._ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._ok.Location = new System.Drawing.Point(12, 219);
            this._ok.Name = "_ok";
            this._ok.Size = new System.Drawing.Size(75, 23);
            this._ok.TabIndex = 3;
            this._ok.Text = "Add";
            this._ok.UseVisualStyleBackColor = true;
            this._ok.Click += new System.EventHandler(this.OnAdd);
            // 
            // _add
            // 
            this._add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._add.Location = new System.Drawing.Point(177, 219);
            this._add.Name = "_add";
            this._add.Size = new System.Drawing.Size(75, 23);
            this._add.TabIndex = 4;
            this._add.Text = "Delete";
            this._add.UseVisualStyleBackColor = true;
            this._add.Click += new System.EventHandler(this.OnDelete);
            // 
            // _edit
            // 
            this._edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._edit.Location = new System.Drawing.Point(96, 219);
            this._edit.Name = "_edit";
            this._edit.Size = new System.Drawing.Size(75, 23);
            this._edit.TabIndex = 5;
            this._edit.Text = "Edit";
            this._edit.UseVisualStyleBackColor = true;
            this._edit.Click += new System.EventHandler(this.OnEdit);
            // 
            // KeyPairForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(347, 269);
            this.Controls.Add(this._edit);
            this.Controls.Add(this._add);
            this.Controls.Add(this._ok);
            this.Controls.Add(this._pairList);
            this.Controls.Add(this._name);
            this.Controls.Add(this._label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KeyPairForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Key Pairs";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void OnLoad(object sender, EventArgs e)
        {
            _name.Text = _pairs.FileName;
            UpdateList();
        }

        /// <summary>
        /// Clears the ListView and refills it with one row per pair: the key as the row text and
        /// the value as the second column. Row order therefore follows the dictionary's enumeration
        /// order.
        /// </summary>
        void UpdateList()
        {
            _pairList.Items.Clear();
            foreach (KeyValuePair<string, string> kv in _pairs.KeyValue)
            {
                string key = kv.Key;
                string val = kv.Value;
                ListViewItem item = new ListViewItem(key);
                ListViewItem.ListViewSubItem valueItem = item.SubItems.Add(new ListViewItem.ListViewSubItem(item, val));
                ListViewItem items = _pairList.Items.Add(item);
            }
        }
        /// <summary>
        /// Keys are stored in lowercase. A key whose lowercase form already exists is refused with
        /// a message box and the dictionary stays unchanged; for example, adding "Name" when "name"
        /// exists.
        /// </summary>
        private void OnAdd(object sender, EventArgs e)
        {
            using (KeyPairItemForm form = new KeyPairItemForm(string.Empty, string.Empty))
            if (DialogResult.OK == form.ShowDialog(this))
            {
                if (_pairs.KeyValue.ContainsKey(form.Item.ToLower()))
                {
                    MessageBox.Show("The entry '" + form.Item);
                    return;
                }
                _pairs.KeyValue.Add(form.Item.ToLower(), form.Value);
                UpdateList();
            }
        }

        private void OnEdit(object sender, EventArgs e)
        {
            EditItem();
        }

        /// <summary>
        /// Works on the first selected row only and changes only its value. The form opens with the
        /// row's key, but the original key is kept, and nothing happens if that key is no longer in
        /// the dictionary.
        /// </summary>
        void EditItem()
        {
            if (_pairList.SelectedItems.Count > 0)
            {
                ListViewItem item = _pairList.SelectedItems[0];
                string key = item.Text;
                string val = item.SubItems[1].Text;
                using (KeyPairItemForm form = new KeyPairItemForm(key, val))
                if (DialogResult.OK == form.ShowDialog(this))
                {
                    if (_pairs.KeyValue.ContainsKey(key))
                    {
                        _pairs.KeyValue[key] = form.Value;
                        UpdateList();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first selected row's key from the dictionary and rebuilds the list; with no
        /// selection, nothing happens.
        /// </summary>
        private void OnDelete(object sender, EventArgs e)
        {
            if (_pairList.SelectedItems.Count > 0)
            {
                ListViewItem item = _pairList.SelectedItems[0];
                string key = item.Text;
                string val = item.SubItems[0].Text;
                if (_pairs.KeyValue.ContainsKey(key))
                {
                    _pairs.KeyValue.Remove(key);
                    UpdateList();
                }
            }
        }
    }

    // MessageBox
    public class GlobalDialog : System.Windows.Forms.Form
    {
        Button _no;
        Button _yes;
        Label _titleLabel;
        Label _promptLabel;
        Label _messageLabel;
        Button _cancel;
        PictureBox _logo;

        System.ComponentModel.Container components = null;

        public GlobalDialog()
        {
            InitializeComponent();
        }

        public string Message
        {
            set { this._messageLabel.Text = value; }
        }
        public Image LogoImage
        {
            set { this._logo.Image = value; }
        }

        /// <summary>
        /// Enables or disables only the Yes button; No and Cancel stay usable.
        /// </summary>
        public bool Mode
        {
            set { this._yes.Enabled = value; }
        }
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalDialog));
            this._no = new System.Windows.Forms.Button();
            this._yes = new System.Windows.Forms.Button();
            this._titleLabel = new System.Windows.Forms.Label();
            this._promptLabel = new System.Windows.Forms.Label();
            this._messageLabel = new System.Windows.Forms.Label();
            this._cancel = new System.Windows.Forms.Button();
            this._logo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._logo)).BeginInit();
            this.SuspendLayout();
            // 
            // _no
            // 
            resources.ApplyResources(this._no, "_no");
            this._no.DialogResult = System.Windows.Forms.DialogResult.No;
            this._no.Name = "_no";
            this._no.Click += new System.EventHandler(this.OnNo);
            // 
            // _yes
            // 
            resources.ApplyResources(this._yes, "_yes");
            this._yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this._yes.Name = "_yes";
            this._yes.Click += new System.EventHandler(this.OnYes);
            // 
            // _titleLabel
            // 
            resources.ApplyResources(this._titleLabel, "_titleLabel");
            this._titleLabel.Name = "_titleLabel";
            // 
            // _promptLabel
            // 
            resources.ApplyResources(this._promptLabel, "_promptLabel");
            this._promptLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._promptLabel.Name = "_promptLabel";
            // 
            // _messageLabel
            // 
            resources.ApplyResources(this._messageLabel, "_messageLabel");
            this._messageLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._messageLabel.Name = "_messageLabel";
            // 
            // _cancel
            // 
            resources.ApplyResources(this._cancel, "_cancel");
            this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancel.Name = "_cancel";
            this._cancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // _logo
            // 
            resources.ApplyResources(this._logo, "_logo");
            this._logo.BackColor = System.Drawing.Color.Black;
            this._logo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._logo.Name = "_logo";
            this._logo.TabStop = false;
            // 
            // GlobalDialog
            // 
            this.AcceptButton = this._cancel;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._cancel;
            this.Controls.Add(this._logo);
            this.Controls.Add(this._cancel);
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this._promptLabel);
            this.Controls.Add(this._titleLabel);
            this.Controls.Add(this._yes);
            this.Controls.Add(this._no);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlobalDialog";
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelp);
            ((System.ComponentModel.ISupportInitialize)(this._logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Each button sets DialogResult explicitly and closes, so ShowDialog returns Yes, No or
        /// Cancel. Cancel is both the AcceptButton and the CancelButton, so Enter and Escape both
        /// choose it.
        /// </summary>
        private void OnYes(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void OnNo(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Marks the request handled once the help window is shown, so it is not passed on any
        /// further.
        /// </summary>
        private void OnHelp(object sender, HelpEventArgs hlpevent)
        {
            HelpWindow.Display(this, Properties.Resources.GLOBAL_DIALOG_HELP);
            hlpevent.Handled = true;
        }
    }
}
