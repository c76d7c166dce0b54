// Stand-in for the phone's contact store (Microsoft.WindowsMobile.PocketOutlook), kept in the
// tab-separated UTF-8 file Contacts.txt in the program folder: the first line names the fields
// (Contact's property names, and Picture for an image file's path), then one contact a line. A
// missing file is an empty store. Tab, line break and backslash inside a field are written as
// \t, \n, \r and \\. The collection is a live view, as on the phone: when someone else has
// written the file since it last read or wrote it, it reads it again, in the order last sorted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class ContactCollection : IEnumerable
    {
        private readonly List<Contact> contacts = new List<Contact>();
        private string stamp;
        private string sortProperty;
        private bool sortDescending;

        private static string FileName
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Contacts.txt"); }
        }

        /// <summary>
        /// The file's write time and length as last seen; empty without a file.
        /// </summary>
        private static string Stamp()
        {
            FileInfo file = new FileInfo(FileName);
            return file.Exists ? file.LastWriteTimeUtc.Ticks + " " + file.Length : "";
        }

        internal static ContactCollection Load()
        {
            ContactCollection collection = new ContactCollection();
            collection.Read();
            return collection;
        }

        private void Read()
        {
            contacts.Clear();
            stamp = Stamp();
            if (stamp.Length == 0)
                return;
            string[] lines = File.ReadAllLines(FileName, Encoding.UTF8);
            if (lines.Length == 0)
                return;
            string[] header = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                    continue;
                string[] values = lines[i].Split('\t');
                Contact contact = new Contact(this);
                for (int j = 0; j < header.Length && j < values.Length; j++)
                    contact[header[j]] = Unescape(values[j]);
                contacts.Add(contact);
            }
        }

        /// <summary>
        /// The contacts, read again first when someone else has written the file.
        /// </summary>
        private List<Contact> Contacts
        {
            get
            {
                if (Stamp() != stamp)
                {
                    Read();
                    if (sortProperty != null)
                        Sort(sortProperty, sortDescending);
                }
                return contacts;
            }
        }

        internal void Save()
        {
            StringBuilder text = new StringBuilder(string.Join("\t", Contact.FieldNames));
            text.Append('\n');
            foreach (Contact contact in contacts)
            {
                string[] values = new string[Contact.FieldNames.Length];
                for (int i = 0; i < values.Length; i++)
                    values[i] = Escape(contact[Contact.FieldNames[i]]);
                text.Append(string.Join("\t", values));
                text.Append('\n');
            }
            File.WriteAllText(FileName, text.ToString(), new UTF8Encoding(false));
            stamp = Stamp();
        }

        private static string Escape(string value)
        {
            return value.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string value)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] != '\\' || i + 1 == value.Length)
                {
                    result.Append(value[i]);
                    continue;
                }
                i++;
                switch (value[i])
                {
                    case 't': result.Append('\t'); break;
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    default: result.Append(value[i]); break;
                }
            }
            return result.ToString();
        }

        public int Count
        {
            get { return Contacts.Count; }
        }

        public Contact this[int index]
        {
            get { return Contacts[index]; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        /// <summary>
        /// The new contact joins the collection at its end; Update writes it to the file.
        /// </summary>
        public Contact AddNew()
        {
            Contact contact = new Contact(this);
            Contacts.Add(contact);
            return contact;
        }

        /// <summary>
        /// Orders the contacts by the named property, ties keeping their order.
        /// </summary>
        public void Sort(string property, bool descending)
        {
            sortProperty = property;
            sortDescending = descending;
            List<Contact> sorted = descending
                ? contacts.OrderByDescending(c => c[property], StringComparer.CurrentCultureIgnoreCase).ToList()
                : contacts.OrderBy(c => c[property], StringComparer.CurrentCultureIgnoreCase).ToList();
            contacts.Clear();
            contacts.AddRange(sorted);
        }

        public IEnumerator GetEnumerator()
        {
            return Contacts.GetEnumerator();
        }
    }
}
