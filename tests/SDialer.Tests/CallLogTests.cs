/*
 * Drives the call log screen, CallLogDlg, through the Dialer harness. Each test resets the phone,
 * writes CallLog.txt, starts the main form and opens the log with a long press on the call key.
 * Every read or change of a control goes through Dialer.Ui. Private rows, sorted lists and flags
 * are read by name through Dialer.Get. The tests cover four areas: the main screen's last-call
 * display and its missed-call mark, kept against SDRegistry.LastMissedCallTime; switching among
 * the four lists; scrolling, filtering and dialing; and the left-handed layout and running totals
 * of call lengths. Most expected values follow from WriteLog's eight calls and their order, newest
 * first.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OpenNETCF.Phone;
using Xunit;

namespace SDialer.Tests
{
    public class CallLogTests
    {
        /// <summary>
        /// Its columns follow the order of CallLogEntry's constructor, and every rewrite of
        /// CallLog.txt in these tests starts with this line.
        /// </summary>
        private const string Header = "CallType\tNumber\tName\tNameType\tStartTime\tEndTime";
        /// <summary>
        /// A minute in DateTime ticks of 100 ns (60 × 10,000,000); integer division by it turns the
        /// lists' tick values into whole minutes.
        /// </summary>
        private const long Minute = 600000000L;

        /// <summary>
        /// Eight calls, newest first, of all three types; Anna Smith calls from two numbers and an
        /// unnamed 7778 twice. Lengths in minutes: 0, 2, 1, 10, 3, 0, 5, 4.
        /// </summary>
        private static void WriteLog()
        {
            // The file order is newest first. With six rows on the screen, the two oldest calls
            // (5553 and 5552) fall below the last row of the all list.
            Dialer.WriteFile("CallLog.txt", Header,
                "Missed\t5551\tAnna Smith\tm\t2026-12-14 18:00:00\t2026-12-14 18:00:00",
                "Outgoing\t5552\tBob Jones\tw\t2026-12-14 17:00:00\t2026-12-14 17:02:00",
                "Incoming\t5551\tAnna Smith\tm\t2026-12-14 16:00:00\t2026-12-14 16:01:00",
                "Incoming\t7778\t\t\t2026-12-13 15:00:00\t2026-12-13 15:10:00",
                "Outgoing\t5559\tAnna Smith\th\t2026-12-13 14:00:00\t2026-12-13 14:03:00",
                "Missed\t7778\t\t\t2026-12-12 13:00:00\t2026-12-12 13:00:00",
                "Outgoing\t5553\tCarl Miller\tm\t2026-12-12 12:00:00\t2026-12-12 12:05:00",
                "Incoming\t5552\tBob Jones\tw\t2026-12-11 11:00:00\t2026-12-11 11:04:00");
        }

        /// <summary>
        /// A new phone with WriteLog's calls, the program started and its log opened.
        /// </summary>
        private static CallLogDlg StartWithLog()
        {
            Dialer.Reset();
            WriteLog();
            // The log must exist before Dialer.Start: the main screen reads it on start, as the
            // first test's display shows without any message sent.
            Dialer.Start();
            return OpenLog();
        }

        /// <summary>
        /// Opens the log with a long press on the main screen's call key and waits until it has
        /// filled its rows.
        /// </summary>
        private static CallLogDlg OpenLog()
        {
            // A long press opens the log; a plain click on the same key dials instead, as
            // CallingTests shows.
            Dialer.LongPress(Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall"));
            CallLogDlg log = Dialer.Window<CallLogDlg>();
            Dialer.WaitFor(() => Dialer.Ui(() => Form.ActiveForm == log));
            // Both waits matter, since the dialog can be active before its rows are filled;
            // blDialogInitialized is read from the type, not from log.
            Dialer.WaitFor(() => Dialer.Get<bool>(typeof(CallLogDlg), "blDialogInitialized"));
            return log;
        }

        /// <summary>
        /// The numbers the visible rows show, top to bottom.
        /// </summary>
        private static string[] Shown(CallLogDlg log)
        {
            // Hidden rows hold no call, so a list shorter than six gives fewer numbers; the missed
            // list gives two.
            PictureButtonCLList[] rows = Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList");
            return Dialer.Ui(() => rows.Where(r => r.Visible).Select(r => r.DialString).ToArray());
        }

        private static int Selected(CallLogDlg log)
        {
            PictureButtonCLList[] rows = Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList");
            // The index counts all rows, hidden ones too. It is -1 when no visible row is
            // selected, which is what Array.FindIndex gives on no match.
            return Dialer.Ui(() => Array.FindIndex(rows, r => r.Visible && r.blSelected));
        }

        /// <summary>
        /// A key of the phone's keypad, handed to the focused control as the message loop hands
        /// it: first the pre-processing of dialog keys, then the control's window procedure.
        /// </summary>
        private static void Key(Form form, Keys key)
        {
            Dialer.Ui(() =>
            {
                // Falls back to the form itself when nothing has focus, so the key still reaches
                // the dialog.
                Control focused = form.ActiveControl ?? form;
                // The key code travels in WParam. Reading Handle creates the window handle if the
                // control has none yet.
                Message m = Message.Create(focused.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
                // PreProcessMessage returns true when it took the key as a dialog key; only
                // otherwise does the key go on to WndProc, which is protected and so is invoked by
                // reflection.
                if (!focused.PreProcessMessage(ref m))
                    typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(focused, new object[] { m });
            });
        }

        private static long[] Times(int list)
        {
            // One static ArrayList of CLData per list: 0 missed, 1 incoming, 2 outgoing, 3 all.
            System.Collections.ArrayList[] lists = Dialer.Get<System.Collections.ArrayList[]>(typeof(CallLogDlg), "arSortedList");
            // Integer division drops seconds, which loses nothing here because every call in
            // WriteLog lasts whole minutes.
            return lists[list].Cast<CallLogDlg.CLData>().Select(d => d.time / Minute).ToArray();
        }

        [Fact]
        public void DisplayShowsTheLastCallAndANewerMissedCallMarksTheCallKey()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                WriteLog();
                Dialer.Start();
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                CallButton call = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                Dialer.Ui(() =>
                {
                    Assert.Equal("5551", display.CallNumber);
                    Assert.Equal("Anna Smith", display.ContactName);
                    // CallType here holds the NameType column of the newest call ("m" for Anna's
                    // 5551), not the call's direction.
                    Assert.Equal("m", Dialer.Get<string>(Dialer.Get<object>(display, "stLastCall"), "CallType"));
                    // The 18:00 missed call is already in the log, yet the key stays unmarked:
                    // after Dialer.Reset the first missed call seen is only stored (see the last
                    // test).
                    Assert.False(call.NeedClick);
                });
                // The rewritten log adds a missed call at 19:00, newer than the stored 18:00.
                // After Dialer.Send(1025) the display shows it and the key is marked with "!".
                Dialer.WriteFile("CallLog.txt", Header,
                    "Missed\t5553\tCarl Miller\th\t2026-12-14 19:00:00\t2026-12-14 19:00:00",
                    "Missed\t5551\tAnna Smith\tm\t2026-12-14 18:00:00\t2026-12-14 18:00:00");
                Dialer.Send(1025);
                Dialer.Ui(() =>
                {
                    Assert.Equal("5553", display.CallNumber);
                    Assert.Equal("Carl Miller", display.ContactName);
                    Assert.True(call.NeedClick);
                    Assert.Equal("!", call.Text);
                });
            });
        }

        [Fact]
        public void LongPressOnTheMarkedCallKeyOpensOnTheMissedCallsThenOnAll()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // 1 December is older than both missed calls (12 and 14 December), so the key is
                // marked from the start.
                SDRegistry.LastMissedCallTime = new DateTime(2026, 12, 1).Ticks;
                WriteLog();
                Dialer.Start();
                CallButton call = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                Assert.True(Dialer.Ui(() => call.NeedClick));
                CallLogDlg log = OpenLog();
                // A marked key opens on the missed list with its first row selected. Opening
                // clears the mark and stores the newest missed call's time.
                Assert.Equal(new[] { "5551", "7778" }, Shown(log));
                Assert.Equal(0, Selected(log));
                Assert.False(Dialer.Ui(() => call.NeedClick));
                Assert.Equal(new DateTime(2026, 12, 14, 18, 0, 0).Ticks, SDRegistry.LastMissedCallTime);
                Dialer.Click(Dialer.Get<PictureButton>(log, "pictureButtonCLExit"));
                Assert.False(Dialer.Ui(() => log.Visible));
                // With the mark gone, the next opening starts on the all list.
                log = OpenLog();
                Assert.Equal(new[] { "5551", "5552", "5551", "7778", "5559", "7778" }, Shown(log));
            });
        }

        [Fact]
        public void TypeKeysSwitchTheListAndATapSelectsARow()
        {
            Dialer.Run(() =>
            {
                CallLogDlg log = StartWithLog();
                // The four list keys are in arSortedList's order: 0 missed, 1 incoming, 2
                // outgoing, 3 all.
                PictureButtonCLog[] types = Dialer.Get<PictureButtonCLog[]>(log, "pictureButtonCLType");
                Dialer.Click(types[2]);
                Assert.Equal(new[] { "5552", "5559", "5553" }, Shown(log));
                Dialer.Click(types[1]);
                Assert.Equal(new[] { "5551", "7778", "5552" }, Shown(log));
                // Row 2 of the incoming list is Bob's 5552. Switching lists then puts the
                // selection back on the first row.
                Dialer.Click(Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList")[2]);
                Assert.Equal(2, Selected(log));
                Dialer.Click(types[0]);
                Assert.Equal(new[] { "5551", "7778" }, Shown(log));
                Assert.Equal(0, Selected(log));
                Dialer.Click(types[3]);
                // The all list has eight calls but only six rows.
                Assert.Equal(6, Shown(log).Length);
            });
        }

        [Fact]
        public void PartialAreasAndArrowKeysMoveThroughALongLog()
        {
            Dialer.Run(() =>
            {
                CallLogDlg log = StartWithLog();
                PictureButtonCLList[] rows = Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList");
                // (170, 20) lies in the bottom row's partial area, and each tap there scrolls down
                // one call. Two taps bring the third call to the top, which is the end for eight
                // calls in six rows, so the third tap changes nothing.
                Dialer.Click(rows[5], 170, 20);
                Dialer.Click(rows[5], 170, 20);
                Assert.Equal("5551", Shown(log)[0]);
                Dialer.Click(rows[5], 170, 20);
                Assert.Equal(new[] { "5551", "7778", "5559", "7778", "5553", "5552" }, Shown(log));
                // The top row's partial area scrolls back up one call, to 5552. A plain click,
                // with no point given, selects the row instead.
                Dialer.Click(rows[0], 170, 20);
                Assert.Equal("5552", Shown(log)[0]);
                Dialer.Click(rows[0]);
                // Six Down keys go from the second call to the eighth and last one. The view
                // scrolls once, so that call sits on row 5.
                for (int i = 0; i < 6; i++)
                    Key(log, Keys.Down);
                Assert.Equal(new[] { "5551", "7778", "5559", "7778", "5553", "5552" }, Shown(log));
                Assert.Equal(5, Selected(log));
                Key(log, Keys.Up);
                Assert.Equal(4, Selected(log));
            });
        }

        [Fact]
        public void CallKeyAndEnterDialTheSelectedEntry()
        {
            Dialer.Run(() =>
            {
                CallLogDlg log = StartWithLog();
                // Row 1 of the all list is Bob's 5552, and row 3 is the unnamed 7778.
                Dialer.Click(Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList")[1]);
                Dialer.Click(Dialer.Get<PictureButton>(log, "pictureButtonCall"));
                Assert.Contains("MakeCall 5552\n", Dialer.Output);
                Dialer.Click(Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList")[3]);
                Key(log, Keys.Enter);
                Assert.Contains("MakeCall 7778\n", Dialer.Output);
                // The key helper's Enter, with the log in front, dials the log's selection.
                Dialer.Send(0x100, (int)Keys.Enter);
                Assert.Equal(2, Dialer.Count(Dialer.Output, "MakeCall 7778\n"));
                // The main screen's own number, 5551 from its last call, is never dialed, so the
                // Enter sent to the main window was taken by the log.
                Assert.DoesNotContain("MakeCall 5551", Dialer.Output);
            });
        }

        [Fact]
        public void LongPressOnARowShowsThatCallerAndTheClearKeyBringsTheListBack()
        {
            Dialer.Run(() =>
            {
                CallLogDlg log = StartWithLog();
                PictureButtonCLList[] rows = Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList");
                PictureButton close = Dialer.Get<PictureButton>(log, "pictureButtonCLExit");
                // Scrolling down one call first makes row 1 Anna's 5551 and row 3 her 5559.
                Dialer.Click(rows[5], 170, 20);
                Dialer.Click(rows[3]);
                // The long press filters by the caller's name across both of her numbers and turns
                // the exit key into a clear key. Clearing keeps the dialog open and restores the
                // earlier scroll and selection.
                Dialer.LongPress(rows[1]);
                Assert.Equal(new[] { "5551", "5551", "5559" }, Shown(log));
                Assert.Same(CallLogDlg.bmBtClr, Dialer.Ui(() => close.bmImage));
                Dialer.Click(close);
                Assert.True(Dialer.Ui(() => log.Visible));
                Assert.Equal(new[] { "5552", "5551", "7778", "5559", "7778", "5553" }, Shown(log));
                Assert.Equal(3, Selected(log));
                Assert.Same(CallLogDlg.bmBtClose, Dialer.Ui(() => close.bmImage));
            });
        }

        [Fact]
        public void LongPressesOfTwoTypeKeysSendAnSmsAndOpenANewContact()
        {
            Dialer.Run(() =>
            {
                CallLogDlg log = StartWithLog();
                PictureButtonCLog[] types = Dialer.Get<PictureButtonCLog[]>(log, "pictureButtonCLType");
                // Row 4 is Anna's 5559. The SMS goes to her name and that number, and the list
                // stays as it was.
                Dialer.Click(Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList")[4]);
                Dialer.LongPress(types[0]);
                Assert.Contains("CreateProcess \\Windows\\tmail.exe -service \"SMS\" -to \"Anna Smith <5559> \"", Dialer.Output);
                Assert.Equal(6, Shown(log).Length);
                // Row 3 is the unnamed 7778, which NewContact receives as its number.
                Dialer.Click(Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList")[3]);
                Dialer.LongPress(types[1]);
                NewContact contact = Dialer.Window<NewContact>();
                Assert.Equal("7778", Dialer.Ui(() => Dialer.Get<Control>(contact, "CallNumber").Text));
            });
        }

        [Fact]
        public void LeftHandedLayoutPutsTheLogsKeysOnTheLeft()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                WriteLog();
                Dialer.Start();
                Dialer.Ui(() => Dialer.Form.LeftHand = true);
                CallLogDlg log = OpenLog();
                PictureButtonCLList[] rows = Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList");
                PictureButtonCLog[] types = Dialer.Get<PictureButtonCLog[]>(log, "pictureButtonCLType");
                Dialer.Ui(() =>
                {
                    // Rows start at x 53 and are 53 high, leaving a 53-pixel column at x 0 for the
                    // keys; row n's top is 53 × n, e.g. row 5 at 265.
                    Assert.All(rows, r => Assert.Equal(new System.Drawing.Rectangle(53, 53 * r.ButtonNumber, 187, 53), r.Bounds));
                    // The partial area moves to the row's left edge, which is why the tap below
                    // uses x 10 rather than 170.
                    Assert.Equal(0, Dialer.Get<System.Drawing.Rectangle>(rows[5], "rectPartialBtn").X);
                    Assert.All(types, t => Assert.Equal(0, t.Left));
                    Assert.Equal(0, Dialer.Get<PictureButton>(log, "pictureButtonCLExit").Left);
                    Assert.Equal(0, Dialer.Get<PictureButton>(log, "pictureButtonCall").Left);
                });
                Dialer.Click(rows[5], 10, 20);
                Assert.Equal("5552", Shown(log)[0]);
                // Switching back while the log is open moves its keys at once.
                Dialer.Ui(() => Dialer.Form.LeftHand = false);
                Dialer.Ui(() => Assert.Equal(187, Dialer.Get<PictureButton>(log, "pictureButtonCall").Left));
            });
        }

        [Fact]
        public void ListsHoldRunningTotalsOfCallLengthsPerType()
        {
            Dialer.Run(() =>
            {
                CallLogDlg log = StartWithLog();
                // Lengths 0, 2, 1, 10, 3, 0, 5, 4 summed newest first give 0, 2, 3, 13, 16, 16,
                // 21, 25. Each list sums only its own calls, so incoming 1, 10, 4 gives 1, 11, 15.
                Assert.Equal(new long[] { 0, 2, 3, 13, 16, 16, 21, 25 }, Times(3));
                Assert.Equal(new long[] { 0, 0 }, Times(0));
                Assert.Equal(new long[] { 1, 11, 15 }, Times(1));
                Assert.Equal(new long[] { 2, 5, 10 }, Times(2));
                PictureButtonCLList[] rows = Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList");
                // A row shows the total less the running total before its call, which is its call
                // plus all older ones: row 2 is 25 − 2 = 23, and row 4 is 25 − 13 = 12.
                Dialer.Ui(() => Assert.Equal(new long[] { 25, 25, 23, 22, 12, 9 }, rows.Select(r => r.lngCallLenght / Minute).ToArray()));
            });
        }

        [Fact]
        public void FilterTakesTheNameAcrossNumbersOrTheNumberOfAnUnnamedCaller()
        {
            Dialer.Run(() =>
            {
                CallLogDlg log = StartWithLog();
                PictureButtonCLList[] rows = Dialer.Get<PictureButtonCLList[]>(log, "pictureButtonCLList");
                // Row 3 is the unnamed 7778, so the filter goes by number. The filtered list keeps
                // its own totals: 10, then 10 + 0.
                Dialer.LongPress(rows[3]);
                Assert.Equal(new[] { "7778", "7778" }, Shown(log));
                Assert.Equal(new long[] { 10, 10 }, Times(3));
                Dialer.LongPress(rows[0]);
                Assert.Equal(new[] { "7778", "7778" }, Shown(log));
                // The clear key brings the all list back unscrolled, so row 4 is Anna's 5559. Her
                // calls of 0, 1 and 3 minutes total 0, 1, 4.
                Dialer.Click(Dialer.Get<PictureButton>(log, "pictureButtonCLExit"));
                Dialer.LongPress(rows[4]);
                Assert.Equal(new[] { "5551", "5551", "5559" }, Shown(log));
                Assert.Equal(new long[] { 0, 1, 4 }, Times(3));
            });
        }

        [Fact]
        public void OnlyAMissedCallNewerThanTheStoredOneMarksTheCallKey()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                CallButton call = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                WriteLog();
                // No log existed at the start, so the first missed call the program sees is only
                // stored as 18:00.
                Dialer.Send(1025);
                Assert.False(Dialer.Ui(() => call.NeedClick));
                Assert.Equal(new DateTime(2026, 12, 14, 18, 0, 0).Ticks, SDRegistry.LastMissedCallTime);
                // A newer incoming call at 19:00 does not mark the key; only missed calls count.
                Dialer.WriteFile("CallLog.txt", Header,
                    "Incoming\t5553\tCarl Miller\th\t2026-12-14 19:00:00\t2026-12-14 19:01:00",
                    "Missed\t5551\tAnna Smith\tm\t2026-12-14 18:00:00\t2026-12-14 18:00:00");
                Dialer.Send(1025);
                Assert.False(Dialer.Ui(() => call.NeedClick));
            });
            Dialer.Run(() =>
            {
                // This run has no Dialer.Reset. The missed call at 18:00 is not newer than the
                // stored time, so the start leaves the key unmarked.
                Dialer.Start();
                Assert.False(Dialer.Ui(() => Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall").NeedClick));
                // Setting the stored time one second earlier makes the same missed call newer, so
                // the reread marks the key.
                SDRegistry.LastMissedCallTime = new DateTime(2026, 12, 14, 17, 59, 59).Ticks;
                Dialer.Send(1025);
                Assert.True(Dialer.Ui(() => Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall").NeedClick));
            });
        }
    }
}
