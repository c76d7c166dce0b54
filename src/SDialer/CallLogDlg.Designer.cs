using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using OpenNETCF.Phone;

namespace SDialer
{

	public partial class CallLogDlg : Form
	{

		#region Constructors
        /// <summary>
        /// handle is the dialer's window, minimized after a call; lefthand places the keys as
        /// LeftHand says.
        /// </summary>
        public CallLogDlg(IntPtr handle, bool lefthand)
        {
            SDialerHandle = handle;
            // The lists are made once; RefreshList refills them in place.
            for (int i = 0; i < 4; i++)
            {
                arSortedList[i] = new ArrayList();
            }
            LoadImages();
            InitializeComponent();
            LeftHand = lefthand;
        }
        #endregion

        #region Initializers
        /// <summary>
        /// Six rows in the 187-px column, and in the 53-px column the close key, the four type
        /// keys and the call key, for 240x320.
        /// </summary>
        private void InitializeComponent()
        {
            int i;
            CallType[] enTypes = { CallType.Missed, CallType.Incoming, CallType.Outgoing, CallType.All };

            PictureButtonCLList.bmCLType = bmCLItmType;
            PictureButtonCLog.bmCLType = bmCLType;

            pictureButtonCLList = new PictureButtonCLList[6];
            for (i = 0; i < 6; i++)
            {
                pictureButtonCLList[i] = new PictureButtonCLList();
                pictureButtonCLList[i].ButtonNumber = i;
                pictureButtonCLList[i].Bounds = new Rectangle(0, 53 * i, 187, 53);
                pictureButtonCLList[i].bmImage = bmBtCLList;
                pictureButtonCLList[i].Click += new EventHandler(CallLogDlg_Click);
                pictureButtonCLList[i].AutoClick += new PictureButton.EventHandler(CallLogDlg_AutoClick);
                this.Controls.Add(pictureButtonCLList[i]);
            }
            // The partial areas of the first and last rows scroll the list; LeftHand puts them on
            // the row's outer side.
            pictureButtonCLList[0].bmPartialImage = bmBtLogListUp;
            pictureButtonCLList[0].rectPartialBtn = new Rectangle(0, 0, 24, 53);
            pictureButtonCLList[0].PBPartialClick += new PictureButton.EventHandler(CallLogDlg_PBClickUp);
            pictureButtonCLList[0].PBPartialAutoClick += new PictureButton.EventHandler(CallLogDlg_PBClickUp);
            pictureButtonCLList[5].bmPartialImage = bmBtLogListDn;
            pictureButtonCLList[5].rectPartialBtn = new Rectangle(0, 0, 24, 53);
            pictureButtonCLList[5].PBPartialClick += new PictureButton.EventHandler(CallLogDlg_PBClickDn);
            pictureButtonCLList[5].PBPartialAutoClick += new PictureButton.EventHandler(CallLogDlg_PBClickDn);

            pictureButtonCLExit = new PictureButton();
            pictureButtonCLExit.Bounds = new Rectangle(187, 0, 53, 53);
            pictureButtonCLExit.bmImage = bmBtClose;
            pictureButtonCLExit.Click += new EventHandler(pictureButtonCLExit_Click);
            this.Controls.Add(pictureButtonCLExit);

            pictureButtonCLType = new PictureButtonCLog[4];
            for (i = 0; i < 4; i++)
            {
                pictureButtonCLType[i] = new PictureButtonCLog();
                pictureButtonCLType[i].callType = enTypes[i];
                pictureButtonCLType[i].Bounds = new Rectangle(187, 53 * (i + 1), 53, 53);
                pictureButtonCLType[i].bmImage = bmBtLogType;
                pictureButtonCLType[i].Click += new EventHandler(pictureButtonCLType_Click);
                this.Controls.Add(pictureButtonCLType[i]);
            }
            // Long presses of the missed and incoming keys send a message to the selected entry or
            // make a new contact of it.
            pictureButtonCLType[0].LongClickType = PictureButton.LongClickBitmapType.SMSType2;
            pictureButtonCLType[0].AutoClick += new PictureButton.EventHandler(pictureButtonCLTypeSMS_Click);
            pictureButtonCLType[1].LongClickType = PictureButton.LongClickBitmapType.NewContactType2;
            pictureButtonCLType[1].AutoClick += new PictureButton.EventHandler(pictureButtonCLTypeNEWContact_Click);

            pictureButtonCall = new PictureButton();
            pictureButtonCall.Bounds = new Rectangle(187, 265, 53, 53);
            pictureButtonCall.bmImage = bmBtCall;
            pictureButtonCall.Click += new EventHandler(pictureButtonCall_Click);
            this.Controls.Add(pictureButtonCall);

            Initializer.Tick += new EventHandler(Initializer_Tick);
            SmartDialer.msgWindow.CallInProgress += new MsgWindow.EventHandlerCallInProgress(msgWindow_CallInProgress);

            this.ClientSize = new Size(240, 320);
            this.KeyPreview = true;
            this.Location = new Point(0, 0);
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Call log";
        }
        #endregion

        #region Events
        /// <summary>
        /// The phone hands Up and Down to OnKeyDown; WinForms would move the focus between the
        /// keys with them instead.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData == Keys.Up) || (keyData == Keys.Down)) return false;
            return base.ProcessDialogKey(keyData);
        }
        #endregion

        #region Other Subroutines
        /// <summary>
        /// Refills the four lists from the log, newest first: slot 3 every call, the others one
        /// call type each.
        /// </summary>
        private void RefreshList()
        {
            long[] lngTotal = new long[4];
            for (int i = 0; i < 4; i++)
            {
                arSortedList[i].Clear();
            }
            int intCount = cl.GetCount();
            for (int i = 0; i < intCount; i++)
            {
                CallLogEntry logEntry = cl[i];
                AddToList(3, logEntry, lngTotal);
                AddToList((int)logEntry.CallType, logEntry, lngTotal);
            }
        }
        /// <summary>
        /// Refills slot 3 with the calls whose name, or number, equals strFilter.
        /// </summary>
        private void RefreshList(string strFilter)
        {
            long[] lngTotal = new long[4];
            arSortedList[3].Clear();
            int intCount = cl.GetCount();
            for (int i = 0; i < intCount; i++)
            {
                CallLogEntry logEntry = cl[i];
                if ((logEntry.Name == strFilter) || (logEntry.Number == strFilter))
                {
                    AddToList(3, logEntry, lngTotal);
                }
            }
        }
        /// <summary>
        /// time is the running total of call lengths, in ticks, from the list's first entry
        /// through this one.
        /// </summary>
        private void AddToList(int intList, CallLogEntry logEntry, long[] lngTotal)
        {
            CLData data = new CLData();
            data.entry = logEntry;
            lngTotal[intList] += logEntry.EndTime.Ticks - logEntry.StartTime.Ticks;
            data.time = lngTotal[intList];
            arSortedList[intList].Add(data);
        }
        #endregion
	}
}
