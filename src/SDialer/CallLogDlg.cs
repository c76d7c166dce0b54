/*
 * A call-log form shows six list buttons as one page over one of four sorted ArrayLists, chosen by
 * call type and reached through the static arLogList. intActiveContactIndexElement is the list
 * index of the first visible entry, and intLastPressedListButton is the list index of the
 * selection; SetContactLabels maps both onto the buttons. Activation clears blDialogInitialized
 * and starts the Initializer timer, whose tick runs InitializeDialog once. An auto-click saves the
 * current list and position, then shows filtered results from arSortedList[3], and the exit button
 * restores what was saved. Most state is static, so all instances share it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.ComponentModel;
using WindowsCE.Win32;
using OpenNETCF.Phone;

namespace SDialer
{

	public partial class CallLogDlg : Form
	{

		#region Properties
        public static Image bmCLItmType = null;
        public static Image bmCLType = null;
        public static Image bmSelected = null;
        public static Image bmBtCall = null;
        public static Image bmBtLogType = null;
        public static Image bmBtLogListUp = null;
        public static Image bmBtLogListDn = null;
        public static Image bmBtClose = null;
        public static Image bmBtClr = null;
        public static Image bmBtCLList = null;
        public static Image bmBkg = null;
        private PictureButtonCLList[] pictureButtonCLList;
        private PictureButton pictureButtonCLExit;
        private PictureButtonCLog[] pictureButtonCLType;
        private PictureButton pictureButtonCall;
        private static int intLastPressedListButton = 0;
        private int intActiveContactIndexElement;
        /// <summary>
        /// One list per call type, indexed by (int)CallType. Slot 3 is also compared with the call
        /// log count in InitializeDialog and holds the filtered results.
        /// </summary>
        private static ArrayList[] arSortedList = new ArrayList[4];
        /// <summary>
        /// Holds null at this point because a new ArrayList[4] has null elements, so it must be
        /// reassigned before any Count is read.
        /// </summary>
        private static ArrayList arLogList = arSortedList[3];
        /// <summary>
        /// True while a name or number filter is shown. It switches the exit button from hiding the
        /// form to clearing the filter.
        /// </summary>
        private static bool blFilteredForNumber = false;
        /// <summary>
        /// These two fields and alStoredArray save the selection, page start and list from before
        /// filtering, so pictureButtonCLExit_Click can restore them.
        /// </summary>
        private static int intFLastPressedListButton = 0;
        private int intFActiveContactIndexElement;
        private ArrayList alStoredArray;
        protected static CallLog cl = new CallLog();
		/// <summary>
		/// Multiplies the fixed layout offsets in LeftHand. It is 1 unless changed elsewhere.
		/// </summary>
		protected System.Drawing.SizeF ScaleFactor = new System.Drawing.SizeF(1f, 1f);
		private static bool blDialogInitialized = false;
		private static bool blLeftHandKeyboard = false;
		private static IntPtr SDialerHandle = IntPtr.Zero;
        /// <summary>
        /// Static timer that defers InitializeDialog until after OnActivated has returned.
        /// </summary>
        private static Timer Initializer = new Timer();
		public bool LeftHand
		{
            get
            {
                return blLeftHandKeyboard;
            }
			// Swaps sides. With ScaleFactor.Width 2, left-hand mode puts the list at x=106 and the
			// controls at 0, and right-hand mode puts the list at 0 and the controls at x=374. The
			// loops need at least six list buttons and four type buttons.
			set
			{
				blLeftHandKeyboard = value;

                int intTempLeft;
                int i;

                if (value == true)
                {   //we enable left handed keyboard
                    intTempLeft = (int)(53f * ScaleFactor.Width);
                    for (i = 0; i < 6; i++)
                    {
                        pictureButtonCLList[i].Left = intTempLeft;
                        pictureButtonCLList[i].LeftHand = value;

                    }
                    pictureButtonCLExit.Left = 0;

                    for (i = 0; i < 4; i++)
                    {
                        pictureButtonCLType[i].Left = 0;
                    }

                    pictureButtonCall.Left = 0;
                }
                else
                {   //left handed keyboard is unchecked
                    for (i = 0; i < 6; i++)
                    {
                        pictureButtonCLList[i].Left = 0;
                        pictureButtonCLList[i].LeftHand = value;
                    }

                    intTempLeft = (int)(187f * ScaleFactor.Width);
                    pictureButtonCLExit.Left = intTempLeft;

                    for (i = 0; i < 4; i++)
                    {
                        pictureButtonCLType[i].Left = intTempLeft;
                    }

                    pictureButtonCall.Left = intTempLeft; 
                }
			}           
		}
		public string CallNumber
		{
			// Returns the selected entry's number, or "" when the list is empty or the number is
			// empty. It assumes the selection index lies within the current list.
			get
			{
                if (arLogList.Count > 0)
                {
                    CallLogEntry logEntry = ((CLData)(arLogList[intLastPressedListButton])).entry;
                    if (logEntry.Number.Length > 0)
                    {
                        return logEntry.Number;
                    }
                }
                return "";
            }
		}
		#endregion

        #region Internal Sub Classes
        /// <summary>
        /// One list item: the log entry plus a time value, which SetContactLabels subtracts to fill
        /// each button's lngCallLenght.
        /// </summary>
        public class CLData
        {
            public CallLogEntry entry = null;
            public long time = 0;
            public CLData() { }
        }
        #endregion

		#region Constructors
        /// <summary>
        /// Picks the list for the call type before showing. This hides Form.Show rather than
        /// overriding it, so a call through a Form reference skips the list choice.
        /// </summary>
        public void Show(CallType type)
		{
            arLogList = arSortedList[(int)type];
			base.Show();
		}
		protected override void Dispose(bool disposing)
		{
			// do some class specific memory cleanup before base.Dispose is called
			 if (cl != null) cl.Dispose();
			 
             // Initializer and cl are static, so disposing them here affects every instance.
             Initializer.Dispose();
            base.Dispose (disposing);
		}
        #endregion

        #region Initializers
        /// <summary>
        /// Loads every image the form draws. Any exception shows a resource message and exits the
        /// whole application.
        /// </summary>
        private void LoadImages()
        {
            string strImageFile = "";
            try
            {
                strImageFile = SmartDialer.strImagesSubFolder + "\\bmCLBkg.gif";
                if (System.IO.File.Exists(strImageFile))
                {
                    Rectangle screenend = Screen.PrimaryScreen.Bounds;
                    // Always builds the background upright, with the shorter screen side as width.
                    // A 320x240 screen gives a 240x320 bitmap, and the GIF is stretched to fill
                    // it.
                    if (screenend.Width > screenend.Height)
                    {
                        bmBkg = new Bitmap(screenend.Height, screenend.Width);
                    }
                    else
                    {
                        bmBkg = new Bitmap(screenend.Width, screenend.Height);
                    }
                    using (Graphics gr = Graphics.FromImage(bmBkg))
                    {
                        Bitmap bm = new Bitmap(System.IO.Path.GetFullPath(strImageFile));
                        gr.DrawImage(bm,
                            new Rectangle(0, 0, bmBkg.Width, bmBkg.Height),
                            new Rectangle(0, 0, bm.Width, bm.Height),
                            GraphicsUnit.Pixel);
                        bm.Dispose();
                    }
                }
                else
                {
                    // Without its own background file, the form reuses the main dialer's
                    // background image.
                    bmBkg = SmartDialer.bmBkg;
                }

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmBtCall.gif";
                bmBtCall = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmCLType.gif";
                bmCLType = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmCLSelected.gif";
                bmSelected = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmCLItmType.gif";
                bmCLItmType = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmNumPad.gif";
                bmBtLogType = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmArrUpLst.gif";
                bmBtLogListUp = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmArrDnLst.gif";
                bmBtLogListDn = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmBtClose.gif";
                bmBtClose = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmBtClr.gif";
                bmBtClr = new Bitmap(System.IO.Path.GetFullPath(strImageFile));

                strImageFile = SmartDialer.strImagesSubFolder + "\\bmBtCLList.gif";
                bmBtCLList = new Bitmap(System.IO.Path.GetFullPath(strImageFile));
            }
            catch
            {
                MessageBox.Show(SDialer.Properties.Resources.String4);
                Application.Exit();
            }
        }
        private void InitializeDialog()
        {
            // Stops the timer first so this runs once per activation, and the flag guards any tick
            // already queued.
            Initializer.Enabled = false;
            if (blDialogInitialized) return;

            intLastPressedListButton = 0;
            intActiveContactIndexElement = 0;
            blFilteredForNumber = false;

            int i;
            for (i = 0; i < 6; i++)
            {
                pictureButtonCLList[i].blAutoClick = true;
            }

            // Rebuilds the lists only when the call log count differs from the count in list 3. A
            // reopen with no new calls keeps the current lists.
            if (cl.GetCount() != arSortedList[3].Count)
            {
                RefreshList();
            }

            SetContactLabels(0);

            blDialogInitialized = true;
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Without an image, it paints black only from the top down to the exit button.
            // Otherwise it draws the image unscaled at the origin.
            if (bmBkg == null)
            {
                base.OnPaintBackground(e);
                SolidBrush solidBrush1 = new SolidBrush(Color.Black);
                e.Graphics.FillRectangle(solidBrush1,
                    0,
                    0,
                    this.ClientRectangle.Width,
                    this.pictureButtonCLExit.Top);
                solidBrush1.Dispose();
            }
            else
            {
                e.Graphics.DrawImage(bmBkg, 0, 0);
            }
        }
        #endregion

        #region Events
        private void msgWindow_CallInProgress(object sender, bool callinprogress)
        {
            if (callinprogress == false)
            {
                // When a call ends, the lists are rebuilt on a separate thread so the new entry
                // appears. RefreshList therefore runs off the UI thread.
                System.Threading.Thread tr = new System.Threading.Thread(new System.Threading.ThreadStart(RefreshList));
                tr.Start();
            }
        }
        private void Initializer_Tick(object sender, EventArgs e)
		{
            InitializeDialog();
        }
        private void CallLogDlg_PBClickUp(object sender, EventArgs e)
		{
            listShiftUp();
        }
		private void CallLogDlg_PBClickDn(object sender, EventArgs e)
		{
            listShiftDown();
        }
		private void CallLogDlg_Click(object sender, EventArgs e)
		{
            // ButtonNumber is the position within the page. Adding the first visible index gives
            // the list index: page start 10 plus button 2 selects entry 12.
            intLastPressedListButton = intActiveContactIndexElement + ((PictureButtonCLList)sender).ButtonNumber;
            SetContactLabels(intActiveContactIndexElement);
        }
        private void CallLogDlg_AutoClick(object sender, EventArgs e)
        {
            // Auto-click is turned off on all six buttons so a filtered list can't be filtered
            // again before the filter is cleared.
            blFilteredForNumber = true;
            for (int i = 0; i < 6; i++)
            {
                pictureButtonCLList[i].blAutoClick = false;
            }

            // The entry is read before the indexes are reset below, because both indexes are
            // needed to locate it.
            CallLogEntry logEntry = ((CLData)(arLogList[intActiveContactIndexElement + ((PictureButtonCLList)sender).ButtonNumber])).entry;
            intFActiveContactIndexElement = intActiveContactIndexElement;
            intFLastPressedListButton = intLastPressedListButton;
            alStoredArray = arLogList;
            intLastPressedListButton = 0;
            intActiveContactIndexElement = 0;
            // Filters by name when there is one (an unknown caller's is null) and by number
            // otherwise.
            if ((logEntry.Name ?? "").Length > 0)
            {
                RefreshList(logEntry.Name);
            }
            else
            {
                RefreshList(logEntry.Number);
            }
            // Whatever list was shown before, the filtered results are always read from slot 3.
            arLogList = arSortedList[3];
            SetContactLabels(intActiveContactIndexElement);
            // Shows the clear image so the user sees that the exit button now removes the filter.
            pictureButtonCLExit.bmImage = bmBtClr;
            pictureButtonCLExit.Invalidate();
        }
        private void pictureButtonCLTypeNEWContact_Click(object sender, EventArgs e)
        {
            if (arLogList.Count > 0)
            {
                this.WindowState = FormWindowState.Normal;
                // Creates the new-contact form lazily, once, and shares the dialer's contact
                // collection with it.
                if (SmartDialer.NewCnt == null)
                {
                    SmartDialer.NewCnt = new NewContact();
                    SmartDialer.NewCnt.collContacts = SmartDialer.collContacts;
                }
                SmartDialer.NewCnt.New(((CLData)(arLogList[intLastPressedListButton])).entry.Number);
            }
        }
        private void pictureButtonCLTypeSMS_Click(object sender, EventArgs e)
        {
            if (arLogList.Count > 0)
            {
                CallLogEntry logEntry = ((CLData)(arLogList[intLastPressedListButton])).entry;
                if (logEntry.Number.Length > 0)
                {
                    string tempFile = "\\Windows\\tmail.exe";
                    // Double quotes are stripped from name and number so neither can end the
                    // quoted argument early. The result looks like -to "Name <number> ".
                    string safeName = (logEntry.Name ?? "").Replace("\"", "");
                    string safeNumber = logEntry.Number.Replace("\"", "");
                    Windows.ProcessStart(tempFile, "-service \"SMS\" -to \"" + safeName + " <" + safeNumber + "> \"");
                }
            }
        }
        private void pictureButtonCall_Click(object sender, EventArgs e)
        {
            string strTempNumber = CallNumber;
            if (strTempNumber.Length > 0)
            {
                Phone.MakeCall(strTempNumber);
                // Dials, then minimizes the main dialer window through its stored handle.
                Windows.ShowWindow(SDialerHandle, Windows.SHOWWINDOW.SW_MINIMIZE);
            }
        }
        private void pictureButtonCLExit_Click(object sender, EventArgs e)
        {
            if (blFilteredForNumber)
            {
                blFilteredForNumber = false;
                intActiveContactIndexElement = intFActiveContactIndexElement;
                intLastPressedListButton = intFLastPressedListButton;
                arLogList = alStoredArray;
                // Restores the saved list and position, rebuilds the lists, redraws, and turns
                // auto-click back on. This reverses CallLogDlg_AutoClick.
                RefreshList();
                SetContactLabels(intActiveContactIndexElement);
                for (int i = 0; i < 6; i++)
                {
                    pictureButtonCLList[i].blAutoClick = true;
                }
                pictureButtonCLExit.bmImage = bmBtClose;
                pictureButtonCLExit.Invalidate();
            }
            else
            {
                this.Hide();
            }
        }
        private void pictureButtonCLType_Click(object sender, EventArgs e)
        {
            // Switches the shown list to the button's call type and returns to the top with the
            // first entry selected.
            arLogList = arSortedList[(int)((PictureButtonCLog)sender).callType];
            intLastPressedListButton = 0;
            intActiveContactIndexElement = 0;
            SetContactLabels(intActiveContactIndexElement);
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // The close is cancelled and the form hidden, so the instance and its static state
            // survive for the next Show.
            e.Cancel = true;
            this.Hide();
        }
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // Losing focus hides the form and resets it to Normal state. OnActivated maximizes it
            // again.
            base.Hide();
            this.WindowState = FormWindowState.Normal;
            System.GC.Collect();
        }
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            pictureButtonCLExit.bmImage = bmBtClose;
            Windows.SipShowIM(0);
            this.WindowState = FormWindowState.Maximized;
            // Forces InitializeDialog to run again on the next timer tick, even after an earlier
            // initialization.
            blDialogInitialized = false;
			Initializer.Enabled = true;
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                string stTempNumber = CallNumber;
                if (stTempNumber.Length > 0)
                {
                    Phone.MakeCall(stTempNumber);
                    Windows.ShowWindow(SDialerHandle, Windows.SHOWWINDOW.SW_MINIMIZE);
                }
            }
            // Selection moves up, stopping at 0. At a page offset of 0–5 it redraws; at -1 it
            // scrolls one row; otherwise it jumps so the selection sits near the bottom. Selected
            // 20 with the page at 40 gives a page start of 16, showing the selection at offset 4.
            if (e.KeyCode == System.Windows.Forms.Keys.Up)
            {
                if (intLastPressedListButton > 0)
                {
                    intLastPressedListButton--;
                }
                if (intLastPressedListButton - intActiveContactIndexElement < 6 && intLastPressedListButton - intActiveContactIndexElement >= 0)
                {
                    SetContactLabels(intActiveContactIndexElement);
                }
                else if (intLastPressedListButton - intActiveContactIndexElement == -1)
                {
                    listShiftUp();
                }
                else
                {
                    if (intLastPressedListButton - 5 > 0)
                    {
                        intActiveContactIndexElement = intLastPressedListButton - 4;
                    }
                    else
                    {
                        intActiveContactIndexElement = 0;
                    }
                    SetContactLabels(intActiveContactIndexElement);
                }
            }
            // Selection moves down, stopping at Count-1. At offset 6 it scrolls one row. A larger
            // jump moves the page to start at the selection, or to the last full page. With Count
            // 10, selection 8 and the page at 0, the page start becomes 4.
            if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                if (intLastPressedListButton + 1 < arLogList.Count)
                {
                    intLastPressedListButton++;
                }
                if (intLastPressedListButton - intActiveContactIndexElement < 6 && intLastPressedListButton - intActiveContactIndexElement >= 0)
                {
                    SetContactLabels(intActiveContactIndexElement);
                }
                else if (intLastPressedListButton - intActiveContactIndexElement == 6)
                {
                    listShiftDown();
                }
                else
                {
                    if (arLogList.Count - intLastPressedListButton > 6)
                    {
                        intActiveContactIndexElement = intLastPressedListButton;
                    }
                    else if (arLogList.Count > 6)
                    {
                        intActiveContactIndexElement = arLogList.Count - 6;
                    }
                    else
                    {
                        intActiveContactIndexElement = 0;
                    }
                    SetContactLabels(intActiveContactIndexElement);
                }
            }
        }
        #endregion

        #region Other Subroutines
        private void listShiftUp()
        {
            if (intActiveContactIndexElement > 0)
            {
                intActiveContactIndexElement--;
                SetContactLabels(intActiveContactIndexElement);
            }
        }
        private void listShiftDown()
        {
            // Scrolls only while more than six entries remain from the first visible one, so the
            // last page stays full. With Count 10 the page start stops at 4.
            if (arLogList.Count - intActiveContactIndexElement > 6)
            {
                intActiveContactIndexElement++;
                SetContactLabels(intActiveContactIndexElement);
            }
        }
        private void SetContactLabels(int intIndex)
        {
            // blLockPartial marks the first button at the top of the list and the last button when
            // this page reaches the list's end.
            if (intIndex == 0)
            {
                pictureButtonCLList[0].blLockPartial = true;
            }
            else
            {
                pictureButtonCLList[0].blLockPartial = false;
            }

            if (intIndex + 6 >= arLogList.Count)
            {
                pictureButtonCLList[5].blLockPartial = true;
            }
            else
            {
                pictureButtonCLList[5].blLockPartial = false;
            }

            for (int i = 0; i < 6; i++)
            {
                if (intIndex + i < arLogList.Count)
                {
                    if (!pictureButtonCLList[i].Visible)
                    {
                        pictureButtonCLList[i].Visible = true;
                    }
                    // Last entry's time minus the time of the entry before this one, or minus 0
                    // for index 0. Times 100, 150 and 300 give 300 for entry 0 and 200 for entry
                    // 1.
                    pictureButtonCLList[i].lngCallLenght = ((CLData)(arLogList[arLogList.Count - 1])).time -
                        (((intIndex + i) > 0) ? ((CLData)(arLogList[intIndex + i - 1])).time : 0);
                    if (intIndex + i == intLastPressedListButton)
                    {
                        pictureButtonCLList[i].blSelected = true;
                    }
                    else
                    {
                        pictureButtonCLList[i].blSelected = false;
                    }
                    pictureButtonCLList[i].ItemData = ((CLData)arLogList[intIndex + i]).entry;
                }
                else
                {
                    // Buttons past the end of the list are hidden rather than left with stale
                    // data.
                    pictureButtonCLList[i].Visible = false;
                }
            }
        }
        #endregion
	}
} 
