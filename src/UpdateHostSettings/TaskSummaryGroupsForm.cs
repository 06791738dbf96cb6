/*
 * Displays, read-only, which Gateway groups a task has selected. LoadGroups must be called before
 * ShowDialog. It shows a tree for V10 tasks and a flat checked list otherwise, clears both, and
 * fills the visible one from the Gateway's groups when the Gateway status is 0 and the group count
 * isn't zero. It returns how many supported groups it added. User check changes are undone in both
 * views.
 */
using ProxySDKv10;
using System.Windows.Forms;

namespace UpdateHostSettings
{
    public partial class TaskSummaryGroupsForm : Form
    {
        /// <summary>
        /// This is true only while PopulateListView adds items, so ItemCheck lets code-set checks
        /// through and reverts user clicks at other times.
        /// </summary>
        private bool loading_ = false;

        public TaskSummaryGroupsForm()
        {
            InitializeComponent();
        }

        private void PopulateListView(ProxySDKv10.IProxyGWGroups groups, UHSTask working, ref int numgroups)
        {
            loading_ = true;
            foreach (IProxyGWGroup group in groups)
            {
                if (UHSHelpers.IsSupportedGroupType(group.GroupType))
                {
                    GroupWrapper gw = new GroupWrapper(group);
                    int item = checkedListBoxGroups.Items.Add(gw);
                    // An item is checked when its group ID appears in the task's group ID list.
                    checkedListBoxGroups.SetItemChecked(item, working.TaskGroupIds.Find(g => g == group.groupID) != null);
                    numgroups += 1;
                }
            }

            loading_ = false;
        }

        /// <summary>
        /// Linear search of the same collection, used to tell whether a group's parent is also in
        /// that collection.
        /// </summary>
        private bool IsGroupInList(IProxyGWGroups groups, string parent)
        {
            foreach (var handle in groups)
            {
                IProxyGWGroup group = (IProxyGWGroup)handle;
                if (group.groupID == parent)
                {
                    return true;
                }
            }

            return false;
        }

        private void PopulateTreeView(ProxySDKv10.IProxyGWGroups groups, TreeNodeCollection parent, UHSTask working, ref int numgroups)
        {
            foreach (IProxyGWGroup group in groups)
            {
                // A group is placed at this level only if its parent is absent from this
                // collection, which makes it top-level there. Its children come recursively from
                // getGroups(). An unsupported group is skipped together with its whole subtree.
                if (UHSHelpers.IsSupportedGroupType(group.GroupType) && !IsGroupInList(groups, group.parentGroupID))
                {
                    TreeNode tn = new TreeNode(group.groupName);
                    tn.Tag = group;
                    tn.Checked = working.TaskGroupIds.Find(g => g == group.groupID) != null;
                    parent.Add(tn);
                    tn.ForeColor = System.Drawing.SystemColors.GrayText;
                    numgroups += 1;

                    PopulateTreeView(group.getGroups(), tn.Nodes, working, ref numgroups);
                    tn.Expand();
                }
            }
        }

        public int LoadGroups(UHSTask working)
        {
            checkedListBoxGroups.Visible = !working.IsV10;
            checkedListBoxGroups.Items.Clear();
            treeViewGroups.Visible = working.IsV10;
            treeViewGroups.Nodes.Clear();

            int numgroups = 0;
            if (working.TaskGatewayStatus == 0 && !working.HasZeroGroupCount)
            {
                IProxyGWGroups groups = working.TaskPrxGW.getAllGroups();
                if (working.IsV10)
                {
                    PopulateTreeView(groups, treeViewGroups.Nodes, working, ref numgroups);
                }
                else
                {
                    PopulateListView(groups, working, ref numgroups);
                }
            }

            // Returns 0 when nothing was loaded, for example when there is no Gateway connection.
            return numgroups;
        }

        private void treeViewGroups_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // The view is read-only: only checks set by code are allowed.
            if (e.Action != TreeViewAction.Unknown)
            {
                // Code that sets Checked raises BeforeCheck with TreeViewAction.Unknown, so the
                // checks made by PopulateTreeView pass while mouse and keyboard changes are
                // cancelled.
                e.Cancel = true;
                return;
            }
        }
        private void TaskSummaryGroupsForm_Load(object sender, System.EventArgs e)
        {
            CenterToParent();
        }

        private void checkedListBoxGroups_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!loading_)
            {
                // Restoring the current value cancels a user click, while during loading the value
                // from SetItemChecked is kept.
                e.NewValue = e.CurrentValue;
            }
        }
    }
}
