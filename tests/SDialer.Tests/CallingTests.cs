/*
 * Exercises the main screen's contact list and calling. Each test writes Contacts.txt, either with
 * a header line or through Dialer.WriteContacts in its fixed column order, and starts the program.
 * It then taps, holds or sends keys. Results are checked on the display's name and number, on the
 * list's scroll index and selection, and on the "MakeCall <number>" lines in Dialer.Output. Tap
 * and Hold finish each touch with Dialer.VibrationOver. CloseDialogs shuts every form but the main
 * one, so that a modal window left by a failing step cannot block the end of Dialer.Run.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SDialer.Tests
{
    public class CallingTests
    {
        /// <summary>
        /// Dialer.Click and Dialer.LongPress, then Dialer.VibrationOver.
        /// </summary>
        private static void Tap(Control control, int x = 20, int y = 20)
        {
            // The default point (20, 20) selects a row; tests pass x 120 to hit a row's partial
            // area instead.
            Dialer.Click(control, x, y);
            Dialer.VibrationOver();
        }

        /// <summary>
        /// Holds a contact row until it has locked its partial area.
        /// </summary>
        private static void Hold(PictureButtonList row, int x, int y, int ms)
        {
            Dialer.LongPress(row, x, y, ms, () => row.blLockPartial);
            Dialer.VibrationOver();
        }

        /// <summary>
        /// Closes what a test opened over the main screen, so that a failure leaves no modal
        /// window that would keep the program from ending.
        /// </summary>
        private static void CloseDialogs()
        {
            Dialer.Ui(() =>
            {
                // ToArray copies the forms first, because closing a form removes it from
                // Application.OpenForms and would break the enumeration.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Dialer.Form).ToArray())
                    form.Close();
            });
            Dialer.VibrationOver();
        }

        [Fact]
        public void TappingARowShowsTheContactsNameFirstNumberAndPicture()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // Columns are named by Contact field names. Here HomeTelephoneNumber comes before
                // MobileTelephoneNumber.
                Dialer.WriteFile("Contacts.txt",
                    "FirstName\tMiddleName\tLastName\tHomeTelephoneNumber\tMobileTelephoneNumber\tPicture",
                    "Anna\tMaria\tSmith\t5559\t5551\t" + Path.Combine(Dialer.Folder, "Images", "bmWork.gif"),
                    "Bob\t\tJones\t5562\t\t");
                Dialer.Start();
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                Tap(rows[0]);
                Dialer.Ui(() =>
                {
                    // The name reads first and middle names, a comma, then the last name. The
                    // first number shown is the mobile one, labelled "Mob", even though the file
                    // lists home first.
                    Assert.Equal("Anna Maria, Smith", display.strContactName);
                    Assert.Equal("5551", display.CallNumber);
                    Assert.Equal("Mob", Dialer.Get<string>(Dialer.Get<System.Collections.ArrayList>(display, "alNumber")[0], "CallType"));
                    Assert.NotNull(display.bmContactPicture);
                    Assert.True(rows[0].blSelected);
                });
                Tap(rows[1]);
                Dialer.Ui(() =>
                {
                    Assert.Equal("Bob, Jones", display.strContactName);
                    Assert.Equal("5562", display.CallNumber);
                    Assert.Null(display.bmContactPicture);
                    Assert.False(rows[0].blSelected);
                });
            });
        }

        [Fact]
        public void TappingTheRowAgainOrTheDisplayStepsThroughTheNumbers()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // WriteContacts columns are first, middle, last and company names, then three
                // numbers. Anna has 5551 and 5559 with an empty number between them.
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t5559", "Bob\t\tJones\t\t5552\t6662\t");
                Dialer.Start();
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                Tap(rows[0]);
                // A second tap on the selected row steps to its next number.
                Tap(rows[0]);
                Dialer.Ui(() => Assert.Equal("5559", display.CallNumber));
                // A click on the display steps on too, wrapping from the last number back to the
                // first.
                Dialer.Click(display, 60, 50);
                Dialer.Ui(() => Assert.Equal("5551", display.CallNumber));
                Tap(rows[1]);
                // Bob's numbers are 5552 and 6662: the tap shows the first, and the display click
                // shows the second.
                Dialer.Click(display, 60, 50);
                Dialer.Ui(() => Assert.Equal("6662", display.CallNumber));
            });
        }

        [Fact]
        public void ThePartialAreasScrollTheListByOne()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // Five contacts for four rows, so the list can scroll by exactly one.
                Dialer.WriteContacts("Anna\t\t\t\t1\t\t", "Bob\t\t\t\t2\t\t", "Carl\t\t\t\t3\t\t", "Diana\t\t\t\t4\t\t", "Eve\t\t\t\t5\t\t");
                Dialer.Start();
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                // x 120 falls in the bottom row's partial area: one tap scrolls down one contact,
                // putting Bob on top and Eve on the last row.
                Tap(rows[3], 120, 20);
                Dialer.Ui(() => Assert.Equal(new[] { "Bob", "Eve" }, new[] { Dialer.Get<string>(rows[0], "strName1"), Dialer.Get<string>(rows[3], "strName1") }));
                Tap(rows[0], 120, 20);
                Dialer.Ui(() => Assert.Equal("Anna", Dialer.Get<string>(rows[0], "strName1")));
            });
        }

        [Fact]
        public void HeldPartialAreasStopAtTheFirstAndLastMatch()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("A\t\t\t\t1\t\t", "B\t\t\t\t2\t\t", "C\t\t\t\t3\t\t", "D\t\t\t\t4\t\t", "E\t\t\t\t5\t\t", "F\t\t\t\t6\t\t", "G\t\t\t\t7\t\t");
                Dialer.Start();
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                // Holding scrolls to the end. With seven contacts and four rows,
                // intActiveContactIndexElement stops at 3 (7 − 4) and G sits on the last row.
                Hold(rows[3], 120, 20, 1500);
                Dialer.Ui(() =>
                {
                    Assert.Equal(3, Dialer.Get<int>(Dialer.Form, "intActiveContactIndexElement"));
                    Assert.Equal("G", Dialer.Get<string>(rows[3], "strName1"));
                    Assert.True(rows[3].blLockPartial);
                });
                // Holding the top row goes back to index 0. The lock moves to that row, and the
                // bottom row's lock is released.
                Hold(rows[0], 120, 20, 1500);
                Dialer.Ui(() =>
                {
                    Assert.Equal(0, Dialer.Get<int>(Dialer.Form, "intActiveContactIndexElement"));
                    Assert.True(rows[0].blLockPartial);
                    Assert.False(rows[3].blLockPartial);
                });
            });
        }

        [Fact]
        public void DownAndUpKeysMoveTheSelectionAndScroll()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\t\t\t1\t\t", "Bob\t\t\t\t2\t\t", "Carl\t\t\t\t3\t\t", "Diana\t\t\t\t4\t\t", "Eve\t\t\t\t5\t\t");
                Dialer.Start();
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                // 256 equals the 0x100 that CallLogTests' Key helper builds. Five Down keys select
                // the five contacts in turn, and the fifth scrolls the four rows by one, so the
                // index becomes 1.
                for (int i = 0; i < 5; i++)
                    Dialer.Send(256, (int)Keys.Down);
                Dialer.Ui(() =>
                {
                    Assert.Equal("Eve", display.strContactName);
                    Assert.Equal(1, Dialer.Get<int>(Dialer.Form, "intActiveContactIndexElement"));
                });
                // A Down on the last contact keeps it selected.
                Dialer.Send(256, (int)Keys.Down);
                Dialer.Ui(() => Assert.Equal("Eve", display.strContactName));
                // Four Up keys walk back to Anna and scroll the list back to index 0.
                for (int i = 0; i < 4; i++)
                    Dialer.Send(256, (int)Keys.Up);
                Dialer.Ui(() =>
                {
                    Assert.Equal("Anna", display.strContactName);
                    Assert.Equal(0, Dialer.Get<int>(Dialer.Form, "intActiveContactIndexElement"));
                    Assert.True(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0].blSelected);
                });
            });
        }

        [Fact]
        public void LeftAndRightStepThroughTheNumbersAndEnterCalls()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t5552\t5559");
                Dialer.Start();
                // Down selects Anna with 5551 shown. Left wraps back to her last number, 5559,
                // which Enter calls.
                Dialer.Send(256, (int)Keys.Down);
                Dialer.Send(256, (int)Keys.Left);
                Dialer.Send(256, (int)Keys.Enter);
                // Two Right keys go 5559 → 5551 → 5552, and F3 calls the number shown.
                Dialer.Send(256, (int)Keys.Right);
                Dialer.Send(256, (int)Keys.Right);
                Dialer.Send(256, (int)Keys.F3);
                Assert.Contains("MakeCall 5559\n", Dialer.Output);
                Assert.Contains("MakeCall 5552\n", Dialer.Output);
            });
        }

        [Fact]
        public void TheCallKeyCallsTheShownNumber()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t5559");
                Dialer.Start();
                Tap(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                Dialer.Click(Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall"));
                Assert.Contains("MakeCall 5551\n", Dialer.Output);
            });
        }

        [Fact]
        public void WithoutAContactTheCallKeyCallsTheTypedDigitsElseTheLastCallElseNothing()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                CallButton call = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                // No contact, no typed digits and no log: the click calls nothing.
                Dialer.Click(call);
                Assert.DoesNotContain("MakeCall", Dialer.Output);
                // The numpad keys are indexed by digit, so keys 7 and 0 type 70.
                Dialer.Click(Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton")[7]);
                Dialer.Click(Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton")[0]);
                Dialer.Click(call);
                Assert.Contains("MakeCall 70\n", Dialer.Output);
            });
            // The second run has no Dialer.Reset and nothing typed, so the call key redials the
            // log's last call, 5550.
            Dialer.Run(() =>
            {
                Dialer.WriteFile("CallLog.txt", "CallType\tNumber\tName\tNameType\tStartTime\tEndTime",
                    "Outgoing\t5550\tZed\tm\t2024-01-02 10:00:00\t2024-01-02 10:01:00");
                Dialer.Start();
                Dialer.Click(Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall"));
                Assert.Contains("MakeCall 5550\n", Dialer.Output);
            });
        }

        [Fact]
        public void DuringAnActiveCallTheCallKeySendsTheEndKey()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                // Sets the phone state this test treats as an active call, before the program
                // starts.
                Dialer.PhoneState(1, 0);
                Dialer.Start();
                Tap(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                Dialer.Click(Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall"));
                // The output is read and the state key removed before the asserts, so the key goes
                // even when an assert fails.
                string output = Dialer.Output;
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"System\State\Phone", false);
                // A press and a release, with flags 0 then 2, of a single key code, sent in place
                // of a call.
                Assert.Contains("keybd_event 0x73 0\nkeybd_event 0x73 2\n", output);
                Assert.DoesNotContain("MakeCall", output);
            });
        }

        [Fact]
        public void LongPressOnARowOpensTheCardAndKeepsTheSearch()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Анна\t\tСмит\t\t5551\t\t", "Борис\t\tИванов\t\t5552\t\t", "Дмитрий\t\tПетров\t\t5553\t\t");
                Dialer.Start();
                // Typing 2 starts a search, and row 1's long press opens the contact card, a
                // message box titled "Contact" in the stub.
                Dialer.Click(Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton")[2]);
                try
                {
                    Dialer.LongPress(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[1]);
                    // The finally closes the card even when this wait fails, since a modal box
                    // left open would keep Dialer.Run from ending.
                    Dialer.WaitFor(() => Dialer.Ui(() => Application.OpenForms.Cast<Form>().Any(f => f != Dialer.Form && f.Visible && f.Text == "Contact")));
                }
                finally
                {
                    CloseDialogs();
                }
                // The phone activates the main screen again when the card closes.
                Dialer.Ui(() => Dialer.Call(Dialer.Form, "OnActivated", System.EventArgs.Empty));
                Dialer.Ui(() =>
                {
                    // Both the typed 2 and its two matching contacts survive the card.
                    Assert.Equal("2", Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay").Text);
                    Assert.Equal(2, Dialer.Get<System.Collections.ArrayList>(Dialer.Form, "alPossibleContacts").Count);
                });
            });
        }

        [Fact]
        public void AfterTheTrialTheCallKeyOpensTheRegistrationFormWithTheNumber()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                long old = new System.DateTime(2020, 1, 1).Ticks;
                // The same 2020 ticks go into the ctl16 registry value and into
                // Dialer.ControlFile. With them, the call key opens RegistrationForm instead of
                // calling.
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\SDialer").SetValue("ctl16", old, Microsoft.Win32.RegistryValueKind.QWord);
                using (BinaryWriter writer = new BinaryWriter(File.Create(Dialer.ControlFile)))
                    writer.Write(old);
                Dialer.Start();
                Tap(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                CallButton call = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                Dialer.Post(() => Dialer.Click(call));
                try
                {
                    RegistrationForm form = Dialer.Window<RegistrationForm>();
                    // The form receives the number that was to be called.
                    Dialer.Ui(() => Assert.Equal("5551", Dialer.Get<string>(form, "stCallNum")));
                }
                finally
                {
                    CloseDialogs();
                    // Deleted in finally, so this old control file never outlives the test.
                    File.Delete(Dialer.ControlFile);
                }
                Assert.DoesNotContain("MakeCall", Dialer.Output);
            });
        }

        [Fact]
        public void AControlFileWhoseBytesAreNoTextStillStartsTheTrialAndCalls()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                // A first start a day ago, its ticks beginning with the bytes C3 41, which are no
                // UTF-8 character.
                long ticks = System.DateTime.Now.AddDays(-1).Ticks & ~0xFFFFL | 0x41C3;
                using (BinaryWriter writer = new BinaryWriter(File.Create(Dialer.ControlFile)))
                    writer.Write(ticks);
                Dialer.Start();
                Tap(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                Dialer.Click(Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall"));
                // A control file unreadable as text still leaves the trial running, so the call
                // goes through.
                Assert.Contains("MakeCall 5551\n", Dialer.Output);
            });
        }

        [Fact]
        public void TheNameReadsFirstMiddleLastOrLastFirstMiddleElseTheCompany()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // The second contact has no names, only the company Globex, and ends up on row 0.
                Dialer.WriteContacts("Anna\tMaria\tSmith\tAcme\t5551\t\t", "\t\t\tGlobex\t7777\t\t");
                Dialer.Start();
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                Tap(rows[0]);
                // With no names the display falls back to the company.
                Dialer.Ui(() => Assert.Equal("Globex", display.strContactName));
                Tap(rows[1]);
                Dialer.Ui(() => Assert.Equal("Anna Maria, Smith", display.strContactName));
                Dialer.Ui(() =>
                {
                    // FirstLastOrder false reads last name, comma, then first and middle.
                    // RefreshContacts(true) is called on the UI thread before the next tap shows
                    // the change.
                    Dialer.Form.FirstLastOrder = false;
                    Dialer.Call(Dialer.Form, "RefreshContacts", true);
                });
                Tap(rows[1]);
                Dialer.Ui(() => Assert.Equal("Smith, Anna Maria", display.strContactName));
            });
        }
    }
}
