/*
 * Shows one of three images as the control's BackgroundImage, switching it in the mouse overrides,
 * and draws the caption over it in OnPaint. The image fields and the caption are the only state.
 * The images must be set before the mouse events that read them, since a null field leaves the
 * control with no background.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALRONIX
{
    /// <summary>
    /// Image button of the skin: NormalImage at rest, MoveImage while the mouse is over it,
    /// DownImage while pressed, with Caption drawn on top.
    /// </summary>
    public class Button : Control
    {
        private Image normalImage;
        private Image moveImage;
        private Image downImage;
        private string caption = "";

        public Button()
        {
            // UserPaint with AllPaintingInWmPaint sends all drawing through the paint overrides,
            // and double buffering keeps the background swap from flickering.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Image NormalImage
        {
            get { return normalImage; }
            set
            {
                normalImage = value;
                // Only the rest image is shown at once; the move and down images wait for the next
                // mouse event.
                BackgroundImage = value;
            }
        }

        public Image MoveImage
        {
            get { return moveImage; }
            set { moveImage = value; }
        }

        public Image DownImage
        {
            get { return downImage; }
            set { downImage = value; }
        }

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                // Caption is drawn in OnPaint, not held in Text, so a change needs a repaint to
                // show.
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            BackgroundImage = moveImage;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            BackgroundImage = normalImage;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            BackgroundImage = downImage;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            BackgroundImage = moveImage;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // With default flags the caption sits at the top left of the client area.
            TextRenderer.DrawText(e.Graphics, caption, Font, ClientRectangle, ForeColor);
        }
    }
}
