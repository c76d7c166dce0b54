// Stand-in for the phone's contacts folder (Microsoft.WindowsMobile.PocketOutlook): it holds the
// contact store's one collection.
namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class ContactFolder
    {
        private readonly ContactCollection items = ContactCollection.Load();

        public ContactCollection Items
        {
            get { return items; }
        }
    }
}
