using System;
using System.Windows.Forms;

namespace SDialer
{
    /// <summary>
    /// How the dialer is used, shown at start until the user clears "Show at start".
    /// </summary>
    public partial class Description : Form
    {
        public Description()
        {
            InitializeComponent();
            chbShowAtStart.Checked = SDRegistry.Description;
        }

        private void chbShowAtStart_CheckStateChanged(object sender, EventArgs e)
        {
            SDRegistry.Description = chbShowAtStart.Checked;
        }

        private void mnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
