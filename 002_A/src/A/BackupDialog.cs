/*
 * Lets the user choose a destination file, then backs up per-user application data into it.
 * StartBackupButtonClick drives the whole process. It creates the CPY archive for the chosen path
 * and an XML index document, then calls WriteHeader and eight Backup* helpers in a fixed order,
 * each appending sections under the shared root. Every file found is recorded by its bare name in
 * the index and passed to the archive with AddFile. The index is serialized last and added just
 * before Save, so it lists every file added before it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace A
{
 public class BackupDialog : Form
 {
 private IContainer components;
 private Button closeButton;
 private GroupBox backupGroupBox;
 private Button startBackupButton;
 private Button browseButton;
 private TextBox backupFileTextBox;
 private Label backupFileLabel;
 /// <summary>
 /// Read-only log that shows the load-time instructions and then each backup step.
 /// </summary>
 private RichTextBox logRichTextBox;
 private SaveFileDialog saveFileDialog;
 private GroupBox detailsGroupBox;
 private Label backupNameLabel;
 private Label backupDescriptionLabel;
 private TextBox backupDescriptionTextBox;
 private TextBox backupNameTextBox;
 public BackupDialog()
 {
 InitializeComponent();
 }
 private void HandleLoad(object sender, EventArgs e)
 {
 // The color is set first so the instructions below appear dark green, because AppendText uses the
 // current selection formatting.
 logRichTextBox.SelectionColor = System.Drawing.Color.DarkGreen;
 logRichTextBox.AppendText(MorphVOXPro.MyResources.TO_BEGIN_BACKUP +SJ.MY(7911));
 logRichTextBox.AppendText(Environment.NewLine);
 logRichTextBox.AppendText(MorphVOXPro.MyResources.BACKUP_FIRST_CHOOSE_BACKUP_FILE);
 logRichTextBox.AppendText(Environment.NewLine);
 logRichTextBox.AppendText(Environment.NewLine);
 }
 /// <summary>
 /// Each call produces exactly one line; an empty string yields a blank spacer line.
 /// </summary>
 private void AppendLogLine(string text)
 {
 logRichTextBox.AppendText(text);
 logRichTextBox.AppendText(Environment.NewLine);
 }
 private void BrowseButtonClick(object sender, EventArgs e)
 {
 // Only an OK result updates the path; cancelling keeps the previous path and name.
 if(DialogResult.OK == saveFileDialog.ShowDialog(this))
 {
 backupFileTextBox.Text = saveFileDialog.FileName;
 // A default name is filled in only while the name box is empty, so a name typed earlier, or set
 // by a previous browse, is kept. The date follows the current culture's short date format.
 if(backupNameTextBox.Text == string.Empty)
 {
 backupNameTextBox.Text = MorphVOXPro.MyResources.BACKUP_FILE_DATE +SJ.MY(772)+DateTime.Now.ToShortDateString();
 }
 }
 }
 private void BackupFileTextChanged(object sender, EventArgs e)
 {
 // The path box is read-only and is set here by BrowseButtonClick; start is enabled only while a
 // path is present.
 if(backupFileTextBox.Text.Length > 0)
 {
 startBackupButton.Enabled = true;
 }
 else
 {
 startBackupButton.Enabled = false;
 }
 }
 private void StartBackupButtonClick(object sender, EventArgs e)
 {
 // With an empty path nothing is created or logged.
 if(backupFileTextBox.Text.Length > 0)
 {
 logRichTextBox.Focus();
 CPY archive = new CPY(backupFileTextBox.Text);
 logRichTextBox.SelectionColor = System.Drawing.Color.DarkGreen;
 this.AppendLogLine(MorphVOXPro.MyResources.STARTING_BACKUP +SJ.MY(6860));
 this.AppendLogLine(string.Empty);
 // The index gets an XML declaration and a single root element, and every section from the calls
 // below is appended to that root.
 XmlDocument document = new XmlDocument();
 XmlNode declaration = document.CreateNode(XmlNodeType.XmlDeclaration, "", "");
 document.AppendChild(declaration);
 XmlNode root = document.CreateElement(SJ.MY(44678));
 document.AppendChild(root);
 // The header comes first and the sections follow in this order. Each helper appends its section
 // whether or not it found files, so an empty section still appears in the index.
 this.WriteHeader(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_CUSTOM_USER_VOICES +SJ.MY(6860));
 this.BackupCustomVoices(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_VOICE_LEARNING +SJ.MY(6860));
 this.BackupVoiceLearning(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_PREFERENCES +SJ.MY(6860));
 this.BackupPreferences(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_KEYMAPPINGS +SJ.MY(6860));
 this.BackupKeyMappings(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_CUSTOM_SOUND_EFFECTS +SJ.MY(6860));
 BackupSoundEffects(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_CUSTOM_BACKGROUNDS +SJ.MY(6860));
 BackupBackgrounds(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_ALARM_SETTINGS +SJ.MY(6860));
 BackupAlarmSettings(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_FAVORITES +SJ.MY(6860));
 BackupFavorites(archive, document, root);
 this.AppendLogLine(MorphVOXPro.MyResources.SAVING_PLUGIN_SETTINGS +SJ.MY(6860));
 BackupPluginSettings(archive, document, root);
 // Serialization happens only after all sections are built, so the index names every file passed
 // to AddFile above. It is encoded as UTF-8 and stored as one more archive entry before Save
 // writes the archive. No exception is caught here, so a failure in any earlier step means Save is
 // not reached.
 byte[] indexBytes = new System.Text.UTF8Encoding().GetBytes(document.OuterXml);
 archive.Add(SJ.MY(44691), indexBytes);
 archive.Save();
 this.AppendLogLine(string.Empty);
 logRichTextBox.SelectionColor = System.Drawing.Color.DarkGreen;
 this.AppendLogLine(MorphVOXPro.MyResources.FINISHING_BACKUP +SJ.MY(6860));
 }
 }
 /// <summary>
 /// Writes the version fixed at 1, the name and description as typed (possibly empty), the current
 /// local time formatted in the current culture, and an empty author field.
 /// </summary>
 private void WriteHeader(CPY archive, XmlDocument document, XmlNode parent)
 {
 XmlNode header = document.CreateElement(BackupXmlNames.METADATA_FIELD);
 XmlNode version = document.CreateElement(BackupXmlNames.METADATA_VERSION_FIELD);
 version.InnerText = 1.ToString();
 header.AppendChild(version);
 XmlNode name = document.CreateElement(BackupXmlNames.METADATA_TITLE_FIELD);
 name.InnerText = backupNameTextBox.Text;
 header.AppendChild(name);
 XmlNode description = document.CreateElement(BackupXmlNames.METADATA_NOTES_FIELD);
 description.InnerText = backupDescriptionTextBox.Text;
 header.AppendChild(description);
 XmlNode date = document.CreateElement(BackupXmlNames.METADATA_DATE_FIELD);
 date.InnerText = DateTime.Now.ToString();
 header.AppendChild(date);
 XmlNode extra = document.CreateElement(BackupXmlNames.METADATA_AUTHOR_FIELD);
 extra.InnerText = string.Empty;
 header.AppendChild(extra);
 parent.AppendChild(header);
 }
 /// <summary>
 /// Takes only the top-level files of the user preset folder, because Directory.GetFiles does not
 /// recurse. Each entry records the bare file name, not the full path, and the file itself goes to
 /// the archive. A missing folder yields an empty section.
 /// </summary>
 private void BackupCustomVoices(CPY archive, XmlDocument document, XmlNode parent)
 {
 var section = document.CreateElement(BackupXmlNames.BACKUP_VOICE_DATA_XML_NODE);
 string folder = PresetContainer.Instance.GetPresetFolder(PresetContainer.FolderLocation.UserAppData, true);
 if(Directory.Exists(folder))
 {
 foreach(string filePath in Directory.GetFiles(folder))
 {
 var fileInfo = new FileInfo(filePath);
 XmlNode fileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 fileNode.InnerText = fileInfo.Name;
 section.AppendChild(fileNode);
 archive.AddFile(filePath);
 }
 }
 parent.AppendChild(section);
 }
 /// <summary>
 /// Same folder pattern as BackupCustomVoices, applied to the learning data folder.
 /// </summary>
 private void BackupVoiceLearning(CPY archive, XmlDocument document, XmlNode parent)
 {
 XmlNode section = document.CreateElement(BackupXmlNames.BACKUP_SPEECH_TRAINING_XML_NODE);
 string folder = LearningSettings.Instance.GetAppDataFolder();
 if(Directory.Exists(folder))
 {
 foreach(string filePath in Directory.GetFiles(folder))
 {
 var fileInfo = new FileInfo(filePath);
 XmlNode fileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 fileNode.InnerText = fileInfo.Name;
 section.AppendChild(fileNode);
 archive.AddFile(filePath);
 }
 }
 parent.AppendChild(section);
 }
 /// <summary>
 /// Single-file variant: the section holds at most one entry, present only if the preferences file
 /// exists.
 /// </summary>
 private void BackupPreferences(CPY archive, XmlDocument document, XmlNode parent)
 {
 XmlNode section = document.CreateElement(BackupXmlNames.BACKUP_PREFERENCES_XML_NODE);
 if(File.Exists(AppPreferences.Instance.PrefsFilePath))
 {
 var fileInfo = new FileInfo(AppPreferences.Instance.PrefsFilePath);
 XmlNode fileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 fileNode.InnerText = fileInfo.Name;
 section.AppendChild(fileNode);
 archive.AddFile(AppPreferences.Instance.PrefsFilePath);
 }
 parent.AppendChild(section);
 }
 /// <summary>
 /// Writes two independent sections, one per file. Each is appended even if its file is missing, so
 /// the absence of one file does not affect the other.
 /// </summary>
 private void BackupKeyMappings(CPY archive, XmlDocument document, XmlNode parent)
 {
 XmlNode keySection = document.CreateElement(BackupXmlNames.BACKUP_KEYMAPPINGS_XML_NODE);
 string keyFile = QuickVoiceKeyStore.GetFilePath();
 if(File.Exists(keyFile))
 {
 var keyFileInfo = new FileInfo(keyFile);
 XmlNode keyFileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 keyFileNode.InnerText = keyFileInfo.Name;
 keySection.AppendChild(keyFileNode);
 archive.AddFile(keyFile);
 }
 parent.AppendChild(keySection);
 XmlNode secondSection = document.CreateElement(BackupXmlNames.BACKUP_QUICKKEY_XML_NODE);
 var secondFile = QuickKeyMapStore.GetMapPath();
 if(File.Exists(secondFile))
 {
 var secondFileInfo = new FileInfo(secondFile);
 XmlNode secondFileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 secondFileNode.InnerText = secondFileInfo.Name;
 secondSection.AppendChild(secondFileNode);
 archive.AddFile(secondFile);
 }
 parent.AppendChild(secondSection);
 }
 /// <summary>
 /// Same folder pattern, applied to the user sound effects folder.
 /// </summary>
 private void BackupSoundEffects(CPY archive, XmlDocument document, XmlNode parent)
 {
 var section = document.CreateElement(BackupXmlNames.BACKUP_SFX_XML_NODE);
 var folder = SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.UserApplicationData, false);
 if(Directory.Exists(folder))
 {
 foreach(string filePath in Directory.GetFiles(folder))
 {
 var fileInfo = new FileInfo(filePath);
 XmlNode fileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 fileNode.InnerText = fileInfo.Name;
 section.AppendChild(fileNode);
 archive.AddFile(filePath);
 }
 }
 parent.AppendChild(section);
 }
 /// <summary>
 /// Same folder pattern, applied to the user backgrounds folder.
 /// </summary>
 private void BackupBackgrounds(CPY archive, XmlDocument document, XmlNode parent)
 {
 XmlNode section = document.CreateElement(BackupXmlNames.BACKUP_BACKGROUND_XML_NODE);
 string folder = BackgroundManager.Instance.GetPath(BackgroundManager.Location.UserData, false);
 if(Directory.Exists(folder))
 {
 foreach(string filePath in Directory.GetFiles(folder))
 {
 var fileInfo = new FileInfo(filePath);
 XmlNode fileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 fileNode.InnerText = fileInfo.Name;
 section.AppendChild(fileNode);
 archive.AddFile(filePath);
 }
 }
 parent.AppendChild(section);
 }
 /// <summary>
 /// Single-file variant for the alarms file.
 /// </summary>
 private void BackupAlarmSettings(CPY archive, XmlDocument document, XmlNode parent)
 {
 XmlNode section = document.CreateElement(BackupXmlNames.BACKUP_ALARM_XML_NODE);
 string filePath = AlarmScheduler.Instance.GetAlarmsPath();
 if(File.Exists(filePath))
 {
 var fileInfo = new FileInfo(filePath);
 XmlNode fileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 fileNode.InnerText = fileInfo.Name;
 section.AppendChild(fileNode);
 archive.AddFile(filePath);
 }
 parent.AppendChild(section);
 }
 /// <summary>
 /// Single-file variant for the favorites file.
 /// </summary>
 private void BackupFavorites(CPY archive, XmlDocument document, XmlNode parent)
 {
 XmlNode section = document.CreateElement(BackupXmlNames.BACKUP_FAVORITES_XML_NODE);
 string filePath = FavoritesLocator.Instance.GetFilePath();
 if(File.Exists(filePath))
 {
 var fileInfo = new FileInfo(filePath);
 XmlNode fileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 fileNode.InnerText = fileInfo.Name;
 section.AppendChild(fileNode);
 archive.AddFile(filePath);
 }
 parent.AppendChild(section);
 }
 /// <summary>
 /// The folder is a fixed subfolder of the roaming application data folder rather than a path
 /// supplied by another component; otherwise it follows the folder pattern.
 /// </summary>
 private void BackupPluginSettings(CPY archive, XmlDocument document, XmlNode parent)
 {
 var section = document.CreateElement(BackupXmlNames.BACKUP_PLUGINS_XML_NODE);
 string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
 folder = Path.Combine(folder, SJ.MY(44712));
 if(Directory.Exists(folder))
 {
 foreach(string filePath in Directory.GetFiles(folder))
 {
 var fileInfo = new FileInfo(filePath);
 XmlNode fileNode = document.CreateElement(BackupXmlNames.FILE_NAME_HASH_FIELD);
 fileNode.InnerText = fileInfo.Name;
 section.AppendChild(fileNode);
 archive.AddFile(filePath);
 }
 }
 parent.AppendChild(section);
 }
 /// <summary>
 /// Disposes the container only on explicit disposal; the base Form disposes the child controls
 /// through its Controls collection.
 /// </summary>
 protected override void Dispose(bool disposing)
 {
 if(disposing)
 {
 if(components != null)
 {
 components.Dispose();
 }
 }
 base.Dispose(disposing);
 }
 /// <summary>
 /// Layout is suspended while controls receive resources, names and handlers, then resumed. The
 /// close button returns OK and is the AcceptButton, so Enter closes the dialog.
 /// </summary>
 private void InitializeComponent()
 {
 ComponentResourceManager resources = new ComponentResourceManager(typeof(BackupDialog));
 this.closeButton = new Button();
 this.backupGroupBox = new GroupBox();
 this.detailsGroupBox = new GroupBox();
 this.backupDescriptionTextBox = new TextBox();
 this.backupNameTextBox = new TextBox();
 this.backupNameLabel = new Label();
 this.backupDescriptionLabel = new Label();
 this.logRichTextBox = new RichTextBox();
 this.startBackupButton = new Button();
 this.browseButton = new Button();
 this.backupFileTextBox = new TextBox();
 this.backupFileLabel = new Label();
 this.saveFileDialog = new SaveFileDialog();
 this.backupGroupBox.SuspendLayout();
 this.detailsGroupBox.SuspendLayout();
 this.SuspendLayout();
 resources.ApplyResources(this.closeButton,SJ.MY(5875));
 this.closeButton.DialogResult = DialogResult.OK;
 this.closeButton.Name = SJ.MY(5875);
 this.closeButton.UseVisualStyleBackColor = true;
 resources.ApplyResources(this.backupGroupBox,SJ.MY(44773));
 this.backupGroupBox.Controls.Add(this.detailsGroupBox);
 this.backupGroupBox.Controls.Add(this.logRichTextBox);
 this.backupGroupBox.Controls.Add(this.startBackupButton);
 this.backupGroupBox.Controls.Add(this.browseButton);
 this.backupGroupBox.Controls.Add(this.backupFileTextBox);
 this.backupGroupBox.Controls.Add(this.backupFileLabel);
 this.backupGroupBox.FlatStyle = FlatStyle.System;
 this.backupGroupBox.Name = SJ.MY(44773);
 this.backupGroupBox.TabStop = false;
 resources.ApplyResources(this.detailsGroupBox,SJ.MY(44802));
 this.detailsGroupBox.Controls.Add(this.backupDescriptionTextBox);
 this.detailsGroupBox.Controls.Add(this.backupNameTextBox);
 this.detailsGroupBox.Controls.Add(this.backupNameLabel);
 this.detailsGroupBox.Controls.Add(this.backupDescriptionLabel);
 this.detailsGroupBox.FlatStyle = FlatStyle.System;
 this.detailsGroupBox.Name = SJ.MY(44802);
 this.detailsGroupBox.TabStop = false;
 resources.ApplyResources(this.backupDescriptionTextBox,SJ.MY(44823));
 this.backupDescriptionTextBox.Name = SJ.MY(44823);
 resources.ApplyResources(this.backupNameTextBox,SJ.MY(44842));
 this.backupNameTextBox.Name = SJ.MY(44842);
 resources.ApplyResources(this.backupNameLabel,SJ.MY(44861));
 this.backupNameLabel.FlatStyle = FlatStyle.System;
 this.backupNameLabel.Name = SJ.MY(44861);
 resources.ApplyResources(this.backupDescriptionLabel,SJ.MY(44882));
 this.backupDescriptionLabel.FlatStyle = FlatStyle.System;
 this.backupDescriptionLabel.Name = SJ.MY(44882);
 resources.ApplyResources(this.logRichTextBox,SJ.MY(44903));
 this.logRichTextBox.BackColor = System.Drawing.SystemColors.Window;
 this.logRichTextBox.HideSelection = false;
 this.logRichTextBox.Name = SJ.MY(44903);
 this.logRichTextBox.ReadOnly = true;
 resources.ApplyResources(this.startBackupButton,SJ.MY(44938));
 this.startBackupButton.ForeColor = System.Drawing.Color.Green;
 this.startBackupButton.Name = SJ.MY(44938);
 this.startBackupButton.UseVisualStyleBackColor = true;
 this.startBackupButton.Click += StartBackupButtonClick;
 resources.ApplyResources(this.browseButton,SJ.MY(44963));
 this.browseButton.Name = SJ.MY(44963);
 this.browseButton.UseVisualStyleBackColor = true;
 this.browseButton.Click += BrowseButtonClick;
 resources.ApplyResources(this.backupFileTextBox,SJ.MY(44996));
 this.backupFileTextBox.Name = SJ.MY(44996);
 this.backupFileTextBox.ReadOnly = true;
 this.backupFileTextBox.TextChanged += BackupFileTextChanged;
 resources.ApplyResources(this.backupFileLabel,SJ.MY(45031));
 this.backupFileLabel.FlatStyle = FlatStyle.System;
 this.backupFileLabel.Name = SJ.MY(45031);
 resources.ApplyResources(this.saveFileDialog,SJ.MY(45062));
 this.saveFileDialog.ShowHelp = true;
 this.AcceptButton = closeButton;
 resources.ApplyResources(this,SJ.MY(353));
 this.AutoScaleMode = AutoScaleMode.Font;
 this.Controls.Add(backupGroupBox);
 this.Controls.Add(closeButton);
 this.FormBorderStyle = FormBorderStyle.FixedDialog;
 this.MaximizeBox = false;
 this.MinimizeBox = false;
 this.Name = SJ.MY(45093);
 this.ShowIcon = false;
 this.ShowInTaskbar = false;
 this.SizeGripStyle = SizeGripStyle.Hide;
 this.Load += HandleLoad;
 this.backupGroupBox.ResumeLayout(false);
 this.backupGroupBox.PerformLayout();
 this.detailsGroupBox.ResumeLayout(false);
 this.detailsGroupBox.PerformLayout();
 this.ResumeLayout(false);
 }
 }
}
