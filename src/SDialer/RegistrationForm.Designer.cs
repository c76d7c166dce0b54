#pragma warning disable 1591

namespace SDialer
{
    partial class RegistrationForm
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lbOwner = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tbKey = new SDialer.TextBoxSIP();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.btRegistration = new System.Windows.Forms.Button();
			this.btCall = new System.Windows.Forms.Button();
			this.linkString1 = new SDialer.LinkString();
			this.label5 = new System.Windows.Forms.Label();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			// 
			// lbOwner
			// 
			resources.ApplyResources(this.lbOwner, "lbOwner");
			this.lbOwner.BackColor = System.Drawing.Color.White;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			// 
			// tbKey
			// 
			resources.ApplyResources(this.tbKey, "tbKey");
			// 
			// btRegistration
			// 
			resources.ApplyResources(this.btRegistration, "btRegistration");
			this.btRegistration.Click += new System.EventHandler(this.btRegistration_Click);
			// 
			// btCall
			// 
			resources.ApplyResources(this.btCall, "btCall");
			this.btCall.Click += new System.EventHandler(this.btCall_Click);
			// 
			// linkString1
			// 
			resources.ApplyResources(this.linkString1, "linkString1");
			this.linkString1.ForeColor = System.Drawing.SystemColors.Highlight;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.ForeColor = System.Drawing.Color.Blue;
			// 
			// RegistrationForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.linkString1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.btCall);
			this.Controls.Add(this.btRegistration);
			this.Controls.Add(this.tbKey);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.lbOwner);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;

        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbOwner;
        private System.Windows.Forms.Label label4;
        private TextBoxSIP tbKey;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private System.Windows.Forms.Button btRegistration;
        private System.Windows.Forms.Button btCall;
        private LinkString linkString1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.MainMenu mainMenu1;
    }
}
