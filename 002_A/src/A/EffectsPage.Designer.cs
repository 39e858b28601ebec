namespace A
{
    using System.Drawing;
    using System.Windows.Forms;

    public partial class EffectsPage
    {
        /// <summary>
        /// Layout of the effects page: a title, the search box and the board of effects.
        /// </summary>
        private void SY()
        {
            this.components = new System.ComponentModel.Container();
            this.headerLabel = new Label();
            this.searchLabel = new Label();
            this.searchFrame = new RoundedPanel();
            this.searchTextBox = new TextBox();
            this.effectBoard = new TileView();
            this.SuspendLayout();
            this.headerLabel.ForeColor = Color.Silver;
            this.headerLabel.Location = new Point(10, 8);
            this.headerLabel.Size = new Size(300, 20);
            this.headerLabel.Text = MorphVOXPro.MyResources.AFTER_EFFECTS;
            this.searchLabel.ForeColor = Color.Silver;
            this.searchLabel.Location = new Point(330, 8);
            this.searchLabel.Size = new Size(80, 20);
            this.searchLabel.Text = MorphVOXPro.MyResources.SEARCH_ITEMS;
            this.searchFrame.Location = new Point(410, 4);
            this.searchFrame.Size = new Size(180, 26);
            this.searchFrame.Controls.Add(this.searchTextBox);
            this.searchTextBox.BorderStyle = BorderStyle.None;
            this.searchTextBox.Location = new Point(6, 5);
            this.searchTextBox.Size = new Size(168, 16);
            this.searchTextBox.TextChanged += new System.EventHandler(this.OnSearchTextChanged);
            this.effectBoard.BackColor = Color.FromArgb(20, 20, 20);
            this.effectBoard.BackgroundColor = Color.Silver;
            this.effectBoard.ProductFont = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.effectBoard.ItemFont = new Font("Segoe UI", 9f);
            this.effectBoard.ItemWidth = 100;
            this.effectBoard.ItemHeight = 60;
            this.effectBoard.Location = new Point(10, 36);
            this.effectBoard.Size = new Size(580, 425);
            this.effectBoard.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.effectBoard.ItemKeyEnter += this.OnEffectClick;
            this.effectBoard.ItemDoubleClick += this.OnEffectDoubleClick;
            this.effectBoard.TrackBarHover += this.OnEffectToggled;
            // The top-left block of a tile shows and flips the effect's check mark.
            this.effectBoard.ShowCursorOverFrontBlock = true;
            this.effectBoard.DownButtonDisabled = CheckGlyph(false);
            this.effectBoard.ArrowPanImage = CheckGlyph(true);
            this.effectBoard.TrackBarMouseDown += this.OnEffectToggled;
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(this.searchLabel);
            this.Controls.Add(this.searchFrame);
            this.Controls.Add(this.effectBoard);
            this.BackColor = Color.FromArgb(20, 20, 20);
            this.Name = "effectsList";
            this.Size = new Size(600, 470);
            this.Load += new System.EventHandler(this.OnControlLoad);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The check mark of a tile: a filled green box when the effect is on, an empty grey one when off.
        /// </summary>
        private static Image CheckGlyph(bool on)
        {
            Bitmap glyph = new Bitmap(14, 14);
            using (Graphics g = Graphics.FromImage(glyph))
            {
                if (on)
                {
                    g.FillRectangle(Brushes.LimeGreen, 1, 1, 12, 12);
                }
                g.DrawRectangle(Pens.Gray, 1, 1, 12, 12);
            }
            return glyph;
        }
    }
}
