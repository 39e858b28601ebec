namespace A
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class RCC : Button
    {
        private Color fillColor;
        private Brush fillBrush;
        private IContainer components;

        public RCC()
        {
            this.InitializeComponent();
            this.i_ = Color.Yellow;
        }

        public Color i_
        {
            get
            {
                return this.fillColor;
            }

            set
            {
                this.fillColor = value;
                if (this.fillBrush != null)
                {
                    this.fillBrush.Dispose();
                }

                this.fillBrush = new SolidBrush(this.fillColor);
                this.Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Rectangle e = this.ClientRectangle;
            e.Inflate(-5, -5);
            --e.Width;
            --e.Height;
            if (this.fillBrush == null)
            {
                this.fillBrush = new SolidBrush(Color.Yellow);
            }

            pe.Graphics.FillRectangle(this.fillBrush, e);
            pe.Graphics.DrawRectangle(Pens.Black, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (this.fillBrush != null)
            {
                this.fillBrush.Dispose();
                this.fillBrush = null;
            }

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
