/*
 * Popup offering a sound-effects pack for an item. On load it finds the item's pack and builds the
 * caption and a description. The description's last paragraph depends on whether the pack is free,
 * premium and unpaid, or premium and paid, and btnOk is shown only in the unpaid case. Each button
 * closes the form; one first opens the pack's product page, and the others set DialogResult.
 */
using ZalriDor.VoiceMorph.Appz;
using ZalriDor.VoiceMorph.SkinSupport;
using ZalriDor.Voicemorph.DAAS;
using ZalriDor.Voicemorph.Plugin;
using SkinTypes;
using System;
using System.ComponentModel;

namespace ZalriDor.VoiceMorph.SkinSupport
{
	/// <summary>
	/// Download Pack Popup window.
	/// </summary>
	public class DownloadPackPopup : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be set before the form loads; the load handler reads it without a null check.
		/// </summary>
		SFXItem m_item;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblDesc;
		private ZalriDor.Voicemorph.Plugin.RoundedButton btnOk;
		private ZalriDor.Voicemorph.Plugin.RoundedButton btnLater;
		private ZalriDor.Voicemorph.Plugin.RoundedButton btnCancel;
		/// <summary>
		/// Constructor
		/// </summary>
		public DownloadPackPopup()
		{
			InitializeComponent();
		}
		public SFXItem SFXItem
		{
			get
			{
				return m_item;
			}
			set
			{
				m_item = value;
			}
		}

