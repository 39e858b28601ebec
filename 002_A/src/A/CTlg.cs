/*
 * Provides small Windows Forms windows: a rich text box that embeds clickable links, a read-only
 * form that shows RTF with links, a properties dialog for a background item with an image preview,
 * and a preferences dialog with one options page. In LinkTextForm, the MY setter cuts link markup
 * out of its input, loads the rest as RTF, then adds each link back through LinkRichTextBox.MY; a
 * click passes the part after the comma to ShellHelper.ShowMessage. BackgroundPropertiesDialog
 * edits a copy of an item, and the caller reads Item after OK. PreferencesDialog reads its tab
 * from MY in Load and, on OK, stays open if the options page fails to save.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace A {
  /// <summary>
  /// Summary description for CTlg.
  /// </summary>
  public partial class MainForm : System.Windows.Forms.Form {
    #region FW nested type
    public delegate void BringToFrontCallback(object sender);
    #endregion FW nested type
    }

  /// <summary>
  /// A rich text box that can hold links: a link inserted by MY shows its text and hands
  /// "text,address" to LinkClicked.
  /// </summary>
  public class LinkRichTextBox : System.Windows.Forms.RichTextBox {
    public LinkRichTextBox() {
      // With URL detection off, plain text that looks like an address is not made a link, so
      // LinkClicked comes only from links that MY inserts.
      this.DetectUrls = false;
    }

    /// <summary>
    /// Inserts text at position (past the end: at the end) as a link to address.
    /// </summary>
    public void MY(string address, string text, int position) {
      if(position < 0 || position > this.TextLength) {
        position = this.TextLength;
      }
      this.Select(position, 0);
      // The field instruction carries "text,address", which LinkClicked receives; only the
      // underlined text is shown.
      this.SelectedRtf = @"{\rtf1\ansi{\field{\*\fldinst{HYPERLINK """ + text + "," + address + @"""}}{\fldrslt{\ul " + text + "}}}}";
    }
  }

  public class LinkTextForm : System.Windows.Forms.Form {
    private LinkRichTextBox richTextBox;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.Panel panelMain;
    private System.ComponentModel.Container components;

    public LinkTextForm() {
      this.InitializeComponent();

      richTextBox = new LinkRichTextBox();
      richTextBox.ReadOnly = true;
      panelMain.Controls.Add(richTextBox);
      // The box is sized once here and has no Dock or Anchor set, so later changes to the panel's
      // size do not resize it.
      richTextBox.Size = panelMain.ClientSize;
      richTextBox.LinkClicked += this.RichTextBox_LinkClicked;
    }
    public string MY {
      set {
        ArrayList links = new ArrayList();
        string s = value;
        int index = s.IndexOf("<link");
        while (index >= 0) {
          // Each segment runs from "<link" to 12 characters past the first "</link>" in s. For
          // example, "<link" at 10 and "</link>" at 40 give a count of 42, so characters 10 to 51
          // are cut.
          int count = (s.IndexOf("</link>") + 12) - index;
          links.Add(s.Substring(index, count));
          s = s.Remove(index, count);
          index = s.IndexOf("<link");
        }

        // What is left after the cuts is loaded as RTF, so it must be valid RTF text.
        MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(s));
        richTextBox.LoadFile(stream, RichTextBoxStreamType.RichText);

        foreach (string link in links) {
          int end = link.IndexOf(">");
          if (end > 0) {
            // The link text lies between position 15 and the first ">", and the address runs from
            // 14 characters past that ">" up to "</link>".
            string linkText = link.Substring(15, end - 15);
            end += 14;
            int endOfLink = link.IndexOf("</link>");
            string linkUrl = link.Substring(end, (endOfLink - end));
            // Each link goes in just before the last character. Insertion makes the text longer,
            // so each later link lands after the one before it. Links keep their input order but
            // are grouped near the end, not at their original places. On empty text the position
            // is -1, which MY moves to the end.
            richTextBox.MY(linkUrl, linkText, richTextBox.Text.Length - 1);
          }
        }
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinkTextForm));
      this.buttonOk = new System.Windows.Forms.Button();
      this.panelMain = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // button_ok
      // 
      resources.ApplyResources(this.buttonOk, "button_ok");
      this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOk.Name = "button_ok";
      // 
      // richTextBox_main
      // 
      resources.ApplyResources(this.panelMain, "richTextBox_main");
      this.panelMain.Name = "richTextBox_main";
      // 
      // Catalog
      // 
      this.AcceptButton = this.buttonOk;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.buttonOk;
      this.ControlBox = false;
      this.Controls.Add(this.panelMain);
      this.Controls.Add(this.buttonOk);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Catalog";
      this.ShowInTaskbar = false;
      this.TopMost = true;
      this.Load += new System.EventHandler(this.YC_Load);
      this.ResumeLayout(false);

    }
    #endregion

    private void YC_Load(object sender, EventArgs e) {
    }

    private void RichTextBox_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e) {
      // Everything after the first comma is kept. "Help,page" gives "page", and with no comma
      // IndexOf returns -1, so the whole LinkText is used.
      string url = e.LinkText.Substring(e.LinkText.IndexOf(",") + 1);
      ShellHelper.ShowMessage(this, url);
    }
  }

  public class BackgroundPropertiesDialog : System.Windows.Forms.Form {
    /// <summary>
    /// Backing field for Item. It holds the clone made in the constructor, not the caller's object.
    /// </summary>
    private ZalriDor.VoiceMorph.BackgroundItem item;
    private FlatButton okButton;
    private FlatButton cancelButton;
    private System.Windows.Forms.TextBox filenameTextBox;
    private System.Windows.Forms.Label nameLabel;
    private System.Windows.Forms.Label locationLabel;
    private System.Windows.Forms.TextBox messageTextBox;
    private System.Windows.Forms.CheckBox customCursorCheckBox;
    private System.Windows.Forms.CheckBox centerCursorCheckBox;
    private FlatButton browseButton;
    private System.Windows.Forms.OpenFileDialog openCursorDialog;
    private System.Windows.Forms.PictureBox previewPicture;
    private System.ComponentModel.Container components;

    public BackgroundPropertiesDialog(ZalriDor.VoiceMorph.BackgroundItem item) {
      this.InitializeComponent();
      // The dialog works on whatever item.Clone() returns, and Item is written back only on OK, so
      // Cancel leaves the caller's item as it was.
      this.Item = item.Clone();
      this.Text = item.SoundFile;
      this.filenameTextBox.Text = this.Item.Title;
      this.messageTextBox.Text = this.Item.Description;
      // Path.Combine returns ImageFile as it is when ImageFile is rooted, so the full path stored
      // by BrowseButton_Click also works here.
      this.LoadPreview(Path.Combine(this.Item.Directory, this.Item.ImageFile));
      centerCursorCheckBox.Visible = false;
      customCursorCheckBox.Visible = false;
      this.centerCursorCheckBox.Checked = this.Item.RequiresCertificate;
      // The checkbox handlers run as these are set. An item with RequiresPurchase true and
      // RequiresCertificate false comes out with both boxes checked, so OK saves
      // RequiresCertificate as true.
      this.customCursorCheckBox.Checked = this.Item.RequiresPurchase;
    }
    #region WNABD.OptionItem Item
    public ZalriDor.VoiceMorph.BackgroundItem Item {
      get {
        return item;
      }
      set {
        item = value;
      }
    }
    #endregion
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundPropertiesDialog));
      this.okButton = new FlatButton();
      this.cancelButton = new FlatButton();
      this.filenameTextBox = new System.Windows.Forms.TextBox();
      this.nameLabel = new System.Windows.Forms.Label();
      this.locationLabel = new System.Windows.Forms.Label();
      this.messageTextBox = new System.Windows.Forms.TextBox();
      this.customCursorCheckBox = new System.Windows.Forms.CheckBox();
      this.centerCursorCheckBox = new System.Windows.Forms.CheckBox();
      this.browseButton = new FlatButton();
      this.openCursorDialog = new System.Windows.Forms.OpenFileDialog();
      this.previewPicture = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.previewPicture)).BeginInit();
      this.SuspendLayout();
      // 
      // OK_Button
      // 
      resources.ApplyResources(this.okButton, "OK_Button");
      this.okButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
      this.okButton.BorderRoundSize = 3;
      this.okButton.BorderThickness = 2;
      this.okButton.CheckBoxMode = false;
      this.okButton.Checked = false;
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.ForeColor = System.Drawing.Color.Silver;
      this.okButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
      this.okButton.Name = "OK_Button";
      this.okButton.PrimaryImage = null;
      this.okButton.SecondaryImage = null;
      this.okButton.Click += new System.EventHandler(this.OkButton_Click);
      // 
      // Cancel_Button
      // 
      resources.ApplyResources(this.cancelButton, "Cancel_Button");
      this.cancelButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
      this.cancelButton.BorderRoundSize = 3;
      this.cancelButton.BorderThickness = 2;
      this.cancelButton.CheckBoxMode = false;
      this.cancelButton.Checked = false;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.ForeColor = System.Drawing.Color.Silver;
      this.cancelButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
      this.cancelButton.Name = "Cancel_Button";
      this.cancelButton.PrimaryImage = null;
      this.cancelButton.SecondaryImage = null;
      // 
      // Filename_Textbox
      // 
      resources.ApplyResources(this.filenameTextBox, "Filename_Textbox");
      this.filenameTextBox.Name = "Filename_Textbox";
      // 
      // Name_Label
      // 
      resources.ApplyResources(this.nameLabel, "Name_Label");
      this.nameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.nameLabel.ForeColor = System.Drawing.Color.White;
      this.nameLabel.Name = "Name_Label";
      // 
      // Location_Label
      // 
      resources.ApplyResources(this.locationLabel, "Location_Label");
      this.locationLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.locationLabel.ForeColor = System.Drawing.Color.White;
      this.locationLabel.Name = "Location_Label";
      // 
      // MessageTextbox
      // 
      resources.ApplyResources(this.messageTextBox, "MessageTextbox");
      this.messageTextBox.Name = "MessageTextbox";
      // 
      // CustomCursor_Checkbox
      // 
      resources.ApplyResources(this.customCursorCheckBox, "CustomCursor_Checkbox");
      this.customCursorCheckBox.ForeColor = System.Drawing.Color.White;
      this.customCursorCheckBox.Name = "CustomCursor_Checkbox";
      this.customCursorCheckBox.UseVisualStyleBackColor = true;
      this.customCursorCheckBox.CheckedChanged += new System.EventHandler(this.CustomCursorCheckBox_CheckedChanged);
      // 
      // CenterCursor_Checkbox
      // 
      resources.ApplyResources(this.centerCursorCheckBox, "CenterCursor_Checkbox");
      this.centerCursorCheckBox.ForeColor = System.Drawing.Color.White;
      this.centerCursorCheckBox.Name = "CenterCursor_Checkbox";
      this.centerCursorCheckBox.UseVisualStyleBackColor = true;
      this.centerCursorCheckBox.CheckedChanged += new System.EventHandler(this.CenterCursorCheckBox_CheckedChanged);
      // 
      // Browse_Button
      // 
      resources.ApplyResources(this.browseButton, "Browse_Button");
      this.browseButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
      this.browseButton.BorderRoundSize = 3;
      this.browseButton.BorderThickness = 2;
      this.browseButton.CheckBoxMode = false;
      this.browseButton.Checked = false;
      this.browseButton.ForeColor = System.Drawing.Color.Silver;
      this.browseButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
      this.browseButton.Name = "Browse_Button";
      this.browseButton.PrimaryImage = null;
      this.browseButton.SecondaryImage = null;
      this.browseButton.Click += new System.EventHandler(this.BrowseButton_Click);
      // 
      // oDNewcursor
      // 
      resources.ApplyResources(this.openCursorDialog, "oDNewcursor");
      this.openCursorDialog.RestoreDirectory = true;
      // 
      // Preview_Picture
      // 
      resources.ApplyResources(this.previewPicture, "Preview_Picture");
      this.previewPicture.Name = "Preview_Picture";
      this.previewPicture.TabStop = false;
      // 
      // CursorPropertiesDlg
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.BackColor = System.Drawing.Color.Black;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.previewPicture);
      this.Controls.Add(this.browseButton);
      this.Controls.Add(this.centerCursorCheckBox);
      this.Controls.Add(this.customCursorCheckBox);
      this.Controls.Add(this.messageTextBox);
      this.Controls.Add(this.locationLabel);
      this.Controls.Add(this.nameLabel);
      this.Controls.Add(this.filenameTextBox);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CursorPropertiesDlg";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      ((System.ComponentModel.ISupportInitialize)(this.previewPicture)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Writes the edited fields into the clone. The button's DialogResult then closes the dialog.
    /// ImageFile is not set here because BrowseButton_Click already stored it.
    /// </summary>
    private void OkButton_Click(object sender, EventArgs e) {
      Item.Title = this.filenameTextBox.Text;
      Item.Description = this.messageTextBox.Text;
      Item.RequiresCertificate = this.centerCursorCheckBox.Checked;
      Item.RequiresPurchase = this.customCursorCheckBox.Checked;
    }

    /// <summary>
    /// Together with the handler below, this keeps the rule that a checked custom box implies a
    /// checked center box.
    /// </summary>
    private void CustomCursorCheckBox_CheckedChanged(object sender, EventArgs e) {
      if(this.customCursorCheckBox.Checked) {
        this.centerCursorCheckBox.Checked = true;
      }
    }

    private void CenterCursorCheckBox_CheckedChanged(object sender, EventArgs e) {
      if(!this.centerCursorCheckBox.Checked) {
        this.customCursorCheckBox.Checked = false;
      }
    }

    private void BrowseButton_Click(object sender, System.EventArgs e) {
      openCursorDialog.InitialDirectory = AppPreferences.Instance.LastImageFindFolder;
      if(DialogResult.OK == openCursorDialog.ShowDialog(this)) {
        // The chosen folder is stored in the shared preferences and becomes the start folder on
        // the next browse.
        AppPreferences.Instance.LastImageFindFolder = Path.GetDirectoryName(openCursorDialog.FileName);
        this.LoadPreview(openCursorDialog.FileName);
        Item.ImageFile = openCursorDialog.FileName;
      }
    }

    private void LoadPreview(string fileName) {
      try {
        // The copy no longer depends on the file; the image loaded from the file is disposed here.
        using (Image fileImage = Image.FromFile(fileName)) {
          previewPicture.Image = new Bitmap(fileImage);
        }
      }
      catch {
        // If the file cannot be loaded as an image for any reason, a bitmap built into the entry
        // assembly is shown instead.
        Stream imgstream = System.Reflection.Assembly.GetEntryAssembly().GetManifestResourceStream("MorphSetup.DefaultCursor.bmp");
        previewPicture.Image = new Bitmap(imgstream);
      }
    }
  }

  /// <summary>
  /// Pages of the settings dialog PC.
  /// </summary>
  public enum SettingsTab {
    /// <summary>
    /// The only page. ShowActiveTab treats any other value as no page.
    /// </summary>
    Options
  }

  public class PreferencesDialog : System.Windows.Forms.Form {
    /// <summary>
    /// Set by OkButton_Click when saving fails and used up by PC_Closing to cancel one close.
    /// </summary>
    private bool cancelClose;
    private SettingsTab activeTab;
    private System.Windows.Forms.Panel buttonPanel;
    private System.Windows.Forms.Panel catalogPanel;
    private System.Windows.Forms.Panel areaPanel;
    private System.Windows.Forms.Panel stackedListPanel;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private MorphVOXPro.UC_OcxOptions_100 optionsControl;
    private System.Windows.Forms.LinkLabel catalogLinkLabel;
    private System.Windows.Forms.Button resetButton;
    private System.ComponentModel.Container components;

    public PreferencesDialog() {
      this.InitializeComponent();
      this.cancelClose = false;
    }

    public JY Context {
      set {
      }
    }

    /// <summary>
    /// Must be set before the dialog loads, because PC_Load reads it to choose the first page.
    /// </summary>
    public SettingsTab MY {
      get {
        return activeTab;
      }
      set {
        activeTab = value;
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreferencesDialog));
      this.buttonPanel = new System.Windows.Forms.Panel();
      this.resetButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.catalogPanel = new System.Windows.Forms.Panel();
      this.stackedListPanel = new System.Windows.Forms.Panel();
      this.optionsControl = new MorphVOXPro.UC_OcxOptions_100();
      this.areaPanel = new System.Windows.Forms.Panel();
      this.catalogLinkLabel = new System.Windows.Forms.LinkLabel();
      this.buttonPanel.SuspendLayout();
      this.catalogPanel.SuspendLayout();
      this.stackedListPanel.SuspendLayout();
      this.areaPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // button_panel
      // 
      resources.ApplyResources(this.buttonPanel, "button_panel");
      this.buttonPanel.Controls.Add(this.resetButton);
      this.buttonPanel.Controls.Add(this.okButton);
      this.buttonPanel.Controls.Add(this.cancelButton);
      this.buttonPanel.Name = "button_panel";
      // 
      // button_startsfutui
      // 
      resources.ApplyResources(this.resetButton, "button_startsfutui");
      this.resetButton.Name = "button_startsfutui";
      this.resetButton.UseVisualStyleBackColor = true;
      this.resetButton.Click += new System.EventHandler(this.ResetButton_Click);
      // 
      // button_ok
      // 
      resources.ApplyResources(this.okButton, "button_ok");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "button_ok";
      this.okButton.Click += new System.EventHandler(this.OkButton_Click);
      // 
      // button_cancel
      // 
      resources.ApplyResources(this.cancelButton, "button_cancel");
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "button_cancel";
      // 
      // catalogPanel
      // 
      resources.ApplyResources(this.catalogPanel, "catalogPanel");
      this.catalogPanel.Controls.Add(this.stackedListPanel);
      this.catalogPanel.Controls.Add(this.areaPanel);
      this.catalogPanel.Name = "catalogPanel";
      // 
      // stackedListPanel
      // 
      resources.ApplyResources(this.stackedListPanel, "stackedListPanel");
      this.stackedListPanel.Controls.Add(this.optionsControl);
      this.stackedListPanel.Name = "stackedListPanel";
      // 
      // optionsControl
      // 
      resources.ApplyResources(this.optionsControl, "optionsControl");
      this.optionsControl.Name = "optionsControl";
      this.optionsControl.Controller = null;
      // 
      // areaPanel
      // 
      resources.ApplyResources(this.areaPanel, "areaPanel");
      this.areaPanel.BackColor = System.Drawing.Color.Black;
      this.areaPanel.Controls.Add(this.catalogLinkLabel);
      this.areaPanel.Name = "areaPanel";
      // 
      // catalogLinkLabel
      // 
      resources.ApplyResources(this.catalogLinkLabel, "catalogLinkLabel");
      this.catalogLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(128)));
      this.catalogLinkLabel.BackColor = System.Drawing.Color.Transparent;
      this.catalogLinkLabel.DisabledLinkColor = System.Drawing.Color.WhiteSmoke;
      this.catalogLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.catalogLinkLabel.ForeColor = System.Drawing.Color.WhiteSmoke;
      this.catalogLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.catalogLinkLabel.LinkColor = System.Drawing.Color.WhiteSmoke;
      this.catalogLinkLabel.Name = "catalogLinkLabel";
      this.catalogLinkLabel.TabStop = true;
      this.catalogLinkLabel.VisitedLinkColor = System.Drawing.Color.PaleGoldenrod;
      this.catalogLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CatalogLinkLabel_LinkClicked);
      // 
      // PreferencesDlg
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.catalogPanel);
      this.Controls.Add(this.buttonPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PreferencesDlg";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Closing += new System.ComponentModel.CancelEventHandler(this.PC_Closing);
      this.Load += new System.EventHandler(this.PC_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PC_HelpRequested);
      this.buttonPanel.ResumeLayout(false);
      this.catalogPanel.ResumeLayout(false);
      this.stackedListPanel.ResumeLayout(false);
      this.areaPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private void PC_Load(object sender, EventArgs e) {
      // The designer leaves Controller null, so the options page is linked to this dialog only
      // once the form has loaded.
      this.optionsControl.Controller = this;
      this.ShowActiveTab();
    }

    private void ShowActiveTab() {
      // Only SettingsTab.Options shows a page; any other value leaves every page disabled.
      this.DisableAll();
      SettingsTab activeTab = this.activeTab;
      switch(activeTab) {
      case SettingsTab.Options:
        this.ShowOptions();
        break;
      default:
        break;
      }
    }

    private void DisableAll() {
      this.catalogLinkLabel.LinkVisited = false;
      this.optionsControl.Enabled = false;
    }

    private void CatalogLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
      ShowOptions();
    }

    /// <summary>
    /// Disables every page first so only one is active, then records Options as the active tab so
    /// MY reports it.
    /// </summary>
    private void ShowOptions() {
      this.DisableAll();
      this.optionsControl.Enabled = true;
      this.optionsControl.BringToFront();
      this.catalogLinkLabel.LinkVisited = true;
      this.activeTab = SettingsTab.Options;
      this.optionsControl.Focus();
    }

    private void OkButton_Click(object sender, EventArgs e) {
      // When DoPersist fails, cancelClose is set so the dialog stays open.
      bool rv = this.optionsControl.DoPersist();
      this.cancelClose = !rv;
    }

    private void PC_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
      if(this.cancelClose) {
        e.Cancel = true;
        // Clearing the flag lets the next close go ahead, for example a later Cancel.
        this.cancelClose = false;
      }
    }

    private void PC_HelpRequested(object sender, HelpEventArgs e) {
      try {
        // If showing the help document throws, an offline message is shown instead. Handled stops
        // any further help handling in either case.
        ShellHelper.ShowVersionedMessage(this, "morph-voxpro.pdf");
      }
      catch {
        DialogResult Result = MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
      }
      e.Handled = true;
    }

    private void ResetButton_Click(object sender, EventArgs e) {
      if(DialogResult.Yes == MessageBox.Show(this, MorphVOXPro.MyResources.RESETPREFS_TEXT, MorphVOXPro.MyResources.RESETPREFS_TITLE, MessageBoxButtons.YesNo)) {
        // Runs only after the user answers Yes.
        this.optionsControl.ResetPreferences();
      }
    }
  }
}
