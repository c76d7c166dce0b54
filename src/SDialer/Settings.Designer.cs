namespace SDialer
{
    partial class Settings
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
            this.mnCancel = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabKeys = new System.Windows.Forms.TabPage();
            this.tabView = new System.Windows.Forms.TabPage();
            this.tabCalls = new System.Windows.Forms.TabPage();
            this.pnKeys = new System.Windows.Forms.Panel();
            this.lbLang = new System.Windows.Forms.Label();
            this.textBoxLang1 = new System.Windows.Forms.TextBox();
            this.textBoxLang2 = new System.Windows.Forms.TextBox();
            this.lbKey1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBoxAlt1 = new System.Windows.Forms.TextBox();
            this.lbKey2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBoxAlt2 = new System.Windows.Forms.TextBox();
            this.lbKey3 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBoxAlt3 = new System.Windows.Forms.TextBox();
            this.lbKey4 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBoxAlt4 = new System.Windows.Forms.TextBox();
            this.lbKey5 = new System.Windows.Forms.Label();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.textBoxAlt5 = new System.Windows.Forms.TextBox();
            this.lbKey6 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.textBoxAlt6 = new System.Windows.Forms.TextBox();
            this.lbKey7 = new System.Windows.Forms.Label();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.textBoxAlt7 = new System.Windows.Forms.TextBox();
            this.lbKey8 = new System.Windows.Forms.Label();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.textBoxAlt8 = new System.Windows.Forms.TextBox();
            this.lbKey9 = new System.Windows.Forms.Label();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.textBoxAlt9 = new System.Windows.Forms.TextBox();
            this.lbKey10 = new System.Windows.Forms.Label();
            this.textBox10 = new System.Windows.Forms.TextBox();
            this.textBoxAlt10 = new System.Windows.Forms.TextBox();
            this.lbKeyboard = new System.Windows.Forms.Label();
            this.rbKeybA = new System.Windows.Forms.RadioButton();
            this.rbKeybB = new System.Windows.Forms.RadioButton();
            this.rbKeybAB = new System.Windows.Forms.RadioButton();
            this.pnOrder = new System.Windows.Forms.Panel();
            this.lbOrder = new System.Windows.Forms.Label();
            this.rbFirstLast = new System.Windows.Forms.RadioButton();
            this.rbLastFirst = new System.Windows.Forms.RadioButton();
            this.chbLeftHand = new System.Windows.Forms.CheckBox();
            this.chbKeybAutoScale = new System.Windows.Forms.CheckBox();
            this.chbPicture = new System.Windows.Forms.CheckBox();
            this.chbScrollLongText = new System.Windows.Forms.CheckBox();
            this.chbSearchAtBeginOfWord = new System.Windows.Forms.CheckBox();
            this.chbSkipEmpty = new System.Windows.Forms.CheckBox();
            this.chbSkipFaxes = new System.Windows.Forms.CheckBox();
            this.chbEnableEdit = new System.Windows.Forms.CheckBox();
            this.chbVibrate = new System.Windows.Forms.CheckBox();
            this.chbInformOnConnection = new System.Windows.Forms.CheckBox();
            this.chbSuspendAfterTalk = new System.Windows.Forms.CheckBox();
            this.chbUseGreenKey = new System.Windows.Forms.CheckBox();
            this.chbLoadOnStartup = new System.Windows.Forms.CheckBox();
            this.lbPulse = new System.Windows.Forms.Label();
            this.nudVibrateTime = new System.Windows.Forms.NumericUpDown();
            this.mainMenu1.MenuItems.Add(this.mnOK);
            this.mainMenu1.MenuItems.Add(this.mnCancel);
            // 
            // mnOK
            // 
            this.mnOK.Text = "OK";
            this.mnOK.Click += new System.EventHandler(this.mnOK_Click);
            // 
            // mnCancel
            // 
            this.mnCancel.Text = "Cancel";
            this.mnCancel.Click += new System.EventHandler(this.mnCancel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabKeys);
            this.tabControl1.Controls.Add(this.tabView);
            this.tabControl1.Controls.Add(this.tabCalls);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Size = new System.Drawing.Size(240, 294);
            // 
            // tabKeys
            // 
            this.tabKeys.Controls.Add(this.pnKeys);
            this.tabKeys.Text = "Keys";
            // 
            // pnKeys
            // 
            this.pnKeys.AutoScroll = true;
            this.pnKeys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnKeys.Controls.Add(this.lbLang);
            this.pnKeys.Controls.Add(this.textBoxLang1);
            this.pnKeys.Controls.Add(this.textBoxLang2);
            this.pnKeys.Controls.Add(this.lbKey1);
            this.pnKeys.Controls.Add(this.textBox1);
            this.pnKeys.Controls.Add(this.textBoxAlt1);
            this.pnKeys.Controls.Add(this.lbKey2);
            this.pnKeys.Controls.Add(this.textBox2);
            this.pnKeys.Controls.Add(this.textBoxAlt2);
            this.pnKeys.Controls.Add(this.lbKey3);
            this.pnKeys.Controls.Add(this.textBox3);
            this.pnKeys.Controls.Add(this.textBoxAlt3);
            this.pnKeys.Controls.Add(this.lbKey4);
            this.pnKeys.Controls.Add(this.textBox4);
            this.pnKeys.Controls.Add(this.textBoxAlt4);
            this.pnKeys.Controls.Add(this.lbKey5);
            this.pnKeys.Controls.Add(this.textBox5);
            this.pnKeys.Controls.Add(this.textBoxAlt5);
            this.pnKeys.Controls.Add(this.lbKey6);
            this.pnKeys.Controls.Add(this.textBox6);
            this.pnKeys.Controls.Add(this.textBoxAlt6);
            this.pnKeys.Controls.Add(this.lbKey7);
            this.pnKeys.Controls.Add(this.textBox7);
            this.pnKeys.Controls.Add(this.textBoxAlt7);
            this.pnKeys.Controls.Add(this.lbKey8);
            this.pnKeys.Controls.Add(this.textBox8);
            this.pnKeys.Controls.Add(this.textBoxAlt8);
            this.pnKeys.Controls.Add(this.lbKey9);
            this.pnKeys.Controls.Add(this.textBox9);
            this.pnKeys.Controls.Add(this.textBoxAlt9);
            this.pnKeys.Controls.Add(this.lbKey10);
            this.pnKeys.Controls.Add(this.textBox10);
            this.pnKeys.Controls.Add(this.textBoxAlt10);
            this.pnKeys.Controls.Add(this.lbKeyboard);
            this.pnKeys.Controls.Add(this.rbKeybA);
            this.pnKeys.Controls.Add(this.rbKeybB);
            this.pnKeys.Controls.Add(this.rbKeybAB);
            // 
            // lbLang
            // 
            this.lbLang.Location = new System.Drawing.Point(4, 6);
            this.lbLang.Size = new System.Drawing.Size(40, 20);
            this.lbLang.Text = "Row";
            // 
            // textBoxLang1
            // 
            this.textBoxLang1.Location = new System.Drawing.Point(48, 4);
            this.textBoxLang1.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxLang2
            // 
            this.textBoxLang2.Location = new System.Drawing.Point(132, 4);
            this.textBoxLang2.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey1
            // 
            this.lbKey1.Location = new System.Drawing.Point(4, 32);
            this.lbKey1.Size = new System.Drawing.Size(40, 20);
            this.lbKey1.Text = "Key 1";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(48, 30);
            this.textBox1.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt1
            // 
            this.textBoxAlt1.Location = new System.Drawing.Point(132, 30);
            this.textBoxAlt1.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey2
            // 
            this.lbKey2.Location = new System.Drawing.Point(4, 57);
            this.lbKey2.Size = new System.Drawing.Size(40, 20);
            this.lbKey2.Text = "Key 2";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(48, 55);
            this.textBox2.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt2
            // 
            this.textBoxAlt2.Location = new System.Drawing.Point(132, 55);
            this.textBoxAlt2.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey3
            // 
            this.lbKey3.Location = new System.Drawing.Point(4, 82);
            this.lbKey3.Size = new System.Drawing.Size(40, 20);
            this.lbKey3.Text = "Key 3";
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(48, 80);
            this.textBox3.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt3
            // 
            this.textBoxAlt3.Location = new System.Drawing.Point(132, 80);
            this.textBoxAlt3.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey4
            // 
            this.lbKey4.Location = new System.Drawing.Point(4, 107);
            this.lbKey4.Size = new System.Drawing.Size(40, 20);
            this.lbKey4.Text = "Key 4";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(48, 105);
            this.textBox4.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt4
            // 
            this.textBoxAlt4.Location = new System.Drawing.Point(132, 105);
            this.textBoxAlt4.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey5
            // 
            this.lbKey5.Location = new System.Drawing.Point(4, 132);
            this.lbKey5.Size = new System.Drawing.Size(40, 20);
            this.lbKey5.Text = "Key 5";
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(48, 130);
            this.textBox5.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt5
            // 
            this.textBoxAlt5.Location = new System.Drawing.Point(132, 130);
            this.textBoxAlt5.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey6
            // 
            this.lbKey6.Location = new System.Drawing.Point(4, 157);
            this.lbKey6.Size = new System.Drawing.Size(40, 20);
            this.lbKey6.Text = "Key 6";
            // 
            // textBox6
            // 
            this.textBox6.Location = new System.Drawing.Point(48, 155);
            this.textBox6.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt6
            // 
            this.textBoxAlt6.Location = new System.Drawing.Point(132, 155);
            this.textBoxAlt6.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey7
            // 
            this.lbKey7.Location = new System.Drawing.Point(4, 182);
            this.lbKey7.Size = new System.Drawing.Size(40, 20);
            this.lbKey7.Text = "Key 7";
            // 
            // textBox7
            // 
            this.textBox7.Location = new System.Drawing.Point(48, 180);
            this.textBox7.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt7
            // 
            this.textBoxAlt7.Location = new System.Drawing.Point(132, 180);
            this.textBoxAlt7.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey8
            // 
            this.lbKey8.Location = new System.Drawing.Point(4, 207);
            this.lbKey8.Size = new System.Drawing.Size(40, 20);
            this.lbKey8.Text = "Key 8";
            // 
            // textBox8
            // 
            this.textBox8.Location = new System.Drawing.Point(48, 205);
            this.textBox8.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt8
            // 
            this.textBoxAlt8.Location = new System.Drawing.Point(132, 205);
            this.textBoxAlt8.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey9
            // 
            this.lbKey9.Location = new System.Drawing.Point(4, 232);
            this.lbKey9.Size = new System.Drawing.Size(40, 20);
            this.lbKey9.Text = "Key 9";
            // 
            // textBox9
            // 
            this.textBox9.Location = new System.Drawing.Point(48, 230);
            this.textBox9.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt9
            // 
            this.textBoxAlt9.Location = new System.Drawing.Point(132, 230);
            this.textBoxAlt9.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKey10
            // 
            this.lbKey10.Location = new System.Drawing.Point(4, 257);
            this.lbKey10.Size = new System.Drawing.Size(40, 20);
            this.lbKey10.Text = "Key 0";
            // 
            // textBox10
            // 
            this.textBox10.Location = new System.Drawing.Point(48, 255);
            this.textBox10.Size = new System.Drawing.Size(80, 21);
            // 
            // textBoxAlt10
            // 
            this.textBoxAlt10.Location = new System.Drawing.Point(132, 255);
            this.textBoxAlt10.Size = new System.Drawing.Size(80, 21);
            // 
            // lbKeyboard
            // 
            this.lbKeyboard.Location = new System.Drawing.Point(4, 284);
            this.lbKeyboard.Size = new System.Drawing.Size(208, 20);
            this.lbKeyboard.Text = "Keys search with";
            // 
            // rbKeybA
            // 
            this.rbKeybA.Location = new System.Drawing.Point(4, 306);
            this.rbKeybA.Size = new System.Drawing.Size(208, 20);
            this.rbKeybA.Text = "the first row";
            // 
            // rbKeybB
            // 
            this.rbKeybB.Location = new System.Drawing.Point(4, 328);
            this.rbKeybB.Size = new System.Drawing.Size(208, 20);
            this.rbKeybB.Text = "the second row";
            // 
            // rbKeybAB
            // 
            this.rbKeybAB.Location = new System.Drawing.Point(4, 350);
            this.rbKeybAB.Size = new System.Drawing.Size(208, 20);
            this.rbKeybAB.Text = "both rows";
            // 
            // tabView
            // 
            this.tabView.Controls.Add(this.pnOrder);
            this.tabView.Controls.Add(this.chbLeftHand);
            this.tabView.Controls.Add(this.chbKeybAutoScale);
            this.tabView.Controls.Add(this.chbPicture);
            this.tabView.Controls.Add(this.chbScrollLongText);
            this.tabView.Controls.Add(this.chbSearchAtBeginOfWord);
            this.tabView.Controls.Add(this.chbSkipEmpty);
            this.tabView.Controls.Add(this.chbSkipFaxes);
            this.tabView.Controls.Add(this.chbEnableEdit);
            this.tabView.Text = "View";
            // 
            // pnOrder
            // 
            this.pnOrder.Controls.Add(this.lbOrder);
            this.pnOrder.Controls.Add(this.rbFirstLast);
            this.pnOrder.Controls.Add(this.rbLastFirst);
            this.pnOrder.Location = new System.Drawing.Point(0, 0);
            this.pnOrder.Size = new System.Drawing.Size(232, 66);
            // 
            // lbOrder
            // 
            this.lbOrder.Location = new System.Drawing.Point(4, 4);
            this.lbOrder.Size = new System.Drawing.Size(224, 20);
            this.lbOrder.Text = "Names in the order";
            // 
            // rbFirstLast
            // 
            this.rbFirstLast.Location = new System.Drawing.Point(4, 24);
            this.rbFirstLast.Size = new System.Drawing.Size(224, 20);
            this.rbFirstLast.Text = "First Last";
            // 
            // rbLastFirst
            // 
            this.rbLastFirst.Location = new System.Drawing.Point(4, 44);
            this.rbLastFirst.Size = new System.Drawing.Size(224, 20);
            this.rbLastFirst.Text = "Last, First";
            // 
            // chbLeftHand
            // 
            this.chbLeftHand.Location = new System.Drawing.Point(4, 68);
            this.chbLeftHand.Size = new System.Drawing.Size(224, 22);
            this.chbLeftHand.Text = "Left-handed keypad";
            // 
            // chbKeybAutoScale
            // 
            this.chbKeybAutoScale.Location = new System.Drawing.Point(4, 92);
            this.chbKeybAutoScale.Size = new System.Drawing.Size(224, 22);
            this.chbKeybAutoScale.Text = "Scale key letters to fit";
            // 
            // chbPicture
            // 
            this.chbPicture.Location = new System.Drawing.Point(4, 116);
            this.chbPicture.Size = new System.Drawing.Size(224, 22);
            this.chbPicture.Text = "Show contact pictures";
            // 
            // chbScrollLongText
            // 
            this.chbScrollLongText.Location = new System.Drawing.Point(4, 140);
            this.chbScrollLongText.Size = new System.Drawing.Size(224, 22);
            this.chbScrollLongText.Text = "Scroll long names";
            // 
            // chbSearchAtBeginOfWord
            // 
            this.chbSearchAtBeginOfWord.Location = new System.Drawing.Point(4, 164);
            this.chbSearchAtBeginOfWord.Size = new System.Drawing.Size(224, 22);
            this.chbSearchAtBeginOfWord.Text = "Search at the beginning of words";
            // 
            // chbSkipEmpty
            // 
            this.chbSkipEmpty.Location = new System.Drawing.Point(4, 188);
            this.chbSkipEmpty.Size = new System.Drawing.Size(224, 22);
            this.chbSkipEmpty.Text = "Skip contacts without numbers";
            // 
            // chbSkipFaxes
            // 
            this.chbSkipFaxes.Location = new System.Drawing.Point(4, 212);
            this.chbSkipFaxes.Size = new System.Drawing.Size(224, 22);
            this.chbSkipFaxes.Text = "... and those with only faxes";
            // 
            // chbEnableEdit
            // 
            this.chbEnableEdit.Location = new System.Drawing.Point(4, 236);
            this.chbEnableEdit.Size = new System.Drawing.Size(224, 22);
            this.chbEnableEdit.Text = "Enable contact editing";
            // 
            // tabCalls
            // 
            this.tabCalls.Controls.Add(this.chbVibrate);
            this.tabCalls.Controls.Add(this.chbInformOnConnection);
            this.tabCalls.Controls.Add(this.chbSuspendAfterTalk);
            this.tabCalls.Controls.Add(this.chbUseGreenKey);
            this.tabCalls.Controls.Add(this.chbLoadOnStartup);
            this.tabCalls.Controls.Add(this.lbPulse);
            this.tabCalls.Controls.Add(this.nudVibrateTime);
            this.tabCalls.Text = "Calls";
            // 
            // chbVibrate
            // 
            this.chbVibrate.Location = new System.Drawing.Point(4, 4);
            this.chbVibrate.Size = new System.Drawing.Size(224, 22);
            this.chbVibrate.Text = "Vibration";
            this.chbVibrate.CheckStateChanged += new System.EventHandler(this.chbVibrate_CheckStateChanged);
            // 
            // lbPulse
            // 
            this.lbPulse.Location = new System.Drawing.Point(20, 30);
            this.lbPulse.Size = new System.Drawing.Size(120, 20);
            this.lbPulse.Text = "Pulse length, ms";
            // 
            // nudVibrateTime
            // 
            this.nudVibrateTime.Location = new System.Drawing.Point(144, 28);
            this.nudVibrateTime.Size = new System.Drawing.Size(70, 22);
            this.nudVibrateTime.Increment = new decimal(new int[] {10, 0, 0, 0});
            this.nudVibrateTime.Maximum = new decimal(new int[] {2000, 0, 0, 0});
            this.nudVibrateTime.Minimum = new decimal(new int[] {10, 0, 0, 0});
            this.nudVibrateTime.Value = new decimal(new int[] {150, 0, 0, 0});
            // 
            // chbInformOnConnection
            // 
            this.chbInformOnConnection.Location = new System.Drawing.Point(4, 56);
            this.chbInformOnConnection.Size = new System.Drawing.Size(224, 22);
            this.chbInformOnConnection.Text = "Vibrate when a call connects";
            // 
            // chbSuspendAfterTalk
            // 
            this.chbSuspendAfterTalk.Location = new System.Drawing.Point(4, 80);
            this.chbSuspendAfterTalk.Size = new System.Drawing.Size(224, 22);
            this.chbSuspendAfterTalk.Text = "Suspend after a call";
            // 
            // chbUseGreenKey
            // 
            this.chbUseGreenKey.Location = new System.Drawing.Point(4, 104);
            this.chbUseGreenKey.Size = new System.Drawing.Size(224, 22);
            this.chbUseGreenKey.Text = "Use the green key";
            // 
            // chbLoadOnStartup
            // 
            this.chbLoadOnStartup.Location = new System.Drawing.Point(4, 128);
            this.chbLoadOnStartup.Size = new System.Drawing.Size(224, 22);
            this.chbLoadOnStartup.Text = "Load on start-up";
            // 
            // Settings
            // 
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.tabControl1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Settings";
        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnOK;
        private System.Windows.Forms.MenuItem mnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabKeys;
        private System.Windows.Forms.TabPage tabView;
        private System.Windows.Forms.TabPage tabCalls;
        private System.Windows.Forms.Panel pnKeys;
        private System.Windows.Forms.Label lbLang;
        public System.Windows.Forms.TextBox textBoxLang1;
        public System.Windows.Forms.TextBox textBoxLang2;
        private System.Windows.Forms.Label lbKey1;
        public System.Windows.Forms.TextBox textBox1;
        public System.Windows.Forms.TextBox textBoxAlt1;
        private System.Windows.Forms.Label lbKey2;
        public System.Windows.Forms.TextBox textBox2;
        public System.Windows.Forms.TextBox textBoxAlt2;
        private System.Windows.Forms.Label lbKey3;
        public System.Windows.Forms.TextBox textBox3;
        public System.Windows.Forms.TextBox textBoxAlt3;
        private System.Windows.Forms.Label lbKey4;
        public System.Windows.Forms.TextBox textBox4;
        public System.Windows.Forms.TextBox textBoxAlt4;
        private System.Windows.Forms.Label lbKey5;
        public System.Windows.Forms.TextBox textBox5;
        public System.Windows.Forms.TextBox textBoxAlt5;
        private System.Windows.Forms.Label lbKey6;
        public System.Windows.Forms.TextBox textBox6;
        public System.Windows.Forms.TextBox textBoxAlt6;
        private System.Windows.Forms.Label lbKey7;
        public System.Windows.Forms.TextBox textBox7;
        public System.Windows.Forms.TextBox textBoxAlt7;
        private System.Windows.Forms.Label lbKey8;
        public System.Windows.Forms.TextBox textBox8;
        public System.Windows.Forms.TextBox textBoxAlt8;
        private System.Windows.Forms.Label lbKey9;
        public System.Windows.Forms.TextBox textBox9;
        public System.Windows.Forms.TextBox textBoxAlt9;
        private System.Windows.Forms.Label lbKey10;
        public System.Windows.Forms.TextBox textBox10;
        public System.Windows.Forms.TextBox textBoxAlt10;
        private System.Windows.Forms.Label lbKeyboard;
        private System.Windows.Forms.RadioButton rbKeybA;
        private System.Windows.Forms.RadioButton rbKeybB;
        private System.Windows.Forms.RadioButton rbKeybAB;
        private System.Windows.Forms.Panel pnOrder;
        private System.Windows.Forms.Label lbOrder;
        private System.Windows.Forms.RadioButton rbFirstLast;
        private System.Windows.Forms.RadioButton rbLastFirst;
        public System.Windows.Forms.CheckBox chbLeftHand;
        public System.Windows.Forms.CheckBox chbKeybAutoScale;
        public System.Windows.Forms.CheckBox chbPicture;
        public System.Windows.Forms.CheckBox chbScrollLongText;
        public System.Windows.Forms.CheckBox chbSearchAtBeginOfWord;
        public System.Windows.Forms.CheckBox chbSkipEmpty;
        public System.Windows.Forms.CheckBox chbSkipFaxes;
        public System.Windows.Forms.CheckBox chbEnableEdit;
        public System.Windows.Forms.CheckBox chbVibrate;
        public System.Windows.Forms.CheckBox chbInformOnConnection;
        public System.Windows.Forms.CheckBox chbSuspendAfterTalk;
        public System.Windows.Forms.CheckBox chbUseGreenKey;
        public System.Windows.Forms.CheckBox chbLoadOnStartup;
        private System.Windows.Forms.Label lbPulse;
        public System.Windows.Forms.NumericUpDown nudVibrateTime;
    }
}
