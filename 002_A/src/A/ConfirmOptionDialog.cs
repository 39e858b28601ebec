/*
 * Builds a fixed-size modal prompt with a message label, an option checkbox, and OK and Cancel
 * buttons; Enter and Escape trigger those buttons, whose DialogResult values close it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
 public class ConfirmOptionDialog : Form
 {
 private IContainer components;
 private Button okButton;
 private Button cancelButton;
 private CheckBox optionCheckBox;
 private Label messageLabel;
 public ConfirmOptionDialog()
 {
 InitializeComponent();
 }
 protected override void Dispose(bool disposing)
 {
 if(disposing)
 {
 if(components != null)
 {
 components.Dispose();
 }
 }
 base.Dispose(disposing);
 }
 private void InitializeComponent()
 {
 ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfirmOptionDialog));
 this.okButton = new Button();
 this.cancelButton = new Button();
 this.optionCheckBox = new CheckBox();
 this.messageLabel = new Label();
 this.SuspendLayout();
 resources.ApplyResources(this.okButton,SJ.MY(45114));
 this.okButton.DialogResult = DialogResult.OK;
 this.okButton.Name = SJ.MY(45114);
 this.okButton.UseVisualStyleBackColor = true;
 resources.ApplyResources(this.cancelButton,SJ.MY(45133));
 this.cancelButton.DialogResult = DialogResult.Cancel;
 this.cancelButton.Name = SJ.MY(45133);
 this.cancelButton.UseVisualStyleBackColor = true;
 resources.ApplyResources(this.optionCheckBox,SJ.MY(45150));
 this.optionCheckBox.Name = SJ.MY(45150);
 this.optionCheckBox.UseVisualStyleBackColor = true;
 resources.ApplyResources(this.messageLabel,SJ.MY(45173));
 this.messageLabel.FlatStyle = FlatStyle.System;
 this.messageLabel.Name = SJ.MY(45173);
 this.AcceptButton = okButton;
 this.CancelButton = cancelButton;
 resources.ApplyResources(this,SJ.MY(353));
 this.AutoScaleMode = AutoScaleMode.Font;
 this.Controls.Add(messageLabel);
 this.Controls.Add(optionCheckBox);
 this.Controls.Add(okButton);
 this.Controls.Add(cancelButton);
 this.FormBorderStyle = FormBorderStyle.FixedDialog;
 this.MaximizeBox = false;
 this.MinimizeBox = false;
 this.Name = SJ.MY(45198);
 this.ShowIcon = false;
 this.ShowInTaskbar = false;
 this.SizeGripStyle = SizeGripStyle.Hide;
 this.ResumeLayout(false);
 this.PerformLayout();
 }
 }
}
