// Stand-in for the phone's dialer (OpenNETCF.Phone.Phone): instead of dialing, it writes
// "MakeCall <number>" on standard output.
using System;

namespace OpenNETCF.Phone
{
    public class Phone
    {
        public static void MakeCall(string destAddress)
        {
            Console.Out.WriteLine("MakeCall " + destAddress);
            Console.Out.Flush();
        }
    }
}
