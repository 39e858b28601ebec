/*
 * Dialog that lists installed voice packs and lets the user add, edit or delete them. On load,
 * RefreshPacks fills the list box from the CE.UN.UN groups, and it runs again after each edit or
 * delete. Adding a pack copies the chosen file and image into the directory returned by
 * CE.UN.UN(CE.UE.NN, false), then stores the new pack as Item. Changed is set whenever a pack is
 * added or edited, so the caller can read it after the dialog closes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ZalriDor.VoiceMorph;
namespace A
{
	public class BackgroundManagerDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox logoPictureBox;
		private System.Windows.Forms.ToolTip toolTip;
		private FlatButton okButton;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.ListBox packListBox;
		private FlatButton addButton;
		private FlatButton editButton;
		private GroupBox packGroupBox;
		private FlatButton deleteButton;
		private System.ComponentModel.IContainer components;
		private List<BackgroundItem> packs = new System.Collections.Generic.List<BackgroundItem>();
		public BackgroundManagerDialog(BackgroundsPage host)
		{
			// host is stored before InitializeComponent runs, so it is already set when
			// DeleteButton_Click calls it.
			this.host = host;
			InitializeComponent();
			this.Changed = false;
		}
		public bool Changed
		{
			get
			{
				return this.changed;
			}
			set
			{
				this.changed = value;
			}
		}
		private bool changed = false;
		public BackgroundItem Item
		{
			get
			{
				return this.item;
			}
			set
			{
				this.item = value;
			}
		}
		private BackgroundItem item = null;
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}
		private void SM_Load(System.Object sender, System.EventArgs e)
		{
			RefreshPacks();
		}
		/// <summary>
		/// Rebuilds both the packs cache and the list box from scratch, so repeated calls never
		/// duplicate entries.
		/// </summary>
		private void RefreshPacks()
		{
			this.packs.Clear();
			this.packListBox.Items.Clear();
			// Only items of groups whose ID is 0 are gathered.
			foreach (BackgroundCategory group in BackgroundManager.Instance.Categories)
			{
				if (group.ID == 0)
				{
					foreach (BackgroundItem item in group.Items)
					{
						this.packs.Add(item);
					}
				}
			}
			foreach (BackgroundItem item in this.packs)
			{
				if (item.Hidden == false)
				{
					this.packListBox.Items.Add(item);
				}
			}
			// The previous selection is restored by matching UN. Setting SelectedItem raises
			// SelectedIndexChanged, which enables edit and delete.
			if (this.Item != null)
			{
				foreach (BackgroundItem item in this.packListBox.Items)
				{
					if (item.ID == this.Item.ID)
					{
						this.packListBox.SelectedItem = item;
						break;
					}
				}
			}
			else
			{
				this.deleteButton.Enabled = false;
				this.editButton.Enabled = false;
			}
		}
		/// <summary>
		/// okButton is both AcceptButton and CancelButton, so Enter and Escape both close the
		/// dialog with DialogResult.OK.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundManagerDialog));
			this.logoPictureBox = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.okButton = new FlatButton();
			this.packListBox = new System.Windows.Forms.ListBox();
			this.addButton = new FlatButton();
			this.editButton = new FlatButton();
			this.packGroupBox = new System.Windows.Forms.GroupBox();
			this.deleteButton = new FlatButton();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
			this.packGroupBox.SuspendLayout();
			this.SuspendLayout();
			resources.ApplyResources(this.logoPictureBox, KD.UN(4063));
			this.logoPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.logoPictureBox.Name = KD.UN(4063);
			this.logoPictureBox.TabStop = false;
			this.toolTip.SetToolTip(this.logoPictureBox, resources.GetString(KD.UN(4086)));
			resources.ApplyResources(this.okButton, KD.UN(242));
			this.okButton.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.okButton.BorderRoundSize = 3;
			this.okButton.BorderThickness = 2;
			this.okButton.CheckBoxMode = false;
			this.okButton.Checked = false;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.ForeColor = System.Drawing.Color.Silver;
			this.okButton.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
			this.okButton.Name = KD.UN(242);
			this.okButton.PrimaryImage = null;
			this.okButton.SecondaryImage = null;
			this.toolTip.SetToolTip(this.okButton, resources.GetString(KD.UN(4125)));
			resources.ApplyResources(this.packListBox, KD.UN(4152));
			this.packListBox.Name = KD.UN(4152);
			this.toolTip.SetToolTip(this.packListBox, resources.GetString(KD.UN(4169)));
			this.packListBox.SelectedIndexChanged += PackListBox_SelectedIndexChanged;
			resources.ApplyResources(this.addButton, KD.UN(4202));
			this.addButton.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.addButton.BorderRoundSize = 3;
			this.addButton.BorderThickness = 2;
			this.addButton.CheckBoxMode = false;
			this.addButton.Checked = false;
			this.addButton.ForeColor = System.Drawing.Color.Silver;
			this.addButton.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
			this.addButton.Name = KD.UN(4202);
			this.addButton.PrimaryImage = null;
			this.addButton.SecondaryImage = null;
			this.toolTip.SetToolTip(this.addButton, resources.GetString(KD.UN(4227)));
			this.addButton.Click += AddButton_Click;
			resources.ApplyResources(this.editButton, KD.UN(4268));
			this.editButton.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.editButton.BorderRoundSize = 3;
			this.editButton.BorderThickness = 2;
			this.editButton.CheckBoxMode = false;
			this.editButton.Checked = false;
			this.editButton.ForeColor = System.Drawing.Color.Silver;
			this.editButton.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
			this.editButton.Name = KD.UN(4268);
			this.editButton.PrimaryImage = null;
			this.editButton.SecondaryImage = null;
			this.toolTip.SetToolTip(this.editButton, resources.GetString(KD.UN(4283)));
			this.editButton.Click += EditButton_Click;
			resources.ApplyResources(this.packGroupBox, KD.UN(4314));
			this.packGroupBox.Controls.Add(this.deleteButton);
			this.packGroupBox.Controls.Add(this.editButton);
			this.packGroupBox.Controls.Add(this.addButton);
			this.packGroupBox.Controls.Add(this.packListBox);
			this.packGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.packGroupBox.ForeColor = System.Drawing.Color.White;
			this.packGroupBox.Name = KD.UN(4314);
			this.packGroupBox.TabStop = false;
			this.toolTip.SetToolTip(this.packGroupBox, resources.GetString(KD.UN(4333)));
			resources.ApplyResources(this.deleteButton, KD.UN(4368));
			this.deleteButton.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.deleteButton.BorderRoundSize = 3;
			this.deleteButton.BorderThickness = 2;
			this.deleteButton.CheckBoxMode = false;
			this.deleteButton.Checked = false;
			this.deleteButton.ForeColor = System.Drawing.Color.Silver;
			this.deleteButton.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
			this.deleteButton.Name = KD.UN(4368);
			this.deleteButton.PrimaryImage = null;
			this.deleteButton.SecondaryImage = null;
			this.toolTip.SetToolTip(this.deleteButton, resources.GetString(KD.UN(4387)));
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(DeleteButton_Click);
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuItem1, this.menuItem2, this.menuItem3, this.menuItem4 });
			resources.ApplyResources(this.contextMenu, KD.UN(4422));
			resources.ApplyResources(this.menuItem1, KD.UN(4447));
			this.menuItem1.Index = 0;
			resources.ApplyResources(this.menuItem2, KD.UN(4490));
			this.menuItem2.Index = 1;
			resources.ApplyResources(this.menuItem3, KD.UN(4515));
			this.menuItem3.Index = 2;
			resources.ApplyResources(this.menuItem4, KD.UN(4538));
			this.menuItem4.Index = 3;
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, KD.UN(466));
			this.BackColor = System.Drawing.Color.Black;
			this.CancelButton = this.okButton;
			this.Controls.Add(this.logoPictureBox);
			this.Controls.Add(this.packGroupBox);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = KD.UN(4567);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.toolTip.SetToolTip(this, resources.GetString(KD.UN(4600)));
			this.Closed += SM_Closed;
			this.Load += new System.EventHandler(this.SM_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SM_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
			this.packGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private void AddButton_Click(object sender, System.EventArgs e)
		{
			AddBackgroundDialog dialog = new AddBackgroundDialog();
			if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				string fileName = dialog.FileName;
				if (AudioDecoder.IsSupported(fileName))
				{
					// Changed is set as soon as the file passes WV.UN.
					Changed = true;
					BackgroundItem newItem = new BackgroundItem();
					// Title, description and image are assigned only after the pack file has been
					// copied.
					if (this.CopyPackFile(newItem, fileName))
					{
						newItem.Title = dialog.Title;
						newItem.Description = dialog.Description;
						newItem.ImageFile = dialog.ImageFile;
						CopyImage(newItem);
						newItem.SaveXml();
						BackgroundManager.Instance.GetPath(BackgroundManager.Location.UserData, false);
						AppPreferences.Instance.BackgroundFile = newItem.ID.ToString();
						this.Item = newItem;
						this.packListBox.Items.Add(newItem);
					}
				}
				else
				{
					MessageBox.Show(MorphVOXPro.MyResources.BADSRC_FILE);
				}
			}
		}
		/// <summary>
		/// Edit and delete stay enabled only while a pack is selected.
		/// </summary>
		private void PackListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BackgroundItem pack = this.packListBox.SelectedItem as BackgroundItem;
			if (pack != null)
			{
				this.editButton.Enabled = true;
				this.deleteButton.Enabled = true;
			}
			else
			{
				this.editButton.Enabled = false;
				this.deleteButton.Enabled = false;
			}
		}
		private void SM_Closed(object sender, System.EventArgs e)
		{
		}
		private void EditButton_Click(object sender, System.EventArgs e)
		{
			BackgroundItem pack = this.packListBox.SelectedItem as BackgroundItem;
			if (pack != null)
			{
				BackgroundEditDialog dlg = new BackgroundEditDialog(pack);
				if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					// The image is copied only when its path changed. An unchanged MN already
					// holds the short name that CopyImage stored.
					if (pack.ImageFile != dlg.Item.ImageFile)
					{
						this.CopyImage(dlg.Item);
					}
					pack = dlg.Item;
					Changed = true;
					pack.SaveXml();
					BackgroundManager.Instance.Refresh();
					RefreshPacks();
				}
			}
		}
		/// <summary>
		/// Copies the image into the pack directory under pack.ID with the image's extension,
		/// overwriting any existing file, then replaces MN with that short name. For example, UN
		/// "Robot" and MN "c:\pics\r.png" produce "Robot.png". On any error, MN keeps its full
		/// path.
		/// </summary>
		private void CopyImage(BackgroundItem pack)
		{
			if (pack.ImageFile != null)
			{
				try
				{
					if (System.IO.File.Exists(pack.ImageFile))
					{
						string root = BackgroundManager.Instance.GetPath(BackgroundManager.Location.UserData, false);
						string nm = pack.ID.ToString();
						nm = System.IO.Path.ChangeExtension(nm, System.IO.Path.GetExtension(pack.ImageFile));
						string dest = System.IO.Path.Combine(root, nm);
						if (!System.IO.Directory.Exists(root))
						{
							System.IO.Directory.CreateDirectory(root);
						}
						System.IO.File.Copy(pack.ImageFile, dest, true);
						pack.ImageFile = nm;
					}
				}
				catch { }
			}
		}
		/// <summary>
		/// Returns true only when the copy succeeded. CN gets the copied name, EN gets the same
		/// name with the extension from KD.UN(4627), and RN gets the directory.
		/// </summary>
		private bool CopyPackFile(BackgroundItem pack, string sourceFile)
		{
			bool copied = false;
			try
			{
				if (System.IO.File.Exists(sourceFile))
				{
					string root = BackgroundManager.Instance.GetPath(BackgroundManager.Location.UserData, false);
					string nm = pack.ID.ToString();
					nm = System.IO.Path.ChangeExtension(nm, System.IO.Path.GetExtension(sourceFile));
					string dest = System.IO.Path.Combine(root, nm);
					if (!System.IO.Directory.Exists(root))
					{
						System.IO.Directory.CreateDirectory(root);
					}
					System.IO.File.Copy(sourceFile, dest, true);
					pack.SoundFile = nm;
					pack.XmlFileName = nm = System.IO.Path.ChangeExtension(nm, KD.UN(4627));
					pack.Directory = root;
					copied = true;
				}
			}
			catch { }
			return copied;
		}
		private void DeleteButton_Click(object sender, System.EventArgs e)
		{
			BackgroundItem pack = this.packListBox.SelectedItem as BackgroundItem;
			if (pack != null)
			{
				string question = System.String.Format(MorphVOXPro.MyResources.DELETE_PACK, pack.Title);
				if (MessageBoxForm.UN(this, question, MorphVOXPro.MyResources.DELETE_PACK_TITLE, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
				{
					// host.EN() runs before ProductInstaller.UN receives the full path built from RN and EN.
					this.host.KY();
					ProductInstaller.UN(UninstallKind.MN, pack.ProductID, pack.Title, System.IO.Path.Combine(pack.Directory, pack.XmlFileName));
					RefreshPacks();
				}
			}
		}
		private void SM_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try
			{
				ShellHelper.ShowMessage(this, KD.UN(4634));
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			// Marking the event handled stops it from reaching parent controls, whether or not
			// help opened.
			hlpevent.Handled = true;
		}
		private BackgroundsPage host = null;
	}
}
