/*
 * Checks that each option of the Settings dialog takes effect on the running dialer once
 * confirmed, is written to SDialer.ini and survives a restart, while Cancel or closing the dialog
 * leaves everything as it was. Tests open the dialog with Dialer.OpenSettings, click or set its
 * controls, then call Dialer.Confirm. Effects are read from form fields, from lines in
 * Dialer.Output such as "Led 1 On", "ShowWindow" or "CreateProcess", and from ReadIni. A second
 * Dialer.Run with no Reset starts the dialer again over the files the first run left behind.
 * ReadIni mirrors the ini layout and fails if any byte follows the last field.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SDialer.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void KeyOnesLongPressChangesTheOrderAndTheKeyboard()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts(
                    "Anna\t\tSmith\t\t5551\t\t",
                    "Bob\t\tJones\t\t5552\t\t",
                    "Zed\t\tAdams\t\t5553\t\t");
                Dialer.Start();
                Settings settings = Dialer.OpenSettings();
                // Last-first order and keyboard B are chosen in one dialog and confirmed together.
                Dialer.Click(Dialer.Get<RadioButton>(settings, "rbLastFirst"));
                Dialer.Click(Dialer.Get<RadioButton>(settings, "rbKeybB"));
                Dialer.Confirm(settings);
                PictureButtonList[] rows = Rows();
                PictureButtonNumPad[] keys = Keys();
                // The reordering is awaited rather than asserted at once; in last-first order
                // Adams (Zed) comes before Jones and Smith, with the first name moved into
                // strName2.
                Dialer.WaitFor(() => Dialer.Ui(() => Dialer.Get<string>(rows[0], "strName1")) == "Adams");
                Dialer.Ui(() =>
                {
                    Assert.Equal("Zed", Dialer.Get<string>(rows[0], "strName2"));
                    Assert.Equal("Jones", Dialer.Get<string>(rows[1], "strName1"));
                });
                // Key 7 keeps only Smith, the one word starting with P, Q, R or S, so the only
                // next letter is its m, shown on key 6.
                Dialer.Click(keys[7]);
                Dialer.Click(rows[0]);
                Dialer.Ui(() =>
                {
                    Assert.Equal(new[] { "Smith" }, Dialer.VisibleNames());
                    Assert.Equal("M", keys[6].TextAB[1]);
                    // The shown contact follows the order too: last name, comma, first name.
                    Assert.Equal("Smith, Anna", Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay").strContactName);
                });
                Dictionary<string, object> ini = ReadIni();
                // The enum is saved as its int value, as ReadIni reads an Int32 there.
                Assert.Equal(false, ini["FirstLast"]);
                Assert.Equal((int)KBDINUSE.KEYB_B, ini["Keyboard"]);
                Dialer.VibrationOver();
            });
        }

        [Fact]
        public void ConfirmedLettersNamesOrderAndKeyboardComeBackAfterARestart()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t", "Bob\t\tJones\t\t5552\t\t");
                Dialer.Start();
                Settings settings = Dialer.OpenSettings();
                Dialer.Ui(() =>
                {
                    // Language names, key 5's first-row letters and the tenth key's alternate text
                    // are typed before Confirm, along with last-first order, keyboard AB and the
                    // auto-scale click, which turns auto-scale off.
                    settings.textBoxLang1.Text = "Lat";
                    settings.textBoxLang2.Text = "Cyr";
                    settings.textBox5.Text = "JKL";
                    settings.textBoxAlt10.Text = "+";
                });
                Dialer.Click(Dialer.Get<RadioButton>(settings, "rbLastFirst"));
                Dialer.Click(Dialer.Get<RadioButton>(settings, "rbKeybAB"));
                Dialer.Click(settings.chbKeybAutoScale);
                Dialer.Confirm(settings);
            });
            Dialer.Run(() =>
            {
                // No Reset here, so Start reads back the ini the first run saved.
                Dialer.Start();
                Dialer.Ui(() =>
                {
                    Assert.Equal(new[] { "Jones", "Smith" }, Dialer.VisibleNames());
                    // Key 5 now carries JKL on its first row, but only J starts a word (Jones), so
                    // that is all it shows.
                    Assert.Equal("J", Keys()[5].TextAB[0]);
                    Assert.Equal(KBDINUSE.KEYB_AB, SmartDialer.enKeybInUse);
                    Assert.False(PictureButtonNumPad.blKeybAutoScale);
                });
                Settings settings = Dialer.OpenSettings();
                Dialer.Ui(() =>
                {
                    // The reopened dialog is filled from the saved values, not from defaults.
                    Assert.Equal(new[] { "Lat", "Cyr", "JKL", "+" }, new[] { settings.textBoxLang1.Text, settings.textBoxLang2.Text, settings.textBox5.Text, settings.textBoxAlt10.Text });
                    Assert.False(settings.FirstLast);
                    Assert.Equal(KBDINUSE.KEYB_AB, settings.Keyboard);
                    Assert.False(settings.chbKeybAutoScale.Checked);
                });
            });
        }

        [Fact]
        public void ATruncatedIniKeepsTheFieldsReadAndIsWrittenWhole()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t", "Bob\t\tJones\t\t5552\t\t");
                // The file stops after FirstLast: a leading string, two language names and twenty
                // key-letter strings, then Vibrate, Pulse and FirstLast, with Keyboard and every
                // later flag missing. BinaryWriter writes strings length-prefixed, the form
                // BinaryReader.ReadString expects.
                using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(Dialer.Folder, "SDialer.ini"))))
                {
                    foreach (string s in new[] { "build", "Lat", "Cyr" }.Concat(Enumerable.Repeat("ABC", 20)))
                        w.Write(s);
                    w.Write(false);
                    w.Write(300);
                    w.Write(false);
                }
                Dialer.Start();
                // FirstLast false was read from the short file, so the list is in last-name order:
                // Jones before Smith.
                Dialer.Ui(() => Assert.Equal(new[] { "Jones", "Smith" }, Dialer.VisibleNames()));
                Dictionary<string, object> ini = ReadIni();
                // Fields from the file keep their values, while Keyboard and SearchAtBeginOfWord,
                // absent from it, come back as KEYB_A and true; ReadIni's end check shows the
                // rewritten file is complete.
                Assert.Equal(new object[] { "Lat", "ABC", false, 300, false, (int)KBDINUSE.KEYB_A, true },
                    new[] { ini["Name1"], ini["B9"], ini["Vibrate"], ini["Pulse"], ini["FirstLast"], ini["Keyboard"], ini["SearchAtBeginOfWord"] });
            });
        }

        [Fact]
        public void CancelOrClosingChangesNothingNowOrAtTheNextConfirm()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                Dialer.Start();
                Settings settings = Dialer.OpenSettings();
                string letters = Dialer.Ui(() => settings.textBox2.Text);
                // Three unsaved edits follow: left hand, key 2's letters and the vibration time.
                Dialer.Click(settings.chbLeftHand);
                Dialer.Ui(() =>
                {
                    settings.textBox2.Text = "XYZ";
                    settings.nudVibrateTime.Text = "700";
                });
                // Cancel is raised through the menu item's OnClick; OpenSettings then hands back
                // the same dialog object, so its controls can be checked for the revert.
                Dialer.Ui(() => Dialer.Call(Dialer.Get<MenuItem>(settings, "mnCancel"), "OnClick", System.EventArgs.Empty));
                Assert.Same(settings, Dialer.OpenSettings());
                Dialer.Click(Dialer.Get<RadioButton>(settings, "rbKeybB"));
                // Closing the window must undo a radio change just as Cancel undid the other
                // edits.
                Dialer.Ui(() => settings.Close());
                Assert.Same(settings, Dialer.OpenSettings());
                Dialer.Ui(() =>
                {
                    Assert.False(settings.chbLeftHand.Checked);
                    Assert.Equal(letters, settings.textBox2.Text);
                    // 150 is the vibration time the dialog comes back to, and KEYB_A the keyboard,
                    // both untouched by the discarded edits.
                    Assert.Equal(150, settings.nudVibrateTime.Value);
                    Assert.Equal(KBDINUSE.KEYB_A, settings.Keyboard);
                });
                Dialer.Confirm(settings);
                // Confirming the reverted dialog keeps the right-handed layout, with key 1 at x
                // 187, and saves the old values.
                Dialer.Ui(() => Assert.Equal(187, Keys()[1].Left));
                Dictionary<string, object> ini = ReadIni();
                Assert.Equal(new object[] { false, letters, (int)KBDINUSE.KEYB_A }, new[] { ini["LeftHand"], ini["A2"], ini["Keyboard"] });
            });
        }

        [Fact]
        public void LeftHandedPutsTheKeypadLeftAndTheCallLogFollows()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                // A long press on the call button opens the call log, which is closed before the
                // layout changes, so the check below is on a log that is not showing.
                Dialer.LongPress(Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall"));
                CallLogDlg log = Dialer.Window<CallLogDlg>();
                Dialer.Ui(() => log.Close());
                Settings settings = Dialer.OpenSettings();
                Dialer.Click(settings.chbLeftHand);
                Dialer.Confirm(settings);
                Dialer.Ui(() =>
                {
                    // Left-handed, key 1 and the call button sit at x 0, keys 0 and 9 at 53 and
                    // the rows start at 106, so the keypad columns come first and the list
                    // follows.
                    Assert.Equal(new[] { 0, 53, 53, 0 }, new[] { Keys()[1].Left, Keys()[0].Left, Keys()[9].Left, Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall").Left });
                    Assert.Equal(106, Rows()[0].Left);
                    // The closed log's call button moves to the left edge as well.
                    Assert.Equal(0, Dialer.Get<PictureButton>(log, "pictureButtonCall").Left);
                });
                Assert.Equal(true, ReadIni()["LeftHand"]);
            });
        }

        [Fact]
        public void VibrationOffSilencesATapAndThePulseLengthHoldsTheVibrator()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                Dialer.Start();
                Settings settings = Dialer.OpenSettings();
                // With a 700 ms pulse, Led 1 On and Off in Output bracket the vibration; at 350 ms
                // the Off line must still be missing.
                Dialer.Ui(() => settings.nudVibrateTime.Value = 700);
                Dialer.Confirm(settings);
                Dialer.Click(Rows()[0]);
                Dialer.WaitFor(() => Dialer.Output.Contains("Led 1 On"));
                Dialer.Pump(350);
                Assert.DoesNotContain("Led 1 Off", Dialer.Output);
                Dialer.WaitFor(() => Dialer.Output.Contains("Led 1 Off"));
                // OpenSettings reopens the same dialog object, so settings still refers to its
                // controls.
                Dialer.OpenSettings();
                Dialer.Click(settings.chbVibrate);
                // Unchecking vibration disables the pulse field at once, before Confirm.
                Dialer.Ui(() => Assert.False(settings.nudVibrateTime.Enabled));
                Dialer.Confirm(settings);
                Dialer.Click(Rows()[0]);
                Dialer.Pump(300);
                // With vibration off the second tap adds no Led line, leaving only the first tap's
                // On.
                Assert.Single(Dialer.Output.Split('\n'), l => l == "Led 1 On");
                Dictionary<string, object> ini = ReadIni();
                // The pulse length is saved even with vibration off.
                Assert.Equal(new object[] { false, 700 }, new[] { ini["Vibrate"], ini["Pulse"] });
                Dialer.VibrationOver();
            });
        }

        [Fact]
        public void LoadOnStartupWritesAndDeletesTheHiddenStartLink()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                // Start writes the link when the option is on, as it is by default.
                Assert.True(File.Exists(Dialer.StartUpLink));
                Settings settings = Dialer.OpenSettings();
                Dialer.Click(settings.chbLoadOnStartup);
                Dialer.Confirm(settings);
                Assert.False(File.Exists(Dialer.StartUpLink));
                Dialer.OpenSettings();
                Dialer.Click(settings.chbLoadOnStartup);
                Dialer.Confirm(settings);
                // The link text is the target's character count, a #, then the target: the quoted
                // sdialer.exe path followed by a quoted hide argument.
                string link = File.ReadAllText(Dialer.StartUpLink);
                string target = link.Substring(link.IndexOf('#') + 1);
                Assert.Equal(target.Length.ToString(), link.Substring(0, link.IndexOf('#')));
                Assert.Equal("\"" + Dialer.Folder + "\\sdialer.exe\" \"hide\"", target);
            });
        }

        [Fact]
        public void UseTheGreenKeyStartsTheHelperWithTheMessageWindowsHandle()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                // The first start starts the helper and saves the choice, though its window is not up yet.
                Assert.Equal(true, ReadIni()["GreenKey"]);
                Settings settings = Dialer.OpenSettings();
                // The dialog shows the box unchecked although the ini holds true, so this click
                // checks it.
                Dialer.Ui(() => Assert.False(settings.chbUseGreenKey.Checked));
                Dialer.Click(settings.chbUseGreenKey);
                Dialer.Confirm(settings);
                string line = "CreateProcess " + Dialer.Folder + "\\sdcap.exe " + SmartDialer.msgWindow.Hwnd;
                // The helper is started once at the first Start and once more on Confirm, each
                // time with the message window's handle as its argument.
                Assert.Equal(2, Dialer.Output.Split('\n').Count(l => l == line));
            });
            Dialer.Run(() =>
            {
                Dialer.Start();
                // A later start launches it again from the saved choice.
                Assert.Contains("CreateProcess " + Dialer.Folder + "\\sdcap.exe " + SmartDialer.msgWindow.Hwnd, Dialer.Output);
            });
        }

        [Fact]
        public void SkippingContactsWithoutNumbersOrWithOnlyFaxesShowsOnTheNextActivation()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // A header line names the columns; Anna has a mobile number, Bob nothing and Carl
                // only a business fax.
                Dialer.WriteFile("Contacts.txt", "FirstName\tMobileTelephoneNumber\tBusinessFaxNumber",
                    "Anna\t5551\t", "Bob\t\t", "Carl\t\t5559");
                Dialer.Start();
                Settings settings = Dialer.OpenSettings();
                Dialer.Click(settings.chbSkipEmpty);
                Dialer.Confirm(settings);
                // The list changes after Confirm, so each count is awaited before the names are
                // checked; skipping empty contacts hides Bob, then skipping faxes hides Carl as
                // well.
                Dialer.WaitFor(() => Dialer.VisibleNames().Length == 2);
                Dialer.Ui(() => Assert.Equal(new[] { "Anna", "Carl" }, Dialer.VisibleNames()));
                Dialer.OpenSettings();
                Dialer.Click(settings.chbSkipFaxes);
                Dialer.Confirm(settings);
                Dialer.WaitFor(() => Dialer.VisibleNames().Length == 1);
                Dialer.Ui(() => Assert.Equal(new[] { "Anna" }, Dialer.VisibleNames()));
                Dictionary<string, object> ini = ReadIni();
                Assert.Equal(new object[] { true, true }, new[] { ini["SkipEmpty"], ini["SkipFaxes"] });
            });
        }

        [Fact]
        public void SearchingInsideWordsFindsLettersAfterAWordsBeginning()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t", "Tom\t\tOsmond\t\t5552\t\t");
                Dialer.Start();
                Settings settings = Dialer.OpenSettings();
                Dialer.Click(Dialer.Get<RadioButton>(settings, "rbKeybB"));
                Dialer.Confirm(settings);
                // With word-start search, key 7 finds Smith but not Osmond, whose s is its second
                // letter.
                Dialer.Click(Keys()[7]);
                Dialer.Ui(() => Assert.Equal(new[] { "Anna" }, Dialer.VisibleNames()));
                Dialer.Click(Dialer.Get<PictureButton>(Dialer.Form, "imgButtonClear"));
                Dialer.OpenSettings();
                Dialer.Click(settings.chbSearchAtBeginOfWord);
                Dialer.Confirm(settings);
                Dialer.Click(Keys()[7]);
                // With it off, the s inside Osmond matches too.
                Dialer.Ui(() => Assert.Equal(new[] { "Anna", "Tom" }, Dialer.VisibleNames()));
                Assert.Equal(false, ReadIni()["SearchAtBeginOfWord"]);
            });
        }

        [Fact]
        public void SuspendAfterACallAndVibrateOnConnectionFollowTheSettings()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.Start();
                // By default the connection vibrates and nothing is suspended after the call: Led
                // 1 On and no keybd_event in Output.
                OutgoingCallWithTalk();
                Assert.Contains("Led 1 On", Dialer.Output);
                Assert.DoesNotContain("keybd_event", Dialer.Output);
                Settings settings = Dialer.OpenSettings();
                Dialer.Click(settings.chbSuspendAfterTalk);
                Dialer.Click(settings.chbInformOnConnection);
                Dialer.Confirm(settings);
                // After both toggles the second call adds no Led line but does send keybd_event.
                OutgoingCallWithTalk();
                Assert.Single(Dialer.Output.Split('\n'), l => l == "Led 1 On");
                Assert.Contains("keybd_event", Dialer.Output);
                Dictionary<string, object> ini = ReadIni();
                Assert.Equal(new object[] { true, false }, new[] { ini["SuspendAfterTalk"], ini["InformOnConnection"] });
                Dialer.VibrationOver();
            });
        }

        [Fact]
        public void PicturesScrollingAndContactEditingOffAreAppliedAtOnce()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // The Picture column holds an image path, so tapping the row puts a picture on the
                // display.
                Dialer.WriteFile("Contacts.txt", "FirstName\tMobileTelephoneNumber\tPicture",
                    "Anna\t5551\t" + Path.Combine(Dialer.Folder, "Images", "bmSelected.gif"));
                Dialer.Start();
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                Dialer.Click(Rows()[0]);
                Dialer.Ui(() => Assert.NotNull(display.bmContactPicture));
                Settings settings = Dialer.OpenSettings();
                Dialer.Click(settings.chbPicture);
                Dialer.Click(settings.chbScrollLongText);
                Dialer.Click(settings.chbEnableEdit);
                Dialer.Confirm(settings);
                Dialer.Click(Rows()[0]);
                Dialer.Pump(500);
                // intTicCount is a static of PictureButtonList; taken after 500 ms and compared
                // after 700 more, an unchanged value shows the names no longer scroll.
                uint ticks = Dialer.Ui(() => Dialer.Get<uint>(typeof(PictureButtonList), "intTicCount"));
                Dialer.Pump(700);
                Dialer.Ui(() =>
                {
                    Assert.Null(display.bmContactPicture);
                    Assert.Equal(ticks, Dialer.Get<uint>(typeof(PictureButtonList), "intTicCount"));
                    Assert.False(Rows()[0].blAutoClick);
                });
                Dictionary<string, object> ini = ReadIni();
                Assert.Equal(new object[] { false, false, false }, new[] { ini["Picture"], ini["ScrollLongNames"], ini["EnableEdit"] });
                Dialer.VibrationOver();
            });
        }

        /// <summary>
        /// An outgoing call that connects and ends, as the phone reports it.
        /// </summary>
        private static void OutgoingCallWithTalk()
        {
            // Each PhoneState is paired with a Send, in this order, and the closing Pump(300) lets
            // the form run before callers read Output.
            Dialer.PhoneState(1, 0x00020000);
            Dialer.Send(1026);
            Dialer.PhoneState(1, 0x20020000);
            Dialer.Send(1027);
            Dialer.PhoneState(0, 0);
            Dialer.Send(1025);
            Dialer.Pump(300);
        }

        private static PictureButtonList[] Rows()
        {
            // Returns the form's array outside Dialer.Ui; callers read the controls' members
            // inside Ui blocks.
            return Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
        }

        private static PictureButtonNumPad[] Keys()
        {
            return Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton");
        }

        /// <summary>
        /// SDialer.ini read field by field in SaveSettings' order; the file must end there.
        /// </summary>
        private static Dictionary<string, object> ReadIni()
        {
            // Reads in a fixed order: one string skipped, two language names, a pair of strings
            // per key 0 to 9 (A then B, with A2 matching the dialog's textBox2), Vibrate, Pulse,
            // FirstLast, Keyboard, then eleven flags.
            Dictionary<string, object> ini = new Dictionary<string, object>();
            using (BinaryReader r = new BinaryReader(File.OpenRead(Path.Combine(Dialer.Folder, "SDialer.ini"))))
            {
                r.ReadString();
                ini["Name1"] = r.ReadString();
                ini["Name2"] = r.ReadString();
                for (int i = 0; i < 10; i++)
                {
                    ini["A" + i] = r.ReadString();
                    ini["B" + i] = r.ReadString();
                }
                ini["Vibrate"] = r.ReadBoolean();
                ini["Pulse"] = r.ReadInt32();
                ini["FirstLast"] = r.ReadBoolean();
                ini["Keyboard"] = r.ReadInt32();
                foreach (string name in new[] { "AutoScale", "LeftHand", "EnableEdit", "GreenKey", "Picture", "ScrollLongNames",
                    "SuspendAfterTalk", "SkipEmpty", "SkipFaxes", "SearchAtBeginOfWord", "InformOnConnection" })
                    ini[name] = r.ReadBoolean();
                // A short file throws from the reader and any trailing byte fails this check, so
                // every test that reads the ini also proves it was written whole.
                Assert.Equal(r.BaseStream.Length, r.BaseStream.Position);
            }
            return ini;
        }
    }
}
