/*
 * Declares KBDINUSE and HotKeyType, two plain integer-valued enums.
 */
namespace SDialer
{
    public enum KBDINUSE
    {
        KEYB_AB =0 ,KEYB_A=1 ,KEYB_B =2
    }

    public enum HotKeyType
    {
        HKT_Nothing = 0, HKT_Contact=1,HKT_SMS=2,HKT_Cprog=3,HKT_NewContact=4
    }
}
