/*
 * Shows a read-only summary of one UHSTask in a fixed dialog. The constructor blanks the labels
 * that are filled in later and stores the task. On Load, the form fills in the task details,
 * rechecks the Gateway connection when its state is unknown, names the task's selected groups
 * while connected, and counts hosts by status. The details link opens TaskSummaryGroupsForm only
 * while the Gateway status is 0 and its current station reports connected.
 */
using ProxySDKv10;
using System;
using System.Linq;
using System.Windows.Forms;

namespace UpdateHostSettings
{
    public partial class TaskSummaryForm : Form
    {
        /// <summary>
        /// Task being summarized, set once in the constructor and read by both the Load handler and
        /// the link handler.
        /// </summary>
        private UHSTask task_;

        public TaskSummaryForm(UHSTask Task)
        {
            InitializeComponent();
            InitControls();

            task_ = Task;
        }

        /// <summary>
        /// Clears the designer placeholder text of the labels that Load computes, so they show
        /// empty rather than their control names.
        /// </summary>
        private void InitControls()
        {
            labelGatewayStatus.Text = "";
            labelGroups.Text = "";
            labelTaskSteps.Text = "";
            labelSuccessHosts.Text = "";
            labelFailedHosts.Text = "";
            labelInitHosts.Text = "";
            labelTotalHosts.Text = "";
        }

        /// <summary>
        /// This is an async void event handler, so the code after the VerifyTask await resumes on
        /// the UI thread later, and the labels below may fill in after the form is already visible.
        /// </summary>
        private async void TaskSummaryForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
            labelName.Text = task_.TaskDescription;
            labelLastUpdate.Text = task_.TaskUpdate.ToString();
            labelStatus.Text = task_.TaskStatus.ToString();
            labelStation.Text = task_.TaskGatewayStation;

            // The protocol string holds a protocol and a port separated by '|'. For example,
            // "X|80" shows as "X on 80", and a value without '|' shows unchanged.
            string[] parts = task_.TaskGatewayProtocolAndPort.Split('|');
            string labelstr = parts[0];
            if (parts.Count() > 1)
            {
                labelstr += " on " + parts[1];
            }

            labelProtocol.Text = labelstr;
            labelPrompt.Text = ( task_.TaskGatewayPrompt == UHSTaskConnectAs.LoggedInUser ? 
                "Current logged-in user" : task_.TaskGatewayUsername );
            // A status of 0 means connected and -1 means unknown. Any other value is shown through
            // ConvertHresultToErrorString as an error code.
            int reshr = task_.TaskGatewayStatus;
            string groupnames = "";

            // isConnected doesn't update, unless we access an attribute on the object.
            if (reshr == 0)
            {
                try
                {
                    var dummy = task_.TaskPrxGW.controlID;
                }
                catch (Exception)
                {
                    // A read that throws is treated as a closed connection, so the verify step
                    // below runs.
                    reshr = -1;
                }
            }

            if (reshr == -1)
            {
                // If connection is closed, verify and attempt connection before showing groups.
                this.UseWaitCursor = true;
                await task_.VerifyTask(true);
                this.UseWaitCursor = false; 
                // The status is read again after verification, so the group names below reflect
                // any reconnection.
                reshr = task_.TaskGatewayStatus;
            }

            // This check runs after verification, which may have changed the task status, and it
            // replaces the plain status text with the status plus its error message.
            if (task_.TaskStatus == UHSTaskStatus.error &&
                task_.TaskStatusErrorMessage != "")
            {
                labelStatus.Text = task_.TaskStatus.ToString() + ", " + task_.TaskStatusErrorMessage;
            }

            if (reshr == 0)
            {
                var s = task_.TaskPrxGW.getAllGroups();
                foreach (IProxyGWGroup group in s)
                {
                    // Only supported group types whose IDs are in the task's group ID list are
                    // named, joined with ", ".
                    if (UHSHelpers.IsSupportedGroupType(group.GroupType) &&
                        task_.TaskGroupIds.Find(g => g == group.groupID) != null)
                    {
                        if (groupnames.Length > 0)
                        {
                            groupnames += ", ";
                        }
                        groupnames += group.groupName;
                    }
                }
            }
            else
            {
                // No connection to Gateway for this task: group IDs are known, but not their names.
                groupnames = string.Format("{0} groups (by ID)", task_.TaskGroupIds.Count);
            }

            labelGatewayStatus.Text = reshr == -1 ? "Unknown" :
                 reshr == 0 ? task_.TaskGatewayStatusDescription() : 
                 UHSHelpers.ConvertHresultToErrorString(reshr);

            // Long lists are cut to their first 120 characters plus "...". For example, a
            // 150-character list shows 120 characters, and the details link gives the full view.
            if (groupnames.Length < 120)
            {
                labelGroups.Text = groupnames;
            }
            else 
            {
                labelGroups.Text = groupnames.Substring(0, 120) + "...";
            }

            string steps = "";
            // Steps are numbered from 1, one per line. For example, two steps give "1. A" and "2.
            // B".
            for (var i = 0; i < task_.TaskSteps.Count; ++i)
            {
                var step = task_.TaskSteps[i];
                if (steps.Length > 0)
                {
                    steps += "\n";
                }
                steps += string.Format("{0}. {1}", (i + 1), step.TaskType.ToString());
            }
            labelTaskSteps.Text = steps;

            labelSuccessHosts.Text = task_.TaskHosts.Where(pr => pr.Value.TaskStatus == UHSTaskHostStatus.complete).Count().ToString();
            // A host counts as failed when its status is ordered below complete in the enum and is
            // neither not-yet-attempted nor unsupported-platform. Each count is computed
            // independently, so the counts add up to Total only if every status falls into exactly
            // one of them.
            labelFailedHosts.Text = task_.TaskHosts.Where(pr => pr.Value.TaskStatus < UHSTaskHostStatus.complete &&
                     pr.Value.TaskStatus != UHSTaskHostStatus.notyetattempted &&
                     pr.Value.TaskStatus != UHSTaskHostStatus.unsupportedplatform).Count().ToString();
            labelUpToDateHosts.Text = task_.TaskHosts.Where(pr => pr.Value.TaskStatus == UHSTaskHostStatus.uptodate).Count().ToString();
            labelUnsupportedHosts.Text = task_.TaskHosts.Where(pr => pr.Value.TaskStatus == UHSTaskHostStatus.unsupportedplatform).Count().ToString();
            labelInitHosts.Text = task_.TaskHosts.Where(pr => pr.Value.TaskStatus == UHSTaskHostStatus.notyetattempted).Count().ToString();
            labelTotalHosts.Text = task_.TaskHosts.Count.ToString();
        }

        private void labelMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The groups dialog reads live Gateway groups, so it opens only when the status is 0
            // and the current station exists and reports connected. The dialog is disposed once it
            // closes.
            if (task_.TaskGatewayStatus == 0 && task_.TaskPrxGW.currentStation != null && task_.TaskPrxGW.currentStation.isConnected != 0)
            {
                TaskSummaryGroupsForm frm = new TaskSummaryGroupsForm();
                frm.LoadGroups(task_);
                frm.ShowDialog();
                frm.Dispose();
            }
            else
            {
                MessageBox.Show("No connection to Gateway for Task, unable to show groups.", Text, MessageBoxButtons.OK);
            }
        }
    }
}
