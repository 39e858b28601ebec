/*
 * A modal dialog for editing a list of alarms. The caller hands in an ArrayList through Alarms and
 * optionally an AudioEngine. The checked list then shows clones of those alarms. Users pick an
 * elapsed or fixed-time trigger and a spoken phrase or a sound file, then add the alarm to the
 * list. OK rewrites the caller's list from the items on screen and marks the checked ones active.
 * Paired radio handlers keep one choice per group and enable only the controls that choice uses,
 * while the time pickers regenerate the default spoken phrase.
 */
namespace AlarmDialogs
{
    using Dialogs;
    using ns12;
    using ns22;
    using ns34;
    using ns8;
    using ZalriDor.VoiceMorph.Alarms;
    using ZalriDor.VoiceMorph.Properties;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;

    public class AlarmDlg : Form
    {
        /// <summary>
        /// The caller's own list, kept by reference; btnOK_Click clears and refills this same
        /// instance, so the Alarms setter must run before OK is pressed.
        /// </summary>
        private ArrayList alarms;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.RadioButton radioElapsed;
        private System.Windows.Forms.RadioButton radioFixedTime;
        private System.Windows.Forms.TextBox txtPlayFile;
        private System.Windows.Forms.RadioButton radioPlayFile;
        private System.Windows.Forms.RadioButton radioTextToSpeech;
        private System.Windows.Forms.TextBox txtTxtToSpeech;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckedListBox chkListAlarms;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private DateTimePicker dateTimeFixed;
        private ComboBox comboElapsedHour;
        private Label lblElapsedHour;
        private ComboBox comboElapsedMinute;
        private Label lblElapsedMinutes;
        private Label label1;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Handed to the audio player before file previews and used to stop playback; it stays null
        /// unless the AudioEngine setter is called.
        /// </summary>
        private AudioEngine audioEngine;
        private Label label2;
        private GroupBox groupBox3;
        private OpenFileDialog openFileBrowse;
        private ContextMenu contextMenuAlarmList;
        private MenuItem menuItemDelete;
        private MenuItem menuPlay;
        private MenuItem menuStop;
        private MenuItem menuSeparator;
        private Container components;

