/*
 * Runs a learning session for the current voice profile and stores what it learns. The constructor
 * keeps the caller's presets, background data and frequency bands, and subscribes to the shared
 * EventHub. On Load, ZC_Load builds a LearningProfile for the current voice-profile title, hands
 * it and the data to the LearningControl, and starts it. When JNEvent fires, OnLearningFinished
 * moves onto the UI thread, merges a non-cancelled result into LearningSettings by title and
 * saves, then sets DialogResult and closes. Closing stops the control, drops the hub subscription
 * and disposes the control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;

namespace A
{
    public partial class LearningDialog : Form
    {
        /// <summary>
        /// Held from the constructor and read only in ZC_Load, where each item is appended to the
        /// control's TargetItems.
        /// </summary>
        private List<ZalriDor.VoiceMorph.PresetItem> presets; 
        private JY learningData;
        private int[] freqBands;
        private System.Windows.Forms.Button cancelButton;
        private LearningControl profileList;

        /// <summary>
        /// InitializeComponent runs before the hub subscription, so profileList already exists
        /// whenever OnLearningFinished reads it; until the form closes, every JNEvent raised on the
        /// hub reaches this dialog.
        /// </summary>
        public LearningDialog(List<ZalriDor.VoiceMorph.PresetItem> presets, JY learningData, int[] freqBands)
        {
            InitializeComponent();
            this.presets = presets;
            this.learningData = learningData;
            this.freqBands = freqBands;
            EventHub.Instance.JNEvent += OnLearningFinished;
        }

        /// <summary>
        /// Control properties that need the caller's data are left null here and filled in ZC_Load;
        /// layout is suspended so the resource sizes and both added controls are laid out once at
        /// ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LearningDialog));
            cancelButton = new System.Windows.Forms.Button();
            profileList = new LearningControl();
            this.SuspendLayout();
            // 
            // cancelButton
            //
            resources.ApplyResources(cancelButton, SJ.MY(5897));
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Name = SJ.MY(5897);
            cancelButton.Click += new System.EventHandler(OnCancelOrClose);
            // 
            // profileList
            // 
            resources.ApplyResources(profileList, SJ.MY(21792));
            profileList.Profile = null;
            profileList.FreqBands = null;
            profileList.Name = SJ.MY(21792);
            profileList.TargetItems = null;
            profileList.BackgroundNoise = null;
            // 
            // LearningProfileConfigForm
            // 
            resources.ApplyResources(this, SJ.MY(353));
            this.CancelButton = cancelButton;
            this.ControlBox = false;
            this.Controls.Add(profileList);
            this.Controls.Add(cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = SJ.MY(21825);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(OnCancelOrClose);
            this.Load += new System.EventHandler(this.ZC_Load);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Shared by the Cancel button and FormClosed, so a cancel that also closes the form runs
        /// SY twice. A closed dialog lets go of the hub, so that a later learning run reaches only its own dialog.
        /// </summary>
        private void OnCancelOrClose(object sender, System.EventArgs e)
        {
            profileList.Stop();
            // The type of the event args tells the two callers apart: a Cancel click passes plain
            // EventArgs, so disposal of profileList waits for FormClosed.
            if (e is System.Windows.Forms.FormClosedEventArgs)
            {
                EventHub.Instance.JNEvent -= OnLearningFinished;
                profileList.Dispose();
            }
        }
        private void ZC_Load(object sender, System.EventArgs e)
        {
            string tmpTitle = AppPreferences.Instance.VoiceProfile;
            if(tmpTitle == string.Empty)
            {
                tmpTitle = MorphVOXPro.MyResources.DEFAULT_PROFILE;
            }
            // The control always gets a new LearningProfile object; from a stored match only
            // UniqueID, Description and FilePath are copied, and stored learned items are combined
            // with the new ones later, in OnLearningFinished.
            LearningProfile tmpLP = new LearningProfile();
            tmpLP.Title = tmpTitle;
            // The lookup uses tmpTitle, so with an empty current title it finds a stored profile
            // that has the default name.
            LearningProfile lp = LearningSettings.Instance.GetProfile(tmpTitle);
            if(lp == null)
            {
                // A title with no stored profile gets a new ID and a data file path in the app
                // data folder; the file name is formatted from a second, separate GUID, so the ID
                // and the file name are unrelated.
                tmpLP.UniqueID = Guid.NewGuid().ToString();
                tmpLP.Description = MorphVOXPro.MyResources.DEFAULT_PROFILE;
                string tmpPath = System.IO.Path.Combine(LearningSettings.Instance.GetAppDataFolder(),string.Format(SJ.MY(8840), Guid.NewGuid().ToString()));
                tmpLP.FilePath = tmpPath;
            }
            else
            {
                tmpLP.UniqueID = lp.UniqueID;
                tmpLP.Description = lp.Description;
                tmpLP.FilePath = lp.FilePath;
            }
            profileList.Profile = tmpLP;
            // TargetItems is null after InitializeComponent, so the list is created before the
            // presets are appended.
            if(profileList.TargetItems == null)
            {
                profileList.TargetItems = new List<ZalriDor.VoiceMorph.PresetItem>();
            }
            foreach (ZalriDor.VoiceMorph.PresetItem _pi in presets)
            {
                profileList.TargetItems.Add(_pi);
            }
            profileList.BackgroundNoise = learningData;
            profileList.FreqBands = freqBands;
            profileList.StartImage();
        }
        public void OnLearningFinished(object sender, bool cancelled)
        {
            // JNEvent may be raised off the UI thread; BeginInvoke queues the same handler with
            // the same sender and flag onto the form's thread, where InvokeRequired is false and
            // the else branch does the work.
            if (this.InvokeRequired)
            {
                CompletedHandler del = new CompletedHandler(OnLearningFinished);
                object[] tmpobj = new object[2];
                tmpobj[0] = sender;
                tmpobj[1] = cancelled;
                this.BeginInvoke(del, tmpobj);
            }
            else
            {
                if(!cancelled)
                {
                    LearningProfile newProfile = profileList.Profile;
                    // Only a result with at least one item is stored; an empty run still ends with
                    // DialogResult.OK but writes nothing.
                    if(newProfile.Items.Length > 0)
                    {
                        if(LearningSettings.Instance.Profiles == null)
                        {
                            LearningSettings.Instance.Profiles = new LearningProfile[1];
                            LearningSettings.Instance.Profiles[0] = newProfile;
                            LearningSettings.Instance.Save();
                        }
                        else
                        {
                            // The array is rebuilt: profiles with other titles keep their order,
                            // each profile with the new title is merged in place, and the new
                            // profile is appended only if none matched.
                            List<LearningProfile> tmpProfileList = new List<LearningProfile>();
                            bool bLearnedItemsMerged = false;
                            if(LearningSettings.Instance.Profiles != null)
                            {                                
                                foreach (LearningProfile lp in LearningSettings.Instance.Profiles)
                                {
                                    if (lp.Title != newProfile.Title)
                                    {
                                        tmpProfileList.Add(lp);
                                    }
                                    else
                                    {
                                        // here we have to merge...
                                        // for example, if you go to the timbre panel and record learning for preset "a", and then go to the
                                        // pitch panel and record learning for preset "a", you would lose the pitch learning.
                                        LearningProfile curLP = lp;
                                        // Find all old learning items with a matching preset
                                        ArrayList oldToRemove = new ArrayList();
                                        // Example: stored items for presets P1 and P2, new items
                                        // for P2 and P3; P2 is marked, removed in a separate pass
                                        // rather than while LearnedItems is being enumerated, and
                                        // then P2 and P3 are appended, giving P1, P2 (new), P3.
                                        foreach (LearningItem item1 in newProfile.Items)
                                        {
                                            foreach (LearningItem item2 in curLP.LearnedItems)
                                            {
                                                if(item1.PresetID == item2.PresetID)
                                                {
                                                    // remove all old ones too
                                                    oldToRemove.Add(item2);
                                                }
                                            }
                                        }
                                        //  Remove the old ones
                                        foreach (LearningItem item in oldToRemove)
                                        {
                                            curLP.LearnedItems.Remove(item);
                                        }
                                        // Add back in the new ones
                                        foreach (LearningItem item in newProfile.Items)
                                        {
                                            curLP.LearnedItems.Add(item);
                                        }
                                        bLearnedItemsMerged = true;
                                        // A stored profile without an ID receives one here, before
                                        // the merged array is saved.
                                        if (string.IsNullOrEmpty(curLP.UniqueID))
                                            curLP.UniqueID = Guid.NewGuid().ToString();
                                        tmpProfileList.Add(curLP);
                                        
                                    }
                                }
                            }
                            if(!bLearnedItemsMerged)
                                tmpProfileList.Add(newProfile);
                            LearningSettings.Instance.Profiles = tmpProfileList.ToArray();
                            LearningSettings.Instance.Save();
                        }
                    }                    
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
        }
    }
}
