using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Message = Microsoft.WindowsCE.Forms.Message;
using MessageWindow = Microsoft.WindowsCE.Forms.MessageWindow;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SDialer.Tests
{
    /// <summary>
    /// Runs the dialer as its Main starts it, each run in an application domain of its own, so
    /// that every run is a new program. What a restart keeps (the program folder, the registry,
    /// the control file) stays between the runs of one test; Reset clears it.
    /// </summary>
    public static class Dialer
    {
        public static readonly string Folder = Path.GetDirectoryName(typeof(Dialer).Assembly.Location);
        public const string ControlFile = "/Windows/ctlsd16.dll";
        public const string StartUpLink = "/Windows/StartUp/sdialer.lnk";
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static SmartDialer Form;
        private static Thread uiThread;
        private static Exception uiError;

        [DllImport("libc")] private static extern int dup(int fd);
        [DllImport("libc")] private static extern int dup2(int fd, int fd2);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern int fflush(IntPtr stream);

        /// <summary>
        /// Runs one part of a test in a new domain, with standard output (the phone stand-ins'
        /// reports, managed and native) going to a file that Output reads.
        /// </summary>
        public static void Run(CrossAppDomainDelegate part)
        {
            string output = Path.Combine(Folder, "output.txt");
            AppDomain domain = AppDomain.CreateDomain("dialer", null, new AppDomainSetup { ApplicationBase = Folder });
            domain.SetData("output", output);
            domain.SetData("part", part);
            Console.Out.Flush();
            using (FileStream file = new FileStream(output, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                int saved = dup(1);
                dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
                try
                {
                    domain.DoCallBack(RunPart);
                }
                finally
                {
                    fflush(IntPtr.Zero);
                    dup2(saved, 1);
                    close(saved);
                    Unload(domain);
                }
            }
        }

        /// <summary>
        /// Unloads a run's domain. Mono waits there for every thread of the domain to end; should
        /// one never end, the tests go on without the domain rather than hang.
        /// </summary>
        private static void Unload(AppDomain domain)
        {
            Exception error = null;
            Thread unload = new Thread(() =>
            {
                try
                {
                    AppDomain.Unload(domain);
                }
                catch (Exception e)
                {
                    error = e;
                }
            }) { IsBackground = true };
            unload.Start();
            if (!unload.Join(30000))
                Console.Error.WriteLine("The dialer's domain did not unload within 30 s; the tests go on.");
            else if (error != null)
                throw error;
        }

        /// <summary>
        /// Runs in the new domain. What fails there comes back as a plain exception with the
        /// failure's text, since assertion failures do not cross domains.
        /// </summary>
        private static void RunPart()
        {
            try
            {
                ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("part"))();
                Stop();
            }
            catch (Exception e)
            {
                try
                {
                    Stop();
                }
                catch
                {
                }
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// A new phone: no data files, no registry values, no control file or start-up link. The
        /// description counts as read unless firstStart.
        /// </summary>
        public static void Reset(bool firstStart = false)
        {
            foreach (string name in new[] { "Contacts.txt", "CallLog.txt", "SDialer.ini", "HotKeys.set" })
                File.Delete(Path.Combine(Folder, name));
            File.Delete(ControlFile);
            File.Delete(StartUpLink);
            // Mono's file dialog keeps its last folder in HOME and stalls when that folder is gone.
            string dialogMemory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "mwf_config");
            if (File.Exists(dialogMemory))
                File.Delete(dialogMemory);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\SDialer", false);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"ControlPanel\Owner", false);
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"System\State\Phone", false);
            if (!firstStart)
                SDRegistry.Description = false;
        }

        /// <summary>
        /// Writes a tab-separated data file into the program folder, one string a line.
        /// </summary>
        public static void WriteFile(string name, params string[] lines)
        {
            File.WriteAllText(Path.Combine(Folder, name), string.Join("\n", lines) + "\n", new UTF8Encoding(false));
        }

        /// <summary>
        /// Writes Contacts.txt; each row holds first, middle and last name, company, then mobile,
        /// work and home number, tab-separated.
        /// </summary>
        public static void WriteContacts(params string[] rows)
        {
            WriteFile("Contacts.txt", new[] { "FirstName\tMiddleName\tLastName\tCompanyName\tMobileTelephoneNumber\tBusinessTelephoneNumber\tHomeTelephoneNumber" }.Concat(rows).ToArray());
        }

        /// <summary>
        /// Starts the program as Main does, on a thread of its own, and waits until the start-up
        /// work (InitializeProgram) is done, a window of it has been activated and the main
        /// screen is drawn (the call key takes its image at its first paint).
        /// </summary>
        public static void Start(params string[] args)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            uiThread = new Thread(delegate()
            {
                try
                {
                    typeof(SmartDialer).GetMethod("Main", Any).Invoke(null, new object[] { args });
                }
                catch (Exception e)
                {
                    uiError = e is TargetInvocationException ? e.InnerException : e;
                }
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            WaitFor(() => (bool)typeof(SmartDialer).GetField("blProgramInitialized", Any).GetValue(null));
            Form = (SmartDialer)Application.OpenForms[0];
            WaitFor(() => Ui(() => Application.OpenForms.Cast<System.Windows.Forms.Form>().Any(Active)));
            WaitFor(() => Get<CallButton>(Form, "imgButtonCall").bmImage != null);
        }

        /// <summary>
        /// Whether the window has had its activation (Mono sets is_active just before OnActivated).
        /// </summary>
        public static bool Active(System.Windows.Forms.Form window)
        {
            return Get<bool>(window, "is_active");
        }

        public static void Stop()
        {
            if (Form != null && uiThread.IsAlive)
                Form.BeginInvoke(new MethodInvoker(delegate { Application.Exit(); }));
            if (uiThread != null)
                uiThread.Join(10000);
            // A vibration pulse runs on a thread of its own; let it end before the domain goes.
            VibrationOver();
            if (uiError != null)
                throw new Exception("The program failed", uiError);
        }

        /// <summary>
        /// Runs on the program's thread and waits for it; what it throws comes back here.
        /// </summary>
        public static void Ui(Action action)
        {
            Ui<object>(() => { action(); return null; });
        }

        /// <summary>
        /// A program's thread that does not answer within 30 s fails the test instead of hanging it.
        /// </summary>
        public static T Ui<T>(Func<T> function)
        {
            if (!Form.InvokeRequired)
                return function();
            IAsyncResult result = Form.BeginInvoke(function);
            if (!result.AsyncWaitHandle.WaitOne(30000))
                throw new TimeoutException("The program's thread did not answer");
            return (T)Form.EndInvoke(result);
        }

        /// <summary>
        /// Runs on the program's thread without waiting, for what opens a modal window.
        /// </summary>
        public static void Post(Action action)
        {
            Form.BeginInvoke(action);
        }

        public static void WaitFor(Func<bool> condition, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                if (uiError != null)
                    throw new Exception("The program failed", uiError);
                if (DateTime.Now > end)
                    throw new TimeoutException();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Lets the program's own loop run (timers, posted messages) for a while.
        /// </summary>
        public static void Pump(int ms)
        {
            Thread.Sleep(ms);
            Ui(() => Application.DoEvents());
        }

        /// <summary>
        /// The open window of type T, once it is there and the main screen has left the front.
        /// </summary>
        public static T Window<T>() where T : System.Windows.Forms.Form
        {
            T window = null;
            WaitFor(() => (window = Ui(() => System.Windows.Forms.Form.ActiveForm == Form ? null
                : Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible))) != null);
            return window;
        }

        public static T Get<T>(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any);
                if (field != null)
                    return (T)field.GetValue(target is Type ? null : target);
                PropertyInfo property = type.GetProperty(name, Any);
                if (property != null)
                    return (T)property.GetValue(target is Type ? null : target, null);
            }
            throw new MissingMemberException(name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = type.GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length
                && m.GetParameters().Select(p => p.ParameterType).Zip(args, (p, a) => a == null || p.IsInstanceOfType(a)).All(ok => ok));
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// A tap, as WinForms delivers it: press, click, release.
        /// </summary>
        public static void Click(Control control, int x = 20, int y = 20)
        {
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Ui(() =>
            {
                Call(control, "OnMouseDown", args);
                Call(control, "OnClick", EventArgs.Empty);
                Call(control, "OnMouseUp", args);
            });
        }

        /// <summary>
        /// A long press, begun once the key's window is in front (an activation that comes later
        /// takes the focus from the key and cancels the press): the key is held for ms and until
        /// the program's long-press timer, if the press armed it, has run out (and until holds,
        /// where given), however late a busy machine lets its ticks come.
        /// </summary>
        public static void LongPress(Control control, int x = 20, int y = 20, int ms = 500, Func<bool> until = null)
        {
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            WaitFor(() => Ui(() => Active(control.FindForm())));
            Ui(() => Call(control, "OnMouseDown", args));
            Thread.Sleep(ms);
            WaitFor(() => (Get<int>(control, "intTimerWaitCounter") >= 3 || !Get<System.Windows.Forms.Timer>(control, "scrollTimer").Enabled)
                && (until == null || Ui(until)));
            Ui(() =>
            {
                Call(control, "OnClick", EventArgs.Empty);
                Call(control, "OnMouseUp", args);
            });
        }

        /// <summary>
        /// Sends the program's message window a message, as the phone does.
        /// </summary>
        public static void Send(int msg, int wparam = 0)
        {
            Ui(() =>
            {
                Message m = Message.Create(SmartDialer.msgWindow.Hwnd, msg, (IntPtr)wparam, IntPtr.Zero);
                MessageWindow.SendMessage(ref m);
            });
        }

        /// <summary>
        /// What the stand-ins have written on standard output in this run.
        /// </summary>
        public static string Output
        {
            get
            {
                fflush(IntPtr.Zero);
                string path = (string)AppDomain.CurrentDomain.GetData("output");
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader reader = new StreamReader(file))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Waits until every vibration pulse begun has ended (a tap's pulse takes 150 ms).
        /// </summary>
        public static void VibrationOver()
        {
            Thread.Sleep(50);
            WaitFor(() => Count(Output, "Led 1 On") == Count(Output, "Led 1 Off")
                && !Get<bool>(typeof(Vibration.Vibration), "blCurrentlyVibrating"));
            Thread.Sleep(20);
        }

        /// <summary>
        /// Opens the settings as the user does, with a long press on key 1.
        /// </summary>
        public static Settings OpenSettings()
        {
            LongPress(Get<PictureButtonNumPad[]>(Form, "imgButton")[1]);
            return Window<Settings>();
        }

        /// <summary>
        /// Chooses the settings' OK menu item, and waits for the main screen to be activated again
        /// (its activation resets the search).
        /// </summary>
        public static void Confirm(Settings settings)
        {
            bool activated = false;
            EventHandler back = delegate { activated = true; };
            Ui(() =>
            {
                Form.Activated += back;
                Call(Get<MenuItem>(settings, "mnOK"), "OnClick", EventArgs.Empty);
            });
            WaitFor(() => activated);
            Ui(() => Form.Activated -= back);
        }

        /// <summary>
        /// The first names shown in the main screen's visible contact rows.
        /// </summary>
        public static string[] VisibleNames()
        {
            PictureButtonList[] rows = Get<PictureButtonList[]>(Form, "imgButtonList");
            return Ui(() => rows.Where(r => r.Visible).Select(r => Get<string>(r, "strName1")).ToArray());
        }

        public static int Count(string text, string part)
        {
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }

        /// <summary>
        /// The phone's call state, as the phone keeps it in HKLM System\State\Phone.
        /// </summary>
        public static void PhoneState(int activeCalls, int status, string callerName = "", string callerNumber = "")
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"System\State\Phone");
            key.SetValue("Active Call Count", activeCalls, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("Status", status, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("Caller Name", callerName);
            key.SetValue("Caller Number", callerNumber);
            key.Close();
        }
    }
}
