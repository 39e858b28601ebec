using System.Drawing;
using System.Windows.Forms;

namespace A
{
    public partial class NewVoiceWizard
    {
        /// <summary>
        /// The new-alias wizard: intro, alias name and picture, the recorded phrase, finish.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.wizard = new Wizard();
            this.introPage = new WizardPage();
            this.aliasPage = new WizardPage();
            this.phrasePage = new WizardPage();
            this.finishPage = new WizardPage();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pictureBox3 = new PictureBox();
            this.pictureBox4 = new PictureBox();
            this.aliasPicture = new PictureBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.label9 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.label13 = new Label();
            this.label14 = new Label();
            this.label15 = new Label();
            this.label16 = new Label();
            this.label17 = new Label();
            this.phraseLabel = new Label();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.groupBox3 = new GroupBox();
            this.aliasTextBox = new TextBox();
            this.browseButton = new Button();
            this.recordButton = new Button();
            this.playButton = new Button();
            this.levelMeter = new LevelMeterControl();
            this.imageFileDialog = new OpenFileDialog();
            this.recordTimer = new System.Timers.Timer();
            this.playTimer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.recordTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.playTimer)).BeginInit();
            this.SuspendLayout();
            //
            // introPage
            //
            this.pictureBox1.Location = new Point(8, 8);
            this.pictureBox1.Size = new Size(120, 240);
            this.label1.Location = new Point(140, 12);
            this.label1.Size = new Size(320, 24);
            this.label2.Location = new Point(140, 44);
            this.label2.Size = new Size(320, 60);
            this.label3.Location = new Point(140, 112);
            this.label3.Size = new Size(320, 60);
            this.introPage.Controls.AddRange(new Control[] { this.pictureBox1, this.label1, this.label2, this.label3 });
            //
            // aliasPage
            //
            this.pictureBox2.Location = new Point(8, 8);
            this.pictureBox2.Size = new Size(48, 48);
            this.label4.Location = new Point(64, 12);
            this.label4.Size = new Size(400, 24);
            this.label5.Location = new Point(64, 36);
            this.label5.Size = new Size(400, 24);
            this.label7.Location = new Point(12, 22);
            this.label7.Size = new Size(80, 20);
            this.label7.Text = MorphVOXPro.MyResources.ALIAS;
            this.aliasTextBox.Location = new Point(96, 20);
            this.aliasTextBox.Size = new Size(280, 20);
            this.aliasTextBox.TextChanged += new System.EventHandler(this.AliasTextChanged);
            this.groupBox1.Location = new Point(8, 64);
            this.groupBox1.Size = new Size(456, 56);
            this.groupBox1.Controls.AddRange(new Control[] { this.label7, this.aliasTextBox });
            this.label8.Location = new Point(12, 22);
            this.label8.Size = new Size(260, 40);
            this.browseButton.Location = new Point(12, 68);
            this.browseButton.Size = new Size(90, 23);
            this.browseButton.Text = "...";
            this.browseButton.Click += new System.EventHandler(this.BrowseImageClick);
            this.aliasPicture.Location = new Point(8, 16);
            this.aliasPicture.Size = new Size(96, 72);
            this.aliasPicture.SizeMode = PictureBoxSizeMode.Zoom;
            this.groupBox3.Location = new Point(320, 14);
            this.groupBox3.Size = new Size(112, 96);
            this.groupBox3.Controls.Add(this.aliasPicture);
            this.groupBox2.Location = new Point(8, 128);
            this.groupBox2.Size = new Size(456, 120);
            this.groupBox2.Controls.AddRange(new Control[] { this.label8, this.browseButton, this.groupBox3 });
            this.label6.Location = new Point(8, 256);
            this.label6.Size = new Size(456, 24);
            this.aliasPage.Controls.AddRange(new Control[] { this.pictureBox2, this.label4, this.label5, this.groupBox1, this.groupBox2, this.label6 });
            this.aliasPage.ShowFromNext += new System.EventHandler(this.AliasPageShown);
            this.aliasPage.Enter += new System.EventHandler(this.AliasPageEnter);
            this.aliasPage.Validating += new System.ComponentModel.CancelEventHandler(this.AliasPageValidating);
            this.aliasPage.CloseFromNext += new PageEventHandler(this.AliasPageNext);
            //
            // phrasePage
            //
            this.pictureBox3.Location = new Point(8, 8);
            this.pictureBox3.Size = new Size(48, 48);
            this.label9.Location = new Point(64, 12);
            this.label9.Size = new Size(400, 24);
            this.label10.Location = new Point(64, 36);
            this.label10.Size = new Size(400, 24);
            this.label11.Location = new Point(8, 68);
            this.label11.Size = new Size(456, 20);
            this.label11.Text = MorphVOXPro.MyResources.VD_READPHRASE;
            this.phraseLabel.Location = new Point(8, 92);
            this.phraseLabel.Size = new Size(456, 48);
            this.phraseLabel.Text = MorphVOXPro.MyResources.VD_PHRASE;
            this.label12.Location = new Point(8, 148);
            this.label12.Size = new Size(456, 20);
            this.label12.Text = MorphVOXPro.MyResources.CLICK_RECORD;
            this.recordButton.Location = new Point(8, 176);
            this.recordButton.Size = new Size(90, 23);
            this.recordButton.Text = MorphVOXPro.MyResources.RECORD;
            this.recordButton.Click += new System.EventHandler(this.RecordPhraseClick);
            this.playButton.Location = new Point(104, 176);
            this.playButton.Size = new Size(90, 23);
            this.playButton.Text = MorphVOXPro.MyResources.PLAY;
            this.playButton.Enabled = false;
            this.playButton.Click += new System.EventHandler(this.PlayPhraseClick);
            this.levelMeter.Location = new Point(8, 208);
            this.levelMeter.Size = new Size(456, 16);
            this.levelMeter.Maximum = 32000f;
            this.label13.Location = new Point(8, 232);
            this.label13.Size = new Size(456, 40);
            this.phrasePage.Controls.AddRange(new Control[] { this.pictureBox3, this.label9, this.label10, this.label11, this.phraseLabel, this.label12, this.recordButton, this.playButton, this.levelMeter, this.label13 });
            this.phrasePage.Validating += new System.ComponentModel.CancelEventHandler(this.PhrasePageValidating);
            this.phrasePage.CloseFromNext += new PageEventHandler(this.PhrasePageLeave);
            //
            // finishPage
            //
            this.pictureBox4.Location = new Point(8, 8);
            this.pictureBox4.Size = new Size(120, 240);
            this.label14.Location = new Point(140, 12);
            this.label14.Size = new Size(320, 24);
            this.label15.Location = new Point(140, 44);
            this.label15.Size = new Size(320, 40);
            this.label16.Location = new Point(140, 92);
            this.label16.Size = new Size(320, 40);
            this.label17.Location = new Point(140, 140);
            this.label17.Size = new Size(320, 40);
            this.finishPage.IsFinishPage = true;
            this.finishPage.Controls.AddRange(new Control[] { this.pictureBox4, this.label14, this.label15, this.label16, this.label17 });
            this.finishPage.ShowFromNext += new System.EventHandler(this.ConfirmPageShown);
            //
            // wizard
            //
            this.wizard.Dock = DockStyle.Fill;
            this.wizard.Pages.AddRange(new WizardPage[] { this.introPage, this.aliasPage, this.phrasePage, this.finishPage });
            //
            // timers (System.Timers: they tick on a pool thread)
            //
            this.recordTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.RecordTimerElapsed);
            this.playTimer.AutoReset = false;
            this.playTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.PlayTimerElapsed);
            this.imageFileDialog.Filter = "Images|*.bmp;*.jpg;*.jpeg;*.png;*.gif";
            //
            // NewVoiceWizard
            //
            this.ClientSize = new Size(480, 340);
            this.Controls.Add(this.wizard);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TU";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = MorphVOXPro.MyResources.ALIAS;
            this.HelpRequested += new HelpEventHandler(this.FormHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.recordTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.playTimer)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
