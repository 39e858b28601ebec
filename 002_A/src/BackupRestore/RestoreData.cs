/*
 * Lets the user pick a backup archive, reads its Backup.xml entry, shows the title, notes and date
 * when the metadata version is 1, and then extracts each data category's archived files into the
 * folders the application uses. Choosing a file fills textBoxBackupFile only after the archive has
 * been read, and that text both enables the Restore button and names the archive the restore
 * reopens. The restore reads the Backup node and hands each category's child node to a helper that
 * resolves a target folder. RestoreFiles copies every listed entry into that folder after checking
 * that the path stays inside it. Progress goes to the read-only rich text box, and
 * SuccessfulRestore reports whether the whole run finished without an exception.
 */
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System;
using System.Drawing;

using ns4;
using BackgroundControls;
using PresetDialogs;
using QuickVoiceKeys;
using QuickEffectKeys;
using AlarmDialogs;

using ZalriDor.VoiceMorph.Properties;

namespace BackupRestore
{
    public class RestoreData : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set to false when the form loads, to true when a restore click runs to its end with no
        /// category failing to extract, and to false again if that run throws.
        /// </summary>
        private bool successfulRestore;
        private bool restoreFilesFailed;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private GroupBox groupBoxBackup;
        private Button buttonRestore;
        private Button buttonChooseFile;
        /// <summary>
        /// Read-only, so only code sets its text, and it is set only after an archive has been
        /// read. An empty value therefore means that no usable archive is chosen.
        /// </summary>
        private TextBox textBoxBackupFile;
        private Label labelChooseFile;
        private RichTextBox richTextBoxRestore;
        private OpenFileDialog openFileDialogBackup;
        private GroupBox gbMetadata;
        private TextBox textNotes;
        private TextBox textTitle;
        private Label labelNotes;
        private Label labelTitle;
        private TextBox textDate;
        private Label labelDate;

        /// <summary>
        /// Gives the caller the outcome of the last restore click. It stays false if Restore was
        /// never pressed.
        /// </summary>
        public bool SuccessfulRestore
        {
            get
            {
                return this.successfulRestore;
            }
            set
            {
                this.successfulRestore = value;
            }
        }

        public RestoreData()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Writes the instructions in green and the overwrite caution in red. Each SelectionColor
        /// is set before the text it should colour is appended, so changing the order mixes up the
        /// colours. The flag is also reset here, so a reused form starts as not restored.
        /// </summary>
        private void RestoreData_Load(object sender, System.EventArgs e)
        {
            this.richTextBoxRestore.SelectionColor = System.Drawing.Color.DarkGreen;
            this.richTextBoxRestore.AppendText(Resources.TO_BEGIN_RESTORE + ":");
            this.richTextBoxRestore.AppendText(Environment.NewLine);
            this.richTextBoxRestore.AppendText(Resources.RESTORE_FIRST_CHOOSE_BACKUP_FILE);
            this.richTextBoxRestore.AppendText(Environment.NewLine);
            this.richTextBoxRestore.AppendText(Environment.NewLine);
            this.richTextBoxRestore.SelectionColor = System.Drawing.Color.Red;
            this.richTextBoxRestore.AppendText(Resources.RESTORE_CAUTION_OVERWRITE);
            this.richTextBoxRestore.AppendText(Environment.NewLine);
            this.richTextBoxRestore.AppendText(Environment.NewLine);
            this.successfulRestore = false;
        }

        /// <summary>
        /// The text takes whatever SelectionColor was set last, so callers set the colour first.
        /// </summary>
        private void AppendLine(string text)
        {
            this.richTextBoxRestore.AppendText(text);
            this.richTextBoxRestore.AppendText(Environment.NewLine);
        }

