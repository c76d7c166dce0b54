// Stand-in for the phone's owner information and for the registration-key check. The owner's
// name comes from the registry, HKCU ControlPanel\Owner, value Name ("" when absent). There is no
// registration server here: GetHandangoRegKey and GHRK give no key (null), so no entered or
// stored key ever matches and the trial stays in force.
namespace SDialer
{
    public class DeviceId
    {
        public static string GetOwnerInformation()
        {
            Microsoft.Win32.RegistryKey owner = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"ControlPanel\Owner");
            if (owner == null)
                return "";
            string name = owner.GetValue("Name", "") as string;
            owner.Close();
            return name ?? "";
        }

        public static string GetHandangoRegKey(string ownerInformation)
        {
            return null;
        }

        public static string GHRK(string ownerInformation)
        {
            return null;
        }
    }
}
