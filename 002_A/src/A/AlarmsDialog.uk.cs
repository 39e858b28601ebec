/*
 * Lets a user define, enable, test and remove alarms in a dialog, then hands them to a scheduler
 * that fires them and stores them as XML. The caller assigns Alarms and PlaybackStream and shows
 * the dialog. On OK the dialog rewrites the caller's list from its checked list box and passes the
 * stream to AlarmScheduler. CheckAlarms, called from elsewhere, speaks an alarm's phrase through
 * TextSpeaker or plays its file through the stream, then deactivates it. Save and Load carry the
 * scheduler's list to and from alarms.xml, and AlarmInfo is the shared record whose public
 * properties the serializer reads and writes.
 */
using System;
using ZalriDor.Security.Client.Helpers;
using System.IO;
using System.Collections;
using System.Windows.Forms;

using ZalriDor.VoiceMorph.Alarms;

namespace A
{
	/// <summary>
	/// The dialog edits a working copy: the list box holds clones of the assigned alarms, and only
	/// the OK handler writes them back. Cancel therefore leaves the caller's objects unchanged.
	/// </summary>
	public class AlarmsDialog : Form
	{
		/// <summary>
		/// This is the caller's list itself, not a copy. OK clears and refills it, so it must be
		/// assigned through Alarms before OK is pressed, or Clear fails on null.
		/// </summary>
		private ArrayList _alarms;

		// used to play alarm sound files

		private JY _rsStream;

		private System.Windows.Forms.Button _ok;
		private System.Windows.Forms.RadioButton _elapsedRadio;
		private System.Windows.Forms.RadioButton _phraseRadio;
		private System.Windows.Forms.TextBox _hiPath;
		private System.Windows.Forms.RadioButton _useFileRadio;
		private System.Windows.Forms.RadioButton _callMeRadio;
		private System.Windows.Forms.TextBox _phraseText;
		private System.Windows.Forms.Button _musePhrase;
		private System.Windows.Forms.CheckedListBox _alarmList;
		private System.Windows.Forms.Button _delete;
		private System.Windows.Forms.Button _define;
		private System.Windows.Forms.GroupBox _alarmCriteriaGroup;
		private System.Windows.Forms.GroupBox _alarmActionGroup;
		private System.Windows.Forms.DateTimePicker _dateTime;
		private System.Windows.Forms.ComboBox _elapsedHours;
		private System.Windows.Forms.Label _elapsedTime;
		private System.Windows.Forms.ComboBox _elapsedMinutes;
		private System.Windows.Forms.Label _elapsedAt;
		private System.Windows.Forms.Label _alarmCurrently;
		private System.Windows.Forms.Button _cancel;
		private System.Windows.Forms.Label _alarmTimeGroup;
		private System.Windows.Forms.GroupBox _alarmList2;
		private System.Windows.Forms.OpenFileDialog _fileOpen;
		private System.Windows.Forms.ContextMenu _listMenu;
		private System.Windows.Forms.MenuItem _ditemAdd;
		private System.Windows.Forms.MenuItem _meudItemPlay;
		private System.Windows.Forms.MenuItem _menudItemDelete;
		private System.Windows.Forms.MenuItem _deleteMenu;
		private System.ComponentModel.Container components = null;

	    /// <summary>
	    /// InitializeComponent must run first, because every following line touches the controls it
	    /// creates.
	    /// </summary>
	    public AlarmsDialog()
		{
			InitializeComponent();

			// always select "every day at"

			this._elapsedRadio.Checked = true;
			// Each radio's CheckedChanged handler unchecks its partner. Checking elapsed and then
			// phrase leaves fixed-time mode selected, with the elapsed combos disabled and the
			// time picker enabled.
			this._phraseRadio.Checked = true;
			this._callMeRadio.Checked = true;
			// By the same chain, checking call-me and then use-file leaves file mode selected,
			// with the phrase box disabled and the path and browse button enabled.
			this._useFileRadio.Checked = true;

			// Preselects the first hours entry and the fourth minutes entry; the item texts come
			// from resources.
			this._elapsedHours.SelectedIndex = 0;
			this._elapsedMinutes.SelectedIndex = 3;

			// this is in the application path and is called "Hi.mp3"

			string path = Path.GetDirectoryName(Application.ExecutablePath);
			path = Path.Combine(path, "Hi.mp3");

			// The path box is read-only, so this default and the browse dialog are its only
			// sources. When Hi.mp3 is absent the box stays empty.
			if (File.Exists(path))
			{
				this._hiPath.Text = path;
			}

			// Fills the phrase box from the picker's current time, since BuildElapsedPhrase runs
			// only once the user commits a combo selection.
			this.UpdatePhrase();
		}

