/*
 * Shows a registration dialog that reads the device owner name, checks a typed key against the key
 * DeviceId derives from that name, and stores a match through SDRegistry. The two setters fill
 * private fields that the button handlers read later, and the form closes itself once it loses
 * activation.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using SDialer.Properties;

using OpenNETCF.Phone;

namespace SDialer
{
    public partial class RegistrationForm : Form
    {
        private string stOwner = "";
        private string stCallNum = "";

        public string OwnerName
        {
            set
            {
                stOwner = value;
                // An empty name leaves the label with its designer text, but stOwner still becomes
                // empty, which later blocks registration.
                if (value.Length > 0)
                {
                    lbOwner.Text = value;
                }
            }
        }

        public string CallNumber
        {
            set
            {
                stCallNum = value;
                if(value.Length == 0)
                {
                    btCall.Visible = false;
                }
                else
                {
                    btCall.Visible = true;
                    // The caption is the resource prefix followed by the number itself.
                    btCall.Text = Resources.String15 + value;
                }
            }
        }

        public RegistrationForm()
        {
            InitializeComponent();

            this.OwnerName = DeviceId.GetOwnerInformation().Trim();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // Switching to another window dismisses the dialog instead of leaving it open behind.
            this.Close();
        }

        private void btRegistration_Click(object sender, EventArgs e)
        {
            if (stOwner.Length == 0)
            {
                MessageBox.Show(Resources.String2, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            // An empty key field does nothing and shows no message.
            if (tbKey.Text.Length > 0)
            {
                // Plain string equality, so the comparison is exact and case-sensitive; only a
                // match is written to the registry.
                if (tbKey.Text == DeviceId.GetHandangoRegKey(stOwner))
                {
                    SDRegistry.RegistrationKey = tbKey.Text;
                    MessageBox.Show(Resources.String14, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                else
                    MessageBox.Show(Resources.String13, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        private void btCall_Click(object sender, EventArgs e)
        {
            if (stCallNum.Length == 0)
                return;

            OpenNETCF.Phone.Phone.MakeCall(stCallNum);
        }
    }
}