        public AlarmDlg()
        {
            this.InitializeComponent();
            // Checking the four radios in this order leaves fixed time and text-to-speech
            // selected, because each later Checked handler unchecks its partner and that partner's
            // handler disables its own controls.
            this.radioElapsed.Checked = true;
            this.radioFixedTime.Checked = true;
            this.radioPlayFile.Checked = true;
            this.radioTextToSpeech.Checked = true;
            this.comboElapsedHour.SelectedIndex = 0;
            this.comboElapsedMinute.SelectedIndex = 3;
            // CodeBase is a URI, so GetDirectoryName returns a path beginning "file:\"; stripping
            // that prefix gives a plain folder where the default sound file is looked for.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase).Replace(@"file:\", "");
            path = Path.Combine(path, "GoToSleep.wav");
            if (File.Exists(path))
            {
                this.txtPlayFile.Text = path;
            }
            // Runs last so the phrase box starts with the spoken form of the picker's initial
            // time.
            this.UpdateFixedTimePhrase();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, positions and combo items come from the form's resources, so the hour and minute
        /// entries must stay numeric strings for btnAdd_Click to parse them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(AlarmDlg));
            this.btnOK = new System.Windows.Forms.Button();
            this.radioElapsed = new System.Windows.Forms.RadioButton();
            this.radioFixedTime = new System.Windows.Forms.RadioButton();
            this.txtPlayFile = new System.Windows.Forms.TextBox();
            this.radioPlayFile = new System.Windows.Forms.RadioButton();
            this.radioTextToSpeech = new System.Windows.Forms.RadioButton();
            this.txtTxtToSpeech = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkListAlarms = new System.Windows.Forms.CheckedListBox();
            this.contextMenuAlarmList = new ContextMenu();
            this.menuPlay = new MenuItem();
            this.menuStop = new MenuItem();
            this.menuSeparator = new MenuItem();
            this.menuItemDelete = new MenuItem();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.comboElapsedHour = new System.Windows.Forms.ComboBox();
            this.lblElapsedHour = new System.Windows.Forms.Label();
            this.comboElapsedMinute = new System.Windows.Forms.ComboBox();
            this.lblElapsedMinutes = new System.Windows.Forms.Label();
            this.groupBox1 = new GroupBox();
            this.dateTimeFixed = new DateTimePicker();
            this.groupBox2 = new GroupBox();
            this.label1 = new Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new Label();
            this.groupBox3 = new GroupBox();
            this.openFileBrowse = new OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            manager.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.radioElapsed.AccessibleDescription = null;
            this.radioElapsed.AccessibleName = null;
            manager.ApplyResources(this.radioElapsed, "radioElapsed");
            this.radioElapsed.BackgroundImage = null;
            this.radioElapsed.Font = null;
            this.radioElapsed.Name = "radioElapsed";
            this.radioElapsed.CheckedChanged += new EventHandler(this.radioElapsed_CheckedChanged);
            this.radioFixedTime.AccessibleDescription = null;
            this.radioFixedTime.AccessibleName = null;
            manager.ApplyResources(this.radioFixedTime, "radioFixedTime");
            this.radioFixedTime.BackgroundImage = null;
            this.radioFixedTime.Font = null;
            this.radioFixedTime.Name = "radioFixedTime";
            this.radioFixedTime.CheckedChanged += new EventHandler(this.radioFixedTime_CheckedChanged);
            this.txtPlayFile.AccessibleDescription = null;
            this.txtPlayFile.AccessibleName = null;
            manager.ApplyResources(this.txtPlayFile, "txtPlayFile");
            this.txtPlayFile.BackgroundImage = null;
            this.txtPlayFile.Font = null;
            this.txtPlayFile.Name = "txtPlayFile";
            this.txtPlayFile.ReadOnly = true;
            this.radioPlayFile.AccessibleDescription = null;
            this.radioPlayFile.AccessibleName = null;
            manager.ApplyResources(this.radioPlayFile, "radioPlayFile");
            this.radioPlayFile.BackgroundImage = null;
            this.radioPlayFile.Font = null;
            this.radioPlayFile.Name = "radioPlayFile";
            this.radioPlayFile.CheckedChanged += new EventHandler(this.radioPlayFile_CheckedChanged);
            this.radioTextToSpeech.AccessibleDescription = null;
            this.radioTextToSpeech.AccessibleName = null;
            manager.ApplyResources(this.radioTextToSpeech, "radioTextToSpeech");
            this.radioTextToSpeech.BackgroundImage = null;
            this.radioTextToSpeech.Font = null;
            this.radioTextToSpeech.Name = "radioTextToSpeech";
            this.radioTextToSpeech.CheckedChanged += new EventHandler(this.radioTextToSpeech_CheckedChanged);
            this.txtTxtToSpeech.AccessibleDescription = null;
            this.txtTxtToSpeech.AccessibleName = null;
            manager.ApplyResources(this.txtTxtToSpeech, "txtTxtToSpeech");
            this.txtTxtToSpeech.BackgroundImage = null;
            this.txtTxtToSpeech.Font = null;
            this.txtTxtToSpeech.Name = "txtTxtToSpeech";
            this.btnBrowse.AccessibleDescription = null;
            this.btnBrowse.AccessibleName = null;
            manager.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.BackgroundImage = null;
            this.btnBrowse.Font = null;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.chkListAlarms.AccessibleDescription = null;
            this.chkListAlarms.AccessibleName = null;
            manager.ApplyResources(this.chkListAlarms, "chkListAlarms");
            this.chkListAlarms.BackgroundImage = null;
            this.chkListAlarms.ContextMenu = this.contextMenuAlarmList;
            this.chkListAlarms.Font = null;
            this.chkListAlarms.Name = "chkListAlarms";
            this.chkListAlarms.MouseDown += new MouseEventHandler(this.chkListAlarms_MouseDown);
            this.contextMenuAlarmList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuPlay, this.menuStop, this.menuSeparator, this.menuItemDelete });
            manager.ApplyResources(this.contextMenuAlarmList, "contextMenuAlarmList");
            manager.ApplyResources(this.menuPlay, "menuPlay");
            this.menuPlay.Index = 0;
            this.menuPlay.Click += new EventHandler(this.menuPlay_Click);
            manager.ApplyResources(this.menuStop, "menuStop");
            this.menuStop.Index = 1;
            this.menuStop.Click += new EventHandler(this.menuStop_Click);
            manager.ApplyResources(this.menuSeparator, "menuItem2");
            this.menuSeparator.Index = 2;
            manager.ApplyResources(this.menuItemDelete, "menuItemDelete");
            this.menuItemDelete.Index = 3;
            this.menuItemDelete.Click += new EventHandler(this.menuItemDelete_Click);
            this.btnRemove.AccessibleDescription = null;
            this.btnRemove.AccessibleName = null;
            manager.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.BackgroundImage = null;
            this.btnRemove.Font = null;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.btnAdd.AccessibleDescription = null;
            this.btnAdd.AccessibleName = null;
            manager.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.BackgroundImage = null;
            this.btnAdd.Font = null;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.comboElapsedHour.AccessibleDescription = null;
            this.comboElapsedHour.AccessibleName = null;
            manager.ApplyResources(this.comboElapsedHour, "comboElapsedHour");
            this.comboElapsedHour.BackgroundImage = null;
            this.comboElapsedHour.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboElapsedHour.Font = null;
            this.comboElapsedHour.Items.AddRange(new object[] {
                manager.GetString("comboElapsedHour.Items"), manager.GetString("comboElapsedHour.Items1"), manager.GetString("comboElapsedHour.Items2"), manager.GetString("comboElapsedHour.Items3"), manager.GetString("comboElapsedHour.Items4"), manager.GetString("comboElapsedHour.Items5"), manager.GetString("comboElapsedHour.Items6"), manager.GetString("comboElapsedHour.Items7"), manager.GetString("comboElapsedHour.Items8"), manager.GetString("comboElapsedHour.Items9"), manager.GetString("comboElapsedHour.Items10"),
                manager.GetString("comboElapsedHour.Items11"), manager.GetString("comboElapsedHour.Items12")
});
            this.comboElapsedHour.Name = "comboElapsedHour";
            this.comboElapsedHour.SelectionChangeCommitted += new EventHandler(this.comboElapsedHour_SelectionChangeCommitted);
            this.lblElapsedHour.AccessibleDescription = null;
            this.lblElapsedHour.AccessibleName = null;
            manager.ApplyResources(this.lblElapsedHour, "lblElapsedHour");
            this.lblElapsedHour.Font = null;
            this.lblElapsedHour.Name = "lblElapsedHour";
            this.comboElapsedMinute.AccessibleDescription = null;
            this.comboElapsedMinute.AccessibleName = null;
            manager.ApplyResources(this.comboElapsedMinute, "comboElapsedMinute");
            this.comboElapsedMinute.BackgroundImage = null;
            this.comboElapsedMinute.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboElapsedMinute.Font = null;
            this.comboElapsedMinute.Items.AddRange(new object[] { manager.GetString("comboElapsedMinute.Items"), manager.GetString("comboElapsedMinute.Items1"), manager.GetString("comboElapsedMinute.Items2"), manager.GetString("comboElapsedMinute.Items3"), manager.GetString("comboElapsedMinute.Items4"), manager.GetString("comboElapsedMinute.Items5") });
            this.comboElapsedMinute.Name = "comboElapsedMinute";
            this.comboElapsedMinute.SelectionChangeCommitted += new EventHandler(this.comboElapsedMinute_SelectionChangeCommitted);
            this.lblElapsedMinutes.AccessibleDescription = null;
            this.lblElapsedMinutes.AccessibleName = null;
            manager.ApplyResources(this.lblElapsedMinutes, "lblElapsedMinutes");
            this.lblElapsedMinutes.Font = null;
            this.lblElapsedMinutes.Name = "lblElapsedMinutes";
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            manager.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.dateTimeFixed);
            this.groupBox1.Controls.Add(this.comboElapsedHour);
            this.groupBox1.Controls.Add(this.lblElapsedHour);
            this.groupBox1.Controls.Add(this.comboElapsedMinute);
            this.groupBox1.Controls.Add(this.lblElapsedMinutes);
            this.groupBox1.Controls.Add(this.radioElapsed);
            this.groupBox1.Controls.Add(this.radioFixedTime);
            this.groupBox1.FlatStyle = FlatStyle.System;
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.dateTimeFixed.AccessibleDescription = null;
            this.dateTimeFixed.AccessibleName = null;
            manager.ApplyResources(this.dateTimeFixed, "dateTimeFixed");
            this.dateTimeFixed.BackgroundImage = null;
            this.dateTimeFixed.CalendarFont = null;
            this.dateTimeFixed.CustomFormat = null;
            this.dateTimeFixed.Font = null;
            this.dateTimeFixed.Format = DateTimePickerFormat.Time;
            this.dateTimeFixed.Name = "dateTimeFixed";
            this.dateTimeFixed.ShowUpDown = true;
            this.dateTimeFixed.ValueChanged += new EventHandler(this.dateTimeFixed_ValueChanged);
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            manager.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.radioTextToSpeech);
            this.groupBox2.Controls.Add(this.txtTxtToSpeech);
            this.groupBox2.Controls.Add(this.btnBrowse);
            this.groupBox2.Controls.Add(this.txtPlayFile);
            this.groupBox2.Controls.Add(this.radioPlayFile);
            this.groupBox2.FlatStyle = FlatStyle.System;
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            manager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            manager.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            this.groupBox3.AccessibleDescription = null;
            this.groupBox3.AccessibleName = null;
            manager.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.BackgroundImage = null;
            this.groupBox3.Font = null;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            manager.ApplyResources(this.openFileBrowse, "openFileBrowse");
            base.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            manager.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            base.CancelButton = this.btnCancel;
            base.Controls.Add(this.groupBox3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.btnRemove);
            base.Controls.Add(this.chkListAlarms);
            base.Controls.Add(this.btnOK);
            this.Font = null;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.HelpButton = true;
            base.Icon = null;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AlarmDlg";
            base.ShowInTaskbar = false;
            base.HelpRequested += new HelpEventHandler(this.AlarmDlg_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            base.ResumeLayout(false);
            ldr.ResourceLoader.load_resources(this);
        }

        private void radioElapsed_CheckedChanged(object sender, EventArgs e)
        {
            // Setting the partner to false fires its own CheckedChanged, which disables that
            // partner's dependent controls.
            if (this.radioElapsed.Checked)
            {
                this.radioFixedTime.Checked = false;
            }
            // The hour and minute combos and their labels are enabled only while the elapsed
            // trigger is chosen.
            this.comboElapsedHour.Enabled = this.radioElapsed.Checked;
            this.comboElapsedMinute.Enabled = this.radioElapsed.Checked;
            this.lblElapsedHour.Enabled = this.radioElapsed.Checked;
            this.lblElapsedMinutes.Enabled = this.radioElapsed.Checked;
        }

        private void radioFixedTime_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioFixedTime.Checked)
            {
                this.radioElapsed.Checked = false;
            }
            this.dateTimeFixed.Enabled = this.radioFixedTime.Checked;
        }

        private void radioTextToSpeech_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioTextToSpeech.Checked)
            {
                this.radioPlayFile.Checked = false;
            }
            this.txtTxtToSpeech.Enabled = this.radioTextToSpeech.Checked;
        }

        private void radioPlayFile_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioPlayFile.Checked)
            {
                this.radioTextToSpeech.Checked = false;
            }
            this.txtPlayFile.Enabled = this.radioPlayFile.Checked;
            this.btnBrowse.Enabled = this.radioPlayFile.Checked;
        }

        private void UpdateElapsedPhrase()
        {
            string format = "{0} hours {1} minutes have elapsed.";
            string str2 = "{0} minutes have elapsed.";
            // Compares the selected item as a string, so the hour part is dropped only when the
            // item text is exactly "0"; for example, hour "2" and minute "30" give "2 hours 30
            // minutes have elapsed."
            if ("0" != ((string) this.comboElapsedHour.SelectedItem))
            {
                this.txtTxtToSpeech.Text = string.Format(format, this.comboElapsedHour.SelectedItem, this.comboElapsedMinute.SelectedItem);
            }
            else
            {
                this.txtTxtToSpeech.Text = string.Format(str2, this.comboElapsedMinute.SelectedItem);
            }
        }

        private void UpdateFixedTimePhrase()
        {
            string str = "The current time is ";
            DateTime time = this.dateTimeFixed.Value;
            int hour = time.Hour;
            int minute = time.Minute;
            string str2 = string.Empty;
            // When this setting is false the hour is spoken on a 12-hour clock with an A M or P M
            // suffix; otherwise the 0 to 23 hour is spoken with no suffix.
            if (!AppSettings2.GClass74_0.Boolean_20)
            {
                if (hour < 12)
                {
                    // Midnight hour 0 becomes 12 A M, while noon keeps 12 and falls into the P M
                    // branch.
                    if (hour == 0)
                    {
                        hour = 12;
                    }
                    str2 = " A M";
                }
                else
                {
                    if (hour > 12)
                    {
                        hour -= 12;
                    }
                    str2 = " P M";
                }
            }
            string str3 = minute.ToString();
            // Single-digit minutes get an "O " prefix so 7:05 is spoken as "7 O 5" rather than "7
            // 5".
            if (minute < 10)
            {
                str3 = "O " + str3;
            }
            // The prefix already ends in a space, so the result holds two spaces, as in "The
            // current time is  1 45 P M" for 13:45.
            this.txtTxtToSpeech.Text = str + " " + hour.ToString() + " " + str3 + str2;
        }

        private void comboElapsedHour_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.UpdateElapsedPhrase();
        }

        private void comboElapsedMinute_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.UpdateElapsedPhrase();
        }

        private void dateTimeFixed_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateFixedTimePhrase();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AlarmInfo info = new AlarmInfo();
            info.UseElapsed = this.radioElapsed.Checked;
            if (this.radioElapsed.Checked)
            {
                // int.Parse throws unless the combo items are numeric strings.
                int hour = int.Parse((string) this.comboElapsedHour.SelectedItem);
                int minute = int.Parse((string) this.comboElapsedMinute.SelectedItem);
                // An elapsed duration is stored as today's date at hour:minute; UseElapsed tells
                // readers to treat TimeValue as a duration rather than a clock time.
                info.TimeValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, minute, 0);
            }
            else
            {
                info.TimeValue = this.dateTimeFixed.Value;
            }
            info.SayPhrase = this.radioTextToSpeech.Checked;
            // Only one of FilePath or Phrase is filled, matching SayPhrase.
            if (this.radioPlayFile.Checked)
            {
                info.FilePath = this.txtPlayFile.Text;
            }
            else
            {
                info.Phrase = this.txtTxtToSpeech.Text;
            }
            // New alarms start unchecked; they become active only if checked when OK is pressed.
            this.chkListAlarms.Items.Add(info, false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Edits touch only the clones in the list box until here, so Cancel leaves the
            // caller's list unchanged.
            this.alarms.Clear();
            // The index is advanced alongside the foreach so GetItemChecked reads the check state
            // of the same item.
            int index = 0;
            foreach (AlarmInfo info in this.chkListAlarms.Items)
            {
                if (this.chkListAlarms.GetItemChecked(index))
                {
                    info.Active = true;
                    // Started is stamped at confirmation time, not when the alarm was added.
                    info.Started = DateTime.Now;
                }
                else
                {
                    info.Active = false;
                }
                index++;
                this.alarms.Add(info);
            }
            base.Close();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            AlarmInfo selectedItem = (AlarmInfo) this.chkListAlarms.SelectedItem;
            if (selectedItem != null)
            {
                this.chkListAlarms.Items.Remove(selectedItem);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFilterBuilder filterBuilder = new OpenFilterBuilder();
            // The filter string is rebuilt on every browse.
            this.openFileBrowse.Filter = filterBuilder.GetOpenFilterList();
            if (System.Windows.Forms.DialogResult.OK == this.openFileBrowse.ShowDialog(this))
            {
                this.txtPlayFile.Text = this.openFileBrowse.FileName;
            }
        }

        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            AlarmInfo selectedItem = (AlarmInfo) this.chkListAlarms.SelectedItem;
            if (selectedItem != null)
            {
                this.chkListAlarms.Items.Remove(selectedItem);
            }
        }

        private void menuPlay_Click(object sender, EventArgs e)
        {
            AlarmInfo selectedItem = (AlarmInfo) this.chkListAlarms.SelectedItem;
            if (selectedItem != null)
            {
                if (selectedItem.SayPhrase)
                {
                    // Previews the alarm with the same phrase or file it would use when it fires.
                    SpeechSynthesizer.GClass144_0.method_0(selectedItem.Phrase);
                }
                else
                {
                    // The player is pointed at this dialog's engine before each file preview.
                    AudioPlayer.Class21_0.GClass17_0 = this.audioEngine;
                    AudioPlayer.Class21_0.method_1(selectedItem.FilePath);
                }
            }
        }

        private void chkListAlarms_MouseDown(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns a negative value when the click misses every item, so the
            // selection then stays as it was.
            int index = this.chkListAlarms.IndexFromPoint(e.X, e.Y);
            if ((index >= 0) && (index < this.chkListAlarms.Items.Count))
            {
                // Selecting on mouse-down makes a right-click pick the item under the cursor, so
                // Play, Stop and Delete act on it.
                this.chkListAlarms.SelectedIndex = index;
            }
            this.chkListAlarms.Refresh();
        }

        private void AlarmDlg_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                int num;
                string str;
                // The two outputs from this call become the query values of the help link built
                // next.
                AdInfoProvider.smethod_29(0x1004, out num, out str);
                object[] paramArray1 = new object[] {
                    str,
                    num
                };
                string url = string.Format("http://www.voicehelp.example/support/MVPro40/MorphDocAlarms.aspx?ADTYPE={0}&ADID={1}", paramArray1);
                BrowserLauncher.smethod_0(this, url);
            }
            catch
            {
                // Any failure while building or opening the help link shows the offline message
                // instead.
                MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
            }
            // Marking the event handled keeps it from being passed on to the parent.
            e.Handled = true;
        }

        private void menuStop_Click(object sender, EventArgs e)
        {
            // Stop does nothing when no engine was supplied.
            if (this.audioEngine != null)
            {
                this.audioEngine.method_42();
            }
        }

        public ArrayList Alarms
        {
            get
            {
                return this.alarms;
            }
            set
            {
                this.alarms = value;
                this.chkListAlarms.Items.Clear();
                // Clones are listed so that edits and removals in the dialog don't touch the
                // caller's objects; only Active items are shown checked.
                foreach (AlarmInfo info in this.alarms)
                {
                    int index = this.chkListAlarms.Items.Add(info.Clone());
                    if (info.Active)
                    {
                        this.chkListAlarms.SetItemCheckState(index, CheckState.Checked);
                    }
                }
            }
        }

        public AudioEngine AudioEngine
        {
            set
            {
                this.audioEngine = value;
            }
        }
    }
}
