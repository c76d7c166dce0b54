// Stand-in for the phone's Microsoft.WindowsCE.Forms.MessageWindow: a window of messages only.
// Each one gets a handle of its own; SendMessage delivers a message at once to the live window
// that the message names, PostMessage delivers it later on the thread that made the window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class MessageWindow : IDisposable
    {
        private static readonly Dictionary<IntPtr, MessageWindow> liveWindows = new Dictionary<IntPtr, MessageWindow>();
        private static int lastHandle = 0x10000;

        private readonly IntPtr hwnd;
        private readonly Control invoker = new Control();

        public MessageWindow()
        {
            IntPtr handle = invoker.Handle;
            lock (liveWindows)
            {
                lastHandle++;
                hwnd = (IntPtr)lastHandle;
                liveWindows[hwnd] = this;
            }
        }

        public IntPtr Hwnd
        {
            get { return hwnd; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        private static MessageWindow Find(IntPtr hwnd)
        {
            MessageWindow window;
            lock (liveWindows)
            {
                liveWindows.TryGetValue(hwnd, out window);
            }
            return window;
        }

        public static void SendMessage(ref Message m)
        {
            MessageWindow window = Find(m.HWnd);
            if (window != null)
                window.WndProc(ref m);
        }

        public static bool PostMessage(ref Message m)
        {
            MessageWindow window = Find(m.HWnd);
            if (window == null)
                return false;
            Message posted = m;
            window.invoker.BeginInvoke(new MethodInvoker(delegate { window.WndProc(ref posted); }));
            return true;
        }

        public void Dispose()
        {
            lock (liveWindows)
            {
                liveWindows.Remove(hwnd);
            }
            invoker.Dispose();
        }
    }
}
