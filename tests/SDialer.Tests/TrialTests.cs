using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SDialer.Tests
{
    /// <summary>
    /// Each fact runs its steps in Dialer.Run blocks; a later block that skips Dialer.Reset depends
    /// on the registry value, control file and settings the earlier block left behind, as the
    /// second block of the first fact depends on the cleared box.
    /// </summary>
    public class TrialTests
    {
        /// <summary>
        /// Three starts in turn: a first start shows the description with its box checked; after
        /// the box is cleared and OK pressed, the next start shows none; a fresh first start given
        /// "hide" also shows none.
        /// </summary>
        [Fact]
        public void DescriptionShowsAtFirstStartUntilItsBoxIsCleared()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset(firstStart: true);
                Dialer.Start();
                Description description = Dialer.Window<Description>();
                CheckBox box = Dialer.Get<CheckBox>(description, "chbShowAtStart");
                // Control state is read through Dialer.Ui rather than directly from the test
                // thread, as in every other check here.
                Assert.True(Dialer.Ui(() => box.Checked));
                Dialer.Click(box);
                Assert.False(Dialer.Ui(() => box.Checked));
                Dialer.Ui(() => Dialer.Get<MenuItem>(description, "mnOK").PerformClick());
                // The block ends only once the description is gone, so the next start begins after
                // OK has been handled.
                Dialer.WaitFor(() => Dialer.Ui(() => !description.Visible));
            });
            Dialer.Run(() =>
            {
                Dialer.Start();
                // The pause gives the start time to open a description before OpenForms is
                // checked; the expected list is empty.
                Dialer.Pump(300);
                Assert.Empty(Dialer.Ui(() => Application.OpenForms.OfType<Description>().ToArray()));
            });
            Dialer.Run(() =>
            {
                Dialer.Reset(firstStart: true);
                Dialer.Start("hide");
                Dialer.Pump(300);
                Assert.Empty(Dialer.Ui(() => Application.OpenForms.OfType<Description>().ToArray()));
            });
        }

        [Fact]
        public void FirstStartWritesBothTrialRecordsAndALaterStartKeepsThemAndDials()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // Taking the time before Start bounds the record: it must lie between before and
                // the moment after Start, both in local ticks.
                long before = DateTime.Now.Ticks;
                Dialer.Start();
                long ticks = RegistryRecord();
                Assert.InRange(ticks, before, DateTime.Now.Ticks);
                Assert.Equal(ticks, FileRecord());
            });
            Dialer.Run(() =>
            {
                // There is no Reset here, so the records from the first block remain, and the
                // start must keep the same ticks in the registry, the file and dtLoadingDate.
                long ticks = RegistryRecord();
                // One contact whose number, 5551, is what the call below is expected to dial.
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                Dialer.Start();
                Assert.Equal(ticks, RegistryRecord());
                Assert.Equal(ticks, FileRecord());
                Assert.Equal(ticks, Dialer.Get<DateTime>(typeof(SmartDialer), "dtLoadingDate").Ticks);
                // Selecting the first list entry and pressing call while the trial runs dials at
                // once and opens no registration form.
                Dialer.Click(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                Dialer.Click(Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall"));
                Assert.Contains("MakeCall 5551", Dialer.Output);
                Assert.Empty(Dialer.Ui(() => Application.OpenForms.OfType<RegistrationForm>().ToArray()));
                Dialer.VibrationOver();
            });
        }

        [Fact]
        public void AnExpiredTrialOpensTheRegistrationFormInsteadOfCalling()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // With both records 15 days back the trial counts as expired here, as the missing
                // MakeCall shows.
                WriteRecords(DateTime.Now.AddDays(-15), DateTime.Now.AddDays(-15));
                WriteOwner("Jane Owner");
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                Dialer.Start();
                Dialer.Click(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                CallButton call = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                // Posted, unlike the click in the previous fact, so the test thread is not held
                // while the click opens the registration form.
                Dialer.Post(() => Dialer.Click(call));
                RegistrationForm form = Dialer.Window<RegistrationForm>();
                Assert.DoesNotContain("MakeCall", Dialer.Output);
                Button button = Dialer.Get<Button>(form, "btCall");
                Dialer.Ui(() =>
                {
                    Assert.Equal("Jane Owner", Dialer.Get<Label>(form, "lbOwner").Text);
                    Assert.True(Dialer.Get<TextBox>(form, "tbKey").Visible);
                    // The call button reads resource String15 followed by the selected contact's
                    // number.
                    Assert.Equal(Resource("String15") + "5551", button.Text);
                    Assert.True(button.Visible);
                });
                // Even with the trial expired, btCall on the registration form still dials the
                // number.
                Dialer.Ui(() => button.PerformClick());
                Assert.Contains("MakeCall 5551", Dialer.Output);
                LinkString link = Dialer.Get<LinkString>(form, "linkString1");
                Dialer.Click(link);
                Assert.Contains("CreateProcess \\Windows\\iexplore.exe " + Dialer.Ui(() => link.Text), Dialer.Output);
                // Another window comes to the front, as another program does on the phone.
                Dialer.WaitFor(() => Dialer.Ui(() => Form.ActiveForm == form));
                Form other = Dialer.Ui(() => { Form f = new Form(); f.Show(); return f; });
                // The other window is activated again on every poll, and the wait ends only once
                // the registration form has been disposed, so the form must close itself after
                // losing the front.
                Dialer.WaitFor(() => Dialer.Ui(() => { other.Activate(); return form.IsDisposed; }));
                Dialer.VibrationOver();
            });
        }

        [Fact]
        public void RegisterAsksForTheOwnerFirstAndRefusesEveryKey()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // Records 30 days back; no contact is written in this fact, and btCall is expected
                // to stay hidden.
                WriteRecords(DateTime.Now.AddDays(-30), DateTime.Now.AddDays(-30));
                Dialer.Start();
                CallButton call = Dialer.Get<CallButton>(Dialer.Form, "imgButtonCall");
                Dialer.Post(() => Dialer.Click(call));
                RegistrationForm form = Dialer.Window<RegistrationForm>();
                Assert.False(Dialer.Ui(() => Dialer.Get<Button>(form, "btCall").Visible));
                Button register = Dialer.Get<Button>(form, "btRegistration");
                // Posted because the message box holds the click; with no owner name set,
                // registering shows String2.
                Dialer.Post(() => register.PerformClick());
                Assert.Equal(Resource("String2"), CloseMessage());
                Dialer.Ui(() => form.Close());

                // Once an owner exists, a register click with an empty key shows no message within
                // 200 ms, while any typed key gets String13 and leaves RegistrationKey at "false".
                WriteOwner("Jane Owner");
                Dialer.Post(() => Dialer.Click(call));
                form = Dialer.Window<RegistrationForm>();
                register = Dialer.Get<Button>(form, "btRegistration");
                Dialer.Ui(() => register.PerformClick());
                Dialer.Pump(200);
                Assert.Null(Message());
                Dialer.Ui(() => Dialer.Get<TextBox>(form, "tbKey").Text = "JANE-1234-5678");
                Dialer.Post(() => register.PerformClick());
                Assert.Equal(Resource("String13"), CloseMessage());
                Assert.Equal("false", SDRegistry.RegistrationKey);
                Assert.False(SmartDialer.Registered);
                Dialer.Ui(() => form.Close());
                Dialer.WaitFor(() => Dialer.Ui(() => form.IsDisposed));
                Dialer.VibrationOver();
            });
        }

        [Fact]
        public void TheEarlierOfTheTwoRecordsWins()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // The registry record is 20 days back and the file record 1 day back, so
                // dtLoadingDate must equal the registry ticks; the second block swaps which record
                // is older.
                WriteRecords(DateTime.Now.AddDays(-20), DateTime.Now.AddDays(-1));
                long ticks = RegistryRecord();
                Dialer.Start();
                Assert.Equal(ticks, Dialer.Get<DateTime>(typeof(SmartDialer), "dtLoadingDate").Ticks);
                Assert.True(SmartDialer.TrialPeriodExpired);
            });
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // Ticks whose first bytes are no UTF-8 text (C3 41).
                WriteRecords(DateTime.Now.AddDays(-1), new DateTime((DateTime.Now.AddDays(-20).Ticks & ~0xFFFFL) | 0x41C3));
                // Read back from the file so the expected value includes the replaced low bits.
                long ticks = FileRecord();
                Dialer.Start();
                Assert.Equal(ticks, Dialer.Get<DateTime>(typeof(SmartDialer), "dtLoadingDate").Ticks);
                Assert.True(SmartDialer.TrialPeriodExpired);
            });
        }

        [Fact]
        public void AControlFileThatEndsEarlyShowsString6()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // Three bytes are too few for the 8 that an Int64 needs, and the expected message
                // is String6 followed by "- EndOfStreamException".
                File.WriteAllBytes(Dialer.ControlFile, new byte[] { 1, 2, 3 });
                // With ThrowException, an exception left unhandled in the message loop reaches the
                // catch below instead of the Windows Forms error dialog, so Assert.Null shows Main
                // handled the short file itself.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Exception error = null;
                Thread ui = new Thread(() =>
                {
                    try
                    {
                        // Main is private and static, so it is reached by reflection with an empty
                        // argument array; an exception from it arrives wrapped in
                        // TargetInvocationException.
                        typeof(SmartDialer).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                });
                // Windows Forms needs a single-threaded apartment for its UI thread.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.Equal(Resource("String6") + "- EndOfStreamException", CloseMessage());
                // After the message box is closed, Main must return within 10 seconds.
                Assert.True(ui.Join(10000));
                Assert.Null(error);
            });
        }

        /// <summary>
        /// The old first start that the trial measures from: the registry value and the control file.
        /// </summary>
        private static void WriteRecords(DateTime registry, DateTime file)
        {
            // CreateSubKey opens the key or creates it; ctl16 is stored as a QWord, and the file
            // gets the same kind of 8-byte tick value.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\SDialer");
            key.SetValue("ctl16", registry.Ticks, Microsoft.Win32.RegistryValueKind.QWord);
            key.Close();
            using (BinaryWriter writer = new BinaryWriter(File.Create(Dialer.ControlFile)))
                writer.Write(file.Ticks);
        }

        private static long RegistryRecord()
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\SDialer");
            // Needs both the key and the ctl16 value to exist; a QWord value comes back boxed as a
            // long.
            long ticks = (long)key.GetValue("ctl16");
            key.Close();
            return ticks;
        }

        private static long FileRecord()
        {
            // Reads only the first 8 bytes; a shorter file throws EndOfStreamException.
            using (BinaryReader reader = new BinaryReader(File.OpenRead(Dialer.ControlFile)))
                return reader.ReadInt64();
        }

        private static void WriteOwner(string name)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"ControlPanel\Owner");
            key.SetValue("Name", name);
            key.Close();
        }

        private static string Resource(string name)
        {
            // Reads the named static string from the generated Resources class of the application
            // assembly.
            return Dialer.Get<string>(typeof(SmartDialer).Assembly.GetType("SDialer.Properties.Resources"), name);
        }

        /// <summary>
        /// The open message box, if any (Mono's message box is a form of its own).
        /// </summary>
        private static Form Message()
        {
            // Matched by type name because the message box form type is found by name here; hidden
            // boxes are ignored.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
        }

        /// <summary>
        /// Waits for a message box, closes it and gives its text.
        /// </summary>
        private static string CloseMessage()
        {
            Form box = null;
            // The lambda stores each match in box, so the form found by the wait is the one closed
            // below.
            Dialer.WaitFor(() => (box = Message()) != null);
            string text = Dialer.Get<string>(box, "msgbox_text");
            // Closed through Invoke on the form's own thread; the wait after it keeps the next
            // Message call from finding this box.
            box.Invoke(new MethodInvoker(box.Close));
            Dialer.WaitFor(() => Message() == null);
            return text;
        }
    }
}
