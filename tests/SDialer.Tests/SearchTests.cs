/*
 * Checks the dialer's name search: digits pressed on the keypad, letters typed on the form and the
 * clear button each narrow or widen the contact rows. The tests read back row names, underline
 * offsets, the display text and the letters each key still offers. Each test seeds contacts, picks
 * the KEYB_B key row and starts the dialer inside Dialer.Run, then reads form fields by name
 * through Dialer.Get, wrapping reads of control state in Dialer.Ui. Rows and KeyLetters turn the
 * four rows and ten keys into string arrays so whole states can be snapshotted and compared.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SDialer.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// Six contacts sharing first letters, on the Latin key row; keys 6 then 2 ("MA") leave
        /// Anna Maria Smith, Mark Simmons and Mary Smart.
        /// </summary>
        private static void StartLatin()
        {
            // Contacts and the keyboard choice are set before Start, so the first rows and key
            // letters the tests see already reflect them.
            Dialer.Reset();
            // Fields are tab-separated: first name, an empty field, last name, company, number;
            // company words such as Acme and North Corp count as word starts too.
            Dialer.WriteContacts(
                "Anna Maria\t\tSmith\t\t5551\t\t",
                "Andrew\t\tMiller\tAcme\t5552\t\t",
                "Bob\t\tJones\t\t5553\t\t",
                "Mark\t\tSimmons\t\t5554\t\t",
                "Mary\t\tSmart\tNorth Corp\t5555\t\t",
                "Sam\t\tMoss\t\t5556\t\t");
            SmartDialer.enKeybInUse = KBDINUSE.KEYB_B;
            Dialer.Start();
        }

        private static void Key(int i)
        {
            // Index i of imgButton is the key for digit i, the same indexing KeyLetters uses, so
            // Key(6) presses the MN key of this row.
            Dialer.Click(Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton")[i]);
        }

        private static string[] Rows()
        {
            // Each row's strName1 in screen order; a row left without a contact reads as an empty
            // string, which is why expected arrays end in "".
            return Dialer.Ui(() => Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")
                .Select(r => Dialer.Get<string>(r, "strName1")).ToArray());
        }

        /// <summary>
        /// The Latin letters each key shows, keys 0 to 9.
        /// </summary>
        private static string[] KeyLetters()
        {
            return Dialer.Ui(() => Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton").Select(b => b.TextAB[1]).ToArray());
        }

        [Fact]
        public void KeysNarrowTheListAndUnderlineTheMatch()
        {
            Dialer.Run(() =>
            {
                StartLatin();
                Key(6);
                Key(2);
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                Dialer.Ui(() =>
                {
                    Assert.Equal("62", Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay").Text);
                    Assert.Equal(new[] { "Anna Maria", "Mark", "Mary", "" }, rows.Select(r => Dialer.Get<string>(r, "strName1")));
                    // Underlines are character offsets into the name: Maria starts at 5 in "Anna
                    // Maria" ("Anna " is five characters), Smith has no match so it gets -1, and
                    // Mary's match runs from 0 for 2 characters, one per key pressed.
                    Assert.Equal(5, rows[0].intName1Underline);
                    Assert.Equal(-1, rows[0].intName2Underline);
                    Assert.Equal(0, rows[2].intName1Underline);
                    Assert.Equal(2, rows[2].intUnderlineLength);
                });
                // After M and A every remaining name goes on with r (Maria, Mark, Mary), so only
                // key 7 shows a letter.
                Assert.Equal(new[] { "", "", "", "", "", "", "", "R", "", "" }, KeyLetters());
            });
        }

        [Fact]
        public void TypedLetterNarrowsAsItsKeyDoesAndBackspaceUndoesIt()
        {
            Dialer.Run(() =>
            {
                StartLatin();
                string[] all = Rows();
                // Typed characters map to their keys whatever their case: M goes to 6 and a to 2,
                // giving the same rows and display as Key(6) then Key(2).
                Dialer.Ui(() => Dialer.Call(Dialer.Form, "OnKeyPress", new KeyPressEventArgs('M')));
                Dialer.Ui(() => Dialer.Call(Dialer.Form, "OnKeyPress", new KeyPressEventArgs('a')));
                Assert.Equal(new[] { "Anna Maria", "Mark", "Mary", "" }, Rows());
                Assert.Equal("62", Dialer.Ui(() => Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay").Text));
                Dialer.Ui(() => Dialer.Call(Dialer.Form, "OnKeyPress", new KeyPressEventArgs('\b')));
                Dialer.Ui(() => Dialer.Call(Dialer.Form, "OnKeyPress", new KeyPressEventArgs('\b')));
                // Two backspaces undo both letters and bring back the full list snapshotted before
                // typing.
                Assert.Equal(all, Rows());
                Assert.Equal("", Dialer.Ui(() => Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay").Text));
                // Backspace on an empty display leaves the window alone.
                Dialer.Ui(() => Dialer.Call(Dialer.Form, "OnKeyPress", new KeyPressEventArgs('\b')));
                Assert.DoesNotContain("ShowWindow", Dialer.Output);
            });
        }

        [Fact]
        public void TypedLetterDropsTheRowSelectionAsAKeyDoes()
        {
            Dialer.Run(() =>
            {
                StartLatin();
                PictureButtonList row = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[1];
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                Dialer.Click(row);
                Dialer.VibrationOver();
                // s is a 7-key letter, so the list narrows to Anna Maria, Mark, Mary and Sam, and
                // the selection set by the click must not carry over to the new contact in that
                // row.
                Dialer.Ui(() => Dialer.Call(Dialer.Form, "OnKeyPress", new KeyPressEventArgs('s')));
                Assert.False(Dialer.Ui(() => row.blSelected));
                // Mark Simmons is now the second row; a tap shows him.
                Dialer.Click(row);
                Dialer.VibrationOver();
                // The display names the contact as first name, comma, last name.
                Assert.Equal("Mark, Simmons", Dialer.Ui(() => display.strContactName));
            });
        }

        [Fact]
        public void ClearUndoesOneKeyAndRestoresThePreviousList()
        {
            Dialer.Run(() =>
            {
                StartLatin();
                Key(6);
                // Rows and key letters are snapshotted after one key so Clear can be checked
                // against exactly that state after a second key.
                string[] rows = Rows();
                string[] letters = KeyLetters();
                Key(2);
                Dialer.Click(Dialer.Get<PictureButton>(Dialer.Form, "imgButtonClear"));
                Assert.Equal(rows, Rows());
                Assert.Equal(letters, KeyLetters());
                // Clear drops only the last digit, leaving 6 of 62.
                Assert.Equal("6", Dialer.Ui(() => Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay").Text));
            });
        }

        [Fact]
        public void ClearEmptiesAShownContactFirstAndMinimizesWithNothingTyped()
        {
            Dialer.Run(() =>
            {
                StartLatin();
                PictureButton clear = Dialer.Get<PictureButton>(Dialer.Form, "imgButtonClear");
                DisplayButton display = Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay");
                // The clear button shows the close image while nothing is typed and the clear
                // image once a key is down.
                Assert.Same(SmartDialer.bmBtClose, Dialer.Ui(() => clear.bmImage));
                Key(7);
                Assert.Same(SmartDialer.bmBtClr, Dialer.Ui(() => clear.bmImage));
                Dialer.Click(Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[0]);
                Assert.True(Dialer.Ui(() => display.ContactFound));
                Dialer.VibrationOver();
                // With a contact shown, the first Clear only drops the contact; the typed 7 stays.
                Dialer.Click(clear);
                Dialer.Ui(() =>
                {
                    Assert.False(display.ContactFound);
                    Assert.Equal("7", display.Text);
                });
                // The second Clear erases the 7 and brings back the close image, still with no
                // window call.
                Dialer.Click(clear);
                Assert.Same(SmartDialer.bmBtClose, Dialer.Ui(() => clear.bmImage));
                Assert.DoesNotContain("ShowWindow", Dialer.Output);
                Dialer.Click(clear);
                // A third Clear with nothing typed sends ShowWindow with 6, the Win32 minimize
                // command.
                Assert.Contains("ShowWindow 6", Dialer.Output);
            });
        }

        [Fact]
        public void LongPressOnClearResetsTheSearch()
        {
            Dialer.Run(() =>
            {
                StartLatin();
                string[] all = Rows();
                string[] letters = KeyLetters();
                Key(6);
                Key(2);
                // A long press undoes every key at once: full list, first key letters, empty
                // display and an empty stkHistory stack.
                Dialer.LongPress(Dialer.Get<PictureButton>(Dialer.Form, "imgButtonClear"));
                Assert.Equal(all, Rows());
                Assert.Equal(letters, KeyLetters());
                Assert.Equal("", Dialer.Ui(() => Dialer.Get<DisplayButton>(Dialer.Form, "imgDisplay").Text));
                Assert.Equal(0, Dialer.Ui(() => Dialer.Get<System.Collections.Stack>(Dialer.Form, "stkHistory").Count));
            });
        }

        [Fact]
        public void KeysShowOnlyLettersThatCanFollowInEitherCase()
        {
            Dialer.Run(() =>
            {
                StartLatin();
                // Word starts: A(nna, ndrew, cme) B(ob) M(aria, iller, ark, ary, oss) J(ones) S(mith...) N(orth) C(orp).
                Assert.Equal(new[] { "", "", "ABC", "", "", "J", "MN", "S", "", "" }, KeyLetters());
                // Keys show their letters in upper case although the names go on in lower case, so
                // either case counts.
                Key(6);
                // After M or N, the names go on with a (Maria, Mark, Mary), i (Miller) and o (Moss, North).
                Assert.Equal(new[] { "", "", "A", "", "I", "", "O", "", "", "" }, KeyLetters());
            });
        }

        [Fact]
        public void SearchAtBeginOfWordMatchesLaterWordsButNotMidWord()
        {
            Dialer.Run(() =>
            {
                // Both runs use the same two contacts; the first keeps the default search from
                // word beginnings, the second turns it off.
                Dialer.Reset();
                Dialer.WriteContacts("Anna Maria\t\tSmith\t\t5551\t\t", "Sam\t\tMoss\t\t5556\t\t");
                SmartDialer.enKeybInUse = KBDINUSE.KEYB_B;
                Dialer.Start();
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                Key(6);
                Dialer.Ui(() =>
                {
                    // Key 6 finds Maria at offset 5 in row 0's first names, and for Sam only the
                    // last name Moss, at 0; Sam's first name has no match.
                    Assert.Equal(5, rows[0].intName1Underline);
                    Assert.Equal(-1, rows[1].intName1Underline);
                    Assert.Equal(0, rows[1].intName2Underline);
                });
                Dialer.Click(Dialer.Get<PictureButton>(Dialer.Form, "imgButtonClear"));
                Key(2);
                // After Clear, key 2 needs a word starting with A, B or C: Anna qualifies, while
                // Sam's a sits inside the word, so Sam drops out.
                Assert.Equal(new[] { "Anna Maria", "", "", "" }, Rows());
            });
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna Maria\t\tSmith\t\t5551\t\t", "Sam\t\tMoss\t\t5556\t\t");
                SmartDialer.enKeybInUse = KBDINUSE.KEYB_B;
                // The private static blSearchAtBeginOfWord is set by reflection before Start, so
                // the dialer starts with it off.
                typeof(SmartDialer).GetField("blSearchAtBeginOfWord", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
                Dialer.Start();
                // Off, every key letter shows, and a matches inside a word.
                Assert.Equal("DEF", KeyLetters()[3]);
                Key(2);
                Assert.Equal(new[] { "Anna Maria", "Sam", "", "" }, Rows());
                PictureButtonList row = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList")[1];
                // Sam stays because a is at offset 1 inside the word, which is also where its
                // underline begins.
                Assert.Equal(1, Dialer.Ui(() => row.intName1Underline));
            });
        }
    }
}
