/*
 * Runs a phone-dialer form that filters the device's contacts as digit keys are pressed, matching
 * each key's assigned letters against the start of any word in a contact's first, last or company
 * name. The constructor loads binary settings and bitmaps, and a timer started on Load runs
 * InitializeProgram once to apply the XML style, wire button events, open the Pocket Outlook
 * session and copy contact names into alContacts. Each key press goes through AddNumber and
 * AddLetters, which push the current candidate lists onto stkHistory before narrowing them with
 * GetPossibleContacts, so the clear key can pop back one step. SetContactLabels shows a four-row
 * window of alPossibleContacts starting at intActiveContactIndexElement, and buttonMemberListClick
 * loads the chosen contact's numbers into the display for MakeCall, which refuses to dial once an
 * unregistered copy's trial window has passed.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using OpenNETCF.Phone;
using OpenNETCF.WindowsCE.Forms;
using WindowsCE.Win32;

namespace SDialer
{
    public partial class SDialer : Form
    {
        #region my_private_consts

        /// <summary>
        /// Standard window-close message, posted to the sdcap window when the start-up option is
        /// cleared in DlgSettingsOptionsGet.
        /// </summary>
        private const int WM_CLOSE = 0x10;
        /// <summary>
        /// Posted to an already running sdcap window near the end of InitializeProgram; when no
        /// such window exists, sdcap.exe is started instead, but only if its startup shortcut is
        /// present.
        /// </summary>
        private const int WM_MAINAPP_ACTIVATED = 0x8004;

        #endregion

        #region my_private_members

        /// <summary>
        /// Start of the trial window: set to the construction time, then replaced in
        /// InitializeProgram by a time from the control file or registry; isTrialPeriodExpired
        /// compares it with now minus intDaysTrialWork days.
        /// </summary>
        private DateTime dtLoadingDate = DateTime.Now;
        private int intDaysTrialWork = 30;
        /// <summary>
        /// Static session and contact collection opened in InitializeProgram. collContacts is
        /// sorted by first or last name, and its positions must line up with alContacts because
        /// buttonMemberListClick reads numbers from collContacts at the same index used for the
        /// cached names.
        /// </summary>
        private static OutlookSession appPocketOutlook;
        private static ContactCollection collContacts;

        private DisplayButton imgDisplay;
        /// <summary>
        /// Numpad keys indexed by digit: InitializeProgram sets each key's intButtonNum to its
        /// array index, so index 0 is the 0 key.
        /// </summary>
        private PictureButtonNumPad[] imgButton;
        /// <summary>
        /// The four visible contact rows; rows 0 and 3 also scroll the list through their partial
        /// clicks.
        /// </summary>
        private PictureButtonList[] imgButtonList;
        private PictureButton imgButtonClear;
        private CallButton imgButtonCall;

        /// <summary>
        /// Set when the stored registration key matches the device key, or copied back from the
        /// settings dialog; MakeCall skips the trial check when it is true.
        /// </summary>
        private static bool blRegistered = false;

        /// <summary>
        /// Written as the first value of the settings file and compared on load; a file whose
        /// leading string differs is treated as unreadable and rewritten by the constructor.
        /// </summary>
        private static string strBuildInfo = "000866";

        #endregion

        #region my_public_members

        /// <summary>
        /// Shared bitmaps loaded once by LoadImages and used by the button classes; Dispose
        /// releases each non-null one. bmBkg is optional and stays null when its file is absent.
        /// </summary>
        public static Image selectedImage = null, bmpWork = null,
            bmBtClr = null, bmBtCall = null, bmBtCallEnd = null, bmBtList = null,
            bmBtNumPad = null, bmArrUpLst = null, bmArrDnLst = null,
            bmBtClose = null, bmCType = null, bmDisplay = null,
            bmBkg = null, bmLongClick = null;

        /// <summary>
        /// Directory of the running assembly; the images folder, style file and settings file are
        /// built from it, while the startup shortcut and control file use fixed system locations.
        /// </summary>
        public static readonly string strAppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
        public static readonly string strImagesSubFolder = strAppPath + @"\Images";
        /// <summary>
        /// Whether this shortcut exists decides if sdcap.exe is launched at startup;
        /// DlgSettingsOptionsGet creates or deletes it.
        /// </summary>
        private static readonly string strSdcapLnkPath = Windows.GetWindowsStartUpFolder() + @"\sdcap.lnk";
        /// <summary>
        /// Holds the trial start as a raw Int64 tick count, read and rewritten by
        /// InitializeProgram.
        /// </summary>
        private static readonly string strControlFile = @"\Windows\ctlsd122.dll";
        private static readonly string strValidFile = strAppPath + @"\valid.lst";
        public static readonly string strXMLFile = strImagesSubFolder + @"\Style.xml";

        /// <summary>
        /// One search hit: Contact indexes alContacts and collContacts, and each other field holds
        /// the character offset where the matched word starts in that name, or -1 if that name did
        /// not match. SetContactLabels passes these offsets to the rows as underline starts.
        /// </summary>
        public class stPossibleContact
        {
            public int Contact = 0;
            public int blFirstName = -1;
            public int blLastName = -1;
            public int blCompanyName = -1;

            public stPossibleContact()
            {
            }
        }

        /// <summary>
        /// Name copy taken from collContacts by SyncContacts; searching and row labels read names
        /// from these copies instead of from the Outlook objects.
        /// </summary>
        private class stContact
        {
            public string strFirstName;
            public string strLastName;
            public string strCompanyName;

            public stContact(string strFN, string strLN, string strCN)
            {
                this.strFirstName = strFN;
                this.strLastName = strLN;
                this.strCompanyName = strCN;
            }
        }

        /// <summary>
        /// Snapshot of the three search structures taken before a key press narrows them.
        /// AddLetters replaces each live reference with a new object after pushing, so a popped
        /// snapshot still holds the exact state from before that press.
        /// </summary>
        private class stHistory
        {
            public ArrayList alPossibleContacts = null;
            public ArrayList alPossibleLetterCombinations = null;
            public Hashtable htPossibleNextLetters = null;

            public stHistory()
            {
            }
        }

        /// <summary>
        /// Letter strings, one character per key press so far, that still start a word in at least
        /// one candidate; empty before the first press and after a press that matched nothing.
        /// </summary>
        private ArrayList alPossibleLetterCombinations = new ArrayList();
        /// <summary>
        /// Scratch list cleared and refilled by each AddLetters call and then copied into a new
        /// alPossibleLetterCombinations, so this object itself is never stored in the history.
        /// </summary>
        private ArrayList alCurrentPossibleLetterCombinations = new ArrayList();
        /// <summary>
        /// Current candidates as stPossibleContact entries; SyncContacts fills it with every cached
        /// contact, and each key press replaces it with the subset that matched.
        /// </summary>
        private ArrayList alPossibleContacts = new ArrayList();
        /// <summary>
        /// Maps a lowercased letter to its original-case form for each letter that can follow the
        /// current match in some candidate's word; before any press it holds the first letter of
        /// every word.
        /// </summary>
        private Hashtable htPossibleNextLetters = new Hashtable();
        /// <summary>
        /// Stack of stHistory snapshots, one per narrowing step; the clear key pops one and
        /// RefreshContacts empties it.
        /// </summary>
        private Stack stkHistory = new Stack();

        /// <summary>
        /// Number of contacts copied into alContacts at the last reread; Form1_Activated rereads
        /// when collContacts.Count differs from it, and DlgSettingsOptionsGet zeroes it to force
        /// that.
        /// </summary>
        private static int intTotalContactCount = 0;
        /// <summary>
        /// Absolute index into alPossibleContacts of the highlighted contact, or -1 when none; row
        /// i is highlighted when this equals intActiveContactIndexElement + i.
        /// </summary>
        public static int intLastPressedListButton = -1;

        /// <summary>
        /// Index in alPossibleContacts of the contact shown in the top row; every key press, undo
        /// and refresh sets it back to 0.
        /// </summary>
        private int intActiveContactIndexElement = 0;

        /// <summary>
        /// Static name cache, one stContact per collContacts position, rebuilt only when
        /// SyncContacts runs with refresh true.
        /// </summary>
        private static ArrayList alContacts = new ArrayList();

        private static bool blDisplayFirstLast = false;

        /// <summary>
        /// Letters searched for each digit key, indexed by digit; AddNumber lowercases the entry of
        /// the pressed key and SDialer_KeyPress looks typed letters up in it. Initialized to ten
        /// empty strings.
        /// </summary>
        private static string[] strBText = { "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Selects which of the two letter sets is in use; saved as an int and restored by casting
        /// back.
        /// </summary>
        private static KBDINUSE enKeybInUse = KBDINUSE.KEYB_AB;
        /// <summary>
        /// Display names of the two letter sets, editable in settings and saved with them.
        /// </summary>
        private static string[] strKeybName = { "Ру", "En" };

        /// <summary>
        /// Default letters for keys 0-9 of set A (Cyrillic), with punctuation and space on keys 0
        /// and 1; LoadSettings and the settings dialog overwrite every entry.
        /// </summary>
        private static string[] strLoadedBTextA = { " !@#$\"&*_-", "Ё ()[]{}<>/\\",
                                                      "АБВГ", "ДЕЖЗ", "ИЙКЛ", "МНОП", "РСТУ", "ФХЦЧ", "ШЩЪЫ", "ЬЭЮЯ" };

        /// <summary>
        /// Default letters for keys 0-9 of set B (Latin), laid out like set A and saved interleaved
        /// with it per key.
        /// </summary>
        private static string[] strLoadedBTextB = { " !@#$\"&*_-", " ()[]{}<>/\\",
                                                      "ABC", "DEF", "GHI", "JKL", "MNO", "PQRS", "TUV", "WXYZ" };

        /// <summary>
        /// Short labels passed to the display with each number; buttonMemberListClick picks one by
        /// index for each contact phone field.
        /// </summary>
        private static string[] strCallTypeLables = {    "Моб", "Раб", "Раб2", "Комп", "Пом", "Дом", "Дом2", "Рад",
                                                         "Авто", "РФакс", "ДФакс" };

        /// <summary>
        /// When true, the keypad moves to the left and the display and list to the right; see
        /// SetKeyboardLayout and OnPaintBackground.
        /// </summary>
        private static bool blLeftHandKeyboard = false;

        /// <summary>
        /// Count of key presses in the current search, which is also the length of every matched
        /// prefix; the rows use it as underline length and the clear key deletes the display
        /// character at this position minus one.
        /// </summary>
        private static int intUnderlineLenght = 0;

        /// <summary>
        /// Set at the end of InitializeProgram; Form1_Activated checks it because collContacts is
        /// still null before then.
        /// </summary>
        private static bool blProgramInitialized = false;

        /// <summary>
        /// Defers InitializeProgram until after the form has loaded: SDialer_Load enables it and
        /// the first tick disables it again.
        /// </summary>
        private static Timer Initializer = new Timer();

        private static Settings dlgTune = null;
        private static CallLogDlg dlgCallLog = null;
        public static NewContact NewCnt = null;
        /// <summary>
        /// Message window whose handle InitializeProgram registers for contact-change and
        /// active-call notifications.
        /// </summary>
        public static MsgWindow msgWindow = new MsgWindow();

        #endregion

        #region ctr_dtr

        /// <summary>
        /// Settings are read before images and components are created; when the file is absent,
        /// carries another build string or is cut short, the current static values are written out
        /// in its place. The timer handler is attached here but the timer starts only in
        /// SDialer_Load.
        /// </summary>
        public SDialer()
        {
            Cursor.Current = Cursors.WaitCursor;

            bool blSettingsLoaded = false;

            string strSettingFile = strAppPath + @"\SDialer.ini";

            if (File.Exists(strSettingFile))
            {
                    blSettingsLoaded = LoadSettings(strSettingFile);
            }

            if (!blSettingsLoaded)
            {
                SaveSettings(strSettingFile);
            }

            Initializer.Tick += new EventHandler(this.Initializer_Tick);
            LoadImages();
            InitializeComponent();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Runs once from the timer tick: the timer is switched off first, and the flag makes any
        /// later call return at once.
        /// </summary>
        private void InitializeProgram()
        {
            Initializer.Enabled = false;

            if (blProgramInitialized)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            // The handlers are attached before the handle is registered with the system, so the
            // first notification already finds them.
            msgWindow.ContactsChanged += new MsgWindow.EventHandler(msgWindow_ContactsChanged);
            msgWindow.CallInProgress += new MsgWindow.EventHandlerCallInProgress(msgWindow_CallInProgress);
            Windows.POOMNotificationsWindow(msgWindow.Hwnd);
            Windows.RegestryActiveCallNotify(msgWindow.Hwnd);

            #region XML-Load

            // Style values are applied section by section from Style.xml; each element only
            // changes the controls it names. Any exception stops the rest of the style and shows
            // one message, while values already applied stay in place.
            SDXmlTextReader cXmlTextReader = null;

            try
            {
                cXmlTextReader = new SDXmlTextReader(strXMLFile);
                cXmlTextReader.WhitespaceHandling = WhitespaceHandling.None;

                if (cXmlTextReader.Read(SDXmlNodes.BACKGR_COLOR))
                {
                    this.BackColor = cXmlTextReader.ReadColor();
                }

                if (cXmlTextReader.Read(SDXmlNodes.DLG_MAIN))
                {
                    // display 
                    if (cXmlTextReader.Read(SDXmlNodes.DISPLAY))
                    {
                        if (cXmlTextReader.Read(SDXmlNodes.TEXT_COLOR))
                        {
                            imgDisplay.ForeColor = cXmlTextReader.ReadColor();
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.FONT))
                        {
                            imgDisplay.Font = cXmlTextReader.ReadFont();
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.SMALLFONT))
                        {
                            imgDisplay.SmallFont = cXmlTextReader.ReadFont();
                        }
                    }

                    // contact list
                    if (cXmlTextReader.Read(SDXmlNodes.BUTTN_CONTACT))
                    {
                        if (cXmlTextReader.Read(SDXmlNodes.TEXT_COLOR))
                        {
                            Color colorConList = cXmlTextReader.ReadColor();
                            // The contact-list colour and font are copied to all four rows.
                            for (int i = 0; i < 4; i++)
                            {
                                imgButtonList[i].ForeColor = colorConList;
                            }
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.FONT))
                        {
                            Font fontConList = cXmlTextReader.ReadFont();
                            for (int i = 0; i < 4; i++)
                            {
                                imgButtonList[i].Font = fontConList;
                            }
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.UNDER_COLOR))
                        {
                            PictureButtonList.colorUnredline = cXmlTextReader.ReadColor();
                        }

                        // The underline thickness comes from an attribute of the contact-list
                        // element; Convert.ToInt32 throws on a non-numeric value, which lands in
                        // the catch below.
                        if (cXmlTextReader.ReadAttribute(SDXmlReader.AttribWidth))
                        {
                            PictureButtonList.intUnderlineHeight = Convert.ToInt32(cXmlTextReader.Value);
                        }
                    }

                    // clear button
                    if (cXmlTextReader.Read(SDXmlNodes.BUTTN_CLEAR))
                    {
                        if (cXmlTextReader.Read(SDXmlNodes.TEXT_COLOR))
                        {
                            imgButtonClear.ForeColor = cXmlTextReader.ReadColor();
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.LONGCLICK_FONT))
                        {
                            imgButtonClear.RightTopFont = cXmlTextReader.ReadFont();
                        }
                    }

                    // numpad buttons
                    if (cXmlTextReader.Read(SDXmlNodes.BUTTN_NUMPAD))
                    {
                        // The long-click text colour becomes ForeColor of all ten numpad keys,
                        // while the main letter colours are static fields shared by every
                        // PictureButtonNumPad.
                        if (cXmlTextReader.Read(SDXmlNodes.LONGCLICK_TEXT_COLOR))
                        {
                            Color color = cXmlTextReader.ReadColor();

                            for (int i = 0; i < 10; i++)
                            {
                                imgButton[i].ForeColor = color;
                            }
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.TEXT_COLOR_A))
                        {
                            PictureButtonNumPad.colorA = cXmlTextReader.ReadColor();
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.TEXT_COLOR_B))//DualKey Text Color
                        {
                            PictureButtonNumPad.colorB = cXmlTextReader.ReadColor();
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.BACKGR_COLOR_B))//DualKey Background Color
                        {
                            PictureButtonNumPad.colorBkgB = cXmlTextReader.ReadColor();
                            // The dual-key background is enabled only when the attribute reads
                            // "yes" in any letter case; when the attribute is absent the enabled
                            // flag keeps its previous value.
                            if (cXmlTextReader.ReadAttribute(SDXmlReader.AttribDefault))
                            {
                                if (cXmlTextReader.Value.ToLower() == "yes")
                                {
                                    PictureButtonNumPad.blColorBkgBEnabled = true;
                                }
                                else
                                {
                                    PictureButtonNumPad.blColorBkgBEnabled = false;
                                }
                            }
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.LONGCLICK_FONT))
                        {
                            Font fontNumPad = cXmlTextReader.ReadFont();

                            // Keys 1-9 share the long-click font from the style; key 0 gets a
                            // fixed Tahoma 10 font for its "+" label whether or not the style
                            // supplies one.
                            for (int i = 1; i < 10; i++)
                            {
                                imgButton[i].RightTopFont = fontNumPad;
                            }
                        }
                        imgButton[0].RightTopFont = new Font("Tahoma", 10, FontStyle.Regular);

                        if (cXmlTextReader.Read(SDXmlNodes.FONT))
                        {
                            Font fontNumPad = cXmlTextReader.ReadFont();

                            for (int i = 0; i < 10; i++)
                            {
                                imgButton[i].Font = fontNumPad;
                            }
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.SMALLFONT))
                        {
                            Font fontNumpad = cXmlTextReader.ReadFont();

                            for (int i = 0; i < 10; i++)
                            {
                                imgButton[i].SmallFont = fontNumpad;
                            }
                        }
                    }

                    // call button
                    if (cXmlTextReader.Read(SDXmlNodes.BUTTN_CALL))
                    {
                        if (cXmlTextReader.Read(SDXmlNodes.LONGCLICK_TEXT_COLOR))
                        {
                            imgButtonCall.ForeColor = cXmlTextReader.ReadColor();
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.TEXT_COLOR))
                        {
                            CallButton.colorText = cXmlTextReader.ReadColor();
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.LONGCLICK_FONT))
                        {
                            imgButtonCall.RightTopFont = cXmlTextReader.ReadFont();
                        }

                        if (cXmlTextReader.Read(SDXmlNodes.FONT))
                        {
                            imgButtonCall.Font = cXmlTextReader.ReadFont();
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show(Properties.Resources.String19);
            }
            finally
            {
                if (cXmlTextReader != null)
                    cXmlTextReader.Close();
                cXmlTextReader = null;
            }
            #endregion XML-Load

            // List rows receive their row numbers here, which imgButtonList_Click adds to the top
            // index to get an absolute candidate index.
            imgDisplay.DisplayEmpty += new DisplayButton.EventHandlerDB(imgDisplay_DisplayEmpty);
            for (int i = 0; i < 4; i++)
            {
                imgButtonList[i].Click += new EventHandler(imgButtonList_Click);
                imgButtonList[i].intButtonNum = i;
            }
            // Only the top and bottom rows scroll: a partial click or its auto-repeat moves the
            // list up one on row 0 and down one on row 3.
            imgButtonList[0].PBPartialClick += new PictureButton.EventHandler(SDialer_PBPartialClickUp);
            imgButtonList[0].PBPartialAutoClick += new PictureButton.EventHandler(SDialer_PBPartialClickUp);
            imgButtonList[3].PBPartialClick += new PictureButton.EventHandler(SDialer_PBPartialClickDown);
            imgButtonList[3].PBPartialAutoClick += new PictureButton.EventHandler(SDialer_PBPartialClickDown);

            imgButtonClear.Click += new EventHandler(imgButtonClear_Click);
            imgButtonClear.AutoClick += new PictureButton.EventHandler(imgButtonClear_AutoClick);
            imgButtonClear.RightTopText = Properties.Resources.String8;

            imgButtonCall.Click += new EventHandler(imgButtonCall_Click);
            imgButtonCall.AutoClick += new PictureButton.EventHandler(imgButtonCall_AutoClick);
            imgButtonCall.RightTopText = Properties.Resources.String7;

            // Short presses of every digit key go to imgButtonNumPad_Click; long presses split
            // three ways: 1 opens settings, 0 enters "+", and 2-9 run the hot key stored for that
            // digit.
            for (int i = 0; i < 10; i++)
            {
                imgButton[i].Click += new EventHandler(imgButtonNumPad_Click);
                imgButton[i].intButtonNum = i;
            }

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
            
            // Hot key data is loaded before the long-press labels are built from HotKey.KeyType
            // and HotKey.ContactName.
            HotKey.Load();
            SetNumPadAutoClickLables();

            try
            {
                // If the Outlook session cannot be opened, a message with the exception text is
                // shown and Application.Exit is requested.
                appPocketOutlook = new OutlookSession();
                collContacts = appPocketOutlook.Contacts.Items;
            }
            catch (ExternalException ex)
            {
                MessageBox.Show(Properties.Resources.String3 + ": " + ex.ToString());
                Application.Exit();
            }

            // The sort follows the name order shown in the rows, so the list order and the contact
            // indexes cached later both depend on blDisplayFirstLast.
            if (blDisplayFirstLast)
            {
                collContacts.Sort("FirstName", false);
            }
            else
            {
                collContacts.Sort("LastName", false);
            }

            // A full reread copies every contact name into alContacts and fills the first-letter
            // table.
            RefreshContacts(true);

            // Only an unregistered copy settles its trial start. When either stored time is at or
            // after the construction time, dtLoadingDate becomes the latest of the three and both
            // stores are rewritten with it; otherwise it takes the control file time and nothing
            // is written.
            if (isRegisteredVersion())
            {
                blRegistered = true;
            }
            else
            {
                // Defaults to the current time when the control file is absent or empty; this
                // value is not earlier than dtLoadingDate, so the first comparison below succeeds
                // and the stores get written.
                DateTime dtLastTime = DateTime.Now;

                if (File.Exists(strControlFile))
                {
                    BinaryReader reader = null;

                    try
                    {
                        reader = new BinaryReader(File.Open(strControlFile, FileMode.Open));
                        // PeekChar returning -1 means an empty file; otherwise the first eight
                        // bytes are read as a tick count in the format written below.
                        if ((reader.PeekChar()) != -1)
                        {
                            dtLastTime = new DateTime(reader.ReadInt64());
                        }
                    }
                    catch (EndOfStreamException ex)
                    {
                        MessageBox.Show(Properties.Resources.String6 + "- " + ex.GetType().Name);
                        this.Close();
                    }
                    finally
                    {
                        if (reader != null)
                            reader.Close();
                    }
                }

                // Each stored time in turn replaces dtLoadingDate when it is at or after it, and
                // blCorrectTime records whether either did.
                DateTime dtRegTime = SDRegistry.FirstProgramStartTime;

                bool blCorrectTime = false;

                if (dtLoadingDate <= dtLastTime)
                {
                    dtLoadingDate = dtLastTime;
                    blCorrectTime = true;
                }

                if (dtLoadingDate <= dtRegTime)
                {
                    dtLoadingDate = dtRegTime;
                    blCorrectTime = true;
                }

                if (blCorrectTime)// if time was changed - do correct storage.
                {
                    // Example in day numbers: file day 25, registry day 5 and construction day 20
                    // give day 25, written to both the registry and the control file.
                    SDRegistry.FirstProgramStartTime = dtLoadingDate;

                    System.IO.FileStream fileStream = new System.IO.FileStream(strControlFile, System.IO.FileMode.Create);
                    System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fileStream);
                    bw.Write(dtLoadingDate.Ticks);
                    bw.Close();
                    fileStream.Close();
                }
                else // if not we need to presave dtLoadingDate.
                {
                    // Reached when both stored times are earlier than construction; example in day
                    // numbers: file day 10, registry day 5 and construction day 20 give day 10,
                    // and the trial counts from there.
                    dtLoadingDate = dtLastTime;
                }
            }

            // Call and active sdcap.exe
            IntPtr Hwnd = Windows.FindWindowCE("SDCAP", "sdcap");
            // A running sdcap window is notified; otherwise sdcap.exe is started only when its
            // startup shortcut exists, so clearing that option in settings also stops it being
            // launched from here.
            if (Hwnd != IntPtr.Zero)
            {
                Microsoft.WindowsCE.Forms.Message m = Microsoft.WindowsCE.Forms.Message.Create(Hwnd, WM_MAINAPP_ACTIVATED, (IntPtr)0, (IntPtr)0);
                MessageWindow.PostMessage(ref m);
            }
            else
            {
                if (File.Exists(strSdcapLnkPath))
                {
                    Windows.ProcessStart(strAppPath + @"\sdcap.exe", "");
                }
            }

            // SetLastCall runs once here before both flags are set, and the program-wide flag lets
            // Form1_Activated start refreshing contacts and call data.
            SetLastCall();
            PictureButton.blProgramInitialized = true;

            blProgramInitialized = true;

            Cursor.Current = Cursors.Default;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (bmBkg != null)
            {
                bmBkg.Dispose();
            }

            if (bmDisplay != null)
            {
                bmDisplay.Dispose();
            }

            if (selectedImage != null)
            {
                selectedImage.Dispose();
            }

            if (bmpWork != null)
            {
                bmpWork.Dispose();
            }

            if (bmBtClr != null)
            {
                bmBtClr.Dispose();
            }

            if (bmBtCall != null)
            {
                bmBtCall.Dispose();
            }

            if (bmBtCallEnd != null)
            {
                bmBtCallEnd.Dispose();
            }

            if (bmBtList != null)
            {
                bmBtList.Dispose();
            }

            if (bmBtNumPad != null)
            {
                bmBtNumPad.Dispose();
            }

            if (bmArrUpLst != null)
            {
                bmArrUpLst.Dispose();
            }

            if (bmArrDnLst != null)
            {
                bmArrDnLst.Dispose();
            }

            if (bmBtClose != null)
            {
                bmBtClose.Dispose();
            }

            if (bmCType != null)
            {
                bmCType.Dispose();
            }

            if (bmLongClick != null)
            {
                bmLongClick.Dispose();
            }


            if (appPocketOutlook != null)
            {
                appPocketOutlook.Dispose();
            }

            if (dlgTune != null)
            {
                dlgTune.Dispose();
            }

            if( dlgCallLog != null)
            {
                dlgCallLog.Dispose();
            }

            if (msgWindow != null)
            {
                msgWindow.Dispose();
            }

            if (NewCnt != null)
            {
                NewCnt.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region my_methods

        /// <summary>
        /// The form is disposed explicitly after the message loop returns, which runs the Dispose
        /// override above.
        /// </summary>
        static void Main()
        {
            SDialer Dialer = new SDialer();

            Application.Run(Dialer);
            Dialer.Dispose();
        }

        /// <summary>
        /// Refreshes the long-press hints of keys 2-9 from HotKey; keys 0 and 1 keep fixed meanings
        /// and are not touched. Every key is reset first, so a hot key type without a case here
        /// shows nothing, and contact keys show the stored short name or "?" when none is stored
        /// yet.
        /// </summary>
        private void SetNumPadAutoClickLables()
        {
            for (int i = 2; i < 10; i++)
            {
                imgButton[i].RightTopText = "";
                imgButton[i].LongClickType = PictureButton.LongClickBitmapType.Nothing;

                switch ((HotKeyType)(HotKey.KeyType[i]))
                {
                    case HotKeyType.HKT_Contact:
                        if (HotKey.ContactName[i].Length == 0)
                        {
                            imgButton[i].RightTopText = "?";
                        }
                        else
                        {
                            imgButton[i].RightTopText = HotKey.ContactName[i];
                        }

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
                }
            }
        }

        /// <summary>
        /// Loads every bitmap from the images folder, where only bmBkg may be absent. Any failure
        /// shows one message and requests Application.Exit, leaving the images after the failing
        /// one null.
        /// </summary>
        private void LoadImages()
        {
            try
            {
                string strBitmapName = "";

                strBitmapName = strImagesSubFolder + @"\bmSelected.gif";
                selectedImage = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmWork.gif";
                bmpWork = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmBkg.gif";
                if (File.Exists(strBitmapName))
                {
                    bmBkg = new Bitmap(strBitmapName);
                }

                strBitmapName = strImagesSubFolder + @"\bmDisplay.gif";
                bmDisplay = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmBtClr.gif";
                bmBtClr = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmBtCall.gif";
                bmBtCall = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmBtCallEnd.gif";
                bmBtCallEnd = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmBtList.gif";
                bmBtList = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmNumPad.gif";
                bmBtNumPad = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmBtClose.gif";
                bmBtClose = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmArrUpLst.gif";
                bmArrUpLst = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmArrDnLst.gif";
                bmArrDnLst = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmCType.gif";
                bmCType = new Bitmap(strBitmapName);

                strBitmapName = strImagesSubFolder + @"\bmLongClick.gif";
                bmLongClick = new Bitmap(strBitmapName);
            }
            catch
            {
                MessageBox.Show(Properties.Resources.String4);
                Application.Exit();
            }
        }

        /// <summary>
        /// Compares the trimmed stored key with the trimmed key derived from the device; any
        /// difference counts as unregistered.
        /// </summary>
        private bool isRegisteredVersion()
        {
            bool isRegistered = false;
            if (SDRegistry.RegistrationKey.Trim() == DeviceId.GetRegistrationKey().ToString().Trim())
            {
                isRegistered = true;
            }
            return isRegistered;
        }

        /// <summary>
        /// Expired once dtLoadingDate lies more than intDaysTrialWork days before now: with 30
        /// days, a start 31 days back is expired and one 29 days back is not.
        /// </summary>
        private bool isTrialPeriodExpired()
        {
            DateTime dtNow = DateTime.Now;
            if (dtLoadingDate < dtNow.AddDays(-intDaysTrialWork))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The optional background bitmap is stretched into the 134 by 212 area starting at y 108,
        /// placed at x 106 or x 0 to follow the layout set by SetKeyboardLayout; a 2-pixel black
        /// strip is drawn across the top in every case.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (bmBkg == null)
            {
                base.OnPaintBackground(e);
            }
            else if (blLeftHandKeyboard)
            {
                e.Graphics.DrawImage(bmBkg, new Rectangle(106, 108, 134, 212), new Rectangle(0, 0, bmBkg.Width, bmBkg.Height), GraphicsUnit.Pixel);
            }
            else
            {
                e.Graphics.DrawImage(bmBkg, new Rectangle(0, 108, 134, 212), new Rectangle(0, 0, bmBkg.Width, bmBkg.Height), GraphicsUnit.Pixel);
            }

            SolidBrush br = new SolidBrush(Color.Black);
            e.Graphics.FillRectangle(br, 0, 0, Width, 2);
            br.Dispose();
        }

        /// <summary>
        /// Enabling the timer here moves InitializeProgram to a later tick, after loading has
        /// finished.
        /// </summary>
        private void SDialer_Load(object sender, EventArgs e)
        {
            Initializer.Enabled = true;
        }

        /// <summary>
        /// Contact changes reported through msgWindow trigger a full reread, which also discards
        /// any search in progress.
        /// </summary>
        private void msgWindow_ContactsChanged(object sender, EventArgs e)
        {
            RefreshContacts(true);
        }

        /// <summary>
        /// Once a call ends, the missed-call marker and the last call shown on the display are
        /// updated.
        /// </summary>
        private void msgWindow_CallInProgress(object sender, bool callinprogress)
        {
            if (!callinprogress)
            {
                SetLastCall();
            }
        }

        /// <summary>
        /// Copies the dialog's values into the statics, saves them, rebuilds the hot key labels and
        /// resets the search from the cached names without rereading them.
        /// </summary>
        private void dlgTune_DataChanged(object sender, EventArgs e)
        {
            DlgSettingsOptionsGet();
            SaveSettings(strAppPath + @"\SDialer.ini");

            SetNumPadAutoClickLables();

            RefreshContacts(false);
        }

        /// <summary>
        /// Pressing the row that is already selected calls DisplayNext on the display; any other
        /// row becomes the selection, its contact details are loaded and the rows are relabelled to
        /// move the highlight. Example: top index 5 and row 2 select candidate 7 of
        /// alPossibleContacts.
        /// </summary>
        private void imgButtonList_Click(object sender, EventArgs e)
        {
            PictureButtonList pb = (PictureButtonList)(sender);
            if (intLastPressedListButton == (pb.intButtonNum + intActiveContactIndexElement))
            {
                imgDisplay.DisplayNext();
                return;
            }

            intLastPressedListButton = intActiveContactIndexElement + pb.intButtonNum;
            buttonMemberListClick(intLastPressedListButton);
            SetContactLabels(intActiveContactIndexElement);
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
        /// An unregistered copy past its trial window gets a message instead of a call. An empty
        /// number does nothing; otherwise the call is placed and the active window minimized.
        /// </summary>
        private void MakeCall(string callnum)
        {
            if (!blRegistered && isTrialPeriodExpired())
            {
                MessageBox.Show(Properties.Resources.String5);
                return;
            }

            if (callnum.Length > 0)
            {
                OpenNETCF.Phone.Phone.MakeCall(callnum);
                Windows.ShowWindow(Windows.GetActiveWindow(), Windows.SHOWWINDOW.SW_MINIMIZE);
            }
        }

        /// <summary>
        /// Long press on the call button opens the call log, created on first use. The log's
        /// current last missed call time is stored first, so SetLastCall stops flagging those
        /// calls; if the button was flagged, the flag is cleared and the log opens with
        /// CallType.Missed, else with CallType.All.
        /// </summary>
        private void imgButtonCall_AutoClick(object sender, EventArgs e)
        {
            if(dlgCallLog == null)
            {
                dlgCallLog = new CallLogDlg(Windows.GetActiveWindow(), blLeftHandKeyboard);
            }

            OpenNETCF.Phone.CallLog tmpCL = new OpenNETCF.Phone.CallLog();
            SDRegistry.LastMissedCallTime = tmpCL.LastMissedCallTime;
            tmpCL.Dispose();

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
        /// With a call active, a press and release of F4, the key code Windows Mobile uses for the
        /// End key, is injected instead of dialing the display number.
        /// </summary>
        private void imgButtonCall_Click(object sender, EventArgs e)
        {
            if (SDRegistry.PhoneActiveCallCount > 0)
            {
                Windows.keybd_event((int)(Keys.F4), 0, 0, 0);
                Windows.keybd_event((int)(Keys.F4), 0, Windows.KBDEVENTF_KEYUP, 0);
            }
            else
            {
                MakeCall(imgDisplay.CallNumber);
            }
        }

        /// <summary>
        /// Long press on clear discards the whole search and rebuilds the candidates from the
        /// cached names.
        /// </summary>
        private void imgButtonClear_AutoClick(object sender, EventArgs e)
        {
            RefreshContacts(false);
        }

        /// <summary>
        /// Clear first drops the selection. If ContactFound is set, only the display is cleared and
        /// the search stays; with typed text the last key press is undone; with nothing typed the
        /// window is minimized.
        /// </summary>
        private void imgButtonClear_Click(object sender, EventArgs e)
        {
            intLastPressedListButton = -1;
            SetContactLabels(intActiveContactIndexElement);

            if (imgDisplay.ContactFound)
            {
                imgDisplay.Clear();
                return;
            }

            if (imgDisplay.Text.Length > 0)
            {
                // Undoing a press pops the snapshot pushed by AddLetters and removes the character
                // at the new underline length, which is the last one when each press added one
                // character: after presses 2 and 3, "23" becomes "2". Clearing the live lists
                // before reassigning touches no snapshot, because AddLetters had replaced them
                // with new objects.
                if (intUnderlineLenght > 0)
                {
                    intUnderlineLenght--;
                    imgDisplay.Text = imgDisplay.Text.Remove(intUnderlineLenght, 1);

                    stHistory sh = (stHistory)stkHistory.Pop();

                    alPossibleContacts.Clear();
                    alPossibleContacts = sh.alPossibleContacts;

                    alPossibleLetterCombinations.Clear();
                    alPossibleLetterCombinations = sh.alPossibleLetterCombinations;

                    htPossibleNextLetters.Clear();
                    htPossibleNextLetters = sh.htPossibleNextLetters;

                }
                imgDisplay.Invalidate();

                SetSearchedNumpadText();

                intActiveContactIndexElement = 0;
                SetContactLabels(0);
            }
            else
            {
                Windows.ShowWindow(Windows.GetActiveWindow(), Windows.SHOWWINDOW.SW_MINIMIZE);
            }
        }

        /// <summary>
        /// The clear key shows the close bitmap while the display is empty, matching
        /// imgButtonClear_Click minimizing in that state.
        /// </summary>
        private void imgDisplay_DisplayEmpty(object sender, bool empty)
        {
            if (empty)
            {
                imgButtonClear.bmImage = SDialer.bmBtClose;
            }
            else
            {
                imgButtonClear.bmImage = SDialer.bmBtClr;
            }
            imgButtonClear.Invalidate();
        }

        /// <summary>
        /// Long press on 0 puts "+" on the display but narrows the search with key 0's letters,
        /// just like a short press.
        /// </summary>
        private void imgButtonNumPad0_AutoClick(object sender, EventArgs e)
        {
            int i = ((PictureButtonNumPad)sender).intButtonNum;
            AddNumber(i, "+");
        }

        /// <summary>
        /// A short digit press drops the selection and narrows the search with that key's letters.
        /// </summary>
        private void imgButtonNumPad_Click(object sender, EventArgs e)
        {
            intLastPressedListButton = -1;

            int i = ((PictureButtonNumPad)sender).intButtonNum;

            AddNumber(i, i.ToString());
        }

        /// <summary>
        /// Long press on 1 opens settings. The dialog is created and filled from the current values
        /// only once; later openings show it with whatever it last held.
        /// </summary>
        private void imgButtonNumPad1_AutoClick(object sender, EventArgs e)
        {
            if (dlgTune == null)
            {
                Cursor.Current = Cursors.WaitCursor;

                dlgTune = new Settings();
                DlgSettingsOptionsSet();
                if (blRegistered)
                {
                    dlgTune.DisplayRegistered(true);
                }
                dlgTune.DataChanged += new Settings.EventHandler(dlgTune_DataChanged);
                Cursor.Current = Cursors.Default;
            }
            dlgTune.Show();
        }

        /// <summary>
        /// Long press on keys 2-9 runs the hot key stored for that digit.
        /// </summary>
        private void imgButtonNumPad_AutoClick(object sender, EventArgs e)
        {
            int i = ((PictureButtonNumPad)sender).intButtonNum;

            switch ((HotKeyType)(HotKey.KeyType[i]))
            {
                case HotKeyType.HKT_Contact:
                    // An unassigned contact hot key is bound to the number now shown, labelled
                    // with at most the first six characters of the shown name, or six asterisks
                    // when there is no name, and saved; a name of nine letters is stored as its
                    // first six. An assigned key dials its number.
                    if (HotKey.PhoneNumber[i].Length == 0)
                    {
                        HotKey.PhoneNumber[i] = imgDisplay.CallNumber;

                        string strCnBt = "";
                        if (imgDisplay.ContactName.Length > 6)
                        {
                            strCnBt = imgDisplay.ContactName.Substring(0, 6);
                        }
                        else
                        {
                            if (imgDisplay.ContactName.Length == 0)
                            {
                                strCnBt = "******";
                            }
                            else
                            {
                                strCnBt = imgDisplay.ContactName;
                            }
                        }
                        HotKey.ContactName[i] = strCnBt;
                        HotKey.Save();
                        ((PictureButtonNumPad)sender).RightTopText = strCnBt;
                    }
                    else
                    {
                        MakeCall(HotKey.PhoneNumber[i]);
                    }
                    break;
                case HotKeyType.HKT_Cprog:
                    Windows.ProcessStart(@"\Windows\Cprog.exe");
                    break;
                case HotKeyType.HKT_SMS:
                    // The message composer opens only when a number is shown; double quotes are
                    // removed from name and number so they cannot end the quoted recipient
                    // argument early.
                    if (imgDisplay.CallNumber.Length > 0)
                    {
                        Windows.ProcessStart(@"\Windows\tmail.exe",
                            "-service \"SMS\" -to \"" + imgDisplay.ContactName.Replace("\"", "") + " <" + imgDisplay.CallNumber.Replace("\"", "") + "> \"");
                    }
                    break;
                case HotKeyType.HKT_NewContact:
                    // The form is restored to normal before the new-contact dialog opens; the
                    // dialog is created once, cleared each time and prefilled with the shown
                    // number.
                    this.WindowState = FormWindowState.Normal;
                    if (NewCnt == null)
                    {
                        NewCnt = new NewContact();
                    }

                    NewCnt.Clear();
                    NewCnt.CallNumber.Text = imgDisplay.CallNumber;
                    NewCnt.Show();
                    break;
            }
        }

        /// <summary>
        /// A stored missed-call time of zero is handled as the first run: the log's time is stored
        /// without flagging. After that, a newer missed call flags the call button until
        /// imgButtonCall_AutoClick stores the newer time. The last logged call, or empty strings
        /// when there is none, goes to the display.
        /// </summary>
        private void SetLastCall()
        {
            OpenNETCF.Phone.CallLog tmpCL = new OpenNETCF.Phone.CallLog();
            long lastmissedcall = tmpCL.LastMissedCallTime;
            long lastsavedmissedcall = SDRegistry.LastMissedCallTime;
            if (lastsavedmissedcall == 0)
            {
                SDRegistry.LastMissedCallTime = lastmissedcall;
            }
            else if (lastmissedcall > lastsavedmissedcall)
            {
                imgButtonCall.NeedClick = true;
                imgButtonCall.Invalidate();
            }

            OpenNETCF.Phone.CallLogEntry callLog = tmpCL.LastCall;
            if (callLog == null)
            {
                imgDisplay.SetLastCallNumber("", "", "");
            }
            else
            {
                imgDisplay.SetLastCallNumber(callLog.Number, callLog.Name, callLog.NameType);
            }
            imgDisplay.Invalidate(); // repaint
            tmpCL.Dispose();
        }

        private void Initializer_Tick(object sender, EventArgs e)
        {
            this.InitializeProgram();
        }
        #endregion // My_Methods

        #region Overrided_methods_&_event_handlers

        /// <summary>
        /// Losing activation drops the maximized state; Form1_Activated maximizes the form again.
        /// </summary>
        private void Form1_Deactivate(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// On every activation the screen is set to the default orientation with any error ignored,
        /// the input panel hidden and the form maximized. After initialization it rereads names if
        /// the contact count changed, otherwise resets the search from the cache, and then
        /// refreshes the last-call data.
        /// </summary>
        private void Form1_Activated(object sender, EventArgs e)
        {
            try
            {
                OpenNETCF.WindowsCE.Forms.SystemSettings.ScreenOrientation = OpenNETCF.WindowsCE.Forms.ScreenOrientation.Angle0;
            }
            catch
            {
            }
            Windows.SipShowIM(0);
            this.WindowState = FormWindowState.Maximized;
            if (blProgramInitialized)
            {
                if (intTotalContactCount != collContacts.Count)
                {
                    RefreshContacts(true);
                }
                else
                {
                    RefreshContacts(false);
                }
                SetLastCall();
            }
        }

        private void SDialer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                if (alPossibleContacts.Count == 0)
                {
                    return;
                }

                // With nothing selected, Up selects the bottom visible row, or the last candidate
                // when there are at most three.
                if (intLastPressedListButton == -1)
                {

                    if (alPossibleContacts.Count > 3)
                    {
                        intLastPressedListButton = intActiveContactIndexElement + 3;
                    }
                    else
                    {
                        intLastPressedListButton = alPossibleContacts.Count - 1;
                    }
                    SetContactLabels(intActiveContactIndexElement);
                    buttonMemberListClick(intLastPressedListButton);
                    return;
                }

                // The selection moves up one and stays at 0 at the top of the list.
                if (intLastPressedListButton > 0)
                {
                    intLastPressedListButton--;
                }

                // Three cases follow: the selection is still inside the four visible rows, it is
                // just above them and the list scrolls up one, or it is elsewhere, for instance
                // after scrolling with the row buttons, and the window moves so it becomes the
                // bottom row. Example: selection 9 with top 0 gives top 6, showing 6-9.
                if ((intLastPressedListButton - intActiveContactIndexElement) < 4 && (intLastPressedListButton - intActiveContactIndexElement) >= 0)
                {
                    SetContactLabels(intActiveContactIndexElement);
                }
                else if ((intLastPressedListButton - intActiveContactIndexElement) == -1)
                {
                    listShiftUp();
                }
                else
                {
                    if ((intLastPressedListButton - 3) > 0)
                    {
                        intActiveContactIndexElement = (intLastPressedListButton - 3);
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
                if (alPossibleContacts.Count == 0)
                {
                    return;
                }

                // With nothing selected, Down selects the top visible row.
                if (intLastPressedListButton == -1)
                {
                    intLastPressedListButton = intActiveContactIndexElement;
                    SetContactLabels(intActiveContactIndexElement);
                    buttonMemberListClick(intLastPressedListButton);
                    return;
                }

                // The selection moves down one and stops at the last candidate.
                if ((intLastPressedListButton + 1) < alPossibleContacts.Count)
                {
                    intLastPressedListButton++;
                }

                // Inside the window the rows are relabelled; one row below it the list scrolls
                // down one; elsewhere the selection becomes the top row when more than four
                // candidates follow it, else the window shows the last four. Example with ten
                // candidates: selection 2 gives top 2, selection 8 gives top 6.
                if ((intLastPressedListButton - intActiveContactIndexElement) < 4 && (intLastPressedListButton - intActiveContactIndexElement) >= 0)
                {
                    SetContactLabels(intActiveContactIndexElement);
                }
                else if ((intLastPressedListButton - intActiveContactIndexElement) == 4)
                {
                    listShiftDown();
                }
                else
                {
                    if ((alPossibleContacts.Count - intLastPressedListButton) > 4)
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
            {// VK_LEFT
                imgDisplay.DisplayPrevious();
            }
            else if (e.KeyCode == Keys.Right)
            {// VK_RIGHT
                imgDisplay.DisplayNext();
            }
            else if (e.KeyCode == Keys.Enter)
            {// VK_RETURN
                MakeCall(imgDisplay.CallNumber);
            }
            else if (e.KeyCode == Keys.F3)
            {// VK_F3 Talk Button
                // The talk key dials only when this thread's active window is also the foreground
                // window.
                IntPtr hwnd = Windows.GetActiveWindow();
                if (hwnd != IntPtr.Zero)
                {
                    if (Windows.GetForegroundWindow() == hwnd)
                    {
                        MakeCall(imgDisplay.CallNumber);
                    }
                }
            }
        }

        private void SDialer_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace with text behaves like the clear key; with an empty display it does
            // nothing.
            if (e.KeyChar == 8)
            {// BackSpace
                if (imgDisplay.Text.Length > 0)
                {
                    imgButtonClear_Click(this, e);
                    return;
                }
            }
            else if ((e.KeyChar < '0') || (e.KeyChar > '9'))
            {
                // A typed letter is mapped to the first numpad key whose label contains it, and
                // narrows the search once.
                char C = char.ToLower(e.KeyChar);
                for (int i = 0; i < 10; i++)
                {
                    if (strBText[i].ToLower().IndexOf(C) != -1)
                    {
                        imgDisplay.Clear();
                        // The display gets the key's digit while the search narrows by the typed
                        // letter alone; a letter that no key lists does nothing.
                        imgDisplay.Text += i.ToString();
                        intUnderlineLenght++;
                        AddLetters(C.ToString());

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

                // Digit characters go through the same path as pressing that numpad key.
                int iInputValue = e.KeyChar - '0';

                AddNumber(iInputValue, iInputValue.ToString());
            }
        }
        #endregion Overrided_methods_&_event_handlers

        #region Savings

        /// <summary>
        /// Positions the columns for the chosen hand: the display and list sit at x 106 or x 0, and
        /// the keypad's two columns, 53 pixels apart, at x 0 and 53 or at x 134 and 187. Keys 2-9
        /// alternate columns by parity, so key 7 goes to x 53 or 187; clear shares a column with
        /// key 0, call with key 1.
        /// </summary>
        private void SetKeyboardLayout()
        {
            if (blLeftHandKeyboard)
            {
                imgDisplay.Left = 106;
                for (int i = 0; i < 4; i++)
                {
                    imgButtonList[i].Left = 106;
                }
                imgButtonClear.Left = 53;
                imgButtonCall.Left = 0;
                imgButton[0].Left = 53;
                imgButton[1].Left = 0;

                for (int i = 2; i < 10; i++)
                {
                    imgButton[i].Left = 53 * (i % 2);
                }
            }
            else
            {
                imgDisplay.Left = 0;
                for (int i = 0; i < 4; i++)
                {
                    imgButtonList[i].Left = 0;
                }
                imgButtonClear.Left = 134;
                imgButtonCall.Left = 187;
                imgButton[0].Left = 134;
                imgButton[1].Left = 187;

                for (int i = 2; i < 10; i++)
                {
                    imgButton[i].Left = 53 * (i % 2) + 134;
                }
            }

            if (dlgCallLog != null)
            {
                dlgCallLog.SetKeyboardLayout(blLeftHandKeyboard);
            }
        }

        /// <summary>
        /// Writes the settings in a fixed order that LoadSettings reads back field by field,
        /// starting with strBuildInfo, with the A and B letter strings alternating per key. A field
        /// added to one method and not the other shifts every later read.
        /// </summary>
        private void SaveSettings(string fileName)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fileStream);

            bw.Write(strBuildInfo);
            bw.Write(strKeybName[0]);
            bw.Write(strKeybName[1]);

            for (int i = 0; i < 10; i++)
            {
                bw.Write(strLoadedBTextA[i]);
                bw.Write(strLoadedBTextB[i]);
            }

            bw.Write(Vibration.Vibration.blVibrateEnabled);
            bw.Write(Vibration.Vibration.intVibrateTime);

            bw.Write(blDisplayFirstLast);
            bw.Write((int)enKeybInUse);
            bw.Write(PictureButtonNumPad.blKeybAutoScale);

            bw.Write(blLeftHandKeyboard);

            bw.Close();
            fileStream.Close();
        }

        /// <summary>
        /// Returns true only when the leading string equals strBuildInfo and every field was read.
        /// A file that ends early raises EndOfStreamException, shows a message and returns false,
        /// with the fields read before the end already assigned.
        /// </summary>
        private bool LoadSettings(string fileName)
        {
            bool blLoadedOK = false;

            if (File.Exists(fileName))
            {
                BinaryReader reader = new BinaryReader(File.Open(fileName, FileMode.Open));

                try
                {
                    // An empty file peeks as -1 and returns false without an exception.
                    if ((reader.PeekChar()) != -1)
                    {
                        string str = reader.ReadString();

                        if (str == strBuildInfo)
                        {
                            strKeybName[0] = reader.ReadString();
                            strKeybName[1] = reader.ReadString();

                            for (int i = 0; i < 10; i++)
                            {
                                strLoadedBTextA[i] = reader.ReadString();
                                strLoadedBTextB[i] = reader.ReadString();
                            }

                            Vibration.Vibration.blVibrateEnabled = reader.ReadBoolean();
                            Vibration.Vibration.intVibrateTime = reader.ReadInt32();

                            blDisplayFirstLast = reader.ReadBoolean();
                            enKeybInUse = (KBDINUSE)reader.ReadInt32();

                            PictureButtonNumPad.blKeybAutoScale = reader.ReadBoolean();

                            blLeftHandKeyboard = reader.ReadBoolean();
                            blLoadedOK = true;
                        }
                    }
                }
                catch (EndOfStreamException ex)
                {
                    MessageBox.Show(Properties.Resources.String6 + "- " + ex.GetType().Name);
                }
                finally
                {
                    reader.Close();
                }
            }

            return blLoadedOK;
        }

        /// <summary>
        /// Copies the statics into the dialog: text boxes 1-9 hold keys 1-9 and box 10 holds key 0.
        /// The startup box is checked when the sdcap window is running and left as it is otherwise.
        /// </summary>
        private void DlgSettingsOptionsSet()
        {
            dlgTune.textBoxLang1.Text = strKeybName[0];
            dlgTune.textBoxLang2.Text = strKeybName[1];

            #region Keyboard_settings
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
            #endregion Keyboard_settings

            #region Vibration_Options
            dlgTune.chbVibrate.Checked = Vibration.Vibration.blVibrateEnabled;
            dlgTune.nudVibrateTime.Enabled = Vibration.Vibration.blVibrateEnabled;
            dlgTune.nudVibrateTime.Value = Vibration.Vibration.intVibrateTime;
            #endregion Vibration_Options

            #region Contact_name_ordering
            dlgTune.radioButton1.Checked = blDisplayFirstLast;
            dlgTune.radioButton2.Checked = !blDisplayFirstLast;
            #endregion Contact_name_ordering

            #region StartUpWithWindows
            if (Windows.FindWindowCE("SDCAP", "sdcap") != IntPtr.Zero)
            {
                dlgTune.checkBox2.Checked = true;
            }
            #endregion

            #region KbdInUse
            dlgTune.Keyboard = enKeybInUse;
            #endregion KbdInUse

            dlgTune.chbKeybAutoScale.Checked = PictureButtonNumPad.blKeybAutoScale;

            dlgTune.chbLeftHand.Checked = blLeftHandKeyboard;
        }

        /// <summary>
        /// Reads the dialog back with the same key mapping as DlgSettingsOptionsSet.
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
            Vibration.Vibration.intVibrateTime = (int)dlgTune.nudVibrateTime.Value;

            // Changing the name order re-sorts collContacts, so the cached alContacts positions no
            // longer match it; zeroing intTotalContactCount leaves the following
            // SyncContacts(false) with no candidates and makes the next activation see a count
            // mismatch and reread.
            if (blDisplayFirstLast != dlgTune.radioButton1.Checked)
            {
                blDisplayFirstLast = dlgTune.radioButton1.Checked;
                if (blDisplayFirstLast)
                {
                    collContacts.Sort("FirstName", false);
                }
                else
                {
                    collContacts.Sort("LastName", false);
                }

                intTotalContactCount = 0;
            }

            // The registration state is taken from the dialog as it stands.
            blRegistered = dlgTune.blRegistered;

            // Checking the startup box writes the shortcut as a character count, "#", and the
            // quoted path of sdcap.exe, then starts it; a 30-character quoted path is written as
            // "30#" followed by the path.
            if (dlgTune.checkBox2.Checked)
            {
                System.IO.FileStream fileStream = new System.IO.FileStream(strSdcapLnkPath, System.IO.FileMode.Create);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(fileStream);
                string str1 = "\"" + strAppPath + "\\sdcap.exe\"";
                sw.Write(str1.Length.ToString() + "#" + str1);
                Windows.ProcessStart(strAppPath + @"\sdcap.exe", "");

                sw.Close();
                fileStream.Close();
            }
            else
            {
                // Clearing the box asks a running sdcap window to close and deletes the shortcut
                // from the startup folder.
                IntPtr Hwnd = Windows.FindWindowCE("SDCAP", "sdcap");
                if (Hwnd != IntPtr.Zero)
                {
                    Microsoft.WindowsCE.Forms.Message m = Microsoft.WindowsCE.Forms.Message.Create(Hwnd, WM_CLOSE, (IntPtr)0, (IntPtr)0);
                    MessageWindow.PostMessage(ref m);
                }

                if (File.Exists(strSdcapLnkPath))
                {
                    File.Delete(strSdcapLnkPath);
                }
            }

            enKeybInUse = dlgTune.Keyboard;

            PictureButtonNumPad.blKeybAutoScale = dlgTune.chbKeybAutoScale.Checked;

            blLeftHandKeyboard = dlgTune.chbLeftHand.Checked;

            // The layout is reapplied on every settings change, whether or not the hand option
            // changed.
            SetKeyboardLayout();

        }
        #endregion Savings
        #region Contacts

        /// <summary>
        /// Resets the whole search: history, selection, typed text, underline length and letter
        /// combinations, then rebuilds the candidate list; reread true also copies the names again
        /// from collContacts.
        /// </summary>
        private void RefreshContacts(bool reread)
        {
            Cursor.Current = Cursors.WaitCursor;

            this.stkHistory.Clear();
            intLastPressedListButton = -1;
            imgDisplay.Text = "";
            intUnderlineLenght = 0;
            imgDisplay.Clear();

            alPossibleLetterCombinations.Clear();

            SyncContacts(reread);

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Makes every cached contact a candidate with no matched offsets and fills
        /// htPossibleNextLetters with the first letter of each word in its names. With refresh
        /// false it reuses alContacts and the count from the last reread.
        /// </summary>
        private void SyncContacts(bool refresh)
        {
            alPossibleContacts.Clear();
            htPossibleNextLetters.Clear();

            if (refresh)
            {
                intTotalContactCount = collContacts.Count;

                alContacts.Clear();
            }

            // Each contact keeps the same index in alContacts and collContacts, which
            // buttonMemberListClick depends on.
            for (int iMemberCnt = 0; iMemberCnt < intTotalContactCount; iMemberCnt++)
            {
                if (refresh)
                {
                    Contact cnt = collContacts[iMemberCnt];
                    stContact cn = new stContact(cnt.FirstName, cnt.LastName, cnt.CompanyName);
                    alContacts.Add(cn);
                }

                stPossibleContact pc = new stPossibleContact();
                pc.Contact = iMemberCnt;
                alPossibleContacts.Add(pc);

                // Fill Next possibleletters.
                stContact cc = (stContact)alContacts[iMemberCnt];
                string[] strCntNamingTypes = { cc.strFirstName, cc.strLastName, cc.strCompanyName };
                for (int i = 0; i < 3; i++)
                {
                    int lenght = strCntNamingTypes[i].Length;
                    if (lenght > 0)
                    {
                        // Walks word starts: the first character, then each character after a
                        // space, stopping at a trailing space. For "Red Hill" this records 'R'
                        // under 'r' at 0, finds the space at 3 and records 'H' under 'h' at 4.
                        int result = -1;
                        do
                        {
                            result++;
                            htPossibleNextLetters[char.ToLower(strCntNamingTypes[i][result])] = strCntNamingTypes[i][result];
                            result = strCntNamingTypes[i].IndexOf(' ', result);
                        }
                        while (result != -1 && result < lenght - 1);
                    }
                }
            }

            SetSearchedNumpadText();

            intActiveContactIndexElement = 0;
            SetContactLabels(0);
        }
        #endregion // Contacts

        #region Numpad_Methods

        /// <summary>
        /// Appends the key's symbol to the display, counts one more press and narrows the
        /// candidates by every letter on that key, then shows the list from the top and calls
        /// SetSearchedNumpadText.
        /// </summary>
        private void AddNumber(int intNumberToAdd, string strAddedSimb)
        {
            imgDisplay.Clear();
            imgDisplay.Text += strAddedSimb;

            intUnderlineLenght++;
            AddLetters(strBText[intNumberToAdd].ToLower());

            intActiveContactIndexElement = 0;
            SetContactLabels(intActiveContactIndexElement);

            SetSearchedNumpadText();
        }

        /// <summary>
        /// One key press of narrowing. The current state is pushed first and then replaced by new
        /// objects, never edited. Each kept combination is extended by each letter of the key and
        /// kept if some candidate still matches. Example: if "a" and "b" survived key 2, key 3 with
        /// "def" tests "ad", "bd", "ae", "be", "af" and "bf".
        /// </summary>
        private void AddLetters(string strLettersToAdd)
        {
            stHistory sh = new stHistory();
            sh.alPossibleContacts = this.alPossibleContacts;
            sh.alPossibleLetterCombinations = this.alPossibleLetterCombinations;
            sh.htPossibleNextLetters = this.htPossibleNextLetters;

            this.stkHistory.Push(sh);

            alCurrentPossibleLetterCombinations.Clear();

            htPossibleNextLetters = new Hashtable();

            Hashtable htPossibleContacts = new Hashtable();

            for (int i = 0; i < strLettersToAdd.Length; i++)
            {
                char C = strLettersToAdd[i];

                // Before the first press the combination list is empty and each letter starts
                // alone; the same branch runs after a press that matched nothing, but then the
                // candidate list is empty too, so nothing matches until that press is undone.
                if (alPossibleLetterCombinations.Count > 0)
                {
                    foreach (string str in alPossibleLetterCombinations)
                    {
                        if (GetPossibleContacts(str + C, htPossibleContacts))
                        {
                            alCurrentPossibleLetterCombinations.Add(str + C);
                        }
                    }
                }
                else
                {
                    if (GetPossibleContacts(C.ToString(), htPossibleContacts))
                    {
                        alCurrentPossibleLetterCombinations.Add(C.ToString());
                    }
                }
            }

            // Candidates are rebuilt from the table keyed by contact index, so a contact matched
            // by several combinations appears once, holding the offsets from the last combination
            // that matched it; the order is the table's enumeration order.
            alPossibleContacts = new ArrayList();
            foreach (DictionaryEntry de in htPossibleContacts)
            {
                alPossibleContacts.Add(de.Value);
            }

            alPossibleLetterCombinations = new ArrayList();
            foreach (string s in alCurrentPossibleLetterCombinations)
            {
                alPossibleLetterCombinations.Add(s);
            }
        }

        /// <summary>
        /// Checks the combination case-insensitively against the start of every word in each
        /// candidate's three names. A matching contact is stored in foundArr under its index with
        /// the offset of the last matching word per name, and the letter after each match goes into
        /// htPossibleNextLetters. Example: "dy" against "Van Dyke" fails at 0, matches at 4, stores
        /// offset 4 and next letter 'k'.
        /// </summary>
        private bool GetPossibleContacts(string strLetterCombination, Hashtable foundArr)
        {
            bool blFound = false;
            foreach (stPossibleContact pc in this.alPossibleContacts)
            {
                int intMemberNum = pc.Contact;
                stPossibleContact pcComb = new stPossibleContact();

                stContact cc = (stContact)alContacts[intMemberNum];
                int combLenth = strLetterCombination.Length;
                string[] strCntNamingTypes = { cc.strFirstName, cc.strLastName, cc.strCompanyName };
                for (int i = 0; i < 3; i++)
                {
                    int lenght = strCntNamingTypes[i].Length;
                    int iStr = -1;
                    do
                    {
                        iStr++;
                        // Comparing a fixed count of characters makes a word shorter than the
                        // combination compare unequal, so a match needs the whole combination
                        // inside the name.
                        if (string.Compare(strCntNamingTypes[i], iStr, strLetterCombination, 0, combLenth, true) == 0)
                        {
                            // The next letter is recorded only when the name continues past the
                            // match.
                            if (lenght > (combLenth + iStr))
                            {
                                htPossibleNextLetters[char.ToLower(strCntNamingTypes[i][combLenth + iStr])] = strCntNamingTypes[i][combLenth + iStr];
                            }
                            switch (i)
                            {
                                case 0:
                                    pcComb.blFirstName = iStr;
                                    break;
                                case 1:
                                    pcComb.blLastName = iStr;
                                    break;
                                default:
                                    pcComb.blCompanyName = iStr;
                                    break;
                            }
                        }
                        // Jumps to the next space; the loop's iStr++ then lands on the following
                        // word's first letter, and a trailing space ends the scan.
                        iStr = strCntNamingTypes[i].IndexOf(' ', iStr);
                    }
                    while (((iStr < (lenght - 1)) && (iStr != -1)));
                }

                // A contact is kept when any of its three names matched.
                if (pcComb.blLastName != -1 || pcComb.blCompanyName != -1 || pcComb.blFirstName != -1)
                {
                    pcComb.Contact = intMemberNum;
                    foundArr[intMemberNum] = pcComb;

                    blFound = true;
                }
            }

            return blFound;
        }

        /// <summary>
        /// Scrolls one row up unless the top row is already the first candidate.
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
        /// Scrolls one row down only while more than four candidates remain from the top row: with
        /// six candidates the top index stops at 2, showing 2-5.
        /// </summary>
        private void listShiftDown()
        {
            if (((alPossibleContacts.Count) - intActiveContactIndexElement) > 4)
            {
                intActiveContactIndexElement++;
                SetContactLabels(intActiveContactIndexElement);
            }
        }

        /// <summary>
        /// Fills the four rows from the given top index. Row 0's partial-click lock is set at index
        /// 0 and row 3's once the last candidate is visible, for example top 2 of six. The
        /// highlighted row is found by absolute index; names go in the chosen order with their
        /// matched offsets and the shared underline length, and rows past the end are cleared.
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

            if ((intContactArrayElementIndex + 4) >= alPossibleContacts.Count)
            {
                imgButtonList[3].blLockPartial = true;
            }
            else
            {
                imgButtonList[3].blLockPartial = false;
            }

            for (int i = 0; i < 4; i++)
            {
                if (intLastPressedListButton == (intContactArrayElementIndex + i))
                {
                    imgButtonList[i].blSelected = true;
                }
                else
                {
                    imgButtonList[i].blSelected = false;
                }

                if (((intContactArrayElementIndex + i) < alPossibleContacts.Count))
                {
                    stPossibleContact pc = (stPossibleContact)alPossibleContacts[intContactArrayElementIndex + i];
                    int intMemberNum = pc.Contact;

                    stContact cc = (stContact)alContacts[intMemberNum];

                    if (blDisplayFirstLast)
                    {
                        imgButtonList[i].Name1 = cc.strFirstName;
                        imgButtonList[i].Name2 = cc.strLastName;

                        imgButtonList[i].intName1Underline = pc.blFirstName;
                        imgButtonList[i].intName2Underline = pc.blLastName;
                    }
                    else
                    {
                        imgButtonList[i].Name1 = cc.strLastName;
                        imgButtonList[i].Name2 = cc.strFirstName;

                        imgButtonList[i].intName1Underline = pc.blLastName;
                        imgButtonList[i].intName2Underline = pc.blFirstName;
                    }
                    imgButtonList[i].CName = cc.strCompanyName;
                    imgButtonList[i].intCompanyUnderline = pc.blCompanyName;

                    imgButtonList[i].intUnderlineLength = intUnderlineLenght;
                    // A hidden row is shown by setting Visible; a row that is already visible is
                    // invalidated to repaint.
                    if (!(imgButtonList[i].Visible))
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

        /// <summary>
        /// Loads the candidate at the given absolute index into the display, reading live values
        /// from collContacts at the cached index; returns false and changes nothing when the index
        /// is outside the list.
        /// </summary>
        private bool buttonMemberListClick(int cnt)
        {
            if (cnt >= 0 && cnt < alPossibleContacts.Count)
            {
                int intMemberNum = ((stPossibleContact)alPossibleContacts[cnt]).Contact;
                Contact cnt1 = collContacts[intMemberNum];
                imgDisplay.Clear();

                // The display name is built from the parts that exist, adding a separator only
                // after something: first-last gives "F M, L" and last-first gives "L, F M". With
                // no personal name at all the company name is used.
                if (cnt1.FirstName.Length > 0 || cnt1.LastName.Length > 0 || cnt1.MiddleName.Length > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    if (blDisplayFirstLast)
                    {
                        sb.Append(cnt1.FirstName);
                        if (cnt1.MiddleName.Length > 0 && sb.Length > 0)
                        {
                            sb.Append(" ");
                        }

                        sb.Append(cnt1.MiddleName);
                        if (cnt1.LastName.Length > 0 && sb.Length > 0)
                        {
                            sb.Append(", ");
                        }

                        sb.Append(cnt1.LastName);
                    }
                    else
                    {
                        sb.Append(cnt1.LastName);
                        if (cnt1.FirstName.Length > 0 && sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(cnt1.FirstName);
                        if (cnt1.MiddleName.Length > 0 && sb.Length > 0)
                        {
                            sb.Append(" ");
                        }
                        sb.Append(cnt1.MiddleName);
                    }
                    imgDisplay.strContactName = sb.ToString();
                }
                else
                {
                    imgDisplay.strContactName = cnt1.CompanyName;
                }

                // Eleven numbers are added, each with a type code and a label from
                // strCallTypeLables; business, second business and company share code 2, home and
                // second home share code 1, and both faxes share code 3.
                imgDisplay.AddCallNumber(cnt1.MobileTelephoneNumber.ToString(), 0, SDialer.strCallTypeLables[0]);
                imgDisplay.AddCallNumber(cnt1.BusinessTelephoneNumber.ToString(), 2, SDialer.strCallTypeLables[1]);
                imgDisplay.AddCallNumber(cnt1.HomeTelephoneNumber.ToString(), 1, SDialer.strCallTypeLables[5]);

                imgDisplay.AddCallNumber(cnt1.Business2TelephoneNumber.ToString(), 2, SDialer.strCallTypeLables[2]);
                imgDisplay.AddCallNumber(cnt1.Home2TelephoneNumber.ToString(), 1, SDialer.strCallTypeLables[6]);

                imgDisplay.AddCallNumber(cnt1.CompanyTelephoneNumber.ToString(), 2, SDialer.strCallTypeLables[3]);
                imgDisplay.AddCallNumber(cnt1.CarTelephoneNumber.ToString(), 5, SDialer.strCallTypeLables[8]);

                imgDisplay.AddCallNumber(cnt1.AssistantTelephoneNumber.ToString(), 4, SDialer.strCallTypeLables[4]);
                imgDisplay.AddCallNumber(cnt1.RadioTelephoneNumber.ToString(), 6, SDialer.strCallTypeLables[7]);
                imgDisplay.AddCallNumber(cnt1.BusinessFaxNumber.ToString(), 3, SDialer.strCallTypeLables[9]);
                imgDisplay.AddCallNumber(cnt1.HomeFaxNumber.ToString(), 3, SDialer.strCallTypeLables[10]);

                imgDisplay.Invalidate();// repaint

                return true;
            }

            return false;
        }

        #endregion
    }
}
