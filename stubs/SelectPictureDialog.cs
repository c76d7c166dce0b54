// Stand-in for the phone's picture picker (Microsoft.WindowsMobile.Forms.SelectPictureDialog):
// hands on to WinForms' OpenFileDialog for image files.
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public class SelectPictureDialog
    {
        private readonly OpenFileDialog dialog = new OpenFileDialog();

        public SelectPictureDialog()
        {
            dialog.Filter = "Pictures|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files|*.*";
        }

        public bool CameraAccess { get; set; }

        public Form Owner { get; set; }

        public string FileName
        {
            get { return dialog.FileName; }
        }

        public DialogResult ShowDialog()
        {
            return dialog.ShowDialog(Owner);
        }
    }
}
