using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SDialer
{
    /// <summary>
    /// The settings dialog. SmartDialer fills its controls, shows it, and reads them back when
    /// DataChanged reports that the user confirmed. It is reused, so closing only hides it.
    /// </summary>
    public partial class Settings : Form
    {
        public delegate void EventHandler(object sender, EventArgs e);
        public event EventHandler DataChanged;

        public Settings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True for "First Last" order, false for "Last, First".
        /// </summary>
        public bool FirstLast
        {
            get { return rbFirstLast.Checked; }
            set
            {
                rbFirstLast.Checked = value;
                rbLastFirst.Checked = !value;
            }
        }

        public KBDINUSE Keyboard
        {
            get
            {
                if (rbKeybA.Checked)
                    return KBDINUSE.KEYB_A;
                if (rbKeybB.Checked)
                    return KBDINUSE.KEYB_B;
                return KBDINUSE.KEYB_AB;
            }
            set
            {
                rbKeybA.Checked = value == KBDINUSE.KEYB_A;
                rbKeybB.Checked = value == KBDINUSE.KEYB_B;
                rbKeybAB.Checked = value == KBDINUSE.KEYB_AB;
            }
        }

        private void checkBox1_CheckStateChanged(object sender, EventArgs e)
        {
            // The pulse length means something only while vibration is on.
            numericUpDown1.Enabled = checkBox1.Checked;
        }

        private void mnOK_Click(object sender, EventArgs e)
        {
            this.Hide();
            if (DataChanged != null)
                DataChanged(this, e);
        }

        private void mnCancel_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = true;
            this.Hide();
        }
    }
}
