namespace A
{
    using System.Drawing;
    using System.Windows.Forms;

    public partial class SI
    {
        /// <summary>
        /// Layout of the effects page: a title, the search box and the board of effects.
        /// </summary>
        private void SY()
        {
            this.components = new System.ComponentModel.Container();
            this.headerLabel = new Label();
            this.searchLabel = new Label();
            this.searchFrame = new RT();
            this.searchTextBox = new TextBox();
            this.effectBoard = new IV();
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
            this.effectBoard.Location = new Point(10, 36);
            this.effectBoard.Size = new Size(580, 425);
            this.effectBoard.ItemKeyEnter += this.OnEffectClick;
            this.effectBoard.ItemDoubleClick += this.OnEffectDoubleClick;
            this.effectBoard.TrackBarHover += this.OnEffectToggled;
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
    }
}
