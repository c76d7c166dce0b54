/*
 * Tests the keypad's long-press actions, which come from the static HotKey arrays KeyType,
 * PhoneNumber and ContactName. Each test first resets the program folder. It then writes any
 * contacts and a HotKeys.set file, and only then calls Dialer.Start, since Start reads these
 * files. The test drives the keys with Click and LongPress and checks the display text, each key's
 * corner label, and the lines the program records in Dialer.Output, such as MakeCall and
 * CreateProcess. Some tests also change the HotKey arrays directly and call HotKey.Load to read
 * them back from the file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SDialer.Tests
{
    public class HotKeyTests
    {
        /// <summary>
        /// Writes HotKeys.set in HotKey.Save's layout (per key: Int32 type, number, name); keys
        /// not given are type 0 and empty, and the file ends after the last key given.
        /// </summary>
        private static void WriteHotKeys(int keys, params object[] typeNumberName)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(Dialer.Folder, "HotKeys.set"))))
            {
                // Each key from 0 to keys - 1 gets a record, so the file length depends only on
                // keys, not on how many groups are given.
                for (int i = 0; i < keys; i++)
                {
                    int at = -1;
                    // Groups are four values (key index, type, number, name); the scan keeps the
                    // last matching group, so a repeated index takes its later values. For
                    // example, (10, 5, 1, "", "") matches only at g = 0 for key 5.
                    for (int g = 0; g < typeNumberName.Length; g += 4)
                        if ((int)typeNumberName[g] == i)
                            at = g;
                    bool given = at >= 0;
                    // BinaryWriter writes the type as four bytes and each string with a length
                    // prefix. A group whose index is keys or more is never written.
                    writer.Write(given ? (int)typeNumberName[at + 1] : 0);
                    writer.Write(given ? (string)typeNumberName[at + 2] : "");
                    writer.Write(given ? (string)typeNumberName[at + 3] : "");
                }
            }
        }

        private static PictureButtonNumPad Key(int i)
        {
            // The private imgButton array is read by reflection; the tests index it by the digit
            // on the key.
            return Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton")[i];
        }

        private static string Display()
        {
            // The display's text is read inside Dialer.Ui, so the control is touched only from the
            // UI thread.
            return Dialer.Ui(() => Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay").Text);
        }

        [Fact]
        public void LongPressOnZeroEightAndNineTypesPlusStarAndHash()
        {
            Dialer.Run(() =>
            {
                // Reset leaves no HotKeys.set behind, so keys 0, 8 and 9 keep their default
                // actions.
                Dialer.Reset();
                Dialer.Start();
                Dialer.LongPress(Key(0));
                Dialer.LongPress(Key(8));
                Dialer.LongPress(Key(9));
                // The three long presses type their characters into the display in order, and none
                // of them places a call.
                Assert.Equal("+*#", Display());
                Assert.DoesNotContain("MakeCall", Dialer.Output);
            });
        }

        [Fact]
        public void AnEmptyContactKeyTakesTheShownNumberAndThenDialsIt()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // Contact lines are tab-separated, with the first name in field 0, the last name
                // in field 2 and the number in field 4.
                Dialer.WriteContacts("Alexander\t\tGreat\t\t5553\t\t");
                // Key 5 is made a call key (type 1) with no number and no name.
                WriteHotKeys(10, 5, 1, "", "");
                Dialer.Start();
                // A call key with no number shows "?" in its corner.
                Dialer.Ui(() => Assert.Equal("?", Key(5).RightTopText));
                // Clicking the first list row puts that contact's number on the display, which the
                // next long press stores.
                Dialer.Click(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                Dialer.LongPress(Key(5));
                // The corner label is the first six characters of the contact's first name; the
                // name is nine letters long here.
                Dialer.Ui(() => Assert.Equal("Alexan", Key(5).RightTopText));
                Assert.DoesNotContain("MakeCall", Dialer.Output);
                // Now that key 5 holds a number, a long press dials it.
                Dialer.LongPress(Key(5));
                Assert.Contains("MakeCall 5553\n", Dialer.Output);
                // Clearing the in-memory entries before Load proves that the stored number and
                // name came back from the file.
                HotKey.PhoneNumber[5] = HotKey.ContactName[5] = "";
                Assert.True(HotKey.Load());
                Assert.Equal(new[] { "5553", "Alexan" }, new[] { HotKey.PhoneNumber[5], HotKey.ContactName[5] });
            });
        }

        [Fact]
        public void ContactKeysWithoutANameOrWithOneCharacter()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // Three call keys: key 5 is empty, key 6 holds "7" and key 7 holds "+", and none
                // of them has a name.
                WriteHotKeys(10, 5, 1, "", "", 6, 1, "7", "", 7, 1, "+", "");
                Dialer.Start();
                Dialer.Click(Key(2));
                Dialer.Click(Key(3));
                // The long press stores the typed "23" into the empty key 5; with no contact name,
                // the corner shows asterisks instead.
                Dialer.LongPress(Key(5));
                Dialer.Ui(() => Assert.Equal("******", Key(5).RightTopText));
                Assert.Equal("23", HotKey.PhoneNumber[5]);
                // Key 7's "+" is appended to the display rather than dialled, giving "23+".
                Dialer.LongPress(Key(7));
                Assert.Equal("23+", Display());
                // Key 6, whose number is a single digit, places a call.
                Dialer.LongPress(Key(6));
                Assert.Contains("MakeCall 7\n", Dialer.Output);
            });
        }

        [Fact]
        public void SmsCprogAndNewContactKeys()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Alexander\t\tGreat\t\t5553\t\t");
                // Keys 2, 3 and 4 get types 2, 3 and 4, which the next assertions check against
                // the long-click images.
                WriteHotKeys(10, 2, 2, "", "", 3, 3, "", "", 4, 4, "", "");
                Dialer.Start();
                Dialer.Ui(() =>
                {
                    Assert.Equal(PictureButton.LongClickBitmapType.SMSType1, Dialer.Get<PictureButton.LongClickBitmapType>(Key(2), "enLongClickType"));
                    Assert.Equal(PictureButton.LongClickBitmapType.Cprog, Dialer.Get<PictureButton.LongClickBitmapType>(Key(3), "enLongClickType"));
                    Assert.Equal(PictureButton.LongClickBitmapType.NewContactType1, Dialer.Get<PictureButton.LongClickBitmapType>(Key(4), "enLongClickType"));
                });
                // With no contact selected, the message key starts no program.
                Dialer.LongPress(Key(2));
                Assert.DoesNotContain("tmail", Dialer.Output);
                Dialer.Click(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                Dialer.LongPress(Key(2));
                // Once a row is selected, the message program is started with the contact as
                // "first, last <number>".
                Assert.Contains("CreateProcess \\Windows\\tmail.exe -service \"SMS\" -to \"Alexander, Great <5553> \"\n", Dialer.Output);
                Dialer.LongPress(Key(3));
                Assert.Contains("CreateProcess \\Windows\\Cprog.exe \n", Dialer.Output);
                Dialer.LongPress(Key(4));
                NewContact form = Dialer.Window<NewContact>();
                Dialer.Ui(() =>
                {
                    Assert.Equal("5553", Dialer.Get<AddEditLabel>(form, "CallNumber").Text);
                    // Cancel is invoked through its OnClick handler so the form does not stay
                    // open.
                    Dialer.Call(Dialer.Get<MenuItem>(form, "mnCancel"), "OnClick", System.EventArgs.Empty);
                });
            });
        }

        [Fact]
        public void LoadKeepsTheDefaultsOnAnEmptyFileAndReadsATruncatedOneUpToItsEnd()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // An empty file leaves every default in place, here key 8's "*".
                File.WriteAllBytes(Path.Combine(Dialer.Folder, "HotKeys.set"), new byte[0]);
                Dialer.Start();
                Dialer.Ui(() => Assert.Equal("*", Key(8).RightTopText));
                // Only three records are written, with key 2 set to type 3. The byte cut off next
                // leaves key 2's name string incomplete.
                WriteHotKeys(3, 2, 3, "", "");
                using (FileStream file = File.OpenWrite(Path.Combine(Dialer.Folder, "HotKeys.set")))
                    file.SetLength(file.Length - 1);
                // Load is posted rather than run inline, because it shows a message box that the
                // test must find and close; it returns false on the short file.
                Dialer.Post(() => Assert.False(HotKey.Load()));
                Form box = null;
                // The message box is found as any visible open form other than the main one.
                Dialer.WaitFor(() => (box = Dialer.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Dialer.Form && f.Visible))) != null);
                Dialer.Ui(() => box.Close());
                Dialer.Pump(100);
                // Key 2's type of 3 was read before the short read, and keys 8 and 9 keep their
                // default type 1.
                Assert.Equal(new[] { 0, 0, 3, 0, 0, 0, 0, 0, 1, 1 }, HotKey.KeyType);
                Assert.Equal("*", HotKey.PhoneNumber[8]);
            });
        }
    }
}
