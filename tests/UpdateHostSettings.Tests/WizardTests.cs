/*
 * Drives MainForm and its wizard and summary dialogs on the UI thread through Dialogs, which
 * handles each modal form with a queued step and records the message boxes shown. The tests then
 * check both UHSTaskManager's task list and the rows written over ODBC to the Tasks, TaskSteps,
 * TaskHosts and TaskStats tables. Rows is the shared query helper, Gateway fills and submits the
 * gateway page, and Showing is used as a condition on a page's state. StoredTask builds a verified
 * applyjson task to preload. Each test queues its dialog steps before clicking the main-form
 * button that opens the wizard, and asserts only after that click returns.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using UpdateHostSettings;
using Xunit;
using static UpdateHostSettings.Tests.Dialogs;

namespace UpdateHostSettings.Tests
{
    public class WizardTests
    {
        /// <summary>
        /// Opens a new connection per call and returns every row as an array of strings, one per
        /// column, in select order. ODBC binds "?" placeholders by position, so the single taskId
        /// value fills the only "?" in the SQL. A DBNull field becomes an empty string through
        /// ToString.
        /// </summary>
        public static List<string[]> Rows(string sql, string taskId)
        {
            List<string[]> rows = new List<string[]>();
            using (OdbcConnection connection = new OdbcConnection(TestEnvironment.ConnectionString))
            {
                connection.Open();
                OdbcCommand command = new OdbcCommand(sql, connection);
                command.Parameters.Add("TaskId", OdbcType.Text).Value = taskId;
                using (OdbcDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetValue(i).ToString()).ToArray());
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Sets the port through the combo box's Text, so typed values outside the list, such as
        /// "70000", reach the wizard's validation.
        /// </summary>
        private static void Gateway(Form wizard, string station, string port, string username)
        {
            Find<TextBox>(wizard, "textBoxStation").Text = station;
            Find<ComboBox>(wizard, "comboBoxPort").Text = port;
            Find<TextBox>(wizard, "textBoxUsername").Text = username;
            Click(wizard, "buttonNext");
        }

        /// <summary>
        /// True only when the panel is visible and Next is enabled, so a step can test that the
        /// wizard has moved to that page and will take input.
        /// </summary>
        private static bool Showing(Form wizard, string panel)
        {
            return Find<Panel>(wizard, panel).Visible && Find<Button>(wizard, "buttonNext").Enabled;
        }

        /// <summary>
        /// The task is not saved here; tests hand it to MainFormTests.Open. With no groups given it
        /// gets "10" and "11". Its single applyjson step has empty TaskData and keeps the JSON in
        /// TaskLongData.
        /// </summary>
        public static UHSTask StoredTask(string gateway, string json = "{\"ShowBugPanel\": 0}", params string[] groups)
        {
            UHSTask task = new UHSTask("Sales settings", gateway, "TCP/IP|2303") { TaskGatewayUsername = "admin", TaskStatus = UHSTaskStatus.verified };
            task.TaskGroupIds.AddRange(groups.Length > 0 ? groups : new[] { "10", "11" });
            task.TaskSteps.Add(new UHSTaskStep(UHSTaskStepType.applyjson, "", json));
            return task;
        }

        [Fact]
        public void NewSettingsTaskIsVerifiedAndStoredUnderAUniqueName()
        {
            TestEnvironment.OnUiThread(() =>
            {
                string gateway = TestEnvironment.Gateway();
                List<string> groupNames = null;
                bool childChecked = false;
                string typedJson = null;
                // The preloaded task already uses the name "Sales settings". The same typed name
                // is therefore expected to be stored as "Sales settings (1)".
                using (MainForm form = MainFormTests.Open(new UHSTask("Sales settings", gateway, "TCP/IP")))
                using (Dialogs dialogs = new Dialogs())
                {
                    dialogs.Then(f =>
                    {
                        Find<TextBox>(f, "textBoxTaskName").Text = "Sales settings";
                        Click(f, "buttonNext");
                    })
                    .Then(f => Gateway(f, gateway, "2303", "admin"))
                    .Then(f => Showing(f, "panelGroups"))
                    .Then(f =>
                    {
                        TreeView tree = Find<TreeView>(f, "treeViewGroups");
                        groupNames = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
                        // Next is clicked before any group is checked, to produce the first
                        // message, "Please select one or more Gateway Groups".
                        Click(f, "buttonNext");
                        TreeNode sales = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Sales");
                        sales.Checked = true;
                        // Calls the protected OnAfterCheck through reflection with
                        // TreeViewAction.ByMouse, so the wizard handles the check as a user
                        // action. The child node's state is read straight afterwards.
                        typeof(TreeView).GetMethod("OnAfterCheck", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new TreeViewEventArgs(sales, TreeViewAction.ByMouse) });
                        childChecked = sales.Nodes[0].Checked;
                        Click(f, "buttonNext");
                    })
                    .Then(f =>
                    {
                        // Malformed JSON must raise the parse message and stay in the box, as
                        // typedJson shows. Only the valid text that follows lets the wizard
                        // finish.
                        Find<TextBox>(f, "textBoxJson").Text = "{\"a\": }";
                        Click(f, "buttonNext");
                        typedJson = Find<TextBox>(f, "textBoxJson").Text;
                        Find<TextBox>(f, "textBoxJson").Text = "{\"ShowBugPanel\": 0}";
                        Click(f, "buttonNext");
                    });
                    Click(form, "buttonNew");

                    Assert.Equal(new[] { "Managed Hosts", "Sales", "Accounting", "Lab" }, groupNames);
                    Assert.True(childChecked);
                    Assert.Equal("Please select one or more Gateway Groups", dialogs.Messages[0]);
                    Assert.StartsWith("Errors encountered parsing JSON:\nInvalid object passed in", dialogs.Messages[1]);
                    // Exactly two message boxes: any other refusal during the run would raise this
                    // count.
                    Assert.Equal(2, dialogs.Messages.Count);
                    Assert.Equal("{\"a\": }", typedJson);
                    UHSTask task = UHSTaskManager.Instance.tasks_.Last();
                    Assert.Equal("Sales settings (1)", task.TaskDescription);
                    Assert.Equal(UHSTaskStatus.verified, task.TaskStatus);
                    // Item 0 is the preloaded task, so the new task is expected at item 1 with its
                    // unique name and status text.
                    Assert.Equal(new[] { "Sales settings (1)", "verified" }, MainFormTests.TaskList(form).Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(2).Select(s => s.Text));
                    // In this row the verified status is stored as "1", and protocol and port are
                    // stored as one "TCP/IP|2303" string.
                    Assert.Equal(new[] { task.TaskId, "1", "Sales settings (1)", gateway, "TCP/IP|2303", "1", "admin" }, Rows("SELECT TaskId, TaskStatus, Description, GatewayStation, GatewayProtocolAndPort, GatewayPrompt2, GatewayUsername FROM Tasks WHERE TaskId = ?", task.TaskId).Single());
                    // The group IDs are stored as a single comma-separated string.
                    Assert.Equal("10,11", Rows("SELECT TaskGroups FROM Tasks WHERE TaskId = ?", task.TaskId).Single()[0]);
                    // The applyjson step is stored with type "1", an empty TaskData and the JSON
                    // in TaskLongData.
                    Assert.Equal(new[] { "1", "", "{\"ShowBugPanel\": 0}" }, Rows("SELECT TaskType, TaskData, TaskLongData FROM TaskSteps WHERE TaskId = ?", task.TaskId).Single());
                }
            });
        }

        [Fact]
        public void WrongEntriesKeepTheWizardOnItsPage()
        {
            TestEnvironment.OnUiThread(() =>
            {
                string gateway = TestEnvironment.Gateway();
                string verifyMessage = null;
                string[] typed = null;
                using (MainForm form = MainFormTests.Open())
                using (Dialogs dialogs = new Dialogs())
                {
                    dialogs.Then(f =>
                    {
                        // Each wrong entry below is expected to raise exactly one message, in the
                        // order checked at the end. Next on an empty name gives the name message;
                        // then an empty station, an empty username and port 70000 each give their
                        // own. An empty port with a username is not refused on its own.
                        Click(f, "buttonNext");
                        Find<TextBox>(f, "textBoxTaskName").Text = "Refusals";
                        Click(f, "buttonNext");
                        Gateway(f, "", "", "admin");
                        Gateway(f, gateway, "", "");
                        Gateway(f, gateway, "70000", "admin");
                        // Read after the refusals to show that a rejected page keeps what was
                        // typed.
                        typed = new[] { "textBoxStation", "comboBoxPort", "textBoxUsername" }.Select(n => Find<Control>(f, n).Text).ToArray();
                        // An empty port with a station and username passes validation, so this
                        // attempt reaches verification and fails on the unknown gateway.
                        Gateway(f, "nosuchgateway", "", "admin");
                    })
                    .Then(f => Showing(f, "panelGateway"))
                    .Then(f =>
                    {
                        Label progress = Find<Label>(f, "labelVerifyProgress");
                        // Reads the progress label only while it is visible, so a hidden label is
                        // recorded as "(hidden)" and fails the assertion.
                        verifyMessage = progress.Visible ? progress.Text : "(hidden)";
                        Click(f, "buttonCancel");
                    });
                    Click(form, "buttonNew");

                    Assert.Equal(new[] { "Please enter a Task name.", "Please enter a Gateway specifier.", "Please enter a username.", "Please enter a valid port number between 1 and 65535." }, dialogs.Messages);
                    Assert.Equal(new[] { gateway, "70000", "admin" }, typed);
                    Assert.Equal("Task failed: The gateway could not be found. (0x80072AF9)", verifyMessage);
                    // Cancelling after a failed verify leaves no task in the manager.
                    Assert.Empty(UHSTaskManager.Instance.tasks_);
                }
            });
        }

        [Fact]
        public void EditStoresTheChangedJsonAndCancelLeavesTheTask()
        {
            TestEnvironment.OnUiThread(() =>
            {
                UHSTask task = StoredTask(TestEnvironment.Gateway());
                using (MainForm form = MainFormTests.Open(task))
                using (Dialogs dialogs = new Dialogs())
                {
                    // The selection picks the task that Edit opens.
                    MainFormTests.TaskList(form).Items[0].Selected = true;
                    // The first edit keeps the name and checks that the gateway page shows the
                    // stored username. It then passes the groups page and changes only the JSON.
                    dialogs.Then(f => Click(f, "buttonNext"))
                        .Then(f => Showing(f, "panelGateway") && Find<TextBox>(f, "textBoxUsername").Text == "admin")
                        .Then(f => Click(f, "buttonNext"))
                        .Then(f => Showing(f, "panelGroups"))
                        .Then(f => Click(f, "buttonNext"))
                        .Then(f =>
                        {
                            Find<TextBox>(f, "textBoxJson").Text = "{\"ShowBugPanel\": 1}";
                            Click(f, "buttonNext");
                        });
                    Click(form, "buttonEdit");
                    // The second edit renames the task but then sets DialogResult to Cancel. The
                    // assertions expect the name to stay "Sales settings" in memory and in the
                    // database.
                    dialogs.Then(f =>
                    {
                        Find<TextBox>(f, "textBoxTaskName").Text = "Renamed";
                        Click(f, "buttonNext");
                        f.DialogResult = DialogResult.Cancel;
                    });
                    Click(form, "buttonEdit");

                    UHSTask edited = UHSTaskManager.Instance.tasks_.Single();
                    Assert.Equal("{\"ShowBugPanel\": 1}", edited.TaskSteps.Single().TaskLongData);
                    Assert.Equal("Sales settings", edited.TaskDescription);
                    Assert.Equal(new[] { "Sales settings", "{\"ShowBugPanel\": 1}" }, Rows("SELECT t.Description, s.TaskLongData FROM Tasks t, TaskSteps s WHERE t.TaskId = s.TaskId AND t.TaskId = ?", task.TaskId).Single());
                }
            });
        }

        [Fact]
        public void DeleteRemovesTheTaskFromAllItsTables()
        {
            TestEnvironment.OnUiThread(() =>
            {
                UHSTask task = StoredTask(TestEnvironment.Gateway());
                using (MainForm form = MainFormTests.Open(task))
                using (Dialogs dialogs = new Dialogs { Answer = DialogResult.Yes })
                {
                    // Gives the task a stats row and a host row and saves it, so every table
                    // checked below held rows for the task before the delete.
                    task.RecordStat("Test", "row");
                    task.TaskHosts.Add("w=1001", new UHSTaskHost("w=1001", "SALES-01", "sales-01", 0, DateTime.Now));
                    UHSTaskManager.Instance.SaveTask(task);
                    MainFormTests.TaskList(form).Items[0].Selected = true;

                    Click(form, "buttonDelete");

                    Assert.Equal("Delete Task 'Sales settings'?", dialogs.Messages.Single());
                    Assert.Empty(MainFormTests.TaskList(form).Items);
                    foreach (string table in new[] { "Tasks", "TaskSteps", "TaskHosts", "TaskStats" })
                    {
                        Assert.Empty(Rows("SELECT * FROM " + table + " WHERE TaskId = ?", task.TaskId));
                    }
                }
            });
        }

        [Fact]
        public void SummaryShowsTheTaskAndItsGroups()
        {
            TestEnvironment.OnUiThread(() =>
            {
                // Groups 10 and 20 are expected to show as "Sales, Accounting". The three hosts,
                // with status 0, E_HOSTSETTINGS_NOWRITE and E_HOST_NOT_SUPPORTED, are expected to
                // count as one success, one failure and one unsupported, out of three in total.
                UHSTask task = StoredTask(TestEnvironment.Gateway(), "{}", "10", "20");
                task.TaskHosts.Add("w=1001", new UHSTaskHost("w=1001", "SALES-01", "sales-01", 0, DateTime.Now) { TaskStatus = 0 });
                task.TaskHosts.Add("w=1003", new UHSTaskHost("w=1003", "ACCT-01", "acct-01", 0, DateTime.Now) { TaskStatus = (int)UHSErrors.E_HOSTSETTINGS_NOWRITE });
                task.TaskHosts.Add("w=1004", new UHSTaskHost("w=1004", "ACCT-02", "acct-02", 0, DateTime.Now) { TaskStatus = (int)UHSErrors.E_HOST_NOT_SUPPORTED });
                Dictionary<string, string> labels = null;
                List<string> checkedGroups = null;
                int loadedGroups = 0;
                using (MainForm form = MainFormTests.Open(task))
                using (Dialogs dialogs = new Dialogs())
                {
                    MainFormTests.TaskList(form).Items[0].Selected = true;
                    // The first step is a condition: the groups label must be filled before the
                    // labels are read.
                    dialogs.Then(f => Find<Label>(f, "labelGroups").Text != "")
                        .Then(f =>
                        {
                            labels = new[] { "labelName", "labelStatus", "labelStation", "labelProtocol", "labelPrompt", "labelGroups", "labelTaskSteps", "labelSuccessHosts", "labelFailedHosts", "labelUnsupportedHosts", "labelInitHosts", "labelTotalHosts" }
                                .ToDictionary(n => n, n => Find<Label>(f, n).Text);
                            LinkLabel more = Find<LinkLabel>(f, "labelMore");
                            // The link click is posted with BeginInvoke instead of run inline, so
                            // this step returns before the groups form opens from the message
                            // loop.
                            f.BeginInvoke(new Action(() => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                                .Invoke(more, new object[] { new LinkLabelLinkClickedEventArgs(null) })));
                        })
                        .Then(f =>
                        {
                            // Returns false for any form that is not the groups form, so only that
                            // form's tree is read.
                            if (!(f is TaskSummaryGroupsForm))
                            {
                                return false;
                            }
                            checkedGroups = Find<TreeView>(f, "treeViewGroups").Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(n => n.Text).ToList();
                            // Calls LoadGroups again on the open form with the stored task; it is
                            // expected to return 5.
                            loadedGroups = ((TaskSummaryGroupsForm)f).LoadGroups(UHSTaskManager.Instance.tasks_.Single());
                            f.Close();
                            return true;
                        })
                        .Then(f => f.Close());
                    Click(form, "buttonSummary");
                }

                Assert.Equal("Sales settings", labels["labelName"]);
                Assert.Equal("verified", labels["labelStatus"]);
                Assert.Equal("TCP/IP on 2303", labels["labelProtocol"]);
                Assert.Equal("admin", labels["labelPrompt"]);
                Assert.Equal("Sales, Accounting", labels["labelGroups"]);
                Assert.Equal("1. applyjson", labels["labelTaskSteps"]);
                Assert.Equal(new[] { "1", "1", "1", "0", "3" }, new[] { labels["labelSuccessHosts"], labels["labelFailedHosts"], labels["labelUnsupportedHosts"], labels["labelInitHosts"], labels["labelTotalHosts"] });
                Assert.Equal(new[] { "Sales", "Accounting" }, checkedGroups);
                Assert.Equal(5, loadedGroups);
            });
        }
    }
}
