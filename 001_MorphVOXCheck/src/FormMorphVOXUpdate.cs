/*
 * Shows which add-on needs which minimum product version, and opens the download link in a browser
 * when the link is clicked; the installer shows it modally before aborting.
 */
using System;
using System.Windows.Forms;

namespace MorphVOXCheck
{
    public partial class FormMorphVOXUpdate : Form
    {
        public FormMorphVOXUpdate(string addOnName, string mvVersion)
        {
            InitializeComponent();
            labelAddon.Text = addOnName;
            labelMorphVOX.Text = "MorphVOX Version " + mvVersion;
        }

        private void linkToMorpVOX_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MorphCheckUtil.LaunchBrowser(this, linkToMorpVOX.Text);
        }
    }
}
