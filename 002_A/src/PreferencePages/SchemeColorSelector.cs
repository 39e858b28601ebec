/*
 * Lets the user pick one of eight colour swatches, seven fixed ones and a custom one, and keeps
 * the choice in three fields that callers read and write through the public properties. A caller
 * sets the properties after construction, and the Load handler then highlights the matching swatch
 * and shows the custom colour. Each swatch click clears all highlights, highlights that swatch,
 * copies its frame colour into the selection and records its index. The Customize button opens a
 * colour picker that replaces the custom colour and selects the custom swatch.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PreferencePages
{
    /// <summary>
    /// Used as a dialog: a caller constructs it, sets SelectedIndex and CustomColor, shows it, and
    /// reads the properties back. Swatch clicks write the fields at once, so OK and Cancel only set
    /// the dialog result, and after Cancel the properties still hold the last clicked swatch.
    /// </summary>
    public class SchemeColorSelector : Form
    {
        /// <summary>
        /// Swatch number from 0 to 7, in the order maroon, charcoal, blue, green, light brown,
        /// purple, olive, custom; the default 0 matches the maroon panel that starts highlighted.
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// Starts as Maroon to agree with index 0 and the maroon panel that InitializeComponent
        /// highlights, so a caller that sets nothing reads back a matching pair.
        /// </summary>
        private Color selectedColor = Color.Maroon;
        /// <summary>
        /// Starts equal to the custom panel's initial frame colour, so the custom swatch looks the
        /// same before and after Load.
        /// </summary>
        private Color customColor = Color.DarkSlateGray;
        /// <summary>
        /// InitializeComponent does not assign this container, so the null check in Dispose is what
        /// keeps Dispose from failing on it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnOK;
        /// <summary>
        /// One of eight swatch panels. Each index from 0 to 7 names exactly one of them, and that
        /// pairing is repeated in HighlightScheme, the click handlers and ClearHighlights.
        /// </summary>
        private ColorSchemePanel schemeMaroon;
        private ColorSchemePanel schemeCharcoal;
        private Label labelInstructions;
        private Label labelMaroon;
        private Label labelCharcoal;
        private ColorSchemePanel schemeBlue;
        private Label labelBlue;
        private ColorSchemePanel schemeGreen;
        private Label labelGreen;
        private ColorSchemePanel schemeLightBrown;
        private Label labelBrown;
        private ColorSchemePanel schemePurple;
        private Label labelPurple;
        private ColorSchemePanel schemeOlive;
        private Label labelOlive;
        private ColorSchemePanel schemeCustom;
        /// <summary>
        /// Opens colorDialog. Apart from the CustomColor setter, its handler is the only code that
        /// changes customColor.
        /// </summary>
        private Button btnCustomize;
        /// <summary>
        /// A single picker instance, seeded with customColor before every opening.
        /// </summary>
        private ColorDialog colorDialog;

        #region Public Getter/Setter Methods

        /// <summary>
        /// Stored apart from SelectedIndex, and Load does not bring the two into line: a caller
        /// that sets index 3 without the green colour sees green highlighted yet reads back Maroon,
        /// unless a swatch or Customize is then used.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return this.selectedColor;
            }
            set
            {
                this.selectedColor = value;
            }
        }

        /// <summary>
        /// Load copies this into the custom panel only once. A value set after Load stays in the
        /// field, but clicking the custom swatch returns the panel's colour, not this one.
        /// </summary>
        public Color CustomColor
        {
            get
            {
                return this.customColor;
            }
            set
            {
                this.customColor = value;
            }
        }

        /// <summary>
        /// No range check: a value outside 0 to 7 makes HighlightScheme leave every swatch
        /// unhighlighted.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                this.selectedIndex = value;
            }
        }

        #endregion
        
        #region Constructors

        public SchemeColorSelector()
        {
            // Builds all controls, so the properties can be set straight after construction and
            // before the form is shown.
            this.InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clean up our code when we close the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is false when called from a finalizer, where other managed objects may
            // already be gone, so the container is released only on explicit disposal.
            if (disposing &&
                (this.components != null))
            {
                this.components.Dispose();
            }
            // Lets the Form base class release its child controls and window handle.
            base.Dispose(disposing);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs before the form is first shown, so it sees property values the caller set after
        /// construction; it does not touch selectedColor.
        /// </summary>
        private void SchemeColorSelector_Load(object sender, EventArgs e)
        {
            // Replaces the designer state, where maroon was highlighted; a stored index of 4, say,
            // clears maroon and highlights light brown.
            this.HighlightScheme(this.selectedIndex);
            // Overwrites the DarkSlateGray frame set in InitializeComponent with the caller's
            // colour, which the custom swatch click then returns.
            this.schemeCustom.FrameColor = this.customColor;
        }

        /// <summary>
        /// Maps an index to its panel. The numbers must match the selectedIndex each click handler
        /// records, or a reopened dialog highlights a swatch other than the one chosen.
        /// </summary>
        private void HighlightScheme(int index)
        {
            // Clearing first keeps at most one swatch highlighted whatever was highlighted before.
            this.ClearHighlights();
            switch (index)
            {
                case 0:
                    this.schemeMaroon.Highlighted = true;
                    return;

                case 1:
                    this.schemeCharcoal.Highlighted = true;
                    return;

                case 2:
                    this.schemeBlue.Highlighted = true;
                    return;

                case 3:
                    this.schemeGreen.Highlighted = true;
                    return;

                case 4:
                    this.schemeLightBrown.Highlighted = true;
                    return;

                case 5:
                    this.schemePurple.Highlighted = true;
                    return;

                case 6:
                    this.schemeOlive.Highlighted = true;
                    return;

                case 7:
                    this.schemeCustom.Highlighted = true;
                    return;
            }
        }
        /// <summary>
        /// Every swatch handler takes the colour from the panel's FrameColor, so the values set in
        /// InitializeComponent are the colours this dialog returns.
        /// </summary>
        private void schemeMaroon_Click(object sender, EventArgs e)
        {
            // Calls ClearHighlights directly instead of HighlightScheme, so each handler writes
            // the index-to-panel pairing out by hand and must stay in step with the switch.
            this.ClearHighlights();
            this.schemeMaroon.Highlighted = true;
            this.selectedColor = this.schemeMaroon.FrameColor;
            // Recorded so a caller can save it and hand it back through SelectedIndex when opening
            // the dialog again.
            this.selectedIndex = 0;
        }

        private void schemeCharcoal_Click(object sender, EventArgs e)
        {
            this.ClearHighlights();
            this.schemeCharcoal.Highlighted = true;
            this.selectedColor = this.schemeCharcoal.FrameColor;
            this.selectedIndex = 1;
        }

        private void schemeBlue_Click(object sender, EventArgs e)
        {
            this.ClearHighlights();
            this.schemeBlue.Highlighted = true;
            this.selectedColor = this.schemeBlue.FrameColor;
            this.selectedIndex = 2;
        }

        private void schemeGreen_Click(object sender, EventArgs e)
        {
            this.ClearHighlights();
            this.schemeGreen.Highlighted = true;
            this.selectedColor = this.schemeGreen.FrameColor;
            this.selectedIndex = 3;
        }

        private void schemeLightBrown_Click(object sender, EventArgs e)
        {
            this.ClearHighlights();
            this.schemeLightBrown.Highlighted = true;
            this.selectedColor = this.schemeLightBrown.FrameColor;
            this.selectedIndex = 4;
        }

        private void schemePurple_Click(object sender, EventArgs e)
        {
            this.ClearHighlights();
            this.schemePurple.Highlighted = true;
            this.selectedColor = this.schemePurple.FrameColor;
            this.selectedIndex = 5;
        }

        private void schemeOlive_Click(object sender, EventArgs e)
        {
            this.ClearHighlights();
            this.schemeOlive.Highlighted = true;
            this.selectedColor = this.schemeOlive.FrameColor;
            this.selectedIndex = 6;
        }
        
        /// <summary>
        /// Returns whatever colour was last pushed into the custom panel, either by Load from
        /// customColor or by btnCustomize_Click.
        /// </summary>
        private void schemeCustom_Click(object sender, EventArgs e)
        {
            this.ClearHighlights();
            this.schemeCustom.Highlighted = true;
            this.selectedColor = this.schemeCustom.FrameColor;
            // 7 marks the custom swatch, but the index alone does not carry the colour, so a
            // caller restoring index 7 must also restore CustomColor for the panel to show it.
            this.selectedIndex = 7;
        }
 
        /// <summary>
        /// Must name every swatch panel; a new swatch needs a line here, a case in HighlightScheme
        /// and its own click handler.
        /// </summary>
        private void ClearHighlights()
        {
            this.schemeMaroon.Highlighted = false;
            this.schemeCharcoal.Highlighted = false;
            this.schemeBlue.Highlighted = false;
            this.schemeGreen.Highlighted = false;
            this.schemeLightBrown.Highlighted = false;
            this.schemePurple.Highlighted = false;
            this.schemeOlive.Highlighted = false;
            this.schemeCustom.Highlighted = false;
        }

        private void btnCustomize_Click(object sender, EventArgs e)
        {
            // Seeds the picker with the current custom colour so reopening it starts from the last
            // choice.
            this.colorDialog.Color = this.customColor;
            // Passing this as owner makes the picker modal over the selector itself rather than
            // over the caller's window.
            if (DialogResult.OK == this.colorDialog.ShowDialog(this))
            {
                // Kept in the field so the CustomColor getter hands the new colour back and the
                // next opening starts from it.
                this.customColor = this.colorDialog.Color;
                this.schemeCustom.FrameColor = this.customColor;
                // For example, if the user picks a colour and presses OK, the custom frame shows
                // it, swatch 7 becomes the only highlight and selectedColor takes that colour; on
                // Cancel nothing changes.
                this.HighlightScheme(7);
                this.selectedColor = this.schemeCustom.FrameColor;
                // Needed here because HighlightScheme only changes highlights and never records an
                // index.
                this.selectedIndex = 7;
            }
        }

        #endregion
 
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and lays out the controls, with text and positions taken from the form's
        /// resources. The OK and Cancel buttons carry DialogResult values, so pressing either
        /// closes a modally shown form with that result without any handler. Only maroon starts
        /// highlighted. The picker opens fully expanded and allows any colour.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(SchemeColorSelector));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.labelMaroon = new System.Windows.Forms.Label();
            this.labelCharcoal = new System.Windows.Forms.Label();
            this.labelBlue = new System.Windows.Forms.Label();
            this.labelGreen = new System.Windows.Forms.Label();
            this.labelBrown = new System.Windows.Forms.Label();
            this.labelPurple = new System.Windows.Forms.Label();
            this.labelOlive = new System.Windows.Forms.Label();
            this.btnCustomize = new System.Windows.Forms.Button();
            this.schemeCustom = new ColorSchemePanel();
            this.schemeOlive = new ColorSchemePanel();
            this.schemePurple = new ColorSchemePanel();
            this.schemeLightBrown = new ColorSchemePanel();
            this.schemeGreen = new ColorSchemePanel();
            this.schemeBlue = new ColorSchemePanel();
            this.schemeCharcoal = new ColorSchemePanel();
            this.schemeMaroon = new ColorSchemePanel();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            componentResourceManager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            componentResourceManager.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // labelInstructions
            // 
            this.labelInstructions.AccessibleDescription = null;
            this.labelInstructions.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelInstructions, "labelInstructions");
            this.labelInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelInstructions.Name = "labelInstructions";
            // 
            // labelMaroon
            // 
            this.labelMaroon.AccessibleDescription = null;
            this.labelMaroon.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelMaroon, "labelMaroon");
            this.labelMaroon.Name = "labelMaroon";
            // 
            // labelCharcoal
            // 
            this.labelCharcoal.AccessibleDescription = null;
            this.labelCharcoal.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelCharcoal, "labelCharcoal");
            this.labelCharcoal.Name = "labelCharcoal";
            // 
            // labelBlue
            // 
            this.labelBlue.AccessibleDescription = null;
            this.labelBlue.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelBlue, "labelBlue");
            this.labelBlue.Name = "labelBlue";
            // 
            // labelGreen
            // 
            this.labelGreen.AccessibleDescription = null;
            this.labelGreen.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelGreen, "labelGreen");
            this.labelGreen.Name = "labelGreen";
            // 
            // labelBrown
            // 
            this.labelBrown.AccessibleDescription = null;
            this.labelBrown.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelBrown, "labelBrown");
            this.labelBrown.Name = "labelBrown";
            // 
            // labelPurple
            // 
            this.labelPurple.AccessibleDescription = null;
            this.labelPurple.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelPurple, "labelPurple");
            this.labelPurple.Name = "labelPurple";
            // 
            // labelOlive
            // 
            this.labelOlive.AccessibleDescription = null;
            this.labelOlive.AccessibleName = null;
            componentResourceManager.ApplyResources(this.labelOlive, "labelOlive");
            this.labelOlive.Name = "labelOlive";
            // 
            // btnCustomize
            // 
            this.btnCustomize.AccessibleDescription = null;
            this.btnCustomize.AccessibleName = null;
            componentResourceManager.ApplyResources(this.btnCustomize, "btnCustomize");
            this.btnCustomize.BackgroundImage = null;
            this.btnCustomize.Font = null;
            this.btnCustomize.Name = "btnCustomize";
            this.btnCustomize.UseVisualStyleBackColor = true;
            this.btnCustomize.Click += new System.EventHandler(this.btnCustomize_Click);
            // 
            // schemeCustom
            // 
            this.schemeCustom.AccessibleDescription = null;
            this.schemeCustom.AccessibleName = null;
            componentResourceManager.ApplyResources(this.schemeCustom, "schemeCustom");
            this.schemeCustom.BackgroundImage = null;
            this.schemeCustom.Font = null;
            this.schemeCustom.FrameColor = Color.DarkSlateGray;
            this.schemeCustom.Name = "schemeCustom";
            this.schemeCustom.Highlighted = false;
            this.schemeCustom.Click += new System.EventHandler(this.schemeCustom_Click);
            // 
            // schemeOlive
            // 
            this.schemeOlive.AccessibleDescription = null;
            this.schemeOlive.AccessibleName = null;
            componentResourceManager.ApplyResources(this.schemeOlive, "schemeOlive");
            this.schemeOlive.BackgroundImage = null;
            this.schemeOlive.Font = null;
            this.schemeOlive.FrameColor = Color.FromArgb(64, 64, 0);
            this.schemeOlive.Name = "schemeOlive";
            this.schemeOlive.Highlighted = false;
            this.schemeOlive.Click += new System.EventHandler(this.schemeOlive_Click);
            // 
            // schemePurple
            // 
            this.schemePurple.AccessibleDescription = null;
            this.schemePurple.AccessibleName = null;
            componentResourceManager.ApplyResources(this.schemePurple, "schemePurple");
            this.schemePurple.BackgroundImage = null;
            this.schemePurple.Font = null;
            this.schemePurple.FrameColor = Color.Purple;
            this.schemePurple.Name = "schemePurple";
            this.schemePurple.Highlighted = false;
            this.schemePurple.Click += new System.EventHandler(this.schemePurple_Click);
            // 
            // schemeLightBrown
            // 
            this.schemeLightBrown.AccessibleDescription = null;
            this.schemeLightBrown.AccessibleName = null;
            componentResourceManager.ApplyResources(this.schemeLightBrown, "schemeLightBrown");
            this.schemeLightBrown.BackgroundImage = null;
            this.schemeLightBrown.Font = null;
            this.schemeLightBrown.FrameColor = Color.SaddleBrown;
            this.schemeLightBrown.Name = "schemeLightBrown";
            this.schemeLightBrown.Highlighted = false;
            this.schemeLightBrown.Click += new System.EventHandler(this.schemeLightBrown_Click);
            // 
            // schemeGreen
            // 
            this.schemeGreen.AccessibleDescription = null;
            this.schemeGreen.AccessibleName = null;
            componentResourceManager.ApplyResources(this.schemeGreen, "schemeGreen");
            this.schemeGreen.BackgroundImage = null;
            this.schemeGreen.Font = null;
            this.schemeGreen.FrameColor = Color.FromArgb(53, 120, 50);
            this.schemeGreen.Name = "schemeGreen";
            this.schemeGreen.Highlighted = false;
            this.schemeGreen.Click += new System.EventHandler(this.schemeGreen_Click);
            // 
            // schemeBlue
            // 
            this.schemeBlue.AccessibleDescription = null;
            this.schemeBlue.AccessibleName = null;
            componentResourceManager.ApplyResources(this.schemeBlue, "schemeBlue");
            this.schemeBlue.BackgroundImage = null;
            this.schemeBlue.Font = null;
            this.schemeBlue.FrameColor = Color.FromArgb(54, 79, 137);
            this.schemeBlue.Name = "schemeBlue";
            this.schemeBlue.Highlighted = false;
            this.schemeBlue.Click += new System.EventHandler(this.schemeBlue_Click);
            // 
            // schemeCharcoal
            // 
            this.schemeCharcoal.AccessibleDescription = null;
            this.schemeCharcoal.AccessibleName = null;
            componentResourceManager.ApplyResources(this.schemeCharcoal, "schemeCharcoal");
            this.schemeCharcoal.BackgroundImage = null;
            this.schemeCharcoal.Font = null;
            this.schemeCharcoal.FrameColor = Color.FromArgb(40, 40, 40);
            this.schemeCharcoal.Name = "schemeCharcoal";
            this.schemeCharcoal.Highlighted = false;
            this.schemeCharcoal.Click += new System.EventHandler(this.schemeCharcoal_Click);
            // 
            // schemeMaroon
            // 
            this.schemeMaroon.AccessibleDescription = null;
            this.schemeMaroon.AccessibleName = null;
            componentResourceManager.ApplyResources(this.schemeMaroon, "schemeMaroon");
            this.schemeMaroon.BackgroundImage = null;
            this.schemeMaroon.Font = null;
            this.schemeMaroon.FrameColor = System.Drawing.Color.Maroon;
            this.schemeMaroon.Name = "schemeMaroon";
            this.schemeMaroon.Highlighted = true;
            this.schemeMaroon.Click += new System.EventHandler(this.schemeMaroon_Click);
            // 
            // colorDialog
            // 
            this.colorDialog.AnyColor = true;
            this.colorDialog.FullOpen = true;
            // 
            // SchemeColorSelector
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            componentResourceManager.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.btnCustomize);
            this.Controls.Add(this.schemeCustom);
            this.Controls.Add(this.labelOlive);
            this.Controls.Add(this.schemeOlive);
            this.Controls.Add(this.labelPurple);
            this.Controls.Add(this.schemePurple);
            this.Controls.Add(this.labelBrown);
            this.Controls.Add(this.schemeLightBrown);
            this.Controls.Add(this.labelGreen);
            this.Controls.Add(this.schemeGreen);
            this.Controls.Add(this.labelBlue);
            this.Controls.Add(this.schemeBlue);
            this.Controls.Add(this.labelCharcoal);
            this.Controls.Add(this.labelMaroon);
            this.Controls.Add(this.labelInstructions);
            this.Controls.Add(this.schemeCharcoal);
            this.Controls.Add(this.schemeMaroon);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchemeColorSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SchemeColorSelector_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
            Loader.ResourceLoader.load_resources(this);
        }

        #endregion
    }
}
