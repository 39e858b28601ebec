/*
 * A dialog that edits the per-language product names and descriptions of one BackgroundItem,
 * working directly on that item's LocalizedProductName and LocalizedProductDesc. On load it shows
 * the default product name read-only and lists each language with its name. Add, Edit and Remove
 * change both dictionaries under the same language key, then rebuild the list from the dictionary.
 * The item must come through the constructor, since the Load handler reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using A;

namespace Dialogs
{
    public class BackLocalizedProductEditor : Form
    {
        #region Constructors

        public BackLocalizedProductEditor(BackgroundItem backItem)
        {
            this.InitializeComponent();
            // Set before the form is shown, so the Load handler can read it.
            this.backgroundItem = backItem;
        }

        #endregion Constructors

        #region Methods

        private void BackLocalizedProductEditor_Load(object sender, EventArgs e)
        {
            this.textBoxName.Text = this.backgroundItem.ProductName;
            this.RefreshList();
        }

        private void RefreshList()
        {
            // The list is rebuilt from scratch so that after each change it matches the dictionary
            // exactly.
            this.listView1.Items.Clear();
            // Only names are shown; descriptions are looked up by key when a row is edited.
            foreach (KeyValuePair<string, string> pair in this.backgroundItem.LocalizedProductName)
            {
                string key = pair.Key;
                string name = pair.Value;
                ListViewItem itemSource = new ListViewItem(key);
                itemSource.SubItems.Add(new ListViewItem.ListViewSubItem(itemSource, name));
                this.listView1.Items.Add(itemSource);
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            EntryDialog editor = new EntryDialog(string.Empty, string.Empty, string.Empty);
            if (DialogResult.OK == editor.ShowDialog(this))
            {
                // Keys are stored in lower case, so "EN" and "en" count as the same language; a
                // repeat only shows a message and nothing is added.
                if (this.backgroundItem.LocalizedProductName.ContainsKey(editor.EntryName.ToLower()))
                {
                    MessageBox.Show("A localized name already exists for " + editor.EntryName);
                }
                else
                {
                    this.backgroundItem.LocalizedProductName.Add(editor.EntryName.ToLower(), editor.EntryValue);
                    this.backgroundItem.LocalizedProductDesc.Add(editor.EntryName.ToLower(), editor.EntryDescription);
                    this.RefreshList();
                }
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            this.EditSelected();
        }

        private void EditSelected()
        {
            if (this.listView1.SelectedItems.Count > 0)
            {
                // Only the first selected row is edited.
                ListViewItem selItem = this.listView1.SelectedItems[0];
                string key = selItem.Text;
                string name = selItem.SubItems[1].Text;
                // The list does not hold descriptions, so this one is read from the dictionary
                // under the row's key; a name stored without a description starts with an empty one.
                string desc = this.backgroundItem.LocalizedProductDesc.ContainsKey(key) ? this.backgroundItem.LocalizedProductDesc[key] : string.Empty;
                EntryDialog editor = new EntryDialog(key, name, desc);
                // The row's original key is used, so a language changed in the dialog is ignored
                // and only name and description are replaced; the ContainsKey check skips the
                // write if that key is no longer present.
                if ((DialogResult.OK == editor.ShowDialog(this)) && this.backgroundItem.LocalizedProductName.ContainsKey(key))
                {
                    this.backgroundItem.LocalizedProductName[key] = editor.EntryValue;
                    this.backgroundItem.LocalizedProductDesc[key] = editor.EntryDescription;
                    this.RefreshList();
                }
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count > 0)
            {
                ListViewItem item = this.listView1.SelectedItems[0];
                string key = item.Text;
                if (this.backgroundItem.LocalizedProductName.ContainsKey(key))
                {
                    this.backgroundItem.LocalizedProductName.Remove(key);
                    // The description is removed only if present, so a name stored without a
                    // description can still be removed.
                    if (this.backgroundItem.LocalizedProductDesc.ContainsKey(key))
                    {
                        this.backgroundItem.LocalizedProductDesc.Remove(key);
                    }
                    this.RefreshList();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods

        #region Fields
        /// <summary>
        /// The caller's object itself, not a copy: every change is visible to the caller at once,
        /// and closing the dialog does not undo it.
        /// </summary>
        private BackgroundItem backgroundItem;
        private IContainer components;
        private Label labelName;
        private TextBox textBoxName;
        private ListView listView1;
        private Button buttonAdd;
        private Button buttonRemove;
        private ColumnHeader columnLanguage;
        private ColumnHeader columnName;
        private Button buttonEdit;
        #endregion Fields

        /// <summary>
        /// Fixed dialog layout with Add, Edit and Remove buttons below the two-column list; the
        /// Load handler that fills the list is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.textBoxName = new TextBox();
            this.listView1 = new ListView();
            this.columnLanguage = new ColumnHeader();
            this.columnName = new ColumnHeader();
            this.buttonAdd = new Button();
            this.buttonRemove = new Button();
            this.buttonEdit = new Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new Point(9, 12);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(0x4b, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Default Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.textBoxName.Location = new Point(0x60, 9);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new Size(0xef, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.columnLanguage, this.columnName });
            this.listView1.Location = new Point(12, 0x23);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(0x143, 0xb2);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            // 
            // columnLanguage
            // 
            this.columnLanguage.Text = "Language";
            this.columnLanguage.Width = 0x51;
            // 
            // columnName
            // 
            this.columnName.Text = "Name";
            this.columnName.Width = 0xe2;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonAdd.Location = new Point(12, 0xdb);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(0x4b, 0x17);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonRemove.Location = new Point(0xb1, 0xdb);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(0x4b, 0x17);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonEdit.Location = new Point(0x60, 0xdb);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new Size(0x4b, 0x17);
            this.buttonEdit.TabIndex = 5;
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
            // 
            // BackLocalizedProductEditor
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(0x153, 0x10d);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackLocalizedProductEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Localized Background Product Editor";
            this.Load += new EventHandler(this.BackLocalizedProductEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
            Loader.ResourceLoader.load_resources(this);

        }
    }
}
