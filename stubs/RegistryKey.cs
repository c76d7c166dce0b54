// Stand-in for OpenNETCF.Win32.RegistryKey: hands on to a Microsoft.Win32.RegistryKey; values
// keep their kinds (a DWord reads back as int, a QWord as long).
namespace OpenNETCF.Win32
{
    public class RegistryKey
    {
        private readonly Microsoft.Win32.RegistryKey key;

        internal RegistryKey(Microsoft.Win32.RegistryKey key)
        {
            this.key = key;
        }

        public RegistryKey CreateSubKey(string subkey)
        {
            return new RegistryKey(key.CreateSubKey(subkey));
        }

        public RegistryKey OpenSubKey(string name)
        {
            Microsoft.Win32.RegistryKey subKey = key.OpenSubKey(name);
            return subKey == null ? null : new RegistryKey(subKey);
        }

        public object GetValue(string name, object defaultValue)
        {
            return key.GetValue(name, defaultValue);
        }

        public void SetValue(string name, object value, RegistryValueKind valueKind)
        {
            key.SetValue(name, value, (Microsoft.Win32.RegistryValueKind)valueKind);
        }

        public void Close()
        {
            key.Close();
        }
    }
}
