/*
 * Keeps a ListView in step with the tasks held by UHSTaskManager.Instance and turns the buttons,
 * double-click and F1 into actions on the one selected task. ShowTask is the only code that
 * creates or refreshes a row, and it finds the row by task reference. Load must initialize the
 * database before any task is loaded. Closing aborts and saves running tasks before UnloadTasks.
 * The static members also give other code access to the Configuration table and to sections of
 * Help.txt.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace UpdateHostSettings
{
    /// <summary>
    /// The task list and its commands. Each list item's Tag is its UHSTask.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Also serves as the window title, and ShowHelp(Text) uses that title as the topic, so
        /// Help.txt needs a heading of the form "[" + this value + "]".
        /// </summary>
        public static string brandedname_ = $"{BrandInfoManaged.Resource1.ProductName} Host Updater";

        /// <summary>
        /// Holds the current sort column and direction, which listViewTasks_ColumnClick changes.
        /// </summary>
        private ListViewColumnSorter sorter_ = new ListViewColumnSorter();

        public MainForm()
        {
            InitializeComponent();
            Text = brandedname_;
            // Can only come after InitializeComponent, because listViewTasks is created there.
            listViewTasks.ListViewItemSorter = sorter_;
        }

        /// <summary>
        /// Returns the value stored under name in the Configuration table, or "" when there is none.
        /// </summary>
        public static string GetConfigValue(string name)
        {
            // Every call opens its own connection, and the using block closes it even when the
            // query throws.
            using (OdbcConnection connectionTemp = new OdbcConnection(UHSDatabase.Instance.ConnectionString))
            {
                connectionTemp.Open();
                OdbcCommand commandTemp = new OdbcCommand("SELECT ConfigValue FROM Configuration WHERE ConfigName = ?", connectionTemp);
                // ODBC parameters are matched to the ? marks by position, so the name given here
                // is only a label.
                commandTemp.Parameters.Add("ConfigName", OdbcType.Text).Value = name;
                object value = commandTemp.ExecuteScalar();
                // ExecuteScalar gives null when no row matches and DBNull when the stored value is
                // NULL, so callers cannot tell either case from a stored "".
                return value == null || value is DBNull ? "" : value.ToString();
            }
        }

        public static void SetConfigValue(string name, string value)
        {
            using (OdbcConnection connectionTemp = new OdbcConnection(UHSDatabase.Instance.ConnectionString))
            {
                connectionTemp.Open();
                OdbcCommand commandTemp = new OdbcCommand("UPDATE Configuration SET ConfigValue = ? WHERE ConfigName = ?", connectionTemp);
                commandTemp.Parameters.Add("ConfigValue", OdbcType.Text).Value = value;
                commandTemp.Parameters.Add("ConfigName", OdbcType.Text).Value = name;
                // ExecuteNonQuery returns the number of rows changed, and 0 means no row has this
                // name yet, so one is inserted.
                if (commandTemp.ExecuteNonQuery() == 0)
                {
                    // Lists ConfigValue before ConfigName so that the two parameters already on
                    // the command, in the same order, fill the INSERT.
                    commandTemp.CommandText = "INSERT INTO Configuration (ConfigValue, ConfigName) VALUES (?, ?)";
                    commandTemp.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Shows the section of Help.txt, beside the program, whose heading is the window title topic.
        /// </summary>
        public static void ShowHelp(string topic)
        {
            // If Help.txt is missing, this throws, and this method does not catch it.
            string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help.txt"));
            // Example: for lines "[A]", "x", "y", "[B]", the topic "A" gives "x" and "y" joined by
            // a newline. The heading must match exactly, and an unknown topic gives an empty
            // window.
            string text = string.Join(Environment.NewLine, lines.SkipWhile(l => l != "[" + topic + "]").Skip(1).TakeWhile(l => !l.StartsWith("[")));
            Form help = new Form { Text = topic + " Help", Width = 760, Height = 420, StartPosition = FormStartPosition.CenterScreen };
            TextBox view = new TextBox { Text = text.Trim(), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            help.Controls.Add(view);
            help.Show();
            // Clears any selection and puts the caret at the start of the text.
            view.Select(0, 0);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            if (!UHSDatabase.Instance.Initialize())
            {
                // FormClosing still runs after this, before any task is loaded, which is why it
                // tolerates a null task list.
                Close();
                return;
            }
            UHSTaskManager.Instance.LoadTasks();
            foreach (UHSTask task in UHSTaskManager.Instance.tasks_)
            {
                // An empty message leaves the Progress column blank.
                ShowTask(task, "");
            }
        }

        /// <summary>
        /// Adds or refreshes the task's row; a null message keeps the last one shown.
        /// </summary>
        private void ShowTask(UHSTask task, string message)
        {
            // Tag == task compares references, so a task is found only when it is the same
            // instance; a copy would get a second row.
            ListViewItem item = listViewTasks.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag == task);
            if (item == null)
            {
                // Five strings give the item's own text plus four subitems, indexed 0 to 4 to
                // match the Task, Status, Gateway, Last Update and Progress columns.
                item = new ListViewItem(new string[5]) { Tag = task };
                listViewTasks.Items.Add(item);
            }
            item.SubItems[0].Text = task.TaskDescription;
            item.SubItems[1].Text = task.TaskStatus.ToString();
            item.SubItems[2].Text = task.TaskGatewayStation;
            item.SubItems[3].Text = task.TaskUpdate.ToString();
            // An empty string still clears the column; only null keeps the old text.
            if (message != null)
            {
                item.SubItems[4].Text = message;
            }
        }

        private UHSTask SelectedTask
        {
            // MultiSelect is off, so there is at most one selected item, and callers treat null as
            // "do nothing".
            get { return listViewTasks.SelectedItems.Count > 0 ? (UHSTask)listViewTasks.SelectedItems[0].Tag : null; }
        }

        private void listViewTasks_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Example: clicking the same column gives ascending, then descending, then ascending
            // again; clicking a different column always starts at ascending.
            if (e.Column == sorter_.SortColumn && sorter_.Order == SortOrder.Ascending)
            {
                sorter_.Order = SortOrder.Descending;
            }
            else
            {
                sorter_.SortColumn = e.Column;
                sorter_.Order = SortOrder.Ascending;
            }
            listViewTasks.Sort();
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            // The task reaches the manager only if the dialog returns OK, so Cancel discards it.
            UHSTask task = new UHSTask("", "", "");
            using (EditTaskForm form = new EditTaskForm(task))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    UHSTaskManager.Instance.AddTask(task);
                    ShowTask(task, task.TaskStatusErrorMessage);
                }
            }
        }

        /// <summary>
        /// Also handles the list's DoubleClick, so sender may be the ListView rather than the
        /// button.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            UHSTask task = SelectedTask;
            if (task == null)
            {
                return;
            }
            using (EditTaskForm form = new EditTaskForm(task))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Set before SaveTask, so the stored record and the Last Update column both
                    // show the time of the edit.
                    task.TaskUpdate = DateTime.Now;
                    UHSTaskManager.Instance.SaveTask(task);
                    ShowTask(task, task.TaskStatusErrorMessage);
                }
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            UHSTask task = SelectedTask;
            if (task != null && MessageBox.Show(this, string.Format("Delete Task '{0}'?", task.TaskDescription), brandedname_, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                UHSTaskManager.Instance.DeleteTask(task);
                // The message box is modal, so the selected row is still the row of the task that
                // was just deleted.
                listViewTasks.Items.Remove(listViewTasks.SelectedItems[0]);
            }
        }

        /// <summary>
        /// Progress comes from the visiting threads too, so each line is shown through the UI thread.
        /// </summary>
        private async void buttonRun_Click(object sender, EventArgs e)
        {
            UHSTask task = SelectedTask;
            // Stops a second run of a task whose status is already running.
            if (task == null || task.TaskStatus == UHSTaskStatus.running)
            {
                return;
            }
            EventHandler<UHSTaskEventArgs> reporter = (s, t) =>
            {
                // BeginInvoke throws when the form has no window handle. Skipping the call then
                // lets progress that arrives after the form is destroyed be dropped.
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action(() => ShowTask(task, t.Message)));
                }
            };
            // Subscribed before the run starts so that no progress is missed.
            task.TaskProgress += reporter;
            ShowTask(task, "Running");
            // The await resumes on the UI thread, so the lines below run there.
            await task.RunTask();
            // Unsubscribing prevents reporters from piling up across repeated runs of the same
            // task.
            task.TaskProgress -= reporter;
            // Refreshes the status and update columns while keeping the last progress line.
            ShowTask(task, null);
        }

        private void buttonPause_Click(object sender, EventArgs e)
        {
            SelectedTask?.AbortTask();
        }

        private void buttonSummary_Click(object sender, EventArgs e)
        {
            UHSTask task = SelectedTask;
            if (task != null)
            {
                using (TaskSummaryForm form = new TaskSummaryForm(task))
                {
                    form.ShowDialog(this);
                }
                // Refreshes the row after the modal summary closes, keeping its progress text.
                ShowTask(task, null);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp(Text);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // ProcessCmdKey sees F1 whichever control has focus, and returning true stops further
            // handling of the key.
            if (keyData == Keys.F1)
            {
                ShowHelp(Text);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // tasks_ may be null when Load closed the form before LoadTasks, so an empty list is
            // used instead.
            foreach (UHSTask task in UHSTaskManager.Instance.tasks_ ?? new List<UHSTask>())
            {
                if (task.TaskStatus == UHSTaskStatus.running)
                {
                    task.AbortTask();
                    // Saved after the abort so that the stored status reflects the stop before the
                    // tasks are unloaded.
                    UHSTaskManager.Instance.SaveTask(task);
                }
            }
            UHSTaskManager.Instance.UnloadTasks();
        }
    }
}