        private void buttonChooseFile_Click(object sender, System.EventArgs e)
        {
            // Clearing first serves two purposes: it fires TextChanged, which disables Restore,
            // and it leaves the box empty if any later step fails, which triggers the message at
            // the end. The box stays empty even when the user cancels the dialog.
            this.textBoxBackupFile.Text = string.Empty;

            if (System.Windows.Forms.DialogResult.OK != this.openFileDialogBackup.ShowDialog(this))
            {
                return;
            }
            //IMPORTANT: WHEN MAKING CHANGES TO THIS UI, KEEP IN MIND THERE ARE DEPENDENCIES ON THE FINDING METADATA OF THE BACKUP ZIP FILE

            MemoryStream backupSnapshotXMLStream = null;
            
            try
            {
                BackupArchive2 backupArchive = new BackupArchive2(openFileDialogBackup.FileName);

                // method_5 returns the named entry as a MemoryStream, or null when the entry is
                // absent. If it is null, nothing is shown and the empty path leads to the error
                // message.
                backupSnapshotXMLStream = backupArchive.method_5("Backup.xml");
                if (null != backupSnapshotXMLStream)
                {

                    XmlDocument backupSnapshotXMLDoc = new XmlDocument();
                    // With no resolver, the loader does not fetch external DTDs or entities that
                    // the XML refers to.
                    backupSnapshotXMLDoc.XmlResolver = null;
                    backupSnapshotXMLDoc.Load(backupSnapshotXMLStream);

                    // A missing Backup, metadata or version node makes the next calls throw
                    // NullReferenceException. The empty catch below absorbs it, so the user sees
                    // only the generic load error.
                    XmlNode nodeComponentsBackup = backupSnapshotXMLDoc.SelectSingleNode("Backup");

                    XmlNode nodeMetadata = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.METADATA_FIELD);
                    XmlNode nodeMetadataTitle = nodeMetadata.SelectSingleNode(BackupXmlNames.METADATA_TITLE_FIELD);
                    XmlNode nodeMetadataNotes = nodeMetadata.SelectSingleNode(BackupXmlNames.METADATA_NOTES_FIELD);
                    XmlNode nodeMetadataDate = nodeMetadata.SelectSingleNode(BackupXmlNames.METADATA_DATE_FIELD);

                    XmlNode nodeMetadataVersion = nodeMetadata.SelectSingleNode(BackupXmlNames.METADATA_VERSION_FIELD);
                    // Int32.Parse throws on non-numeric text such as "v1", and the catch treats
                    // that like any other unreadable archive.
                    int nVersion = Int32.Parse(nodeMetadataVersion.InnerText);
                    // Only version 1 metadata is accepted. For example, version 2 falls through
                    // without filling any field, and the message box appears.
                    if (1 == nVersion)
                    {
                        if (this.CheckBackup(backupArchive, nodeComponentsBackup))
                        {
                            // The path is written last, so the Restore button is enabled only
                            // after title, notes and date have been shown.
                            this.textTitle.Text = nodeMetadataTitle.InnerText;
                            this.textNotes.Text = nodeMetadataNotes.InnerText;
                            this.textDate.Text = nodeMetadataDate.InnerText;
                            this.textBoxBackupFile.Text = this.openFileDialogBackup.FileName;
                        }
                    }// end if Version 1 backup
                }//end if XML exists
            }//end try
            catch
            {
                //error opening zip file or the XML within it
            }
            finally
            {
                // Runs on success, on a caught exception and on the early skip alike, so the
                // stream taken from the archive is always closed here.
                if (null != backupSnapshotXMLStream)
                {
                    backupSnapshotXMLStream.Close();
                    backupSnapshotXMLStream = null;
                }
            }

