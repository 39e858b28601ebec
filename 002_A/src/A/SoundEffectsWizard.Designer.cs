using System.Drawing;
using System.Windows.Forms;

namespace A
{
	// The designer half of the add-sounds wizard SoundEffectsWizard, which is not in the repository: it builds the wizard's pages
	// and the controls that SoundEffectsWizard's code names, in a plain layout, and joins the page handlers to the page events.
	// Pages in order: introduction, new or existing pack, existing pack, pack name, sounds, summary, progress.
	public partial class SoundEffectsWizard
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			this.wizard = new Wizard { Dock = DockStyle.Fill };
			this.introPage = new WizardPage();
			this.choosePage = new WizardPage();
			this.selectPackPage = new WizardPage();
			this.namePage = new WizardPage();
			this.soundsPage = new WizardPage();
			this.summaryPage = new WizardPage();
			this.progressPage = new WizardPage { IsFinishPage = true };
			this.wizard.Pages.AddRange(new[] { this.introPage, this.choosePage, this.selectPackPage, this.namePage, this.soundsPage, this.summaryPage, this.progressPage });

			this.label1 = new Label { Location = new Point(16, 16), Size = new Size(420, 40) };
			this.pictureBox1 = new PictureBox { Location = new Point(16, 64), Size = new Size(64, 64) };
			this.label2 = new Label { Location = new Point(96, 64), Size = new Size(340, 40) };
			this.label3 = new Label { Location = new Point(96, 108), Size = new Size(340, 40) };
			this.introPage.Controls.AddRange(new Control[] { this.label1, this.pictureBox1, this.label2, this.label3 });

			this.label4 = new Label { Location = new Point(16, 16), Size = new Size(420, 20) };
			this.groupBox1 = new GroupBox { Location = new Point(16, 44), Size = new Size(420, 90) };
			this.label5 = new Label { Location = new Point(8, 16), Size = new Size(400, 16) };
			this.newPackRadioButton = new RadioButton { Text = "New", Location = new Point(8, 36), AutoSize = true, Checked = true };
			this.existingPackRadioButton = new RadioButton { Text = "Existing", Location = new Point(8, 60), AutoSize = true };
			this.groupBox1.Controls.AddRange(new Control[] { this.label5, this.newPackRadioButton, this.existingPackRadioButton });
			this.choosePage.Controls.AddRange(new Control[] { this.label4, this.groupBox1 });

			this.label6 = new Label { Location = new Point(16, 16), Size = new Size(420, 20) };
			this.label7 = new Label { Location = new Point(16, 44), Size = new Size(100, 20) };
			this.packComboBox = new ComboBox { Location = new Point(120, 42), Size = new Size(300, 21), DropDownStyle = ComboBoxStyle.DropDownList };
			this.selectPackPage.Controls.AddRange(new Control[] { this.label6, this.label7, this.packComboBox });

			this.label8 = new Label { Location = new Point(16, 16), Size = new Size(420, 20) };
			this.label9 = new Label { Text = "Name", Location = new Point(16, 48), Size = new Size(100, 20) };
			this.nameTextBox = new TextBox { Location = new Point(120, 46), Size = new Size(300, 21) };
			this.label10 = new Label { Location = new Point(16, 80), Size = new Size(420, 20) };
			this.label11 = new Label { Location = new Point(16, 104), Size = new Size(420, 20) };
			this.namePage.Controls.AddRange(new Control[] { this.label8, this.label9, this.nameTextBox, this.label10, this.label11 });

			this.label12 = new Label { Location = new Point(16, 8), Size = new Size(420, 20) };
			this.label13 = new Label { Location = new Point(16, 28), Size = new Size(420, 16) };
			this.soundListBox = new ListBox { Location = new Point(16, 48), Size = new Size(300, 160) };
			this.addButton = new Button { Text = "Add", Location = new Point(328, 48), Size = new Size(100, 24) };
			this.browseButton = new Button { Text = "...", Location = new Point(328, 76), Size = new Size(100, 24) };
			this.editButton = new Button { Text = MorphVOXPro.MyResources.EDIT, Location = new Point(328, 104), Size = new Size(100, 24), Enabled = false };
			this.removeButton = new Button { Text = MorphVOXPro.MyResources.DELETE, Location = new Point(328, 132), Size = new Size(100, 24), Enabled = false };
			this.listenButton = new Button { Text = MorphVOXPro.MyResources.LISTEN, Location = new Point(328, 184), Size = new Size(100, 24), Enabled = false };
			this.label14 = new Label { Location = new Point(16, 212), Size = new Size(420, 16) };
			this.soundsPage.Controls.AddRange(new Control[] { this.label12, this.label13, this.soundListBox, this.addButton, this.browseButton, this.editButton,
				this.removeButton, this.listenButton, this.label14 });

