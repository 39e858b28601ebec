/*
 * Dialog that lets the user pick a backup archive, shows its metadata, and then writes the
 * archived settings files back into the folders the application uses. Browse opens the archive as
 * a WPY, parses its XML manifest, accepts only format version 1, and fills the detail boxes and
 * the path box. Filling the path box enables the Restore button through TextChanged. Restore
 * reopens the archive from that path, reparses the manifest, and walks ten groups in a fixed
 * order. Each group resolves a target folder and hands its file list to RestoreFiles. RestoreFiles
 * reports write failures through the shared restoreFilesFailed flag, which decides the final value
 * of MY.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace A {
	public class RestoreDialog : Form {
		private bool restoreSucceeded;

		/// <summary>
		/// Set by RestoreFiles when a present group throws during a real restore. Cleared at the
		/// start of each pass and read once at its end to compute restoreSucceeded.
		/// </summary>
		private bool restoreFilesFailed;

		private IContainer components;

		private Button okButton;

		private GroupBox restoreGroupBox;

		private Button restoreButton;

		private Button browseButton;

		private TextBox backupFileTextBox;

		private Label backupFileLabel;

		private RichTextBox logRichTextBox;

		private OpenFileDialog openFileDialog;

		private GroupBox backupInfoGroupBox;

		private TextBox backupDetailTextBox2;

		private TextBox backupDetailTextBox1;

		private Label backupDetailLabel1;

		private Label backupDetailLabel2;

		private TextBox backupDetailTextBox3;

		private Label backupDetailLabel3;

		/// <summary>
		/// True only after a restore pass has run to the end without an exception and without a
		/// settings group failing to restore. It is reset to false each time the dialog loads.
		/// </summary>
		public bool MY {
			get {
				return restoreSucceeded;
			}
			set {
				restoreSucceeded = value;
			}
		}

		public RestoreDialog() {
			InitializeComponent();
		}

		/// <summary>
		/// Each SelectionColor assignment applies to the text appended after it, so the
		/// instructions appear in green and the overwrite warning in red.
		/// </summary>
		private void DQ_Load(object sender, EventArgs e) {
			logRichTextBox.SelectionColor = Color.DarkGreen;
			logRichTextBox.AppendText(MorphVOXPro.MyResources.TO_BEGIN_RESTORE + SJ.MY(7911));
			logRichTextBox.AppendText(Environment.NewLine);
			logRichTextBox.AppendText(MorphVOXPro.MyResources.RESTORE_FIRST_CHOOSE_BACKUP_FILE);
			logRichTextBox.AppendText(Environment.NewLine);
			logRichTextBox.AppendText(Environment.NewLine);
			logRichTextBox.SelectionColor = Color.Red;
			logRichTextBox.AppendText(MorphVOXPro.MyResources.RESTORE_CAUTION_OVERWRITE);
			logRichTextBox.AppendText(Environment.NewLine);
			logRichTextBox.AppendText(Environment.NewLine);
			restoreSucceeded = false;
		}

		/// <summary>
		/// Appends in whatever SelectionColor the caller set last, so callers set the colour before
		/// logging.
		/// </summary>
		private void AppendLine(string text) {
			logRichTextBox.AppendText(text);
			logRichTextBox.AppendText(Environment.NewLine);
		}

		private void BrowseButton_Click(object sender, EventArgs e) {
			// Clearing the path first means any failure below leaves it empty. That keeps Restore
			// disabled and triggers the error message after the try block.
			backupFileTextBox.Text = string.Empty;
			if (openFileDialog.ShowDialog(this) == DialogResult.OK) {
				MemoryStream memoryStream = null;
				try {
					// Any exception here falls through to the empty-path check, for example an
					// unreadable archive, a missing node dereferenced as null, or a non-numeric
					// version.
					WPY backupFile = new WPY(openFileDialog.FileName);
					memoryStream = backupFile.GetStream(SJ.MY(44691));
					if (memoryStream != null) {
						XmlDocument xmlDocument = new XmlDocument();
						// With no resolver, the loader does not fetch external DTDs or entities
						// that the manifest refers to.
						xmlDocument.XmlResolver = null;
						xmlDocument.Load(memoryStream);
						XmlNode rootNode = xmlDocument.SelectSingleNode(SJ.MY(44678));
						XmlNode infoNode = rootNode.SelectSingleNode(BackupXmlNames.METADATA_FIELD);
						XmlNode detailNode1 = infoNode.SelectSingleNode(BackupXmlNames.METADATA_TITLE_FIELD);
						XmlNode detailNode2 = infoNode.SelectSingleNode(BackupXmlNames.METADATA_NOTES_FIELD);
						XmlNode detailNode3 = infoNode.SelectSingleNode(BackupXmlNames.METADATA_DATE_FIELD);
						// Only version 1 is accepted. A version of "2" leaves the path empty and
						// shows the message, and "abc" makes int.Parse throw, with the same
						// outcome.
						int formatVersion = int.Parse(infoNode.SelectSingleNode(BackupXmlNames.METADATA_VERSION_FIELD).InnerText);
						if (formatVersion == 1 && ValidateBackup(backupFile, rootNode)) {
							backupDetailTextBox1.Text = detailNode1.InnerText;
							backupDetailTextBox2.Text = detailNode2.InnerText;
							backupDetailTextBox3.Text = detailNode3.InnerText;
							// The path is set last, after all three detail boxes. Setting it fires
							// TextChanged, which enables Restore.
							backupFileTextBox.Text = openFileDialog.FileName;
						}
					}
				} catch {
				} finally {
					// Runs on every path, so the manifest stream is closed whether loading
					// succeeded or threw.
					if (memoryStream != null) {
						memoryStream.Close();
						memoryStream = null;
					}
				}
				// Reached only when the user confirmed a file, so cancelling the file dialog shows
				// no message.
				if (backupFileTextBox.Text == string.Empty) {
					MessageBox.Show(MorphVOXPro.MyResources.RESTORE_UNABLE_TO_LOAD_BACKUP);
				}
			}
		}

		private bool ValidateBackup(WPY backupFile, XmlNode rootNode) {
			return true;
		}

		private void BackupFileTextBox_TextChanged(object sender, EventArgs e) {
			// The path box is read-only, so only Browse changes it, and Restore is enabled exactly
			// while a loaded backup path is shown.
			if (backupFileTextBox.Text.Length > 0) {
				restoreButton.Enabled = true;
			} else {
				restoreButton.Enabled = false;
			}
		}

		private void RestoreButton_Click(object sender, EventArgs e) {
			// The file may have been moved or deleted since it was browsed.
			if (backupFileTextBox.Text.Length <= 0 || !File.Exists(backupFileTextBox.Text)) {
				return;
			}
			try {
				restoreFilesFailed = false;
				logRichTextBox.Focus();
				logRichTextBox.SelectionColor = Color.DarkGreen;
				AppendLine(MorphVOXPro.MyResources.STARTING_RESTORE + SJ.MY(6860));
				AppendLine(string.Empty);
				WPY backupFile = new WPY(backupFileTextBox.Text);
				// The archive and manifest are read again here, and the version and metadata are
				// not rechecked.
				MemoryStream memoryStream = backupFile.GetStream(SJ.MY(44691));
				if (memoryStream != null) {
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(memoryStream);
					XmlNode rootNode = xmlDocument.SelectSingleNode(SJ.MY(44678));
					AppendLine(MorphVOXPro.MyResources.RESTORING_CUSTOM_USER_VOICES + SJ.MY(6860));
					XmlNode voicesNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_VOICE_DATA_XML_NODE);
					// Return values of the group methods are ignored. Failures reach the result
					// only through restoreFilesFailed, and a group whose node is missing arrives
					// as null and is skipped without a log entry.
					RestoreCustomVoices(backupFile, voicesNode, false);
					AppendLine(MorphVOXPro.MyResources.RESTORING_VOICE_LEARNING + SJ.MY(6860));
					XmlNode voiceLearningNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_SPEECH_TRAINING_XML_NODE);
					RestoreVoiceLearning(backupFile, voiceLearningNode, false);
					AppendLine(MorphVOXPro.MyResources.RESTORING_PREFERENCES + SJ.MY(6860));
					XmlNode preferencesNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_PREFERENCES_XML_NODE);
					RestorePreferences(backupFile, preferencesNode, false);
					AppendLine(MorphVOXPro.MyResources.RESTORING_KEYMAPPINGS + SJ.MY(6860));
					XmlNode keyMappingsNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_KEYMAPPINGS_XML_NODE);
					RestoreKeyMappings(backupFile, keyMappingsNode, false);
					// This group is restored without a heading line in the log.
					XmlNode extraSettingsNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_QUICKKEY_XML_NODE);
					RestoreExtraSettings(backupFile, extraSettingsNode, false);
					AppendLine(MorphVOXPro.MyResources.RESTORING_CUSTOM_SOUND_EFFECTS + SJ.MY(6860));
					XmlNode soundEffectsNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_SFX_XML_NODE);
					RestoreSoundEffects(backupFile, soundEffectsNode, false);
					AppendLine(MorphVOXPro.MyResources.RESTORING_CUSTOM_BACKGROUNDS + SJ.MY(6860));
					XmlNode backgroundsNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_BACKGROUND_XML_NODE);
					RestoreBackgrounds(backupFile, backgroundsNode, false);
					AppendLine(MorphVOXPro.MyResources.RESTORING_ALARM_SETTINGS + SJ.MY(6860));
					XmlNode alarmsNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_ALARM_XML_NODE);
					RestoreAlarmSettings(backupFile, alarmsNode, false);
					AppendLine(MorphVOXPro.MyResources.RESTORING_FAVORITES + SJ.MY(6860));
					XmlNode favoritesNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_FAVORITES_XML_NODE);
					RestoreFavorites(backupFile, favoritesNode, false);
					AppendLine(MorphVOXPro.MyResources.RESTORING_PLUGIN_SETTINGS + SJ.MY(6860));
					XmlNode pluginSettingsNode = rootNode.SelectSingleNode(BackupXmlNames.BACKUP_PLUGINS_XML_NODE);
					RestorePluginSettings(backupFile, pluginSettingsNode, false);
					memoryStream.Close();
					memoryStream = null;
				} else {
					// The throw lands in the catch below, so a missing manifest is logged in red
					// and the pass counts as failed.
					throw new InvalidDataException(MorphVOXPro.MyResources.RESTORE_UNABLE_TO_LOAD_BACKUP);
				}
				AppendLine(string.Empty);
				logRichTextBox.SelectionColor = Color.DarkGreen;
				AppendLine(MorphVOXPro.MyResources.FINISHING_RESTORE + SJ.MY(6860));
				// For example, if the favorites group threw while writing, the flag is set and MY
				// becomes false, although the remaining groups still ran.
				restoreSucceeded = !restoreFilesFailed;
			} catch (Exception ex) {
				// Covers failures outside RestoreFiles, such as a malformed manifest or a missing
				// root node.
				restoreSucceeded = false;
				logRichTextBox.SelectionColor = Color.Red;
				AppendLine(ex.Message);
			}
		}

		/// <summary>
		/// Each group method differs only in how it finds the target folder. Some ask a service for
		/// a folder, and others take the directory of a known settings file.
		/// </summary>
		private bool RestoreCustomVoices(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			string targetFolder = PresetContainer.Instance.GetPresetFolder(PresetContainer.FolderLocation.UserAppData, true);
			return RestoreFiles(backupFile, filesNode, targetFolder, verifyOnly);
		}

		private bool RestoreVoiceLearning(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			string targetFolder = LearningSettings.Instance.GetAppDataFolder();
			return RestoreFiles(backupFile, filesNode, targetFolder, verifyOnly);
		}

		private bool RestorePreferences(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			string targetFolder = AppPreferences.Instance.PrefsFolder;
			return RestoreFiles(backupFile, filesNode, targetFolder, verifyOnly);
		}

		private bool RestoreKeyMappings(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			FileInfo fileInfo = new FileInfo(QuickVoiceKeyStore.GetFilePath());
			string directoryName = fileInfo.DirectoryName;
			return RestoreFiles(backupFile, filesNode, directoryName, verifyOnly);
		}

		private bool RestoreExtraSettings(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			FileInfo fileInfo = new FileInfo(QuickKeyMapStore.GetMapPath());
			string directoryName = fileInfo.DirectoryName;
			return RestoreFiles(backupFile, filesNode, directoryName, verifyOnly);
		}

		private bool RestoreSoundEffects(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			string targetFolder = SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.UserApplicationData, false);
			return RestoreFiles(backupFile, filesNode, targetFolder, verifyOnly);
		}

		private bool RestoreBackgrounds(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			string targetFolder = BackgroundManager.Instance.GetPath(BackgroundManager.Location.UserData, false);
			return RestoreFiles(backupFile, filesNode, targetFolder, verifyOnly);
		}

		private bool RestoreAlarmSettings(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			FileInfo fileInfo = new FileInfo(AlarmScheduler.Instance.GetAlarmsPath());
			string directoryName = fileInfo.DirectoryName;
			return RestoreFiles(backupFile, filesNode, directoryName, verifyOnly);
		}

		private bool RestoreFavorites(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			FileInfo fileInfo = new FileInfo(FavoritesLocator.Instance.GetFilePath());
			string directoryName = fileInfo.DirectoryName;
			return RestoreFiles(backupFile, filesNode, directoryName, verifyOnly);
		}

		private bool RestorePluginSettings(WPY backupFile, XmlNode filesNode, bool verifyOnly) {
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			// The plugin folder is a fixed subfolder under the roaming application data folder.
			folderPath = Path.Combine(folderPath, SJ.MY(44712));
			return RestoreFiles(backupFile, filesNode, folderPath, verifyOnly);
		}

		/// <summary>
		/// Extracts every listed entry into targetFolder. Returns true if at least one entry was
		/// written, or in verify mode found. An empty list gives false. A null node or any I/O
		/// error also gives false, even if some files were already written. An error while
		/// writing a listed group is logged in red and marks the whole restore as failed.
		/// </summary>
		private bool RestoreFiles(WPY backupFile, XmlNode filesNode, string targetFolder, bool verifyOnly) {
			bool result = false;
			try {
				// A null node throws here, before any folder is created. The catch then returns
				// false without logging, because filesNode is null.
				XmlNodeList xmlNodeList = filesNode.SelectNodes(BackupXmlNames.FILE_NAME_HASH_FIELD);
				// CreateDirectory also creates any missing parent folders.
				if (!Directory.Exists(targetFolder)) {
					Directory.CreateDirectory(targetFolder);
				}
				foreach (XmlNode item in xmlNodeList) {
					string innerText = item.InnerText;
					// Path.Combine returns the entry itself when it is rooted, and keeps ".."
					// segments. For example, targetFolder C:\T with entry "..\x" resolves to C:\x,
					// which the check below rejects, so the entry is skipped without setting
					// result.
					string fileName = Path.Combine(targetFolder, innerText);
					if (!verifyOnly) {
						if (!IsInsideFolder(targetFolder, fileName)) {
							continue;
						}
						backupFile.Extract(innerText, fileName);
						result = true;
					} else {
						MemoryStream memoryStream = backupFile.GetStream(innerText);
						if (memoryStream != null) {
							result = true;
							memoryStream.Close();
						}
					}
					// result is never reset to false, so this stops verification only when the
					// first entry is missing. If A is missing the loop breaks with false. If A is
					// present and B is missing, the loop continues and returns true.
					if (!result && verifyOnly) {
						break;
					}
				}
			} catch (Exception ex) {
				result = false;
				// A null node means the group is absent from the backup, so it is not counted as a
				// failed restore.
				if (!verifyOnly && filesNode != null) {
					restoreFilesFailed = true;
					logRichTextBox.SelectionColor = Color.Red;
					AppendLine(ex.Message);
					// Switches back to green so the next group heading is logged normally.
					logRichTextBox.SelectionColor = Color.DarkGreen;
				}
			}
			return result;
		}

		/// <summary>
		/// The trailing separator stops a sibling folder from matching a prefix. With folder C:\T
		/// the base becomes C:\T\, so C:\Tmp\x is rejected. The folder path C:\T itself is also
		/// rejected. The comparison ignores case, as Windows paths do.
		/// </summary>
		private static bool IsInsideFolder(string folder, string path) {
			string basePath = Path.GetFullPath(folder);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
				basePath += Path.DirectorySeparatorChar;
			}
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and applies each one's layout and text from the form's resources,
		/// with layout suspended until all controls are added. It wires the Browse, Restore,
		/// path-change and Load handlers. OK closes the dialog with DialogResult.OK and is the
		/// accept button, so Enter does the same.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(RestoreDialog));
			okButton = new Button();
			restoreGroupBox = new GroupBox();
			backupInfoGroupBox = new GroupBox();
			backupDetailTextBox3 = new TextBox();
			backupDetailLabel3 = new Label();
			backupDetailTextBox2 = new TextBox();
			backupDetailTextBox1 = new TextBox();
			backupDetailLabel1 = new Label();
			backupDetailLabel2 = new Label();
			logRichTextBox = new RichTextBox();
			restoreButton = new Button();
			browseButton = new Button();
			backupFileTextBox = new TextBox();
			backupFileLabel = new Label();
			openFileDialog = new OpenFileDialog();
			restoreGroupBox.SuspendLayout();
			backupInfoGroupBox.SuspendLayout();
			SuspendLayout();
			componentResourceManager.ApplyResources(okButton, SJ.MY(5875));
			okButton.DialogResult = DialogResult.OK;
			okButton.Name = SJ.MY(5875);
			okButton.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(restoreGroupBox, SJ.MY(44773));
			restoreGroupBox.Controls.Add(backupInfoGroupBox);
			restoreGroupBox.Controls.Add(logRichTextBox);
			restoreGroupBox.Controls.Add(restoreButton);
			restoreGroupBox.Controls.Add(browseButton);
			restoreGroupBox.Controls.Add(backupFileTextBox);
			restoreGroupBox.Controls.Add(backupFileLabel);
			restoreGroupBox.FlatStyle = FlatStyle.System;
			restoreGroupBox.Name = SJ.MY(44773);
			restoreGroupBox.TabStop = false;
			componentResourceManager.ApplyResources(backupInfoGroupBox, SJ.MY(44802));
			backupInfoGroupBox.Controls.Add(backupDetailTextBox3);
			backupInfoGroupBox.Controls.Add(backupDetailLabel3);
			backupInfoGroupBox.Controls.Add(backupDetailTextBox2);
			backupInfoGroupBox.Controls.Add(backupDetailTextBox1);
			backupInfoGroupBox.Controls.Add(backupDetailLabel1);
			backupInfoGroupBox.Controls.Add(backupDetailLabel2);
			backupInfoGroupBox.FlatStyle = FlatStyle.System;
			backupInfoGroupBox.Name = SJ.MY(44802);
			backupInfoGroupBox.TabStop = false;
			componentResourceManager.ApplyResources(backupDetailTextBox3, SJ.MY(45253));
			backupDetailTextBox3.Name = SJ.MY(45253);
			backupDetailTextBox3.ReadOnly = true;
			componentResourceManager.ApplyResources(backupDetailLabel3, SJ.MY(45270));
			backupDetailLabel3.FlatStyle = FlatStyle.System;
			backupDetailLabel3.Name = SJ.MY(45270);
			componentResourceManager.ApplyResources(backupDetailTextBox2, SJ.MY(44823));
			backupDetailTextBox2.Name = SJ.MY(44823);
			backupDetailTextBox2.ReadOnly = true;
			componentResourceManager.ApplyResources(backupDetailTextBox1, SJ.MY(44842));
			backupDetailTextBox1.Name = SJ.MY(44842);
			backupDetailTextBox1.ReadOnly = true;
			componentResourceManager.ApplyResources(backupDetailLabel1, SJ.MY(44861));
			backupDetailLabel1.FlatStyle = FlatStyle.System;
			backupDetailLabel1.Name = SJ.MY(44861);
			componentResourceManager.ApplyResources(backupDetailLabel2, SJ.MY(44882));
			backupDetailLabel2.FlatStyle = FlatStyle.System;
			backupDetailLabel2.Name = SJ.MY(44882);
			componentResourceManager.ApplyResources(logRichTextBox, SJ.MY(45289));
			logRichTextBox.BackColor = SystemColors.Window;
			logRichTextBox.HideSelection = false;
			logRichTextBox.Name = SJ.MY(45289);
			logRichTextBox.ReadOnly = true;
			componentResourceManager.ApplyResources(restoreButton, SJ.MY(45326));
			restoreButton.ForeColor = Color.Green;
			restoreButton.Name = SJ.MY(45326);
			restoreButton.UseVisualStyleBackColor = true;
			restoreButton.Click += RestoreButton_Click;
			componentResourceManager.ApplyResources(browseButton, SJ.MY(44963));
			browseButton.Name = SJ.MY(44963);
			browseButton.UseVisualStyleBackColor = true;
			browseButton.Click += BrowseButton_Click;
			componentResourceManager.ApplyResources(backupFileTextBox, SJ.MY(44996));
			backupFileTextBox.Name = SJ.MY(44996);
			backupFileTextBox.ReadOnly = true;
			backupFileTextBox.TextChanged += BackupFileTextBox_TextChanged;
			componentResourceManager.ApplyResources(backupFileLabel, SJ.MY(45031));
			backupFileLabel.FlatStyle = FlatStyle.System;
			backupFileLabel.Name = SJ.MY(45031);
			componentResourceManager.ApplyResources(openFileDialog, SJ.MY(21697));
			openFileDialog.ShowHelp = true;
			base.AcceptButton = okButton;
			componentResourceManager.ApplyResources(this, SJ.MY(353));
			AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(restoreGroupBox);
			base.Controls.Add(okButton);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = SJ.MY(45353);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.Load += DQ_Load;
			restoreGroupBox.ResumeLayout(false);
			restoreGroupBox.PerformLayout();
			backupInfoGroupBox.ResumeLayout(false);
			backupInfoGroupBox.PerformLayout();
			ResumeLayout(false);
		}
	}
}
