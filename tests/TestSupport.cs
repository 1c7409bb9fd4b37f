using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BellaRia.Tests
{
    /// <summary>
    /// Shared set-up: every test run gets a home folder of its own, the stand-in simulator
    /// installation (registry key, Prepar3D.cfg) and the program's working folder.
    /// </summary>
    public static class TestSupport
    {
        public static readonly string RepoRoot;
        public static readonly string SimFolder;
        public static readonly string Home;

        static TestSupport()
        {
            string output = Path.GetDirectoryName(typeof(TestSupport).Assembly.Location);
            string dir = output;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "sim")))
                dir = Path.GetDirectoryName(dir);
            RepoRoot = dir;
            SimFolder = Path.Combine(RepoRoot, "stubs", "sim");
            Home = Path.Combine(Path.GetTempPath(), "bellaria-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local", "share"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, ".registry"));
            Environment.SetEnvironmentVariable("SIMCONNECT_STUB_SIM", SimFolder);
            string p3dConfig = Path.Combine(Home, ".config", "Lockheed Martin", "Prepar3D v4");
            Directory.CreateDirectory(p3dConfig);
            File.Copy(Path.Combine(SimFolder, "Prepar3D.cfg"), Path.Combine(p3dConfig, "Prepar3D.cfg"), true);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Lockheed Martin\Prepar3D v4"))
                key.SetValue("SetupPath", SimFolder);
            // the scenery library: scenery.cfg where Mono keeps CommonApplicationData, the user's add-ons.cfg
            string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lockheed Martin", "Prepar3D v4");
            Directory.CreateDirectory(common);
            File.Copy(Path.Combine(SimFolder, "ProgramData", "scenery.cfg"), Path.Combine(common, "scenery.cfg"), true);
            File.WriteAllText(Path.Combine(p3dConfig, "add-ons.cfg"), File.ReadAllText(Path.Combine(SimFolder, "add-ons.cfg")).Replace("@SIM@", SimFolder));
            Directory.SetCurrentDirectory(output);
            // a failing assertion inside a window's event fails its test instead of opening a dialog
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            // a first profile that points every online service at this machine (nothing listens
            // there unless a test starts a replacement server and sets the address)
            string config = Path.Combine(Home, ".local", "share", "MELBETRA_SI", "BellaRia_P3D_V4");
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, "BellaRia_DefaultProfile.xml"), "<Parameters>" +
                string.Concat(new[] { "openSkyUrl", "adsbExUrl", "flightAwareUrl", "realTrafficUrl", "metarUrl", "timeUrl" }
                    .Select(url => "<" + url + ">http://127.0.0.1:9</" + url + ">")) + "</Parameters>");
        }

        /// <summary>
        /// Runs the shared set-up (the static constructor) before a test touches the program.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// Opens the main window as the program does. The airport table gets one airport first,
        /// so that the start does not stop at the scenery scan prompt.
        /// </summary>
        public static MainDialog OpenMainWindow()
        {
            if (Definitions.Instance.rwDB.GetNumberOfAirports() == 0)
                Definitions.Instance.rwDB.AddAirport(new Database.AirportInformation { icao = "EHAM", latitude = 52.3086, longitude = 4.7639, altitude = -11 });
            MainDialog dlg = MainDialog.Instance;
            if (!dlg.Visible)
            {
                dlg.Show();
                Pump(() => dlg.Visible, 2000);
            }
            return dlg;
        }

        /// <summary>
        /// Clicks Connect as a user can: only when not connected (a test before may have left the
        /// window connected).
        /// </summary>
        public static void Connect(MainDialog dlg)
        {
            if (Get<Button>(dlg, "buttonDisconnect").Enabled)
                dlg.buttonDisconnect_Click(null, null);
            dlg.buttonConnect_Click(null, null);
        }

        /// <summary>
        /// Calls a method of the program by name, private ones included.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo mi = null;
            for (Type t = type; t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            try
            {
                return mi.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Reads a field of the program by name, private ones included.
        /// </summary>
        public static T Get<T>(object target, string field)
        {
            Type type = target as Type ?? target.GetType();
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (fi != null) return (T)fi.GetValue(target is Type ? null : target);
            }
            throw new MissingFieldException(type.Name, field);
        }

        /// <summary>
        /// Runs the message loop until the condition holds or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> until, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (until()) return true;
                System.Threading.Thread.Sleep(10);
            }
            return until();
        }

        /// <summary>
        /// Whether Mono's X driver takes input for the window: a modal loop disables the other windows
        /// there (their clicks are dropped), which Control.Enabled does not show.
        /// </summary>
        public static bool TakesInput(Control c)
        {
            Type xplatUI = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            return (bool)xplatUI.GetMethod("IsEnabled", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { c.Handle });
        }

        /// <summary>
        /// Answers every modal window (message boxes included) that opens while action runs,
        /// with the given result, and returns the captions of the windows answered.
        /// </summary>
        public static System.Collections.Generic.List<string> Answer(DialogResult result, Action action)
        {
            var answered = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // windows of other threads are left alone (the feed and route finder windows are not modal)
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Modal && !f.InvokeRequired)
                    {
                        answered.Add(f.Text);
                        f.DialogResult = result;
                    }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return answered;
        }
    }
}