		public ArrayList Alarms
		{
			get
			{
				return this._alarms;
			}
			set
			{
				this._alarms = value;

				this._alarmList.Items.Clear();

				// Each row shows a clone, and its check box mirrors Active. Assigning null makes
				// this foreach throw.
				foreach (AlarmInfo info in this._alarms)
				{
					int ix = this._alarmList.Items.Add(info.Clone ());

					if (info.Active)
					{
						this._alarmList.SetItemCheckState(ix, CheckState.Checked);
					}
				}
			}
		}

		/// <summary>
		/// Write-only. The stream is kept for the context menu items and copied into AlarmScheduler
		/// when OK or Play is used.
		/// </summary>
		public JY PlaybackStream
		{
			set
			{
				this._rsStream = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmsDialog));
			this._ok = new System.Windows.Forms.Button();
			this._elapsedRadio = new System.Windows.Forms.RadioButton();
			this._phraseRadio = new System.Windows.Forms.RadioButton();
			this._hiPath = new System.Windows.Forms.TextBox();
			this._useFileRadio = new System.Windows.Forms.RadioButton();
			this._callMeRadio = new System.Windows.Forms.RadioButton();
			this._phraseText = new System.Windows.Forms.TextBox();
			this._musePhrase = new System.Windows.Forms.Button();
			this._alarmList = new System.Windows.Forms.CheckedListBox();
			this._listMenu = new System.Windows.Forms.ContextMenu();
			this._meudItemPlay = new System.Windows.Forms.MenuItem();
			this._menudItemDelete = new System.Windows.Forms.MenuItem();
			this._deleteMenu = new System.Windows.Forms.MenuItem();
			this._ditemAdd = new System.Windows.Forms.MenuItem();
			this._delete = new System.Windows.Forms.Button();
			this._define = new System.Windows.Forms.Button();
			this._elapsedHours = new System.Windows.Forms.ComboBox();
			this._elapsedTime = new System.Windows.Forms.Label();
			this._elapsedMinutes = new System.Windows.Forms.ComboBox();
			this._elapsedAt = new System.Windows.Forms.Label();
			this._alarmCriteriaGroup = new System.Windows.Forms.GroupBox();
			this._dateTime = new System.Windows.Forms.DateTimePicker();
			this._alarmActionGroup = new System.Windows.Forms.GroupBox();
			this._alarmCurrently = new System.Windows.Forms.Label();
			this._cancel = new System.Windows.Forms.Button();
			this._alarmTimeGroup = new System.Windows.Forms.Label();
			this._alarmList2 = new System.Windows.Forms.GroupBox();
			this._fileOpen = new System.Windows.Forms.OpenFileDialog();
			this._alarmCriteriaGroup.SuspendLayout();
			this._alarmActionGroup.SuspendLayout();
			this.SuspendLayout();

			resources.ApplyResources(this._ok, "_ok");
			this._ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._ok.Name = "_ok";
			this._ok.Click += new System.EventHandler(this.oKButton_Click);

			resources.ApplyResources(this._elapsedRadio, "_elapsedRadio");
			this._elapsedRadio.Name = "_elapsedRadio";
			this._elapsedRadio.CheckedChanged += new System.EventHandler(this.elapsedRadio_CheckedChanged);

			resources.ApplyResources(this._phraseRadio, "_phraseRadio");
			this._phraseRadio.Name = "_phraseRadio";
			this._phraseRadio.CheckedChanged += new System.EventHandler(this.phraseRadio_CheckedChanged);

			resources.ApplyResources(this._hiPath, "_hiPath");
			this._hiPath.Name = "_hiPath";
			this._hiPath.ReadOnly = true;

			resources.ApplyResources(this._useFileRadio, "_useFileRadio");
			this._useFileRadio.Name = "_useFileRadio";
			this._useFileRadio.CheckedChanged += new System.EventHandler(this.useFileRadio_CheckedChanged);

			resources.ApplyResources(this._callMeRadio, "_callMeRadio");
			this._callMeRadio.Name = "_callMeRadio";
			this._callMeRadio.CheckedChanged += new System.EventHandler(this.callMeRadio_CheckedChanged);

			resources.ApplyResources(this._phraseText, "_phraseText");
			this._phraseText.Name = "_phraseText";

			resources.ApplyResources(this._musePhrase, "_musePhrase");
			this._musePhrase.Name = "_musePhrase";
			this._musePhrase.Click += new System.EventHandler(this.musePhraseButton_Click);

