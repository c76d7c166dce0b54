// Stand-in for the phone's contact store session (Microsoft.WindowsMobile.PocketOutlook): its
// contacts live in Contacts.txt in the program folder (see ContactCollection).
using System;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class OutlookSession : IDisposable
    {
        private readonly ContactFolder contacts = new ContactFolder();

        public ContactFolder Contacts
        {
            get { return contacts; }
        }

        public void Dispose()
        {
        }
    }
}