			this.label15 = new Label { Location = new Point(16, 8), Size = new Size(420, 20) };
			this.groupBox2 = new GroupBox { Location = new Point(16, 32), Size = new Size(420, 180) };
			this.label16 = new Label { Text = "Name", Location = new Point(8, 20), Size = new Size(80, 20) };
			this.summaryNameTextBox = new TextBox { Location = new Point(96, 18), Size = new Size(310, 21), ReadOnly = true };
			this.label17 = new Label { Location = new Point(8, 48), Size = new Size(80, 20) };
			this.summarySoundsTextBox = new TextBox { Location = new Point(96, 46), Size = new Size(310, 120), ReadOnly = true, Multiline = true, ScrollBars = ScrollBars.Vertical };
			this.groupBox2.Controls.AddRange(new Control[] { this.label16, this.summaryNameTextBox, this.label17, this.summarySoundsTextBox });
			this.label18 = new Label { Location = new Point(16, 216), Size = new Size(420, 16) };
			this.summaryPage.Controls.AddRange(new Control[] { this.label15, this.groupBox2, this.label18 });

			this.label19 = new Label { Location = new Point(16, 16), Size = new Size(420, 20) };
			this.pictureBox2 = new PictureBox { Location = new Point(16, 44), Size = new Size(64, 64) };
			this.label20 = new Label { Location = new Point(96, 44), Size = new Size(340, 20) };
			this.progressBar = new ProgressBar { Location = new Point(96, 72), Size = new Size(330, 20) };
			this.label21 = new Label { Location = new Point(96, 100), Size = new Size(340, 20) };
			this.progressPage.Controls.AddRange(new Control[] { this.label19, this.pictureBox2, this.label20, this.progressBar, this.label21 });

			this.errorProvider = new ErrorProvider(this.components);
			this.playTimer = new Timer(this.components) { Interval = 250 };
			this.openFileDialog = new OpenFileDialog { Multiselect = true };

			this.introPage.ShowFromNext += this.CheckCustomPacks;
			this.choosePage.ShowFromBack += this.SetPreviousPage;
			this.selectPackPage.ShowFromNext += this.LoadPackChoices;
			this.selectPackPage.ShowFromBack += this.SetChoosePagePrevious;
			this.selectPackPage.CloseFromNext += this.LoadPackSounds;
			this.namePage.ShowFromNext += this.DisableBackWhenEditing;
			this.namePage.ShowFromNext += this.nameTextBox_TextChanged;
			this.namePage.ShowFromNext += this.SetSoundsPageNext;
			this.namePage.CloseFromNext += this.BuildPackFileName;
			this.soundsPage.ShowFromNext += this.CheckPackName;
			this.soundsPage.CloseFromNext += this.StopOnPageClose;
			this.soundsPage.CloseFromBack += this.StopOnPageClose;
			this.soundsPage.CloseFromCancel += this.StopOnPageCancel;
			this.summaryPage.ShowFromNext += this.ShowSummary;
			this.summaryPage.CloseFromNext += this.CreatePack;
			this.progressPage.ShowFromNext += this.DisableBack;
			this.nameTextBox.TextChanged += this.nameTextBox_TextChanged;
			this.nameTextBox.Validating += this.nameTextBox_Validating;
			this.packComboBox.SelectedIndexChanged += this.packComboBox_SelectedIndexChanged;
			this.soundListBox.SelectedIndexChanged += this.soundListBox_SelectedIndexChanged;
			this.soundListBox.DoubleClick += this.soundListBox_DoubleClick;
			this.addButton.Click += this.addSoundButton_Click;
			this.browseButton.Click += this.browseButton_Click;
			this.editButton.Click += this.editButton_Click;
			this.removeButton.Click += this.removeButton_Click;
			this.listenButton.Click += this.listenButton_Click;
			this.playTimer.Tick += this.playTimer_Tick;
			this.Closing += this.BR_Closing;
			this.HelpRequested += this.BR_HelpRequested;

			this.Controls.Add(this.wizard);
			this.ClientSize = new Size(460, 300);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.HelpButton = true;
			this.Name = "BR";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
