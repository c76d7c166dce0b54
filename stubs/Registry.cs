// Stand-in for OpenNETCF.Win32.Registry: hands on to Microsoft.Win32.Registry (under Mono, HKCU
// lives in $HOME/.mono/registry and HKLM in /etc/mono/registry).
namespace OpenNETCF.Win32
{
    public class Registry
    {
        public static readonly RegistryKey CurrentUser = new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
        public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
    }
}
