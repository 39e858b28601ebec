/*
 * A panel that shows one child per index. Painting looks up the descendant named
 * PanelConstants.TAB_PREFIX followed by TabIndex plus one, makes it visible and brings it to the
 * front. Other children are not hidden, so the chosen one covers them only by z-order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZalriDor.VoiceMorph
{
    public class TabPanel : Panel
    {
        private int m_tabIndex = 0;

        #region Designer code

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        public TabPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This property shares its name with Control.TabIndex and hides it, so code that reaches
        /// the panel through a Control reference sets the focus order instead of the shown pane.
        /// </summary>
        [Category("Appearance"),
        Browsable(true),
        Description("Index of pane to view")]
        public int TabIndex
        {
            get
            {
                return m_tabIndex;
            }
            set
            {
                // Refresh repaints at once, and that repaint is when OnPaint picks the pane.
                m_tabIndex = value;
                this.Refresh();
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.Controls.Count >= m_tabIndex)
            {
                // Names are one-based: TabIndex 0 looks for TAB_PREFIX + "1", and TabIndex 2 looks
                // for TAB_PREFIX + "3". The search includes nested children, and if nothing
                // matches, no pane changes.
                int index = m_tabIndex + 1;
                string tabName = PanelConstants.TAB_PREFIX + index;
                Control[] ctrl = this.Controls.Find(tabName, true);
                if (ctrl.Length > 0)
                {
                    ctrl[0].Visible = true;
                    ctrl[0].BringToFront();
                }
            }
            base.OnPaint(pe);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