			resources.ApplyResources(this._alarmList, "_alarmList");
			this._alarmList.ContextMenu = this._listMenu;
			this._alarmList.Name = "_alarmList";
			this._alarmList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.alarmListView_MouseDown);

			this._listMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]
			{
				this._meudItemPlay,
				this._menudItemDelete,
				this._deleteMenu,
				this._ditemAdd
			});

			resources.ApplyResources(this._listMenu, "_listMenu");

			resources.ApplyResources(this._meudItemPlay, "_meudItemPlay");
			this._meudItemPlay.Index = 0;
			this._meudItemPlay.Click += new System.EventHandler(this.alarmPlayMenu_Click);

			resources.ApplyResources(this._menudItemDelete, "_menudItemDelete");
			this._menudItemDelete.Index = 1;
			this._menudItemDelete.Click += new System.EventHandler(this.menuItem2_Click);

			resources.ApplyResources(this._deleteMenu, "_deleteMenu");
			this._deleteMenu.Index = 2;

			resources.ApplyResources(this._ditemAdd, "_ditemAdd");
			this._ditemAdd.Index = 3;
			this._ditemAdd.Click += new System.EventHandler(this.alarmDeleteMenu_Click);

			resources.ApplyResources(this._delete, "_delete");
			this._delete.Name = "_delete";
			this._delete.Click += new System.EventHandler(this.deleteButton_Click);

			resources.ApplyResources(this._define, "_define");
			this._define.Name = "_define";
			this._define.Click += new System.EventHandler(this.defineButton_Click);

			resources.ApplyResources(this._elapsedHours, "_elapsedHours");
			this._elapsedHours.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._elapsedHours.Items.AddRange(new object[]
			{
				resources.GetString("_elapsedHours.Items"),
				resources.GetString("_elapsedHours.Items1"),
				resources.GetString("_elapsedHours.Items2"),
				resources.GetString("_elapsedHours.Items3"),
				resources.GetString("_elapsedHours.Items4"),
				resources.GetString("_elapsedHours.Items5"),
				resources.GetString("_elapsedHours.Items6"),
				resources.GetString("_elapsedHours.Items7"),
				resources.GetString("_elapsedHours.Items8"),
				resources.GetString("_elapsedHours.Items9"),
				resources.GetString("_elapsedHours.Items10"),
				resources.GetString("_elapsedHours.Items11"),
				resources.GetString("_elapsedHours.Items12")
			});
			this._elapsedHours.Name = "_elapsedHours";
			this._elapsedHours.SelectionChangeCommitted += new System.EventHandler(this.OnElapsedHours);

			resources.ApplyResources(this._elapsedTime, "_elapsedTime");
			this._elapsedTime.Name = "_elapsedTime";

			resources.ApplyResources(this._elapsedMinutes, "_elapsedMinutes");
			this._elapsedMinutes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._elapsedMinutes.Items.AddRange(new object[]
			{
				resources.GetString("_elapsedMinutes.Items"),
				resources.GetString("_elapsedMinutes.Items1"),
				resources.GetString("_elapsedMinutes.Items2"),
				resources.GetString("_elapsedMinutes.Items3"),
				resources.GetString("_elapsedMinutes.Items4"),
				resources.GetString("_elapsedMinutes.Items5")
			});
			this._elapsedMinutes.Name = "_elapsedMinutes";
			this._elapsedMinutes.SelectionChangeCommitted += new System.EventHandler(this.OnElapsedMinutes);

			resources.ApplyResources(this._elapsedAt, "_elapsedAt");
			this._elapsedAt.Name = "_elapsedAt";

			resources.ApplyResources(this._alarmCriteriaGroup, "_alarmCriteriaGroup");
			this._alarmCriteriaGroup.Controls.Add(this._dateTime);
			this._alarmCriteriaGroup.Controls.Add(this._elapsedHours);
			this._alarmCriteriaGroup.Controls.Add(this._elapsedTime);
			this._alarmCriteriaGroup.Controls.Add(this._elapsedMinutes);
			this._alarmCriteriaGroup.Controls.Add(this._elapsedAt);
			this._alarmCriteriaGroup.Controls.Add(this._elapsedRadio);
			this._alarmCriteriaGroup.Controls.Add(this._phraseRadio);

			this._alarmCriteriaGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._alarmCriteriaGroup.Name = "_alarmCriteriaGroup";
			this._alarmCriteriaGroup.TabStop = false;

			resources.ApplyResources(this._dateTime, "_dateTime");
			this._dateTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this._dateTime.Name = "_dateTime";
			this._dateTime.ShowUpDown = true;
			this._dateTime.ValueChanged += new System.EventHandler(this.OnDateChanged);

			resources.ApplyResources(this._alarmActionGroup, "_alarmActionGroup");
			this._alarmActionGroup.Controls.Add(this._callMeRadio);
			this._alarmActionGroup.Controls.Add(this._phraseText);
			this._alarmActionGroup.Controls.Add(this._musePhrase);
			this._alarmActionGroup.Controls.Add(this._hiPath);
			this._alarmActionGroup.Controls.Add(this._useFileRadio);
			this._alarmActionGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._alarmActionGroup.Name = "_alarmActionGroup";
			this._alarmActionGroup.TabStop = false;

			resources.ApplyResources(this._alarmCurrently, "_alarmCurrently");
			this._alarmCurrently.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._alarmCurrently.Name = "_alarmCurrently";

			resources.ApplyResources(this._cancel, "_cancel");
			this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancel.Name = "_cancel";

			resources.ApplyResources(this._alarmTimeGroup, "_alarmTimeGroup");
			this._alarmTimeGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._alarmTimeGroup.Name = "_alarmTimeGroup";

			resources.ApplyResources(this._alarmList2, "_alarmList2");
			this._alarmList2.Name = "_alarmList2";
			this._alarmList2.TabStop = false;

			resources.ApplyResources(this._fileOpen, "_fileOpen");

			this.AcceptButton = this._ok;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._cancel;
			this.Controls.Add(this._alarmList2);
			this.Controls.Add(this._alarmTimeGroup);
			this.Controls.Add(this._cancel);
			this.Controls.Add(this._alarmCurrently);
			this.Controls.Add(this._alarmActionGroup);
			this.Controls.Add(this._alarmCriteriaGroup);
			this.Controls.Add(this._define);
			this.Controls.Add(this._delete);
			this.Controls.Add(this._alarmList);
			this.Controls.Add(this._ok);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IQ";
			this.ShowInTaskbar = false;

			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);

			this._alarmCriteriaGroup.ResumeLayout(false);
			this._alarmActionGroup.ResumeLayout(false);
			this._alarmActionGroup.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Setting the partner to false raises the partner's own handler, which disables its
		/// inputs. Both groups of controls therefore end in step with the checked radio.
		/// </summary>
		private void elapsedRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			// toggle between two buttons

			if (this._elapsedRadio.Checked)
			{
				this._phraseRadio.Checked = false;
			}

			// enable/disable controls

			this._elapsedHours.Enabled = this._elapsedRadio.Checked;
			this._elapsedMinutes.Enabled = this._elapsedRadio.Checked;

			this._elapsedAt.Enabled = this._elapsedRadio.Checked;
			this._elapsedTime.Enabled = this._elapsedRadio.Checked;
		}

		private void phraseRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			// toggle between two buttons

			if (this._phraseRadio.Checked)
			{
				this._elapsedRadio.Checked = false;
			}

			// enable/disable controls

			this._dateTime.Enabled = this._phraseRadio.Checked;
		}

		/// <summary>
		/// Same pairing as the criteria radios, applied to the action choice: speak the phrase or
		/// play a file.
		/// </summary>
		private void callMeRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			// toggle between two buttons

			if (this._callMeRadio.Checked)
			{
				this._useFileRadio.Checked = false;
			}

			// enable/disable controls

			this._phraseText.Enabled = this._callMeRadio.Checked;
		}

		private void useFileRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			// toggle between two buttons

			if (this._useFileRadio.Checked)
			{
				this._callMeRadio.Checked = false;
			}

			// enable/disable controls

			this._hiPath.Enabled = this._useFileRadio.Checked;
			this._musePhrase.Enabled = this._useFileRadio.Checked;
		}

		/// <summary>
		/// Picks the single-hour format when the hours item reads "01", passing only the minutes.
		/// Otherwise both hours and minutes go to the two-placeholder format.
		/// </summary>
		private void BuildElapsedPhrase()
		{
			string elapsed = MorphVOXPro.MyResources.ALARM_ELAPSED;
			string oneHour = MorphVOXPro.MyResources.ALARM_ELAPSED2;

			if ("01" == (string)this._elapsedHours.SelectedItem)
			{
				this._phraseText.Text = string.Format(oneHour,
					this._elapsedMinutes.SelectedItem);
			}
			else
			{
				this._phraseText.Text = string.Format(elapsed,
					this._elapsedHours.SelectedItem,
					this._elapsedMinutes.SelectedItem);
			}
		}

		private void UpdatePhrase()
		{
			string dateTime = MorphVOXPro.MyResources.ALARM_CURRENTTIME;

			DateTime time = this._dateTime.Value;

			int h = time.Hour;
			int m = time.Minute;

			// 12- or 24-hour clock

			string period = string.Empty;

			// In 12-hour mode, 13:05 becomes h=1 with "p.m.", 00:30 becomes 12 with "a.m.", and
			// 12:00 stays 12 with "p.m.". In 24-hour mode the period stays empty.
			if (! AppPreferences.Instance.Use24HourClock)
			{
				// 12 form, so split into separate components

				if (h >= 12)
				{
					if (h > 12)
					{
						h = h - 12;
					}
					period = "p.m.";
				}
				else
				{
					if (h == 0)
					{
						h = 12;
					}
					period = "a.m.";
				}
			}

			string minutes;
		
			// Pads single-digit minutes, so 5 becomes "05". The period is appended directly,
			// giving "05p.m.".
			if (m < 10)
			{
				minutes = "0" + m.ToString();
			}
			else
			{
				minutes = m.ToString();
			}

			this._phraseText.Text = string.Format(dateTime, h.ToString(),
				minutes + period);
		}

		private void OnElapsedHours(object sender, System.EventArgs e)
		{
			this.BuildElapsedPhrase();
		}

		private void OnElapsedMinutes(object sender, System.EventArgs e)
		{
			this.BuildElapsedPhrase();
		}

		private void OnDateChanged(object sender, System.EventArgs e)
		{
			this.UpdatePhrase();
		}

		private void defineButton_Click(object sender, System.EventArgs e)
		{
			AlarmInfo alarm = new AlarmInfo();

			//set use elapsed member
			alarm.UseElapsed = this._elapsedRadio.Checked;

			if(this._elapsedRadio.Checked)
			{
				// Parses the selected combo texts as integers and stores them as the hour and
				// minute of today's date. Only those two parts carry meaning: "02" and "30" become
				// a duration that CheckAlarms reads as 150 minutes.
				int h = int.Parse((string)this._elapsedHours.SelectedItem);
				int m = int.Parse((string)this._elapsedMinutes.SelectedItem);

				alarm.TimeValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, h, m, 0);
			}
			else
			{
				alarm.TimeValue = this._dateTime.Value;
			}

			alarm.SayPhrase = this._callMeRadio.Checked;

			// The action radios uncheck each other, so only one of FilePath or Phrase is filled;
			// the other stays null.
			if(this._useFileRadio.Checked)
			{
				alarm.FilePath = this._hiPath.Text;
			}
			else
			{
				alarm.Phrase = this._phraseText.Text;
			}

			// New alarms are added unchecked, so they stay inactive unless ticked before OK.
			this._alarmList.Items.Add(alarm, false);
		}

		private void oKButton_Click(object sender, System.EventArgs ea)
		{
			// save the changes

			this._alarms.Clear();

			int ix = 0;
		
			// The list index ix must advance in step with the foreach so GetItemChecked reads the
			// same row's checkbox; unchecked items are made inactive.
			foreach (AlarmInfo info in this._alarmList.Items)
			{
				// and deal with "active" alarms

				if (this._alarmList.GetItemChecked(ix))
				{
					// Started is reset to now for every checked row. An elapsed alarm's countdown
					// therefore restarts at each OK, even if it was already running.
					info.Active = true;
					info.Started = DateTime.Now;
				}
				else
				{
					info.Active = false;
				}

				ix++;

				// put them away

				int which = this._alarms.Add(info);
			}

			// the scheduler plays the file alarms on the stream this dialog was given

			AlarmScheduler.Instance.PlaybackStream = this._rsStream;

			// blow out

			this.Close();
		}

		/// <summary>
		/// Removes the selected object by reference; nothing happens when no row is selected.
		/// </summary>
		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			// remove the current item

			AlarmInfo alarm = (AlarmInfo)this._alarmList.SelectedItem;

			if (alarm != null)
			{
				this._alarmList.Items.Remove(alarm);
			}
		}

		/// <summary>
		/// The file filter comes from FileFormatHandler, and the path changes only when the open
		/// dialog returns OK.
		/// </summary>
		private void musePhraseButton_Click(object sender, System.EventArgs e)
		{
			FileFormatHandler xuWrapper = new FileFormatHandler ();

			this._fileOpen.Filter = xuWrapper.GetOpenFilterList ();

			DialogResult r = this._fileOpen.ShowDialog (this);

			if (r == DialogResult.OK)
			{
				this._hiPath.Text = this._fileOpen.FileName;
			}
		}

		/// <summary>
		/// Wired to the fourth context menu item. It removes the selected row exactly as the delete
		/// button does.
		/// </summary>
		private void alarmDeleteMenu_Click(object sender, System.EventArgs e)
		{
			// remove the current item

			AlarmInfo alarm = (AlarmInfo)this._alarmList.SelectedItem;

			if (alarm != null)
			{
				this._alarmList.Items.Remove(alarm);
			}
		}

		/// <summary>
		/// Selects the row under the pointer on any button press, so the context menu's items act
		/// on that row. IndexFromPoint returns a negative value when no row is there.
		/// </summary>
		private void alarmListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// lookup the where the mouse was

			int m = _alarmList.IndexFromPoint(e.X, e.Y);

			if (m >= 0)
			{
				if (m < _alarmList.Items.Count)
				{
					// select that item

					_alarmList.SelectedIndex = m;
				}
			}

			// redraw the list

			this._alarmList.Refresh();
		}

		/// <summary>
		/// Any exception while building or showing the help target falls back to an offline message
		/// box. Marking the event handled stops it from passing on to the parent.
		/// </summary>
		private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			try
			{
				string path = SJ.MY(46880);

				path = NSY.SY(SingleInstance.ProductCode, path);

				ShellHelper.ShowMessage(this, path);
			}
			catch
			{
				MessageBox.Show (this,
					MorphVOXPro.MyResources.OFFLINE_TEXT,
					MorphVOXPro.MyResources.OFFLINE_TITLE);
			}

			// prevent Windows from being stupid

			e.Handled = true;
		}

		/// <summary>
		/// Wired to the second context menu item. It calls BY on the stream only when one was
		/// supplied.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			if (this._rsStream != null)
			{
				this._rsStream.BY();
			}
		}

		private void alarmPlayMenu_Click(object sender, System.EventArgs e)
		{
			// play current item if it is defined

			AlarmInfo alarm = (AlarmInfo)this._alarmList.SelectedItem;
		
			if (alarm != null)
			{
				if (alarm.SayPhrase)
				{
					TextSpeaker.Instance.Speak (alarm.Phrase);
				}
				else
				{
					// PlayFile reads the scheduler's own stream field, so the stream is set just
					// before the call.
					AlarmScheduler.Instance.PlaybackStream = this._rsStream;

					AlarmScheduler.Instance.PlayFile (alarm.FilePath);
				}
			}
		}
	}

	/// <summary>
	/// One instance is created eagerly and reached through Instance. Both the dialog and the
	/// load/save path share its alarm list and stream.
	/// </summary>
	internal class AlarmScheduler
	{
		private JY _rsStream;
		private ArrayList _alarms = new ArrayList ();

		private static AlarmScheduler _instance = new AlarmScheduler ();

		private AlarmScheduler()
		{
		}

		public static AlarmScheduler Instance
		{
			get
			{
				return AlarmScheduler._instance;
			}
		}

		public ArrayList Alarms
		{
			get
			{
				return this._alarms;
			}
			set
			{
				this._alarms = value;
			}
		}

		public JY PlaybackStream
		{
			set
			{
				this._rsStream = value;
			}
		}

		/// <summary>
		/// Call this repeatedly. Each call fires every active alarm whose time has come, then sets
		/// it inactive, so it fires only once until OK reactivates it.
		/// </summary>
		public void CheckAlarms()
		{
			// see if any alarms need to fire

			DateTime now = DateTime.Now;

			foreach (AlarmInfo alarm in this._alarms)
			{
				if (alarm.Active)
				{
					// see if time has come to fire alarm off

					if (alarm.UseElapsed)
					{
						// convert alarm to hours/minutes

						int rs = (int)(now - alarm.Started).TotalMinutes;

						// Started at 10:00 with TimeValue 02:30 gives 150 minutes, so the alarm
						// fires at the first check at or after 12:30.
						int alarmMinutes = alarm.TimeValue.Hour * 60 +
							alarm.TimeValue.Minute;

						// see if it is time to fire

						if (rs >= alarmMinutes)
						{
							if (alarm.SayPhrase)
							{
								TextSpeaker.Instance.Speak (alarm.Phrase);
							}
							else
							{
								this.PlayFile (alarm.FilePath);
							}

							alarm.Active = false;
						}
					}
					else
					{
						// see if the time has come

						if (now.Hour == alarm.TimeValue.Hour)
						{
							// come on, we're close now

							if (now.Minute == alarm.TimeValue.Minute)
							{
								// play the phrase

								if (alarm.SayPhrase)
								{
									// Reached only when the current hour and minute equal the
									// stored ones. The date is ignored, and a minute in which no
									// check runs is missed.
									TextSpeaker.Instance.Speak (alarm.Phrase);
								}
								else
								{
									this.PlayFile (alarm.FilePath);
								}

								// only fire 1x

								alarm.Active = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing for a missing path, and discards every exception, including one from a null
		/// stream.
		/// </summary>
		public void PlayFile (string path)
		{
			try
			{
				// see if file is valid

				if (File.Exists (path))
				{
					// and lastly check for which system to play

					if (AppPreferences.Instance.UseDirectShow)
					{
						// prepare the stream

						this._rsStream.MY ((float)AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);

						// play it

						this._rsStream.YY(AppPreferences.Instance.PlaybackDeviceDS, path, 1.0, AppPreferences.Instance.UseWAS);
					}
					else
					{
						// Without DirectShow, the value returned by YY(false) is passed as the
						// first argument, where the configured device would otherwise go.
						this._rsStream.YY (
							this._rsStream.YY (false),
							path, 1.0, false);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds ApplicationData\CompanyName\ProductName\alarms.xml, creating both folders if
		/// needed.
		/// </summary>
		public string GetAlarmsPath()
		{
			// builds the pathname for the alarms.xml file

			string folder = Path.Combine (
				System.Environment.GetFolderPath (System.Environment.SpecialFolder.ApplicationData),
				Application.CompanyName);

			if (! Directory.Exists (folder))
			{
				// create it

				Directory.CreateDirectory (folder);
			}

			string deccentralFolder =
				Path.Combine (folder, Application.ProductName);

			if (! Directory.Exists (deccentralFolder))
			{
				// create it

				Directory.CreateDirectory (deccentralFolder);
			}

			// see if the alarms file is still in the common area

			string fullPath =
				Path.Combine (deccentralFolder, "alarms.xml");

			// When the file is absent at the new location, looks one folder up for an alarms.xml
			// directly under the company folder.
			if (! File.Exists (fullPath))
			{
				// see if we have one already to move

				string oldPath =
					Path.Combine (System.Environment.GetFolderPath (
					System.Environment.SpecialFolder.ApplicationData) +
					"\\" + Application.CompanyName + "\\",
					"alarms.xml");

				if (File.Exists (oldPath))
				{
					// move it over

					try
					{
						// Copies rather than moves, so the old file remains. A failed copy is
						// ignored, and the new path is still returned.
						File.Copy (oldPath, fullPath);
					}
					catch
					{
					}
				}
			}

			return fullPath;
		}

		/// <summary>
		/// The XmlSerializer is built for AlarmInfo[], so the ArrayList is copied into an array of
		/// that type first.
		/// </summary>
		public void Save()
		{
			string fileName = this.GetAlarmsPath();

			// convert array list to array

			AlarmInfo[] toSave = new AlarmInfo[this._alarms.Count];

			int i = 0;
		
			foreach (AlarmInfo pet in this._alarms)
			{
				toSave[i] = pet;
				i++;
			}
		
			try
			{
				// write out the entire file

				System.Xml.Serialization.XmlSerializer xSer =
					new System.Xml.Serialization.XmlSerializer(
						typeof (AlarmInfo[]));
		
				// StreamWriter replaces any existing file.
				TextWriter writer = new StreamWriter(fileName);
				xSer.Serialize(writer, toSave);
				writer.Flush ();
				writer.Close();
			}
			catch (Exception e)
			{
				// Wraps the failure with the target path and shows it modally without a close
				// button.
				Exception e2 = new Exception (
					SJ.MY(47043) + fileName + "\".", e);

				ExceptionDialog errorForm = new ExceptionDialog(e2);

				errorForm.HideCloseButton = true;

				errorForm.ShowDialog();

				return;
			}
		}

		public void Load()
		{
			string fileName = this.GetAlarmsPath();

			// only if file exists

			if (File.Exists(fileName))
			{
				FileStream stream = null;
				System.Xml.XmlReader reader = null;

				try
				{
					// create a XML reader

					System.Xml.Serialization.XmlSerializer xSer =
						new System.Xml.Serialization.XmlSerializer(
							typeof (AlarmInfo[]));

					// from the file

					stream = new FileStream(fileName, FileMode.Open);
					// A null XmlResolver stops the reader from fetching external resources
					// referenced by the file.
					reader = new System.Xml.XmlTextReader(stream) { XmlResolver = null };

					// read serialized data back into object

					AlarmInfo[] toRead = (AlarmInfo[])xSer.Deserialize (reader);

					// The list is cleared only after deserialization succeeds, so an unreadable
					// file leaves the current alarms in place.
					this._alarms.Clear();

					// add contents of toRead to the alarms

					foreach (AlarmInfo pet in toRead)
					{
						int which = this._alarms.Add (pet);
					}
				}
				catch (FileNotFoundException)
				{
					// no other action required
				}
				catch (DirectoryNotFoundException)
				{
					// no other action required
				}
				catch (Exception)
				{
					// delete file so we don't continue to have problems
			
					try
					{
						// Any other failure, such as malformed XML, deletes the file, so the next
						// Save starts fresh; a failed delete is ignored.
						File.Delete(fileName);
					}
					catch (Exception)
					{
						// no other action required
					}
				}
				finally
				{
					// Runs on success and on every failure, so the file handle is released before
					// a later Save or delete.
					if (reader != null)
					{
						reader.Close();
					}

					if (stream != null)
					{
						stream.Close();
					}
				}
			}
		}
	}
}

namespace ZalriDor.VoiceMorph.Alarms
{
	/// <summary>
	/// Implements a simple structure that holds alarm
	/// information.
	/// </summary>
	[Serializable]
	public class AlarmInfo
	{
		/// <summary>
		/// Each field is a value type or a string. The serializer stores the public properties
		/// below and uses the parameterless constructor to create instances.
		/// </summary>
		private bool _elapsed;
		private System.DateTime _time;
		private bool _active;
		private System.DateTime _started;
		private bool _usePhrase;
		private string _path;
		private string _phrase;

		/// <summary>
		/// Constructs a new <see cref="AlarmInfo" /> object.
		/// </summary>
		public AlarmInfo()
		{
			// Defaults: inactive and fixed-time, with Started and TimeValue at tick 0.
			this._active = false;
			this._started = new DateTime (0);
			this._time = new DateTime (0);
			this._elapsed = false;
		}

		/// <summary>
		/// Determines whether timer is relative to now
		/// or is based on the fixed time <see cref="TimeValue"/>.
		/// </summary>
		public bool UseElapsed
		{
			get
			{
				return this._elapsed;
			}
			set
			{
				this._elapsed = value;
			}
		}

		/// <summary>
		/// Sets the time for the alarm to go off.
		/// </summary>
		public System.DateTime TimeValue
		{
			get
			{
				return this._time;
			}
			set
			{
				this._time = value;
			}
		}

		/// <summary>
		/// Determines whether an alarm has been started,
		/// though not that it has actually gone off.
		/// </summary>
		public bool Active
		{
			get
			{
				return this._active;
			}
			set
			{
				this._active = value;
			}
		}

		/// <summary>
		/// Records the time when an alarm has been
		/// started.
		/// </summary>
		public System.DateTime Started
		{
			get
			{
				return this._started;
			}
			set
			{
				this._started = value;
			}
		}

		/// <summary>
		/// Declares that the phrase should be
		/// spoken (as opposed to using a file).
		/// </summary>
		public bool SayPhrase
		{
			get
			{
				return this._usePhrase;
			}
			set
			{
				this._usePhrase = value;
			}
		}

		/// <summary>
		/// Gets or sets the phrase.
		/// </summary>
		public string Phrase
		{
			get
			{
				return this._phrase;
			}
			set
			{
				this._phrase = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to a file.
		/// </summary>
		public string FilePath
		{
			get
			{
				return this._path;
			}
			set
			{
				this._path = value;
			}
		}

		/// <summary>
		/// Returns a shallow copy of this alarm.
		/// </summary>
		public AlarmInfo Clone()
		{
			// Because all fields are values or strings, the copy shares only immutable strings.
			// Changing its properties leaves the original untouched.
			return (AlarmInfo)this.MemberwiseClone();
		}

		/// <summary>
		/// Construct displayable version of item in
		/// a list.
		/// </summary>
		public override string ToString()
		{
			string what;

			// For elapsed alarms the hour and minute are the duration, shown as two digits: 2:30
			// appears as "02h, 30m".
			if (this._elapsed)
			{
				// the picker for hours only lets up to 12 hours

				what = string.Format ("Every day at {0:d2}h, {1:d2}m", this._time.Hour, this._time.Minute);
			}
			else
			{
				what = string.Format ("On {0}", this._time.ToShortTimeString ());
			}

			if (this._usePhrase)
			{
				// The same resource text separates the time from the phrase or the path, whichever
				// SayPhrase selects.
				what = what + A.SJ.MY(47178) + this._phrase;
			}
			else
			{
				what = what + A.SJ.MY(47178) + this._path;
			}

			return what;
		}
	}
}
