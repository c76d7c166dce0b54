/*
 * A text box that shows the soft input panel whenever it gains focus, unless the shared blSIPShow
 * flag has been cleared.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WindowsCE.Win32;

namespace SDialer
{
    public class TextBoxSIP : TextBox
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Static, so clearing it turns off the automatic panel for every instance at once.
        /// </summary>
        public static bool blSIPShow = true;
        public TextBoxSIP()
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

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (blSIPShow)
                Windows.SipShowIM((int)Windows.SipStateFlags.Show);
        }
    }
}
