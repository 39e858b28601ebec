/*
 * Shows a preferences page where the user picks the main-window skin from a drop-down. The first
 * entry is always the built-in standard mode, and every skin file the catalog reports follows it.
 * On load, and whenever the user commits a new choice, the page fills read-only detail boxes and a
 * scaled preview from SkinCatalog, and enables the colour-scheme button only for the standard
 * mode. The scheme colour, back colour and intensity are kept in fields: they start from the
 * settings, change only through the selector dialog, and are written back with the skin choice
 * only when DoPersist is called. ColorSchemePanel draws the current scheme colour as a rounded
 * gradient swatch.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Properties;
using Dialogs;

#endregion

namespace PreferencePages
{
	public class PrefsSkinControl : System.Windows.Forms.UserControl, IPrefUI
	{
		#region Class SkinEntry

		/// <summary>
		/// Pairs a skin file path with the display name the catalog gives for it; the combo box
		/// shows each item through ToString, so that name is what the user sees.
		/// </summary>
		public class SkinEntry
		{
			string filePath;
			public string FilePath
			{
				get { return filePath; }
			}
			string name = null;
			/// <summary>
			/// Writable so the standard-mode entry can replace the catalog name with a localized
			/// label.
			/// </summary>
			public string Name
			{
				get { return name; }
				set { name = value; }
			}

			public SkinEntry( string filepath )
			{
				filePath = filepath;
				// The catalog is asked once, here, so the name does not follow later changes in
				// the catalog.
				name = SkinCatalog.Instance.GetSkinName( filePath );
			}
			
			public override string ToString()
			{
				return name;
			}
		}

		#endregion

		#region Windows Designer

		private PrefDialog ownerDialog;

		/// <summary>
		/// DoPersist sets Modified on this dialog when the saved skin changes, so the hosting
		/// dialog is expected to assign it before then.
		/// </summary>
		public PrefDialog OwnerDialog
		{
			get { return ownerDialog; }
			set { ownerDialog = value; }
		}

		public PrefsSkinControl()
		{
			Init();
		}

		/// <summary>
		/// The preview image is released and cleared before the base dispose, so the picture box no
		/// longer holds a disposed image; the component container is disposed only on the explicit
		/// path.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( this.pictureSkin.Image != null )
			{
				this.pictureSkin.Image.Dispose();
				this.pictureSkin.Image = null;
			}

			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Member variables

		private const int MAX_COLOR_WIDGETS = 5;

		/// <summary>
		/// Used as the file path of the standard-mode entry; SelectionChangeCommitted recognises
		/// that entry by comparing FilePath with this string, so a real skin path equal to it would
		/// be taken for standard mode.
		/// </summary>
		const string DEFAULT_UI_STR = "Standard UI";

		/// <summary>
		/// Path of the last real skin shown; DoPersist writes it as the skin file, and picking the
		/// standard mode leaves it unchanged.
		/// </summary>
		private string SelectedSkin = string.Empty;
		private System.Windows.Forms.Label labelSkins;
		private System.Windows.Forms.GroupBox groupSkin;
		private System.Windows.Forms.PictureBox pictureSkin;
		private System.Windows.Forms.ComboBox comboBoxSkins;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.TextBox textDescription;
		private System.Windows.Forms.TextBox textAuthor;
		private System.Windows.Forms.Label labelAuthor;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.TextBox textDate;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.TextBox txtVersion;
		private System.Windows.Forms.Button buttonColorScheme;
		private ColorSchemePanel panelSchemeColor;		

		/// <summary>
		/// Working copies of the scheme colours and intensity: Load seeds them from the settings,
		/// the selector dialog changes them, and DoPersist writes them back.
		/// </summary>
		Color ColorScheme = Color.Maroon;
		Color ColorSchemeBack = Color.DarkSlateGray;

		private int Intensity = 0;

		private System.ComponentModel.Container components = null;  //dispose a component container

		#endregion

		#region Component designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void Init()
		{
			// Builds and lays out the child controls; ApplyResources applies the localizable
			// properties stored in the resources under each given name, so those values are edited
			// there.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrefsSkinControl));
			this.labelSkins = new System.Windows.Forms.Label();
			this.groupSkin = new System.Windows.Forms.GroupBox();
			this.panelSchemeColor = new ColorSchemePanel();
			this.buttonColorScheme = new System.Windows.Forms.Button();
			this.txtVersion = new System.Windows.Forms.TextBox();
			this.labelVersion = new System.Windows.Forms.Label();
			this.textDate = new System.Windows.Forms.TextBox();
			this.labelDate = new System.Windows.Forms.Label();
			this.textAuthor = new System.Windows.Forms.TextBox();
			this.textDescription = new System.Windows.Forms.TextBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.comboBoxSkins = new System.Windows.Forms.ComboBox();
			this.pictureSkin = new System.Windows.Forms.PictureBox();
			this.labelAuthor = new System.Windows.Forms.Label();
			this.groupSkin.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureSkin)).BeginInit();
			this.SuspendLayout();
			// 
			// labelSkins
			// 
			this.labelSkins.AccessibleDescription = null;
			this.labelSkins.AccessibleName = null;
			resources.ApplyResources( this.labelSkins, "labelSkins" );
			this.labelSkins.BackColor = Color.Black;
			this.labelSkins.ForeColor = Color.White;
			this.labelSkins.Name = "labelSkins";
			// 
			// groupSkin
			// 
			this.groupSkin.AccessibleDescription = null;
			this.groupSkin.AccessibleName = null;
			resources.ApplyResources( this.groupSkin, "groupSkin" );
			this.groupSkin.BackgroundImage = null;
			this.groupSkin.Controls.Add( this.panelSchemeColor );
			this.groupSkin.Controls.Add( this.buttonColorScheme );
			this.groupSkin.Controls.Add( this.txtVersion );
			this.groupSkin.Controls.Add( this.labelVersion );
			this.groupSkin.Controls.Add( this.textDate );
			this.groupSkin.Controls.Add( this.labelDate );
			this.groupSkin.Controls.Add( this.textAuthor );
			this.groupSkin.Controls.Add( this.textDescription );
			this.groupSkin.Controls.Add( this.labelDescription );
			this.groupSkin.Controls.Add( this.comboBoxSkins );
			this.groupSkin.Controls.Add( this.pictureSkin );
			this.groupSkin.Controls.Add( this.labelSkins );
			this.groupSkin.Controls.Add( this.labelAuthor );
			this.groupSkin.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupSkin.Font = null;
			this.groupSkin.Name = "groupSkin";
			this.groupSkin.TabStop = false;
			// 
			// panelSchemeColor
			// 
			this.panelSchemeColor.AccessibleDescription = null;
			this.panelSchemeColor.AccessibleName = null;
			resources.ApplyResources( this.panelSchemeColor, "panelSchemeColor" );
			this.panelSchemeColor.BackgroundImage = null;
			this.panelSchemeColor.Font = null;
			this.panelSchemeColor.FrameColor = System.Drawing.Color.Maroon;
			this.panelSchemeColor.Name = "panelSchemeColor";
			this.panelSchemeColor.Highlighted = false;
			// 
			// buttonColorScheme
			// 
			this.buttonColorScheme.AccessibleDescription = null;
			this.buttonColorScheme.AccessibleName = null;
			resources.ApplyResources( this.buttonColorScheme, "buttonColorScheme" );
			this.buttonColorScheme.BackgroundImage = null;
			this.buttonColorScheme.Font = null;
			this.buttonColorScheme.Name = "buttonColorScheme";
			this.buttonColorScheme.UseVisualStyleBackColor = true;
			this.buttonColorScheme.Click += new System.EventHandler(this.buttonColorScheme_Click);
			// 
			// txtVersion
			// 
			this.txtVersion.AccessibleDescription = null;
			this.txtVersion.AccessibleName = null;
			resources.ApplyResources( this.txtVersion, "txtVersion" );
			this.txtVersion.BackgroundImage = null;
			this.txtVersion.Font = null;
			this.txtVersion.Name = "txtVersion";
			this.txtVersion.ReadOnly = true;
			// 
			// labelVersion
			// 
			this.labelVersion.AccessibleDescription = null;
			this.labelVersion.AccessibleName = null;
			resources.ApplyResources( this.labelVersion, "labelVersion" );
			this.labelVersion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelVersion.Font = null;
			this.labelVersion.Name = "labelVersion";
			// 
			// textDate
			// 
			this.textDate.AccessibleDescription = null;
			this.textDate.AccessibleName = null;
			resources.ApplyResources( this.textDate, "textDate" );
			this.textDate.BackgroundImage = null;
			this.textDate.Font = null;
			this.textDate.Name = "textDate";
			this.textDate.ReadOnly = true;
			// 
			// labelDate
			// 
			this.labelDate.AccessibleDescription = null;
			this.labelDate.AccessibleName = null;
			resources.ApplyResources( this.labelDate, "labelDate" );
			this.labelDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelDate.Font = null;
			this.labelDate.Name = "labelDate";
			// 
			// textAuthor
			// 
			this.textAuthor.AccessibleDescription = null;
			this.textAuthor.AccessibleName = null;
			resources.ApplyResources( this.textAuthor, "textAuthor" );
			this.textAuthor.BackgroundImage = null;
			this.textAuthor.Font = null;
			this.textAuthor.Name = "textAuthor";
			this.textAuthor.ReadOnly = true;
			// 
			// textDescription
			// 
			this.textDescription.AccessibleDescription = null;
			this.textDescription.AccessibleName = null;
			resources.ApplyResources( this.textDescription, "textDescription" );
			this.textDescription.BackgroundImage = null;
			this.textDescription.Font = null;
			this.textDescription.Name = "textDescription";
			this.textDescription.ReadOnly = true;
			// 
			// labelDescription
			// 
			this.labelDescription.AccessibleDescription = null;
			this.labelDescription.AccessibleName = null;
			resources.ApplyResources( this.labelDescription, "labelDescription" );
			this.labelDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelDescription.Font = null;
			this.labelDescription.Name = "labelDescription";
			// 
			// comboBoxSkins
			// 
			this.comboBoxSkins.AccessibleDescription = null;
			this.comboBoxSkins.AccessibleName = null;
			resources.ApplyResources( this.comboBoxSkins, "comboBoxSkins" );
			this.comboBoxSkins.BackgroundImage = null;
			// DropDownList keeps the user to the listed entries, so SelectedItem is always one of
			// the SkinEntry objects added in Load, or nothing.
			this.comboBoxSkins.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSkins.Font = null;
			this.comboBoxSkins.Name = "comboBoxSkins";
			// SelectionChangeCommitted fires only for user changes, not for the selection Load
			// makes in code, which is why Load fills the details itself.
			this.comboBoxSkins.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSkins_SelectionChangeCommitted);
			this.comboBoxSkins.SelectedIndexChanged += new System.EventHandler(this.comboBoxSkins_SelectedIndexChanged);
			// 
			// pictureSkin
			// 
			this.pictureSkin.AccessibleDescription = null;
			this.pictureSkin.AccessibleName = null;
			resources.ApplyResources( this.pictureSkin, "pictureSkin" );
			this.pictureSkin.BackColor = Color.White;
			this.pictureSkin.BackgroundImage = null;
			this.pictureSkin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureSkin.Font = null;
			this.pictureSkin.ImageLocation = null;
			this.pictureSkin.Name = "pictureSkin";
			this.pictureSkin.TabStop = false;
			// 
			// labelAuthor
			// 
			this.labelAuthor.AccessibleDescription = null;
			this.labelAuthor.AccessibleName = null;
			resources.ApplyResources( this.labelAuthor, "labelAuthor" );
			this.labelAuthor.Font = null;
			this.labelAuthor.Name = "labelAuthor";
			// 
			// PrefsSkinControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources( this, "$this" );
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = null;
			this.Controls.Add( this.groupSkin );
			this.Font = null;
			this.Name = "PrefsSkinControl";
			this.Load += new System.EventHandler( this.PrefsSkinControl_Load );
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PrefsSkinControl_HelpRequested);
			this.groupSkin.ResumeLayout( false );
			this.groupSkin.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureSkin)).EndInit();
			this.ResumeLayout( false );
			Loader.ResourceLoader.load_resources(this);

		}

		#endregion

		#region VoiceMorph logic

		private void PrefsSkinControl_Load(object sender, System.EventArgs e)
		{
			// The catalog is read only at run time, so the designer can host the control without
			// it.
			if ( !this.DesignMode )
			{
				// The standard-mode entry is added first, so index 0 means standard mode
				// everywhere else in the class.
				SkinEntry studioEntry = new SkinEntry(DEFAULT_UI_STR);
                studioEntry.Name = Resources.STUDIO_MODE;
                this.comboBoxSkins.Items.Add(studioEntry);

				// Load up the combo box
				ArrayList skinFiles = SkinCatalog.Instance.Skins;
		
				foreach ( string skinFile in skinFiles )
				{
					SkinEntry entry = new SkinEntry( skinFile );
					comboBoxSkins.Items.Add( entry );
					// A saved skin is reselected only when standard mode was not the saved choice
					// and its path matches exactly.
					if ( ( AppSettings2.Default.StudioMode == false ) && ( AppSettings2.Default.SkinFile == skinFile ) )
					{
						comboBoxSkins.SelectedItem = entry;
					}
				}

				// If no saved skin matched, for example because its file is no longer listed, the
				// selection falls back to the standard mode at index 0.
				if ( comboBoxSkins.Items.Count > 0 && comboBoxSkins.SelectedIndex < 0 )
					comboBoxSkins.SelectedIndex = 0;

				// Index 0 shows the standard-mode details and screenshot and enables the colour
				// button; any other index shows that skin's catalog details and disables the
				// button.
				if ( comboBoxSkins.SelectedIndex <= 0 )
				{
					// Start out with an empty box
					DefaultSkin();
					this.buttonColorScheme.Enabled = true;

					// Show the 3D screenshot
					pictureSkin.Image = DefaultImage();
				}
				else
				{
					SkinEntry skin = comboBoxSkins.SelectedItem as SkinEntry;
					
					string strname = skin.FilePath;
					SelectedSkin = strname;
					textDescription.Text = SkinCatalog.Instance.GetSkinDescription( strname );
					textAuthor.Text = SkinCatalog.Instance.GetSkinAuthor( strname );
					textDate.Text = SkinCatalog.Instance.GetSkinDate( strname ).ToShortDateString();;

					// Remove the old one
					Image theimage = ShowSkinImage( SkinCatalog.Instance.GetSkinImage( strname ) );
					
					if ( this.pictureSkin.Image != null )
					{
						this.pictureSkin.Image.Dispose();
						this.pictureSkin.Image = null;
					}

					this.pictureSkin.Image = theimage;
					this.txtVersion.Text = SkinCatalog.Instance.GetSkinVersion( strname );
					
					this.buttonColorScheme.Enabled = false;
				}

				// Scheme values are loaded whatever skin is selected, so they are kept through a
				// switch to a skin and back.
				this.panelSchemeColor.FrameColor = AppSettings2.Default.SchemeColor;
				ColorScheme = AppSettings2.Default.SchemeColor;			
				ColorSchemeBack = AppSettings2.Default.SchemeBackColor;
				Intensity = AppSettings2.Default.SchemeIntensity;
			}
		}

		/// <summary>
		/// Fills the detail boxes for the standard mode with today's date and the application's
		/// product version, and clears the preview; callers set the screenshot afterwards.
		/// </summary>
		void DefaultSkin()
		{
			this.textDescription.Text = Resources.STUDIO_MODE_DESCRIPTION;
			this.textAuthor.Text = "ZalriDor";
			this.textDate.Text = System.DateTime.Now.ToShortDateString();
			this.txtVersion.Text = System.Windows.Forms.Application.ProductVersion;

			// Remove the old one
			if ( this.pictureSkin.Image != null )
			{
				this.pictureSkin.Image.Dispose();
				this.pictureSkin.Image = null;
			}
		}

		/// <summary>
		/// Scales the image to fit the picture box less a 10-pixel margin, keeping its aspect ratio
		/// and never enlarging it; height is clamped first and width second, so both limits hold.
		/// Example: a 210x160 box gives a 200x150 limit, and an 800x400 source (aspect 2.0) becomes
		/// 300x150 after the height step and 200x100 after the width step. A null source gives
		/// null.
		/// </summary>
		Image ShowSkinImage( Image sourceImage )
		{
			Image theimage = null;
			if ( sourceImage != null )
			{		
				int width;
				int height;
				float aspect;

				width = sourceImage.Width;
				height = sourceImage.Height;

				int resizedWidth = pictureSkin.Width - 10;
				int resizedHeight = pictureSkin.Height - 10;

				aspect = (float)sourceImage.Width / (float)sourceImage.Height;

				if ( height > resizedHeight )
				{
					height = resizedHeight;
					width = (int)( height * aspect );
				}

				if ( width > resizedWidth )
				{
					width = resizedWidth;
					// The integer casts truncate, so a side can come out one pixel short of the
					// exact ratio.
					height = (int)( width / aspect );
				}

				// GetThumbnailImage returns a separate image, which the caller then owns and
				// disposes.
				theimage = sourceImage.GetThumbnailImage( width, height, null, IntPtr.Zero );
			}
			
			return theimage;
		}

		/// <summary>
		/// Writes the page's choices to the settings and always returns true.
		/// </summary>
		public bool DoPersist()
		{
			// Grab whatever we selected
			SkinEntry skin = this.comboBoxSkins.SelectedItem as SkinEntry;

			// Modified is raised only when a skin file was saved before and differs from the
			// selected entry's path: saved a.skn with b.skn selected flags it, while a first-ever
			// choice does not. The standard-mode entry compares its marker path, so choosing it
			// also counts as a change.
			if ( AppSettings2.Default.SkinFile != string.Empty )
			{
				if ( AppSettings2.Default.SkinFile != skin.FilePath )
				{
					OwnerDialog.Modified = true;
				}
			}

			if ( SelectedSkin != string.Empty )
			{
				AppSettings2.Default.SkinFile = SelectedSkin;
			}
			// Standard mode is marked by this flag rather than by SkinFile, because SkinFile keeps
			// the last real skin path.
			AppSettings2.Default.StudioMode = ( comboBoxSkins.SelectedIndex == 0 );	// See if this is studio mode

			AppSettings2.Default.SchemeColor = ColorScheme;
			AppSettings2.Default.SchemeBackColor = ColorSchemeBack;
			AppSettings2.Default.SchemeIntensity = Intensity;
			
			return true;
		}

		#endregion

		private void comboBoxSkins_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Handles a user's pick with the same two branches Load uses, then returns early for the
		/// standard mode so none of the catalog lookups run for its marker path.
		/// </summary>
		private void comboBoxSkins_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			SkinEntry skin = this.comboBoxSkins.SelectedItem as SkinEntry;

			if ( skin.FilePath == DEFAULT_UI_STR )
			{
				DefaultSkin();
				this.buttonColorScheme.Enabled = true;

				// Remove the old one
				if ( this.pictureSkin.Image != null )
				{
					this.pictureSkin.Image.Dispose();
					this.pictureSkin.Image = null;
				}

				// Show the 3D screenshot
				this.pictureSkin.Image = DefaultImage();

				return;   // studio mode
			}

			// The path is remembered before the details are read, so DoPersist saves this skin
			// even if the catalog lookups show partial data.
			string strname = skin.FilePath;
			SelectedSkin = strname;
			textDescription.Text = SkinCatalog.Instance.GetSkinDescription( strname );
			textAuthor.Text = SkinCatalog.Instance.GetSkinAuthor( strname );
			textDate.Text = SkinCatalog.Instance.GetSkinDate( strname ).ToShortDateString();
			txtVersion.Text = SkinCatalog.Instance.GetSkinVersion( strname );

			Image theimage = ShowSkinImage( SkinCatalog.Instance.GetSkinImage( strname ) );

			if ( this.pictureSkin.Image != null )
			{
				this.pictureSkin.Image.Dispose();
				this.pictureSkin.Image = null;
			}

			// When the skin has no image, the old preview is still cleared, so a stale picture
			// never stays beside new details.
			if ( theimage != null )
			{
				this.pictureSkin.Image = theimage;
			}

			this.buttonColorScheme.Enabled = false;
		}

		/// <summary>
		/// Loads the screenshot by file name through ImageLoader; the returned image becomes the
		/// preview, which this page disposes when it is replaced and in Dispose.
		/// </summary>
		private Image DefaultImage()
		{
			return ImageLoader.LoadImage("StudioScreenShot.jpg");
		}

		private void PrefsSkinControl_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			try
			{
				int nAreaID;
				string strAreaType;

                // The area values from AdInfoProvider go into the query of the help address; any
                // failure while getting them or opening the browser shows the offline message
                // instead.
                AdInfoProvider.GetAdInfo( 4100, out nAreaID, out strAreaType );
				string strAddr = string.Format( "http://www.support.example/support/MVPro40/MorphDocPrefs.aspx?ADTYPE={0}&ADID={1}#PrefSkins", strAreaType, nAreaID );

                BrowserLauncher.OpenUrl(this, strAddr);
			}
			catch (Exception)
			{
				MessageBox.Show( this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE );
			}

			// Marking the event handled keeps it from reaching the parent controls, whether or not
			// the page opened.
			e.Handled = true;
		}

		private void buttonColorScheme_Click(object sender, System.EventArgs e)
		{
			// The selector starts from the current working values, and on cancel they stay as they
			// were; only the fields and the swatch change here, and the settings change only in
			// DoPersist.
			using (SchemeColorSelector scs = new SchemeColorSelector())
			{
				scs.SelectedColor = ColorScheme;
				scs.CustomColor = ColorSchemeBack;
				// Intensity is passed to and from the selector as its SelectedIndex.
				scs.SelectedIndex = Intensity;

				if (DialogResult.OK != scs.ShowDialog(this)) return;
		
				ColorScheme = scs.SelectedColor;
				ColorSchemeBack = scs.CustomColor;
				Intensity = scs.SelectedIndex;
			}

			panelSchemeColor.FrameColor = ColorScheme;
		}
	}


	/// <summary>
	/// Paints the scheme colour as a rounded, shaded swatch, with an optional highlight frame drawn
	/// behind it.
	/// </summary>
	public class ColorSchemePanel : Control
	{
		#region Windows Designer

		private IContainer components = null;

		public ColorSchemePanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Double buffering, painting only in WM_PAINT and user paint avoid flicker;
			// ResizeRedraw repaints the whole swatch on resize, so the gradient is rebuilt for the
			// new size.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		#endregion

		#region Member Variables

		private bool highlighted = false;
		private Color frameColor = Color.Black;

		#endregion

		public Color FrameColor
		{
			get { return frameColor; }
			// Setting either property repaints at once through Refresh.
			set { frameColor = value; Refresh(); }
		}
		
		public bool Highlighted
		{
			get { return highlighted; }
			set { highlighted = value; Refresh(); }
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint( pe );
			pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			Rectangle rectangle = this.ClientRectangle;
			// Shrinking by one pixel keeps the outline on the right and bottom edges from being
			// clipped by the client area.
			rectangle.Height -= 1;
			rectangle.Width -= 1;

			Rectangle rect2 = rectangle;

			// The swatch sits 5 pixels inside the outer rectangle, leaving the margin where the
			// highlight shows; a 40x20 control gives a 39x19 outer and a 29x9 inner rectangle.
			rect2.Inflate( -5, -5 );

			if ( highlighted )
			{
				using (Brush brush = new SolidBrush(System.Drawing.SystemColors.HotTrack))
				using (GraphicsPath outline = PathHelper.RoundRect(rectangle, 2))
				{
				    pe.Graphics.FillPath(brush, outline);
				}
			}

			using (GraphicsPath path = PathHelper.RoundRect( rect2, 6 ))
			using (System.Drawing.Drawing2D.LinearGradientBrush brush = LeftToRightGradientBrush( rect2 ))
			{
				pe.Graphics.FillPath( brush, path );
				// Draw the rectangle
                using (Pen pen = new Pen(frameColor, 0.5f))
				{
					pe.Graphics.DrawPath( pen, path );
				}
			}

			// Smoothing is set back so later drawing on the same Graphics is not antialiased.
			pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
		}

		/// <summary>
		/// The 90-degree angle runs this gradient from top to bottom, not left to right: lighter at
		/// the top and bottom edges and pure frame colour in the band from 46% to 54%. The lighter
		/// colour adds 60 to each channel, capped at 255, so Maroon (128,0,0) gives (188,60,60) and
		/// a channel of 220 becomes 255.
		/// </summary>
		System.Drawing.Drawing2D.LinearGradientBrush LeftToRightGradientBrush( Rectangle r )
		{
			System.Drawing.Drawing2D.LinearGradientBrush l;
			// The two colours given here are replaced by InterpolationColors below; the
			// constructor only fixes the brush's rectangle and angle.
			l = new System.Drawing.Drawing2D.LinearGradientBrush( r, frameColor, frameColor, 90.0F);
			System.Drawing.Drawing2D.ColorBlend cblend = new System.Drawing.Drawing2D.ColorBlend( 4 );
			
			Color[] colors = new Color[4];

			// lighten it up a bit
			byte r1 = (byte)Math.Min( 255, frameColor.R + 60);
			byte g1 = (byte)Math.Min( 255, frameColor.G + 60);
			byte b1 = (byte)Math.Min( 255, frameColor.B + 60);

			Color newcol = Color.FromArgb( r1, g1, b1 );

			colors[0] = newcol;
			colors[1] = frameColor;
			colors[2] = frameColor;
			colors[3] = newcol;

			float[] percents = new float[4];
			percents[0] = 0.0f;
			percents[1] = 0.46f;
			percents[2] = 0.54f;
			percents[3] = 1.0f;

			cblend.Colors = colors;
			cblend.Positions = percents;
			l.InterpolationColors = cblend;

			return l;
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

		#region Windows Designer

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
