/*
 * Checks the main screen right after Start, when the list rows are filled from Contacts.txt sorted
 * by first name. Only four rows exist, so the fifth contact in sort order is left out. The rows'
 * private fields hold the first name, last name and company. The test also checks that the static
 * tick counter keeps advancing after one PictureButtonList is disposed.
 */
using Xunit;

namespace SDialer.Tests
{
    public class MainScreenTests
    {
        [Fact]
        public void StartListsTheFirstFourContactsInFirstNameOrder()
        {
            Dialer.Run(() =>
            {
                Dialer.Reset();
                // The second contact sets field 3, which the rows show as the company, to "Acme".
                Dialer.WriteContacts(
                    "Eve\t\tAdams\t\t5556\t\t",
                    "Bob\t\tJones\tAcme\t5552\t\t",
                    "Anna\t\tSmith\t\t5551\t\t",
                    "Diana\t\tPrince\t\t5555\t\t",
                    "Carl\t\tMiller\t\t5554\t\t");
                Dialer.Start();
                PictureButtonList[] rows = Dialer.Get<PictureButtonList[]>(Dialer.Form, "imgButtonList");
                Dialer.Ui(() =>
                {
                    Assert.Equal(new[] { "Anna", "Bob", "Carl", "Diana" }, System.Array.ConvertAll(rows, r => Dialer.Get<string>(r, "strName1")));
                    Assert.Equal("Jones", Dialer.Get<string>(rows[1], "strName2"));
                    Assert.Equal("Acme", Dialer.Get<string>(rows[1], "strCompany"));
                    Assert.All(rows, r => Assert.True(r.Visible));
                });
                // A row that goes away leaves the shared scroll timer running for the others.
                uint ticks = Dialer.Ui(() => { new PictureButtonList().Dispose(); return Dialer.Get<uint>(typeof(PictureButtonList), "intTicCount"); });
                Dialer.WaitFor(() => Dialer.Ui(() => Dialer.Get<uint>(typeof(PictureButtonList), "intTicCount")) > ticks);
            });
        }
    }
}
