/*
 * Lets the user view and edit the alias-to-description dictionary of one content pack. The form
 * keeps the ContentPackInfo it was given, shows its pack name read-only, and lists one row per
 * alias with its description. Add, Edit and Remove each change mPackInfo.Aliases directly and then
 * rebuild the whole list from that dictionary, so the ListView only mirrors it and holds no state
 * of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using ZalriDor.MorphVOXPro.Resources;

namespace ZalriDor.MorphVOXPro
{
	public class AliasListForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set in the constructor and read by Load and every button handler, so it must not be
		/// null.
		/// </summary>
		private MorphUtils.ContentPackInfo mPackInfo;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label mPackNameLabel;
		private System.Windows.Forms.TextBox mPackNameText;
		private System.Windows.Forms.ListView mAliasList;
		private System.Windows.Forms.Button mAddButton;
		private System.Windows.Forms.Button mRemoveButton;
		private System.Windows.Forms.ColumnHeader mAliasColumn;
		private System.Windows.Forms.ColumnHeader mDescriptionColumn;
		private System.Windows.Forms.Button mEditButton;

		public AliasListForm(MorphUtils.ContentPackInfo packInfo)
		{
			this.InitializeComponent();
			this.mPackInfo = packInfo;
		}

		private void AliasListForm_Load(object sender, System.EventArgs e)
		{
			this.mPackNameText.Text = this.mPackInfo.PackName;
			this.FillAliasList();
		}

		/// <summary>
		/// Clearing first keeps rows from doubling on each refresh. Row order follows the
		/// dictionary's enumeration order. Sub-item 1 of each row holds the description that
		/// EditSelectedAlias reads back.
		/// </summary>
		private void FillAliasList()
		{
			this.mAliasList.Items.Clear();
			foreach (KeyValuePair<string, string> alias in this.mPackInfo.Aliases)
			{
				ListViewItem item = new ListViewItem(alias.Key);
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, alias.Value));
				this.mAliasList.Items.Add(item);
			}
		}

		private void AddButton_Click(object sender, System.EventArgs e)
		{
			using (AliasEntryForm entry = new AliasEntryForm(string.Empty, string.Empty))
			if (DialogResult.OK == entry.ShowDialog(this))
			{
				// Keys are stored lower-cased, so adding "Bob" when "bob" exists is rejected,
				// while the message still shows the text as typed.
				string key = entry.Alias.ToLower();
				if (this.mPackInfo.Aliases.ContainsKey(key))
				{
					MessageBox.Show("This alias already exists: " + entry.Alias);
					return;
				}
				this.mPackInfo.Aliases.Add(key, entry.Description);
				this.FillAliasList();
			}
		}

		private void EditButton_Click(object sender, System.EventArgs e)
		{
			this.EditSelectedAlias();
		}

		/// <summary>
		/// Acts only on the first selected row and does nothing with no selection. The key comes
		/// from the row text, so only the description can change. If that key is no longer in the
		/// dictionary, the new description is dropped without a message.
		/// </summary>
		private void EditSelectedAlias()
		{
			if (this.mAliasList.SelectedItems.Count > 0)
			{
				ListViewItem item = this.mAliasList.SelectedItems[0];
				string alias = item.Text;
				string description = item.SubItems[1].Text;
				using (AliasEntryForm entry = new AliasEntryForm(alias, description))
				if (DialogResult.OK == entry.ShowDialog(this))
				{
					if (this.mPackInfo.Aliases.ContainsKey(alias))
					{
						this.mPackInfo.Aliases[alias] = entry.Description;
						this.FillAliasList();
					}
				}
			}
		}

		/// <summary>
		/// Removes the first selected row's alias. With nothing selected, or a key no longer
		/// present, it does nothing.
		/// </summary>
		private void RemoveButton_Click(object sender, System.EventArgs e)
		{
			if (this.mAliasList.SelectedItems.Count > 0)
			{
				ListViewItem item = this.mAliasList.SelectedItems[0];
				string alias = item.Text;
				if (this.mPackInfo.Aliases.ContainsKey(alias))
				{
					this.mPackInfo.Aliases.Remove(alias);
					this.FillAliasList();
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.mPackNameLabel = new System.Windows.Forms.Label();
			this.mPackNameText = new System.Windows.Forms.TextBox();
			this.mAliasList = new System.Windows.Forms.ListView();
			this.mAliasColumn = new System.Windows.Forms.ColumnHeader();
			this.mDescriptionColumn = new System.Windows.Forms.ColumnHeader();
			this.mAddButton = new System.Windows.Forms.Button();
			this.mRemoveButton = new System.Windows.Forms.Button();
			this.mEditButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mPackNameLabel
			// 
			this.mPackNameLabel.AutoSize = true;
			this.mPackNameLabel.Location = new System.Drawing.Point(9, 12);
			this.mPackNameLabel.Name = "mPackNameLabel";
			this.mPackNameLabel.Size = new System.Drawing.Size(78, 13);
			this.mPackNameLabel.TabIndex = 0;
			this.mPackNameLabel.Text = "Pack name:";
			// 
			// mPackNameText
			// 
			this.mPackNameText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.mPackNameText.Location = new System.Drawing.Point(96, 9);
			this.mPackNameText.Name = "mPackNameText";
			this.mPackNameText.ReadOnly = true;
			this.mPackNameText.Size = new System.Drawing.Size(239, 20);
			this.mPackNameText.TabIndex = 1;
			// 
			// mAliasList
			// 
			this.mAliasList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.mAliasColumn,
				this.mDescriptionColumn});
			this.mAliasList.Location = new System.Drawing.Point(12, 35);
			this.mAliasList.Name = "mAliasList";
			this.mAliasList.Size = new System.Drawing.Size(323, 178);
			this.mAliasList.TabIndex = 2;
			this.mAliasList.UseCompatibleStateImageBehavior = false;
			this.mAliasList.View = System.Windows.Forms.View.Details;
			// 
			// mAliasColumn
			// 
			this.mAliasColumn.Text = "Alias";
			this.mAliasColumn.Width = 81;
			// 
			// mDescriptionColumn
			// 
			this.mDescriptionColumn.Text = "Description";
			this.mDescriptionColumn.Width = 226;
			// 
			// mAddButton
			// 
			this.mAddButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mAddButton.Location = new System.Drawing.Point(12, 219);
			this.mAddButton.Name = "mAddButton";
			this.mAddButton.Size = new System.Drawing.Size(75, 23);
			this.mAddButton.TabIndex = 3;
			this.mAddButton.Text = "Add";
			this.mAddButton.UseVisualStyleBackColor = true;
			this.mAddButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// mRemoveButton
			// 
			this.mRemoveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mRemoveButton.Location = new System.Drawing.Point(177, 219);
			this.mRemoveButton.Name = "mRemoveButton";
			this.mRemoveButton.Size = new System.Drawing.Size(75, 23);
			this.mRemoveButton.TabIndex = 4;
			this.mRemoveButton.Text = "Remove";
			this.mRemoveButton.UseVisualStyleBackColor = true;
			this.mRemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
			// 
			// mEditButton
			// 
			this.mEditButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mEditButton.Location = new System.Drawing.Point(96, 219);
			this.mEditButton.Name = "mEditButton";
			this.mEditButton.Size = new System.Drawing.Size(75, 23);
			this.mEditButton.TabIndex = 5;
			this.mEditButton.Text = "Edit";
			this.mEditButton.UseVisualStyleBackColor = true;
			this.mEditButton.Click += new System.EventHandler(this.EditButton_Click);
			// 
			// AliasListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(347, 269);
			this.Controls.Add(this.mEditButton);
			this.Controls.Add(this.mRemoveButton);
			this.Controls.Add(this.mAddButton);
			this.Controls.Add(this.mAliasList);
			this.Controls.Add(this.mPackNameText);
			this.Controls.Add(this.mPackNameLabel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AliasListForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Aliases";
			this.Load += new System.EventHandler(this.AliasListForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
