/*
 * Fetches and describes a voice pack. GameCheckInfo is an LL task whose outcome comes from
 * PresetContainer.Instance.DownloadPack for its ProductID. PackDownloadDialog explains the pack
 * behind a PresetItem, including whether it is free, owned or still for sale, and lets the user
 * get it, buy it or close. The dialog starts nothing itself: it only sets DialogResult to OK or
 * Cancel, so the caller must assign Item before showing it and act on the result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using A;
using ZalriDor.Security.Client.Helpers;
using Strings = MorphVOXPro.MyResources;

namespace ZalriDor.MorphVOXPro
{
	/// <summary>
	/// Long-running download of the voice pack ProductID (run under the progress dialog ProgressDialog); reports
	/// through Dlg whether the pack arrived.
	/// </summary>
	public class GameCheckInfo : LL
	{
		/// <summary>
		/// Stays 0 until a caller sets ProductID. UN downloads whichever id the field holds at the
		/// moment it runs.
		/// </summary>
		private int m_nProductID = 0;

		public GameCheckInfo()
		{
		}

		public int ProductID
		{
			get { return m_nProductID; }
			set { m_nProductID = value; }
		}

		/// <summary>
		/// Downloads the pack and reloads the voices
		/// </summary>
		public override void UN()
		{
			// The boolean passed to Dlg is the whole answer; true means the pack arrived.
			if ( PresetContainer.Instance.DownloadPack(ProductID) )
			{
				Dlg.UN( true );
			}
			else
			{
				Dlg.UN( false );
			}
		}

		/// <summary>
		/// A cancelled download is reported as failed.
		/// </summary>
		public override void NN()
		{
			Dlg.UN( false );
		}
	}

	public class PackDownloadDialog : System.Windows.Forms.Form
	{
		private ZalriDor.VoiceMorph.PresetItem m_PresetItem;

		private System.ComponentModel.IContainer components;

        private Label m_lblName;
        private Label m_lblDescription;
        private FlatButton m_btnGetItem;
        private FlatButton m_btnClose;
        private FlatButton m_btnPurchase;

		public PackDownloadDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Must be assigned before the form loads, because Load and the purchase handler both read
		/// it.
		/// </summary>
		public ZalriDor.VoiceMorph.PresetItem Item
		{
			get { return m_PresetItem; }
			set { m_PresetItem = value; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PackDownloadDialog));
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_lblDescription = new System.Windows.Forms.Label();
            this.m_btnGetItem = new FlatButton();
            this.m_btnClose = new FlatButton();
            this.m_btnPurchase = new FlatButton();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            resources.ApplyResources(this.m_lblName, "m_lblName");
            this.m_lblName.ForeColor = System.Drawing.Color.White;
            this.m_lblName.Name = "m_lblName";
            // 
            // m_lblDescription
            // 
            resources.ApplyResources(this.m_lblDescription, "m_lblDescription");
            this.m_lblDescription.ForeColor = System.Drawing.Color.White;
            this.m_lblDescription.Name = "m_lblDescription";
            // 
            // m_btnGetItem
            // 
            resources.ApplyResources(this.m_btnGetItem, "m_btnGetItem");
            this.m_btnGetItem.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
            this.m_btnGetItem.BorderRoundSize = 3;
            this.m_btnGetItem.BorderThickness = 2;
            this.m_btnGetItem.CheckBoxMode = false;
            this.m_btnGetItem.Checked = false;
            this.m_btnGetItem.ForeColor = System.Drawing.Color.Silver;
            this.m_btnGetItem.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
            this.m_btnGetItem.Name = "m_btnGetItem";
            this.m_btnGetItem.PrimaryImage = null;
            this.m_btnGetItem.SecondaryImage = null;
            this.m_btnGetItem.UseVisualStyleBackColor = true;
            this.m_btnGetItem.Click += new System.EventHandler(this.m_btnGetItem_Click);
            // 
            // m_btnClose
            // 
            resources.ApplyResources(this.m_btnClose, "m_btnClose");
            this.m_btnClose.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
            this.m_btnClose.BorderRoundSize = 3;
            this.m_btnClose.BorderThickness = 2;
            this.m_btnClose.CheckBoxMode = false;
            this.m_btnClose.Checked = false;
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.ForeColor = System.Drawing.Color.Silver;
            this.m_btnClose.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.PrimaryImage = null;
            this.m_btnClose.SecondaryImage = null;
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_btnPurchase
            // 
            resources.ApplyResources(this.m_btnPurchase, "m_btnPurchase");
            this.m_btnPurchase.BorderColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(0)), ((byte)(0)));
            this.m_btnPurchase.BorderRoundSize = 3;
            this.m_btnPurchase.BorderThickness = 3;
            this.m_btnPurchase.CheckBoxMode = false;
            this.m_btnPurchase.Checked = false;
            this.m_btnPurchase.ForeColor = System.Drawing.Color.Red;
            this.m_btnPurchase.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
            this.m_btnPurchase.Name = "m_btnPurchase";
            this.m_btnPurchase.PrimaryImage = null;
            this.m_btnPurchase.SecondaryImage = null;
            this.m_btnPurchase.UseVisualStyleBackColor = true;
            this.m_btnPurchase.Click += new System.EventHandler(this.m_btnPurchase_Click);
            // 
            // PackDownloadDialog
            // 
            this.AcceptButton = this.m_btnGetItem;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.CancelButton = this.m_btnClose;
            this.ControlBox = false;
            this.Controls.Add(this.m_btnPurchase);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_btnGetItem);
            this.Controls.Add(this.m_lblDescription);
            this.Controls.Add(this.m_lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PackDownloadDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PackDownloadDialog_Load);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The text is built from DOWNLOAD_PACK_DESC with the pack name, a blank line, and then one
		/// status line. For example, a pack with RequiresPurchase true whose status is not
		/// Purchased shows the Purchase button and appends DOWNLOAD_PACK_PREMIUM. Once it is
		/// Purchased, the button is hidden and DOWNLOAD_PACK_PREMIUM_PAID is appended. A pack
		/// needing neither hides the button and appends DOWNLOAD_PACK_FREE. The two premium lines
		/// are formatted with the preset name, and the free line with the pack name.
		/// </summary>
		private void PackDownloadDialog_Load(object sender, System.EventArgs e)
		{
			LicensingProduct packInfo = PresetContainer.Instance.GetLibrary( Item );

			string title = string.Format( Strings.DOWNLOAD_PACK_TITLE, Item.PresetName );
			this.Text = title;

			string desc = string.Format( Strings.DOWNLOAD_PACK_DESC, packInfo.GetName() );
			desc += System.Environment.NewLine;
			desc += System.Environment.NewLine;
			if ( packInfo.RequiresCertificate || packInfo.RequiresPurchase )
			{
				// test for owned item
				if ( NSY.MY( packInfo.ProductID ).Status != PSY.Purchased )
				{
					// not owned yet, so offer the purchase
					m_btnPurchase.Visible = true;
					desc += string.Format( Strings.DOWNLOAD_PACK_PREMIUM, Item.PresetName );
				}
				else
				{
					// already owned, so say so
					m_btnPurchase.Visible = false;
					desc += string.Format( Strings.DOWNLOAD_PACK_PREMIUM_PAID, Item.PresetName );
				}
			}
			else
			{
				// free is default
				m_btnPurchase.Visible = false;
				desc += string.Format( Strings.DOWNLOAD_PACK_FREE, packInfo.GetName() );
			}

			m_lblName.Text = Item.PresetName;
			m_lblDescription.Text = desc;
		}

		/// <summary>
		/// Closes first, then looks the pack up again to pass its localized name and ProductID to
		/// NSY.MY. DialogResult is not set here, so a modal caller sees Cancel rather than OK.
		/// </summary>
		private void m_btnPurchase_Click(object sender, System.EventArgs e)
		{
			this.Close();

			// we need productID for this
			LicensingProduct packInfo = PresetContainer.Instance.GetLibrary( Item );

			NSY.MY( this, packInfo.GetLocalizedName(), packInfo.ProductID, string.Empty );
		}

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			// Esc also runs this handler, because this button is the form's CancelButton.
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// OK is the only result that asks the caller to fetch the item. Enter also lands here,
		/// because this button is the AcceptButton.
		/// </summary>
		private void m_btnGetItem_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
