/*
 * Lets the user build a list of songs for a pack file and save it. Add builds a new NK from the
 * chosen file and the text boxes, then appends it to clbFiles already checked. Selecting a list
 * item copies its values back into the boxes, and Update writes the boxes into that same item.
 * Open reads an existing pack through KK.MY into the list and remembers its path, and both save
 * handlers pass that path on to KK.MY.MY. Empty required boxes are flagged through errorProvider,
 * and each flag clears as soon as that box's text changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace A
{
	public class MK : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.OpenFileDialog openSongFileDialog;
		private System.Windows.Forms.OpenFileDialog openPackDialog;
		private System.Windows.Forms.CheckBox backVoicesCheckBox;
		private System.Windows.Forms.CheckBox useChorusCheckbox;
		private System.Windows.Forms.NumericUpDown numericWordsPerScreenUpDown;
		private System.Windows.Forms.CheckBox cbxAutoWordsPerScreen;
		private System.Windows.Forms.TextBox tbSongNumber;
		private System.Windows.Forms.TextBox tbSongId;
		private System.Windows.Forms.TextBox tbSongTitle;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button okButtonPack;
		private System.Windows.Forms.Button cancelButtonPack;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbAddFile;
		private System.Windows.Forms.TextBox tbLyricsFile;
		private System.Windows.Forms.Button buttonOpenPack;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonBrowseSong;
		private System.Windows.Forms.Label lbArtist;
		private System.Windows.Forms.TextBox tbArtist;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.SaveFileDialog saveSongFileDialog;
		private System.Windows.Forms.TextBox tbAlbum;
		private System.Windows.Forms.Label lbAlbum;
		private System.Windows.Forms.CheckedListBox clbFiles;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonOptions;
		private System.Windows.Forms.Button buttonSaveCopy;
		/// <summary>
		/// Stays empty until a pack is opened; both save handlers pass it along with the target
		/// path.
		/// </summary>
		private string openedPackFilename = String.Empty;

		public MK()
		{
			InitializeComponent();
		}
		
		private void OnBrowseSongClick(object sender, System.EventArgs e)
		{
			if (DialogResult.OK == openSongFileDialog.ShowDialog(this))
			{
				tbAddFile.Text = openSongFileDialog.FileName;
			}
		}

		/// <summary>
		/// All three required boxes are checked before stopping, so every empty one is flagged in
		/// the same click. Nothing is added while any of them is empty.
		/// </summary>
		private void OnAddSongClick(object sender, System.EventArgs e)
		{
			int songNumber = -1;
			bool error = false;
			
			if (tbAddFile.Text == string.Empty)
			{
				error = true;
				errorProvider.SetError(tbAddFile, StringTable.Get(2961));
			}
			
			if (tbSongTitle.Text == string.Empty)
			{
				error = true;
				errorProvider.SetError(tbSongTitle, StringTable.Get(2961));
			}
			if (tbArtist.Text == string.Empty)
			{
				error = true;
				errorProvider.SetError(tbArtist, StringTable.Get(2961));
			}
			
			if (!error)
			{
				try
				{
					// A blank or non-numeric box, such as "abc", throws here and leaves the number
					// at -1.
					songNumber = int.Parse(tbSongNumber.Text);
				}
				catch
				{
				}
				
				NK mpcInfo = new NK();
				mpcInfo.MY = Guid.NewGuid();
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(tbAddFile.Text);

				mpcInfo.SY = fileInfo.Name;
				mpcInfo.NY = fileInfo.DirectoryName;
				mpcInfo.YY = tbLyricsFile.Text;
				
				mpcInfo.MY = tbSongTitle.Text;
				mpcInfo.EY = tbArtist.Text;
				mpcInfo.HY = tbAlbum.Text;
				
				mpcInfo.MY = songNumber;
				
                mpcInfo.SY = useChorusCheckbox.Checked;
                mpcInfo.PY = backVoicesCheckBox.Checked;

				tbSongId.Text = mpcInfo.MY.ToString();
				clbFiles.Items.Add(mpcInfo);
				// The new item was appended last, so Count - 1 is its index and it starts checked.
				clbFiles.SetItemCheckState(clbFiles.Items.Count - 1, CheckState.Checked);
			}
		}

		private void OnAddFileTextChanged(object sender, System.EventArgs e)
		{
			errorProvider.SetError(tbAddFile, "");
		}

		private void OnSongTitleTextChanged(object sender, System.EventArgs e)
		{
			errorProvider.SetError(tbSongTitle, "");
		}

		private void OnArtistTextChanged(object sender, System.EventArgs e)
		{
			errorProvider.SetError(tbArtist, "");
		}

		/// <summary>
		/// Edits the selected item in place instead of adding a new one. Path.GetDirectoryName of a
		/// bare "song.wav" is empty, so the directory value already stored in the item is kept,
		/// while the value taken from Path.GetFileName is always replaced.
		/// </summary>
		private void OnUpdateSongClick(object sender, System.EventArgs e)
		{
			NK mpcInfo = clbFiles.SelectedItem as NK;
			if (mpcInfo != null)
			{
				mpcInfo.MY = tbSongTitle.Text;
				mpcInfo.YY = tbLyricsFile.Text;
				string songDirectory = Path.GetDirectoryName(tbAddFile.Text);
				mpcInfo.SY = Path.GetFileName(tbAddFile.Text);
				if (!string.IsNullOrEmpty(songDirectory))
				{
					mpcInfo.NY = songDirectory;
				}
				mpcInfo.EY = tbArtist.Text;
				mpcInfo.HY = tbAlbum.Text;
			}
		}
		
		/// <summary>
		/// Backing voices depend on the chorus box: unchecking chorus also unchecks backing voices
		/// and disables that box, while checking chorus only re-enables it.
		/// </summary>
		private void OnUseChorusCheckedChanged(object sender, System.EventArgs e)
		{
			if (backVoicesCheckBox.Checked)
			{
				if (!useChorusCheckbox.Checked)
				{
					backVoicesCheckBox.Checked = false;
				}
			}
			backVoicesCheckBox.Enabled = useChorusCheckbox.Checked;
		}

		private void OnBackVoicesCheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void OnAutoWordsPerScreenCheckedChanged(object sender, System.EventArgs e)
		{
			numericWordsPerScreenUpDown.Enabled = cbxAutoWordsPerScreen.Checked;
		}
		
		private void OnSavePackClick(object sender, System.EventArgs e)
		{
			if (DialogResult.OK == saveSongFileDialog.ShowDialog(this))
			{
				string packFilename = saveSongFileDialog.FileName;
				List<NK> fileInfos = new List<NK>();
				// Every item in the list goes to the pack in list order, whether it is checked or
				// not.
				foreach (NK item in clbFiles.Items)
				{
					fileInfos.Add(item);
				}

				KK.MY.MY(packFilename, fileInfos, openedPackFilename);
			}
			else
			{
				// Nothing was saved, so the window stays open with its songs.
				this.DialogResult = DialogResult.None;
			}
		}
		private void OnEditSongClick(object sender, System.EventArgs e)
		{
			NK song = clbFiles.SelectedItem as NK;
			if (song != null)
			{
				// The edit dialog works on the selected item itself, and its result is not used
				// here.
				using (LK dialog = new LK(song))
				{
					DialogResult result = dialog.ShowDialog(this);
				}
			}
		}
		/// <summary>
		/// The options dialog edits the selected item. Afterwards its two option values are copied
		/// onto every other item whatever the dialog returned, so the whole list shares them.
		/// </summary>
		private void OnEditOptionsClick(object sender, System.EventArgs e)
		{
			NK mpcInfo = clbFiles.SelectedItem as NK;
			if (mpcInfo != null)
			{
				using (WK dialog = new WK(mpcInfo))
				{
					DialogResult result = dialog.ShowDialog(this);
				}

				foreach (NK nxt in clbFiles.Items)
				{
					if (nxt != mpcInfo)
					{
						nxt.SY = mpcInfo.SY;
						nxt.PY = mpcInfo.PY;
					}
				}
			}
		}

		private void OnOpenPackClick(object sender, System.EventArgs e)
		{
			if (DialogResult.OK == openPackDialog.ShowDialog(this))
			{
				this.openedPackFilename = openPackDialog.FileName;
				UI pack = new UI();
				pack.PackFile = openedPackFilename;
				KK.MY.MY(pack, openedPackFilename);
				// Only the first item read fills artist, album and song number; later items just
				// join the list. Items are appended after anything already listed, so opening
				// twice puts both packs in the list.
				bool first = false;
				foreach (NK nxt in pack.Items)
				{
					if (!first)
					{
						tbArtist.Text = nxt.EY;
						tbAlbum.Text = nxt.HY;
						tbSongNumber.Text = nxt.MY.ToString();
						first = true;
					}

					int idx = clbFiles.Items.Add(nxt);

					clbFiles.SetItemCheckState(clbFiles.Items.Count - 1, CheckState.Checked);
				}
			}
		}

		private void OnSongSelectedIndexChanged(object sender, System.EventArgs e)
		{
			NK song = clbFiles.SelectedItem as NK;
			if (song != null)
			{
				tbSongId.Text = song.MY.ToString();
				tbSongTitle.Text = song.MY;
				tbLyricsFile.Text = song.YY;
				tbAddFile.Text = song.SY;
			}
		}

		/// <summary>
		/// Runs only when the remembered pack still exists on disk, and passes an empty list
		/// together with that pack path. The button's DialogResult is OK, so a missing pack or a
		/// cancelled save dialog resets it to None to keep the form open.
		/// </summary>
		private void OnSaveCopyClick(object sender, System.EventArgs e)
		{
			if (openedPackFilename != null)
            {
                if (File.Exists(openedPackFilename) && DialogResult.OK == saveSongFileDialog.ShowDialog(this))
                {
                    string packFilename = saveSongFileDialog.FileName;
                    List<NK> fileInfos = new List<NK>();

                    KK.MY.MY(packFilename, fileInfos, openedPackFilename);
                }
                else
                {
                    this.DialogResult = DialogResult.None;
                }
            }
		}
		
		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates the controls and applies their resources and names from StringTable. It also
		/// wires every handler above to its control and starts the words-per-screen value at 3. The
		/// OK and save-copy buttons carry DialogResult.OK and the cancel button carries Cancel,
		/// which is what closes the form when they are clicked.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MK));
			this.openSongFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.openPackDialog = new System.Windows.Forms.OpenFileDialog();
			this.backVoicesCheckBox = new System.Windows.Forms.CheckBox();
			this.useChorusCheckbox = new System.Windows.Forms.CheckBox();
			this.numericWordsPerScreenUpDown = new System.Windows.Forms.NumericUpDown();
			this.cbxAutoWordsPerScreen = new System.Windows.Forms.CheckBox();
			this.tbSongNumber = new System.Windows.Forms.TextBox();
			this.tbSongId = new System.Windows.Forms.TextBox();
			this.tbSongTitle = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.okButtonPack = new System.Windows.Forms.Button();
			this.cancelButtonPack = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.tbAddFile = new System.Windows.Forms.TextBox();
			this.tbLyricsFile = new System.Windows.Forms.TextBox();
			this.buttonOpenPack = new System.Windows.Forms.Button();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonBrowseSong = new System.Windows.Forms.Button();
			this.lbArtist = new System.Windows.Forms.Label();
			this.tbArtist = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.saveSongFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.tbAlbum = new System.Windows.Forms.TextBox();
			this.lbAlbum = new System.Windows.Forms.Label();
			this.clbFiles = new System.Windows.Forms.CheckedListBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonOptions = new System.Windows.Forms.Button();
			this.buttonSaveCopy = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericWordsPerScreenUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.openSongFileDialog, StringTable.Get(2990));
			resources.ApplyResources(this.openPackDialog, StringTable.Get(3029));
			resources.ApplyResources(this.backVoicesCheckBox, StringTable.Get(3066));
			this.backVoicesCheckBox.Name = StringTable.Get(3066);
			this.backVoicesCheckBox.UseVisualStyleBackColor = true;
			this.backVoicesCheckBox.CheckedChanged += new System.EventHandler(this.OnBackVoicesCheckedChanged);
			resources.ApplyResources(this.useChorusCheckbox, StringTable.Get(3107));
			this.useChorusCheckbox.Name = StringTable.Get(3107);
			this.useChorusCheckbox.UseVisualStyleBackColor = true;
			this.useChorusCheckbox.CheckedChanged += new System.EventHandler(this.OnUseChorusCheckedChanged);
			resources.ApplyResources(this.numericWordsPerScreenUpDown, StringTable.Get(3154));
			this.numericWordsPerScreenUpDown.Name = StringTable.Get(3154);
			this.numericWordsPerScreenUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			resources.ApplyResources(this.cbxAutoWordsPerScreen, StringTable.Get(3183));
			this.cbxAutoWordsPerScreen.Name = StringTable.Get(3183);
			this.cbxAutoWordsPerScreen.UseVisualStyleBackColor = true;
			this.cbxAutoWordsPerScreen.CheckedChanged += new System.EventHandler(this.OnAutoWordsPerScreenCheckedChanged);
			resources.ApplyResources(this.tbSongNumber, StringTable.Get(3222));
			this.tbSongNumber.Name = StringTable.Get(3222);
			resources.ApplyResources(this.tbSongId, StringTable.Get(3247));
			this.tbSongId.Name = StringTable.Get(3247);
			this.tbSongId.ReadOnly = true;
			resources.ApplyResources(this.tbSongTitle, StringTable.Get(3260));
			this.tbSongTitle.Name = StringTable.Get(3260);
			this.tbSongTitle.TextChanged += new System.EventHandler(this.OnSongTitleTextChanged);
			resources.ApplyResources(this.label4, StringTable.Get(3277));
			this.label4.Name = StringTable.Get(3277);
			resources.ApplyResources(this.label5, StringTable.Get(3306));
			this.label5.Name = StringTable.Get(3306);
			this.okButtonPack.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.okButtonPack, StringTable.Get(3321));
			this.okButtonPack.Name = StringTable.Get(3321);
			this.okButtonPack.Click += new System.EventHandler(this.OnSavePackClick);
			this.cancelButtonPack.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.cancelButtonPack, StringTable.Get(110));
			this.cancelButtonPack.Name = StringTable.Get(110);
			resources.ApplyResources(this.label6, StringTable.Get(3336));
			this.label6.Name = StringTable.Get(3336);
			resources.ApplyResources(this.tbAddFile, StringTable.Get(3355));
			this.tbAddFile.Name = StringTable.Get(3355);
			this.tbAddFile.TextChanged += new System.EventHandler(this.OnAddFileTextChanged);
			resources.ApplyResources(this.tbLyricsFile, StringTable.Get(3372));
			this.tbLyricsFile.Name = StringTable.Get(3372);
			resources.ApplyResources(this.buttonOpenPack, StringTable.Get(3395));
			this.buttonOpenPack.Name = StringTable.Get(3395);
			this.buttonOpenPack.Click += new System.EventHandler(this.OnOpenPackClick);
			resources.ApplyResources(this.buttonUpdate, StringTable.Get(3410));
			this.buttonUpdate.Name = StringTable.Get(3410);
			this.buttonUpdate.Click += new System.EventHandler(this.OnUpdateSongClick);
			resources.ApplyResources(this.buttonAdd, StringTable.Get(3429));
			this.buttonAdd.Name = StringTable.Get(3429);
			this.buttonAdd.Click += new System.EventHandler(this.OnAddSongClick);
			resources.ApplyResources(this.buttonBrowseSong, StringTable.Get(206));
			this.buttonBrowseSong.Name = StringTable.Get(206);
			this.buttonBrowseSong.Click += new System.EventHandler(this.OnBrowseSongClick);
			resources.ApplyResources(this.lbArtist, StringTable.Get(3442));
			this.lbArtist.Name = StringTable.Get(3442);
			resources.ApplyResources(this.tbArtist, StringTable.Get(3461));
			this.tbArtist.Name = StringTable.Get(3461);
			this.tbArtist.TextChanged += new System.EventHandler(this.OnArtistTextChanged);
			resources.ApplyResources(this.label1, StringTable.Get(3492));
			this.label1.Name = StringTable.Get(3492);
			resources.ApplyResources(this.label2, StringTable.Get(3539));
			this.label2.Name = StringTable.Get(3539);
			resources.ApplyResources(this.saveSongFileDialog, StringTable.Get(3566));
			resources.ApplyResources(this.tbAlbum, StringTable.Get(3603));
			this.tbAlbum.Name = StringTable.Get(3603);
			resources.ApplyResources(this.lbAlbum, StringTable.Get(3648));
			this.lbAlbum.Name = StringTable.Get(3648);
			resources.ApplyResources(this.clbFiles, StringTable.Get(3681));
			this.clbFiles.Name = StringTable.Get(3681);
			this.clbFiles.SelectedIndexChanged += new System.EventHandler(this.OnSongSelectedIndexChanged);
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.buttonEdit, StringTable.Get(3708));
			this.buttonEdit.Name = StringTable.Get(3708);
			this.buttonEdit.UseVisualStyleBackColor = true;
			this.buttonEdit.Click += new System.EventHandler(this.OnEditSongClick);
			resources.ApplyResources(this.buttonOptions, StringTable.Get(3757));
			this.buttonOptions.Name = StringTable.Get(3757);
			this.buttonOptions.UseVisualStyleBackColor = true;
			this.buttonOptions.Click += new System.EventHandler(this.OnEditOptionsClick);
			this.buttonSaveCopy.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonSaveCopy, StringTable.Get(3800));
			this.buttonSaveCopy.Name = StringTable.Get(3800);
			this.buttonSaveCopy.Click += new System.EventHandler(this.OnSaveCopyClick);
			resources.ApplyResources(this, StringTable.Get(353));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonSaveCopy);
			this.Controls.Add(this.buttonOptions);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.backVoicesCheckBox);
			this.Controls.Add(this.useChorusCheckbox);
			this.Controls.Add(this.numericWordsPerScreenUpDown);
			this.Controls.Add(this.cbxAutoWordsPerScreen);
			this.Controls.Add(this.tbSongNumber);
			this.Controls.Add(this.tbSongId);
			this.Controls.Add(this.tbSongTitle);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.okButtonPack);
			this.Controls.Add(this.cancelButtonPack);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.tbAddFile);
			this.Controls.Add(this.tbLyricsFile);
			this.Controls.Add(this.buttonOpenPack);
			this.Controls.Add(this.buttonUpdate);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonBrowseSong);
			this.Controls.Add(this.lbArtist);
			this.Controls.Add(this.tbArtist);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbAlbum);
			this.Controls.Add(this.lbAlbum);
			this.Controls.Add(this.clbFiles);
			this.Name = StringTable.Get(3827);
			((System.ComponentModel.ISupportInitialize)(this.numericWordsPerScreenUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}
