using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WindowsCE.Win32
{
    /// <summary>
    /// Static wrappers over coredll.dll and TapiInfo.dll; the private constructor prevents
    /// instances.
    /// </summary>
    public class Windows
    {

        #region Structures, Enumerations & Constants
        public const int KEYEVENTF_SILENT = 0x0004;
        /// <summary>
        /// keybd_event flag marking a key release, so one key press is sent as a down event
        /// followed by an up event.
        /// </summary>
        public const int KEYEVENTF_KEYUP = 0x2;
        public const byte VK_OFF = 0xDF;
        public const byte VK_TTALK = 0x72;

        /// <summary>
        /// A class is marshalled by reference, so CreateProcess can fill it in; the field order
        /// must match the native structure: two handles, then two ids.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private sealed class ProcessInfo  
        {
            public IntPtr hProcess = IntPtr.Zero;
            public IntPtr hThread = IntPtr.Zero;
            public int dwProcessID = 0;
            public int dwThreadID = 0;
        }

        /// <summary>
        /// Item selectors for GetExTAPIInfo.
        /// </summary>
        public enum GIITEMS
        {
            GI_Manufacturer = 1, 
            GI_Model = 2, 
            GI_Revision = 3,
            GI_SerialNumber = 4,
            GI_SubscriberNumber = 5
        }

        /// <summary>
        /// Insert-after values for SetWindowPos; the negative numbers are native marker values and
        /// must stay exactly as they are.
        /// </summary>
        public enum HWND
        {
            TOP = 0,
            BOTTOM = 1,
            TOPMOST = -1,
            NOTOPMOST = -2,
            MESSAGE = -3
        }

        public enum SHOWWINDOW: uint
        {
            SW_MINIMIZE = 6
        }

        /// <summary>
        /// Bits combine with |. DRAWFRAME and NOREPOSITION share the bits of FRAMECHANGED and
        /// NOOWNERZORDER, so testing for one also matches the other.
        /// </summary>
        [Flags]
        public enum SWP
        {
            /* SWP Constants for SetWindowPos 
             It may be possible to use other bits in the flags parameter for internal purposes. 
             However, those other bits are subject to change (and may conflict with future defined constants as well). 
             For this reason, developers should ignore 1 bits in the flags parameter.*/
            NOSIZE = 0x0001,          // Retains the current size (ignores the cx and cy parameters).
            NOMOVE = 0x0002,          // Retains the current position (ignores cs and cy parameters). <BR> Retains the current position (ignores the X and Y parameters). 
            NOZORDER = 0x0004,          // Retains the current Z order (ignores the hwndInsertAfter parameter). <BR> Retains the current position in the z-order (ignores the pos parameter). 
            NOREDRAW = 0x0008,          // Does not redraw changes. <BR> Does not update client area. If this flag is not specified, the application sends the following messages immediately after SetWindowPos completes: 
                                        // a WM_NCPAINT message if any part of the nonclient area of the window has changed <BR> the nonclient area includes the window title, border, scroll bars, and resize box <BR> a WM_ERASEBKGND message to erase the background in the client area if any of the system color is changed or if the client area is exposed
            NOACTIVATE = 0x0010,          // Does not activate the window. If this flag is not set, the window is activated and moved to the top of either the topmost or non-topmost group (depending on the setting of the hwndInsertAfter parameter).
            FRAMECHANGED = 0x0020,          // Forces the client area to be updated.  <BR> Causes the size of the client area and WM_NCCALCSIZE message for the window to be sent. These parameters are sent to the window procedure when it processes the WM_WINDOWPOSCHANGED message. 
            SHOWWINDOW = 0x0040,          // Displays the window.  <BR> Shows the window. 
            HIDEWINDOW = 0x0080,          // Hides the window.  <BR> Hides the window and removes it from the screen. 
            NOCOPYBITS = 0x0100,          // Discards the entire contents of the client area. If this flag is not specified, the valid contents of the client area are saved and copied back into the client area after the window is sized or positioned.  
            NOOWNERZORDER = 0x0200,          // Does not change the position of the window in the z-order. <BR> Does not change position relative to other windows with the same topmost status. It may not change the owner window's position in the z-order. To change the position of the owner window and any other windows owned by the application, use SetWindowPos.  
            NOSENDCHANGING = 0x0400,          // Prevents generation of the WM_WINDOWPOSCHANGING message.  
            DRAWFRAME = FRAMECHANGED,   // Draws a frame (defined in the window's class description) around the window
            NOREPOSITION = NOOWNERZORDER,  // Same as SWP_NOOWNERZORDER.
            DEFERERASE = 0x2000,
            ASYNCWINDOWPOS = 0x4000
        }
        #endregion

        private Windows() { }

        /// <summary>
        /// Throws instead of returning IntPtr.Zero; call FindWindowCE directly to test whether a
        /// window exists without an exception.
        /// </summary>
        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            IntPtr hwnd = FindWindowCE(lpClassName, lpWindowName);
            if (hwnd == IntPtr.Zero)
                throw new Exception("Failed to find Window");

            return hwnd;
        }

        /// <summary>
        /// The wide-character entry point is named explicitly because coredll exports FindWindowW.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "FindWindowW", SetLastError = true)]
        public extern static IntPtr FindWindowCE(
            string lpClassName,
            string lpWindowName
            );




        [DllImport("coredll.dll")]
        public extern static int ShowWindow(
             System.IntPtr hwnd,
             SHOWWINDOW cmdShow);



        [DllImport("coredll.dll", SetLastError = true)]
        public extern static IntPtr GetDesktopWindow();


        [DllImport("coredll.dll", SetLastError = true)]
        public extern static IntPtr GetActiveWindow();

        [DllImport("coredll.dll", SetLastError = true)]
        public extern static int GetWindowText(
            IntPtr hWnd,
            char [] lpString,
            int nMaxCount
            );

        /// <summary>
        /// Titles longer than 255 characters are cut off; the native length excludes the
        /// terminator, and a failed call returns 0, giving an empty string.
        /// </summary>
        public static string GetWndText(IntPtr wnd)
        {
            char [] Buffer = new char[256];
            int nTextLength = GetWindowText(wnd, Buffer, 256);
            return new string (Buffer, 0, nTextLength);
        }


        [DllImport("coredll.dll", SetLastError = true)]
        public extern static bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("coredll.dll", SetLastError = true)]
        public extern static IntPtr SetActiveWindow(
             IntPtr hWnd);

        [DllImport("coredll.dll", SetLastError = true)]
        public extern static IntPtr GetForegroundWindow();

        [DllImport("coredll.dll", SetLastError = true)]
        public extern static int SetWindowPos(
            IntPtr hWnd,
            HWND pos,
            int X,
            int Y,
            int cx,
            int cy,
            SWP uFlags
            );

        public enum GW
        {

            HWNDFIRST	=0,
            HWNDLAST	=1,
            HWNDNEXT	=2,
            HWNDPREV	=3,
            OWNER		=4,
            CHILD		=5
        }

        [DllImport("coredll.dll", SetLastError = true)]
        public extern static IntPtr GetWindow(
            IntPtr hWnd, GW nCmd);

        [DllImport("coredll.dll", SetLastError = true)]
        public extern static void
            Sleep(int dwMilliseconds);

        [DllImport("coredll.dll", SetLastError=true)]
        public extern static bool AllKeys(bool all);


        [DllImport("coredll.dll", EntryPoint = "RegisterHotKey", SetLastError = true)]
        public extern static bool RegisterHotKey(
        IntPtr hWnd,
         int id,
        uint fsModifiers,
        uint vk);

        /// <summary>
        /// dwFlags takes the KEYEVENTF_ constants above.
        /// </summary>
        [DllImport("coredll.dll")]
        public extern static void keybd_event(
            byte bVk,
            byte bScan,
            int dwFlags,
            int dwExtraInfo);

        /// <summary>
        /// A negative result (high bit set) means the key is down at the moment of the call.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int GetAsyncKeyState(int vkey);



        /// <summary>
        /// Strings are marshalled as UTF-16, as the CE entry point expects.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private extern static bool CreateProcess
            (
                string pszImageName,
                string pszCmdLine,
                IntPtr psaProcess,
                IntPtr psaThread,
                int fInheritHandles,
                int fdwCreate,
                IntPtr pvEnvironment,
                IntPtr pszCurDir,
                IntPtr psiStartInfo,
                ProcessInfo pi
                );

        [DllImport("coredll.dll", SetLastError = true)]
        private extern static bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Starts the image with no arguments. It returns false if creation failed;
        /// Marshal.GetLastWin32Error then gives the code, since SetLastError is on. The new
        /// process's handles are closed (none after a failure), as nothing waits on them.
        /// </summary>
        public static bool ProcessStart(string cmdline)
        {
            return ProcessStart(cmdline, null);
        }

        /// <summary>
        /// parameters goes in as the command line, separate from the image path in cmdline.
        /// </summary>
        public static bool ProcessStart(string cmdline, string parameters)
        {
            ProcessInfo pi4 = new ProcessInfo();
            bool blStarted = CreateProcess(cmdline, parameters,
                IntPtr.Zero, IntPtr.Zero, 0,
                0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, pi4);
            CloseHandle(pi4.hThread);
            CloseHandle(pi4.hProcess);
            return blStarted;
        }


        [DllImport("coredll.dll")]
        private extern static IntPtr SetCapture(
        IntPtr hWnd
        );
        [DllImport("coredll.dll")]
        private static extern IntPtr GetCapture();
        /// <summary>
        /// Reads a control's native handle by briefly giving it mouse capture, then hands capture
        /// back to the window that held it before.
        /// </summary>
        public static IntPtr GetHWnd(Control ctrl)
        {
            IntPtr oldFocus = GetCapture();
            SetCapture(ctrl.Handle);
            IntPtr newFocus = GetCapture();
            SetCapture(oldFocus);
            return newFocus;
        }

        [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public extern static bool SHGetSpecialFolderPath(
        IntPtr hwndOwner,
        char[] lpszPath,
        int nFolder,
        bool fCreate
        );

        /// <summary>
        /// Folder id 0x07 selects the Startup folder. The copy stops at the first null; if the call
        /// fails the buffer stays zeroed and the result is empty.
        /// </summary>
        public static string GetWindowsStartUpFolder()
        {
            char[] Buffer = new char[256];
            SHGetSpecialFolderPath(IntPtr.Zero, Buffer, 0x07, false);
            string path = "";
            for (int i = 0; i < 256; i++)
            {
                if (Buffer[i] == 0)
                    break;
                path = path + Buffer[i];
            }

            return path;
        }


        /// <summary>
        /// Flags for SipShowIM; Show brings up the input panel.
        /// </summary>
        public enum SipStateFlags
        {
            Show = 1
        }

        [DllImport("coredll.dll", SetLastError = true)]
        public extern static bool SipShowIM(int dwFlag);


        /// <summary>
        /// data receives the text of the item chosen by itm; the caller sizes the buffer.
        /// </summary>
        [DllImport("TapiInfo.dll")]
        public extern static int GetExTAPIInfo(
         char[] data,
         GIITEMS itm
            );

        [DllImport("TapiInfo.dll", SetLastError = true)]
        public extern static int POOMNotificationsWindow(
        IntPtr hWnd);

        [DllImport("TapiInfo.dll", SetLastError = true)]
        public extern static int RegestryActiveCallNotify(
        IntPtr hWnd);

        [DllImport("TapiInfo.dll", SetLastError = true)]
        public extern static int RegestryPhoneCallTalkingNotify(
            IntPtr hWnd);


        [DllImport("TapiInfo.dll", SetLastError = true)]
        public extern static IntPtr capStartMessaging(
        IntPtr hWnd);

        [DllImport("TapiInfo.dll", SetLastError = true)]
        public extern static void capStop();


        [DllImport("TapiInfo.dll", SetLastError = true)]
        public extern static bool InitializeTAPI();

        [DllImport("TapiInfo.dll" , SetLastError=true)]
        public extern static int ChangeBacklight(int bLight);

        [DllImport("coredll.dll", SetLastError=true)]
        public extern static bool UnregisterFunc1 (
            
            uint mode,
            uint key
            );


        /// <summary>
        /// Overload with signed arguments that binds to the same native RegisterHotKey.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public extern static bool RegisterHotKey(
            IntPtr hWnd,
            int id,
            int Modifiers,
            int key
            );

    }
}
