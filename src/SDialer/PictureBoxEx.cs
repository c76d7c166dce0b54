/*
 * Scales the held image to fit the client area, keeps its aspect ratio and centres it. Assigning
 * Image disposes the previous image and repaints, and disposing the control disposes the current
 * one, so an image handed to the control must not be disposed or reused elsewhere.
 */
using System.Windows.Forms;
using System.Drawing;

using System.Runtime.InteropServices;  //adds marshalling for native structures and values for native functions

namespace SDialer
{
    public class PictureBoxEx : Control
    {
        private System.ComponentModel.Container components = null;

        private Image img = null;
        public new Image Image
        {
            get { return this.img; }
            set 
            {
                if (img != null)
                    img.Dispose();
                img = value;
                Invalidate();
            }

        }

        public PictureBoxEx()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The control owns its image.
                if (img != null)
                    img.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;


            if (img != null)
            {
                float iW = base.ClientSize.Width;
                float iH = base.ClientSize.Height;
                // Each component says how many times larger the image is than the client area on
                // that axis. For a 200x100 image in a 100x100 client, the ratios are 2 and 1.
                SizeF   szF       = new SizeF(img.Width / iW, img.Height / iH);

                // The axis with the smaller ratio is shrunk by the ratio of the two. In the
                // example, iH becomes 100 / 2 = 50, and the image is drawn at 100x50 with y = 25.
                // When the ratios are equal, the image fills the client area.
                if (szF.Height > szF.Width)
                    iW /= szF.Height / szF.Width;
                else if (szF.Height < szF.Width)
                    iH /= szF.Width / szF.Height;

                g.DrawImage(img,
                    new Rectangle((int)((base.ClientSize.Width - iW) / 2), (int)((base.ClientSize.Height - iH) / 2), (int)iW, (int)iH),
                    new Rectangle(0, 0, img.Width, img.Height),
                    GraphicsUnit.Pixel);
            }
            


            base.OnPaint(pe);
        }
        
    }
}
