using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace A {
public class ParametricEqDialog : Form {
    private CheckBox ovrOnOffButton;
    private Label eqModelLabel;
    private Button radioButtonSave;
    private ComboBox eqModelFilter;
    private Button cancelButton;
    private PictureBox pictureBox1;
    private ToolTip toolTip1;
    private Button okButton;
    private GroupBox eqGroupBox;
    private ParametricEqControl eqControl;
    private IContainer components;
    
    public ParametricEqDialog() {
        InitializeComponent();
    }

    private void RadioButtonSave_Click(object sender, EventArgs e) {
        eqControl.Reset();
    }

    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ParametricEqDialog));
        ovrOnOffButton = new CheckBox();
        eqModelLabel = new Label();
        radioButtonSave = new Button();
        eqModelFilter = new ComboBox();
        cancelButton = new Button();
        pictureBox1 = new PictureBox();
        toolTip1 = new ToolTip(components);
        okButton = new Button();
        eqGroupBox = new GroupBox();
        eqControl = new ParametricEqControl();
        ((ISupportInitialize)pictureBox1).BeginInit();
        eqGroupBox.SuspendLayout();
        SuspendLayout();
        resources.ApplyResources(ovrOnOffButton, "ovrOnOffButton");
        ovrOnOffButton.Name = "ovrOnOffButton";
        toolTip1.SetToolTip(ovrOnOffButton, resources.GetString("ovrOnOffButton.ToolTip"));
        ovrOnOffButton.UseVisualStyleBackColor = true;
        resources.ApplyResources(eqModelLabel, "eqModelLabel");
        eqModelLabel.Name = "eqModelLabel";
        toolTip1.SetToolTip(eqModelLabel, resources.GetString("eqModelLabel.ToolTip"));
        resources.ApplyResources(radioButtonSave, "radioButtonSave");
        radioButtonSave.Name = "radioButtonSave";
        toolTip1.SetToolTip(radioButtonSave, resources.GetString("radioButtonSave.ToolTip"));
        radioButtonSave.UseVisualStyleBackColor = true;
        radioButtonSave.Click += RadioButtonSave_Click;
        resources.ApplyResources(eqModelFilter, "eqModelFilter");
        eqModelFilter.FormattingEnabled = true;
        eqModelFilter.Items.AddRange(new object[] {
            resources.GetString("eqModelFilter.Items"),
            resources.GetString("eqModelFilter.Items1")});
        eqModelFilter.Name = "eqModelFilter";
        toolTip1.SetToolTip(eqModelFilter, resources.GetString("eqModelFilter.ToolTip"));
        resources.ApplyResources(cancelButton, "Cancel");
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Name = "Cancel";
        toolTip1.SetToolTip(cancelButton, resources.GetString("Cancel.ToolTip"));
        resources.ApplyResources(pictureBox1, "pictureBox1");
        pictureBox1.Name = "pictureBox1";
        pictureBox1.TabStop = false;
        toolTip1.SetToolTip(pictureBox1, resources.GetString("pictureBox1.ToolTip"));
        resources.ApplyResources(okButton, "OK");
        okButton.DialogResult = DialogResult.OK;
        okButton.Name = "OK";
        toolTip1.SetToolTip(okButton, resources.GetString("OK.ToolTip"));
        resources.ApplyResources(eqGroupBox, "eqGroupBox");
        eqGroupBox.Controls.Add((Control)eqControl);
        eqGroupBox.Controls.Add((Control)ovrOnOffButton);
        eqGroupBox.Controls.Add((Control)eqModelLabel);
        eqGroupBox.Controls.Add((Control)radioButtonSave);
        eqGroupBox.Controls.Add((Control)eqModelFilter);
        eqGroupBox.FlatStyle = FlatStyle.System;
        eqGroupBox.Name = "eqGroupBox";
        eqGroupBox.TabStop = false;
        toolTip1.SetToolTip(eqGroupBox, resources.GetString("eqGroupBox.ToolTip"));
        resources.ApplyResources(eqControl, "nbMaster");
        eqControl.Active = false;
        eqControl.Name = "nbMaster";
        toolTip1.SetToolTip(eqControl, resources.GetString("nbMaster.ToolTip"));
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add((Control)cancelButton);
        Controls.Add((Control)pictureBox1);
        Controls.Add((Control)okButton);
        Controls.Add((Control)eqGroupBox);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ParametricEQDlg";
        ShowInTaskbar = false;
        SizeGripStyle = SizeGripStyle.Hide;
        toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
        ((ISupportInitialize)pictureBox1).EndInit();
        eqGroupBox.ResumeLayout(false);
        eqGroupBox.PerformLayout();
        ResumeLayout(false);
    }
    }
}
