/*
 * A modal dialog that writes the user's data to a backup file the user picks, logging progress in
 * a read-only rich text box. Choosing a path fills the read-only path box, and that change turns
 * the Backup button on. The Backup click builds an XML manifest in memory with a "Backup" root: a
 * metadata element, then one element per data category, filled by the Save* helpers in a fixed
 * order. Each helper records bare file names in the manifest and hands each existing file's full
 * path to archive.method_3. The manifest goes in last, as UTF-8 bytes under the name "Backup.xml",
 * and then method_6 is called.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Dialogs;
using PresetDialogs;
using QuickVoiceKeys;
using AlarmDialogs;
using ns4;
using QuickEffectKeys;

namespace DataBackup
{
    public class BackupData : Form
    {
        public BackupData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the colour before appending so the opening instructions show in dark green. It runs
        /// once when the form loads, so the log always starts with these lines before any backup
        /// output.
        /// </summary>
        private void BackupData_Load(object sender, EventArgs e)
        {
            this.richTextBoxBackup.SelectionColor = System.Drawing.Color.DarkGreen;
            this.richTextBoxBackup.AppendText(ZalriDor.VoiceMorph.Properties.Resources.TO_BEGIN_BACKUP + ":");
            this.richTextBoxBackup.AppendText(Environment.NewLine);
            this.richTextBoxBackup.AppendText(ZalriDor.VoiceMorph.Properties.Resources.BACKUP_FIRST_CHOOSE_BACKUP_FILE);
            this.richTextBoxBackup.AppendText(Environment.NewLine);
            this.richTextBoxBackup.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// Appends with whatever SelectionColor is current, so callers set the colour first when
        /// they want a section coloured.
        /// </summary>
        private void AppendLine(string text)
        {
            this.richTextBoxBackup.AppendText(text);
            this.richTextBoxBackup.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// If the user cancels the dialog, the path and title stay as they were. The title gets a
        /// default only when it is empty, so a title the user typed is never overwritten. The
        /// default uses the current culture's short date format.
        /// </summary>
        private void buttonChooseFile_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == this.saveFileDialog.ShowDialog(this)) {
                this.textBoxBackupFile.Text = this.saveFileDialog.FileName;
                if (this.textTitle.Text == string.Empty) {
                    this.textTitle.Text = ZalriDor.VoiceMorph.Properties.Resources.BACKUP_FILE_DATE + " " + DateTime.Now.ToShortDateString();
                }
            }
        }

        /// <summary>
        /// The path box is read-only, so in practice only buttonChooseFile changes it. Backup is
        /// therefore enabled only after a save path has been chosen.
        /// </summary>
        private void textBoxBackupFile_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxBackupFile.Text.Length > 0) {
                this.buttonBackup.Enabled = true;
            } else {
                this.buttonBackup.Enabled = false;
            }
        }

        /// <summary>
        /// The length check repeats the enable rule in case the click arrives while the path is
        /// empty. The Save* calls run in this order, and each appends its element to the root, so
        /// manifest child order matches call order.
        /// </summary>
        private void buttonBackup_Click(object sender, EventArgs e)
        {
            if (this.textBoxBackupFile.Text.Length > 0) {
                this.richTextBoxBackup.Focus();
                // A new archive is created on every click, bound to the chosen path.
                BackupArchive archive = new BackupArchive(this.textBoxBackupFile.Text);
                this.richTextBoxBackup.SelectionColor = System.Drawing.Color.DarkGreen;
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.STARTING_BACKUP + "...");
                this.AppendLine(string.Empty);
                XmlDocument xmlDocument = new XmlDocument();
                // The declaration is appended before the root element because XmlDocument requires
                // it to be the first node.
                XmlNode newChild = xmlDocument.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty);
                xmlDocument.AppendChild(newChild);
                XmlNode xmlNode = xmlDocument.CreateElement("Backup");
                xmlDocument.AppendChild(xmlNode);
                this.SaveMetadata(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_CUSTOM_USER_VOICES + "...");
                this.SaveCustomVoices(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_VOICE_LEARNING + "...");
                this.SaveVoiceLearning(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_PREFERENCES + "...");
                this.SavePreferences(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_KEYMAPPINGS + "...");
                this.SaveKeyMappings(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_CUSTOM_SOUND_EFFECTS + "...");
                this.SaveSoundEffects(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_CUSTOM_BACKGROUNDS + "...");
                this.SaveBackgrounds(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_ALARM_SETTINGS + "...");
                this.SaveAlarmSettings(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_FAVORITES + "...");
                this.SaveFavorites(archive, xmlDocument, xmlNode);
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.SAVING_PLUGIN_SETTINGS + "...");
                this.SavePluginSettings(archive, xmlDocument, xmlNode);
                // The manifest is serialized only after every Save* step has run, so it lists
                // every file handed to the archive. OuterXml includes the declaration.
                byte[] buffer = new System.Text.UTF8Encoding().GetBytes(xmlDocument.OuterXml);
                // The manifest is stored under the fixed name "Backup.xml" after all data files.
                // method_6 is called exactly once, last, and the archive is not used after that.
                archive.method_5("Backup.xml", buffer);
                archive.method_6();
                this.AppendLine(string.Empty);
                this.richTextBoxBackup.SelectionColor = System.Drawing.Color.DarkGreen;
                // This line is reached only if no step above threw an exception. There is no
                // try/catch, so a failing file or folder call aborts the backup partway with no
                // message in the log.
                this.AppendLine(ZalriDor.VoiceMorph.Properties.Resources.FINISHING_BACKUP + "...");
            }
        }

        /// <summary>
        /// Builds the metadata block from the form's title and notes. The version is fixed at 1,
        /// the date is local time in the current culture's default format, and the author is always
        /// empty. No files go to the archive from here.
        /// </summary>
        private void SaveMetadata(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.METADATA_FIELD);
            XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.METADATA_VERSION_FIELD);
            xmlNode2.InnerText = 1.ToString();
            xmlNode.AppendChild(xmlNode2);
            XmlNode xmlNode3 = document.CreateElement(BackupXmlNames.METADATA_TITLE_FIELD);
            xmlNode3.InnerText = this.textTitle.Text;
            xmlNode.AppendChild(xmlNode3);
            XmlNode xmlNode4 = document.CreateElement(BackupXmlNames.METADATA_NOTES_FIELD);
            xmlNode4.InnerText = this.textNotes.Text;
            xmlNode.AppendChild(xmlNode4);
            XmlNode xmlNode5 = document.CreateElement(BackupXmlNames.METADATA_DATE_FIELD);
            xmlNode5.InnerText = DateTime.Now.ToString();
            xmlNode.AppendChild(xmlNode5);
            XmlNode xmlNode6 = document.CreateElement(BackupXmlNames.METADATA_AUTHOR_FIELD);
            xmlNode6.InnerText = string.Empty;
            xmlNode.AppendChild(xmlNode6);
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Directory.GetFiles lists only the folder's top level, so subfolders of the custom-voice
        /// folder are not backed up. If the folder is missing, the category element is still
        /// appended, just empty, so every category always appears in the manifest.
        /// </summary>
        private void SaveCustomVoices(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_0);
            string text = AudioEngine.GClass120_0.method_0(AudioEngine.VoiceFolderKind.const_1, true);
            if (System.IO.Directory.Exists(text)) {
                string[] files = System.IO.Directory.GetFiles(text);
                foreach (string path in files) {
                    FileInfo fileInfo = new FileInfo(path);
                    XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                    // Only the bare file name is recorded, so the category element is what
                    // separates same-named files from different folders.
                    xmlNode2.InnerText = fileInfo.Name;
                    xmlNode.AppendChild(xmlNode2);
                    archive.method_3(path);
                }
            }
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Uses the same per-folder pattern as SaveCustomVoices, applied to the folder returned by
        /// LearningDataLocator.GClass98_0.method_0.
        /// </summary>
        private void SaveVoiceLearning(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_1);
            string voiceLearningFolderName = LearningDataLocator.GClass98_0.method_0();
            if (System.IO.Directory.Exists(voiceLearningFolderName)) {
                string[] files = System.IO.Directory.GetFiles(voiceLearningFolderName);
                foreach (string path in files) {
                    FileInfo fileInfo = new FileInfo(path);
                    XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                    xmlNode2.InnerText = fileInfo.Name;
                    xmlNode.AppendChild(xmlNode2);
                    archive.method_3(path);
                }
            }
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Backs up a single file. If it does not exist, an empty element is still written and
        /// nothing is passed to the archive.
        /// </summary>
        private void SavePreferences(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_2);
            if (File.Exists(AppSettings2.GClass74_0.String_0)) {
                FileInfo fileInfo = new FileInfo(AppSettings2.GClass74_0.String_0);
                XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                xmlNode2.InnerText = fileInfo.Name;
                xmlNode.AppendChild(xmlNode2);
                archive.method_3(AppSettings2.GClass74_0.String_0);
            }
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Writes two sibling category elements, one for the key-mapping file and one for the
        /// quick-key file. Each is appended even when its file is missing.
        /// </summary>
        private void SaveKeyMappings(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_3);
            string keyMappingFilePath = KeyMappingLocator.smethod_1();
            if (File.Exists(keyMappingFilePath)) {
                FileInfo fileInfo = new FileInfo(keyMappingFilePath);
                XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                xmlNode2.InnerText = fileInfo.Name;
                xmlNode.AppendChild(xmlNode2);
                archive.method_3(keyMappingFilePath);
            }
            parent.AppendChild(xmlNode);
            // The second element is handled on its own, so a missing key-mapping file does not
            // stop the quick-key file from being saved.
            XmlNode xmlNode3 = document.CreateElement(BackupXmlNames.string_4);
            string quickKeyFilePath = QuickKeyLocator.GetQuickKeyFilePath();
            if (File.Exists(quickKeyFilePath)) {
                FileInfo fileInfo2 = new FileInfo(quickKeyFilePath);
                XmlNode xmlNode4 = document.CreateElement(BackupXmlNames.string_10);
                xmlNode4.InnerText = fileInfo2.Name;
                xmlNode3.AppendChild(xmlNode4);
                archive.method_3(quickKeyFilePath);
            }
            parent.AppendChild(xmlNode3);
        }

        /// <summary>
        /// Uses the same top-level-only folder pattern, applied to the folder returned for
        /// SoundEffectKind.const_1.
        /// </summary>
        private void SaveSoundEffects(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_5);
            string userSoundEffectsFolderName = AddOnCatalog.GClass125_0.GetSoundEffectsDirectory(AddOnCatalog.SoundEffectKind.const_1, false);
            if (System.IO.Directory.Exists(userSoundEffectsFolderName)) {
                string[] files = System.IO.Directory.GetFiles(userSoundEffectsFolderName);
                foreach (string path in files) {
                    FileInfo fileInfo = new FileInfo(path);
                    XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                    xmlNode2.InnerText = fileInfo.Name;
                    xmlNode.AppendChild(xmlNode2);
                    archive.method_3(path);
                }
            }
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Uses the same folder pattern, applied to the folder returned for
        /// BackgroundCategory.const_1.
        /// </summary>
        private void SaveBackgrounds(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_6);
            string userDefinedBackgroundsFolderName = BackgroundLibrary.Class18_0.method_7(BackgroundLibrary.BackgroundCategory.const_1, false);
            if (System.IO.Directory.Exists(userDefinedBackgroundsFolderName)) {
                string[] files = System.IO.Directory.GetFiles(userDefinedBackgroundsFolderName);
                foreach (string path in files) {
                    FileInfo fileInfo = new FileInfo(path);
                    XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                    xmlNode2.InnerText = fileInfo.Name;
                    xmlNode.AppendChild(xmlNode2);
                    archive.method_3(path);
                }
            }
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Backs up a single file, as in SavePreferences, using the path returned by
        /// AlarmSettingsLocator.Class21_0.method_2.
        /// </summary>
        private void SaveAlarmSettings(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_7);
            string alarmSettingsFilePath = AlarmSettingsLocator.Class21_0.method_2();
            if (File.Exists(alarmSettingsFilePath)) {
                FileInfo fileInfo = new FileInfo(alarmSettingsFilePath);
                XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                xmlNode2.InnerText = fileInfo.Name;
                xmlNode.AppendChild(xmlNode2);
                archive.method_3(alarmSettingsFilePath);
            }
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Backs up a single file, as in SavePreferences, using the path returned by
        /// FavoritesLocator.GClass116_0.method_5.
        /// </summary>
        private void SaveFavorites(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_8);
            string favoritesFilePath = FavoritesLocator.GClass116_0.method_5();
            if (File.Exists(favoritesFilePath)) {
                FileInfo fileInfo = new FileInfo(favoritesFilePath);
                XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                xmlNode2.InnerText = fileInfo.Name;
                xmlNode.AppendChild(xmlNode2);
                archive.method_3(favoritesFilePath);
            }
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// The plugin-settings folder is a fixed relative path under the user's roaming
        /// ApplicationData folder. Only its top-level files are included.
        /// </summary>
        private void SavePluginSettings(BackupArchive archive, XmlDocument document, XmlNode parent)
        {
            XmlNode xmlNode = document.CreateElement(BackupXmlNames.string_9);
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            folderPath = System.IO.Path.Combine(folderPath, "ZalriDor\\Plugins\\Settings");
            if (System.IO.Directory.Exists(folderPath)) {
                string[] files = System.IO.Directory.GetFiles(folderPath);
                foreach (string path in files) {
                    FileInfo fileInfo = new FileInfo(path);
                    XmlNode xmlNode2 = document.CreateElement(BackupXmlNames.string_10);
                    xmlNode2.InnerText = fileInfo.Name;
                    xmlNode.AppendChild(xmlNode2);
                    archive.method_3(path);
                }
            }
            parent.AppendChild(xmlNode);
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies localized resources. It wires the Load, choose-file,
        /// path-changed and Backup handlers. buttonOK returns DialogResult.OK and is the
        /// AcceptButton, so Enter closes the dialog. Loader.ResourceLoader.load_resources runs
        /// last, after layout resumes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(BackupData));
            this.buttonOK = new Button();
            this.groupBoxBackup = new GroupBox();
            this.gbMetadata = new GroupBox();
            this.textNotes = new TextBox();
            this.textTitle = new TextBox();
            this.labelNotes = new Label();
            this.labelTitle = new Label();
            this.richTextBoxBackup = new RichTextBox();
            this.buttonBackup = new Button();
            this.buttonChooseFile = new Button();
            this.textBoxBackupFile = new TextBox();
            this.labelChooseFile = new Label();
            this.saveFileDialog = new SaveFileDialog();
            this.groupBoxBackup.SuspendLayout();
            this.gbMetadata.SuspendLayout();
            base.SuspendLayout();
            componentResourceManager.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            componentResourceManager.ApplyResources(this.groupBoxBackup, "groupBoxBackup");
            this.groupBoxBackup.Controls.Add(this.gbMetadata);
            this.groupBoxBackup.Controls.Add(this.richTextBoxBackup);
            this.groupBoxBackup.Controls.Add(this.buttonBackup);
            this.groupBoxBackup.Controls.Add(this.buttonChooseFile);
            this.groupBoxBackup.Controls.Add(this.textBoxBackupFile);
            this.groupBoxBackup.Controls.Add(this.labelChooseFile);
            this.groupBoxBackup.Name = "groupBoxBackup";
            this.groupBoxBackup.TabStop = false;
            componentResourceManager.ApplyResources(this.gbMetadata, "gbMetadata");
            this.gbMetadata.Controls.Add(this.textNotes);
            this.gbMetadata.Controls.Add(this.textTitle);
            this.gbMetadata.Controls.Add(this.labelNotes);
            this.gbMetadata.Controls.Add(this.labelTitle);
            this.gbMetadata.Name = "gbMetadata";
            this.gbMetadata.TabStop = false;
            componentResourceManager.ApplyResources(this.textNotes, "textNotes");
            this.textNotes.Name = "textNotes";
            componentResourceManager.ApplyResources(this.textTitle, "textTitle");
            this.textTitle.Name = "textTitle";
            componentResourceManager.ApplyResources(this.labelNotes, "labelNotes");
            this.labelNotes.Name = "labelNotes";
            componentResourceManager.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            componentResourceManager.ApplyResources(this.richTextBoxBackup, "richTextBoxBackup");
            this.richTextBoxBackup.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxBackup.HideSelection = false;
            this.richTextBoxBackup.Name = "richTextBoxBackup";
            this.richTextBoxBackup.ReadOnly = true;
            componentResourceManager.ApplyResources(this.buttonBackup, "buttonBackup");
            this.buttonBackup.ForeColor = System.Drawing.Color.Green;
            this.buttonBackup.Name = "buttonBackup";
            this.buttonBackup.UseVisualStyleBackColor = true;
            this.buttonBackup.Click += new EventHandler(this.buttonBackup_Click);
            componentResourceManager.ApplyResources(this.buttonChooseFile, "buttonChooseFile");
            this.buttonChooseFile.Name = "buttonChooseFile";
            this.buttonChooseFile.UseVisualStyleBackColor = true;
            this.buttonChooseFile.Click += new EventHandler(this.buttonChooseFile_Click);
            componentResourceManager.ApplyResources(this.textBoxBackupFile, "textBoxBackupFile");
            this.textBoxBackupFile.Name = "textBoxBackupFile";
            this.textBoxBackupFile.ReadOnly = true;
            this.textBoxBackupFile.TextChanged += new EventHandler(this.textBoxBackupFile_TextChanged);
            componentResourceManager.ApplyResources(this.labelChooseFile, "labelChooseFile");
            this.labelChooseFile.Name = "labelChooseFile";
            componentResourceManager.ApplyResources(this.saveFileDialog, "saveFileDialog1");
            base.AcceptButton = this.buttonOK;
            componentResourceManager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.groupBoxBackup);
            base.Controls.Add(this.buttonOK);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BackupData";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.Load += new EventHandler(this.BackupData_Load);
            this.groupBoxBackup.ResumeLayout(false);
            this.groupBoxBackup.PerformLayout();
            this.gbMetadata.ResumeLayout(false);
            this.gbMetadata.PerformLayout();
            base.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }

        private System.ComponentModel.IContainer components;
        private Button buttonOK;
        private GroupBox groupBoxBackup;
        private Button buttonBackup;
        private Button buttonChooseFile;
        /// <summary>
        /// Holds the chosen backup path. It is read-only, so it changes only when set from code.
        /// </summary>
        private TextBox textBoxBackupFile;
        private Label labelChooseFile;
        /// <summary>
        /// The progress log. It is read-only, and its SelectionColor decides the colour of the next
        /// appended text.
        /// </summary>
        private RichTextBox richTextBoxBackup;
        private SaveFileDialog saveFileDialog;
        private GroupBox gbMetadata;
        private Label labelNotes;
        private Label labelTitle;
        private TextBox textNotes;
        /// <summary>
        /// Copied into the metadata title element when Backup runs, so edits made before clicking
        /// Backup are what get saved.
        /// </summary>
        private TextBox textTitle;
    }
}
