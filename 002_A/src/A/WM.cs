/*
 * A Windows form for building a list of entries, each made from a chosen media file plus the
 * form's text and check fields, and for reading and writing that list through CE.UN.UN. The
 * entries exist only as ME objects held in itemsListBox. Open appends the entries read from a
 * chosen pack file and remembers its path in packFile, and Add appends new entries. Update, Sound
 * and Advanced work on the selected entry. Save and Convert both pass a list together with
 * packFile to CE.UN.UN.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using MorphSkin;
using SBSkin;

namespace A {
  public class WM : System.Windows.Forms.Form {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.OpenFileDialog fileOpenDialog;
    private System.Windows.Forms.OpenFileDialog packOpenDialog;
    private System.Windows.Forms.CheckBox dependentOptionCheckBox;
    private System.Windows.Forms.CheckBox optionCheckBox;
    private System.Windows.Forms.NumericUpDown divisionsUpDown;
    private System.Windows.Forms.CheckBox divideCheckBox;
    private System.Windows.Forms.TextBox intervalTextBox;
    private System.Windows.Forms.TextBox idTextBox;
    private System.Windows.Forms.TextBox nameTextBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button saveButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox fileTextBox;
    private System.Windows.Forms.TextBox descriptionTextBox;
    private System.Windows.Forms.Button openButton;
    private System.Windows.Forms.Button updateButton;
    private System.Windows.Forms.Button addButton;
    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox titleTextBox;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.SaveFileDialog packSaveDialog;
    private System.Windows.Forms.TextBox infoTextBox;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.CheckedListBox itemsListBox;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private System.Windows.Forms.Button soundButton;
    private System.Windows.Forms.Button advancedButton;
    private System.Windows.Forms.Button convertButton;
    /// <summary>
    /// Holds the path of the last pack opened through OnOpenClick and stays an empty string until
    /// then; OnSaveClick and OnConvertClick both pass it along.
    /// </summary>
    private string packFile = string.Empty;

		public WM() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void OnBrowseClick(object sender, System.EventArgs e) {
	    // Select File button 
      if( DialogResult.OK == fileOpenDialog.ShowDialog( this ) ) {
	      fileTextBox.Text = fileOpenDialog.FileName;
      }
		}

		/// <summary>
		/// All three required fields are checked before deciding, so every empty one gets its own
		/// error mark at once; no entry is created while any of them is empty.
		/// </summary>
		private void OnAddClick(object sender, System.EventArgs e) {
	    // Add to the package tree...
      int nInterval = -1; // not set

      // Validate input first 
      bool error = false;

      // An error mark set here stays until the matching TextChanged handler clears it.
      if ( fileTextBox.Text == string.Empty ) {
        error = true;
        errorProvider.SetError( fileTextBox, StringTable.Get(3162) );
      }
      if ( nameTextBox.Text == string.Empty ) {
        error = true;
        errorProvider.SetError( nameTextBox, StringTable.Get(3162) );
      }
      if ( titleTextBox.Text == string.Empty ) {
        error = true;
        errorProvider.SetError( titleTextBox, StringTable.Get(3162) );
      }
      if ( !error ) {
        // A blank or non-numeric interval throws, the exception is swallowed and nInterval keeps
        // -1; for example "abc" gives -1 while "8" gives 8.
        try {
          nInterval = int.Parse( intervalTextBox.Text );
        }
        catch {
        }
        

        ME m = new ME(); 
        m.UN = System.Guid.NewGuid();

        // FileInfo splits the chosen path into file name and folder; for C:\s\kick.wav these are
        // kick.wav and C:\s.
        FileInfo fi = new FileInfo( fileTextBox.Text );
        m.CN = fi.Name;  // note there's no way to change the folder of this file 
        m.RN = fi.DirectoryName;

        m.NN = descriptionTextBox.Text;  
        m.UN = nameTextBox.Text; 
        m.YN = titleTextBox.Text;
        m.AN = infoTextBox.Text;

        m.UN = nInterval;
        m.CN = optionCheckBox.Checked;
        m.MN = dependentOptionCheckBox.Checked;

        // Show the id w/o exposing services to UI 
        idTextBox.Text = m.UN.ToString();

        // The index returned by Add is unused; the check goes on Count-1, which is the new item in
        // this unsorted list, so every added entry starts checked.
        int k = itemsListBox.Items.Add( m );
        itemsListBox.SetItemCheckState( itemsListBox.Items.Count-1, System.Windows.Forms.CheckState.Checked );
      }
		}
		
		private void OnFileTextChanged(object sender, System.EventArgs e) {
      // Passing an empty string removes the mark that OnAddClick set on this box.
      errorProvider.SetError( fileTextBox, "" );

		}

		private void OnNameTextChanged(object sender, System.EventArgs e) {
      errorProvider.SetError( nameTextBox, "" );
		}
		private void OnTitleTextChanged(object sender, System.EventArgs e) {
      errorProvider.SetError( titleTextBox, "" );
		}
		/// <summary>
		/// Only the text fields are copied onto the selected entry; the interval and option flags
		/// stay as they were, and with nothing selected the click does nothing.
		/// </summary>
		private void OnUpdateClick(object sender, System.EventArgs e) {
			// Update button

      // Since the media file can't be updated, don't allow them to update the reference
      ME m = itemsListBox.SelectedItem as ME;
      if ( m != null ) {
        m.UN = nameTextBox.Text;
        m.NN = descriptionTextBox.Text;
        m.CN = fileTextBox.Text;
        m.YN = titleTextBox.Text; 
        m.AN = infoTextBox.Text; 
      }
		}

    /// <summary>
    /// Unchecking the main option also clears the dependent box and disables it. Checking the
    /// option again re-enables the dependent box but leaves it unchecked.
    /// </summary>
    private void OnOptionCheckedChanged(object sender, System.EventArgs e) {
      if ( dependentOptionCheckBox.Checked == true ) {
        if ( optionCheckBox.Checked == false ) {
          dependentOptionCheckBox.Checked = false;
        }
      }

      dependentOptionCheckBox.Enabled = optionCheckBox.Checked;
		}

		private void OnDependentOptionCheckedChanged(object sender, System.EventArgs e) {

		}

		/// <summary>
		/// divisionsUpDown can be edited only while divideCheckBox is checked.
		/// </summary>
		private void OnDivideCheckedChanged(object sender, System.EventArgs e) {
      divisionsUpDown.Enabled = divideCheckBox.Checked;
		}

		/// <summary>
		/// Every entry in the list is written in list order, whether or not it is checked.
		/// </summary>
		private void OnSaveClick(object sender, System.EventArgs e) {
			// Save as Button
      if ( DialogResult.OK == packSaveDialog.ShowDialog( this ) ) {
        string strFileOnServer = packSaveDialog.FileName;

        List<ME> oLclFileMgr = new List<ME>();
        foreach ( ME m in itemsListBox.Items ) {
          oLclFileMgr.Add( m as ME );
        }
        CE.UN.UN( strFileOnServer, oLclFileMgr, packFile );
      }
		 }

		/// <summary>
		/// Nothing happens without a selected entry; the dialog receives that entry object itself.
		/// </summary>
		private void OnSoundClick(object sender, System.EventArgs e) {
       // Add dialog button - This dialog should be wwhere the file is "stagged" prior to committing
       ME m = itemsListBox.SelectedItem as ME;
       if ( m != null ) {
         YE oSndObjDlg = new YE( m );
         DialogResult dresult = oSndObjDlg.ShowDialog( this );          
       }
		 }
		
		private void OnAdvancedClick(object sender, System.EventArgs e) {
			// Advanced...
      ME m = itemsListBox.SelectedItem as ME;
      if ( m != null ) {
        AE dlg = new AE( m );
        DialogResult dresult = dlg.ShowDialog( this );

        // Once the dialog closes, whatever its result, the selected entry's CN and MN values are
        // copied onto every other entry, so those two values end up the same across the whole
        // list.
        foreach ( ME m2 in itemsListBox.Items ) {

          // Update all copies of this file in hhe client
          if ( m2 != m ) {
            m2.CN = m.CN;
            m2.MN = m.MN;
          }
        }
      }
    }

		/// <summary>
		/// Entries read from the pack are appended; whatever the list already holds is not removed
		/// first.
		/// </summary>
		private void OnOpenClick(object sender, System.EventArgs e) {
			// Browse for the file, and then update the User Interface (but don't do anything without the user confirming this)
      if ( DialogResult.OK == packOpenDialog.ShowDialog( this ) ) {
        packFile = packOpenDialog.FileName;

        MI mgr = new MI();
        mgr.PackFile = packFile;
        CE.UN.UN( mgr, packFile );
        bool init = false;
        // The init flag lets only the first entry fill the title, info and interval boxes; the
        // entries after it are only added to the list.
        foreach( ME m in mgr.Items ) {
          if ( init == false ) {
            titleTextBox.Text = m.YN;
            infoTextBox.Text = m.AN;
  	        intervalTextBox.Text = m.UN.ToString();
            init = true;
          }
          int i = itemsListBox.Items.Add( m as ME );
          itemsListBox.SetItemCheckState( itemsListBox.Items.Count-1, System.Windows.Forms.CheckState.Checked );
        }
      }
    }

		/// <summary>
		/// Only the id, name, description and file boxes are refreshed; the title, info, interval
		/// and option controls keep their previous values.
		/// </summary>
		private void OnItemSelected(object sender, System.EventArgs e) {
			// Clear any references to this package, as files
      // might change.
      ME m = itemsListBox.SelectedItem as ME;
      if ( m != null ) {
  			idTextBox.Text = m.UN.ToString();
        nameTextBox.Text = m.UN;
        descriptionTextBox.Text = m.NN; 
        fileTextBox.Text = m.CN; 
      }
		}
    
    /// <summary>
    /// packFile starts as an empty string, for which File.Exists returns false, so this handler
    /// does nothing until OnOpenClick has set the path of a file that still exists.
    /// </summary>
    private void OnConvertClick(object sender, System.EventArgs e) {
			// Save as Button
        if ( packFile != null ) {
          if ( File.Exists( packFile ) ) {
            // Test out conversion method, must still validate it before committing or overwriting
            // the existing file.
            if ( DialogResult.OK == packSaveDialog.ShowDialog( this ) ) {
              string strSaveAs = packSaveDialog.FileName;

              // Unlike OnSaveClick, the list box entries are not gathered here; an empty list is
              // passed together with packFile.
              List<ME> oLclFileMgr = new List<ME>();
              CE.UN.UN( strSaveAs, oLclFileMgr, packFile );
            }
          }
        }
      }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// errorProvider was created with this.components as its container, so disposing the
			// container here also disposes the error provider.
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WM));
      this.fileOpenDialog = new System.Windows.Forms.OpenFileDialog();
      this.packOpenDialog = new System.Windows.Forms.OpenFileDialog();
      this.dependentOptionCheckBox = new System.Windows.Forms.CheckBox();
      this.optionCheckBox = new System.Windows.Forms.CheckBox();
      this.divisionsUpDown = new System.Windows.Forms.NumericUpDown();
      this.divideCheckBox = new System.Windows.Forms.CheckBox();
      this.intervalTextBox = new System.Windows.Forms.TextBox();
      this.idTextBox = new System.Windows.Forms.TextBox();
      this.nameTextBox = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.saveButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.fileTextBox = new System.Windows.Forms.TextBox();
      this.descriptionTextBox = new System.Windows.Forms.TextBox();
      this.openButton = new System.Windows.Forms.Button();
      this.updateButton = new System.Windows.Forms.Button();
      this.addButton = new System.Windows.Forms.Button();
      this.browseButton = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      this.titleTextBox = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.packSaveDialog = new System.Windows.Forms.SaveFileDialog();
      this.infoTextBox = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.itemsListBox = new System.Windows.Forms.CheckedListBox();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.soundButton = new System.Windows.Forms.Button();
      this.advancedButton = new System.Windows.Forms.Button();
      this.convertButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.divisionsUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // fileOpenDialog
      // 
      resources.ApplyResources(this.fileOpenDialog, StringTable.Get(3191));
      // 
      // packOpenDialog
      // 
      resources.ApplyResources(this.packOpenDialog, StringTable.Get(3230));
      // 
      // dependentOptionCheckBox
      // 
      resources.ApplyResources(this.dependentOptionCheckBox, StringTable.Get(3267));
      this.dependentOptionCheckBox.Name = StringTable.Get(3267);
      this.dependentOptionCheckBox.UseVisualStyleBackColor = true;
      this.dependentOptionCheckBox.CheckedChanged += new System.EventHandler(this.OnDependentOptionCheckedChanged);
      // 
      // optionCheckBox
      // 
      resources.ApplyResources(this.optionCheckBox, StringTable.Get(3308));
      this.optionCheckBox.Name = StringTable.Get(3308);
      this.optionCheckBox.UseVisualStyleBackColor = true;
      this.optionCheckBox.CheckedChanged += new System.EventHandler(this.OnOptionCheckedChanged);
      // 
      // divisionsUpDown
      // 
      resources.ApplyResources(this.divisionsUpDown, StringTable.Get(3355));
      this.divisionsUpDown.Name = StringTable.Get(3355);
      this.divisionsUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
      // 
      // divideCheckBox
      // 
      resources.ApplyResources(this.divideCheckBox, StringTable.Get(3384));
      this.divideCheckBox.Name = StringTable.Get(3384);
      this.divideCheckBox.UseVisualStyleBackColor = true;
      this.divideCheckBox.CheckedChanged += new System.EventHandler(this.OnDivideCheckedChanged);
      // 
      // intervalTextBox
      // 
      resources.ApplyResources(this.intervalTextBox, StringTable.Get(3423));
      this.intervalTextBox.Name = StringTable.Get(3423);
      // 
      // idTextBox
      // 
      resources.ApplyResources(this.idTextBox, StringTable.Get(3448));
      this.idTextBox.Name = StringTable.Get(3448);
      this.idTextBox.ReadOnly = true;
      // 
      // nameTextBox
      // 
      resources.ApplyResources(this.nameTextBox, StringTable.Get(3461));
      this.nameTextBox.Name = StringTable.Get(3461);
      this.nameTextBox.TextChanged += new System.EventHandler(this.OnNameTextChanged);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, StringTable.Get(3478));
      this.label1.Name = StringTable.Get(3478);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, StringTable.Get(3507));
      this.label2.Name = StringTable.Get(3507);
      // 
      // saveButton
      // 
      this.saveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.saveButton, StringTable.Get(3522));
      this.saveButton.Name = StringTable.Get(3522);
      this.saveButton.Click += new System.EventHandler(this.OnSaveClick);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.cancelButton, StringTable.Get(223));
      this.cancelButton.Name = StringTable.Get(223);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, StringTable.Get(3537));
      this.label3.Name = StringTable.Get(3537);
      // 
      // fileTextBox
      // 
      resources.ApplyResources(this.fileTextBox, StringTable.Get(3556));
      this.fileTextBox.Name = StringTable.Get(3556);
      this.fileTextBox.TextChanged += new System.EventHandler(this.OnFileTextChanged);
      // 
      // descriptionTextBox
      // 
      resources.ApplyResources(this.descriptionTextBox, StringTable.Get(3573));
      this.descriptionTextBox.Name = StringTable.Get(3573);
      // 
      // openButton
      // 
      resources.ApplyResources(this.openButton, StringTable.Get(3596));
      this.openButton.Name = StringTable.Get(3596);
      this.openButton.Click += new System.EventHandler(this.OnOpenClick);
      // 
      // updateButton
      // 
      resources.ApplyResources(this.updateButton, StringTable.Get(3611));
      this.updateButton.Name = StringTable.Get(3611);
      this.updateButton.Click += new System.EventHandler(this.OnUpdateClick);
      // 
      // addButton
      // 
      resources.ApplyResources(this.addButton, StringTable.Get(3630));
      this.addButton.Name = StringTable.Get(3630);
      this.addButton.Click += new System.EventHandler(this.OnAddClick);
      // 
      // browseButton
      // 
      resources.ApplyResources(this.browseButton, StringTable.Get(319));
      this.browseButton.Name = StringTable.Get(319);
      this.browseButton.Click += new System.EventHandler(this.OnBrowseClick);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, StringTable.Get(3643));
      this.label4.Name = StringTable.Get(3643);
      // 
      // titleTextBox
      // 
      resources.ApplyResources(this.titleTextBox, StringTable.Get(3662));
      this.titleTextBox.Name = StringTable.Get(3662);
      this.titleTextBox.TextChanged += new System.EventHandler(this.OnTitleTextChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, StringTable.Get(3693));
      this.label5.Name = StringTable.Get(3693);
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, StringTable.Get(3740));
      this.label6.Name = StringTable.Get(3740);
      // 
      // packSaveDialog
      // 
      resources.ApplyResources(this.packSaveDialog, StringTable.Get(3767));
      // 
      // infoTextBox
      // 
      resources.ApplyResources(this.infoTextBox, StringTable.Get(3804));
      this.infoTextBox.Name = StringTable.Get(3804);
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, StringTable.Get(3849));
      this.label7.Name = StringTable.Get(3849);
      // 
      // itemsListBox
      // 
      resources.ApplyResources(this.itemsListBox, StringTable.Get(3882));
      this.itemsListBox.Name = StringTable.Get(3882);
      this.itemsListBox.SelectedIndexChanged += new System.EventHandler(this.OnItemSelected);
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // soundButton
      // 
      resources.ApplyResources(this.soundButton, StringTable.Get(3909));
      this.soundButton.Name = StringTable.Get(3909);
      this.soundButton.UseVisualStyleBackColor = true;
      this.soundButton.Click += new System.EventHandler(this.OnSoundClick);
      // 
      // advancedButton
      // 
      resources.ApplyResources(this.advancedButton, StringTable.Get(3958));
      this.advancedButton.Name = StringTable.Get(3958);
      this.advancedButton.UseVisualStyleBackColor = true;
      this.advancedButton.Click += new System.EventHandler(this.OnAdvancedClick);
      // 
      // convertButton
      // 
      this.convertButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.convertButton, StringTable.Get(4001));
      this.convertButton.Name = StringTable.Get(4001);
      this.convertButton.Click += new System.EventHandler(this.OnConvertClick);
      // 
      // WM
      // 
      resources.ApplyResources(this, StringTable.Get(466));
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.convertButton);
      this.Controls.Add(this.advancedButton);
      this.Controls.Add(this.soundButton);
      this.Controls.Add(this.dependentOptionCheckBox);
      this.Controls.Add(this.optionCheckBox);
      this.Controls.Add(this.divisionsUpDown);
      this.Controls.Add(this.divideCheckBox);
      this.Controls.Add(this.intervalTextBox);
      this.Controls.Add(this.idTextBox);
      this.Controls.Add(this.nameTextBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.saveButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.fileTextBox);
      this.Controls.Add(this.descriptionTextBox);
      this.Controls.Add(this.openButton);
      this.Controls.Add(this.updateButton);
      this.Controls.Add(this.addButton);
      this.Controls.Add(this.browseButton);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.titleTextBox);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.infoTextBox);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.itemsListBox);
      this.Name = StringTable.Get(4028);
      ((System.ComponentModel.ISupportInitialize)(this.divisionsUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion

	}
}
