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

        private static string[] Column(MainForm form, int column)
        {
            return TaskList(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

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

                    MethodInfo click = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    click.Invoke(TaskList(form), new object[] { new ColumnClickEventArgs(2) });
                    Assert.Equal(new[] { "gw-a", "gw-b" }, Column(form, 2));
                    click.Invoke(TaskList(form), new object[] { new ColumnClickEventArgs(2) });
                    Assert.Equal(new[] { "gw-b", "gw-a" }, Column(form, 2));
                }
            });
        }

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
    }
}
