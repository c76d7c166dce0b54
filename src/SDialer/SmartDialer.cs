/*
 * Filters Pocket Outlook contacts as keys of an on-screen phone keypad are pressed, shows up to
 * four matches at a time, and dials the chosen or typed number. The constructor loads images,
 * opens the Outlook session, reads resource labels and the binary SDialer.ini settings. OnLoad
 * then enables a one-shot timer whose tick runs InitializeProgram to apply the XML style, wire
 * button and message-window events, settle the trial start date and build the first contact
 * snapshot. Searching works on shared state: alContacts holds the filtered snapshot and
 * alPossibleContacts the current matches. Each AddLetters call pushes the previous matches, letter
 * combinations and possible next letters onto stkHistory so the clear key can pop them back.
 * SetContactLabels paints the four rows starting at intActiveContactIndexElement, and
 * RefreshContacts resets the whole search, either reusing or rereading the snapshot.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using WindowsCE.Win32;
using System.Xml;
using System.Globalization;

using OpenNETCF.Phone;
using OpenNETCF.WindowsCE.Forms;
using ScreenOrientation = OpenNETCF.WindowsCE.Forms.ScreenOrientation;
using System.Runtime.InteropServices;

using Microsoft.WindowsMobile.PocketOutlook;

namespace SDialer
{
	public partial class SmartDialer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Standard Win32 close message, sent or posted to the green-key helper window by the
		/// UseGreenKey setter.
		/// </summary>
		private const int WM_CLOSE = 0x0010;
		private const int WM_MAINAPP_ACTIVATED = 0x8004;
		/// <summary>
		/// Opened in the constructor and disposed in Dispose; collContacts is its contact list,
		/// sorted by first or last name according to FirstLastOrder. The intCntIndex values kept in
		/// alContacts index into collContacts, so they match only while its order is the one seen
		/// by the last SyncContacts(true).
		/// </summary>
		private static OutlookSession	appPocketOutlook;
		public static ContactCollection	collContacts;

		/// <summary>
		/// Shows the typed symbols, or, once a contact row is picked, that contact's name, picture
		/// and call numbers; its CallNumber is what the call key dials.
		/// </summary>
		private DisplayButton imgDisplay;

		/// <summary>
		/// Indexed by digit, so imgButton[0] is the 0 key; InitializeProgram stores each index in
		/// intButtonNum, which the click handlers use to pick the key's letters from strBText.
		/// </summary>
		private PictureButtonNumPad[] imgButton = new PictureButtonNumPad[10];
		/// <summary>
		/// Row i shows alPossibleContacts[intActiveContactIndexElement + i]; rows 0 and 3 also
		/// raise partial clicks that scroll the list up or down by one.
		/// </summary>
		private PictureButtonList[] imgButtonList = new PictureButtonList[4];
		private PictureButton imgButtonClear;
		private CallButton imgButtonCall;

		/// <summary>
		/// Written as the first field of SDialer.ini; LoadSettings reads past it without using it.
		/// </summary>
		private static readonly string strBuildInfo = "000868";
		/// <summary>
		/// Holds the start time of this run at first; for an unregistered copy InitializeProgram
		/// may replace it with the earliest recorded first start, and TrialPeriodExpired and TPEx
		/// count elapsed days from it.
		/// </summary>
		private static DateTime dtLoadingDate = DateTime.Now;
		private static int intDaysTrialWork = 14;


		/// <summary>
		/// Images shared by the buttons, filled by LoadImages before InitializeComponent and
		/// disposed in Dispose; bmBkg stays null when no background file exists.
		/// </summary>
		public static Image selectedImage = null;
		public static Image bmpWork = null;
		public static Image bmBtClr = null;
		public static Image bmBtCall = null;
		public static Image bmBtCallEnd = null;
		public static Image bmBtList = null;
		public static Image bmBtNumPad = null;
		public static Image bmArrUpLst = null;
		public static Image bmArrDnLst = null;
		public static Image bmBtClose = null;
		public static Image bmCType = null;
		public static Image bmDisplay = null;
		public static Image bmBkg = null;
		public static Image bmLongClick = null;
		


		/// <summary>
		/// Folder of the running executable; the images, SDialer.ini and sdcap.exe are all located
		/// relative to it.
		/// </summary>
		public static readonly string strAppPath = 
			Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);		
		public static readonly string strImagesSubFolder = strAppPath + @"\Images";
		/// <summary>
		/// LoadOnStartup treats the existence of this file as the setting itself, so no separate
		/// flag is stored.
		/// </summary>
		private static readonly string strSdialerLnkPath = Windows.GetWindowsStartUpFolder() + @"\sdialer.lnk";
		/// <summary>
		/// Holds the tick count of the first program start as a single Int64 for the trial check in
		/// InitializeProgram.
		/// </summary>
		private static readonly string strControlFile = @"\Windows\ctlsd16.dll";
		private static readonly string strValidFile = strAppPath + @"\valid.lst";

		/// <summary>
		/// InitializeProgram picks the square variant when the screen width equals its height.
		/// </summary>
		public static readonly string strXMLFile = strImagesSubFolder + @"\Style.xml";
		public static readonly string strXMLSquareFile = strImagesSubFolder + @"\Style_Square.xml";

		/// <summary>
		/// collContacts.Count at the last full reread. OnActivated rereads when the live count
		/// differs, so setting this to 0 forces a reread on the next activation unless the
		/// collection is empty.
		/// </summary>
		private static int intTotalContactCount = 0;

		/// <summary>
		/// Absolute index into alPossibleContacts of the selected contact, or -1 for none; a row is
		/// drawn selected when this equals intActiveContactIndexElement plus the row number.
		/// </summary>
		public static int intLastPressedListButton = -1;

		/// <summary>
		/// Order matches the three MarkerAt slots: first name, last name, company.
		/// </summary>
		public enum MarkerName{FirstName, LastName, CompanyName};

		/// <summary>
		/// Snapshot of one contact's three searched names plus its position in collContacts, taken
		/// by SyncContacts.
		/// </summary>
		private class stContact
		{
			public string strFirstName;
			public string strLastName;
			public string strCompanyName;
			public int intCntIndex;

			public stContact(string strFN, string strLN, string strCN, int index)
			{
				strFirstName = strFN;
				strLastName = strLN;
				strCompanyName = strCN;
				intCntIndex = index;
			}
		} 

		/// <summary>
		/// One current match: intIndex points into alContacts, not collContacts, and each MarkerAt
		/// slot holds where the match was found in the first name, last name or company, or -1 if
		/// it was not found there.
		/// </summary>
		public class stPossibleContact
		{
			public int intIndex = 0;
			public int[] MarkerAt = {-1,-1,-1};
		}

		/// <summary>
		/// alContacts is the filtered snapshot; alPossibleContacts holds the current matches in
		/// snapshot order; intActiveContactIndexElement is the match shown in the top row.
		/// </summary>
		private static ArrayList alContacts = new ArrayList();
		private ArrayList alPossibleContacts = new ArrayList();
		private int intActiveContactIndexElement = 0;

		/// <summary>
		/// Keys of alPossibleLetterCombinations are the letter strings matched so far, led by a
		/// space or hyphen in begin-of-word mode; only the keys matter, the values are
		/// placeholders. htPossibleNextLetters holds the characters that can follow a match, which
		/// SetSearchedNumpadText uses to filter the keypad letters.
		/// </summary>
		private Hashtable alPossibleLetterCombinations = new Hashtable();
		private Hashtable htPossibleNextLetters = new Hashtable();
		/// <summary>
		/// One entry per AddLetters call, holding the state from before that call; the clear key
		/// pops one to undo a symbol and RefreshContacts empties it.
		/// </summary>
		private Stack stkHistory = new Stack();
		/// <summary>
		/// References to the three collections that AddLetters replaces; they stay unchanged
		/// because AddLetters builds new collections instead of editing these.
		/// </summary>
		private class stHistory
		{
			public ArrayList alPossibleContacts = null;
			public Hashtable alPossibleLetterCombinations = null;
			public Hashtable htPossibleNextLetters = null;
		}

		/// <summary>
		/// When true, a letter sequence must begin a word, at the start of a name or after a space
		/// or hyphen; when false it may appear anywhere in a name.
		/// </summary>
		private static bool blSearchAtBeginOfWord = true;

		private static bool blFirstLastOrder = true;
		public bool FirstLastOrder
		{
			get
			{
				return blFirstLastOrder;
			}
			// Re-sorts collContacts but does not rebuild alContacts; DlgSettingsOptionsGet zeroes
			// intTotalContactCount on a change so the next activation rereads.
			set
			{
				blFirstLastOrder = value;
				if (value)
				{
					collContacts.Sort("FirstName", false);
				}
				else
				{
					collContacts.Sort("LastName", false);
				}
			}
		}

		/// <summary>
		/// Used by SyncContacts when it rereads: contacts with no voice number are skipped, and
		/// with the fax flag too, those whose only numbers are faxes are skipped as well. The fax
		/// flag alone has no effect.
		/// </summary>
		private static bool blSkipWithoutPhoneNumbers = false;
		private static bool blSkipIfOnlyFaxPhoneNumbers = false;

		private static bool blDisplayContactPicture = true;
		public bool DisplayContactPicture
		{
			get
			{
				return blDisplayContactPicture;
			}
			// Clearing the shown picture makes a turned-off option take effect at once; a new
			// picture is set only by buttonMemberListClick.
			set
			{
				blDisplayContactPicture = value;
				imgDisplay.bmContactPicture = null;
			}
		}

		private static bool blEnableEditContact = false;
		public bool EnableEditContact
		{
			get
			{
				return blEnableEditContact;
			}
			// Rows get auto-click and vibration together, so a long press opens the contact's
			// dialog through imgButtonList_AutoClick only when this is on. The rows must already
			// exist, so this runs after InitializeComponent.
			set
			{
				blEnableEditContact = value;
				for (int i=0; i<4; i++)
				{
					imgButtonList[i].blAutoClick = value;
					imgButtonList[i].blVibrate = value;
				}
			}
		}
		
		/// <summary>
		/// Set by Main from a "hide" argument; OnLoad then minimizes and the Description dialog is
		/// skipped.
		/// </summary>
		public static bool blRunMinimaized = false;

		/// <summary>
		/// blMachSuspend is set once talking starts and cleared when a new call begins; only with
		/// both flags true does the end of a call send the talk key.
		/// </summary>
		private static bool blSuspendAfterTalk = false;
		private static bool blMachSuspend = false;

		/// <summary>
		/// blOutgoingCall and blConnectionSuccess track the current call so that, while
		/// blInformOnConnection is on, an outgoing call vibrates once when it connects, or twice at
		/// its end if it never connected.
		/// </summary>
		public static bool blInformOnConnection = true;
		public static bool blConnectionSuccess = false;
		public static bool blOutgoingCall = false;

		/// <summary>
		/// The last choice, which SaveSettings writes: the helper's window comes up only some
		/// time after the helper is started or closed.
		/// </summary>
		private static bool blUseGreenKey = false;
		/// <summary>
		/// True while the helper window exists.
		/// </summary>
		public bool UseGreenKey
		{
			get
			{
				IntPtr hwndSdcap = Windows.FindWindowCE("SDCAP", "sdcap");
				if (hwndSdcap != IntPtr.Zero) return true;
				return false;
			}
			set
			{
				// The close message is built before the branch from whatever handle was found,
				// possibly zero, and is delivered only when a helper exists. Turning on sends it
				// synchronously so the old helper closes before a new sdcap.exe starts with
				// msgWindow's handle as its argument; turning off only posts it, so UseGreenKey
				// may still read true right afterwards.
				IntPtr hwndSdcap = Windows.FindWindowCE("SDCAP", "sdcap");
				Microsoft.WindowsCE.Forms.Message msg = 
					Microsoft.WindowsCE.Forms.Message.Create(hwndSdcap, 
					WM_CLOSE, 
					IntPtr.Zero, 
					IntPtr.Zero);
				blUseGreenKey = value;

				if (value)
				{
					if (hwndSdcap != IntPtr.Zero) Microsoft.WindowsCE.Forms.MessageWindow.SendMessage(ref msg);
					Windows.ProcessStart(strAppPath + @"\sdcap.exe", msgWindow.Hwnd.ToString());
				}
				else if (!value)
				{
					if (hwndSdcap != IntPtr.Zero) Microsoft.WindowsCE.Forms.MessageWindow.PostMessage(ref msg);
				}
			}
		}
		/// <summary>
		/// Letters each key currently searches with, filtered to those that can continue a match
		/// and chosen by enKeybInUse in SetSearchedNumpadText; the index is the digit. Before the
		/// first SetSearchedNumpadText all are empty, so a key adds only its digit.
		/// </summary>
		private static string[] strBText = {"","","","","","","","","",""};
		
		/// <summary>
		/// KEYB_A searches with the set A letters, KEYB_B with set B, and any other value with both
		/// sets joined.
		/// </summary>
		public static KBDINUSE enKeybInUse = KBDINUSE.KEYB_A;

		/// <summary>
		/// Two labels for the letter sets, kept only to be saved and edited in the settings dialog.
		/// </summary>
		private static string[] strKeybName = {"Ru","En"};

		public bool LoadOnStartup
		{
			get
			{
				return File.Exists(strSdialerLnkPath);
			}
			// Writes the command's character count, a '#', then the quoted executable path with a
			// "hide" argument, which Main turns into a minimized start; a 40-character command is
			// written as "40#" followed by it. Turning off deletes the file only if it exists.
			set
			{
				if (value)
				{
					FileStream fs = new FileStream(strSdialerLnkPath, FileMode.Create);
					StreamWriter sw = new StreamWriter(fs);
					string strTemp = "\"" + strAppPath + "\\sdialer.exe\"" + " \"hide\"";
					sw.Write(strTemp.Length.ToString() + "#" + strTemp);
					sw.Close();
					fs.Close();
				}
				else if (!value && File.Exists(strSdialerLnkPath))
				{
					File.Delete(strSdialerLnkPath);
				}
			}
		}

		/// <summary>
		/// Letter sets A and B per key, indexed by digit; filled from resources in the constructor
		/// and then overwritten by LoadSettings or the settings dialog.
		/// </summary>
		private static string[] strLoadedBTextA = new string[10];
		private static string[] strLoadedBTextB = new string[10];

		/// <summary>
		/// Eleven labels for call number types; buttonMemberListClick chooses one per number field.
		/// </summary>
		private static string[] strCallTypeLables = new string[11];

		private static bool blLeftHandKeyboard = false;
		public bool LeftHand
		{
			get
			{
				return blLeftHandKeyboard;
			}
			// Moves the display and contact rows to the right and the keypad to the left edge, or
			// the reverse. Keys 2 to 9 form two columns by parity, 53 pixels apart: right-handed,
			// key 2 goes to 134 and key 3 to 53+134=187; left-handed, key 2 goes to 0 and key 3 to
			// 53. The rows and any open call log also receive the setting.
			set
			{
				blLeftHandKeyboard = value;
				if (value)
				{
					imgDisplay.Left = 106;
					for (int i=0; i<4; i++) 
					{
						imgButtonList[i].Left = 106;
						imgButtonList[i].LeftHand = value;
					}
					imgButtonClear.Left = 53;
					imgButtonCall.Left = 0;
					imgButton[0].Left = 53;
					imgButton[1].Left = 0;
					for (int i=2; i<10; i++)
					{
						imgButton[i].Left = 53 * (i % 2);
					}
				} 
				else 
				{
					imgDisplay.Left = 0;
					for (int i=0; i<4; i++) 
					{
						imgButtonList[i].Left = 0;
						imgButtonList[i].LeftHand = value;
					}
					imgButtonClear.Left = 134;
					imgButtonCall.Left = 187;		
					imgButton[0].Left = 134;
					imgButton[1].Left = 187;
					for (int i=2; i<10; i++)
					{
						imgButton[i].Left = 53 * (i % 2) + 134;
					}
				}
				if (dlgCallLog != null) dlgCallLog.LeftHand = blLeftHandKeyboard;
			}
		}

		/// <summary>
		/// Number of symbols in the current search; AddNumber and typed letters add one, the clear
		/// key removes one. It is the underline length sent to the rows and, once decremented, the
		/// index of the last symbol removed from the display text.
		/// </summary>
		private static int intUnderlineLenght = 0;

		/// <summary>
		/// Stops InitializeProgram from running twice and keeps OnActivated from refreshing before
		/// the first snapshot exists.
		/// </summary>
		private static bool blProgramInitialized = false;

		/// <summary>
		/// Set before the form is left with a search in progress (opening a contact, calling a
		/// found contact) so the next OnActivated keeps the search instead of clearing it;
		/// OnActivated always resets it afterwards.
		/// </summary>
		private static bool blFreezeState = false;
		/// <summary>
		/// Enabled in OnLoad; its first tick runs InitializeProgram, which disables it, so the slow
		/// setup happens after OnLoad has returned.
		/// </summary>
		private static System.Windows.Forms.Timer	Initializer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Dialogs created on first use and kept for reuse; Dispose releases them.
		/// </summary>
		private static Settings		dlgTune = null;
		private static CallLogDlg	dlgCallLog = null;
		public static NewContact NewCnt = null;
		public static MsgWindow msgWindow = new MsgWindow();
		private static RegistrationForm RegForm = null;

		/// <summary>
		/// InitializeComponent must come before the settings because the LeftHand,
		/// EnableEditContact and DisplayContactPicture setters touch the controls. LoadSettings
		/// returns true only when the whole file was read. Otherwise, the current settings are
		/// written back; this also happens when no file exists, after the green key, contact
		/// editing and startup link are turned on.
		/// </summary>
		public SmartDialer()
		{
			Cursor.Current = Cursors.WaitCursor;
			LoadImages();

			InitializeComponent();

			try
			{
				appPocketOutlook = new OutlookSession();
				collContacts = appPocketOutlook.Contacts.Items;
			}
			catch(ExternalException ex)
			{
				MessageBox.Show(SDialer.Properties.Resources.String3 + ": " + ex.ToString());
				Application.Exit();
			}
			if (blFirstLastOrder)
			{
				collContacts.Sort("FirstName", false);
			}
			else
			{
				collContacts.Sort("LastName", false);
			}
			
			strCallTypeLables[0] = SDialer.Properties.Resources.CType0;
			strCallTypeLables[1] = SDialer.Properties.Resources.CType1;
			strCallTypeLables[2] = SDialer.Properties.Resources.CType2;
			strCallTypeLables[3] = SDialer.Properties.Resources.CType3;
			strCallTypeLables[4] = SDialer.Properties.Resources.CType4;
			strCallTypeLables[5] = SDialer.Properties.Resources.CType5;
			strCallTypeLables[6] = SDialer.Properties.Resources.CType6;
			strCallTypeLables[7] = SDialer.Properties.Resources.CType7;
			strCallTypeLables[8] = SDialer.Properties.Resources.CType8;
			strCallTypeLables[9] = SDialer.Properties.Resources.CType9;
			strCallTypeLables[10] = SDialer.Properties.Resources.CType10;

			strLoadedBTextA[0] = SDialer.Properties.Resources.ButtonA0;
			strLoadedBTextB[0] = SDialer.Properties.Resources.ButtonB0;
			strLoadedBTextA[1] = SDialer.Properties.Resources.ButtonA1;
			strLoadedBTextB[1] = SDialer.Properties.Resources.ButtonB1;
			strLoadedBTextA[2] = SDialer.Properties.Resources.ButtonA2;
			strLoadedBTextB[2] = SDialer.Properties.Resources.ButtonB2;
			strLoadedBTextA[3] = SDialer.Properties.Resources.ButtonA3;
			strLoadedBTextB[3] = SDialer.Properties.Resources.ButtonB3;
			strLoadedBTextA[4] = SDialer.Properties.Resources.ButtonA4;
			strLoadedBTextB[4] = SDialer.Properties.Resources.ButtonB4;
			strLoadedBTextA[5] = SDialer.Properties.Resources.ButtonA5;
			strLoadedBTextB[5] = SDialer.Properties.Resources.ButtonB5;
			strLoadedBTextA[6] = SDialer.Properties.Resources.ButtonA6;
			strLoadedBTextB[6] = SDialer.Properties.Resources.ButtonB6;
			strLoadedBTextA[7] = SDialer.Properties.Resources.ButtonA7;
			strLoadedBTextB[7] = SDialer.Properties.Resources.ButtonB7;
			strLoadedBTextA[8] = SDialer.Properties.Resources.ButtonA8;
			strLoadedBTextB[8] = SDialer.Properties.Resources.ButtonB8;
			strLoadedBTextA[9] = SDialer.Properties.Resources.ButtonA9;
			strLoadedBTextB[9] = SDialer.Properties.Resources.ButtonB9;

			bool blSaveRequired = false;
			string strFileName = strAppPath + @"\SDialer.ini";
			if (File.Exists(strFileName))
			{
				blSaveRequired = LoadSettings(strFileName);
			}
			else
			{
				UseGreenKey = true;
				EnableEditContact = true;
				LoadOnStartup = true;
			}
			
			if (!blSaveRequired) SaveSettings(strFileName);

			Initializer.Tick += new System.EventHandler(Initializer_Tick);

			Cursor.Current = Cursors.Default;
		}

		void Initializer_Tick(object sender, EventArgs e)
		{
			InitializeProgram();
		}

		/// <summary>
		/// Wires the message-window events and registers it for Outlook and phone notifications,
		/// applies the screen's XML style, hooks the button events and loads hot keys. It then
		/// settles the trial start date, builds the first contact snapshot and shows the last call.
		/// Disabling the timer first keeps a later tick from calling back in.
		/// </summary>
		private void InitializeProgram()
		{
			Initializer.Enabled = false;
			if (blProgramInitialized) return;

			Cursor.Current = Cursors.WaitCursor;

			msgWindow.ContactsChanged += new MsgWindow.EventHandler(msgWindow_ContactsChanged);
			msgWindow.CallInProgress += new MsgWindow.EventHandlerCallInProgress(msgWindow_CallInProgress);
			msgWindow.TalkInProgress += new MsgWindow.EventHandlerTalkInProgress(msgWindow_TalkInProgress);
			msgWindow.KeyDown += new MsgWindow.EventHandlerKeyDownUp(SDialer_KeyDown);
			Windows.POOMNotificationsWindow(msgWindow.Hwnd);
			Windows.RegestryActiveCallNotify(msgWindow.Hwnd);
			Windows.RegestryPhoneCallTalkingNotify(msgWindow.Hwnd);

			// Any failure while styling shows one message and leaves the remaining controls with
			// their designer values; the reader is closed either way.
			SDXmlTextReader xmlReader = null;
			try
			{
				Rectangle rctBounds = Screen.PrimaryScreen.Bounds;
				if (rctBounds.Width == rctBounds.Height)
				{
					xmlReader = new SDXmlTextReader(strXMLSquareFile);
				} 
				else 
				{
					xmlReader = new SDXmlTextReader(strXMLFile);
				}
				xmlReader.WhitespaceHandling = WhitespaceHandling.None;
				// The background colour is also shared with every PictureButton through a static
				// field.
				if (xmlReader.Read("BackgroundColor"))
				{
					BackColor = xmlReader.ReadColor();
					PictureButton.BkgColor = BackColor;
				}
				if (xmlReader.Read("DlgMain"))
				{
					if (xmlReader.Read("Display"))
					{
						if (xmlReader.Read("TextColor")) imgDisplay.ForeColor = xmlReader.ReadColor();
						if (xmlReader.Read("Font")) imgDisplay.Font = xmlReader.ReadFont();
						if (xmlReader.Read("SmallFont")) imgDisplay.SmallFont = xmlReader.ReadFont();
					}
					if (xmlReader.Read("BtnContact"))
					{
						if (xmlReader.Read("TextColor"))
						{
							Color color = xmlReader.ReadColor();
							for (int i=0; i<4; i++) imgButtonList[i].ForeColor = color;
						}
						if (xmlReader.Read("SelectedTextColor")) PictureButtonList.colorActiveText = xmlReader.ReadColor();
						if (xmlReader.Read("Font"))
						{
							Font font = xmlReader.ReadFont();
							for (int i=0; i<4; i++) imgButtonList[i].Font = font;
						}
						if (xmlReader.Read("UnderlineColor")) PictureButtonList.colorUnredline = xmlReader.ReadColor();
						if (xmlReader.ReadAttribute(3)) 
							PictureButtonList.intUnderlineHeight = Convert.ToInt32(xmlReader.Value);
					}
					if (xmlReader.Read("BtnClear"))
					{
						if (xmlReader.Read("LongClickTextColor")) imgButtonClear.ForeColor = xmlReader.ReadColor();
						if (xmlReader.Read("BackgroundColorLongClickText")) imgButtonClear.colorBkgLongClickText = xmlReader.ReadColor();
						if (xmlReader.ReadAttribute(3)) imgButtonClear.blColorBkgLongClickTextEnabled = xmlReader.Value.ToLower()=="yes";
						if (xmlReader.Read("LongClickFont")) imgButtonClear.RightTopFont = xmlReader.ReadFont();
					}
					if (xmlReader.Read("BtnNumPad"))
					{
						// The long-click text colour goes to keys 1 to 9, the long-click
						// background to keys 2 to 9 and the fonts to all ten; key 0 gets its own
						// long-click styling from BtnNumPad_0.
						if (xmlReader.Read("LongClickTextColor"))
						{
							Color color = xmlReader.ReadColor();
							for (int i=1; i<10; i++) imgButton[i].ForeColor = color;
						}
						if (xmlReader.Read("BackgroundColorLongClickText"))
						{
							Color color = xmlReader.ReadColor();
							bool blColorBkgLongClickTextEnabled = false;
							if (xmlReader.ReadAttribute(3))  blColorBkgLongClickTextEnabled = xmlReader.Value.ToLower()=="yes";
							for (int i=2; i<10; i++)
							{
								imgButton[i].colorBkgLongClickText = color;
								imgButton[i].blColorBkgLongClickTextEnabled = blColorBkgLongClickTextEnabled;
							}
						}
						if (xmlReader.Read("TextColorNumber")) PictureButtonNumPad.colorNum = xmlReader.ReadColor();
						if (xmlReader.Read("TextColorA")) PictureButtonNumPad.colorA = xmlReader.ReadColor();
						if (xmlReader.Read("TextColorB")) PictureButtonNumPad.colorB = xmlReader.ReadColor();

						if (xmlReader.Read("BackgroundColorTextA")) 
						{
							PictureButtonNumPad.colorBkgA = xmlReader.ReadColor();
							if (xmlReader.ReadAttribute(3)) PictureButtonNumPad.blColorBkgAEnabled = xmlReader.Value.ToLower() == "yes";
						}
						if (xmlReader.Read("BackgroundColorTextB")) 
						{
							PictureButtonNumPad.colorBkgB = xmlReader.ReadColor();
							if (xmlReader.ReadAttribute(3)) PictureButtonNumPad.blColorBkgBEnabled = xmlReader.Value.ToLower() == "yes";
						}
						if (xmlReader.Read("LongClickFont")) 
						{
							Font font = xmlReader.ReadFont();
							for (int i=1; i<10; i++) imgButton[i].RightTopFont = font;
						}
						if (xmlReader.Read("Font"))
						{
							Font font = xmlReader.ReadFont();
							for (int i=0; i<10; i++) imgButton[i].Font = font;
						}
						if (xmlReader.Read("SmallFont"))
						{
							Font font = xmlReader.ReadFont();
							for (int i=0; i<10; i++) imgButton[i].SmallFont = font;
						}
					}
					if (xmlReader.Read("BtnNumPad_0"))
					{
						if (xmlReader.Read("LongClickTextColor")) imgButton[0].ForeColor = xmlReader.ReadColor();
						if (xmlReader.Read("BackgroundColorLongClickText")) 
						{
							imgButton[0].colorBkgLongClickText = xmlReader.ReadColor();
							if (xmlReader.ReadAttribute(3)) imgButton[0].blColorBkgLongClickTextEnabled = xmlReader.Value.ToLower()=="yes";
						}
						if (xmlReader.Read("LongClickFont")) imgButton[0].RightTopFont = xmlReader.ReadFont();
					}
					if (xmlReader.Read("BtnCall"))
					{
						if (xmlReader.Read("LongClickTextColor")) imgButtonCall.ForeColor = xmlReader.ReadColor();
						if (xmlReader.Read("BackgroundColorLongClickText")) imgButtonCall.colorBkgLongClickText = xmlReader.ReadColor();
						if (xmlReader.ReadAttribute(3)) imgButtonCall.blColorBkgLongClickTextEnabled = xmlReader.Value.ToLower()=="yes";
						if (xmlReader.Read("TextColor")) CallButton.colorText = xmlReader.ReadColor();
						if (xmlReader.Read("LongClickFont")) imgButtonCall.RightTopFont = xmlReader.ReadFont();
						if (xmlReader.Read("Font")) imgButtonCall.Font = xmlReader.ReadFont();
					}
				}
			}
			catch
			{
				MessageBox.Show(SDialer.Properties.Resources.String9);
			}
			finally
			{
				if (xmlReader != null) xmlReader.Close();
			}

			imgDisplay.DisplayEmpty += new DisplayButton.EventHandlerDB(imgDisplay_DisplayEmpty);

			// Row numbers let the handlers turn a row into an absolute match index; only the top
			// and bottom rows scroll, on both short and long partial presses.
			for(int i=0; i<4; i++)
			{
				// Long press opens the contact only when EnableEditContact is on.
				imgButtonList[i].blAutoClick = EnableEditContact;
				imgButtonList[i].AutoClick += new PictureButton.EventHandler(imgButtonList_AutoClick);
				imgButtonList[i].Click += new System.EventHandler(imgButtonList_Click);
				imgButtonList[i].intButtonNum = i;
			}
			imgButtonList[0].PBPartialClick += 
				new PictureButton.EventHandler(SDialer_PBPartialClickUp);
			imgButtonList[0].PBPartialAutoClick +=
				new PictureButton.EventHandler(SDialer_PBPartialClickUp);
			imgButtonList[3].PBPartialClick += 
				new PictureButton.EventHandler(SDialer_PBPartialClickDown);
			imgButtonList[3].PBPartialAutoClick +=
				new PictureButton.EventHandler(SDialer_PBPartialClickDown);
            
			imgButtonClear.Click += new System.EventHandler(imgButtonClear_Click);
			imgButtonClear.AutoClick += new PictureButton.EventHandler(imgButtonClear_AutoClick);
			imgButtonClear.RightTopText = SDialer.Properties.Resources.String8;

			imgButtonCall.Click += new System.EventHandler(imgButtonCall_Click);
			imgButtonCall.AutoClick += new PictureButton.EventHandler(imgButtonCall_AutoClick);
			imgButtonCall.RightTopText = SDialer.Properties.Resources.String7;

			// Every key types its digit on a short press; on a long press key 1 opens Settings,
			// keys 2 to 9 run their hot keys and key 0 adds "+".
			for(int i=0; i<10; i++)
			{
				imgButton[i].Click += new System.EventHandler(imgButtonNumPad_Click);
				imgButton[i].intButtonNum = i;	
			}
            
			imgButton[1].LongClickType = PictureButton.LongClickBitmapType.Settings;
			imgButton[1].AutoClick += new PictureButton.EventHandler(imgButtonNumPad1_AutoClick);
			imgButton[2].AutoClick += new PictureButton.EventHandler(imgButtonNumPad_AutoClick);
			imgButton[3].AutoClick += new PictureButton.EventHandler(imgButtonNumPad_AutoClick);
			imgButton[4].AutoClick += new PictureButton.EventHandler(imgButtonNumPad_AutoClick);
			imgButton[5].AutoClick += new PictureButton.EventHandler(imgButtonNumPad_AutoClick);
			imgButton[6].AutoClick += new PictureButton.EventHandler(imgButtonNumPad_AutoClick);
			imgButton[7].AutoClick += new PictureButton.EventHandler(imgButtonNumPad_AutoClick);
			imgButton[8].AutoClick += new PictureButton.EventHandler(imgButtonNumPad_AutoClick);
			imgButton[9].AutoClick += new PictureButton.EventHandler(imgButtonNumPad_AutoClick);
			
			imgButton[0].RightTopText = "+";
			imgButton[0].AutoClick += new PictureButton.EventHandler(imgButtonNumPad0_AutoClick);

			// Hot keys must be loaded before SetNumPadAutoClickLables reads them.
			HotKey.Load();
			SetNumPadAutoClickLables();

            
			// For an unregistered copy, the trial start is the earlier of the registry's first
			// start time and the ticks in the control file, or the current time when the file is
			// missing or empty. If this run is no later than that, it is recorded in both places;
			// otherwise dtLoadingDate takes the earlier date. Example: registry day 1, file day 3,
			// now day 10 gives dtLoadingDate day 1, and TrialPeriodExpired turns true after day
			// 15.
			if (!Registered)
			{
				DateTime dtRegDate = DateTime.Now;

				if (File.Exists(strControlFile))
				{
					BinaryReader reader = null;
					try
					{
						reader = new BinaryReader(File.Open(strControlFile, FileMode.Open));
						if (reader.BaseStream.Length > 0) dtRegDate = new DateTime(reader.ReadInt64());
					}
					catch(EndOfStreamException exc)
					{
						MessageBox.Show(
							SDialer.Properties.Resources.String6 + "- " + exc.GetType().Name);
						Close();
					}
					finally
					{
						if (reader != null) reader.Close();
					}
				}

				DateTime F = SDRegistry.FirstProgramStartTime;
				DateTime F1 = (dtRegDate > F) ? F : dtRegDate;
				if (dtLoadingDate <= F1)
				{
					SDRegistry.FirstProgramStartTime = dtLoadingDate;
                
					FileStream fs = new FileStream(strControlFile, FileMode.Create);
					BinaryWriter w = new BinaryWriter(fs);
					w.Write(dtLoadingDate.Ticks);
					w.Close();
					fs.Close();
				}
				else
				{
					dtLoadingDate = F1;
				}
			}
            
			// Snapshot first, then the last call, and only then the initialized flags, so
			// OnActivated refreshes only once data exists.
			RefreshContacts(true);
			
            
			SetLastCall();
            
			PictureButton.blProgramInitialized = true;
			blProgramInitialized = true;

			// The description dialog appears only on a visible start and when the registry flag is
			// set.
			if (!blRunMinimaized) if(SDRegistry.Description)
			{
				Description dlgDesc = new Description();
				dlgDesc.Show();
			}

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Releases the shared images, the Outlook session and the dialogs, then turns the green
		/// key off so the helper window gets a posted close.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (bmBkg != null) bmBkg.Dispose();
			if (bmDisplay != null) bmDisplay.Dispose();
			if (selectedImage != null) selectedImage.Dispose();
			if (bmpWork != null) bmpWork.Dispose();
			if (bmBtClr != null) bmBtClr.Dispose();
			if (bmBtCall != null) bmBtCall.Dispose();
			if (bmBtCallEnd != null) bmBtCallEnd.Dispose();
			if (bmBtList != null) bmBtList.Dispose();
			if (bmBtNumPad != null) bmBtNumPad.Dispose();
			if (bmArrUpLst != null) bmArrUpLst.Dispose();
			if (bmArrDnLst != null) bmArrDnLst.Dispose();
			if (bmBtClose != null) bmBtClose.Dispose();
			if (bmCType != null) bmCType.Dispose();
			if (bmLongClick != null) bmLongClick.Dispose();
			if (appPocketOutlook != null) appPocketOutlook.Dispose();
			if (dlgTune != null) dlgTune.Dispose();
			if (dlgCallLog != null) dlgCallLog.Dispose();
			if (msgWindow != null) msgWindow.Dispose();
			if (NewCnt != null) NewCnt.Dispose();
			UseGreenKey = false;
			base.Dispose( disposing );
		}

		/// <summary>
		/// A first argument of "hide", as written into the startup file by LoadOnStartup, starts
		/// the dialer minimized.
		/// </summary>
		static void Main(string [] args)
		{
			if ((args.Length > 0) && (args[0] == "hide")) blRunMinimaized = true;
			SmartDialer _Dlg = new SmartDialer();
			Application.Run(_Dlg);
			_Dlg.Dispose();
		}

		/// <summary>
		/// Refreshes the corner hints of keys 2 to 9 from their hot keys: a contact hot key shows
		/// its short name, or "?" if it has none, and the other types show a matching long-click
		/// bitmap instead of text.
		/// </summary>
		private void SetNumPadAutoClickLables()
		{
			for(int i=2; i<10; i++)
			{
				imgButton[i].RightTopText = "";
				imgButton[i].LongClickType = PictureButton.LongClickBitmapType.Nothing;

				switch ((HotKeyType)(HotKey.KeyType[i]))
				{
					case HotKeyType.HKT_Contact: 
						if (HotKey.ContactName[i].Length == 0) imgButton[i].RightTopText = "?";
						else imgButton[i].RightTopText = HotKey.ContactName[i];
						break;
					case HotKeyType.HKT_Cprog: 
						imgButton[i].LongClickType = PictureButton.LongClickBitmapType.Cprog;
						break;
					case HotKeyType.HKT_SMS:
						imgButton[i].LongClickType = PictureButton.LongClickBitmapType.SMSType1;
						break;
					case HotKeyType.HKT_NewContact:
						imgButton[i].LongClickType = PictureButton.LongClickBitmapType.NewContactType1;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// The background is drawn stretched into a bitmap of portrait proportions, with the
		/// shorter screen side as width; a 320 by 240 screen gives a 240 by 320 bitmap. The
		/// background is optional, but any other image that is missing or unreadable shows an error
		/// and exits.
		/// </summary>
		private void LoadImages()
		{
			try
			{
				string strImageFileName = "";

				strImageFileName = strImagesSubFolder + @"\bmBkg.gif";
				if (File.Exists(strImageFileName))
				{
					Rectangle rctBounds = Screen.PrimaryScreen.Bounds;
					if (rctBounds.Width > rctBounds.Height)
					{
						bmBkg = new Bitmap(rctBounds.Height, rctBounds.Width);
					} 
					else
					{
						bmBkg = new Bitmap(rctBounds.Width, rctBounds.Height);
					}

					using (Graphics graph = Graphics.FromImage(bmBkg))
					{
						Image Background = new Bitmap(Path.GetFullPath(strImageFileName));
						graph.DrawImage(Background, new Rectangle(0, 0, bmBkg.Width, bmBkg.Height), 
							new Rectangle(0, 0, Background.Width, Background.Height), GraphicsUnit.Pixel);
						Background.Dispose();
					}
				}

				strImageFileName = strImagesSubFolder + @"\bmSelected.gif";
				selectedImage = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmWork.gif";
				bmpWork = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmDisplay.gif";
				bmDisplay = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmBtClr.gif";
				bmBtClr = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmBtCall.gif";
				bmBtCall = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmBtCallEnd.gif";
				bmBtCallEnd = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmBtList.gif";
				bmBtList = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmNumPad.gif";
				bmBtNumPad = new Bitmap(Path.GetFullPath(strImageFileName));

				strImageFileName = strImagesSubFolder + @"\bmBtClose.gif";
				bmBtClose = new Bitmap(Path.GetFullPath(strImageFileName));

				strImageFileName = strImagesSubFolder + @"\bmArrUpLst.gif";
				bmArrUpLst = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmArrDnLst.gif";
				bmArrDnLst = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmCType.gif";
				bmCType = new Bitmap(Path.GetFullPath(strImageFileName));
                
				strImageFileName = strImagesSubFolder + @"\bmLongClick.gif";
				bmLongClick = new Bitmap(Path.GetFullPath(strImageFileName));
			}
			catch
			{
				MessageBox.Show(SDialer.Properties.Resources.String4);
				Application.Exit();
			}
		}

		/// <summary>
		/// True when the trimmed owner information is non-empty and the trimmed stored registration
		/// key equals the key DeviceId computes from it.
		/// </summary>
		public static bool Registered 
		{
			get
			{
				string strOwnerInformationRAW = DeviceId.GetOwnerInformation().Trim();
				if ((strOwnerInformationRAW.Length > 0) && 
					(SDRegistry.RegistrationKey.Trim() == DeviceId.GetHandangoRegKey(strOwnerInformationRAW))) return true;
				return false;
			}
		}

		/// <summary>
		/// True once dtLoadingDate is more than intDaysTrialWork days before now; with 14 days, a
		/// start 15 days ago is expired and one 13 days ago is not.
		/// </summary>
		public static bool TrialPeriodExpired
		{
			get
			{
				DateTime d = DateTime.Now;
				if (dtLoadingDate < d.AddDays(-intDaysTrialWork)) return true;
				return false;
			}
		}

		/// <summary>
		/// Same test as Registered, with DeviceId.GHRK supplying the compared key.
		/// </summary>
		public static bool Reg
		{
			get
			{
				string strOwnerInformationRAW = DeviceId.GetOwnerInformation().Trim();
				if ((strOwnerInformationRAW.Length > 0) && 
					(SDRegistry.RegistrationKey.Trim() == DeviceId.GHRK(strOwnerInformationRAW))) return true;
				return false;
			}
		}

		/// <summary>
		/// Like TrialPeriodExpired but with a fixed 35-day window.
		/// </summary>
		public static bool TPEx
		{
			get
			{
				DateTime d = DateTime.Now;
				if (dtLoadingDate < d.AddDays(-35)) return true;
				return false;
			}
		}

		/// <summary>
		/// Without a background image, the default background is painted and the strip above the
		/// display is filled black.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (bmBkg == null)
			{
				base.OnPaintBackground (e);
				SolidBrush brush = new SolidBrush(Color.Black);
				e.Graphics.FillRectangle(brush, 0, 0,
					this.ClientRectangle.Width, imgDisplay.Top);
				brush.Dispose();
			}
			else
			{
				e.Graphics.DrawImage(bmBkg, 0, 0);
			}
		}
        
		/// <summary>
		/// Starting minimized is handled here; the timer then runs InitializeProgram once the
		/// message loop processes its tick.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			if (blRunMinimaized) Windows.ShowWindow(Windows.GetHWnd(this), Windows.SHOWWINDOW.SW_MINIMIZE);
			Initializer.Enabled = true;
		}

		/// <summary>
		/// Outlook reported a change, so the snapshot is reread and the search reset even if a
		/// frozen state was pending.
		/// </summary>
		private void msgWindow_ContactsChanged(object sender, EventArgs e)
		{
			blFreezeState = false;
			RefreshContacts(true);
		}

		/// <summary>
		/// At call start the connection flags are reset and the direction is recorded. At call end,
		/// with notifications on, an outgoing call that never connected vibrates twice, and the
		/// last-call display and missed marker are refreshed. If talking took place and the suspend
		/// option is on, a silent press and release of VK_TTALK is also synthesized, followed by a
		/// 60 ms pause.
		/// </summary>
		private void msgWindow_CallInProgress(object sender, bool callinprogress)
		{
			if (callinprogress)
			{
				blMachSuspend = false;
				blConnectionSuccess = false;
				blOutgoingCall = SDRegistry.PhoneOutgoingCall;
			}
			else
			{
				if (blInformOnConnection && blOutgoingCall && !blConnectionSuccess) Vibration.Vibration.TriggerVibrateTvice();
				SetLastCall();
				if (blMachSuspend && blSuspendAfterTalk)
				{
					Windows.keybd_event(Windows.VK_TTALK, 0, Windows.KEYEVENTF_SILENT, 0);
					Windows.keybd_event(Windows.VK_TTALK, 0, Windows.KEYEVENTF_SILENT | Windows.KEYEVENTF_KEYUP, 0);
					Windows.Sleep(60);
				}
			}
		}

		/// <summary>
		/// The argument is ignored: any talk notification marks that talking occurred and clears
		/// the freeze. For an outgoing call the first one vibrates once; blConnectionSuccess then
		/// stops repeats and the double vibration at call end.
		/// </summary>
		private void msgWindow_TalkInProgress(object sender, bool talkinprogress)
		{
			blMachSuspend = true;
			blFreezeState = false;
			if (blInformOnConnection && blOutgoingCall && !blConnectionSuccess) 
			{
				blConnectionSuccess = true;
				Vibration.Vibration.TriggerVibrate();
			}
		}

		/// <summary>
		/// Order matters: values are taken from the dialog first, then saved, and only then are the
		/// hot-key labels and the cleared search drawn from them. Options needing a reread zero
		/// intTotalContactCount, and the reread happens on the next activation.
		/// </summary>
		private void dlgTune_DataChanged(object sender, EventArgs e)
		{
			DlgSettingsOptionsGet();
			SaveSettings(strAppPath + @"\SDialer.ini");
			SetNumPadAutoClickLables();
			RefreshContacts(false);
		}

		/// <summary>
		/// Maps the row to its match, the match to alContacts and that to the collContacts
		/// position; a top index of 5 and row 2 give match 7. The freeze keeps the search when the
		/// form is reactivated after the contact dialog closes.
		/// </summary>
		private void imgButtonList_AutoClick(object sender, EventArgs e)
		{
			PictureButtonList listButton = (PictureButtonList)sender;
			int intCntNum = intActiveContactIndexElement + listButton.intButtonNum;
			if ((intCntNum >= 0 )&&(intCntNum  < alPossibleContacts.Count))
			{
				int n = ((stContact)alContacts[((stPossibleContact)alPossibleContacts[intCntNum]).intIndex]).intCntIndex;
				Contact ctTemp = collContacts[n];
				blFreezeState = true;
				ctTemp.ShowDialog();
			}
		}

		/// <summary>
		/// A second tap on the already selected contact cycles the display to its next number;
		/// otherwise the tapped contact becomes selected, is shown, and the row highlight moves.
		/// </summary>
		private void imgButtonList_Click(object sender, EventArgs e)
		{
			PictureButtonList listButton = (PictureButtonList)sender;
			if (intLastPressedListButton == listButton.intButtonNum + intActiveContactIndexElement)
			{
				imgDisplay.DisplayNext();
			}
			else
			{
				intLastPressedListButton = intActiveContactIndexElement + listButton.intButtonNum;
				buttonMemberListClick(intLastPressedListButton);
				SetContactLabels(intActiveContactIndexElement);
			}
		}

		private void SDialer_PBPartialClickUp(object sender, EventArgs e)
		{
			listShiftUp();
		}

		private void SDialer_PBPartialClickDown(object sender, EventArgs e)
		{
			listShiftDown();
		}

		/// <summary>
		/// An unregistered copy past its trial opens the registration form with the number instead
		/// of dialing. Otherwise a non-empty number is dialed and the active window minimized; an
		/// empty number does nothing.
		/// </summary>
		private void MakeCall(string callnum)
		{
			if (!Registered && TrialPeriodExpired)
			{
				RegForm = new RegistrationForm();
				RegForm.CallNumber = callnum;
				RegForm.ShowDialog();
				RegForm.Dispose();
				RegForm = null;
			}
			else
			{
				if (callnum.Length > 0)
				{
					Phone.MakeCall(callnum);
					Windows.ShowWindow(Windows.GetActiveWindow(), 
						Windows.SHOWWINDOW.SW_MINIMIZE);
				}
			}
		}

		/// <summary>
		/// Copying the log's last missed call time into the registry marks the current missed calls
		/// as seen, so SetLastCall stops flagging them; while the button was flagged, the log opens
		/// on missed calls, otherwise on all calls.
		/// </summary>
		private void imgButtonCall_AutoClick(object sender, EventArgs e)
		{
			if (dlgCallLog==null) dlgCallLog = new CallLogDlg(Windows.GetActiveWindow(), blLeftHandKeyboard);
			CallLog ctl = new CallLog();
			SDRegistry.LastMissedCallTime = ctl.LastMissedCallTime;
			ctl.Dispose();
			if (imgButtonCall.NeedClick)
			{
				imgButtonCall.NeedClick = false;
				dlgCallLog.Show(CallType.Missed);
			}
			else
			{
				dlgCallLog.Show(CallType.All);
			}
		}

		/// <summary>
		/// While a call is active the button synthesizes a press and release of key code 0x73
		/// instead of dialing; otherwise it dials the display's number, freezing the search if the
		/// number came from a contact.
		/// </summary>
		private void imgButtonCall_Click(object sender, EventArgs e)
		{
			if (SDRegistry.PhoneActiveCallCount > 0) 
			{
				WindowsCE.Win32.Windows.keybd_event(0x73, 0, 0, 0);
				WindowsCE.Win32.Windows.keybd_event(0x73, 0, WindowsCE.Win32.Windows.KEYEVENTF_KEYUP, 0);
			}
			else 
			{
				if (imgDisplay.ContactFound) blFreezeState = true;
				MakeCall(imgDisplay.CallNumber);
			}
		}

		/// <summary>
		/// A long press clears the whole search without rereading contacts.
		/// </summary>
		private void imgButtonClear_AutoClick(object sender, EventArgs e)
		{
			RefreshContacts(false);
		}

		/// <summary>
		/// If a contact is shown, only the display is cleared and the search stays. Otherwise the
		/// last symbol is undone: with text "53" the count drops from 2 to 1 and index 1 is
		/// removed, leaving "5", and the state from before that symbol is popped. With nothing to
		/// undo the window is minimized.
		/// </summary>
		private void imgButtonClear_Click(object sender, EventArgs e)
		{
			intLastPressedListButton = -1;
			SetContactLabels(intActiveContactIndexElement);
			if (imgDisplay.ContactFound) 
			{
				imgDisplay.Clear();
			}
			else
			{
				if (stkHistory.Count > 0)
				{
					intUnderlineLenght -= 1;
					imgDisplay.Text = imgDisplay.Text.Remove(intUnderlineLenght, 1);

					stHistory stkTemp = (stHistory)stkHistory.Pop();
					alPossibleContacts = stkTemp.alPossibleContacts;
					alPossibleLetterCombinations = stkTemp.alPossibleLetterCombinations;
					htPossibleNextLetters = stkTemp.htPossibleNextLetters;

					imgDisplay.Invalidate();

					SetSearchedNumpadText();
					intActiveContactIndexElement = 0;
					SetContactLabels(0);
					GC.Collect();
				}
				else
				{
					Windows.ShowWindow(Windows.GetActiveWindow(), 
						Windows.SHOWWINDOW.SW_MINIMIZE);
				}
			}
		}

		/// <summary>
		/// On an empty display the clear key shows the close image, fitting the minimize that
		/// imgButtonClear_Click performs when nothing is left to undo.
		/// </summary>
		private void imgDisplay_DisplayEmpty(object sender, bool empty)
		{
			if (empty)
			{
				imgButtonClear.bmImage = bmBtClose;
			}
			else
			{
				imgButtonClear.bmImage = bmBtClr;
			}
			imgButtonClear.Invalidate();
		}

		/// <summary>
		/// A long press on key 0 adds "+" and searches with the 0 key's letters plus "+".
		/// </summary>
		private void imgButtonNumPad0_AutoClick(object sender, EventArgs e)
		{
			int intNumerToAdd = ((PictureButtonNumPad)sender).intButtonNum;
			AddNumber(intNumerToAdd, "+");
		}

		/// <summary>
		/// Typing a digit drops the row selection and searches with that key's letters plus the
		/// digit itself.
		/// </summary>
		private void imgButtonNumPad_Click(object sender, EventArgs e)
		{
			intLastPressedListButton = -1;
			int intNumerToAdd = ((PictureButtonNumPad)sender).intButtonNum;
			AddNumber(intNumerToAdd, intNumerToAdd.ToString());
		}

		/// <summary>
		/// The dialog is created and filled once; later opens show it as it was left, and edits
		/// come back through DataChanged to dlgTune_DataChanged.
		/// </summary>
		private void imgButtonNumPad1_AutoClick(object sender, EventArgs e)
		{
			if (dlgTune == null)
			{
				Cursor.Current = Cursors.WaitCursor;
				dlgTune = new Settings();
				DlgSettingsOptionsSet();
				dlgTune.DataChanged += new Settings.EventHandler(dlgTune_DataChanged);
				Cursor.Current = Cursors.Default;
			}
			dlgTune.Show();
		}

		/// <summary>
		/// Removes double quotes so a name or number cannot end the quoted tmail argument early;
		/// null is returned unchanged.
		/// </summary>
		private static string StripQuotes(string value)
		{
			if (value == null) return value;
			return value.Replace("\"", "");
		}

		/// <summary>
		/// For a contact hot key, an empty slot takes the display's current number and a name cut
		/// to six characters, or "******" when there is none, and is saved. A stored "*", "#" or
		/// "+" is added to the search as a symbol of this key; any other stored number is dialed.
		/// </summary>
		private void imgButtonNumPad_AutoClick(object sender, EventArgs e)
		{
			int i = ((PictureButtonNumPad)sender).intButtonNum;
			switch ((HotKeyType)(HotKey.KeyType[i]))
			{
				case HotKeyType.HKT_Contact: 
					if (HotKey.PhoneNumber[i].Length == 0)	//empty hotkey
					{
						HotKey.PhoneNumber[i] = imgDisplay.CallNumber;
						string contactname = "";
						if (imgDisplay.ContactName.Length > 6)	contactname = imgDisplay.ContactName.Substring(0, 6);
						else if (imgDisplay.ContactName.Length == 0) contactname = "******";
						else contactname = imgDisplay.ContactName;
						
						HotKey.ContactName[i] = contactname;
						HotKey.Save();
						((PictureButtonNumPad)sender).RightTopText = contactname;
					}
					else if (HotKey.PhoneNumber[i].Length == 1)	//starkey
					{
						if ((HotKey.PhoneNumber[i] == "*") || 
							(HotKey.PhoneNumber[i] == "#") || 
							(HotKey.PhoneNumber[i] == "+"))
							AddNumber(i, HotKey.PhoneNumber[i]);
						else MakeCall(HotKey.PhoneNumber[i]);
					}
					else	//phone number
						MakeCall(HotKey.PhoneNumber[i]);
					break;

				case HotKeyType.HKT_Cprog: 
					Windows.ProcessStart(@"\Windows\Cprog.exe");
					break;

				case HotKeyType.HKT_SMS:
					// An SMS is started only when there is a number, addressed as the
					// quote-stripped name followed by the number in angle brackets.
					if (imgDisplay.CallNumber.Length > 0)
					{
						Windows.ProcessStart(@"\Windows\tmail.exe", 
							"-service \"SMS\" -to \"" + StripQuotes(imgDisplay.ContactName) + " <" + StripQuotes(imgDisplay.CallNumber) + "> \"");
					}
					break;

				case HotKeyType.HKT_NewContact:
					// The form is restored before the new-contact dialog opens; that dialog is
					// created once and then passed the display's number.
					this.WindowState = FormWindowState.Normal;
					if (NewCnt==null)
					{
						NewCnt = new NewContact();
						NewCnt.collContacts = collContacts;
					}
					NewCnt.New(imgDisplay.CallNumber);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// On the first run the stored missed-call time is 0, so it is only recorded; later, a
		/// newer missed call in the log flags the call button. The last call, or empty strings when
		/// the log has none, goes to the display.
		/// </summary>
		private void SetLastCall()
		{
			CallLog clog = new CallLog();
			long lngLogMissedCall = clog.LastMissedCallTime;
			long lngStoredMissedCall = SDRegistry.LastMissedCallTime;
			if (lngStoredMissedCall==0) SDRegistry.LastMissedCallTime = lngLogMissedCall;
			else if (lngLogMissedCall > lngStoredMissedCall)
			{
				imgButtonCall.NeedClick = true;
				imgButtonCall.Invalidate();
			}

			CallLogEntry clent = clog.LastCall;
			if (clent == null) imgDisplay.SetLastCallNumber("", "", "");
			else imgDisplay.SetLastCallNumber(clent.Number, clent.Name, clent.NameType);
			imgDisplay.Invalidate();
			clog.Dispose();
		}
        
		/// <summary>
		/// When a window is active and the screen is rotated, it is turned back to Angle0; a
		/// refused change is ignored.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			if ((Windows.GetActiveWindow() != IntPtr.Zero) &&
				(SystemSettings.ScreenOrientation!=ScreenOrientation.Angle0)) 
			{   
				try
				{
					SystemSettings.ScreenOrientation = ScreenOrientation.Angle0;
				}
				catch {}
			}
		}

		/// <summary>
		/// Pairs with OnActivated, which maximizes the form again.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			this.WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// Each activation hides the input panel and maximizes. After initialization, a changed
		/// contact count triggers a reread; otherwise the search is cleared unless frozen. A freeze
		/// lasts for one activation only.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			if (SystemSettings.ScreenOrientation!=ScreenOrientation.Angle0) 
			{   
				try
				{
					SystemSettings.ScreenOrientation = ScreenOrientation.Angle0;
				}
				catch {}
			}
			Windows.SipShowIM(0);
			this.WindowState = FormWindowState.Maximized;
			if (blProgramInitialized)
			{
				if (intTotalContactCount != collContacts.Count)
				{
					RefreshContacts(true);
				}
				else if (!blFreezeState)
				{
					RefreshContacts(false);
				}
			}
			blFreezeState = false;
		}

		/// <summary>
		/// Up and Down move the selection through all matches while keeping it inside the four
		/// visible rows; Left and Right cycle the shown contact's numbers; F3 or Enter dials.
		/// </summary>
		private void SDialer_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up)
			{
				if (alPossibleContacts.Count == 0) return;
				// With nothing selected, Up picks the bottom visible row (top plus 3), or the last
				// match when there are at most three; three matches select index 2.
				if (intLastPressedListButton == -1)
				{
					if (alPossibleContacts.Count > 3)
						intLastPressedListButton = intActiveContactIndexElement + 3;
					else
						intLastPressedListButton = alPossibleContacts.Count - 1;
					
					SetContactLabels(intActiveContactIndexElement);
					buttonMemberListClick(intLastPressedListButton);
					return;
				}
				// The selection stops at 0. Inside the window only the rows repaint; one row above
				// scrolls by one; further away the window jumps so the selection is the bottom
				// row, top = selection - 3 but not below 0, so selection 7 gives top 4 and
				// selection 2 gives top 0.
				if (intLastPressedListButton > 0) intLastPressedListButton--;
				if (((intLastPressedListButton - intActiveContactIndexElement) < 4)
					&& ((intLastPressedListButton - intActiveContactIndexElement) >= 0))
				{
					SetContactLabels(intActiveContactIndexElement);
				}
				else if ((intLastPressedListButton - intActiveContactIndexElement) == -1)
				{
					listShiftUp();
				}
				else
				{
					if (intLastPressedListButton - 3 > 0)
					{
						intActiveContactIndexElement = intLastPressedListButton - 3;
					}
					else
					{
						intActiveContactIndexElement = 0;
					}
					SetContactLabels(intActiveContactIndexElement);
				}
				buttonMemberListClick(intLastPressedListButton);
			}
			else if (e.KeyCode == Keys.Down)
			{
				if (alPossibleContacts.Count == 0) return;
				// With nothing selected, Down picks the top visible row.
				if (intLastPressedListButton == -1)
				{
					intLastPressedListButton = intActiveContactIndexElement;					
					SetContactLabels(intActiveContactIndexElement);
					buttonMemberListClick(intLastPressedListButton);
					return;
				}
				// The selection stops at the last match. One row below the window scrolls by one.
				// Further away, the selection becomes the top row if at least five matches start
				// at it; otherwise the window shows the last four, so 10 matches with selection 8
				// give top 6.
				if (intLastPressedListButton + 1 < alPossibleContacts.Count) intLastPressedListButton++;
				if (((intLastPressedListButton - intActiveContactIndexElement) < 4)
					&& ((intLastPressedListButton - intActiveContactIndexElement) >= 0))
				{
					SetContactLabels(intActiveContactIndexElement);
				}
				else if ((intLastPressedListButton - intActiveContactIndexElement) == 4)
				{
					listShiftDown();
				}
				else
				{
					if (alPossibleContacts.Count - intLastPressedListButton > 4)
					{
						intActiveContactIndexElement = intLastPressedListButton;
					}
					else if (alPossibleContacts.Count > 4)
					{
						intActiveContactIndexElement = alPossibleContacts.Count - 4;
					}
					else
					{
						intActiveContactIndexElement = 0;
					}
					SetContactLabels(intActiveContactIndexElement);
				}
				buttonMemberListClick(intLastPressedListButton);
			}  
			else if (e.KeyCode == Keys.Left)
			{
				imgDisplay.DisplayPrevious();
			}
			else if (e.KeyCode == Keys.Right)
			{
				imgDisplay.DisplayNext();
			}
			else if ((e.KeyCode == Keys.F3 ) || (e.KeyCode == Keys.Enter))
			{
				// The key dials only from the main form or the call log; from any other window it
				// brings the main form forward and puts an open registration form above it.
				IntPtr hwnd = Windows.GetHWnd(this);
				IntPtr hwndActive = Windows.GetActiveWindow();
				if (hwndActive == hwnd) 
				{
					if (imgDisplay.ContactFound) blFreezeState = true;
					MakeCall(imgDisplay.CallNumber);
				}
				else if ((dlgCallLog != null) && (hwndActive == Windows.GetHWnd(dlgCallLog)))
				{
					MakeCall(dlgCallLog.CallNumber);
				}
				else
				{
					Windows.SetForegroundWindow(hwnd);
					if (RegForm != null) Windows.SetForegroundWindow(Windows.GetHWnd(RegForm));
				}
			}
		}

		/// <summary>
		/// Backspace (character 8) acts as the clear key only while the display has text; digits
		/// search as the keypad does.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			if (e.KeyChar == 8)
			{
				if (imgDisplay.Text.Length > 0) imgButtonClear_Click(this, e);
			}
			else if ((e.KeyChar < '0')||(e.KeyChar > '9'))
			{
				// A letter is mapped to the first key whose text contains it. The search then
				// uses just that letter, not the whole key.
				char chTyped = char.ToLower(e.KeyChar);
				// Because strBText holds only letters that can continue a match, a letter that
				// cannot is ignored. The display receives the key's digit, not the letter.
				for (int i=0; i<10; i++)
				{
					if ((strBText[i].ToLower().IndexOf(chTyped))!=-1)
					{
						intLastPressedListButton = -1;
						imgDisplay.Clear();
						imgDisplay.Text += i.ToString();
						intUnderlineLenght += 1;
						AddLetters(chTyped.ToString());
						intActiveContactIndexElement = 0;
						SetContactLabels(intActiveContactIndexElement);
						SetSearchedNumpadText();
						break;
					}
				}
			}
			else
			{
				intLastPressedListButton = -1;
				int intDigit = e.KeyChar - '0';
				AddNumber(intDigit, intDigit.ToString());
			}
		}

		/// <summary>
		/// Field order and types must match LoadSettings read for read; BinaryWriter prefixes each
		/// string with its length.
		/// </summary>
		private void SaveSettings(string fileName)
		{
			FileStream fs = new FileStream(fileName, 
				FileMode.Create);
			BinaryWriter w = new BinaryWriter(fs);
			w.Write(strBuildInfo);
			w.Write(strKeybName[0]);
			w.Write(strKeybName[1]);
			for (int i=0; i<10; i++)
			{
				w.Write(strLoadedBTextA[i]);
				w.Write(strLoadedBTextB[i]);
			}
			w.Write(Vibration.Vibration.blVibrateEnabled);
			w.Write(Vibration.Vibration.intVibrateTime);
			w.Write(FirstLastOrder);
			w.Write((int)enKeybInUse);
			w.Write(PictureButtonNumPad.blKeybAutoScale);
			w.Write(LeftHand);
			w.Write(EnableEditContact);
			w.Write(blUseGreenKey);
			w.Write(DisplayContactPicture);
			w.Write(PictureButtonList.AutoscrollLongNames);
			w.Write(blSuspendAfterTalk);
			w.Write(blSkipWithoutPhoneNumbers);
			w.Write(blSkipIfOnlyFaxPhoneNumbers);
			w.Write(blSearchAtBeginOfWord);
			w.Write(blInformOnConnection);
			w.Close();
			fs.Close();
		}

		/// <summary>
		/// Each value goes through its setter as soon as it is read. A truncated or older file thus
		/// leaves the earlier fields applied and the rest at defaults, and returns false so the
		/// constructor rewrites the file. An empty file also returns false.
		/// </summary>
		private bool LoadSettings(string fileName)
		{
			bool blResave = false;
			if (File.Exists(fileName))
			{
				BinaryReader r = new BinaryReader(File.Open(fileName, FileMode.Open));
				try
				{
					if (r.PeekChar() != -1) 
					{
						r.ReadString();
						strKeybName[0] = r.ReadString();
						strKeybName[1] = r.ReadString();
						for (int i=0; i<10; i++)
						{
							strLoadedBTextA[i] = r.ReadString();
							strLoadedBTextB[i] = r.ReadString();
						}
						Vibration.Vibration.blVibrateEnabled = r.ReadBoolean();
						Vibration.Vibration.intVibrateTime = r.ReadInt32();
						FirstLastOrder = r.ReadBoolean();
						enKeybInUse = (KBDINUSE)r.ReadInt32();
						PictureButtonNumPad.blKeybAutoScale = r.ReadBoolean();
						LeftHand = r.ReadBoolean();
						EnableEditContact = r.ReadBoolean();
						UseGreenKey = r.ReadBoolean();
						DisplayContactPicture = r.ReadBoolean();
						PictureButtonList.AutoscrollLongNames = r.ReadBoolean();
						blSuspendAfterTalk = r.ReadBoolean();
						blSkipWithoutPhoneNumbers = r.ReadBoolean();
						blSkipIfOnlyFaxPhoneNumbers = r.ReadBoolean();
						blSearchAtBeginOfWord = r.ReadBoolean();
						blInformOnConnection = r.ReadBoolean();
						blResave = true;
					}
				}
				catch
				{
				}
				finally
				{
					r.Close();
				}
			}
			return blResave;
		}
        
		/// <summary>
		/// textBox10 and textBoxAlt10 show key 0, the other boxes keys 1 to 9; values are copied
		/// only when the dialog is created.
		/// </summary>
		private void DlgSettingsOptionsSet()
		{
			dlgTune.textBoxLang1.Text = strKeybName[0];
			dlgTune.textBoxLang2.Text = strKeybName[1];

			dlgTune.textBox1.Text = strLoadedBTextA[1];
			dlgTune.textBox2.Text = strLoadedBTextA[2];
			dlgTune.textBox3.Text = strLoadedBTextA[3];
			dlgTune.textBox4.Text = strLoadedBTextA[4];
			dlgTune.textBox5.Text = strLoadedBTextA[5];
			dlgTune.textBox6.Text = strLoadedBTextA[6];
			dlgTune.textBox7.Text = strLoadedBTextA[7];
			dlgTune.textBox8.Text = strLoadedBTextA[8];
			dlgTune.textBox9.Text = strLoadedBTextA[9];
			dlgTune.textBox10.Text = strLoadedBTextA[0];

			dlgTune.textBoxAlt1.Text = strLoadedBTextB[1];
			dlgTune.textBoxAlt2.Text = strLoadedBTextB[2];
			dlgTune.textBoxAlt3.Text = strLoadedBTextB[3];
			dlgTune.textBoxAlt4.Text = strLoadedBTextB[4];
			dlgTune.textBoxAlt5.Text = strLoadedBTextB[5];
			dlgTune.textBoxAlt6.Text = strLoadedBTextB[6];
			dlgTune.textBoxAlt7.Text = strLoadedBTextB[7];
			dlgTune.textBoxAlt8.Text = strLoadedBTextB[8];
			dlgTune.textBoxAlt9.Text = strLoadedBTextB[9];
			dlgTune.textBoxAlt10.Text = strLoadedBTextB[0];

			dlgTune.chbVibrate.Checked = Vibration.Vibration.blVibrateEnabled;
			dlgTune.nudVibrateTime.Enabled = Vibration.Vibration.blVibrateEnabled;
			dlgTune.nudVibrateTime.Value = Vibration.Vibration.intVibrateTime;

			dlgTune.FirstLast = FirstLastOrder;
			dlgTune.chbUseGreenKey.Checked = UseGreenKey;
			dlgTune.Keyboard = enKeybInUse;
			dlgTune.chbKeybAutoScale.Checked = PictureButtonNumPad.blKeybAutoScale;
			dlgTune.chbLeftHand.Checked = LeftHand;
			dlgTune.chbEnableEdit.Checked = EnableEditContact;
			dlgTune.chbLoadOnStartup.Checked = LoadOnStartup;
			dlgTune.chbPicture.Checked = DisplayContactPicture;
			dlgTune.chbScrollLongText.Checked = PictureButtonList.AutoscrollLongNames;
			dlgTune.chbSuspendAfterTalk.Checked = blSuspendAfterTalk;
			dlgTune.chbSkipEmpty.Checked = blSkipWithoutPhoneNumbers;
			dlgTune.chbSkipFaxes.Checked = blSkipIfOnlyFaxPhoneNumbers;
			dlgTune.chbSearchAtBeginOfWord.Checked = blSearchAtBeginOfWord;
			dlgTune.chbInformOnConnection.Checked = blInformOnConnection;
		}

		/// <summary>
		/// Changing the name order or either skip option zeroes intTotalContactCount so the
		/// snapshot is rebuilt on the next activation; FirstLastOrder's setter re-sorts at once.
		/// </summary>
		private void DlgSettingsOptionsGet()
		{
			strKeybName[0] = dlgTune.textBoxLang1.Text;
			strKeybName[1] = dlgTune.textBoxLang2.Text;

			strLoadedBTextA[1] = dlgTune.textBox1.Text;
			strLoadedBTextA[2] = dlgTune.textBox2.Text;
			strLoadedBTextA[3] = dlgTune.textBox3.Text;
			strLoadedBTextA[4] = dlgTune.textBox4.Text;
			strLoadedBTextA[5] = dlgTune.textBox5.Text;
			strLoadedBTextA[6] = dlgTune.textBox6.Text;
			strLoadedBTextA[7] = dlgTune.textBox7.Text;
			strLoadedBTextA[8] = dlgTune.textBox8.Text;
			strLoadedBTextA[9] = dlgTune.textBox9.Text;
			strLoadedBTextA[0] = dlgTune.textBox10.Text;

			strLoadedBTextB[1] = dlgTune.textBoxAlt1.Text;
			strLoadedBTextB[2] = dlgTune.textBoxAlt2.Text;
			strLoadedBTextB[3] = dlgTune.textBoxAlt3.Text;
			strLoadedBTextB[4] = dlgTune.textBoxAlt4.Text;
			strLoadedBTextB[5] = dlgTune.textBoxAlt5.Text;
			strLoadedBTextB[6] = dlgTune.textBoxAlt6.Text;
			strLoadedBTextB[7] = dlgTune.textBoxAlt7.Text;
			strLoadedBTextB[8] = dlgTune.textBoxAlt8.Text;
			strLoadedBTextB[9] = dlgTune.textBoxAlt9.Text;
			strLoadedBTextB[0] = dlgTune.textBoxAlt10.Text;

			Vibration.Vibration.blVibrateEnabled = dlgTune.chbVibrate.Checked;
			Vibration.Vibration.intVibrateTime = (int)(dlgTune.nudVibrateTime.Value);

			if (FirstLastOrder != dlgTune.FirstLast)
			{
				FirstLastOrder = dlgTune.FirstLast;
				intTotalContactCount = 0;
			}
			UseGreenKey = dlgTune.chbUseGreenKey.Checked;
			enKeybInUse = dlgTune.Keyboard;
			PictureButtonNumPad.blKeybAutoScale = dlgTune.chbKeybAutoScale.Checked;
			LeftHand = dlgTune.chbLeftHand.Checked;
			EnableEditContact = dlgTune.chbEnableEdit.Checked;
			LoadOnStartup = dlgTune.chbLoadOnStartup.Checked;
			DisplayContactPicture = dlgTune.chbPicture.Checked;
			PictureButtonList.AutoscrollLongNames = dlgTune.chbScrollLongText.Checked;
			blSuspendAfterTalk = dlgTune.chbSuspendAfterTalk.Checked;
			if ((blSkipWithoutPhoneNumbers != dlgTune.chbSkipEmpty.Checked)|| 
				(blSkipIfOnlyFaxPhoneNumbers != dlgTune.chbSkipFaxes.Checked))
			{
				blSkipWithoutPhoneNumbers = dlgTune.chbSkipEmpty.Checked;
				blSkipIfOnlyFaxPhoneNumbers = dlgTune.chbSkipFaxes.Checked;
				intTotalContactCount = 0;
			}
			blSearchAtBeginOfWord = dlgTune.chbSearchAtBeginOfWord.Checked;
			blInformOnConnection =dlgTune.chbInformOnConnection.Checked;
		}

		/// <summary>
		/// Resets the search (history, selection, text, symbol count, display) before SyncContacts;
		/// reread decides whether the Outlook contacts are enumerated again.
		/// </summary>
		private void RefreshContacts(bool reread)
		{
			Cursor.Current = Cursors.WaitCursor;
			while(stkHistory.Count > 0) { stkHistory.Pop(); }
			intLastPressedListButton = -1;
			imgDisplay.Text = "";
			intUnderlineLenght = 0;
			imgDisplay.Clear();
			SyncContacts(reread);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// With refresh, alContacts is rebuilt from collContacts. Every snapshot contact then
		/// becomes a match with no markers, and htPossibleNextLetters gets the letters that can
		/// start a search.
		/// </summary>
		private void SyncContacts(bool refresh)
		{
			alPossibleContacts.Clear();
			htPossibleNextLetters.Clear();
			
			int intIndex = -1;
            
			if (refresh)
			{
				intTotalContactCount = collContacts.Count;
				
				alContacts.Clear();
				
				foreach(Contact contact in collContacts)
				{
					// intIndex counts skipped contacts too, so it stays the contact's position in
					// collContacts.
					intIndex++;

					// Skipped when every voice number is empty and either the fax option is on or
					// both fax numbers are empty.
					if (blSkipWithoutPhoneNumbers)
					if ((contact.MobileTelephoneNumber.Length == 0) &&
						(contact.BusinessTelephoneNumber.Length == 0) &&
						(contact.HomeTelephoneNumber.Length == 0) &&
						(contact.Business2TelephoneNumber.Length == 0) &&
						(contact.Home2TelephoneNumber.Length == 0) &&
						(contact.CompanyTelephoneNumber.Length == 0) &&
						(contact.CarTelephoneNumber.Length == 0) &&
						(contact.AssistantTelephoneNumber.Length == 0) &&
						(contact.RadioTelephoneNumber.Length == 0) &&
						((blSkipIfOnlyFaxPhoneNumbers) || 
						((contact.BusinessFaxNumber.Length == 0) &&
						(contact.HomeFaxNumber.Length == 0))))
					{
						continue;
					}

					stContact CntTemp = 
						new stContact(contact.FirstName, contact.LastName, contact.CompanyName, intIndex);
                    
					alContacts.Add(CntTemp);
				}
			}

			intIndex = 0;
			foreach (stContact contactTemp in alContacts)
			{
				stPossibleContact possibleContact = new stPossibleContact();
				possibleContact.intIndex = intIndex;
				alPossibleContacts.Add(possibleContact);

				if ((blSearchAtBeginOfWord))
				{
					string[] CntN = {contactTemp.strFirstName, contactTemp.strLastName, contactTemp.strCompanyName};
					for (int i=0; i<3; i++)
					{
						int intNameLenght = CntN[i].Length;
						if (intNameLenght <= 0) continue;
						int intNamePos = -1;
						// Adds the first character of each word: for "Mary Ann" the space at 4
						// leads to position 5, adding 'M' and 'A'. A trailing space, as in "Mary
						// ", ends the loop because 4 is not below 5 - 1.
						do
						{
							intNamePos++;
							htPossibleNextLetters[CntN[i][intNamePos]] = CntN[i][intNamePos];
							intNamePos = CntN[i].IndexOf(' ', intNamePos);
						}
						while ((intNamePos != -1) && (intNamePos < (intNameLenght - 1)));
					}
				}
				intIndex++;
			}

			// In anywhere mode every letter of both sets on keys 2 to 9 is offered at the start,
			// without looking at the names.
			if (!blSearchAtBeginOfWord)
			{
				for (int i=2; i<10; i++)
				{
					string strTemp = strLoadedBTextA[i];
					for (int j=0; j<strTemp.Length; j++)
					{
						char chLetter = strTemp[j];
						htPossibleNextLetters[chLetter] = chLetter;
					}
					strTemp = strLoadedBTextB[i];
					for (int j=0; j<strTemp.Length; j++)
					{
						char chLetter = strTemp[j];
						htPossibleNextLetters[chLetter] = chLetter;
					}
				}
			}

			SetSearchedNumpadText();
			intActiveContactIndexElement = 0;
			SetContactLabels(0);
		}

		/// <summary>
		/// Shows on each key only its letters that can continue a match, and makes the letters of
		/// the keyboard in use the ones the key searches with.
		/// </summary>
		private void SetSearchedNumpadText()
		{
			for (int i=0; i<10; i++)
			{
				imgButton[i].TextAB[0] = PossibleNextLetters(strLoadedBTextA[i]);
				imgButton[i].TextAB[1] = PossibleNextLetters(strLoadedBTextB[i]);
				if (enKeybInUse == KBDINUSE.KEYB_A)
				{
					strBText[i] = imgButton[i].TextAB[0];
				}
				else if (enKeybInUse == KBDINUSE.KEYB_B)
				{
					strBText[i] = imgButton[i].TextAB[1];
				}
				else
				{
					strBText[i] = imgButton[i].TextAB[0] + imgButton[i].TextAB[1];
				}
				imgButton[i].Invalidate();
			}
		}

		/// <summary>
		/// The letters of strKeyLetters, in their order, that htPossibleNextLetters holds in either
		/// case.
		/// </summary>
		private string PossibleNextLetters(string strKeyLetters)
		{
			System.Text.StringBuilder sbLetters = new System.Text.StringBuilder();
			foreach (char chLetter in strKeyLetters)
			{
				if (htPossibleNextLetters.ContainsKey(char.ToLower(chLetter)) || htPossibleNextLetters.ContainsKey(char.ToUpper(chLetter)))
				{
					sbLetters.Append(chLetter);
				}
			}
			return sbLetters.ToString();
		}

		/// <summary>
		/// Searching with the key's letters plus the symbol itself lets digits and signs in names
		/// match too; key 3 with letters "def" searches "def3". The shown contact is cleared before
		/// the symbol is appended.
		/// </summary>
		private void AddNumber(int intNumberToAdd, string strAddedSimb)
		{
			imgDisplay.Clear();
			imgDisplay.Text += strAddedSimb;
			intUnderlineLenght += 1;
			AddLetters(strBText[intNumberToAdd].ToLower() + strAddedSimb);
			intActiveContactIndexElement = 0;
			SetContactLabels(intActiveContactIndexElement);
			SetSearchedNumpadText();
		}

		/// <summary>
		/// Narrows the matches by one typed symbol, which may be any one character of
		/// strLettersToAdd. Each previous match is tested against every kept combination extended
		/// by each new letter, in all three names, ignoring case, accents and width. A contact
		/// stays if any extension is found. In begin-of-word mode the names get a leading space, so
		/// the seeds " " and "-" match word starts.
		/// </summary>
		private void AddLetters(string strLettersToAdd)
		{
			#region preparetions

			// On the first symbol the seed combinations are set: a space and a hyphen for word
			// starts, or an empty string to match anywhere.
			if (stkHistory.Count == 0)
			{
				alPossibleLetterCombinations.Clear();
				if (blSearchAtBeginOfWord)
				{
					alPossibleLetterCombinations.Add(" ",1);
					alPossibleLetterCombinations.Add("-",1);
				}
				else
				{
					alPossibleLetterCombinations.Add("",1);
				}
			}
                        
			// The current collections are pushed by reference and then replaced by new ones, so
			// the pushed state stays intact for the clear key to restore.
			stHistory history = new stHistory();
			history.alPossibleContacts = alPossibleContacts;
			history.alPossibleLetterCombinations = alPossibleLetterCombinations;
			history.htPossibleNextLetters = htPossibleNextLetters;

			stkHistory.Push(history);
            
			htPossibleNextLetters = new Hashtable();
			alPossibleContacts = new ArrayList();
			alPossibleLetterCombinations = new Hashtable();

			#endregion
            
			#region new comb gen

			string ExtraSymb = (blSearchAtBeginOfWord) ? " " : "";
			CompareOptions searchOptions = CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace | CompareOptions.IgnoreWidth;

			// Example: key 2 with "abc2" against first name "Mary Ann", searched as " Mary Ann": "
			// a" is found at 5, so the contact stays, MarkerAt[0] becomes 5, which is also where
			// "Ann" starts in the plain name, and 'n' is added as a possible next letter.
			foreach (stPossibleContact p1 in history.alPossibleContacts)
			{   
				stContact Cnt = (stContact)(alContacts[p1.intIndex]);
				string[] CntN = {ExtraSymb + Cnt.strFirstName, ExtraSymb + Cnt.strLastName, ExtraSymb + Cnt.strCompanyName};
				stPossibleContact p2 = null;
					
				foreach (DictionaryEntry de in history.alPossibleLetterCombinations)
				{
					foreach (char d in strLettersToAdd)
					{
						string strTemp = (string)de.Key + d;
						int intLenght = strTemp.Length;
						bool blContain = false;
						for(int i=0; i<3; i++)
						try
						{
							// j is measured in the prefixed name and still equals the word's start
							// in the plain name, since the prefix shifts by one and the match
							// starts one character before the word.
							int j = CultureInfo.CurrentCulture.CompareInfo.IndexOf(CntN[i], strTemp, 0, searchOptions);
							if (j != -1)
							{
								blContain = true;
								if (p2 == null)
								{
									p2 = new stPossibleContact();
									p2.intIndex = p1.intIndex;
								}
								p2.MarkerAt[i] = j;
								#region add new letter
								try
								{
									// Each later occurrence of the same combination also adds its
									// following character, so every word that could continue is
									// offered; the marker keeps the first occurrence of the last
									// combination found.
									do
									{
										if (CntN[i].Length > (intLenght + j))
										{
											htPossibleNextLetters[CntN[i][intLenght + j]] = 1;
										}
										j = CultureInfo.CurrentCulture.CompareInfo.IndexOf(CntN[i], strTemp, ++j, searchOptions);
									}
									while (j != -1);
								}
								catch{}
								#endregion
							}
						}
						catch{}
						// A combination survives for the next symbol if any contact contains it,
						// so combinations are shared across contacts.
						if (blContain)
						{
							alPossibleLetterCombinations[strTemp] = 1;
						}
					}
				}
				// Contacts with no extension found drop out; kept ones stay in snapshot order.
				if (p2 != null) alPossibleContacts.Add(p2);
			}
			#endregion

			return;
		}

		/// <summary>
		/// Scrolls one row up unless already at the top.
		/// </summary>
		private void listShiftUp()
		{
			if (intActiveContactIndexElement > 0)
			{
				intActiveContactIndexElement--;
				SetContactLabels(intActiveContactIndexElement);
			}
		}

		/// <summary>
		/// Scrolls one row down only while more than four matches remain from the top row; with 6
		/// matches the top row stops at 2.
		/// </summary>
		private void listShiftDown()
		{
			if  (alPossibleContacts.Count - intActiveContactIndexElement > 4)
			{
				intActiveContactIndexElement++;
				SetContactLabels(intActiveContactIndexElement);
			}
		}
        
		/// <summary>
		/// The top row's partial area is locked at the first match and the bottom row's when the
		/// last match is visible. Underline positions follow the name order, so in last-first order
		/// Name1 takes the last name's marker. Rows past the end of the matches are cleared, and a
		/// row is made visible the first time it gets a contact, otherwise only repainted.
		/// </summary>
		private void SetContactLabels(int intContactArrayElementIndex)
		{
				
			if (intContactArrayElementIndex == 0)
			{
				imgButtonList[0].blLockPartial = true;
			}
			else
			{
				imgButtonList[0].blLockPartial = false;
			}
			  
			if (intContactArrayElementIndex + 4 >= alPossibleContacts.Count)
			{
				imgButtonList[3].blLockPartial = true;
			}
			else
			{
				imgButtonList[3].blLockPartial = false;
			}

			for (int i=0; i<4; i++)
			{
				if (intLastPressedListButton == (intContactArrayElementIndex + i))
				{
					imgButtonList[i].blSelected = true;
				}
				else
				{
					imgButtonList[i].blSelected = false;
				}
                
				if ((intContactArrayElementIndex + i) < alPossibleContacts.Count)
				{ 
					stPossibleContact possibleContact = (stPossibleContact)(alPossibleContacts[intContactArrayElementIndex + i]);
					stContact contact = (stContact)(alContacts[possibleContact.intIndex]);
					if (FirstLastOrder)
					{
						imgButtonList[i].Name1 = contact.strFirstName;
						imgButtonList[i].Name2 = contact.strLastName;
						imgButtonList[i].intName1Underline = possibleContact.MarkerAt[0];
						imgButtonList[i].intName2Underline = possibleContact.MarkerAt[1];
					}
					else
					{
						imgButtonList[i].Name1 = contact.strLastName;
						imgButtonList[i].Name2 = contact.strFirstName;
						imgButtonList[i].intName1Underline = possibleContact.MarkerAt[1];
						imgButtonList[i].intName2Underline = possibleContact.MarkerAt[0];
					}
					imgButtonList[i].CName = contact.strCompanyName;
					imgButtonList[i].intCompanyUnderline = possibleContact.MarkerAt[2];
					imgButtonList[i].intUnderlineLength = intUnderlineLenght;

					if (!imgButtonList[i].Visible)
					{
						imgButtonList[i].Visible = true;
					}
					else
					{
						imgButtonList[i].Invalidate();
					}
				}
				else
				{
					imgButtonList[i].Clear();
				}
			}
		}

		#region button member list click procedure
		/// <summary>
		/// Shows match cnt on the display and returns false, changing nothing, when cnt is out of
		/// range. With First "John", Middle "Q" and Last "Smith" the name is "John Q, Smith" in
		/// first-last order and "Smith, John Q" otherwise; without any of these the company name is
		/// used.
		/// </summary>
		private bool buttonMemberListClick(int cnt)
		{
			if ((cnt >= 0) && (cnt < alPossibleContacts.Count))
			{
                
				int n = ((stContact)alContacts[((stPossibleContact)alPossibleContacts[cnt]).intIndex]).intCntIndex;
                
				Contact ctTemp;
				ctTemp = collContacts[n];
				imgDisplay.Clear();
                
				if ((ctTemp.FirstName.Length > 0) || (ctTemp.LastName.Length > 0) || (ctTemp.MiddleName.Length > 0))
				{
					System.Text.StringBuilder tmpSBName = new System.Text.StringBuilder();
					if (FirstLastOrder)
					{
						tmpSBName.Append(ctTemp.FirstName);
						if ((ctTemp.MiddleName.Length > 0) && (tmpSBName.Length > 0)) tmpSBName.Append(" ");
						tmpSBName.Append(ctTemp.MiddleName);
						if ((ctTemp.LastName.Length > 0) && (tmpSBName.Length > 0)) tmpSBName.Append(", ");
						tmpSBName.Append(ctTemp.LastName);
					}
					else
					{
						tmpSBName.Append(ctTemp.LastName);
						if ((ctTemp.FirstName.Length > 0) && (tmpSBName.Length > 0)) tmpSBName.Append(", ");
						tmpSBName.Append(ctTemp.FirstName);
						if ((ctTemp.MiddleName.Length > 0) && (tmpSBName.Length > 0)) tmpSBName.Append(" ");
						tmpSBName.Append(ctTemp.MiddleName);
					}
					imgDisplay.strContactName = tmpSBName.ToString();
				}
				else
				{
					imgDisplay.strContactName = ctTemp.CompanyName;
				}
                
				if (DisplayContactPicture) imgDisplay.bmContactPicture = ctTemp.Picture;
                
				// Eleven number fields go in with a type code and a label; the label index does
				// not follow the field order, so the home number uses label 5 and the business fax
				// label 9.
				imgDisplay.AddCallNumber(ctTemp.MobileTelephoneNumber, 
					0, strCallTypeLables[0]);
                
				imgDisplay.AddCallNumber(ctTemp.BusinessTelephoneNumber, 
					2, strCallTypeLables[1]);
                
				imgDisplay.AddCallNumber(ctTemp.HomeTelephoneNumber, 
					1, strCallTypeLables[5]);
                
				imgDisplay.AddCallNumber(ctTemp.Business2TelephoneNumber, 
					2, strCallTypeLables[2]);
                
				imgDisplay.AddCallNumber(ctTemp.Home2TelephoneNumber, 
					1, strCallTypeLables[6]);
                
				imgDisplay.AddCallNumber(ctTemp.CompanyTelephoneNumber, 
					2, strCallTypeLables[3]);
                
				imgDisplay.AddCallNumber(ctTemp.CarTelephoneNumber, 
					5, strCallTypeLables[8]);
                
				imgDisplay.AddCallNumber(ctTemp.AssistantTelephoneNumber, 
					4, strCallTypeLables[4]);
                
				imgDisplay.AddCallNumber(ctTemp.RadioTelephoneNumber, 
					6, strCallTypeLables[7]);
                
				imgDisplay.AddCallNumber(ctTemp.BusinessFaxNumber, 
					3, strCallTypeLables[9]);
                
				imgDisplay.AddCallNumber(ctTemp.HomeFaxNumber, 
					3, strCallTypeLables[10]);
                
				imgDisplay.Invalidate();
				
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion
	}
}
