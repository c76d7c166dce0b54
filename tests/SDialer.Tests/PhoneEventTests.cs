/*
 * Tests how the main form reacts to phone-state messages and other window messages.
 * Dialer.PhoneState sets the call count, status bits, name and number that the program reads.
 * Dialer.Send then delivers a message code, so each test sets the state before the message that
 * should react to it. The checks cover the call key's image, the display's call timer, the "Led 1
 * On" and "Led 1 Off" lines in Dialer.Output, rereads of the contact store, and the refresh of an
 * open call log.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SDialer.Tests
{
    public class PhoneEventTests
    {
        /// <summary>
        /// Message codes sent to the main form.
        /// </summary>
        private const int Dropped = 1025, Active = 1026, Talking = 1027;
        /// <summary>
        /// Status bits that are combined with | to mark a call as both talking and outgoing.
        /// </summary>
        private const int TalkingBit = 0x20000000, OutgoingBit = 0x00020000;

        [Fact]
        public void ActiveThenDroppedFlipsTheCallKeysImage()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                CallButton key = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                // One call with no status bits; Active then switches the call key to its end-call
                // image.
                Dialer.PhoneState(1, 0, "", "5551");
                Dialer.Send(Active);
                Dialer.Ui(() =>
                {
                    // Refresh forces a repaint before the image field is compared.
                    key.Refresh();
                    Assert.Same(key.bmImageCallEnd, key.bmImage);
                });
                // With zero calls, Dropped switches the key back to its call image.
                Dialer.PhoneState(0, 0);
                Dialer.Send(Dropped);
                Dialer.Ui(() =>
                {
                    key.Refresh();
                    Assert.Same(key.bmImageCall, key.bmImage);
                });
            });
        }

        [Fact]
        public void TalkingOnAnOutgoingCallPulsesOnceAndDroppedWithoutTalkTwice()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                Dialer.PhoneState(1, OutgoingBit, "", "5551");
                Dialer.Send(Active);
                Dialer.PhoneState(1, TalkingBit | OutgoingBit, "Anna", "5551");
                Dialer.Send(Talking);
                // A second Talking message for the same call gives no second pulse.
                Dialer.Send(Talking);
                Dialer.PhoneState(0, 0);
                Dialer.Send(Dropped);
                Dialer.WaitFor(() => Dialer.Count(Dialer.Output, "Led 1 Off") == 1);
                // The pump waits long enough for any extra pulse to show up before counting.
                Dialer.Pump(400);
                Assert.Equal(1, Dialer.Count(Dialer.Output, "Led 1 On"));
                Dialer.PhoneState(1, OutgoingBit, "", "5552");
                Dialer.Send(Active);
                Dialer.PhoneState(0, 0);
                Dialer.Send(Dropped);
                // The second outgoing call is dropped without being talked, and it adds two
                // pulses, so the total count is 1 + 2 = 3.
                Dialer.WaitFor(() => Dialer.Count(Dialer.Output, "Led 1 Off") == 3);
                Assert.Equal(3, Dialer.Count(Dialer.Output, "Led 1 On"));
            });
        }

        [Fact]
        public void TalkingRunsTheDisplaysTimerUntilTheTalkingBitClearsAndANewCallStartsItAtZero()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                Timer timer = Dialer.Get<Timer>(display, "ActiveCallTimer");
                Dialer.PhoneState(1, TalkingBit, "Anna Smith", "5551");
                Dialer.Send(Active);
                Dialer.Send(Talking);
                // The talking bit makes Talking start the display's call timer, and the test waits
                // for its first tick.
                Dialer.WaitFor(() => Dialer.Get<int>(display, "intActiveCallTicCount") == 1);
                Dialer.Ui(() => display.Refresh());
                Dialer.PhoneState(1, 0, "Anna Smith", "5551");
                // Talking with the bit cleared stops the timer.
                Dialer.Send(Talking);
                Assert.False(Dialer.Ui(() => timer.Enabled));
                Dialer.Send(Active);
                // A new Active starts the call time again from zero.
                Assert.Equal(0, Dialer.Get<int>(display, "intActiveCallTicCount"));
            });
        }

        [Fact]
        public void AContactsChangedMessageResetsTheSearchAndShowsAContactAddedToTheStore()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Bob\t\tJones\t\t5552\t\t", "Carl\t\tMiller\t\t5553\t\t");
                SmartDialer.enKeybInUse = KBDINUSE.KEYB_B;
                Dialer.Start();
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                // With keyboard B in use, pressing key 6 narrows the list to the one matching
                // contact.
                Dialer.Click(Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton")[6]);
                Assert.Equal(new[] { "Carl" }, Dialer.VisibleNames());
                // The appended contact shows up only after the message that rereads the store.
                AddContact("Anna", "5551");
                Dialer.Send(33024);
                Assert.Equal(new[] { "Anna", "Bob", "Carl" }, Dialer.VisibleNames());
                // The reread also clears the search, so all three names are listed again and the
                // display is empty.
                Assert.Equal("", Dialer.Ui(() => display.Text));
                Dialer.WriteContacts("Carl\t\tMiller\t\t5554\t\t", "Anna\t\t\t\t5551\t\t");
                Dialer.Send(33026);
                // After the second rewrite, the removed contact drops out, and the row shows the
                // contact's new number.
                Assert.Equal(new[] { "Anna", "Carl" }, Dialer.VisibleNames());
                Dialer.Click(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[1]);
                Assert.Equal("5554", Dialer.Ui(() => display.CallNumber));
            });
        }

        [Fact]
        public void KeyDownMessagesMoveTheRowSelectionAndKeyUpDoesNothing()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t", "Bob\t\tJones\t\t5552\t\t");
                Dialer.Start();
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                // The first key-down with Down selects the first row, and the second key-down
                // selects the next row.
                Dialer.Send(256, (int)Keys.Down);
                Assert.Equal("5551", Dialer.Ui(() => display.CallNumber));
                Dialer.Send(256, (int)Keys.Down);
                // The key-up message leaves the selection on the second row.
                Dialer.Send(257, (int)Keys.Up);
                Assert.Equal("5552", Dialer.Ui(() => display.CallNumber));
            });
        }

        [Fact]
        public void ADroppedCallRereadsTheOpenCallLog()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteFile("CallLog.txt", "CallType\tNumber\tName\tNameType\tStartTime\tEndTime",
                    "Incoming\t5551\tAnna Smith\tm\t2026-12-14 16:00:00\t2026-12-14 16:01:00");
                Dialer.Start();
                // A long press on the call key opens the call log, whose static sorted lists are
                // read by reflection.
                Dialer.LongPress(Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall"));
                Dialer.Window<CallLogDlg>();
                ArrayList[] lists = Dialer.Get<ArrayList[]>(typeof(CallLogDlg), "arSortedList");
                Dialer.WaitFor(() => Dialer.Ui(() => lists[3].Count) == 1);
                Dialer.WriteFile("CallLog.txt", "CallType\tNumber\tName\tNameType\tStartTime\tEndTime",
                    "Outgoing\t5552\tBob Jones\tw\t2026-12-14 17:00:00\t2026-12-14 17:02:00",
                    "Incoming\t5551\tAnna Smith\tm\t2026-12-14 16:00:00\t2026-12-14 16:01:00");
                // Dropped makes the open log reread the file; list 3 then holds both entries, and
                // list 2 holds the one outgoing entry.
                Dialer.Send(Dropped);
                Dialer.WaitFor(() => Dialer.Ui(() => lists[3].Count == 2 && lists[2].Count == 1));
            });
        }

        [Fact]
        public void ACallActiveAtStartShowsTheEndCallImage()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // A talking call is already in progress before Start, so the key shows the
                // end-call image from the start.
                Dialer.PhoneState(1, TalkingBit);
                Dialer.Start();
                CallButton key = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                Dialer.Ui(() =>
                {
                    key.Refresh();
                    Assert.Same(key.bmImageCallEnd, key.bmImage);
                });
            });
        }

        [Fact]
        public void StatusBitsAreReadApartSoAnIncomingCallsTalkDoesNotPulse()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                Dialer.PhoneState(1, TalkingBit);
                Dialer.Send(Active);
                Dialer.Send(Talking);
                // The talking bit alone starts the timer but does not mark the call as outgoing,
                // so no pulse is given.
                Assert.True(Dialer.Ui(() => Dialer.Get<Timer>(Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay"), "ActiveCallTimer").Enabled));
                Assert.False(SmartDialer.blOutgoingCall);
                // Adding the outgoing bit makes the next Active set blOutgoingCall, and the next
                // Talking then gives one pulse.
                Dialer.PhoneState(1, TalkingBit | OutgoingBit);
                Dialer.Send(Active);
                Assert.True(SmartDialer.blOutgoingCall);
                Dialer.Send(Talking);
                Dialer.WaitFor(() => Dialer.Count(Dialer.Output, "Led 1 Off") == 1);
                Assert.Equal(1, Dialer.Count(Dialer.Output, "Led 1 On"));
            });
        }

        [Fact]
        public void OnlyTheSixCreatedDeletedAndChangedCodesRereadTheStore()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                Dialer.Start();
                foreach (int code in new[] { 33027, 33028 })
                {
                    // These two codes do not reread the store, so the appended contact stays
                    // hidden.
                    AddContact("Bob" + code, "5552");
                    Dialer.Send(code);
                    Assert.Equal(new[] { "Anna" }, Dialer.VisibleNames());
                }
                foreach (int code in new[] { 33025, 33026, 33029, 33030, 33031 })
                {
                    AddContact("Carl" + code, "5553");
                    Dialer.Send(code);
                    // Each of these codes rereads the store, so the form's total matches the
                    // contact collection after every append.
                    Assert.Equal(SmartDialer.collContacts.Count, Dialer.Get<int>(Dialer.Form, "intTotalContactCount"));
                }
            });
        }

        [Fact]
        public void WithVibrationOffACallGivesNoPulse()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                Settings settings = Dialer.OpenSettings();
                // Clicking the checkbox turns vibration off before the settings are confirmed.
                Dialer.Click(settings.chbVibrate);
                Dialer.Confirm(settings);
                Dialer.PhoneState(1, OutgoingBit);
                Dialer.Send(Active);
                Dialer.PhoneState(1, TalkingBit | OutgoingBit);
                Dialer.Send(Talking);
                Dialer.PhoneState(1, OutgoingBit);
                Dialer.Send(Active);
                Dialer.PhoneState(0, 0);
                Dialer.Send(Dropped);
                // A full outgoing call, with Talking and Dropped, is followed by a pump long
                // enough for pulses, yet no Led line appears.
                Dialer.Pump(500);
                Assert.DoesNotContain("Led", Dialer.Output);
            });
        }

        [Fact]
        public void SuspendAfterACallSendsTheTalkKeyOnlyWhenTheCallWasTalked()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                Settings settings = Dialer.OpenSettings();
                Dialer.Click(settings.chbSuspendAfterTalk);
                Dialer.Confirm(settings);
                Dialer.PhoneState(1, 0);
                Dialer.Send(Active);
                Dialer.PhoneState(0, 0);
                Dialer.Send(Dropped);
                // A call that never reached Talking ends without any key event.
                Assert.DoesNotContain("keybd_event", Dialer.Output);
                Dialer.PhoneState(1, TalkingBit);
                Dialer.Send(Active);
                Dialer.Send(Talking);
                Dialer.PhoneState(0, 0);
                Dialer.Send(Dropped);
                // Once a talked call is dropped, two keybd_event lines are sent for the same key
                // code.
                Assert.Contains("keybd_event 0x72 4\nkeybd_event 0x72 6\n", Dialer.Output);
            });
        }

        /// <summary>
        /// Adds a contact to the store as another program does, at the end of Contacts.txt.
        /// </summary>
        private static void AddContact(string first, string number)
        {
            // The line has the first name in field 0 and the number in field 4, in the same layout
            // as the other contact lines. Appending it sends the program no notice, so a message
            // must follow before the list can change.
            File.AppendAllText(Path.Combine(Dialer.Folder, "Contacts.txt"), first + "\t\t\t\t" + number + "\t\t\n");
        }
    }
}
