/*
 * Shows a borderless modal dialog in place of the standard message box. The constructor fills in
 * the caption and text and sets up one or two buttons from a MessageBoxButtons value. The UN
 * overloads build the dialog and run ShowDialog. The click handlers turn a button press back into
 * a DialogResult, and the Shown handler applies the requested default button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MorphGlue;
using ZalriDor.VoiceMorph;
namespace A
{
    public class MessageBoxForm : Form
    {
        /// <summary>
        /// Both click handlers read this to choose between reporting Yes/No and OK/Cancel.
        /// </summary>
        private MessageBoxButtons messageButtons;
        /// <summary>
        /// Read only once, when the form is first shown; only Button1 moves the Enter key to the
        /// first button.
        /// </summary>
        private MessageBoxDefaultButton messageDefaultButton;
        private IContainer components;
        private Label titleLabel;
        private Button okButton;
        private Button cancelButton;
        private Label messageLabel;
        public MessageBoxForm( string caption, string text, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton )
        {
            InitializeComponent();
            titleLabel.Text = caption;
            // Every occurrence of the KD.UN(9831) string becomes Environment.NewLine; text must
            // not be null because Replace is called on it.
            messageLabel.Text = text.Replace( KD.UN( 9831 ), Environment.NewLine );
            messageDefaultButton = defaultButton;
            messageButtons = buttons;
            // OK hides the second button and centers the first, and YesNo relabels both buttons.
            // Any other value, such as OKCancel, keeps both buttons with the texts applied from
            // resources in InitializeComponent.
            switch ( buttons )
            {
                case MessageBoxButtons.OK:
                    cancelButton.Visible = false;
                    CenterButton( okButton );
                    break;
                default:
                    if ( buttons != MessageBoxButtons.YesNo )
                        break;
                    cancelButton.Text = MorphVOXPro.MyResources.NO;
                    okButton.Text = MorphVOXPro.MyResources.YES;
                    break;
            }
        }
        private void CenterButton( Button button )
        {
            int x = base.Location.X + base.Width / 2 - button.Size.Width / 2;
            button.Location = new Point( x, button.Location.Y );
        }
        public static DialogResult UN( IWin32Window owner, string text )
        {
            // Has no caption, and the dialog is always made topmost.
            return new MessageBoxForm( string.Empty, text, MessageBoxButtons.OK, MessageBoxDefaultButton.Button2 )
            {
                TopMost = true,
                TopLevel = true
            }.ShowDialog( owner );
        }
        public static DialogResult UN( IWin32Window owner, string text, string caption )
        {
            MessageBoxForm box = new MessageBoxForm( caption, text, MessageBoxButtons.OK, MessageBoxDefaultButton.Button2 );
            // The dialog is made topmost only when there is no owner; with an owner, ShowDialog
            // ties it to that window instead.
            if ( owner == null )
            {
                box.TopMost = true;
                box.TopLevel = true;
            }
            return box.ShowDialog( owner );
        }
        public static DialogResult UN( IWin32Window owner, string text, string caption, MessageBoxButtons buttons )
        {
            return new MessageBoxForm( caption, text, buttons, MessageBoxDefaultButton.Button2 )
            {
                TopMost = true,
                TopLevel = true
            }.ShowDialog( owner );
        }
        public static DialogResult UN( IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return new MessageBoxForm( caption, text, buttons, MessageBoxDefaultButton.Button2 )
            {
                TopMost = true,
                TopLevel = true
            }.ShowDialog( owner );
        }
        /// <summary>
        /// Only this overload passes the caller's default button through; the others pass Button2,
        /// which leaves Enter on the second button.
        /// </summary>
        public static DialogResult UN( IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options )
        {
            return new MessageBoxForm( caption, text, buttons, defaultButton )
            {
                TopMost = true,
                TopLevel = true
            }.ShowDialog( owner );
        }
        private void CancelButtonClick( object sender, EventArgs e )
        {
            // For YesNo the second button answers No; for every other layout it answers Cancel,
            // the same value the button already carries.
            if ( messageButtons == MessageBoxButtons.YesNo )
            {
                base.DialogResult = DialogResult.No;
                return;
            }
            base.DialogResult = DialogResult.Cancel;
        }
        private void OkButtonClick( object sender, EventArgs e )
        {
            // For YesNo the first button reports Yes in place of the OK set on it in
            // InitializeComponent.
            if ( messageButtons == MessageBoxButtons.YesNo )
            {
                base.DialogResult = DialogResult.Yes;
                return;
            }
            base.DialogResult = DialogResult.OK;
        }
        private void FormShown( object sender, EventArgs e )
        {
            // InitializeComponent makes the second button the AcceptButton, so Enter triggers it
            // unless Button1 was asked for. Focus is set here, after the form is shown, because a
            // control on a hidden form cannot take focus.
            if ( messageDefaultButton != MessageBoxDefaultButton.Button1 )
                return;
            base.AcceptButton = okButton;
            okButton.Focus();
        }
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Sizes, positions and texts come from the form's resources under the KD.UN names, which
        /// also serve as control names. CancelButton maps Escape to the second button.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager( typeof( MessageBoxForm ) );
            titleLabel = new Label();
            okButton = new Button();
            cancelButton = new Button();
            messageLabel = new Label();
            base.SuspendLayout();
            componentResourceManager.ApplyResources( titleLabel, KD.UN( 432 ) );
            titleLabel.Name = KD.UN( 432 );
            componentResourceManager.ApplyResources( okButton, KD.UN( 242 ) );
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = KD.UN( 242 );
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButtonClick;
            componentResourceManager.ApplyResources( cancelButton, KD.UN( 223 ) );
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = KD.UN( 223 );
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButtonClick;
            componentResourceManager.ApplyResources( messageLabel, KD.UN( 66533 ) );
            messageLabel.Name = KD.UN( 66533 );
            base.AcceptButton = cancelButton;
            componentResourceManager.ApplyResources( this, KD.UN( 466 ) );
            base.AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.DimGray;
            base.CancelButton = cancelButton;
            base.ControlBox = false;
            Controls.Add( messageLabel );
            Controls.Add( cancelButton );
            Controls.Add( okButton );
            Controls.Add( titleLabel );
            ForeColor = Color.White;
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = KD.UN( 66548 );
            base.ShowIcon = false;
            base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            base.Shown += FormShown;
            base.ResumeLayout( false );
        }
    }
}
