using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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
            Environment.SetEnvironmentVariable("GATEWAY_STUB_DIR", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "gateways"));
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
    /// closed with the given answer, and each other form that opens gets the steps queued for it.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer timer_ = new Timer { Interval = 50 };

        private readonly Queue<Func<Form, bool>> steps_ = new Queue<Func<Form, bool>>();

        public readonly List<string> Messages = new List<string>();

        public DialogResult Answer = DialogResult.OK;

        public Dialogs()
        {
            timer_.Tick += Tick;
            timer_.Start();
        }

        /// <summary>
        /// Queues a step for the topmost form that is not a message box; it is run again on the
        /// next tick until it returns true.
        /// </summary>
        public Dialogs Then(Func<Form, bool> step)
        {
            steps_.Enqueue(step);
            return this;
        }

        public Dialogs Then(Action<Form> step)
        {
            return Then(f => { step(f); return true; });
        }

        private void Tick(object sender, EventArgs e)
        {
            List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
            Form box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            if (box != null)
            {
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = Answer;
                return;
            }
            Form top = forms.LastOrDefault(f => f.Visible && f.Modal);
            if (top != null && steps_.Count > 0)
            {
                timer_.Stop();
                if (steps_.Peek()(top))
                {
                    steps_.Dequeue();
                }
                timer_.Start();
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
            timer_.Dispose();
        }
    }
}
