/*
 * Lets the user keep per-language names and descriptions on one sound effect item, writing every
 * change straight into that item's LocalizedNames and LocalizedDescriptions dictionaries, which
 * share the same language keys. Add, Edit and Remove each use a EntryDialog or the
 * list selection, change both dictionaries together, then call RefreshList to rebuild the rows
 * from LocalizedNames. The Load event fills the read-only default name and builds the first list.
 */
namespace Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using A;

    public class SoundLocalizedNameEditor : Form
    {
        private IContainer components;
        private Label labelName;
        /// <summary>
        /// Every handler reads and writes this item's dictionaries directly; the form has no
        /// separate working copy and no commit step.
        /// </summary>
        private SoundEffect soundEffectItem;
        private ListView listView1;
        private TextBox textBoxName;
        private Button buttonAdd;
        private Button buttonRemove;
        private ColumnHeader columnHeaderLanguage;
        private ColumnHeader columnHeaderName;
        private Button buttonEdit;

        public SoundLocalizedNameEditor(SoundEffect sfxItem)
        {
            this.InitializeComponent();
            this.soundEffectItem = sfxItem;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Empty strings open a blank dialog for a new entry.
            EntryDialog dialog = new EntryDialog(string.Empty, string.Empty, string.Empty);
            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                // Keys are stored lowercased, so "EN" and "en" count as the same language. A
                // duplicate stops here with a message, and nothing is changed.
                if (this.soundEffectItem.LocalizedNames.ContainsKey(dialog.EntryName.ToLower()))
                {
                    MessageBox.Show("A localized name already exists for " + dialog.EntryName);
                    return;
                }
                // The name and the description are added under the same key, which keeps both
                // dictionaries in step so EditSelected can later look up the description by that
                // key.
                this.soundEffectItem.LocalizedNames.Add(dialog.EntryName.ToLower(), dialog.EntryValue);
                this.soundEffectItem.LocalizedDescriptions.Add(dialog.EntryName.ToLower(), dialog.EntryDescription);
                this.RefreshList();
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            this.EditSelected();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count > 0)
            {
                // Only the first selected row is used. The row's text is the stored key, because
                // RefreshList builds each row from a key.
                ListViewItem selectedItem = this.listView1.SelectedItems[0];
                string language = selectedItem.Text;
                if (this.soundEffectItem.LocalizedNames.ContainsKey(language))
                {
                    this.soundEffectItem.LocalizedNames.Remove(language);
                    // The description is removed only if it is present, so a name that has no
                    // description is still removed.
                    if (this.soundEffectItem.LocalizedDescriptions.ContainsKey(language))
                    {
                        this.soundEffectItem.LocalizedDescriptions.Remove(language);
                    }
                    this.RefreshList();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires the Click and Load handlers. The form is first filled by
        /// the Load handler, so it depends on this wiring.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.textBoxName = new TextBox();
            this.listView1 = new ListView();
            this.columnHeaderLanguage = new ColumnHeader();
            this.columnHeaderName = new ColumnHeader();
            this.buttonAdd = new Button();
            this.buttonRemove = new Button();
            this.buttonEdit = new Button();
            base.SuspendLayout();
            this.labelName.AutoSize = true;
            this.labelName.Location = new Point(9, 12);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(0x4b, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Default Name:";
            this.textBoxName.Anchor = AnchorStyles.Right | (AnchorStyles.Left | AnchorStyles.Top);
            this.textBoxName.Location = new Point(0x60, 9);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new Size(0xef, 20);
            this.textBoxName.TabIndex = 1;
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.columnHeaderLanguage, this.columnHeaderName });
            this.listView1.Location = new Point(12, 0x23);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(0x143, 0xb2);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.columnHeaderLanguage.Text = "Language";
            this.columnHeaderLanguage.Width = 0x51;
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 0xe2;
            this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonAdd.Location = new Point(12, 0xdb);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(0x4b, 0x17);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonRemove.Location = new Point(0xb1, 0xdb);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(0x4b, 0x17);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            this.buttonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonEdit.Location = new Point(0x60, 0xdb);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new Size(0x4b, 0x17);
            this.buttonEdit.TabIndex = 5;
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x15b, 0x10d);
            base.Controls.Add(this.buttonEdit);
            base.Controls.Add(this.buttonRemove);
            base.Controls.Add(this.buttonAdd);
            base.Controls.Add(this.listView1);
            base.Controls.Add(this.textBoxName);
            base.Controls.Add(this.labelName);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SoundLocalizedNameEditor";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "Localized SFX  Editor";
            base.Load += new EventHandler(this.SoundLocalizedNameEditor_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
            Loader.ResourceLoader.load_resources(this);
        }

        private void RefreshList()
        {
            // Rebuilds every row from LocalizedNames, so the list always shows that dictionary's
            // current contents. Row order follows the dictionary's enumeration, and descriptions
            // are not shown.
            this.listView1.Items.Clear();
            Dictionary<string, string>.Enumerator enumerator = this.soundEffectItem.LocalizedNames.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string language = enumerator.Current.Key;
                string name = enumerator.Current.Value;
                ListViewItem item = new ListViewItem(language);
                // The second column holds the name, which EditSelected reads back as SubItems[1].
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, name));
                this.listView1.Items.Add(item);
            }
        }

        private void EditSelected()
        {
            if (this.listView1.SelectedItems.Count > 0)
            {
                ListViewItem selectedItem = this.listView1.SelectedItems[0];
                string language = selectedItem.Text;
                string name = selectedItem.SubItems[1].Text;
                // Looks up the description by the same key; a name stored without a description
                // starts with an empty one.
                string description = this.soundEffectItem.LocalizedDescriptions.ContainsKey(language) ? this.soundEffectItem.LocalizedDescriptions[language] : string.Empty;
                EntryDialog dialog = new EntryDialog(language, name, description);
                // Only the name and description are written back. The language key never changes
                // here, whatever the dialog returns in EntryName, and the ContainsKey check skips
                // the update if the entry is gone.
                if ((DialogResult.OK == dialog.ShowDialog(this)) && this.soundEffectItem.LocalizedNames.ContainsKey(language))
                {
                    this.soundEffectItem.LocalizedNames[language] = dialog.EntryValue;
                    this.soundEffectItem.LocalizedDescriptions[language] = dialog.EntryDescription;
                    this.RefreshList();
                }
            }
        }

        private void SoundLocalizedNameEditor_Load(object sender, EventArgs e)
        {
            // Puts the item's Name into the read-only box before the list is first built.
            this.textBoxName.Text = this.soundEffectItem.Name;
            this.RefreshList();
        }
    }
}
