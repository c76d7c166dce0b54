// Stand-in for the phone's Microsoft.WindowsCE.Forms.Message: a window message as MessageWindow
// delivers it.
using System;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        private IntPtr hwnd;
        private int msg;
        private IntPtr wparam;
        private IntPtr lparam;

        public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            Message m = new Message();
            m.hwnd = hWnd;
            m.msg = msg;
            m.wparam = wparam;
            m.lparam = lparam;
            return m;
        }

        /// <summary>
        /// Getters only and no Result in this stub; the Compact Framework's Message has setters and
        /// a Result property.
        /// </summary>
        public IntPtr HWnd
        {
            get { return hwnd; }
        }

        public int Msg
        {
            get { return msg; }
        }

        public IntPtr WParam
        {
            get { return wparam; }
        }

        public IntPtr LParam
        {
            get { return lparam; }
        }
    }
}
