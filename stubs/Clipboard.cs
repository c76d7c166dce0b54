// Stand-in for OpenNETCF.Windows.Forms.Clipboard: hands on to System.Windows.Forms.Clipboard.
namespace OpenNETCF.Windows.Forms
{
    public class Clipboard
    {
        public static void SetText(string text)
        {
            System.Windows.Forms.Clipboard.SetText(text);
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
