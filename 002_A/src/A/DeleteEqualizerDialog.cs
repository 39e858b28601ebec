/*
 * Lets the user prune the user-defined equalizer presets held by an EqualizerPresetStore. The
 * constructor copies the store's current user items into a list box. Delete removes an entry from
 * that list box only, after a Yes in a confirmation box, so the store stays untouched until OK. OK
 * then clears the store's user list and re-adds whatever remains in the list box, while Cancel
 * leaves the store as it was. Nothing is written to disk here.
 */
using System;
using System.Collections;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using ZalriDor.VoiceMorph;

namespace A
{
	/// <summary>
	/// Summary description for Equalizer.
	/// </summary>
	public class DeleteEqualizerDialog : System.Windows.Forms.Form
  {
    /// <summary>
    /// Shared with the caller; OK rewrites its user list in place.
    /// </summary>
    private A.EqualizerPresetStore      equalizerHelper;
    private System.Windows.Forms.Button                cancelBtn;
    private System.Windows.Forms.GroupBox              userDefined;
    private System.Windows.Forms.Button                okButton;
    private A.EqualizerPictureBox       bandEqualizer;
    private System.Windows.Forms.Button                deleteBtn;
    private System.Windows.Forms.ListBox               equalizerItems;

    /// <summary>
    /// Required designer variable.
    /// </summary>
		private System.ComponentModel.Container components = null;

		public DeleteEqualizerDialog(A.EqualizerPresetStore helper)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.equalizerHelper = helper;

      // populate the equalizer list
      ArrayList items = equalizerHelper.GetUserItems();

      // Both buttons start disabled. Delete waits for a selection, and OK turns on only if the
      // store had at least one user item, so an empty list can't be committed.
      deleteBtn.Enabled  = false;
      okButton.Enabled  = false;
      IEnumerator e = items.GetEnumerator();
      while (e.MoveNext())
      {
        EqualizerItem item = (EqualizerItem)e.Current;
        // The list box shows each item through ToString, which returns the preset's unlocalized
        // name.
        equalizerItems.Items.Add(item);
        okButton.Enabled = true;
      }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteEqualizerDialog));
            this.cancelBtn = new System.Windows.Forms.Button();
            this.userDefined = new System.Windows.Forms.GroupBox();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.equalizerItems = new System.Windows.Forms.ListBox();
            this.bandEqualizer = new A.EqualizerPictureBox();
            this.okButton = new System.Windows.Forms.Button();
            this.userDefined.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bandEqualizer)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // userDefined
            // 
            resources.ApplyResources(this.userDefined, "userDefined");
            this.userDefined.Controls.Add(this.deleteBtn);
            this.userDefined.Controls.Add(this.equalizerItems);
            this.userDefined.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.userDefined.Name = "userDefined";
            this.userDefined.TabStop = false;
            // 
            // deleteBtn
            // 
            resources.ApplyResources(this.deleteBtn, "deleteBtn");
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // equalizerItems
            // 
            resources.ApplyResources(this.equalizerItems, "equalizerItems");
            this.equalizerItems.Name = "equalizerItems";
            this.equalizerItems.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // bandEqualizer
            // 
            resources.ApplyResources(this.bandEqualizer, "bandEqualizer");
            this.bandEqualizer.AllowDrag = false;
            this.bandEqualizer.Checked = false;
            this.bandEqualizer.Name = "bandEqualizer";
            this.bandEqualizer.TabStop = false;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // Equalizer
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelBtn;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.userDefined);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Equalizer";
            this.ShowInTaskbar = false;
            this.userDefined.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bandEqualizer)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

    private void removeButton_Click(object sender, System.EventArgs e)
    {
      if (equalizerItems.SelectedItems.Count > 0) 
      {
        string msg = String.Format(MorphVOXPro.MyResources.DELETE_EQ_TEXT, equalizerItems.SelectedItem.ToString());
        if ((int)MessageBoxForm.UN(this, msg, MorphVOXPro.MyResources.DELETE_EQ_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == (int)DialogResult.Yes)
          equalizerItems.Items.Remove(equalizerItems.SelectedItem);
      }
    }

    private void okButton_Click(object sender, System.EventArgs e)
    {
      // Clearing first and then re-adding from the list box leaves the store with exactly the
      // surviving entries in list-box order, e.g. A, B, C with B deleted leaves A, C.
      this.equalizerHelper.ClearUserItems();
      IEnumerator eqIter = equalizerItems.Items.GetEnumerator();
      while (eqIter.MoveNext() == true)
      {
        EqualizerItem item = (EqualizerItem)eqIter.Current;
        this.equalizerHelper.AddUserItem(item);
      }
    }

    private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (equalizerItems.SelectedItem != null)
      {
        deleteBtn.Enabled = true;
      }
      else {
				deleteBtn.Enabled = false;
      }
    }
	}
}
