/*
 * Shows a modal dialog that lists background sounds read from XML manifests and lets the user add,
 * edit and remove them. LoadBackgrounds runs on form load and fills backgroundList from the stock
 * folder, then the legacy user folder, and then the user folder when ns8.AudioEngine.IsVista()
 * returns true. It then copies only the non-hidden items into listBox1. Adding copies a sound into
 * the user folder and writes or updates its manifest. Editing rewrites the selected manifest.
 * Removing deletes user-folder files or hides the item; after an edit or a removal the whole list
 * is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using ZalriDor.VoiceMorph;
using System.IO;
using ZalriDor.VoiceMorph.Properties;

namespace Dialogs
{
    public class BackgroundEditor : System.Windows.Forms.Form
    {

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ContextMenu contextMenuBackgrounds;
        private System.Windows.Forms.MenuItem menuItemAddBackground;
        private System.Windows.Forms.MenuItem menuItemEdit;
        private System.Windows.Forms.MenuItem menuItemSep;
        private System.Windows.Forms.MenuItem menuItemRemove;
        private System.Windows.Forms.OpenFileDialog openFileDialogSounds;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button btnAddCustom;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnRemove;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Initializes form data.
        /// </summary>
        public BackgroundEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds every loaded item, hidden ones included, so it can hold more entries than listBox1
        /// shows. It is cleared and rebuilt on each LoadBackgrounds call. Items added by
        /// btnAddCustom_Click go into listBox1 only.
        /// </summary>
        ArrayList backgroundList = new ArrayList();
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing )
        {
            // disposing is true only when called through Dispose(), so managed components are
            // released just then; the base call runs in both cases.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Loads the backgrounds when the form opens
        /// </summary>
        private void BackgroundEditor_Load(object sender, System.EventArgs e)
        {
            LoadBackgrounds();
        }

        /// <summary>
        /// Loads all installed/visible background images and sounds
        /// from xml files
        /// </summary>
        private void LoadBackgrounds()
        {
            // Both collections are cleared so that a reload after an edit or a removal does not
            // list items twice.
            backgroundList.Clear();
            listBox1.Items.Clear();

             // First Load the default backgrounds
            try
            {
                // Each folder has its own try block with an empty catch. A failure while reading
                // one folder ends only that folder's loop, and items already added are kept. A
                // folder that does not exist is skipped.
                string strPath = BackgroundLibrary.Instance.GetPath(BackgroundLibrary.BackgroundCategory.BACKGROUNDS_STOCK, false);
                if (System.IO.Directory.Exists(strPath))
                {
                    string[] xmlFiles = System.IO.Directory.GetFiles(strPath, "*.xml");
                    foreach (string file in xmlFiles)
                    {
                        BackgroundItem BackgroundItem = new BackgroundItem();
                        // LoadFromXmlFile catches every exception and returns false, so an
                        // unreadable or malformed manifest is skipped without a message.
                        if (BackgroundItem.LoadFromXmlFile(file))
                            backgroundList.Add(BackgroundItem);
                    }
                }
            }
            catch
            {
            }

            // Now load the custom backgrounds
            try
            {
                string strPath = BackgroundLibrary.Instance.GetPath(BackgroundLibrary.BackgroundCategory.BACKGROUNDS_LEGACYUSER, false);
                if (System.IO.Directory.Exists(strPath))
                {
                    string[] xmlFiles = System.IO.Directory.GetFiles(strPath, "*.xml");
                    foreach (string file in xmlFiles)
                    {
                        BackgroundItem BackgroundItem = new BackgroundItem();
                        if (BackgroundItem.LoadFromXmlFile(file))
                        {
                            // baddupe true means the item is added. It turns false when an already
                            // loaded item's Directory plus XmlFileName equals this file's path,
                            // ignoring case. For example, an item from Lib\Rain.xml blocks the
                            // file lib\RAIN.XML.
                            bool baddupe = true;
                            foreach (BackgroundItem vitem in backgroundList)
                            {
                                string spath = Path.Combine(vitem.Directory, vitem.XmlFileName);
                                if (spath.ToLower() == file.ToLower())
                                {
                                    baddupe = false;
                                    break;
                                }
                            }
                            if (baddupe)
                            {
                                backgroundList.Add(BackgroundItem);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Now load user backgrounds.
            try
            {
                // The user folder is read only when IsVista returns true. Unlike the legacy loop,
                // this loop does no duplicate check.
                if (ns8.AudioEngine.IsVista())
                {
                    string strPath = BackgroundLibrary.Instance.GetPath(BackgroundLibrary.BackgroundCategory.BACKGROUNDS_USER, false);
                    if (System.IO.Directory.Exists(strPath))
                    {
                        string[] xmlFiles = System.IO.Directory.GetFiles(strPath, "*.xml");
                        foreach (string file in xmlFiles)
                        {
                            BackgroundItem BackgroundItem = new BackgroundItem();
                            if (BackgroundItem.LoadFromXmlFile(file))
                                backgroundList.Add(BackgroundItem);
                        }
                    }
                }
            }
            catch
            {

            }
            // Now we've got eveything in our list. add it to the list box
            foreach (BackgroundItem fi in backgroundList)
            {
                // Hidden items stay in backgroundList but are not displayed. The list box shows
                // each item through BackgroundItem.ToString, which gives the localized title.
                if(!fi.Hidden)
                    listBox1.Items.Add(fi);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundEditor));
            this.btnCancel = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(components);
            this.btnOK = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.btnAddCustom = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.contextMenuBackgrounds = new System.Windows.Forms.ContextMenu();
            this.menuItemAddBackground = new System.Windows.Forms.MenuItem();
            this.menuItemEdit = new System.Windows.Forms.MenuItem();
            this.menuItemSep = new System.Windows.Forms.MenuItem();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.openFileDialogSounds = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // btnAddCustom
            // 
            this.btnAddCustom.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnAddCustom, "btnAddCustom");
            this.btnAddCustom.Name = "btnAddCustom";
            this.btnAddCustom.Click += new System.EventHandler(this.btnAddCustom_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnRemove);
            this.groupBox1.Controls.Add(this.btnEdit);
            this.groupBox1.Controls.Add(this.btnAddCustom);
            this.groupBox1.Controls.Add(this.listBox1);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // contextMenuBackgrounds
            // 
            this.contextMenuBackgrounds.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddBackground,
            this.menuItemEdit,
            this.menuItemSep,
            this.menuItemRemove});
            // 
            // menuItemAddBackground
            // 
            this.menuItemAddBackground.Index = 0;
            resources.ApplyResources(this.menuItemAddBackground, "menuItemAddBackground");
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Index = 1;
            resources.ApplyResources(this.menuItemEdit, "menuItemEdit");
            // 
            // menuItemSep
            // 
            this.menuItemSep.Index = 2;
            resources.ApplyResources(this.menuItemSep, "menuItemSep");
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Index = 3;
            resources.ApplyResources(this.menuItemRemove, "menuItemRemove");
            // 
            // openFileDialogSounds
            // 
            this.openFileDialogSounds.FilterIndex = 0;
            resources.ApplyResources(this.openFileDialogSounds, "openFileDialogSounds");
            // 
            // BackgroundEditor
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgroundEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.BackgroundEditor_Load);
            this.Closed += new System.EventHandler(this.BackgroundEditor_Closed);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BackgroundEditor_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }
        #endregion

        /// <summary>
        /// Imports a sound chosen by the user. It checks that the sound can be read, copies it into
        /// the user folder, and writes or updates the manifest next to it. It then appends the item
        /// to the list box without reloading.
        /// </summary>
        private void btnAddCustom_Click(object sender, System.EventArgs e)
        {
            ns22.OpenFilterBuilder mediaDialog = new ns22.OpenFilterBuilder();
            openFileDialogSounds.Filter = mediaDialog.GetOpenFilterList();
            if (DialogResult.OK != openFileDialogSounds.ShowDialog(this))
                return;
            bool toContinue = true;
            string srcFileName = openFileDialogSounds.FileName;
            // An unreadable source stops here, before any folder is created or any file is copied.
            if (!AudioFileDialogs.AudioConverter.TestReadSound(srcFileName))
            {
                MessageBox.Show(Resources.BADSRC_FILE);
                return;
            }

            // Create an installed background to hold our temporarily loaded background
            BackgroundItem ibackground = new BackgroundItem();

            FileInfo fileInfo = new FileInfo(srcFileName);
            // GetPath is called with true here. The destination keeps the source's file name, so a
            // same-named file from another folder collides with an existing one and triggers the
            // overwrite prompt.
            string backgroundspath = BackgroundLibrary.Instance.GetPath(BackgroundLibrary.BackgroundCategory.BACKGROUNDS_USER, true);
            string dstFileName = System.IO.Path.Combine(backgroundspath, fileInfo.Name);

            if (System.IO.File.Exists(dstFileName))
            {
                if (DialogResult.No ==
                    MessageBox.Show(
                    String.Format(Resources.FILEOVERWRITE_PROMPT_TEXT, fileInfo.Name),
                    Resources.FILEOVERWRITE_PROMPT_TITLE,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    toContinue = false;
            }
            // Answering No leaves the existing file and its manifest untouched.
            if (!toContinue)
                return;

            // The folder is created before the copy. The copy is skipped when source and
            // destination match ignoring case, because File.Copy throws when a file is copied onto
            // itself.
            if (!System.IO.Directory.Exists(backgroundspath))
                System.IO.Directory.CreateDirectory(backgroundspath);

            // Copy sound file to application sound folder
            if (!srcFileName.ToLower().Equals(dstFileName.ToLower()))
                System.IO.File.Copy(srcFileName, dstFileName, true);

            // Load background from application sound folder
            ibackground.LoadFromSoundFile(dstFileName);

            // Check if this file already exists, if not write a new xml for it
            string xmlpath = System.IO.Path.Combine(ibackground.Directory, ibackground.XmlFileName);
            // With no manifest, SaveXml writes a new one whose title is the sound's file name and
            // whose manifest name is that name with the extension replaced by .xml. Both names
            // come from LoadFromSoundFile.
            if (!System.IO.File.Exists(xmlpath))
            {
                ibackground.SaveXml();
            }
            // The xml already exists: take over its title, description and image
            else
            {
                // An existing manifest keeps its title, description and image. Hidden is forced to
                // false, so a background the user had removed reappears.
                BackgroundItem newitem = new BackgroundItem();
                newitem.LoadFromXmlFile(xmlpath);
                ibackground.Title = newitem.Title;
                ibackground.Description = newitem.Description;
                ibackground.ImageFile = newitem.ImageFile;
                ibackground.Hidden = false;
                ibackground.SaveXml();
            }

            // Set new sound as default sound if there isn't already one defined
            string preference = AppSettings2.Instance.InstalledBackground;            
            // The stored preference is looked up in the user folder only. If no such file exists
            // there, the new sound becomes the installed background.
            string file = System.IO.Path.Combine(backgroundspath, preference);
            if (!System.IO.File.Exists(file))
                AppSettings2.Instance.InstalledBackground = ibackground.SoundFile;

            // Add to list
            listBox1.Items.Add(ibackground);
        }

        private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void BackgroundEditor_Closed(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens EditBackgroundDialog on the selected object itself. Its changes are saved with
        /// SaveXml only when the dialog returns OK, and the list is then rebuilt so the new title
        /// appears.
        /// </summary>
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            // as yields null when nothing is selected, and the button then does nothing.
            BackgroundItem background = listBox1.SelectedItem as BackgroundItem;
            if (background != null)
            {
                EditBackgroundDialog ebDialog = new EditBackgroundDialog(background);
                if (DialogResult.OK == ebDialog.ShowDialog(this))
                {
                    background.SaveXml();
                    LoadBackgrounds();
                }
            }
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            BackgroundItem background = listBox1.SelectedItem as BackgroundItem;
            if (background != null)
            {
                string dir = BackgroundLibrary.Instance.GetPath(BackgroundLibrary.BackgroundCategory.BACKGROUNDS_USER, false);
                // Files are deleted only for items whose Directory equals the user folder,
                // ignoring case. Items from the stock or legacy folders are marked Hidden and
                // their manifest is rewritten, so they stay on disk but no longer appear in the
                // list.
                if (background.Directory.ToLower().Equals(dir.ToLower()))
                {
                    if (DialogResult.Yes ==
                        MessageBox.Show(string.Format(Resources.DELETEBACKGROUND_PROMPT_TEXT, background.Title),
                        Resources.DELETEBACKGROUND_PROMPT_TITLE,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        try
                        {
                            // The manifest is deleted first. If deleting the sound then throws,
                            // SaveXml recreates the manifest with Hidden set to true, so the item
                            // still disappears from the list.
                            System.IO.File.Delete(System.IO.Path.Combine(dir, background.XmlFileName));
                            System.IO.File.Delete(System.IO.Path.Combine(dir, background.SoundFile));
                        }
                        catch
                        {
                            background.Hidden = true;
                            background.SaveXml();
                        }
                    }
                }
                else
                {
                    background.Hidden = true;
                    background.SaveXml();
                }

                // The list is rebuilt even when the user answers No, which also clears the current
                // selection.
                LoadBackgrounds();
            }

        }

        /// <summary>
        /// Opens a support page whose query carries the ad type and ID returned by
        /// ns12.AdInfoProvider. Any exception shows the offline message instead.
        /// </summary>
        private void BackgroundEditor_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
        {

            try
            {
                int id;
                string type;
                ns12.AdInfoProvider.GetProductAdInfo(ProductInfo.ProductID, out id, out type);
                string url = string.Format("http://www.vendor.example/support/MVPro40/MorphDocBackgrounds.aspx?ADTYPE={0}&ADID={1}", type, id);
                BrowserLauncher.NavigateNewWindow(this, url);
            }
            catch
            {
                MessageBox.Show(this,
                    Resources.OFFLINE_TEXT,
                    Resources.OFFLINE_TITLE);
            }
            // Marking the event handled stops the default help processing of the form.
            e.Handled = true;
        }
    }
}
