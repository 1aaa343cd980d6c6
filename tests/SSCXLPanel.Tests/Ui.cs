/*
 * Runs every test's UI work on one background STA thread with its own message loop, so forms and
 * Program's static state live on that thread only. Run executes code there synchronously and
 * rethrows its exception on the calling thread. Begin posts code without waiting and leaves any
 * failure for the next Run to throw. WaitFor, Find and Answer poll through Run until a condition,
 * form or message box turns up; Invoke and Get reach non-public members by reflection; Reset gives
 * Program fresh static state. Test parallelization is off because every test shares this thread
 * and state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalveRex.SSCXL.Panel.Classes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalveRex.SSCXL.Panel.Tests
{
    /// <summary>
    /// One UI thread with a message loop for every test; the program's static state is reset per test.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Created on the UI thread; its Invoke and BeginInvoke carry work over to that thread.
        /// </summary>
        static Control marshal;
        /// <summary>
        /// An exception thrown by a Begin action, held until the next Run.
        /// </summary>
        static Exception posted;

        static Ui()
        {
            var ready = new ManualResetEvent(false);
            Control created = null;
            var thread = new Thread(() =>
            {
                created = new Control();
                // The handle must exist before Invoke can marshal through the control.
                created.CreateControl();
                ready.Set();
                // A test that ends the program (Application.Exit) ends this loop too: it starts again.
                while (true) Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // marshal is assigned only after the control exists, so the first Run already has a
            // handle to use.
            ready.WaitOne();
            marshal = created;
            // Mono aborts the UI thread at exit, which hangs while a form still paints: close them first.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => marshal.Invoke((MethodInvoker)(() =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                Application.ExitThread();
            }));
        }

        public static void Run(Action action) => Run<object>(() => { action(); return null; });

        public static T Run<T>(Func<T> func)
        {
            // Taking the exception with Exchange reports each posted failure only once.
            Exception error = Interlocked.Exchange(ref posted, null);
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            // When already on the UI thread, as when an action passed to Begin calls Invoke, the
            // function runs directly.
            if (!marshal.InvokeRequired) return func();
            T result = default(T);
            marshal.Invoke((MethodInvoker)(() =>
            {
                // Caught inside the delegate so the exception comes back here instead of through
                // Control.Invoke.
                try { result = func(); }
                catch (Exception e) { error = e; }
            }));
            // Reflection wraps a thrown exception in TargetInvocationException; one level is
            // removed so the test sees the original, with its stack kept by ExceptionDispatchInfo.
            if (error != null) ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
            return result;
        }

        /// <summary>
        /// Meant for actions that open a modal form and would otherwise block Run until it closes.
        /// </summary>
        public static void Begin(Action action) => marshal.BeginInvoke((MethodInvoker)(() =>
        {
            try { action(); }
            catch (Exception e) { posted = e; }
        }));

        public static void Wait(int ms)
        {
            Thread.Sleep(ms);
            // DoEvents handles the messages queued during the sleep.
            Run(() => Application.DoEvents());
        }

        public static void WaitFor(Func<bool> condition, int timeoutMs = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            // The condition is evaluated on the UI thread every 50 ms and always at least once; a
            // timeout fails the test.
            while (!Run(condition))
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Thread.Sleep(50);
            }
        }

        public static T Find<T>() where T : Form
        {
            T form = null;
            // The newest visible form of that type.
            WaitFor(() => (form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible)) != null);
            return form;
        }

        public static string Answer(string buttonText)
        {
            Form box = null;
            // Message boxes are found by their class name, and their text is read from a private
            // field of that class.
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null);
            return Run(() =>
            {
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text.Replace("&", "") == buttonText).PerformClick();
                return text;
            });
        }

        public static object Invoke(object target, string method, params object[] args)
        {
            // A Type as target means a static member; anything else means an instance member.
            Type type = target as Type ?? target.GetType();
            MethodInfo info = type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            return Run(() => info.Invoke(target is Type ? null : target, args));
        }

        public static T Get<T>(object target, string field)
        {
            Type type = target as Type ?? target.GetType();
            FieldInfo info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            return Run(() => (T)info.GetValue(target is Type ? null : target));
        }

        public static void Reset()
        {
            Run(() =>
            {
                // The list is copied because disposing a form removes it from OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is Forms.frmButtons) ((Forms.frmButtons)form).CanClose = true;
                    form.Dispose();
                }
                Program.MainWindow = null;
                Program.PreviewWindow = null;
                Program.InfoBar = null;
                Program.TXBar = null;
                Program.StationsInfoBar = null;
                if (Program.SSCXLDevice != null) Program.SSCXLDevice.StopConnection();
                if (Program.TrayIcon != null) Program.TrayIcon.Dispose();

                // A new file name on each reset, so no test reads another test's configuration.
                Program.ConfigFile = Path.Combine(Path.GetTempPath(), "sscxl-tests", Guid.NewGuid() + ".xml");
                Program.Configuration = Configuration.Load(Program.ConfigFile);
                Program.Configuration.TCP_IP = "127.0.0.1";
                Program.Configuration.TCP_Port = 9;
                // The test key is deleted, without error when absent, and created empty, so stored
                // flags such as TXBarShown start unset.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\SSCXLPanelTests", false);
                Program.Registry = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\SSCXLPanelTests");
                Program.DeviceStatus = new Program.DeviceData { AutoBand = true };
                Program.ButtonForms = new System.Collections.Generic.List<Forms.frmButtons>();
                Program.ActiveButtons = new System.Collections.Generic.List<Configuration.Button>();
                Program.USBSync = new object();
                Program.TrayIcon = new NotifyIcon();
                Program.FlexRadio = null;
                Program.FlexRadioSlice = null;
                Program.SSCXLDevice = new DeviceTCP();
            });
        }
    }
}
