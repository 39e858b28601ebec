/*
 * Edits the localized names and details of one AddOnEntry, keyed by lower-cased language, in place
 * on the caller's object. The list view is rebuilt from LocalizedNames after each Add, Edit or
 * Remove. Every change is written to the entry at once rather than on closing, and the form has no
 * step that undoes it. LocalizedNames and LocalizedDetails are kept with matching keys, which Edit
 * relies on when it reads the details for a listed language.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs
{
	public class SoundLocalizedProductEditor : System.Windows.Forms.Form
	{
        /// <summary>
        /// The caller's entry itself, not a copy, so the caller sees every change made here.
        /// </summary>
        private AddOnEntry addOnEntry;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.ColumnHeader columnHeaderLanguage;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.Button buttonEdit;

		public SoundLocalizedProductEditor(AddOnEntry sfxItem)
		{
			InitializeComponent();
            addOnEntry = sfxItem;
		}


		private void SoundLocalizedProductEditor_Load(object sender, System.EventArgs e)
		{
            // Shown read-only for reference; this form never changes Name.
            textBoxName.Text = addOnEntry.Name;
            RefreshNameList();
		}

        private void RefreshNameList()
        {
            // Clearing and re-adding every pair keeps the list in step with LocalizedNames. Only
            // names are shown; details are not listed.
            listView1.Items.Clear();
            foreach (System.Collections.Generic.KeyValuePair<string, string> keyValuePair in this.addOnEntry.LocalizedNames)
            {
                string key = keyValuePair.Key;
                string value = keyValuePair.Value;
                ListViewItem value4 = new ListViewItem(key);
                // The name goes into the second column, which EditSelectedName reads back as
                // SubItems[1].
                value4.SubItems.Add(new ListViewItem.ListViewSubItem(value4, value));
                listView1.Items.Add(value4);
            }

        }


		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
            SoundEditLocalNameDialog sfxEditText = new SoundEditLocalNameDialog(string.Empty, string.Empty, string.Empty);
            if (DialogResult.OK == sfxEditText.ShowDialog(this))
            {
                // Keys are lower-cased before both the check and the add, so "EN" is rejected when
                // "en" already exists.
                if (addOnEntry.LocalizedNames.ContainsKey(sfxEditText.Language.ToLower()))
                {
                    MessageBox.Show("A localized name already exists for " + sfxEditText.Language);
                }
                else
                {
                    addOnEntry.LocalizedNames.Add(sfxEditText.Language.ToLower(), sfxEditText.LocalName);
                    // Details are stored under the same key so that EditSelectedName can look them
                    // up later.
                    addOnEntry.LocalizedDetails.Add(sfxEditText.Language.ToLower(), sfxEditText.LocalDetails);
                    RefreshNameList();
                }
            }
		}

        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            EditSelectedName();
        }

        private void EditSelectedName()
        {
            // Only the first selected row is edited; with none selected, nothing happens.
            if (listView1.SelectedItems.Count > 0)
            {
                ListViewItem listViewItem = listView1.SelectedItems[0];
                string text = listViewItem.Text;
                string text2 = listViewItem.SubItems[1].Text;
                // The indexer needs a details entry for every listed language, which Add provides.
                string info = addOnEntry.LocalizedDetails[text];
                SoundEditLocalNameDialog sfxEditText = new SoundEditLocalNameDialog(text, text2, info);
                if (DialogResult.OK == sfxEditText.ShowDialog(this))
                {
                    // The language returned by the dialog is ignored. Edits apply to the row's
                    // original key, so only the name and details change and a language cannot be
                    // renamed here.
                    if (addOnEntry.LocalizedNames.ContainsKey(text))
                    {
                        addOnEntry.LocalizedNames[text] = sfxEditText.LocalName;
                        addOnEntry.LocalizedDetails[text] = sfxEditText.LocalDetails;
                        RefreshNameList();
                    }
                }
            }
        }

        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                ListViewItem listViewItem = listView1.SelectedItems[0];
                string text = listViewItem.Text;
                if (addOnEntry.LocalizedNames.ContainsKey(text))
                {
                    addOnEntry.LocalizedNames.Remove(text);
                    // Details are removed only if present, so a language without details is still
                    // deleted without throwing.
                    if (addOnEntry.LocalizedDetails.ContainsKey(text))
                    {
                        addOnEntry.LocalizedDetails.Remove(text);
                    }
                    RefreshNameList();
                }
            }
        }
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labelName = new System.Windows.Forms.Label();
            textBoxName = new System.Windows.Forms.TextBox();
            listView1 = new System.Windows.Forms.ListView();
            columnHeaderLanguage = new System.Windows.Forms.ColumnHeader();
            columnHeaderName = new System.Windows.Forms.ColumnHeader();
            buttonAdd = new System.Windows.Forms.Button();
            buttonRemove = new System.Windows.Forms.Button();
            buttonEdit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            labelName.AutoSize = true;
            labelName.Location = new System.Drawing.Point(9, 12);
            labelName.Name = "labelName";
            labelName.Size = new System.Drawing.Size(75, 13);
            labelName.TabIndex = 0;
            labelName.Text = "Default Name:";
            // 
            // textBoxName
            // 
            textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            textBoxName.Location = new System.Drawing.Point(96, 9);
            textBoxName.Name = "textBoxName";
            textBoxName.ReadOnly = true;
            textBoxName.Size = new System.Drawing.Size(239, 20);
            textBoxName.TabIndex = 1;
            // 
            // listView1
            // 
            listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeaderLanguage,
            columnHeaderName});
            listView1.Location = new System.Drawing.Point(12, 35);
            listView1.Name = "listView1";
            listView1.Size = new System.Drawing.Size(323, 178);
            listView1.TabIndex = 2;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderLanguage
            // 
            columnHeaderLanguage.Text = "Language";
            columnHeaderLanguage.Width = 81;
            // 
            // columnHeaderName
            // 
            columnHeaderName.Text = "Name";
            columnHeaderName.Width = 226;
            // 
            // buttonAdd
            // 
            buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            buttonAdd.Location = new System.Drawing.Point(12, 219);
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new System.Drawing.Size(75, 23);
            buttonAdd.TabIndex = 3;
            buttonAdd.Text = "Add";
            buttonAdd.UseVisualStyleBackColor = true;
            buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            buttonRemove.Location = new System.Drawing.Point(177, 219);
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Size = new System.Drawing.Size(75, 23);
            buttonRemove.TabIndex = 4;
            buttonRemove.Text = "Remove";
            buttonRemove.UseVisualStyleBackColor = true;
            buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonEdit
            // 
            buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            buttonEdit.Location = new System.Drawing.Point(96, 219);
            buttonEdit.Name = "buttonEdit";
            buttonEdit.Size = new System.Drawing.Size(75, 23);
            buttonEdit.TabIndex = 5;
            buttonEdit.Text = "Edit";
            buttonEdit.UseVisualStyleBackColor = true;
            buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // SoundLocalizedProductEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(347, 269);
            this.Controls.Add(buttonEdit);
            this.Controls.Add(buttonRemove);
            this.Controls.Add(buttonAdd);
            this.Controls.Add(listView1);
            this.Controls.Add(textBoxName);
            this.Controls.Add(labelName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SoundLocalizedProductEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Localized SFX Product Editor";
            this.Load += new System.EventHandler(this.SoundLocalizedProductEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
            Loader.ResourceLoader.load_resources(this);

        }
        #endregion

    }

}
