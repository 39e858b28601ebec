namespace Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ns24;
    using LearningProgress;



    public class LearningDialog : System.Windows.Forms.Form
    {
        private System.Collections.ArrayList presetItems;
        private ns8.AudioEngine audioEngine;
        private System.Windows.Forms.Button buttonCancel;
        private LearningProgress.LearningControl learningControl1;
        private System.ComponentModel.Container components;

        public LearningDialog(System.Collections.ArrayList presetItems, ns8.AudioEngine audioHandler)
        {
            this.InitializeComponent();
            this.presetItems = presetItems;
            this.audioEngine = audioHandler;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                AppEvents.Instance.LearningFinished -=
                    new AudioStateHandler(this.HandleDialogClose);
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LearningDialog));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.learningControl1 = new LearningProgress.LearningControl();
            this.SuspendLayout();

            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);

            this.learningControl1.AccessibleDescription = null;
            this.learningControl1.AccessibleName = null;
            resources.ApplyResources(this.learningControl1, "learningControl1");
            this.learningControl1.AudioEngine = null;
            this.learningControl1.BackgroundImage = null;
            this.learningControl1.Font = null;
            this.learningControl1.Name = "learningControl1";
            this.learningControl1.ProfileItems = (System.Collections.ArrayList)resources.GetObject("learningControl1.Presets");
            this.learningControl1.Profile = null;

            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.learningControl1);
            this.Controls.Add(this.buttonCancel);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LearningDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.LearningDialog_Load);
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }

        private void LearningDialog_Load(object sender, System.EventArgs e)
        {
            // Subscribed on each show, and released again when the dialog closes.
            AppEvents.Instance.LearningFinished -=
                new AudioStateHandler(this.HandleDialogClose);
            AppEvents.Instance.LearningFinished +=
                new AudioStateHandler(this.HandleDialogClose);

            String userProfile = AppSettings2.Instance.LearningProfileName;

            if (userProfile == string.Empty)
            {
                userProfile = "Default";
            }

            ZalriDor.VoiceMorph.LearningProfile profile = new ZalriDor.VoiceMorph.LearningProfile();
            string folderPath = LearningDataLocator.Instance.GetFolderPath();
            string fileName = ImageLoader.GetSafeFileName(userProfile);
            folderPath = folderPath + "\\" + fileName + ".ogg";
            profile.FilePath = folderPath;
            profile.Title = userProfile;

            // Attempt to copy the UID of an existing profile, if possible

            ZalriDor.VoiceMorph.LearningProfile learningProfile = LearningDataLocator.Instance.GetLearningProfile(userProfile);
            if (learningProfile == null)
            {
                profile.UniqueID = System.Guid.NewGuid().ToString();
                profile.Description = "Default Current User Profile";
            }
            else
            {
                profile.UniqueID = learningProfile.UniqueID;
                profile.Description = learningProfile.Description;
            }

            this.learningControl1.Profile = profile;

            foreach (ZalriDor.VoiceMorph.PresetItem presetItem in this.presetItems)
            {
                this.learningControl1.ProfileItems.Add(presetItem);
            }

            this.learningControl1.AudioEngine = this.audioEngine;
            this.learningControl1.StartProcessing();
        }

        public void HandleDialogClose(object sender, bool cancelled)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new AudioStateHandler(this.HandleDialogClose), new object[] { sender, cancelled });
                return;
            }

            if (cancelled)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                ZalriDor.VoiceMorph.LearningProfile trainedProfile = this.learningControl1.Profile;
                if (trainedProfile.Items.Length > 0)
                {
                    if (LearningDataLocator.Instance.Profiles != null)
                    {
                        System.Collections.Generic.List<ZalriDor.VoiceMorph.LearningProfile> profiles = new System.Collections.Generic.List<ZalriDor.VoiceMorph.LearningProfile>();
                        bool merged = false;

                        foreach (ZalriDor.VoiceMorph.LearningProfile existing in LearningDataLocator.Instance.Profiles)
                        {
                            if (existing.Title == trainedProfile.Title)
                            {
                                // Replace the items of presets that were trained again
                                System.Collections.ArrayList replacedItems = new System.Collections.ArrayList();
                                foreach (ZalriDor.VoiceMorph.LearningItem newItem in trainedProfile.Items)
                                {
                                    foreach (ZalriDor.VoiceMorph.LearningItem oldItem in existing.ItemList)
                                    {
                                        if (newItem.PresetID == oldItem.PresetID)
                                        {
                                            replacedItems.Add(oldItem);
                                        }
                                    }
                                }
                                foreach (ZalriDor.VoiceMorph.LearningItem oldItem in replacedItems)
                                {
                                    existing.ItemList.Remove(oldItem);
                                }
                                foreach (ZalriDor.VoiceMorph.LearningItem newItem in trainedProfile.Items)
                                {
                                    existing.ItemList.Add(newItem);
                                }
                                merged = true;
                                if (string.IsNullOrEmpty(existing.UniqueID))
                                {
                                    existing.UniqueID = System.Guid.NewGuid().ToString();
                                }
                                profiles.Add(existing);
                            }
                            else
                            {
                                profiles.Add(existing);
                            }
                        }

                        if (!merged)
                        {
                            profiles.Add(trainedProfile);
                        }
                        LearningDataLocator.Instance.Profiles = profiles.ToArray();
                        LearningDataLocator.Instance.Save();
                    }
                    else
                    {
                        LearningDataLocator.Instance.Profiles = new ZalriDor.VoiceMorph.LearningProfile[1];
                        LearningDataLocator.Instance.Profiles[0] = trainedProfile;
                        LearningDataLocator.Instance.Save();
                    }
                }
                this.DialogResult = DialogResult.OK;
            }
            AppEvents.Instance.LearningFinished -=
                new AudioStateHandler(this.HandleDialogClose);
            this.Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Tell the control to abort the training

            this.learningControl1.StopProcessing();
        }
    }
}
