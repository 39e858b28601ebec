/*
 * Runs the effects page: a tile board of effects from PostEffectsManager, with search, toggling
 * and one settings form at a time. Clicking or double-clicking an effect opens its form, owned by
 * the form from EventHub.Instance.RequestMW. An open form for the same effect is brought to front,
 * and one for another effect is replaced at the same position. Toggling flips the node's Checked
 * state and reports it through EventHub.Instance.RaiseCW.
 */
namespace A
{
    using ZalriDor.MorphGlue;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class EffectsPage : UserControl, IPage
    {
        private JY player;
        /// <summary>
        /// Holds the single open settings form, whose Tag identifies its effect; it may be closed
        /// or disposed, so uses check IsDisposed.
        /// </summary>
        private Form effectForm;
        private IContainer components;
        private Label headerLabel;
        private TileView effectBoard;
        private Label searchLabel;
        private RoundedPanel searchFrame;
        private TextBox searchTextBox;
        /// <summary>
        /// Position kept from a replaced form so that the next form opens in the same place;
        /// Point.Empty means centre instead.
        /// </summary>
        private Point lastFormLocation = Point.Empty;

        public EffectsPage(JY MY)
        {
            this.player = MY;
            this.SY();
        }

        /// <summary>
        /// The board is filled on load with an empty filter and scrolled to the selected item.
        /// </summary>
        private void OnControlLoad(object sender, EventArgs e)
        {
            PostEffectsManager.Instance.FillBoard(this.effectBoard, this.player, "");
            this.effectBoard.RecalcMaxWidth();
            this.effectBoard.FocusOnSelectedItem();
        }

        private bool OnEffectClick(object sender, TileNode node, bool play)
        {
            this.ShowEffectForm(node);

            return true;
        }

        /// <summary>
        /// A new form is built on every call and discarded if the open one already shows this
        /// effect.
        /// </summary>
        private void ShowEffectForm(TileNode node)
        {
            Form qh1 = PostEffectsManager.Instance.MY(node);

            if (effectForm != null)
            {
                if (true != effectForm.IsDisposed)
                {
                    if (effectForm.Tag == node.Tag)
                    {
                        this.effectForm.BringToFront();
                        qh1.Dispose();
                        return;
                    }
                    else
                    {
                        // The old position is kept before closing so the replacement appears where
                        // the user left it.
                        this.lastFormLocation = this.effectForm.Location;
                        this.effectForm.Close();
                        this.effectForm = null;

                        // console
                        Form form = EventHub.Instance.RequestMW();

                        // effect
                        this.effectForm = qh1;
                        this.effectForm.Tag = node.Tag;

                        if (Point.Empty != lastFormLocation)
                        {
                            this.effectForm.StartPosition = FormStartPosition.Manual;
                            this.effectForm.Location = lastFormLocation;
                        }
                        else
                        {
                            this.effectForm.StartPosition = FormStartPosition.Manual;
                            // Centres on the owner: owner at 100,100 sized 800x600 with a 300x200
                            // form gives 350,300.
                            this.effectForm.Location = new Point(form.Location.X + (form.Width / 2) - (this.effectForm.Width / 2)
                                                      , form.Location.Y + (form.Height / 2) - (this.effectForm.Height / 2));

                        }

                        this.effectForm.Show(form);

                        return;
                    }
                }
            }

            // effect
            qh1.Tag = node.Tag;

            // console
            Form form1 = EventHub.Instance.RequestMW();

            // A disposed earlier form still supplies its last location for the new one.
            if (null != effectForm)
            {
                qh1.StartPosition = FormStartPosition.Manual;
                qh1.Location = effectForm.Location;
            }
            else
            {
                qh1.StartPosition = FormStartPosition.Manual;
                qh1.Location = new Point(form1.Location.X + (form1.Width / 2) - (qh1.Width / 2)
                                                          , form1.Location.Y + (form1.Height / 2) - (qh1.Height / 2));
            }

            qh1.Show(form1);
            this.effectForm = qh1;
        }

        private bool OnEffectDoubleClick(object sender, TileNode node, bool play)
        {
            this.ShowEffectForm(node);

            return true;
        }

        /// <summary>
        /// Flips the first node whose Tag is the same object as tag, closes an open form that
        /// belongs to another effect, and reports the effect and its new state.
        /// </summary>
        private void OnEffectToggled(object sender, object tag)
        {
            bool found = false;

            foreach (TileNode folder in this.effectBoard.NativeItems)
            {
                foreach (TileNode item in folder.Nodes)
                {
                    if (item.Tag == tag)
                    {
                        item.Checked = !item.Checked;
                        this.Refresh();

                        if (this.effectForm != null && !effectForm.IsDisposed)
                        {
                            if (this.effectForm.Tag != item.Tag)
                            {
                                this.effectForm.Close();
                            }
                        }

                        // create a settings object for this effect
                        EffectType effect = (EffectType)item.Tag;

                        // The Tag is cast to EffectType, so every toggled node's Tag must be one.
                        EventHub.Instance.RaiseCW(effect, item.Checked);

                        found = true;
                    }

                    // Found stops both loops after the first match.
                    if (found) break;
                }

                if (found) break;
            }

            return;
        }

        private void OnEffectSelected(TileNode node)
        {
        }

        /// <summary>
        /// Rebuilds the board unfiltered for callers outside the page.
        /// </summary>
        public void MY()
        {
            PostEffectsManager.Instance.FillBoard(this.effectBoard, this.player, "");
            this.effectBoard.RecalcMaxWidth();
            this.effectBoard.Refresh();
        }

        #region SEARCH ROUTINES
        /// <summary>
        /// Every text change rebuilds the board filtered by the box text.
        /// </summary>
        private void OnSearchTextChanged(object sender, System.EventArgs e)
        {
            PostEffectsManager.Instance.FillBoard(this.effectBoard, this.player, searchTextBox.Text);
            this.effectBoard.RecalcMaxWidth();
            this.effectBoard.Refresh();
        }
        #endregion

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
