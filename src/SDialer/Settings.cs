using System;
using System.Collections;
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

        // What the controls held when the dialog was shown or last confirmed. Cancel and closing
        // put it back, so changes that were not confirmed do not come back with the next showing.
        private Hashtable htShown = new Hashtable();

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
                KeepOrRestore(this, false);
        }

        private void KeepOrRestore(Control parent, bool restore)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is TextBox)
                {
                    if (restore) c.Text = (string)htShown[c];
                    else htShown[c] = c.Text;
                }
                else if (c is CheckBox)
                {
                    if (restore) ((CheckBox)c).Checked = (bool)htShown[c];
                    else htShown[c] = ((CheckBox)c).Checked;
                }
                else if (c is RadioButton)
                {
                    if (restore) ((RadioButton)c).Checked = (bool)htShown[c];
                    else htShown[c] = ((RadioButton)c).Checked;
                }
                else if (c is NumericUpDown)
                {
                    // The text too, as a typed value is taken only when the text is read.
                    if (restore)
                    {
                        ((NumericUpDown)c).Value = (decimal)htShown[c];
                        c.Text = htShown[c].ToString();
                    }
                    else htShown[c] = ((NumericUpDown)c).Value;
                }
                else
                    KeepOrRestore(c, restore);
            }
        }

        private void chbVibrate_CheckStateChanged(object sender, EventArgs e)
        {
            // The pulse length means something only while vibration is on.
            nudVibrateTime.Enabled = chbVibrate.Checked;
        }

        private void mnOK_Click(object sender, EventArgs e)
        {
            KeepOrRestore(this, false);
            this.Hide();
            if (DataChanged != null)
                DataChanged(this, e);
        }

        private void mnCancel_Click(object sender, EventArgs e)
        {
            KeepOrRestore(this, true);
            this.Hide();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = true;
            // Only a shown dialog has changes to drop; the program's exit closes it hidden.
            if (this.Visible) KeepOrRestore(this, true);
            this.Hide();
        }
    }
}
