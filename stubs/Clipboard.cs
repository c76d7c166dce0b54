// Stand-in for OpenNETCF.Windows.Forms.Clipboard: hands on to System.Windows.Forms.Clipboard.
// An empty text is taken, as the phone's clipboard takes it (WinForms' SetText refuses it).
namespace OpenNETCF.Windows.Forms
{
    public class Clipboard
    {
        public static void SetText(string text)
        {
            System.Windows.Forms.Clipboard.SetDataObject(text);
        }

        public static bool ContainsText()
        {
            return System.Windows.Forms.Clipboard.ContainsText();
        }

        public static string GetText()
        {
            return System.Windows.Forms.Clipboard.GetText();
        }
    }
}
