using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlleTo.dal;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlleTo.Tests
{
    /// <summary>
    /// The program's install folder is the tests' bin folder (so CopySelf does not restart it),
    /// its registry is the one under the HOME that the README's test command gives the test host,
    /// and its forms run on a UI thread of their own.
    /// </summary>
    static class TestEnv
    {
        /// <summary>The test host's BaseDirectory, which has no trailing separator.</summary>
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Store = Bin + "AlleTo.xml";
        public static readonly string ErrorLog = Bin + "error.log";
        public const string RegPath = @"SOFTWARE\AlleTo";
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// No store, no log, no vendor; a set softName and isSetup skip the vendor requests.
        /// </summary>
        public static void Reset(string softName = "星河", bool isSetup = true)
        {
            LoginForm.runPath = Bin;
            File.Delete(Store);
            File.Delete(ErrorLog);
            Registry.CurrentUser.DeleteSubKeyTree(RegPath, false);
            if (softName != null) new Com().setRegKey(RegPath, "SoftName", softName);
            if (isSetup) new Com().setRegKey(RegPath, "IsSetup", "true");
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + FreePort());
        }

        public static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, Any).GetValue(o);

        public static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Any).Invoke(o, args);

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static void WaitFor(Func<bool> done, int ms = 20000)
        {
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms) Thread.Sleep(100);
            Assert.True(done(), "timed out");
        }

        /// <summary>The ConnForm's own FormClosed ends the process, so tests close it without.</summary>
        public static void CloseConnForm(ConnForm cf)
        {
            var handler = typeof(ConnForm).GetMethod("ConnForm_FormClosed", Any);
            cf.FormClosed -= (FormClosedEventHandler)Delegate.CreateDelegate(typeof(FormClosedEventHandler), cf, handler);
            cf.Close();
        }

        public static string Root
        {
            get
            {
                var dir = new DirectoryInfo(Bin);
                while (!File.Exists(Path.Combine(dir.FullName, "stubs", "vendor_api.py"))) dir = dir.Parent;
                return dir.FullName + "/";
            }
        }
    }

    /// <summary>The vendor web API stand-in from stubs/, as the program's HTTP proxy.</summary>
    sealed class Vendor : IDisposable
    {
        readonly Process process;
        public readonly string Url;
        readonly string log = Path.GetTempFileName();

        public Vendor(string agent, string version = "1.0.0.0")
        {
            int port = TestEnv.FreePort();
            Url = "http://127.0.0.1:" + port;
            File.Delete(log);
            process = Process.Start(new ProcessStartInfo("python3",
                $"\"{TestEnv.Root}stubs/vendor_api.py\" --port {port} --version {version} --log \"{log}\" --agent {agent}") { UseShellExecute = false });
            TestEnv.WaitFor(() => new TestNet().TestServer("127.0.0.1", port));
            WebRequest.DefaultWebProxy = new WebProxy(Url);
        }

        public string[] Log => File.Exists(log) ? File.ReadAllLines(log) : new string[0];

        public void Dispose()
        {
            process.Kill();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + TestEnv.FreePort());
        }
    }

    /// <summary>A thread with a message loop, as the program's UI thread.</summary>
    sealed class Ui : IDisposable
    {
        Control invoker;

        public Ui()
        {
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                invoker = new Control();
                var handle = invoker.Handle;
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
        }

        public T Run<T>(Func<T> f) => (T)invoker.Invoke(f);

        public void Run(Action a) => invoker.Invoke(a);

        /// <summary>Runs a on the UI thread while every modal window it opens is answered with result.</summary>
        public void Answering(DialogResult result, Action a)
        {
            Run(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.DialogResult = result;
                };
                timer.Start();
                try { a(); } finally { timer.Dispose(); }
            });
        }

        public void Dispose() => Run(() => Application.ExitThread());
    }
}
