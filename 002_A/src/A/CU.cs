/*
 * Shows one preset's read-only name and lets the user add, edit and remove entries in its
 * LocalizedPresetNames dictionary, which maps a language key to a name. The constructor stores the
 * preset, and the Load handler fills the name box and the list. Each button handler either opens a
 * KU dialog or acts on the selected row, writes straight into the preset's dictionary, and then
 * rebuilds the list with RefreshNameList so the rows match the dictionary after each change.
 */
using ZalriDor.VoiceMorph;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
    public class CU : Form
    {
        /// <summary>
        /// Changes go into this object's dictionary at once, not when the form closes.
        /// </summary>
        private PresetItem presetItem;

        private IContainer components;

        private Label presetNameLabel;

        private TextBox presetNameTextBox;

        private ListView localizedNamesListView;

        private Button addButton;

        private Button removeButton;

        private ColumnHeader languageColumnHeader;

        private ColumnHeader nameColumnHeader;

        private Button editButton;

        public CU(PresetItem preset)
        {
            this.InitializeComponent();
            // Set after InitializeComponent, which is safe because the preset is first read in
            // FormLoad, after the form is shown.
            this.presetItem = preset;
        }

        private void FormLoad(object sender, EventArgs e)
        {
            this.presetNameTextBox.Text = this.presetItem.PresetName;
            this.RefreshNameList();
        }

        private void RefreshNameList()
        {
            // Clearing first keeps repeated refreshes from duplicating rows; row order follows the
            // dictionary's enumeration.
            this.localizedNamesListView.Items.Clear();
            foreach (KeyValuePair<string, string> current in this.presetItem.LocalizedPresetNames)
            {
                string language = current.Key;
                string name = current.Value;
                ListViewItem item = new ListViewItem(language);
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, name));
                this.localizedNamesListView.Items.Add(item);
            }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            A.KU ku = new A.KU(string.Empty, string.Empty);
            if (DialogResult.OK == ku.ShowDialog(this))
            {
                // Lowercasing makes "EN" and "en" the same key, so an existing "en" blocks adding
                // "EN", while the message shows "EN" as typed.
                string key = ku.MY.ToLower();
                if (this.presetItem.LocalizedPresetNames.ContainsKey(key))
                {
                    MessageBox.Show(SJ.MY(6100) + ku.MY);
                    return;
                }
                this.presetItem.LocalizedPresetNames.Add(key, ku.YY);
                this.RefreshNameList();
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            this.EditSelectedName();
        }

        private void EditSelectedName()
        {
            if (this.localizedNamesListView.SelectedItems.Count > 0)
            {
                ListViewItem selected = this.localizedNamesListView.SelectedItems[0];
                string text = selected.Text;
                // Index 1 exists because RefreshNameList gives every row exactly one subitem.
                string text2 = selected.SubItems[1].Text;
                A.KU ku = new A.KU(text, text2);
                if (DialogResult.OK == ku.ShowDialog(this))
                {
                    // Only the name under the row's original key is updated; a changed key from
                    // the dialog is not applied.
                    if (this.presetItem.LocalizedPresetNames.ContainsKey(text))
                    {
                        this.presetItem.LocalizedPresetNames[text] = ku.YY;
                        this.RefreshNameList();
                    }
                }
            }
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            // Acts only on the first selected row; with none selected, nothing happens.
            if (this.localizedNamesListView.SelectedItems.Count > 0)
            {
                ListViewItem selected = this.localizedNamesListView.SelectedItems[0];
                string text = selected.Text;
                if (this.presetItem.LocalizedPresetNames.ContainsKey(text))
                {
                    this.presetItem.LocalizedPresetNames.Remove(text);
                    this.RefreshNameList();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.presetNameLabel = new Label();
            this.presetNameTextBox = new TextBox();
            this.localizedNamesListView = new ListView();
            this.addButton = new Button();
            this.removeButton = new Button();
            this.languageColumnHeader = new ColumnHeader();
            this.nameColumnHeader = new ColumnHeader();
            this.editButton = new Button();
            base.SuspendLayout();
            this.presetNameLabel.AutoSize = true;
            this.presetNameLabel.Location = new Point(9, 12);
            this.presetNameLabel.Name = SJ.MY(3336);
            this.presetNameLabel.Size = new Size(75, 13);
            this.presetNameLabel.TabIndex = 0;
            this.presetNameLabel.Text = SJ.MY(6173);
            this.presetNameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.presetNameTextBox.Location = new Point(96, 9);
            this.presetNameTextBox.Name = SJ.MY(5852);
            this.presetNameTextBox.ReadOnly = true;
            this.presetNameTextBox.Size = new Size(239, 20);
            this.presetNameTextBox.TabIndex = 1;
            this.localizedNamesListView.Columns.AddRange(new ColumnHeader[]
            {
                this.languageColumnHeader,
                this.nameColumnHeader
            });
            this.localizedNamesListView.Location = new Point(12, 35);
            this.localizedNamesListView.Name = SJ.MY(6200);
            this.localizedNamesListView.Size = new Size(323, 178);
            this.localizedNamesListView.TabIndex = 2;
            this.localizedNamesListView.UseCompatibleStateImageBehavior = false;
            this.localizedNamesListView.View = View.Details;
            this.addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addButton.Location = new Point(12, 219);
            this.addButton.Name = SJ.MY(6236);
            this.addButton.Size = new Size(75, 23);
            this.addButton.TabIndex = 3;
            this.addButton.Text = SJ.MY(6255);
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new EventHandler(this.AddButton_Click);
            this.removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.removeButton.Location = new Point(177, 219);
            this.removeButton.Name = SJ.MY(6262);
            this.removeButton.Size = new Size(75, 23);
            this.removeButton.TabIndex = 4;
            this.removeButton.Text = SJ.MY(6287);
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new EventHandler(this.RemoveButton_Click);
            this.languageColumnHeader.Text = SJ.MY(6219);
            this.languageColumnHeader.Width = 81;
            this.nameColumnHeader.Text = SJ.MY(4971);
            this.nameColumnHeader.Width = 226;
            this.editButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.editButton.Location = new Point(96, 219);
            this.editButton.Name = SJ.MY(6300);
            this.editButton.Size = new Size(75, 23);
            this.editButton.TabIndex = 5;
            this.editButton.Text = SJ.MY(6321);
            this.editButton.UseVisualStyleBackColor = true;
            this.editButton.Click += new EventHandler(this.EditButton_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(347, 269);
            base.Controls.Add(this.editButton);
            base.Controls.Add(this.removeButton);
            base.Controls.Add(this.addButton);
            base.Controls.Add(this.localizedNamesListView);
            base.Controls.Add(this.presetNameTextBox);
            base.Controls.Add(this.presetNameLabel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = SJ.MY(62613);
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = SJ.MY(62664);
            base.Load += new EventHandler(this.FormLoad);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
