/*
 * Keeps the dialer's own values under a per-user registry key and reads the phone's call state
 * from the machine registry, all through static properties. Each property opens a key, reads or
 * writes one value, and closes it again. The per-user values are the missed-call time, the
 * registration text and the first-start ticks, stored under HKEY_CURRENT_USER\Software\SDialer.
 * The call count, caller name and caller number are read only, from System\State\Phone under
 * HKEY_LOCAL_MACHINE. No key handle is kept between accesses, so the properties can be used in any
 * order.
 */
using System;

using OpenNETCF.Win32;

namespace SDialer
{
// -------------------------------------------------------------------------
// This module is to read/write registry (only specified path ... ).
// -------------------------------------------------------------------------

    // if you want to clear/remove these registry, edit/del:
    // HKEY_CURRENT_USER\\Software\\SDialer
    public class SDRegistry
    {
        /// <summary>
        /// Every per-user getter and setter opens this path with CreateSubKey, so even a read
        /// creates the key when it is missing.
        /// </summary>
        private const string SDialerSubKey          = "Software\\SDialer"   ;   // clear or delete this key
        private const string SDialerMissedCallKey   = "LastMissedCall"      ;
        private const string SDialerRegKey          = "regKey"              ;
        private const string SDialerFProgramStartTime = "ctl1"              ;

        /// <summary>
        /// All three call-state properties share this key; its name mentions the count only, but
        /// caller name and number are read from it too.
        /// </summary>
        private const string SN_PHONEACTIVECALLCOUNT_PATH  = "System\\State\\Phone";
        private const string SN_PHONEACTIVECALLCOUNT_VALUE = "Active Call Count";

        private const string SN_PHONETALKINGCALLERNAME_VALUE   = "Caller Name"  ;
        private const string SN_PHONETALKINGCALLERNUMBER_VALUE = "Caller Number";

      //============================================================================================

        public static long LastMissedCallTime
        {
            get {
                RegistryKey regKey = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                // With no stored value the getter yields 0. The cast expects the 64-bit value that
                // the setter writes as QWord.
                long lngMissedCall = (long) regKey.GetValue(SDialerMissedCallKey, (long)0) ;
                regKey.Close()                      ;
                return lngMissedCall                ;
            }
            set {
                RegistryKey regKey = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                regKey.SetValue(SDialerMissedCallKey, value, RegistryValueKind.QWord);
                regKey.Close()                      ;
            }
        }

        public static string RegistrationKey
        {
            get {
                RegistryKey regKey = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                // A missing value reads back as the text "false", not as null or an empty string.
                string key= (string) regKey.GetValue (SDialerRegKey, "false");
                regKey.Close()                      ;
                return key                          ;

            }
            set {
                RegistryKey regKey = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                regKey.SetValue(SDialerRegKey, value,  RegistryValueKind.String) ;
                regKey.Close()                      ;
            }
        }

        public static DateTime FirstProgramStartTime
        {
            get {
                // When no start time is stored, the current time's ticks serve as the default, so
                // the getter returns now. Nothing is written back, so each later read returns a
                // fresh now until the setter has run once.
                DateTime dt = DateTime.Now          ;
                RegistryKey regKey = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                long lngStartTime=  (long)regKey.GetValue(SDialerFProgramStartTime, dt.Ticks) ;
                regKey.Close()                      ;
                return new DateTime((lngStartTime)) ;
            }
            set {
                RegistryKey regKey = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                // Stored as the DateTime's raw tick count in 100-nanosecond units, which the
                // getter turns back into a DateTime with new DateTime(ticks).
                regKey.SetValue(SDialerFProgramStartTime, value.Ticks, RegistryValueKind.QWord) ;
                regKey.Close()                      ;
            }
        }

        public static int PhoneActiveCallCount
        {
            get {
                int numCalls = 0                    ;
                RegistryKey regKey = OpenNETCF.Win32.Registry.LocalMachine.OpenSubKey(SN_PHONEACTIVECALLCOUNT_PATH);
                // OpenSubKey returns null when the key does not exist; the count then stays 0
                // instead of throwing.
                if ( regKey!=null )
                {
                    numCalls= (int) regKey.GetValue(SN_PHONEACTIVECALLCOUNT_VALUE, 0);
                    regKey.Close()                  ;
                }
                return numCalls                     ;
           }
        }

        public static string PhoneTalkingCallerName
        {
            get {
                string  callerName = ""             ;
                RegistryKey regKey = OpenNETCF.Win32.Registry.LocalMachine.OpenSubKey(SN_PHONEACTIVECALLCOUNT_PATH);
                if ( regKey!=null )
                {
                    // A missing key or a missing value both give the empty string.
                    callerName= (string) regKey.GetValue(SN_PHONETALKINGCALLERNAME_VALUE, "")  ;
                    regKey.Close()                  ;
                }
                return callerName                   ;
            }
        }

        public static string PhoneTalkingCallerNumber
        {
            get {
                string  callerNumber= ""            ;
                RegistryKey regKey = OpenNETCF.Win32.Registry.LocalMachine.OpenSubKey(SN_PHONEACTIVECALLCOUNT_PATH);
                if ( regKey!=null )
                {
                    callerNumber= (string) regKey.GetValue(SN_PHONETALKINGCALLERNUMBER_VALUE, "")  ;
                    regKey.Close()                  ;
                }
                return callerNumber                 ;
           }
        }
    }
}
