/*
 * Tests the NewContact form, which is opened by a long press on key 4 after that key is set to the
 * new-contact type. The helpers read the form's private fields through SmartDialer.NewCnt by
 * reflection, and they run menu items by invoking OnClick. Saved contacts are read back from
 * Contacts.txt, whose first line is a header of field names. The AddEditLabel controls share one
 * static TextBox, Editor, which moves into whichever label is being edited; several tests check
 * which label currently owns it.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SDialer.Tests
{
    public class NewContactTests
    {
        /// <summary>
        /// Starts the program with key 4 as the new-contact key and opens the form with a long
        /// press on it.
        /// </summary>
        private static NewContact StartAndOpen()
        {
            // The key type must be saved before Start, because Start loads the hot keys from
            // HotKeys.set.
            HotKey.KeyType[4] = (int)HotKeyType.HKT_NewContact;
            HotKey.Save();
            Dialer.Start();
            Dialer.LongPress(Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton")[4]);
            return Dialer.Window<NewContact>();
        }

        private static T Field<T>(string name)
        {
            // Fields are read from the form instance kept in SmartDialer.NewCnt.
            return Dialer.Get<T>(SmartDialer.NewCnt, name);
        }

        private static void Menu(string item)
        {
            // Invoking OnClick runs the item's handlers without any menu being shown.
            Dialer.Call(Field<MenuItem>(item), "OnClick", System.EventArgs.Empty);
        }

        private static Control[] Controls(Control parent)
        {
            // Flattens the control tree depth-first, with each control followed by all of its
            // descendants, so dialog controls at any depth can be searched.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c))).ToArray();
        }

        private static string[] SavedContacts()
        {
            // The first line is the header of field names, so it is skipped.
            return File.ReadAllLines(Path.Combine(Dialer.Folder, "Contacts.txt")).Skip(1).ToArray();
        }

        [Fact]
        public void TheFormSavesAContactTheMainScreenThenLists()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                Dialer.WriteContacts("Anna\t\tSmith\t\t5551\t\t");
                NewContact form = StartAndOpen();
                // A label that goes away leaves the shared editor to the others.
                Dialer.Ui(() => new AddEditLabel().Dispose());
                TextBox editor = Dialer.Get<TextBox>(typeof(AddEditLabel), "Editor");
                AddEditLabel first = Field<AddEditLabel>("tbFirstName");
                // After the second click, the shared editor belongs to this label, which the next
                // block asserts.
                Dialer.Click(first);
                Dialer.Click(first);
                Dialer.Ui(() =>
                {
                    Assert.Same(first, editor.Parent);
                    // Setting "z" and appending "oe" leaves "zoe" in the editor; the list later
                    // shows "Zoe", with a capital first letter.
                    editor.Text = "z";
                    editor.AppendText("oe");
                    Field<AddEditLabel>("CallNumber").Text = "5559";
                    // Index 5 selects the Home number field, as the combo test below shows.
                    Field<ComboBox>("comboBox1").SelectedIndex = 5;
                    Field<TextBox>("textBox5").Text = "Met at work";
                    // Closing the form, rather than choosing Cancel, saves the contact and adds it
                    // to the list.
                    form.Close();
                });
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                // Sorted by first name, the new contact comes second, after the one written above.
                Dialer.WaitFor(() => Dialer.Ui(() => Dialer.Get<string>(rows[1], "strName1")) == "Zoe");
                // In the saved line the number sits in a later field, and the note is the
                // second-to-last field, followed by an empty final field.
                Assert.Equal("Zoe\t\t\t\t\t\t5559\t\t\t\t\t\t\t\t\tMet at work\t", SavedContacts()[1]);
            });
        }

        [Fact]
        public void AddContactWritesTheNumberIntoTheFieldTheComboChooses()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                StartAndOpen();
                Dialer.Ui(() =>
                {
                    for (int i = 0; i < 11; i++)
                    {
                        Field<AddEditLabel>("CallNumber").Text = (100 + i).ToString();
                        Field<ComboBox>("comboBox1").SelectedIndex = i;
                        // Each New call saves the current values as a new line, so the loop writes
                        // 11 lines in order, one for each combo index.
                        SmartDialer.NewCnt.New("");
                    }
                    // Cancel closes the form without saving another line.
                    Menu("mnCancel");
                });
                string[] header = File.ReadAllLines(Path.Combine(Dialer.Folder, "Contacts.txt"))[0].Split('\t');
                // For line i, the field holding 100 + i is looked up in the header and its suffix
                // is stripped. The list therefore names the field that each combo index from 0 to
                // 10 writes; for example, index 5 gives Home.
                Assert.Equal(new[] { "Mobile", "Business", "Business2", "Company", "Assistant", "Home", "Home2", "Radio", "Car", "BusinessFax", "HomeFax" },
                    SavedContacts().Select((line, i) => header[System.Array.IndexOf(line.Split('\t'), (100 + i).ToString())].Replace("TelephoneNumber", "").Replace("Number", "")));
            });
        }

        [Fact]
        public void DetailSavesAndShowsTheCardAndCancelDiscards()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                StartAndOpen();
                Dialer.Ui(() => Field<AddEditLabel>("tbFirstName").Text = "Ivan");
                // Detail shows the card modally, so it is posted, and the test waits for the
                // window.
                Dialer.Post(() => Menu("mnDetail"));
                Form card = null;
                Dialer.WaitFor(() => (card = Dialer.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Contact"))) != null);
                Dialer.Ui(() =>
                {
                    // The new-contact form is hidden while the card is shown, and the card text
                    // starts with the first name.
                    Assert.False(SmartDialer.NewCnt.Visible);
                    Assert.StartsWith("Ivan", Dialer.Get<string>(card, "msgbox_text"));
                    card.Close();
                });
                Dialer.WaitFor(() => Dialer.Ui(() => Form.ActiveForm == Dialer.Form));
                // The form opens again with empty fields after the detail was saved.
                Dialer.LongPress(Dialer.Get<PictureButtonNumPad[]>(Dialer.Form, "imgButton")[4]);
                Dialer.Ui(() =>
                {
                    Assert.Equal("", Field<AddEditLabel>("tbFirstName").Text);
                    Field<AddEditLabel>("tbFirstName").Text = "Nobody";
                    // The final assertion shows that neither the cancelled entry nor the New call
                    // on cleared fields added a line.
                    Menu("mnCancel");
                    SmartDialer.NewCnt.New("");
                    Menu("mnCancel");
                });
                Assert.Equal(new[] { "Ivan" }, SavedContacts().Select(line => line.Split('\t')[0]));
            });
        }

        [Fact]
        public void APictureChosenThroughTheDialogIsClearedAgain()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                NewContact form = StartAndOpen();
                // The picture dialog is modal, so the click is posted and the dialog is found as a
                // visible modal form.
                Dialer.Post(() => Field<Button>("btPictSelect").PerformClick());
                Form dialog = null;
                Dialer.WaitFor(() => (dialog = Dialer.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal))) != null);
                string picture = Path.Combine(Dialer.Folder, "Images", "bmWork.gif");
                Dialer.Ui(() =>
                {
                    Control[] controls = Controls(dialog);
                    // The editable combo box takes the file path, and the Open button accepts it.
                    controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = picture;
                    controls.OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                });
                Dialer.WaitFor(() => Dialer.Ui(() => Field<PictureBoxEx>("pictPhoto").Image != null));
                Dialer.Ui(() =>
                {
                    // The chosen path is kept in the form's file-name field.
                    Assert.Equal(picture, Field<string>("strPictFileName"));
                    Field<Button>("btPictClear").PerformClick();
                    Assert.Null(Field<PictureBoxEx>("pictPhoto").Image);
                    form.Close();
                });
                // After Clear, the last saved field is empty, so the line ends with its separator.
                Assert.EndsWith("\t", SavedContacts()[0]);
            });
        }

        [Fact]
        public void CopyCutAndPasteThroughTheFieldsMenu()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                StartAndOpen();
                AddEditLabel first = Field<AddEditLabel>("tbFirstName");
                AddEditLabel last = Field<AddEditLabel>("tbLastName");
                Dialer.Ui(() => first.Text = "Zoe");
                Dialer.Click(first);
                // Menu items 0, 1 and 2 act as copy, cut and paste, as the assertions show: the
                // cut empties the first label and the paste fills the last.
                Dialer.Ui(() => first.ContextMenu.MenuItems[1].PerformClick());
                Dialer.Click(last);
                Dialer.Ui(() =>
                {
                    last.ContextMenu.MenuItems[2].PerformClick();
                    Assert.Equal("", first.Text);
                    Assert.Equal("Zoe", last.Text);
                    last.Text = "Wolf";
                    last.ContextMenu.MenuItems[0].PerformClick();
                    Assert.Equal("Wolf", Clipboard.GetText());
                });
                // Copy and Cut of nothing, the empty label's or the editor's, leave an empty text
                // that Paste inserts as nothing.
                Dialer.Click(first);
                Dialer.Ui(() =>
                {
                    first.ContextMenu.MenuItems[0].PerformClick();
                    Assert.Equal("", Clipboard.GetText());
                    Clipboard.SetText("Wolf");
                    first.ContextMenu.MenuItems[1].PerformClick();
                    Assert.Equal("", Clipboard.GetText());
                });
                TextBox editor = Dialer.Get<TextBox>(typeof(AddEditLabel), "Editor");
                Dialer.Click(last);
                // The second click moves the shared editor into the label, as asserted next.
                Dialer.Click(last);
                Dialer.Ui(() =>
                {
                    Assert.Same(last, editor.Parent);
                    // With the caret at position 1 and nothing selected, copy and cut change
                    // nothing, and paste inserts the clipboard text, which is then empty.
                    editor.Select(1, 0);
                    Clipboard.SetText("Wolf");
                    editor.ContextMenu.MenuItems[0].PerformClick();
                    editor.ContextMenu.MenuItems[1].PerformClick();
                    editor.ContextMenu.MenuItems[2].PerformClick();
                    Assert.Equal("Wolf", last.Text);
                    Menu("mnCancel");
                });
            });
        }

        [Fact]
        public void TheLayoutKeepsItsDesignedHeightsAndMakesRoomForTheInputPanel()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                StartAndOpen();
                Dialer.Ui(() =>
                {
                    // These are the designed heights: 294 for the tab control, and 268 for the
                    // scroll bar and the note box.
                    Assert.Equal(new[] { 294, 268, 268 }, new Control[] { Field<TabControl>("tabControl1"), Field<VScrollBar>("vScrollBarGeneral"), Field<TextBox>("textBox5") }.Select(c => c.Height));
                    Field<TabControl>("tabControl1").SelectedIndex = 1;
                    // Focusing the note box on the second tab raises the input panel.
                    Field<TextBox>("textBox5").Focus();
                });
                // Each of the three heights shrinks by 80 to make room: 268 becomes 188 and 294
                // becomes 214.
                Dialer.WaitFor(() => Dialer.Ui(() => Field<TextBox>("textBox5").Height) == 188);
                Dialer.Ui(() =>
                {
                    Assert.Equal(214, Field<TabControl>("tabControl1").Height);
                    Assert.Equal(188, Field<VScrollBar>("vScrollBarGeneral").Height);
                    Menu("mnCancel");
                });
            });
        }
    }
}
