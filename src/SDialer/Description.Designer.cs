namespace SDialer
{
    partial class Description
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnOK = new System.Windows.Forms.MenuItem();
            this.tbText = new System.Windows.Forms.TextBox();
            this.chbShowAtStart = new System.Windows.Forms.CheckBox();
            this.mainMenu1.MenuItems.Add(this.mnOK);
            // 
            // mnOK
            // 
            this.mnOK.Text = "OK";
            this.mnOK.Click += new System.EventHandler(this.mnOK_Click);
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(0, 0);
            this.tbText.Multiline = true;
            this.tbText.ReadOnly = true;
            this.tbText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbText.Size = new System.Drawing.Size(240, 266);
            this.tbText.TabStop = false;
            this.tbText.Text =
                "Type a name on the keypad: each key stands for its letters, so 5 then 6 finds " +
                "the contacts with a first, last or company name that has a word starting with " +
                "J, K or L followed by M, N or O. The keys then show only the letters that can " +
                "still follow. The clear key takes back the last key; on an empty display it " +
                "hides the dialer.\r\n\r\n" +
                "Tap a contact to show its name and first number; tap it again, or tap the " +
                "display, for its next number. The call key calls the number on the display: " +
                "the contact's, the typed digits, or the last call.\r\n\r\n" +
                "Hold a key down for more:\r\n" +
                "1 - settings\r\n" +
                "2 to 9 - hotkeys: a contact's number (the first hold keeps the number on the " +
                "display), a message, the program list or a new contact; 8 and 9 type * and #\r\n" +
                "0 - types +\r\n" +
                "clear key - starts the search again\r\n" +
                "call key - the call log\r\n" +
                "a contact - the contact's card";
            // 
            // chbShowAtStart
            // 
            this.chbShowAtStart.Location = new System.Drawing.Point(4, 270);
            this.chbShowAtStart.Size = new System.Drawing.Size(232, 22);
            this.chbShowAtStart.Text = "Show at start";
            this.chbShowAtStart.CheckStateChanged += new System.EventHandler(this.chbShowAtStart_CheckStateChanged);
            // 
            // Description
            // 
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.tbText);
            this.Controls.Add(this.chbShowAtStart);
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Description";
        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnOK;
        private System.Windows.Forms.TextBox tbText;
        private System.Windows.Forms.CheckBox chbShowAtStart;
    }
}
