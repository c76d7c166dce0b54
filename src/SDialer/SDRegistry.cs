/*
 * Reads and writes the dialer's settings under a per-user registry key, and reads call state that
 * the phone publishes under a machine-wide key. Every property opens its key, touches one value
 * and closes it again, so no handle is held between calls and each read sees the stored value at
 * that moment. The settings getters use CreateSubKey, so a first read creates the empty key, and
 * each returns a default when its value is absent. The phone getters use OpenSubKey and return
 * zero, empty or false when the key does not exist.
 */
using System;

using OpenNETCF.Win32;

namespace SDialer
{
    public class SDRegistry
    {
        private const string SDialerSubKey = "Software\\SDialer";
        private const string SDialerDescription = "Instruction";
        private const string SDialerMissedCallKey = "LastMissedCall";
        private const string SDialerRegKey = "regKey";
        private const string SDialerFProgramStartTime = "ctl16";
        
        public static bool Description
        {
            get
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                // A missing value yields 1, so the setting counts as on until a 0 is stored; only
                // a stored 0 gives false. The unboxing cast throws if the value is not held as a
                // DWORD.
                int i = (int)regKey.GetValue(SDialerDescription, 1);
                regKey.Close();
                if (i == 0)
                    return false;
                else
                    return true;
            }
            set
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                regKey.SetValue(SDialerDescription, value ? 1 : 0, RegistryValueKind.DWord);
                regKey.Close();
            }
        }

        public static long LastMissedCallTime
        {
            get
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                // Reads 0 ticks when nothing has been recorded; the value must be a QWORD for the
                // long cast to succeed.
                long ticks = (long)regKey.GetValue(SDialerMissedCallKey, 0L);
                regKey.Close();
                return ticks;
            }
            set
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                regKey.SetValue(SDialerMissedCallKey, value, RegistryValueKind.QWord);
                regKey.Close();
            }
        }

        public static string RegistrationKey
        {
            get
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                // An absent value reads back as the text "false", not null.
                string stKey = (string)regKey.GetValue(SDialerRegKey, "false");
                regKey.Close();
                return stKey;
            }
            set
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                regKey.SetValue(SDialerRegKey, value, RegistryValueKind.String);
                regKey.Close();
            }
        }

        public static DateTime FirstProgramStartTime
        {
            get
            {
                DateTime dtRet = DateTime.Now;

                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                // With no stored value the current time is returned but not written, so until the
                // setter runs each read gives a later time.
                long i = (long)regKey.GetValue(SDialerFProgramStartTime, dtRet.Ticks);
                regKey.Close();
                return new DateTime(i);
            }
            set
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SDialerSubKey);
                regKey.SetValue(SDialerFProgramStartTime, value.Ticks, RegistryValueKind.QWord);
                regKey.Close();
            }
        }

        const string SN_PHONE_ALL_STATE_PATH = @"System\State\Phone";

        const string SN_PHONEACTIVECALLCOUNT_VALUE = "Active Call Count";
        public static int PhoneActiveCallCount
        {
            get 
            {
                int nRetValue = 0;
                // OpenSubKey does not create the key; when it is absent the count stays 0.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(SN_PHONE_ALL_STATE_PATH);
                if (key != null)
                {
                    nRetValue = (int)key.GetValue(SN_PHONEACTIVECALLCOUNT_VALUE, 0);
                    key.Close();
                }
                return (nRetValue);
            }
        }

        const string SN_PHONETALKINGCALLERNAME_VALUE = "Caller Name";
        public static string PhoneTalkingCallerName
        {
            get
            {
                string stRetValue = "";

                RegistryKey key = Registry.LocalMachine.OpenSubKey(SN_PHONE_ALL_STATE_PATH);
                if (key != null)
                {
                    // Name and number both fall back to an empty string when the key or value is
                    // missing.
                    stRetValue = (string)key.GetValue(SN_PHONETALKINGCALLERNAME_VALUE, "");
                    key.Close();
                }
                return (stRetValue);
            }
        }

        const string SN_PHONETALKINGCALLERNUMBER_VALUE = "Caller Number";
        public static string PhoneTalkingCallerNumber
        {
            get
            {
                string stRetValue = "";

                RegistryKey key = Registry.LocalMachine.OpenSubKey(SN_PHONE_ALL_STATE_PATH);
                if (key != null)
                {
                    stRetValue = (string)key.GetValue(SN_PHONETALKINGCALLERNUMBER_VALUE, "");
                    key.Close();
                }
                return (stRetValue);
            }
        }

        const string SN_PHONECALLTALKING_VALUE = "Status";
        const int SN_PHONECALLTALKING_BITMASK = 0x20000000;
        public static bool PhoneCallTalking
        {
            get 
            {
                int nRetValue = 0;

                RegistryKey key = Registry.LocalMachine.OpenSubKey(SN_PHONE_ALL_STATE_PATH);
                if (key != null)
                {
                    nRetValue = (int)key.GetValue(SN_PHONECALLTALKING_VALUE, 0);
                    key.Close();
                }

                // Both status properties read the same Status value and test one bit each; a
                // status of 0x20020000 makes PhoneCallTalking and PhoneOutgoingCall both true, and
                // a missing value makes both false.
                if ((nRetValue & SN_PHONECALLTALKING_BITMASK) != 0)
                    return true;
                else
                    return false;
            }
        }

        const string SN_PHONECALLCALLING_VALUE = "Status";
        const int SN_PHONECALLCALLING_BITMASK = 0x00020000;
        public static bool PhoneOutgoingCall
        {
            get
            {
                int nRetValue = 0;

                RegistryKey key = Registry.LocalMachine.OpenSubKey(SN_PHONE_ALL_STATE_PATH);
                if (key != null)
                {
                    nRetValue = (int)key.GetValue(SN_PHONECALLCALLING_VALUE, 0);
                    key.Close();
                }

                if ((nRetValue & SN_PHONECALLCALLING_BITMASK) != 0)
                    return true;
                else
                    return false;
            }
        }
    }
}
