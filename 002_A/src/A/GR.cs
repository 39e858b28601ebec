using System;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
    /// <summary>
    /// Tells of a newer version that the update service answered: its number, its notes and the
    /// extra text, with a choice to keep checking automatically. Update answers Yes (MC then opens
    /// the download page), Close answers No.
    /// </summary>
    public class GR : Form
    {
        private Label versionLabel;
        private TextBox notesTextBox;
        private Label extraLabel;
        private CheckBox autoCheckBox;
        private Button updateButton;
        private Button closeButton;

        public GR()
        {
            this.InitializeComponent();
        }

        public string Version
        {
            get { return this.versionLabel.Tag as string; }
            set
            {
                this.versionLabel.Tag = value;
                this.versionLabel.Text = "Version " + value + " is available.";
            }
        }

        public string Notes
        {
            get { return this.notesTextBox.Text; }
            set { this.notesTextBox.Text = value; }
        }

        public string Extra
        {
            get { return this.extraLabel.Text; }
            set { this.extraLabel.Text = value; }
        }

        public bool CheckAutomatically
        {
            get { return this.autoCheckBox.Checked; }
            set { this.autoCheckBox.Checked = value; }
        }

        private void InitializeComponent()
        {
            this.versionLabel = new Label();
            this.notesTextBox = new TextBox();
            this.extraLabel = new Label();
            this.autoCheckBox = new CheckBox();
            this.updateButton = new Button();
            this.closeButton = new Button();
            this.SuspendLayout();
            this.versionLabel.Location = new Point(12, 12);
            this.versionLabel.Size = new Size(360, 20);
            this.versionLabel.Name = "versionLabel";
            this.notesTextBox.Location = new Point(12, 36);
            this.notesTextBox.Size = new Size(360, 120);
            this.notesTextBox.Multiline = true;
            this.notesTextBox.ReadOnly = true;
            this.notesTextBox.ScrollBars = ScrollBars.Vertical;
            this.notesTextBox.Name = "notesTextBox";
            this.extraLabel.Location = new Point(12, 162);
            this.extraLabel.Size = new Size(360, 20);
            this.extraLabel.Name = "extraLabel";
            this.autoCheckBox.Location = new Point(12, 188);
            this.autoCheckBox.Size = new Size(360, 20);
            this.autoCheckBox.Text = "Check for updates automatically";
            this.autoCheckBox.Name = "autoCheckBox";
            this.updateButton.Location = new Point(216, 216);
            this.updateButton.Size = new Size(75, 23);
            this.updateButton.Text = "Update";
            this.updateButton.DialogResult = DialogResult.Yes;
            this.updateButton.Name = "updateButton";
            this.closeButton.Location = new Point(297, 216);
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.Text = "Close";
            this.closeButton.DialogResult = DialogResult.No;
            this.closeButton.Name = "closeButton";
            this.AcceptButton = this.updateButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(384, 251);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.notesTextBox);
            this.Controls.Add(this.extraLabel);
            this.Controls.Add(this.autoCheckBox);
            this.Controls.Add(this.updateButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Application.ProductName;
            this.Name = "GR";
            this.ResumeLayout(false);
        }
    }
}
