/*
 * Drives MainForm inside TestEnvironment.OnUiThread. Open seeds a fresh database with tasks and
 * shows the form, and the tests then read the task ListView column by column. They also raise
 * header clicks through ListView's protected OnColumnClick, press buttons with Dialogs.Click and
 * poll with WaitFor while messages are pumped. The run test shows that closing the form while a
 * task runs leaves that task stored as paused, and that the live task object also ends up paused.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UpdateHostSettings;
using Xunit;

namespace UpdateHostSettings.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Shows the main window on a new configuration folder holding the given tasks and their hosts.
        /// </summary>
        public static MainForm Open(params UHSTask[] tasks)
        {
            // Each task is added in memory and then saved, so the form finds it both in the
            // manager and in the database. DoEvents processes the messages queued by Show before
            // the caller inspects the list.
            TestEnvironment.StartDatabase();
            foreach (UHSTask task in tasks)
            {
                UHSTaskManager.Instance.AddTask(task);
                UHSTaskManager.Instance.SaveTask(task);
            }
            MainForm form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static ListView TaskList(MainForm form)
        {
            return Dialogs.Find<ListView>(form, "listViewTasks");
        }

        /// <summary>
        /// Reads the subitem text of every row in display order. As the tests below use them,
        /// column 0 holds the name, 1 the status, 2 the gateway and 4 the progress message.
        /// </summary>
        private static string[] Column(MainForm form, int column)
        {
            return TaskList(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        /// <summary>
        /// Rows must first appear in the order the tasks were added (Beta, then Alpha). One click
        /// on the gateway column sorts it ascending (gw-a, gw-b), and a second click on the same
        /// column reverses it.
        /// </summary>
        [Fact]
        public void WindowListsStoredTasksAndSortsByColumnClicks()
        {
            TestEnvironment.OnUiThread(() =>
            {
                UHSTask beta = new UHSTask("Beta", "gw-b", "TCP/IP") { TaskStatus = UHSTaskStatus.verified };
                UHSTask alpha = new UHSTask("Alpha", "gw-a", "TCP/IP") { TaskStatus = UHSTaskStatus.complete };
                using (MainForm form = Open(beta, alpha))
                {
                    Assert.Equal("Fabrikam Systems Host Updater", form.Text);
                    Assert.Equal(new[] { "Beta", "Alpha" }, Column(form, 0));
                    Assert.Equal(new[] { "verified", "complete" }, Column(form, 1));

                    // OnColumnClick is protected, so it is called by reflection to raise
                    // ColumnClick the way a real header click would.
                    MethodInfo click = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    click.Invoke(TaskList(form), new object[] { new ColumnClickEventArgs(2) });
                    Assert.Equal(new[] { "gw-a", "gw-b" }, Column(form, 2));
                    click.Invoke(TaskList(form), new object[] { new ColumnClickEventArgs(2) });
                    Assert.Equal(new[] { "gw-b", "gw-a" }, Column(form, 2));
                }
            });
        }

        /// <summary>
        /// The help button must open a window titled with the main title plus " Help", and its
        /// first control's text must mention Pause. The window is then closed so that it does not
        /// stay in Application.OpenForms.
        /// </summary>
        [Fact]
        public void HelpShowsTheMainWindowsHelp()
        {
            TestEnvironment.OnUiThread(() =>
            {
                using (MainForm form = Open())
                {
                    Dialogs.Click(form, "buttonHelp");

                    Form help = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Fabrikam Systems Host Updater Help");
                    Assert.Contains("Pause", help.Controls[0].Text);
                    help.Close();
                }
            });
        }

        /// <summary>
        /// Pumps the window's messages until done says so.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            // The condition is tested before each pump, so a condition that already holds returns
            // at once. Otherwise messages are pumped every 20 ms so the form's handlers can run,
            // and the Assert fails the test once 60 seconds have passed.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < end);
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void RunShowsProgressAndClosingLeavesTheTaskToComeBackPaused()
        {
            TestEnvironment.OnUiThread(() =>
            {
                // The form is not in a using block because the test closes it itself while the
                // task is still running.
                MainForm form = Open(WizardTests.StoredTask(TestEnvironment.Gateway(), "{}", "30"));
                // This reference is taken before LoadTasks reloads the list, so the object that
                // was actually running can still be watched at the end.
                UHSTask task = UHSTaskManager.Instance.tasks_.Single();
                TaskList(form).Items[0].Selected = true;
                Dialogs.Click(form, "buttonRun");
                // The progress column must report the end of pass 1 with one host left before the
                // form is closed mid-run.
                WaitFor(() => Column(form, 4)[0].StartsWith("Pass 1 complete, 1 Hosts left to visit"));
                Assert.Equal("running", Column(form, 1)[0]);

                form.Close();
                // Closing must already have stored the paused status, since these assertions read
                // the database through a fresh LoadTasks.
                UHSTaskManager.Instance.LoadTasks();

                Assert.Equal(UHSTaskStatus.paused, UHSTaskManager.Instance.tasks_.Single().TaskStatus);
                WaitFor(() => task.TaskStatus == UHSTaskStatus.paused);
            });
        }
    }
}
