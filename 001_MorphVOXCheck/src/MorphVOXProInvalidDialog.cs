/*
 * Warns that the installed product executable failed its identity check. The link opens a fixed
 * download page and OK closes the dialog, which the installer shows modally before aborting.
 */
using System;
using System.Windows.Forms;

namespace MorphVOXCheck
{
    public partial class MorphVOXProInvalidDialog : Form
    {
        public MorphVOXProInvalidDialog()
        {
            InitializeComponent();
        }

        private void linkUpdateMorphVOX_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MorphCheckUtil.LaunchBrowser(this, "http://www.zalridor.example/product/MorphVOX.aspx?adid=351");
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
