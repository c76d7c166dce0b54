/*
 * Keeps ten hotkey slots in three parallel static arrays, holding a type code, a phone number and
 * a contact name for each slot. It saves them to a binary file named HotKeys.set next to the
 * executing assembly and loads them back from it. Save writes the slots in index order and Load
 * reads them in the same order, so the two loops must stay in step field by field.
 */
namespace SDialer
{
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using SDialer.Properties;

    public class HotKey
    {
        /// <summary>
        /// The same index i in all three arrays describes one slot, and Save and Load both assume
        /// each array has at least ten entries.
        /// </summary>
        public static int[] KeyType;
        public static string[] PhoneNumber;
        public static string[] ContactName;

        static HotKey()
        {
            // Slots 8 and 9 start with type 1 and the "*" and "#" characters, while slots 0 to 7
            // start as type 0 with empty strings.
            KeyType = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1 };
            PhoneNumber = new string[] { "", "", "", "", "", "", "", "", "*", "#" };
            ContactName = new string[] { "", "", "", "", "", "", "", "", "*", "#" };
        }

        public static void Save()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\HotKeys.set";
            // FileMode.Create truncates any existing file, so each save replaces all ten records.
            FileStream output = new FileStream(path, FileMode.Create);
            BinaryWriter writer = new BinaryWriter(output);
            try
            {
                for (int i = 0; i < 10; i++)
                {
                    writer.Write(KeyType[i]);
                    // BinaryWriter prefixes each string with its length, which is what ReadString
                    // in Load depends on.
                    writer.Write(PhoneNumber[i]);
                    writer.Write(ContactName[i]);
                }
            }
            finally
            {
                writer.Close();
                output.Close();
            }
        }

        public static bool Load()
        {
            bool blLoaded = false;
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\HotKeys.set";
            if (File.Exists(path))
            {
                FileStream input = File.Open(path, FileMode.Open);
                BinaryReader reader = new BinaryReader(input);
                try
                {
                    // An empty file gives -1 here, so Load returns false and the arrays keep their
                    // current values.
                    if (reader.PeekChar() != -1)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            KeyType[i] = reader.ReadInt32();
                            PhoneNumber[i] = reader.ReadString();
                            ContactName[i] = reader.ReadString();
                        }
                        blLoaded = true;
                    }
                }
                catch (EndOfStreamException exception)
                {
                    // A truncated file ends up here: slots read before the end keep their new
                    // values, and the method returns false.
                    MessageBox.Show(Resources.String6 + "- " + exception.GetType().Name);
                }
                finally
                {
                    reader.Close();
                }
            }
            return blLoaded;
        }
    }
}
