// Stand-in for OpenNETCF.WindowsCE.Forms.SystemSettings: holds the screen's orientation, which is
// Angle0 (portrait) at start.
namespace OpenNETCF.WindowsCE.Forms
{
    public class SystemSettings
    {
        private static ScreenOrientation orientation = ScreenOrientation.Angle0;

        public static ScreenOrientation ScreenOrientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
    }
}
