/*
 * Drives the call-log screen: up to six list buttons page through one of four cached call-log
 * lists, and side buttons switch list type, call, text, save or close. Activation arms a one-shot
 * timer whose tick runs InitializeDialog, which resets the view and reloads when the log count has
 * changed. Taking the auto-click on a row saves the current list and position, reloads for that
 * entry's name or number, and turns the close button into a clear button. The next exit click
 * restores the saved state instead of hiding. Selection is an absolute list index; the visible
 * window is a start index plus a button number.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using OpenNETCF;
using System.Threading;
using WindowsCE.Win32;
using OpenNETCF.WindowsCE.Forms;
using OpenNETCF.Net.NetworkInformation;
using OpenNETCF.Windows.Forms;
using OpenNETCF.Phone;
using SDialer.Properties;

namespace SDialer
{
    public partial class CallLogDlg : Form
    {
        /// <summary>
        /// Six row buttons; each shows entry intActiveContactIndexElement plus its slot number.
        /// </summary>
        private PictureButtonCLList[] pictureButtonCLList;
        private PictureButton pictureButtonCLExit;
        private PictureButtonCLog[] pictureButtonCLType;
        private PictureButton pictureButtonCall;
        /// <summary>
        /// Index in arLogList of the entry shown in the top row (the start of the six-row window).
        /// </summary>
        private int intActiveContactIndexElement;

        // Filter flags
        private static bool blFilteredForNumber = false;
        /// <summary>
        /// Window start and selection saved by CallLogDlg_AutoClick and put back by
        /// pictureButtonCLExit_Click.
        /// </summary>
        private int intFActiveContactIndexElement;
        private static int intFLastPressedListButton = 0;
        /// <summary>
        /// List that was active before the auto-click reload, restored when the reloaded view is
        /// left.
        /// </summary>
        private ArrayList alStoredArray;

        // New bitmaps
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

        /// <summary>
        /// Absolute index in arLogList of the selected entry, not a row slot; the call, SMS and
        /// new-contact buttons act on it.
        /// </summary>
        private static int intLastPressedListButton = 0;
        /// <summary>
        /// Four cached lists indexed by CallType cast to int; slot 3 is the one compared against
        /// cl.GetCount() to detect log changes.
        /// </summary>
        private static ArrayList[] arSortedList = new ArrayList[4];
        /// <summary>
        /// Points at whichever cached list is on screen; Show, the type buttons and the auto-click
        /// path replace it.
        /// </summary>
        private static ArrayList arLogList = (ArrayList)arSortedList[3];

        protected static CallLog cl = new CallLog();
        private static bool blDialogInitialized = false;
        private static bool blLeftHandKeyboard = false;
        protected SizeF ScaleFactor;
        private static IntPtr SDialerHandle = IntPtr.Zero;
        /// <summary>
        /// One-shot timer that CallLogDlg_Activated enables; its tick runs InitializeDialog, which
        /// disables it again.
        /// </summary>
        private static System.Windows.Forms.Timer Initializer = new System.Windows.Forms.Timer();

        /// <summary>
        /// One row of a cached list: the log entry plus a time value that SetContactLabels uses to
        /// fill each button's lngCallLenght.
        /// </summary>
        public class CLData
        {
            public CallLogEntry entry = null;
            public long time = 0;
        }

        public void Show(OpenNETCF.Phone.CallType type)
        {
            // CallType's integer value is used directly as the index into the four cached lists.
            arLogList = (ArrayList)arSortedList[(int)type];
            base.Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (cl != null)
                cl.Dispose();
            Initializer.Dispose();
            base.Dispose(disposing);
        }

        // Load new icons
        private void LoadImages()
        {
            // Holds the path of the image being loaded at each step.
            string imgName = "";
            try
            {
                imgName = SDialer.strImagesSubFolder + "\\" + "bmBtCall.gif";
                bmBtCall = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmCLType.gif";
                bmCLType = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmSelected.gif";
                bmSelected = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmCLItmType.gif";
                bmCLItmType = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmNumPad.gif";
                bmBtLogType = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmArrUpLst.gif";
                bmBtLogListUp = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmArrDnLst.gif";
                bmBtLogListDn = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmBtClose.gif";
                bmBtClose = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmBtClr.gif";
                bmBtClr = new Bitmap(imgName);

                imgName = SDialer.strImagesSubFolder + "\\" + "bmBtCLList.gif";
                bmBtCLList = new Bitmap(imgName);

                // The background is optional: a missing file leaves bmBkg null, and
                // OnPaintBackground then falls back to the default painting.
                imgName = SDialer.strImagesSubFolder + "\\" + "bmCLBkg.gif";
                if (File.Exists(imgName))
                    bmBkg = new Bitmap(imgName);
            }
            catch
            {
                // A failure loading any required image shows the resource message and exits the
                // whole application.
                MessageBox.Show(Resources.String4);
                Application.Exit();
            }

        }

        private void InitializeDialog()
        {
            // Turned off first so the timer tick runs this only once per activation.
            Initializer.Enabled = false;
            if (blDialogInitialized)
                return;
            intLastPressedListButton = 0;
            intActiveContactIndexElement = 0;
            blFilteredForNumber = false;
            // Turns auto-click back on for all six rows, since CallLogDlg_AutoClick turns it off
            // during a reloaded view.
            for (int i = 0; i < 6; i++)
            {
                pictureButtonCLList[i].blAutoClick = true;
            }
            // Reloads only when the log's entry count differs from cached slot 3, so reopening
            // without new calls skips the reload.
            if (cl.GetCount() != arSortedList[3].Count) // Check for call log changes
                RefreshList();
            SetContactLabels(0);
            blDialogInitialized = true;
        }

        public void SetKeyboardLayout(bool lefthand)
        {
            blLeftHandKeyboard = lefthand;
            if (lefthand)
            {
                // Left-hand layout moves the list to the right of a 53-unit column and stacks the
                // control buttons at x=0; at scale 2 the list starts at 106.
                int pos = (int)(53 * ScaleFactor.Width);
                for (int i = 0; i < 6; i++)
                {
                    pictureButtonCLList[i].Left = pos;
                }
                pictureButtonCLExit.Left = 0;
                for (int i = 0; i < 4; i++)
                {
                    pictureButtonCLType[i].Left = 0;
                }
                pictureButtonCall.Left = 0;
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    pictureButtonCLList[i].Left = 0;
                }
                // Right-hand layout puts the list at x=0 and the controls at 187 scaled units, for
                // example 374 at scale 2.
                int pos = (int)(187 * ScaleFactor.Width);
                pictureButtonCLExit.Left = pos;
                for (int i = 0; i < 4; i++)
                {
                    pictureButtonCLType[i].Left = pos;
                }
                pictureButtonCall.Left = pos;
            }
        }

        // CallLogDlg Event handling
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (bmBkg == null)
                base.OnPaintBackground(e);
            else
            {
                // The background image is stretched into a fixed 134x212 area at y=108, placed at
                // x=106 or x=0 to match the keyboard side.
                if (blLeftHandKeyboard)
                    e.Graphics.DrawImage(bmBkg, new Rectangle(106, 108, 134, 212), new Rectangle(0, 0, bmBkg.Width, bmBkg.Height), GraphicsUnit.Pixel);
                else
                    e.Graphics.DrawImage(bmBkg, new Rectangle(0, 108, 134, 212), new Rectangle(0, 0, bmBkg.Width, bmBkg.Height), GraphicsUnit.Pixel);
            }

            //Draw black line above
            SolidBrush br = new SolidBrush(Color.Black);
            // A two-pixel black strip across the top edge is drawn in both branches.
            e.Graphics.FillRectangle(br, 0, 0, Width, 2);
            br.Dispose();
        }

        private void msgWindow_CallInProgress(object sender, bool callinprogress)
        {
            // When a call ends, the list is reloaded on a separate thread so the new log entry
            // appears.
            if (!callinprogress)
            {
                Thread thrd = new Thread(new ThreadStart(RefreshList));
                thrd.Start();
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
            // Converts the pressed row slot into an absolute list index by adding the window
            // start.
            intLastPressedListButton = intActiveContactIndexElement + ((PictureButtonCLList)sender).ButtonNumber;
            SetContactLabels(intActiveContactIndexElement);
        }

        private void CallLogDlg_AutoClick(object sender, EventArgs e)
        {
            // Enters the reloaded view: auto-click is disabled on every row, and the list and
            // position are saved for pictureButtonCLExit_Click to restore.
            blFilteredForNumber = true;
            for (int i = 0; i < 6; i++)
            {
                pictureButtonCLList[i].blAutoClick = false;
            }
            CallLogEntry entry = ((CLData)arLogList[intActiveContactIndexElement + ((PictureButtonCLList)sender).ButtonNumber]).entry;
            intFActiveContactIndexElement = intActiveContactIndexElement;
            intFLastPressedListButton = intLastPressedListButton;
            alStoredArray = arLogList;

            // The reloaded list is shown from its top with the first entry selected.
            intLastPressedListButton = 0;
            intActiveContactIndexElement = 0;
            // Reloads by contact name when there is one; otherwise by the raw number.
            if (entry.Name.Length > 0)
                RefreshList(entry.Name);
            else
                RefreshList(entry.Number);

            // The reload result is read from slot 3.
            arLogList = (ArrayList)arSortedList[3];
            SetContactLabels(intActiveContactIndexElement);
            // The exit button now shows the clear bitmap, meaning the next press returns to the
            // saved list instead of closing.
            pictureButtonCLExit.bmImage = bmBtClr;
            pictureButtonCLExit.Invalidate();
        }

        private void pictureButtonCLTypeNEWContact_Click(object sender, EventArgs e)
        {
            // Does nothing on an empty list; otherwise opens the shared NewContact form, creating
            // it on first use, prefilled with the selected number.
            if (arLogList.Count > 0)
            {
                this.WindowState = FormWindowState.Normal;
                if (SDialer.NewCnt == null)
                    SDialer.NewCnt = new NewContact();
                SDialer.NewCnt.Clear();
                SDialer.NewCnt.CallNumber.Text = ((CLData)arLogList[intLastPressedListButton]).entry.Number;
                SDialer.NewCnt.Show();
            }
        }

        private void pictureButtonCLTypeSMS_Click(object sender, EventArgs e)
        {
            if (arLogList.Count > 0)
            {
                CallLogEntry entry = ((CLData)arLogList[intLastPressedListButton]).entry;
                if (entry.Number.Length > 0)
                {
                    string tmaildll = @"\Windows\tmail.exe";
                    // Builds the messaging arguments as -service "SMS" -to "Name <number> ", with
                    // double quotes removed from name and number so they cannot break the quoting.
                    string para = "-service \"SMS\" -to \"" + entry.Name.Replace("\"", "") + " <" + entry.Number.Replace("\"", "") + "> \"";
                    Windows.ProcessStart(tmaildll, para);
                }
            }
        }


        private void pictureButtonCall_Click(object sender, EventArgs e)
        {
            if (arLogList.Count > 0)
            {
                CallLogEntry entry = ((CLData)arLogList[intLastPressedListButton]).entry;
                if (entry.Number.Length > 0)
                {
                    // Dials the selected entry's number, then minimizes the main dialer window.
                    OpenNETCF.Phone.Phone.MakeCall(entry.Number);
                    Windows.ShowWindow(SDialerHandle, Windows.SHOWWINDOW.SW_MINIMIZE);
                }
            }
        }

        private void pictureButtonCLExit_Click(object sender, EventArgs e)
        {
            // In the reloaded view, exit restores the saved list, window and selection, re-enables
            // auto-click and swaps back to the close bitmap; otherwise it only hides.
            if (blFilteredForNumber)
            {
                blFilteredForNumber = false;
                intActiveContactIndexElement = intFActiveContactIndexElement;
                intLastPressedListButton = intFLastPressedListButton;
                arLogList = alStoredArray;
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
                this.Hide();
        }

        private void pictureButtonCLType_Click(object sender, EventArgs e)
        {
            arLogList = (ArrayList)arSortedList[(int)((PictureButtonCLog)sender).callType];
            intLastPressedListButton = 0;
            intActiveContactIndexElement = 0;
            SetContactLabels(intActiveContactIndexElement);
        }

        private void CallLogDlg_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled and the form hidden, so the same instance and its cached lists
            // are reused on the next Show.
            e.Cancel = true;
            this.Hide();
        }

        private void CallLogDlg_Deactivate(object sender, EventArgs e)
        {
            this.Hide();
            // Hiding on deactivate is followed by a forced garbage collection.
            GC.Collect();
        }

        private void CallLogDlg_Activated(object sender, EventArgs e)
        {
            pictureButtonCLExit.bmImage = bmBtClose;
            Windows.SipShowIM(0);
            OpenNETCF.WindowsCE.Forms.SystemSettings.ScreenOrientation = OpenNETCF.WindowsCE.Forms.ScreenOrientation.Angle0;
            this.WindowState = FormWindowState.Maximized;
            // Clearing the flag makes the timer-driven InitializeDialog run its full reset for
            // this activation.
            blDialogInitialized = false;
            Initializer.Enabled = true;
        }

        private void CallLogDlg_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter acts like the call button; Up and Down move the selection by one and keep it
            // inside the six-row window.
            if (e.KeyCode == Keys.Enter)
            {
                pictureButtonCall_Click(sender, e);
            }
            if (e.KeyCode == Keys.Up)
            {
                if (intLastPressedListButton > 0)
                    intLastPressedListButton--;
                // If the new selection is still in the window, only the highlight is redrawn. If
                // it is one above the window, the window scrolls by one.
                if (intLastPressedListButton - intActiveContactIndexElement < 6 && intLastPressedListButton - intActiveContactIndexElement >= 0)
                    SetContactLabels(intActiveContactIndexElement);
                else if (intLastPressedListButton - intActiveContactIndexElement == -1)
                    listShiftUp();
                else
                {
                    // When the selection is far outside the window, the window is placed around
                    // it; selection 20 gives start 16, putting it in the fifth row.
                    if (intLastPressedListButton - 5 > 0)
                        intActiveContactIndexElement = intLastPressedListButton - 4;
                    else
                        intActiveContactIndexElement = 0;
                    SetContactLabels(intActiveContactIndexElement);
                }
            }
            if (e.KeyCode == Keys.Down)
            {
                // The selection stops at the last entry; Down never moves past Count-1.
                if (intLastPressedListButton + 1 < arLogList.Count)
                    intLastPressedListButton++;
                if (intLastPressedListButton - intActiveContactIndexElement < 6 && intLastPressedListButton - intActiveContactIndexElement >= 0)
                    SetContactLabels(intActiveContactIndexElement);
                else if (intLastPressedListButton - intActiveContactIndexElement == 6)
                    listShiftDown();
                else
                {
                    // A distant selection becomes the top row when six or more entries follow it;
                    // otherwise the window is pinned to the last six. With Count 10 and selection
                    // 7, the start is 4.
                    if (arLogList.Count - intLastPressedListButton > 6)
                        intActiveContactIndexElement = intLastPressedListButton;
                    else if (arLogList.Count > 6)
                        intActiveContactIndexElement = arLogList.Count - 6;
                    else
                        intActiveContactIndexElement = 0;
                    SetContactLabels(intActiveContactIndexElement);
                }
            }
        }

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
            // Scrolls only while more than six entries remain from the window start, so the last
            // row never goes past the list end.
            if (arLogList.Count - intActiveContactIndexElement > 6)
            {
                intActiveContactIndexElement++;
                SetContactLabels(intActiveContactIndexElement);
            }
        }

        private void SetContactLabels(int intIndex)
        {
            // blLockPartial is set on the first row when the window is at the top, and on the last
            // row when the window reaches the list end.
            if (intIndex == 0)
            {
                pictureButtonCLList[0].blLockPartial = true;
            }
            else
            {
                pictureButtonCLList[0].blLockPartial = false;
            }
            // For example, Count 8 and start 2 gives 2+6 >= 8, so the last row is locked.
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
                // Rows past the end of the list are hidden; rows inside it are shown, filled with
                // their entry, and highlighted when their absolute index equals the selection.
                if (intIndex + i < arLogList.Count)
                {
                    if (pictureButtonCLList[i].Visible == false)
                        pictureButtonCLList[i].Visible = true;
                    pictureButtonCLList[i].lngCallLenght = ((CLData)arLogList[arLogList.Count - 1]).time - ((intIndex + i) > 0 ? ((CLData)arLogList[(intIndex + i) - 1]).time : 0);
                    if (intIndex + i == intLastPressedListButton)
                        pictureButtonCLList[i].blSelected = true;
                    else
                        pictureButtonCLList[i].blSelected = false;
                    pictureButtonCLList[i].ItemData = ((CLData)arLogList[intIndex + i]).entry;
                }
                else
                {
                    pictureButtonCLList[i].Visible = false;
                }
            }
        }
    }
}
