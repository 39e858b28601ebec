/*
 * Borderless modal prompt that asks for a name, with a rounded window region and OK and Cancel
 * buttons; UN returns the typed text. The OK button turns gray while the box is empty, and
 * clicking it then does not close the form, so DialogResult.OK is set only with non-empty text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace A{public partial class PB:Form{private
IContainer components;private TextBox nameTextBox;private Label promptLabel;private FK textBoxPanel;private QM
cancelButton;private QM okButton;private FK framePanel;public PB(){InitializeComponent();IntPtr roundRegion=CreateRoundRectRgn(0,0,
Width+1,Height+1,framePanel.UN+5,framePanel.UN+5);Region=Region.FromHrgn(roundRegion);Region.ReleaseHrgn(roundRegion);DisableOkButton();AllowTransparency=true;SetStyle(ControlStyles.SupportsTransparentBackColor,true);BackColor=Color.Transparent;}public string
UN{get{return nameTextBox.Text;}}private void OnTextChanged(object sender,EventArgs e){if(nameTextBox.Text!=
string.Empty){EnableOkButton();return;}DisableOkButton();}private void EnableOkButton(){okButton.ForeColor=Color.Green;}
/// <summary>
/// The OK colour is only a cue; OnOkClick checks the text again before closing. Cancel closes
/// without setting DialogResult itself.
/// </summary>
private void DisableOkButton(){okButton.ForeColor=Color.Gray;}private void OnOkClick(object sender,EventArgs e){if(nameTextBox.Text!=string.Empty){DialogResult=DialogResult.OK;Close();}}
private void OnCancelClick(object sender,EventArgs e){Close();}protected
override void Dispose(bool disposing){if(disposing){if(components!=null){components.Dispose();}}base.Dispose(disposing);
}private void InitializeComponent()
{ComponentResourceManager resources=new ComponentResourceManager(typeof(PB));cancelButton=new
QM();okButton=new QM();textBoxPanel=new FK();nameTextBox=new TextBox();promptLabel=new Label();framePanel=new FK();textBoxPanel.SuspendLayout();framePanel.SuspendLayout();SuspendLayout();resources.ApplyResources(cancelButton,
KD.UN(223));cancelButton.BorderColor=Color.FromArgb(80,80,80);cancelButton.BorderRoundSize=3;cancelButton.BorderThickness=
2;cancelButton.CheckBoxMode=false;cancelButton.UN=false;cancelButton.DialogResult=DialogResult.Cancel;cancelButton.ForeColor=Color.Silver;cancelButton.HighlightColor=Color.FromArgb(50,75,100);cancelButton.Name=KD.UN(223);cancelButton.PrimaryImage=null;cancelButton.SecondaryImage=
null;cancelButton.UseVisualStyleBackColor=true;cancelButton.Click+=new
EventHandler(OnCancelClick);resources.ApplyResources(okButton,KD.UN(242));okButton.BorderColor=Color.FromArgb(80,
80,80);okButton.BorderRoundSize=3;okButton.BorderThickness=2;okButton.CheckBoxMode=false;okButton.UN=false;okButton.ForeColor=
Color.Silver;okButton.HighlightColor=Color.FromArgb(50,75,100);okButton.Name=KD.UN(242);okButton.PrimaryImage=
null;okButton.SecondaryImage=null;okButton.UseVisualStyleBackColor=true;okButton.Click+=new EventHandler(OnOkClick);resources.ApplyResources(textBoxPanel,
KD.UN(74878));textBoxPanel.UN=Color.FromArgb(40,40,40);textBoxPanel.Controls.Add(nameTextBox);textBoxPanel.UN=4;textBoxPanel.NN=
Color.FromArgb(60,60,60);textBoxPanel.Name=KD.UN(74878);resources.ApplyResources(nameTextBox,KD.UN(74915));nameTextBox.BackColor=Color.FromArgb(40,40,40);nameTextBox.BorderStyle=BorderStyle.None;nameTextBox.ForeColor=
Color.Silver;nameTextBox.Name=KD.UN(74915);nameTextBox.TextChanged+=new EventHandler(OnTextChanged);resources.ApplyResources(promptLabel,KD.UN(74942));promptLabel.ForeColor=
Color.FromArgb(224,224,224);promptLabel.Name=KD.UN(74942);resources.ApplyResources(framePanel,KD.UN(74969));framePanel.UN=Color.Black;framePanel.Controls.Add(cancelButton);framePanel.Controls.Add(okButton);framePanel.Controls.Add(promptLabel);
framePanel.Controls.Add(textBoxPanel);framePanel.UN=6;framePanel.NN=Color.FromArgb(64,64,64);framePanel.Name=KD.UN(74969);AcceptButton=okButton;resources.ApplyResources(this,KD.UN(466));AutoScaleMode
=AutoScaleMode.Font;BackColor=Color.FromArgb(30,30,30);CancelButton=cancelButton;Controls.Add(framePanel);FormBorderStyle=FormBorderStyle.None;Name=KD.UN(74994);ShowInTaskbar
=false;textBoxPanel.ResumeLayout(false);textBoxPanel.PerformLayout();framePanel.ResumeLayout(false);framePanel.PerformLayout();ResumeLayout(false);}}}
