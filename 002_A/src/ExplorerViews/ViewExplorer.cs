/*
 * An empty user control used as a base view. It sets only its name and size, and its OnRefreshView
 * and OnClearView hooks do nothing until a subclass overrides them.
 */
namespace ExplorerViews
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ViewExplorer : UserControl
    {
        private IContainer components;

        public ViewExplorer()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "ViewExplorer";
            this.Size = new Size(0xf8, 0xe8);
        }

        /// <summary>
        /// Does nothing here, so callers can call it on any view without checking its type.
        /// </summary>
        public virtual void OnRefreshView()
        {
        }

        public virtual void OnClearView()
        {
        }
    }
}
