namespace ImageButtons
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A picture that works as a button: it shows one of its images for its state (normal or
    /// checked; mouse away, over or pressed; disabled). Checked is only changed by its owner.
    /// AllowDrag lets the picture be dragged out as its image.
    /// </summary>
    public class ImageButton : PictureBox
    {
        private bool isChecked;
        private bool hover;
        private bool pressed;

        public bool AllowDrag { get; set; }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; ShowState(); }
        }

        public Image NormalLeaveImage { get; set; }
        public Image NormalEnterImage { get; set; }
        public Image NormalPressImage { get; set; }
        public Image NormalDisabledImage { get; set; }
        public Image CheckedLeaveImage { get; set; }
        public Image CheckedEnterImage { get; set; }
        public Image CheckedPressImage { get; set; }
        public Image CheckedDisabledImage { get; set; }

        private void ShowState()
        {
            Image image;
            if (!Enabled)
            {
                image = isChecked ? CheckedDisabledImage : NormalDisabledImage;
            }
            else if (pressed)
            {
                image = isChecked ? CheckedPressImage : NormalPressImage;
            }
            else if (hover)
            {
                image = isChecked ? CheckedEnterImage : NormalEnterImage;
            }
            else
            {
                image = isChecked ? CheckedLeaveImage : NormalLeaveImage;
            }
            if (image != null)
            {
                Image = image;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            ShowState();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            pressed = false;
            ShowState();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            ShowState();
            if (AllowDrag && Image != null)
            {
                DoDragDrop(Image, DragDropEffects.Copy);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            ShowState();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            ShowState();
            base.OnEnabledChanged(e);
        }
    }
}
