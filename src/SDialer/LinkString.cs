/*
 * Draws its Text centred horizontally at the top edge. On any mouse press it launches the device's
 * browser executable with that Text as the argument, so the control acts as a tappable link.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WindowsCE.Win32;

namespace SDialer
{
    public class LinkString : System.Windows.Forms.Control
    {
        private System.ComponentModel.IContainer components;

        public LinkString()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        /// <summary>
        /// The brush is created per paint and disposed before the base class runs its paint
        /// handling.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            SolidBrush brush = new SolidBrush(this.ForeColor);
            SizeF size = pe.Graphics.MeasureString(this.Text, this.Font);
            pe.Graphics.DrawString(this.Text, this.Font, brush,
                (int)((this.ClientRectangle.Width - size.Width) / 2)
                ,0
                );
            brush.Dispose();
            base.OnPaint(pe);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Launches on mouse down rather than on click, after the base handling, using a fixed
            // path in the device's Windows folder.
            Windows.ProcessStart("\\Windows\\iexplore.exe", this.Text);
        }

    }
}
