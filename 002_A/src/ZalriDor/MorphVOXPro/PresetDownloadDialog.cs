/*
 * Shows one voice preset and offers actions chosen by its ProductID: -1 marks a custom item, 1 a
 * standard item, and any other id an item belonging to a pack. Load relabels or hides the two
 * action buttons to match, and both click handlers branch on the same ids, so these places must
 * change together. Each handler closes the dialog before acting and then hands the work to the
 * owning VoiceListPage, NSY.MY or ProductInstaller.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using A;
using ZalriDor.Security.Client.Helpers;
using Strings = MorphVOXPro.MyResources;

namespace ZalriDor.MorphVOXPro
{
	public class PresetDownloadDialog : System.Windows.Forms.Form
	{
		private FlatButton mOKButton;
		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.Label m_lblDescription;
		private FlatButton mStartButton;
		private FlatButton m_btnPurchase;
		private System.Windows.Forms.PictureBox mItemPicture;
		private System.ComponentModel.IContainer components;
		private ZalriDor.VoiceMorph.PresetItem mPresetItem;
		private System.Drawing.Image mImage;
		/// <summary>
		/// The page that opened the dialog; handlers call back into it after closing.
		/// </summary>
		private VoiceListPage mUI;

		public PresetDownloadDialog(VoiceListPage ui)
		{
			mUI = ui;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		public ZalriDor.VoiceMorph.PresetItem Item
		{
			get{ return mPresetItem; }
			set{ mPresetItem = value; }
		}

		public System.Drawing.Image ItemImage
		{
			get{ return mImage; }
			set{ mImage = value; }
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Item must be set before showing. GetLibrary must return a pack for every id, custom ones
		/// included, because the pack name goes into the description before the id is checked.
		/// Worked case: ProductID 7, purchase required, not Purchased and not Loaded gives a
		/// visible purchase button, PACK_CAN_PURCHASE appended, and a start button reading
		/// DOWNLOAD. A loaded pack item keeps the start button's resource text.
		/// </summary>
		private void PresetDownloadDialog_Load(object sender, System.EventArgs e)
		{
			m_lblName.Text = Item.GetLocalizedName();
			mItemPicture.Image = ItemImage;

			LicensingProduct packInfo = PresetContainer.Instance.GetLibrary( Item );

			// we now tell the user if the item is included or not at this point
			//
			// special consideration for the 'custom' ID.
			string incl = Item.GetLocalizedDescription();
			incl += System.Environment.NewLine;
			incl += System.Environment.NewLine;

			incl += string.Format( Strings.PACK_PART_OF, packInfo.GetName() );
			incl += System.Environment.NewLine;
			incl += System.Environment.NewLine;

			// Custom items reuse the purchase button as Edit and the start button as Delete, and
			// the click handlers test -1 in the same way.
			if ( -1 == Item.ProductID )
			{
				// CUSTOM ITEM
				m_btnPurchase.Text = Strings.EDIT;
				mStartButton.Text = Strings.DELETE;
			}
			else if ( 1 == Item.ProductID )
			{
				// standard item.. useless buttons, can't edit, can't delete
				m_btnPurchase.Visible = false;
				mStartButton.Visible = false;
			}
			else
			{
				// we must test for premium status
				if ( packInfo.RequiresCertificate || packInfo.RequiresPurchase )
				{
					// test for owned item
					if ( NSY.MY( packInfo.ProductID ).Status != PSY.Purchased )
					{
						// not owned yet, so offer the purchase
						m_btnPurchase.Visible = true;
						incl += Strings.PACK_CAN_PURCHASE;
					}
					else
					{
						// already owned, so say so
						m_btnPurchase.Visible = false;
						incl += Strings.PACK_YOU_PURCHASED;
					}
				}
				else
				{
					m_btnPurchase.Visible = false;
				}

				if ( !Item.Loaded )
				{
					mStartButton.Text = Strings.DOWNLOAD;
				}
			}

			m_lblDescription.Text = incl;

		}

		/// <summary>
		/// Wired to m_btnPurchase, so it works as Edit for custom items, passing the item to
		/// mUI.SY, and as Purchase for all other ids.
		/// </summary>
		private void ConfigureButton_Click(object sender, System.EventArgs e)
		{
			Close();

			if ( -1 == Item.ProductID )
			{
				// CUSTOM
				mUI.SY( Item );
				return;
			}

			LicensingProduct packInfo = PresetContainer.Instance.GetLibrary( Item );

			NSY.MY( this, packInfo.GetLocalizedName(), packInfo.ProductID, string.Empty );
		}

		/// <summary>
		/// Only a loaded item can be deleted: a custom item alone with its own file, and any other
		/// non-standard item as its whole pack. Answering No, a loaded standard item (id 1), or a
		/// null pack leaves everything unchanged. Any item that is not loaded, custom ones
		/// included, goes to mUI.KY instead.
		/// </summary>
		private void StartButton_Click(object sender, System.EventArgs e)
		{
			Close();

			if (Item.Loaded)
			{
				if ( -1 == Item.ProductID )
				{
					// CUSTOM (DELETE)
					String title = string.Format( Strings.DELETE_ITEM, Item.GetLocalizedName() );
					if ( DialogResult.Yes == MessageBoxForm.UN( this, title, Strings.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo ) )
					{
						// Passes the preset's own id, name and file. mUI.MY runs only after a
						// confirmed uninstall.
						ProductInstaller.UN( UninstallKind.NN, Item.ProductID, Item.PresetName, Item.PresetFile );

						mUI.MY();
						
						return;
					}
				}
				else
				{
					if ( 1 != Item.ProductID )
					{
						// this particular item can be deleted as a pack
						LicensingProduct packInfo = PresetContainer.Instance.GetLibrary( Item );
						if ( null != packInfo )
						{
							String title = string.Format( Strings.DELETE_PACK, packInfo.GetName() );
							if ( DialogResult.Yes == MessageBoxForm.UN( this, title, Strings.DELETE_PACK_TITLE, MessageBoxButtons.YesNo ) )
							{
								// Uses the pack's id, name and file rather than the preset's, so
								// the whole pack goes.
								ProductInstaller.UN(
										UninstallKind.NN,
										packInfo.ProductID,
										packInfo.Name,
										packInfo.PackFile
									);

								mUI.MY();
								
								return;
							}

						}
					}
				}
				
			}
			else
			{
				// not loaded, so its a download.
				mUI.KY( Item );
			}
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetDownloadDialog));
			this.mOKButton = new FlatButton();
			this.m_lblName = new System.Windows.Forms.Label();
			this.m_lblDescription = new System.Windows.Forms.Label();
			this.mStartButton = new FlatButton();
			this.m_btnPurchase = new FlatButton();
			this.mItemPicture = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.mItemPicture)).BeginInit();
			this.SuspendLayout();
			// 
			// mOKButton
			// 
			resources.ApplyResources(this.mOKButton, "mOKButton");
			this.mOKButton.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.mOKButton.BorderRoundSize = 3;
			this.mOKButton.BorderThickness = 2;
			this.mOKButton.CheckBoxMode = false;
			this.mOKButton.Checked = false;
			this.mOKButton.ForeColor = System.Drawing.Color.Silver;
			this.mOKButton.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.PrimaryImage = null;
			this.mOKButton.SecondaryImage = null;
			this.mOKButton.UseVisualStyleBackColor = true;
			this.mOKButton.Click += new System.EventHandler(this.OkButton_Click);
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
			// mStartButton
			// 
			resources.ApplyResources(this.mStartButton, "mStartButton");
			this.mStartButton.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
			this.mStartButton.BorderRoundSize = 3;
			this.mStartButton.BorderThickness = 2;
			this.mStartButton.CheckBoxMode = false;
			this.mStartButton.Checked = false;
			this.mStartButton.ForeColor = System.Drawing.Color.Silver;
			this.mStartButton.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
			this.mStartButton.Name = "mStartButton";
			this.mStartButton.PrimaryImage = null;
			this.mStartButton.SecondaryImage = null;
			this.mStartButton.UseVisualStyleBackColor = true;
			this.mStartButton.Click += new System.EventHandler(this.StartButton_Click);
			// 
			// m_btnPurchase
			// 
			resources.ApplyResources(this.m_btnPurchase, "m_btnPurchase");
			this.m_btnPurchase.BorderColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.m_btnPurchase.BorderRoundSize = 3;
			this.m_btnPurchase.BorderThickness = 2;
			this.m_btnPurchase.CheckBoxMode = false;
			this.m_btnPurchase.Checked = false;
			this.m_btnPurchase.ForeColor = System.Drawing.Color.Red;
			this.m_btnPurchase.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
			this.m_btnPurchase.Name = "m_btnPurchase";
			this.m_btnPurchase.PrimaryImage = null;
			this.m_btnPurchase.SecondaryImage = null;
			this.m_btnPurchase.UseVisualStyleBackColor = true;
			this.m_btnPurchase.Click += new System.EventHandler(this.ConfigureButton_Click);
			// 
			// mItemPicture
			// 
			resources.ApplyResources(this.mItemPicture, "mItemPicture");
			this.mItemPicture.Name = "mItemPicture";
			this.mItemPicture.TabStop = false;
			// 
			// PresetDownloadDialog
			// 
			this.AcceptButton = this.mOKButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ControlBox = false;
			this.Controls.Add(this.mItemPicture);
			this.Controls.Add(this.m_btnPurchase);
			this.Controls.Add(this.mStartButton);
			this.Controls.Add(this.m_lblDescription);
			this.Controls.Add(this.m_lblName);
			this.Controls.Add(this.mOKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PresetDownloadDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.PresetDownloadDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.mItemPicture)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
