using System;

namespace OpenNETCF.Win32
{
    /// <summary>
    /// Identifies the basic data type of a value stored in a registry key
    /// </summary>
    public enum RegistryValueKind
    {
        /// <summary>
        /// A type tht does not correspond to a registry data type
        /// </summary>
        Unknown                 = 0,
        /// <summary>
        /// A null-terminated string
        /// </summary>
        String                  = 1,
        /// <summary>
        /// A null-terminated Unicode string that contains unexpanded references to environment variables
        /// </summary>
        ExpandString            = 2,
        /// <summary>
        /// Binary data in any form
        /// </summary>
        Binary                  = 3,
        /// <summary>
        /// 32-bit number
        /// </summary>
        DWord                   = 4,
        /// <summary>
        /// A null-terminated series of null-terminated Unicode strings, array of null-terminated strings, terminated by two null characters
        /// </summary>
        MultiString             = 7,
        /// <summary>
        /// 64-bit number
        /// </summary>
        QWord                   = 11,
    };

    /// <summary>
    /// Predefined keys
    /// </summary>
    internal enum RootKeys : uint
    {
        /// <summary>
        /// Registration information for the system and for OLE
        /// </summary>
        ClassesRoot     = 0x80000000,
        /// <summary>
        /// The root of the configuration information for the user who is currently logged on
        /// </summary>
        CurrentUser     = 0x80000001,
        /// <summary>
        /// The root of all configuration information for the local machine
        /// </summary>
        LocalMachine    = 0x80000002,
        /// <summary>
        ///  The root of all user profiles loaded on the local machine
        /// </summary>
        Users           = 0x80000003,
    }
}
