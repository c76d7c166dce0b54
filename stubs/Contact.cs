// Stand-in for a contact of the phone's contact store (Microsoft.WindowsMobile.PocketOutlook),
// one line of Contacts.txt (see ContactCollection). ShowDialog is the phone's contact card: a
// message box with the contact's name and numbers.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class Contact
    {
        internal static readonly string[] FieldNames = {
            "FirstName", "MiddleName", "LastName", "CompanyName",
            "MobileTelephoneNumber", "BusinessTelephoneNumber", "HomeTelephoneNumber",
            "Business2TelephoneNumber", "Home2TelephoneNumber", "CompanyTelephoneNumber",
            "CarTelephoneNumber", "AssistantTelephoneNumber", "RadioTelephoneNumber",
            "BusinessFaxNumber", "HomeFaxNumber", "Body", "Picture" };

        private readonly ContactCollection collection;
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        internal Contact(ContactCollection owner)
        {
            collection = owner;
        }

        internal string this[string field]
        {
            get
            {
                string value;
                return fields.TryGetValue(field, out value) ? value : "";
            }
            set { fields[field] = value ?? ""; }
        }

        public string FirstName { get { return this["FirstName"]; } set { this["FirstName"] = value; } }
        public string MiddleName { get { return this["MiddleName"]; } set { this["MiddleName"] = value; } }
        public string LastName { get { return this["LastName"]; } set { this["LastName"] = value; } }
        public string CompanyName { get { return this["CompanyName"]; } set { this["CompanyName"] = value; } }
        public string Body { get { return this["Body"]; } set { this["Body"] = value; } }
        public string MobileTelephoneNumber { get { return this["MobileTelephoneNumber"]; } set { this["MobileTelephoneNumber"] = value; } }
        public string BusinessTelephoneNumber { get { return this["BusinessTelephoneNumber"]; } set { this["BusinessTelephoneNumber"] = value; } }
        public string HomeTelephoneNumber { get { return this["HomeTelephoneNumber"]; } set { this["HomeTelephoneNumber"] = value; } }
        public string Business2TelephoneNumber { get { return this["Business2TelephoneNumber"]; } set { this["Business2TelephoneNumber"] = value; } }
        public string Home2TelephoneNumber { get { return this["Home2TelephoneNumber"]; } set { this["Home2TelephoneNumber"] = value; } }
        public string CompanyTelephoneNumber { get { return this["CompanyTelephoneNumber"]; } set { this["CompanyTelephoneNumber"] = value; } }
        public string CarTelephoneNumber { get { return this["CarTelephoneNumber"]; } set { this["CarTelephoneNumber"] = value; } }
        public string AssistantTelephoneNumber { get { return this["AssistantTelephoneNumber"]; } set { this["AssistantTelephoneNumber"] = value; } }
        public string RadioTelephoneNumber { get { return this["RadioTelephoneNumber"]; } set { this["RadioTelephoneNumber"] = value; } }
        public string BusinessFaxNumber { get { return this["BusinessFaxNumber"]; } set { this["BusinessFaxNumber"] = value; } }
        public string HomeFaxNumber { get { return this["HomeFaxNumber"]; } set { this["HomeFaxNumber"] = value; } }

        /// <summary>
        /// The contact's picture, loaded from its file; null without one.
        /// </summary>
        public Image Picture
        {
            get
            {
                string path = this["Picture"];
                if (path.Length == 0 || !File.Exists(path))
                    return null;
                return new Bitmap(Path.GetFullPath(path));
            }
        }

        public void SetPicture(string fileName)
        {
            this["Picture"] = fileName;
        }

        /// <summary>
        /// Saves the whole ContactCollection in this stub, whereas Pocket Outlook's Contact.Update
        /// saves only this item to the store.
        /// </summary>
        public void Update()
        {
            collection.Save();
        }

        public DialogResult ShowDialog()
        {
            StringBuilder card = new StringBuilder();
            card.AppendLine((FirstName + " " + MiddleName + " " + LastName).Trim());
            if (CompanyName.Length > 0)
                card.AppendLine(CompanyName);
            for (int i = 4; i < 15; i++)
            {
                if (this[FieldNames[i]].Length > 0)
                    card.AppendLine(FieldNames[i].Replace("TelephoneNumber", "").Replace("Number", "") + ": " + this[FieldNames[i]]);
            }
            return MessageBox.Show(card.ToString(), "Contact");
        }
    }
}