		/// <summary>
		/// Event handler for load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Form1_Load( object sender, EventArgs e )
		{
			SFXPack fr = SFXInventory.Instance.SFXPackFromItem( SFXItem );
			string strTitle = string.Format( SkinStrings.DOWNLOAD_PACK_TITLE, SFXItem.Name );
			this.Text = strTitle;

			// Two line breaks separate the pack line from the status paragraph.
			string strDescription = string.Format( SkinStrings.DOWNLOAD_PACK_DESC, fr.Name );
			strDescription += Environment.NewLine;
			strDescription += Environment.NewLine;

			if( fr.IsPremium )
			{
				// Premium packs are checked against purchase status; unpaid ones show btnOk and
				// the premium text, which is formatted with the item's name rather than the
				// pack's.
				Products prod = PurchaseUtils.ItemFromID( fr.ProductID );
				if( prod.Status != ProductStatus.Paid )
				{
					this.btnOk.Visible = true;
					strDescription += string.Format( SkinStrings.DOWNLOAD_PACK_PREMIUM, SFXItem.Name );
				}
				else
				{
					this.btnOk.Visible = false;
					strDescription += string.Format( SkinStrings.DOWNLOAD_PACK_PREMIUM_PAID, SFXItem.Name );
				}
			}
			else
			{
				this.btnOk.Visible = false;
				strDescription += string.Format( SkinStrings.DOWNLOAD_PACK_FREE, fr.Name );
			}

			this.lblTitle.Text = SFXItem.Name;
			this.lblDesc.Text = strDescription;
		}
		/// <summary>
		/// Event Handler for show later.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonShowLater_Click( object sender, EventArgs e )
		{
			// Closes the popup, then opens the pack's product page with its name, product ID and
			// ID as text.
			this.Close();
			SFXPack fr = SFXInventory.Instance.SFXPackFromItem( SFXItem );
			PurchaseUtils.ShowProductPage( this, fr.Name, fr.ProductID, fr.ID.ToString() );
		}
		/// <summary>
		/// Event Handler for download cancel.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click( object sender, EventArgs e )
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
		/// <summary>
		/// Event Handler for download start.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOk_Click( object sender, EventArgs e )
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Tidy up our junk.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Besides layout, this wires the click handlers: btnOk runs buttonShowLater_Click,
		/// btnLater runs buttonCancel_Click and btnCancel runs btnOk_Click.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DownloadPackPopup ) );
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblDesc = new System.Windows.Forms.Label();
			this.btnOk = new ZalriDor.Voicemorph.Plugin.RoundedButton();
			this.btnLater = new ZalriDor.Voicemorph.Plugin.RoundedButton();
			this.btnCancel = new ZalriDor.Voicemorph.Plugin.RoundedButton();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			resources.ApplyResources( this.lblTitle, "lblTitle" );
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Name = "lblTitle";
			// 
			// lblDesc
			// 
			resources.ApplyResources( this.lblDesc, "lblDesc" );
			this.lblDesc.ForeColor = System.Drawing.Color.White;
			this.lblDesc.Name = "lblDesc";
			// 
			// btnOk
			// 
			resources.ApplyResources( this.btnOk, "btnOk" );
			this.btnOk.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 20 ) ) ) ), ( (int)( ( (byte)( 20 ) ) ) ) );
			this.btnOk.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 192 ) ) ) ), ( (int)( ( (byte)( 0 ) ) ) ), ( (int)( ( (byte)( 0 ) ) ) ) );
			this.btnOk.BorderRoundSize = 3;
			this.btnOk.BorderThickness = 3;
			this.btnOk.CheckBoxMode = false;
			this.btnOk.Checked = false;
			this.btnOk.ForeColor = System.Drawing.Color.Red;
			this.btnOk.HighlightColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 50 ) ) ) ), ( (int)( ( (byte)( 75 ) ) ) ), ( (int)( ( (byte)( 100 ) ) ) ) );
			this.btnOk.Name = "btnOk";
			this.btnOk.PrimaryImage = null;
			this.btnOk.SecondaryImage = null;
			this.btnOk.UseVisualStyleBackColor = false;
			this.btnOk.Click += new System.EventHandler( this.buttonShowLater_Click );
			// 
			// btnLater
			// 
			resources.ApplyResources( this.btnLater, "btnLater" );
			this.btnLater.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 80 ) ) ) ), ( (int)( ( (byte)( 80 ) ) ) ), ( (int)( ( (byte)( 80 ) ) ) ) );
			this.btnLater.BorderRoundSize = 3;
			this.btnLater.BorderThickness = 2;
			this.btnLater.CheckBoxMode = false;
			this.btnLater.Checked = false;
			this.btnLater.ForeColor = System.Drawing.Color.Silver;
			this.btnLater.HighlightColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 50 ) ) ) ), ( (int)( ( (byte)( 75 ) ) ) ), ( (int)( ( (byte)( 100 ) ) ) ) );
			this.btnLater.Name = "btnLater";
			this.btnLater.PrimaryImage = null;
			this.btnLater.SecondaryImage = null;
			this.btnLater.UseVisualStyleBackColor = true;
			this.btnLater.Click += new System.EventHandler( this.buttonCancel_Click );
			// 
			// btnCancel
			// 
			resources.ApplyResources( this.btnCancel, "btnCancel" );
			this.btnCancel.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 80 ) ) ) ), ( (int)( ( (byte)( 80 ) ) ) ), ( (int)( ( (byte)( 80 ) ) ) ) );
			this.btnCancel.BorderRoundSize = 3;
			this.btnCancel.BorderThickness = 2;
			this.btnCancel.CheckBoxMode = false;
			this.btnCancel.Checked = false;
			this.btnCancel.ForeColor = System.Drawing.Color.Silver;
			this.btnCancel.HighlightColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 50 ) ) ) ), ( (int)( ( (byte)( 75 ) ) ) ), ( (int)( ( (byte)( 100 ) ) ) ) );
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.PrimaryImage = null;
			this.btnCancel.SecondaryImage = null;
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler( this.btnOk_Click );
			// 
			// DownloadPackPopup
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ControlBox = false;
			this.Controls.Add( this.btnCancel );
			this.Controls.Add( this.btnLater );
			this.Controls.Add( this.btnOk );
			this.Controls.Add( this.lblDesc );
			this.Controls.Add( this.lblTitle );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DownloadPackPopup";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler( this.Form1_Load );
			this.ResumeLayout( false );

		}
	}
}
