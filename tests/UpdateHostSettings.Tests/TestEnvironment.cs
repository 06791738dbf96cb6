using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using UpdateHostSettings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateHostSettings.Tests
{
    /// <summary>
    /// Points the stand-ins at the test output (driver registration, gateway files) and gives each
    /// test a throw-away configuration folder, so each starts on a database of its own.
    /// </summary>
    public static class TestEnvironment
    {
        static TestEnvironment()
        {
            Environment.SetEnvironmentVariable("ODBCSYSINI", AppDomain.CurrentDomain.BaseDirectory);
            Environment.SetEnvironmentVariable("GATEWAY_STUB_DIR", GatewayFolder);
            Directory.CreateDirectory(GatewayFolder);
        }

        private static readonly string GatewayFolder = Path.Combine(Path.GetTempPath(), "uhs-tests", "gateways-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Serves a new gateway made from the example gateway file, as change leaves it; returns its
        /// station name. Each has hosts of its own, since the stand-in keeps host changes in memory.
        /// </summary>
        public static string Gateway(Action<Dictionary<string, object>> change = null)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            Dictionary<string, object> gateway = (Dictionary<string, object>)json.DeserializeObject(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.json")));
            change?.Invoke(gateway);
            string station = "gw" + Guid.NewGuid().ToString("N").Substring(0, 8);
            File.WriteAllText(Path.Combine(GatewayFolder, station + ".json"), json.Serialize(gateway));
            return station;
        }

        /// <summary>
        /// The example gateway's host with the given key, to change in a Gateway callback.
        /// </summary>
        public static Dictionary<string, object> Host(Dictionary<string, object> gateway, string key)
        {
            return ((object[])gateway["hosts"]).Cast<Dictionary<string, object>>().Single(h => (string)h["key"] == key);
        }

        private static Control ui_;

        /// <summary>
        /// Runs a test's body on the one thread that owns every window, as the program's own UI
        /// thread does; Mono's Windows Forms context marshals to the first thread that used it.
        /// </summary>
        public static void OnUiThread(Action body)
        {
            if (ui_ == null)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    ui_ = new Control();
                    ui_.CreateControl();
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
            }
            Exception error = null;
            ui_.Invoke(new Action(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }));
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static string DatabaseFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fabrikam Systems", "UpdateHostSettings", "UpdateHostSettings.mdb"); }
        }

        public static string ConnectionString
        {
            get { return string.Format("Driver={{Microsoft Access Driver (*.mdb)}};DBQ={0};", DatabaseFile); }
        }

        /// <summary>
        /// A new empty configuration folder, and the database started in it as the main window does.
        /// </summary>
        public static void NewConfigFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "uhs-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public static void StartDatabase()
        {
            NewConfigFolder();
            Assert.True(UHSDatabase.Instance.Initialize());
            UHSTaskManager.Instance.LoadTasks();
        }
    }

    /// <summary>
    /// Answers the program's modal dialogs while a test runs: every message box is recorded and
    /// closed with the given answer, and the topmost other modal form gets the queued steps. Two
    /// timers, so that a message box opened by a step is answered while the step waits on it.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer boxes_ = new Timer { Interval = 50 };

        private readonly Timer steps_ = new Timer { Interval = 50 };

        private readonly Queue<Func<Form, bool>> queue_ = new Queue<Func<Form, bool>>();

        private bool inStep_;

        public readonly List<string> Messages = new List<string>();

        public DialogResult Answer = DialogResult.OK;

        public Dialogs()
        {
            boxes_.Tick += AnswerBox;
            steps_.Tick += RunStep;
            boxes_.Start();
            steps_.Start();
        }

        /// <summary>
        /// Queues a step; it runs again on the next tick until it returns true.
        /// </summary>
        public Dialogs Then(Func<Form, bool> step)
        {
            queue_.Enqueue(step);
            return this;
        }

        public Dialogs Then(Action<Form> step)
        {
            return Then(f => { step(f); return true; });
        }

        private void AnswerBox(object sender, EventArgs e)
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
            if (box != null)
            {
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = Answer;
            }
        }

        private void RunStep(object sender, EventArgs e)
        {
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && f.GetType().Name != "MessageBoxForm");
            if (inStep_ || top == null || queue_.Count == 0)
            {
                return;
            }
            inStep_ = true;
            try
            {
                if (queue_.Peek()(top))
                {
                    queue_.Dequeue();
                }
            }
            finally
            {
                inStep_ = false;
            }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        public void Dispose()
        {
            boxes_.Dispose();
            steps_.Dispose();
        }
    }
}