            // The path is filled only on the verified branch above, so every failure case, and
            // also a cancelled dialog, ends here with the message.
            if (String.Empty == this.textBoxBackupFile.Text) //setting in the try above only upon verification
            {
                MessageBox.Show(Resources.RESTORE_UNABLE_TO_LOAD_BACKUP);
            }
        }

        private bool CheckBackup(BackupArchive2 backup, XmlNode backupSnapshotXMLNode)
        {
            return true;
        }

        /// <summary>
        /// Restore is enabled exactly when the path box holds text. Because that box is set only
        /// after a successful read, the button follows the validity of the chosen archive.
        /// </summary>
        private void textBoxBackupFile_TextChanged(object sender, System.EventArgs e)
        {
            if (this.textBoxBackupFile.Text.Length > 0)
            {
                this.buttonRestore.Enabled = true;
                return; 
            }

            this.buttonRestore.Enabled = false;
        } //end textBoxBackupFile_TextChanged()

        private void buttonRestore_Click(object sender, EventArgs e)
        {
            // The existence check catches an archive that was moved or deleted after it was
            // chosen. In that case the click does nothing and leaves SuccessfulRestore as it was.
            if (this.textBoxBackupFile.Text.Length > 0 && File.Exists(this.textBoxBackupFile.Text))
            {
                try
                {
                    this.restoreFilesFailed = false;
                    this.richTextBoxRestore.Focus();
                    this.richTextBoxRestore.SelectionColor = Color.DarkGreen;
                    this.AppendLine((Resources.STARTING_RESTORE + "..."));
                    this.AppendLine(string.Empty);

                    // The archive is opened again from the shown path instead of reusing the one
                    // read during selection.
                    BackupArchive2 backupArchive = new BackupArchive2(textBoxBackupFile.Text);
                    MemoryStream backupSnapshotXMLStream = backupArchive.method_5("Backup.xml");
                    if (null != backupSnapshotXMLStream)
                    {
                        XmlDocument XMLDoc = new XmlDocument();
                        XMLDoc.XmlResolver = null;
                        XMLDoc.Load(backupSnapshotXMLStream);

                        //open the saved XML, start loading the data
                        XmlNode nodeComponentsBackup = XMLDoc.SelectSingleNode("Backup");

                        //----- voice data
                        this.AppendLine(Resources.RESTORING_CUSTOM_USER_VOICES + "...");
                        XmlNode nodeVoicesBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_VOICE_DATA_XML_NODE);
                        // Every helper gets checkOnly false, so entries are extracted rather than
                        // only looked up. Each helper catches its own errors and returns a bool
                        // that this sequence does not read, so a failing category does not stop
                        // the later ones.
                        this.RestoreVoices(backupArchive, nodeVoicesBackup, false);

                        //----- speech training data
                        this.AppendLine(Resources.RESTORING_VOICE_LEARNING + "...");
                        XmlNode nodeSpeechTrainingBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_SPEECH_TRAINING_XML_NODE);
                        this.RestoreLearningData(backupArchive, nodeSpeechTrainingBackup, false);
                        
                        //----- preferences
                        this.AppendLine(Resources.RESTORING_PREFERENCES + "...");
                        XmlNode nodePrefsBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_PREFERENCES_XML_NODE);
                        this.RestorePreferences(backupArchive, nodePrefsBackup, false);
                        
                        //----- keymapping data
                        this.AppendLine(Resources.RESTORING_KEYMAPPINGS + "...");
                        XmlNode nodeKeymapsBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_KEYMAPPINGS_XML_NODE);
                        this.RestoreKeyMappings(backupArchive, nodeKeymapsBackup, false);
                        // Quick keys share the key-mapping log line and are restored right after
                        // the key mappings.
                        XmlNode nodeQuickKeyBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_QUICKKEY_XML_NODE);
                        this.RestoreQuickKeys(backupArchive, nodeQuickKeyBackup, false);
                        
                        //----- sound effects data
                        this.AppendLine(Resources.RESTORING_CUSTOM_SOUND_EFFECTS + "...");
                        XmlNode nodeSFXBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_SFX_XML_NODE);
                        this.RestoreSoundEffects(backupArchive, nodeSFXBackup, false);

                        //----- background effects data
                        this.AppendLine(Resources.RESTORING_CUSTOM_BACKGROUNDS + "...");
                        XmlNode nodeBackgroundsBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_BACKGROUND_XML_NODE);
                        this.RestoreBackgrounds(backupArchive, nodeBackgroundsBackup, false);

                        //----- alarm data
                        this.AppendLine(Resources.RESTORING_ALARM_SETTINGS + "...");
                        XmlNode nodeAlarmsBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_ALARM_XML_NODE);
                        this.RestoreAlarms(backupArchive, nodeAlarmsBackup, false);

                        //----- favorites
                        this.AppendLine(Resources.RESTORING_FAVORITES + "...");
                        XmlNode nodeFavoritesBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_FAVORITES_XML_NODE);
                        this.RestoreFavorites(backupArchive, nodeFavoritesBackup, false);

                        //------ plugin data and settings
                        this.AppendLine(Resources.RESTORING_PLUGIN_SETTINGS + "...");
                        XmlNode nodePluginsBackup = nodeComponentsBackup.SelectSingleNode(BackupXmlNames.BACKUP_PLUGINS_XML_NODE);
                        this.RestorePlugins(backupArchive, nodePluginsBackup, false);

                        backupSnapshotXMLStream.Close();
                        backupSnapshotXMLStream = null;
                    } // end if backup

                    this.AppendLine(string.Empty);
                    richTextBoxRestore.SelectionColor = System.Drawing.Color.DarkGreen;
                    this.AppendLine((Resources.FINISHING_RESTORE + "..."));

                    // Reached whenever nothing in the try threw, including when the archive has no
                    // Backup.xml entry.
                    successfulRestore = !this.restoreFilesFailed; //success
                }//end try
                catch
                {
                    // Only exceptions raised outside the per-category helpers, such as a failed
                    // archive open or an XML load error, end up here.
                    successfulRestore = false; //failed
                }
            }//end if we have a file name for backup zip file to restore from
        }//end buttonRestore_Click

        private bool RestoreVoices(BackupArchive2 backupArchive, XmlNode nodeVoices, bool checkOnly) //get voices
        {
            // The helper resolves a folder, and the archived voice entries are written straight
            // into it.
            string targetVoiceRestoreDirectory = AudioEngine.GClass120_0.method_0(AudioEngine.VoiceFolderKind.const_1, true);
            return this.RestoreFiles(backupArchive, nodeVoices, targetVoiceRestoreDirectory, checkOnly);
        }//end RestoreVoices

        private bool RestoreLearningData(BackupArchive2 backupArchive, XmlNode nodeSpeechTraining, bool checkOnly) //get speech training data
        {
            string targetTrainingRestoreDirectory = LearningDataLocator.GClass98_0.method_0();
            return this.RestoreFiles(backupArchive, nodeSpeechTraining, targetTrainingRestoreDirectory, checkOnly);
        }//end RestoreLearningData

        private bool RestorePreferences(BackupArchive2 backupArchive, XmlNode nodePrefs, bool checkOnly) //get prefs
        {
            string targetPrefsRestoreDirectory = AppSettings2.GClass74_0.String_1;
            return this.RestoreFiles(backupArchive, nodePrefs, targetPrefsRestoreDirectory, checkOnly);
        }//end RestorePreferences

        private bool RestoreKeyMappings(BackupArchive2 backupArchive, XmlNode xmlKeymapData, bool checkOnly) //keymappings
        {
            // The locator gives a file path, and the files are restored into that file's folder.
            // For example, a path of C:\A\k.map gives C:\A.
            string targetKeymapRestoreDirectory = KeyMappingLocator.smethod_1();
            FileInfo fileKeymap = new FileInfo(targetKeymapRestoreDirectory);
            string keymapDirectoryFinal = fileKeymap.DirectoryName;
            return this.RestoreFiles(backupArchive, xmlKeymapData, keymapDirectoryFinal, checkOnly);
        }//end RestoreKeyMappings

        private bool RestoreQuickKeys(BackupArchive2 backupArchive, XmlNode xmlKeymapData, bool checkOnly) //quickkey
        {
            // As with the key mappings, only the folder of the returned file path is used as the
            // target.
            string targetKeymapRestoreDirectory = QuickKeyLocator.GetQuickKeyFilePath();
            FileInfo fileQuickKey = new FileInfo(targetKeymapRestoreDirectory);
            string quickKeyDirectoryFinal = fileQuickKey.DirectoryName;
            return this.RestoreFiles(backupArchive, xmlKeymapData, quickKeyDirectoryFinal, checkOnly);
        }//end RestoreQuickKeys

        private bool RestoreSoundEffects(BackupArchive2 backupArchive, XmlNode nodeSFXBackup, bool checkOnly) //get sound effects
        {
            string targetSFXRestoreDirectory = AddOnCatalog.GClass125_0.GetSoundEffectsDirectory(AddOnCatalog.SoundEffectKind.const_1, false);
            return this.RestoreFiles(backupArchive, nodeSFXBackup, targetSFXRestoreDirectory, checkOnly);
        }//end RestoreSoundEffects

        private bool RestoreBackgrounds(BackupArchive2 backupArchive, XmlNode nodeGradientBackup, bool checkOnly) //get backgrounds
        {
            string targetGradientRestoreDirectory = BackgroundLibrary.Class18_0.method_7(BackgroundLibrary.BackgroundCategory.const_1, false);
            return this.RestoreFiles(backupArchive, nodeGradientBackup, targetGradientRestoreDirectory, checkOnly);
        }//end RestoreBackgrounds

        private bool RestoreAlarms(BackupArchive2 backupArchive, XmlNode nodeAlarms, bool checkOnly) //get alarms .cfg file
        {
            string targetAlarmRestoreDirectory = AlarmSettingsLocator.Class21_0.method_2();
            // The alarm locator also yields a file path, and DirectoryName reduces it to the
            // folder that receives the archived entries.
            FileInfo fileAlarm = new FileInfo(targetAlarmRestoreDirectory);
            string alarmDirectoryFinal = fileAlarm.DirectoryName; 
            return this.RestoreFiles(backupArchive, nodeAlarms, alarmDirectoryFinal, checkOnly);
        } // end RestoreAlarms

        private bool RestoreFavorites(BackupArchive2 backupArchive, XmlNode nodeFavorites, bool checkOnly) //get favorites
        {
            string targetFavoritesRestoreDirectory = FavoritesLocator.GClass116_0.method_5();
            // The favorites locator yields a file path, and the entries are restored into its
            // folder.
            FileInfo fileFavorites = new FileInfo(targetFavoritesRestoreDirectory);
            string favDirectoryFinal = fileFavorites.DirectoryName;
            return this.RestoreFiles(backupArchive, nodeFavorites, favDirectoryFinal, checkOnly);
        }//end RestoreFavorites

        private bool RestorePlugins(BackupArchive2 backupArchive, XmlNode nodePlugins, bool checkOnly) //get plugin settings
        {
            // The plugin settings target is built from the user's roaming application data folder
            // plus a fixed relative subfolder, without going through a locator.
            string targetPluginsRestoreDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            targetPluginsRestoreDirectory = Path.Combine(targetPluginsRestoreDirectory, @"ZalriDor\Plugins\Settings"); 
            return this.RestoreFiles(backupArchive, nodePlugins, targetPluginsRestoreDirectory, checkOnly);
        }//end RestorePlugins

        /// <summary>
        /// Returns true once any listed entry has been found (in check mode) or extracted. It
        /// returns false for an empty list, when nothing is found, or on any exception; a null
        /// node, for example, throws at SelectNodes and ends as false.
        /// </summary>
        private bool RestoreFiles(BackupArchive2 backupArchive, XmlNode nodeDataType, string targetDirectory, bool checkOnly)
        {
            bool restoreResult = false;

            try
            {
                XmlNodeList xmlNodeListFileKeys = nodeDataType.SelectNodes(BackupXmlNames.FILE_NAME_HASH_FIELD);
                // The folder is created before the loop even when checkOnly is true, and
                // CreateDirectory also creates any missing parent folders.
                if(!Directory.Exists(targetDirectory)) //if target destinations folder location (data folder) doesn't exist, make it
                {
                    Directory.CreateDirectory(targetDirectory);
                }//end if dest directory needed, create

                foreach (XmlNode nodeSingleKey in xmlNodeListFileKeys)
                {
                    // The node text is used both as the entry name inside the archive and as the
                    // file name under the target folder.
                    string sKey = nodeSingleKey.InnerText;
                    string sRestoreTargetFilePath = Path.Combine(targetDirectory, sKey);
                    // Entries whose combined path leaves the target folder are skipped. Examples
                    // are "..\x.cfg", or a rooted key, which Path.Combine returns unchanged.
                    if (!this.IsInsideDirectory(targetDirectory, sRestoreTargetFilePath))
                    {
                        continue;
                    }

                    if (checkOnly)
                    {
                        //just check that the file is present in the archive
                        MemoryStream memoryStreamRestore = backupArchive.method_5(sKey);
                        if (null != memoryStreamRestore)
                        {
                            restoreResult = true;
                            memoryStreamRestore.Close();
                        }
                    }//end check only run
                    else
                    {
                        // This overwrites an existing file of the same name in the data folder.
                        backupArchive.method_7(sKey, sRestoreTargetFilePath); //extract the archived entry over the file in the data location
                        restoreResult = true;
                    }

                    // Because the flag is never reset inside the loop, check mode stops early only
                    // when no key so far has been found. After the first hit it scans every
                    // remaining key.
                    if (true != restoreResult)
                    {
                        if (checkOnly)
                            break;
                    }
                }//end foreach
            }//try
            catch (Exception ex)
            {
                restoreResult = false;
                if (!checkOnly && null != nodeDataType)
                {
                    this.restoreFilesFailed = true;
                    this.richTextBoxRestore.SelectionColor = Color.Red;
                    this.AppendLine(ex.Message);
                    this.richTextBoxRestore.SelectionColor = Color.DarkGreen;
                }
            }

            return restoreResult;
        }//end RestoreFiles

        /// <summary>
        /// Both paths are normalised with GetFullPath before comparing. For example,
        /// C:\Data\..\x.cfg becomes C:\x.cfg and fails the test against C:\Data\.
        /// </summary>
        private bool IsInsideDirectory(string directory, string filePath)
        {
            // Trimming and then adding one separator makes the prefix C:\Data\ whether the input
            // was C:\Data or C:\Data\. Without it, C:\Data2\f would match C:\Data.
            string baseFull = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(filePath);
            // The comparison ignores case, matching how Windows paths compare.
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose, not during
            // finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, takes their text and layout from the form's resources, and wires
        /// the Load, Click and TextChanged handlers. buttonOK is both the AcceptButton and a
        /// DialogResult.OK button, so Enter or a click closes the dialog with OK whatever the
        /// restore outcome.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupRestore.RestoreData));
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxBackup = new System.Windows.Forms.GroupBox();
            this.gbMetadata = new System.Windows.Forms.GroupBox();
            this.textDate = new System.Windows.Forms.TextBox();
            this.labelDate = new System.Windows.Forms.Label();
            this.textNotes = new System.Windows.Forms.TextBox();
            this.textTitle = new System.Windows.Forms.TextBox();
            this.labelNotes = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.richTextBoxRestore = new System.Windows.Forms.RichTextBox();
            this.buttonRestore = new System.Windows.Forms.Button();
            this.buttonChooseFile = new System.Windows.Forms.Button();
            this.textBoxBackupFile = new System.Windows.Forms.TextBox();
            this.labelChooseFile = new System.Windows.Forms.Label();
            this.openFileDialogBackup = new System.Windows.Forms.OpenFileDialog();
            this.groupBoxBackup.SuspendLayout();
            this.gbMetadata.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = null;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // groupBoxBackup
            // 
            this.groupBoxBackup.AccessibleDescription = null;
            this.groupBoxBackup.AccessibleName = null;
            resources.ApplyResources(this.groupBoxBackup, "groupBoxBackup");
            this.groupBoxBackup.BackgroundImage = null;
            this.groupBoxBackup.Controls.Add(this.gbMetadata);
            this.groupBoxBackup.Controls.Add(this.richTextBoxRestore);
            this.groupBoxBackup.Controls.Add(this.buttonRestore);
            this.groupBoxBackup.Controls.Add(this.buttonChooseFile);
            this.groupBoxBackup.Controls.Add(this.textBoxBackupFile);
            this.groupBoxBackup.Controls.Add(this.labelChooseFile);
            this.groupBoxBackup.Font = null;
            this.groupBoxBackup.Name = "groupBoxBackup";
            this.groupBoxBackup.TabStop = false;
            // 
            // gbMetadata
            // 
            this.gbMetadata.AccessibleDescription = null;
            this.gbMetadata.AccessibleName = null;
            resources.ApplyResources(this.gbMetadata, "gbMetadata");
            this.gbMetadata.BackgroundImage = null;
            this.gbMetadata.Controls.Add(this.textDate);
            this.gbMetadata.Controls.Add(this.labelDate);
            this.gbMetadata.Controls.Add(this.textNotes);
            this.gbMetadata.Controls.Add(this.textTitle);
            this.gbMetadata.Controls.Add(this.labelNotes);
            this.gbMetadata.Controls.Add(this.labelTitle);
            this.gbMetadata.Font = null;
            this.gbMetadata.Name = "gbMetadata";
            this.gbMetadata.TabStop = false;
            // 
            // textDate
            // 
            this.textDate.AccessibleDescription = null;
            this.textDate.AccessibleName = null;
            resources.ApplyResources(this.textDate, "textDate");
            this.textDate.BackgroundImage = null;
            this.textDate.Font = null;
            this.textDate.Name = "textDate";
            this.textDate.ReadOnly = true;
            // 
            // labelDate
            // 
            this.labelDate.AccessibleDescription = null;
            this.labelDate.AccessibleName = null;
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Font = null;
            this.labelDate.Name = "labelDate";
            // 
            // textNotes
            // 
            this.textNotes.AccessibleDescription = null;
            this.textNotes.AccessibleName = null;
            resources.ApplyResources(this.textNotes, "textNotes");
            this.textNotes.BackgroundImage = null;
            this.textNotes.Font = null;
            this.textNotes.Name = "textNotes";
            this.textNotes.ReadOnly = true;
            // 
            // textTitle
            // 
            this.textTitle.AccessibleDescription = null;
            this.textTitle.AccessibleName = null;
            resources.ApplyResources(this.textTitle, "textTitle");
            this.textTitle.BackgroundImage = null;
            this.textTitle.Font = null;
            this.textTitle.Name = "textTitle";
            this.textTitle.ReadOnly = true;
            // 
            // labelNotes
            // 
            this.labelNotes.AccessibleDescription = null;
            this.labelNotes.AccessibleName = null;
            resources.ApplyResources(this.labelNotes, "labelNotes");
            this.labelNotes.Font = null;
            this.labelNotes.Name = "labelNotes";
            // 
            // labelTitle
            // 
            this.labelTitle.AccessibleDescription = null;
            this.labelTitle.AccessibleName = null;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = null;
            this.labelTitle.Name = "labelTitle";
            // 
            // richTextBoxRestore
            // 
            this.richTextBoxRestore.AccessibleDescription = null;
            this.richTextBoxRestore.AccessibleName = null;
            resources.ApplyResources(this.richTextBoxRestore, "richTextBoxRestore");
            this.richTextBoxRestore.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxRestore.BackgroundImage = null;
            this.richTextBoxRestore.Font = null;
            this.richTextBoxRestore.HideSelection = false;
            this.richTextBoxRestore.Name = "richTextBoxRestore";
            this.richTextBoxRestore.ReadOnly = true;
            // 
            // buttonRestore
            // 
            this.buttonRestore.AccessibleDescription = null;
            this.buttonRestore.AccessibleName = null;
            resources.ApplyResources(this.buttonRestore, "buttonRestore");
            this.buttonRestore.BackgroundImage = null;
            this.buttonRestore.ForeColor = System.Drawing.Color.Green;
            this.buttonRestore.Name = "buttonRestore";
            this.buttonRestore.UseVisualStyleBackColor = true;
            this.buttonRestore.Click += new System.EventHandler(this.buttonRestore_Click);
            // 
            // buttonChooseFile
            // 
            this.buttonChooseFile.AccessibleDescription = null;
            this.buttonChooseFile.AccessibleName = null;
            resources.ApplyResources(this.buttonChooseFile, "buttonChooseFile");
            this.buttonChooseFile.BackgroundImage = null;
            this.buttonChooseFile.Font = null;
            this.buttonChooseFile.Name = "buttonChooseFile";
            this.buttonChooseFile.UseVisualStyleBackColor = true;
            this.buttonChooseFile.Click += new System.EventHandler(this.buttonChooseFile_Click);
            // 
            // textBoxBackupFile
            // 
            this.textBoxBackupFile.AccessibleDescription = null;
            this.textBoxBackupFile.AccessibleName = null;
            resources.ApplyResources(this.textBoxBackupFile, "textBoxBackupFile");
            this.textBoxBackupFile.BackgroundImage = null;
            this.textBoxBackupFile.Font = null;
            this.textBoxBackupFile.Name = "textBoxBackupFile";
            this.textBoxBackupFile.ReadOnly = true;
            this.textBoxBackupFile.TextChanged += new System.EventHandler(this.textBoxBackupFile_TextChanged);
            // 
            // labelChooseFile
            // 
            this.labelChooseFile.AccessibleDescription = null;
            this.labelChooseFile.AccessibleName = null;
            resources.ApplyResources(this.labelChooseFile, "labelChooseFile");
            this.labelChooseFile.Font = null;
            this.labelChooseFile.Name = "labelChooseFile";
            // 
            // openFileDialogBackup
            // 
            resources.ApplyResources(this.openFileDialogBackup, "openFileDialog1");
            // 
            // RestoreData
            // 
            this.AcceptButton = this.buttonOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBoxBackup);
            this.Controls.Add(this.buttonOK);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RestoreData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.RestoreData_Load);
            this.groupBoxBackup.ResumeLayout(false);
            this.groupBoxBackup.PerformLayout();
            this.gbMetadata.ResumeLayout(false);
            this.gbMetadata.PerformLayout();
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }//end InitializeComponent()
    } // end RestoreData
} // end BackupRestore
