// Stand-in for the phone's vibrator (WindowsCE.Forms.Led): SetLedStatus writes
// "Led <n> <state>" on standard output.
using System;

namespace WindowsCE.Forms
{
    public class Led
    {
        public enum LedState
        {
            Off = 0,
            On = 1,
            Blink = 2
        }

        public void SetLedStatus(int led, LedState newState)
        {
            Console.Out.WriteLine("Led " + led + " " + newState);
            Console.Out.Flush();
        }
    }
}
