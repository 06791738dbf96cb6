/*
 * Runs a modal wizard that edits a UHSTask: five page panels share one spot on the form, and
 * GotoPanel shows and enables only one of them at a time. Next and Back are dispatched on
 * currentPanelID_ to per-page handlers, and each page's EnabledChanged handler fills its controls
 * from working_. The page order is name and type, then gateway, then groups, then the MSI page for
 * install types and the JSON page for settings types. All edits go into working_, which is built
 * from the caller's task. The caller's task is changed only on Finish, through
 * task_.Copy(working_), and only after the gateway page has awaited VerifyTask with a Success
 * status so that groups can be loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using ProxySDKv10; // Used for PROXYLib references (IProxyGW*)
using System.Threading.Tasks;
using Proxy.Log;

namespace UpdateHostSettings
{
    public partial class EditTaskForm : Form
    {
        /// <summary>
        /// Identifies the wizard pages; it keys panelMap_ and selects the handler in
        /// buttonNext_Click and buttonBack_Click.
        /// </summary>
        private enum PanelID
        {
            panelIDTaskName,
            panelIDGateway,
            panelIDGroups,
            panelIDStepMsi,
            panelIDStepJson
        };
        /// <summary>
        /// Holds the latest progress message from verification even when the task is nominal,
        /// whereas lastMessage_ is blanked in that case; the gateway warning prompt builds its text
        /// from this field.
        /// </summary>
        public string LastMessage = "";

        /// <summary>
        /// task_ is the caller's task and is written only on Finish; working_ is the copy that
        /// every page reads and writes, so Cancel leaves task_ as it was.
        /// </summary>
        private UpdateHostSettings.UHSTask task_ = null,
            working_ = null;
        /// <summary>
        /// Message shown in the status label of each page when it is entered; it is empty when the
        /// last verification was nominal.
        /// </summary>
        string lastMessage_ = "";
        /// <summary>
        /// Set once the user has accepted, or been spared, the non-nominal gateway warning; any
        /// edit to a gateway field clears it so the warning is shown again.
        /// </summary>
        private bool warningShown_ = false;
        /// <summary>
        /// Page currently shown; Next and Back dispatch on it, so GotoPanel must be the only place
        /// that changes it.
        /// </summary>
        private PanelID currentPanelID_;
        /// <summary>
        /// True only while GotoPanel shows a page. Mono's Windows Forms disables the owner form
        /// through Enabled while a message box or file dialog is open and enables it again after,
        /// which raises EnabledChanged on the shown page too; the page handlers fill a page only
        /// when this is set, so closing a dialog leaves the entries as they were typed.
        /// </summary>
        private bool showingPage_;
        /// <summary>
        /// Maps each page ID to its panel so that GotoPanel can show one page and hide and disable
        /// all the others in a single loop.
        /// </summary>
        private Dictionary<PanelID, System.Windows.Forms.Panel> panelMap_;

        /// <summary>
        /// Copies the task into working_, derives the task type from the existing steps, and builds
        /// the page map; no page is shown until the Load event.
        /// </summary>
        public EditTaskForm(UpdateHostSettings.UHSTask Task)
        {
            InitializeComponent();
            InitControls();
            task_ = Task;
            working_ = new UHSTask(task_);

            // Worked cases: one applyjson step gives type applyjson, one installUpgrade step gives
            // installUpgrade, and any two steps give both; with zero steps the type is left as it
            // is and is later set by the type radio buttons.
            if (working_.TaskSteps != null && working_.TaskSteps.Count > 0)
            {
                // Set TaskType according to steps, because a) we won't be asking for Task type and b) this way
                // we can change or fix misconfigured steps (i.e. early version of tool only supported single step)
                if (working_.TaskSteps.Count == 1 &&
                    working_.TaskSteps[0].TaskType == UHSTaskStepType.applyjson)
                {
                    working_.TaskType = UHSTaskType.applyjson;
                }
                else if (working_.TaskSteps.Count == 1 &&
                    working_.TaskSteps[0].TaskType == UHSTaskStepType.installUpgrade)
                {
                    working_.TaskType = UHSTaskType.installUpgrade;
                }
                else if (working_.TaskSteps.Count == 2)
                {
                    // With two steps the step types are not checked; the rest of the form expects
                    // step 0 to be the install step and the last step to be the JSON step.
                    working_.TaskType = UHSTaskType.both;
                }
            }

            // Set this after loading UHSTask as we change visibility of certain panels depending on task type.            
            panelMap_ = new Dictionary<PanelID, Panel>();
            panelMap_[PanelID.panelIDTaskName] = panelTaskName;
            panelMap_[PanelID.panelIDGateway] = panelGateway;
            panelMap_[PanelID.panelIDGroups] = panelGroups;
            panelMap_[PanelID.panelIDStepMsi] = panelStepMsi;
            panelMap_[PanelID.panelIDStepJson] = panelStepJson;
            this.LastMessage = "";
            lastMessage_ = "";
            // A task that is already verified starts with the warning marked as shown, so
            // re-editing it does not ask again unless a gateway field is changed.
            warningShown_ = task_.TaskStatus == UHSTaskStatus.verified;
        }

        private void InitControls()
        {
        }

        /// <summary>
        /// Fills the flat group list used for gateways that are not V10, with one entry per
        /// supported group type. An entry starts checked when its groupID is already in
        /// TaskGroupIds, and numgroups counts every entry added.
        /// </summary>
        private void PopulateListView(ProxySDKv10.IProxyGWGroups groups, ref int numgroups)
        {
            foreach (ProxySDKv10.IProxyGWGroup group in groups)
            {
                if (UHSHelpers.IsSupportedGroupType(group.GroupType))
                {
                    int i = this.checkedListBoxGroups.Items.Add( new GroupWrapper(group) );
                    // Ticks the new item when its ID is already stored in the task, so that
                    // reopening a task keeps the selection made earlier.
                    checkedListBoxGroups.SetItemChecked(i, working_.TaskGroupIds.
                        Find(g => g == group.groupID) != null);
                    ++numgroups;
                }
            }
        }

        /// <summary>
        /// Linear scan that tells whether any group in the collection has the given ID;
        /// PopulateTreeView calls it once per group, so the cost grows with the square of the group
        /// count.
        /// </summary>
        private bool IsGroupInList(ProxySDKv10.IProxyGWGroups groups, string parent)
        {
            foreach(var g in groups)
            {
                if(((ProxySDKv10.IProxyGWGroup)g).groupID == parent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the V10 tree recursively. At each level only groups whose parent is not in that
        /// same collection are added, which places a group under its parent node rather than also
        /// at the top. Example: if getAllGroups returns A and its child B, then B is skipped at the
        /// top because A is in the list, and it is added when the recursion walks A.getGroups().
        /// </summary>
        private void PopulateTreeView(ProxySDKv10.IProxyGWGroups groups, TreeNodeCollection parent, ref int numgroups)
        {
            foreach (ProxySDKv10.IProxyGWGroup group in groups)
            {
                if (UHSHelpers.IsSupportedGroupType(group.GroupType) && !IsGroupInList(groups, group.parentGroupID))
                {
                    TreeNode tn = new TreeNode(group.groupName);
                    tn.Tag = group;
                    tn.Checked = working_.TaskGroupIds.Find(g => g == group.groupID) != null;
                    parent.Add(tn);
                    ++numgroups;
                    // Children are added before Expand is called, so each node opens showing its
                    // whole subtree; numgroups is passed by ref so that it counts nodes at every
                    // depth.
                    PopulateTreeView(group.getGroups(), tn.Nodes, ref numgroups);
                    tn.Expand();
                }
            }
        }

        /// <summary>
        /// Rebuilds the group control from scratch each time the groups page is entered and returns
        /// the number of groups added. It returns 0 without querying the gateway when verification
        /// did not succeed or reported zero groups, and a result of 0 disables Next.
        /// </summary>
        private int LoadGroups()
        {
            // The tree and the list sit in the same spot; only one is made visible, chosen by
            // whether the gateway is V10.
            checkedListBoxGroups.Visible = !working_.IsV10;
            checkedListBoxGroups.Items.Clear();
            treeViewGroups.Visible = working_.IsV10;
            treeViewGroups.Nodes.Clear();
            int numGroups = 0;
            if (working_.TaskGatewayStatus == UHSTaskGWStatus.Success &&
                !working_.HasZeroGroupCount)
            {
                ProxySDKv10.IProxyGWGroups tmpGroups = working_.TaskPrxGW.getAllGroups();
                if (working_.IsV10)
                {
                    PopulateTreeView(tmpGroups, treeViewGroups.Nodes, ref numGroups);
                }
                else
                {
                    PopulateListView(tmpGroups, ref numGroups);
                }
            }
            return numGroups;
        }

        private void EditTaskForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
            this.ActiveControl = textBoxTaskName;
            buttonNext.Enabled = true;
            buttonBack.Enabled = false;

            // Panels start enabled, and EnabledChanged fires only on a real change. Disabling this
            // panel first makes the true value set in GotoPanel raise the event, so the first page
            // gets filled.
            panelTaskName.Enabled = false;
            GotoPanel(PanelID.panelIDTaskName);
        }

        /// <summary>
        /// Shows one page. Setting Enabled on the target raises its EnabledChanged handler, and
        /// that handler fills the page only while showingPage_ is true. The flag is cleared again
        /// as soon as the loop ends.
        /// </summary>
        private void GotoPanel(PanelID panelID)
        {
            currentPanelID_ = panelID;
            showingPage_ = true;
            foreach (KeyValuePair<PanelID, Panel> p in panelMap_)
            {
                // Every other panel is disabled as well as hidden, so the target panel's Enabled
                // flips from false to true on each visit and its fill handler runs every time.
                p.Value.Enabled = (p.Key == panelID);
                p.Value.Visible = (p.Key == panelID);
            }
            showingPage_ = false;
        }
        /// <summary>
        /// Also runs on Enter, because the designer makes this button the form's AcceptButton.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            switch (currentPanelID_)
            {
                case PanelID.panelIDTaskName:
                    panelTaskName_Next();
                    break;
                case PanelID.panelIDGateway:
                    panelGateway_Next();
                    break;
                case PanelID.panelIDGroups:
                    panelGroups_Next();
                    break;
                case PanelID.panelIDStepMsi:
                    panelStepMsi_Next();
                    break;
                case PanelID.panelIDStepJson:
                    panelStepJson_Next();
                    break;
            }
        }
        private void buttonBack_Click(object sender, EventArgs e)
        {
            switch (currentPanelID_)
            {
                case PanelID.panelIDTaskName:
                    panelTaskName_Back();
                    break;
                case PanelID.panelIDGateway:
                    panelGateway_Back();
                    break;
                case PanelID.panelIDGroups:
                    panelGroups_Back();
                    break;
                case PanelID.panelIDStepMsi:
                    panelStepMsi_Back();
                    break;
                case PanelID.panelIDStepJson:
                    panelStepJson_Back();
                    break;
            }
        }

        /// <summary>
        /// Checks the name against the empty case and against UHSDatabase.MAXTASKNAMELEN, then
        /// stores it. For a new task with no steps it creates the steps for the chosen type in the
        /// order install and then JSON, and moves to the gateway page.
        /// </summary>
        private void panelTaskName_Next()
        {
            string taskName = textBoxTaskName.Text.Trim();

            if (taskName.Length == 0)
            {
                MessageBox.Show(this, "Please enter a Task name.", this.Text);
                return;
            }
            if (taskName.Length > UHSDatabase.MAXTASKNAMELEN)
            {
                MessageBox.Show(this, string.Format("Please enter no more than {0} characters for Task name.", UHSDatabase.MAXTASKNAMELEN), this.Text);
                return;
            }

            if (taskName.Length > 0)
            {
                working_.TaskDescription = taskName;

                // Existing tasks already have steps, which the type radio handlers keep in line
                // with the type, so steps are only created here for a task that has none.
                if (working_.TaskSteps.Count == 0)
                {
                    if (working_.TaskType == UHSTaskType.installUpgrade ||
                        working_.TaskType == UHSTaskType.both)
                    {
                        working_.TaskSteps.Add(new UHSTaskStep(UHSTaskStepType.installUpgrade, textbox32BitImage.Text, textbox64BitImage.Text));
                    }

                    if (working_.TaskType == UHSTaskType.applyjson ||
                        working_.TaskType == UHSTaskType.both)
                    {
                        // A new JSON step starts with "{}" as its settings text, which is the
                        // no-change string described on the JSON page.
                        working_.TaskSteps.Add(new UHSTaskStep(UHSTaskStepType.applyjson, "", "{}"));
                    }
                }
                // Restores Cancel's closing result, which the gateway page clears while a
                // verification is running.
                buttonCancel.DialogResult = DialogResult.Cancel;
                buttonNext.Enabled = true;
                buttonBack.Enabled = true;
                GotoPanel(PanelID.panelIDGateway);
            }
        }

        private void panelTaskName_Back()
        {
        }

        /// <summary>
        /// Validates the gateway entries, stores them in working_, then awaits VerifyTask with the
        /// buttons locked. It moves on to the groups page only if the gateway status is Success and
        /// the user accepts any non-nominal warning. If verification fails, the page stays put and
        /// the progress label shows the reported message.
        /// </summary>
        private async void panelGateway_Next()
        {
            string station = textBoxStation.Text.Trim();
            string protocol = comboBoxProtocol.Text;
            string port = comboBoxPort.Text;
            string username = textBoxUsername.Text.Trim();
            UHSTaskConnectAs prompt;

            // An empty port or "<Standard>" adds nothing; any other text must parse to a number
            // from 1 to 65535.
            if (port.Length > 0 && port != "<Standard>")
            {
                int nPort;
                if (!int.TryParse(port, out nPort) || nPort < 1 || nPort > 65535)
                {
                    MessageBox.Show(this, "Please enter a valid port number between 1 and 65535.", this.Text);
                    return;
                }
                // Packs the port into the protocol string, so "TCP/IP" with port 2303 is stored as
                // "TCP/IP|2303"; panelGateway_EnabledChanged splits on the same '|'.
                protocol += "|" + port;
            }

            prompt = radioAccountSpecificUser.Checked ? UHSTaskConnectAs.SpecificUser : UHSTaskConnectAs.LoggedInUser;

            if (station.Length == 0)
            {
                MessageBox.Show(this, "Please enter a Gateway specifier.", this.Text);
                return;
            }
            if (station.Length > UHSDatabase.MAXTASKSTATIONLEN)
            {
                MessageBox.Show(this, string.Format("Please enter no more than {0} characters for Gateway specifier.", UHSDatabase.MAXTASKSTATIONLEN), this.Text);
                return;
            }
            if (prompt == UHSTaskConnectAs.SpecificUser && username.Length == 0)
            {
                MessageBox.Show(this, "Please enter a username.", this.Text);
                return;
            }

            // The port check runs before the specifier and username checks, so a bad port is
            // reported first even when other fields are also wrong.
            if (station.Length > 0 && protocol.Length > 0)
            {
                working_.TaskGatewayStation = station;
                working_.TaskGatewayProtocolAndPort = protocol;
                working_.TaskGatewayPrompt = prompt;
                working_.TaskGatewayUsername = username;

                // While verifying, Cancel must not close the form; clearing its DialogResult keeps
                // the dialog open, and the canceler added below disconnects the gateway instead.
                buttonCancel.DialogResult = DialogResult.None;
                buttonNext.Enabled = false;
                buttonBack.Enabled = false;

                // Progress callback: LastMessage always receives the raw message, while the label
                // and lastMessage_ receive it only when the task is not nominal.
                EventHandler<UHSTaskEventArgs> reporter = delegate (object sender, UHSTaskEventArgs t)
                {
                    LastMessage = t.Message;
                    lastMessage_ = labelVerifyProgress.Text = working_.IsNominal ? "" : t.Message;
                };
                // Disconnecting the gateway is how a Cancel click stops the verification that is
                // in progress.
                EventHandler canceler = delegate (object sender, EventArgs e)
                {
                    working_.TaskPrxGW.disconnect();
                };
                buttonCancel.Click += canceler;
                working_.TaskProgress += reporter;
                labelConnectAsNote.Visible = false;
                labelVerifyProgress.Visible = true;
                this.UseWaitCursor = true;
                // The await keeps the form responsive while the task is verified. Both the
                // handlers and the button states are undone afterwards in the reverse order, so
                // that Cancel closes the form again.
                await working_.VerifyTask(true);
                this.UseWaitCursor = false;
                labelConnectAsNote.Visible = true;
                working_.TaskProgress -= reporter;
                buttonCancel.Click -= canceler;
                buttonCancel.DialogResult = DialogResult.Cancel;
                buttonNext.Enabled = true;
                buttonBack.Enabled = true;

                // Verify may change username
                if (working_.TaskGatewayUsername != username)
                {
                    username = textBoxUsername.Text = working_.TaskGatewayUsername;
                }

                // Defaults to Yes so the page moves on with no prompt when the result is nominal
                // or the warning was already accepted.
                DialogResult yn = DialogResult.Yes;
                if (!working_.IsNominal && !warningShown_ && working_.TaskGatewayStatus == UHSTaskGWStatus.Success)
                {
                    string message = LastMessage + "\nDo you want to continue?";
                    yn = MessageBox.Show(this, message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                }
                if (working_.TaskGatewayStatus == UHSTaskGWStatus.Success &&
                    yn == DialogResult.Yes)
                {
                    // Marking the warning as shown means Back followed by Next does not ask again
                    // unless a gateway field changes.
                    warningShown_ = true;
                    buttonBack.Enabled = true;
                    GotoPanel(PanelID.panelIDGroups);
                }
            }
        }

        private void panelGateway_Back()
        {
            buttonBack.Enabled = false;
            GotoPanel(PanelID.panelIDTaskName);
        }

        /// <summary>
        /// Counts checked nodes at every depth and, when AddToTask is true, appends each checked
        /// node's groupID to TaskGroupIds. Example: a checked parent with two checked children
        /// gives 3.
        /// </summary>
        int CheckedGroups(TreeNodeCollection Nodes, bool AddToTask)
        {
            int checkedCount = 0;
            foreach (TreeNode tn in Nodes)
            {
                if (tn.Checked)
                {
                    ++checkedCount;
                    if (AddToTask)
                    {
                        working_.TaskGroupIds.
                            Add(((ProxySDKv10.IProxyGWGroup)tn.Tag).groupID);
                    }
                }

                // Recurses even under an unchecked node, so a checked child of an unchecked parent
                // is still counted.
                checkedCount += CheckedGroups(tn.Nodes, AddToTask);
            }
            return checkedCount;
        }

        /// <summary>
        /// Requires at least one group, replaces TaskGroupIds with the checked ones, and moves on
        /// to the first step's page.
        /// </summary>
        private void panelGroups_Next()
        {
            // Step 0 decides the next page: the MSI page for install and both, and the JSON page
            // for settings only.
            PanelID panel = working_.TaskSteps[0].TaskType == UHSTaskStepType.installUpgrade ? PanelID.panelIDStepMsi : PanelID.panelIDStepJson;
            if (working_.IsV10)
            {
                // Counts first without adding, so TaskGroupIds is not cleared when nothing is
                // checked and the message is shown instead.
                if (CheckedGroups(treeViewGroups.Nodes, false) > 0)
                {
                    working_.TaskGroupIds.Clear();
                    CheckedGroups(treeViewGroups.Nodes, true);
                    GotoPanel(panel);
                }
                else
                {
                    MessageBox.Show(this, "Please select one or more Gateway Groups", this.Text);
                }
            }
            else if (checkedListBoxGroups.CheckedItems.Count > 0)
            {
                working_.TaskGroupIds.Clear();
                foreach (GroupWrapper g in checkedListBoxGroups.CheckedItems)
                {
                    working_.TaskGroupIds.Add(g.group_.groupID);
                }
                GotoPanel(panel);
            }
            else MessageBox.Show(this, "Please select one or more Gateway Groups", this.Text);
        }

        private void panelGroups_Back()
        {
            GotoPanel(PanelID.panelIDGateway);
        }
        /// <summary>
        /// Each non-empty path must exist and must give a version from GetHostMsiVersion, where the
        /// boolean selects 64-bit. At least one path is needed. Both box texts are then stored in
        /// step 0, and the wizard either moves on to the JSON step or finishes.
        /// </summary>
        private void panelStepMsi_Next()
        {
            string msi32Image = textbox32BitImage.Text.Trim();
            // An empty path is allowed here; it means that platform gets no installer.
            if (msi32Image.Length > 0)
            {
                if (!File.Exists(msi32Image))
                {
                    MessageBox.Show(this, string.Format("32-bit Install Image file {0} does not exist or is inaccessible.", msi32Image), this.Text);
                    return;
                }
                string msiErrors = "";
                if (UHSTask.GetHostMsiVersion(msi32Image, false, ref msiErrors) == "")
                {
                    MessageBox.Show(this, string.Format("32-bit Install Image file {0} is invalid. {1}", msi32Image, msiErrors), this.Text);
                    return;
                }
            }
            string msi64Image = textbox64BitImage.Text.Trim();
            if (msi64Image.Length > 0)
            {
                if (!File.Exists(msi64Image))
                {
                    MessageBox.Show(this, string.Format("64-bit Install Image file {0} does not exist or is inaccessible.", msi64Image), this.Text);
                    return;
                }
                string msiErrors = "";
                if (UHSTask.GetHostMsiVersion(msi64Image, true, ref msiErrors) == "")
                {
                    MessageBox.Show(this, string.Format("64-bit Install Image file {0} is invalid. {1}", msi64Image, msiErrors), this.Text);
                    return;
                }
            }
            // Checked after the per-file tests, so a single bad path is reported before this
            // message.
            if (msi32Image.Length == 0 && msi64Image.Length == 0)
            {
                MessageBox.Show(this, string.Format("Please specify at least one 32-bit or 64-bit Host Install Image (.MSI file)."), this.Text);
                return;
            }
            // Step 0 holds the 32-bit path in TaskData and the 64-bit path in TaskLongData;
            // panelStepMsi_EnabledChanged reads them back from the same fields.
            working_.TaskSteps[0].TaskData = textbox32BitImage.Text;
            working_.TaskSteps[0].TaskLongData = textbox64BitImage.Text;

            // More than one step means the type is both, so the JSON step still has to be filled
            // in.
            if (working_.TaskSteps.Count > 1)
            {
                GotoPanel(PanelID.panelIDStepJson);
            }
            else
            {
                // Finish: copies the edits into the caller's task, resets its host results to an
                // empty dictionary, and sets DialogResult to OK, which closes the modal form.
                task_.Copy(working_);
                task_.TaskHosts = new Dictionary<string, UHSTaskHost>();
                DialogResult = DialogResult.OK;
            }
        }
        private void panelStepMsi_Back()
        {
            GotoPanel(PanelID.panelIDGroups);
        }

        /// <summary>
        /// Parses the text to catch syntax errors before storing it in the last step and finishing.
        /// An empty box does nothing and shows no message.
        /// </summary>
        private void panelStepJson_Next()
        {
            if (textBoxJson.Text.Length > 0)
            {
                ProxyJsonPropertyBag jsonBag = new ProxyJsonPropertyBag();
                // Parse the JSON string to check for syntax errors
                string errors = "";
                try
                {
                    jsonBag.SetContentsAsJsonString(textBoxJson.Text, out errors);
                }
                catch(Exception ex)
                {
                    // A parse exception counts as a failure even when the out parameter is empty,
                    // because its message then becomes the error text.
                    if(errors.Length == 0)
                    {
                        // Use exception message when SetContentsAsJsonString didn't produce error details
                        errors = ex.Message;
                    }
                }
                // The null-conditional covers an errors value of null coming back from the parser.
                if(errors?.Length > 0)
                {
                    LogManager.PrxLog.WriteError("UHSTreeView::panelStepJson_Next error parsing JSON:");
                    LogManager.PrxLog.WriteError(errors);
                    MessageBox.Show(this, "Errors encountered parsing JSON:\n" + errors,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return;
                }
                // The JSON step is always the last one: index 0 for a settings-only task and index
                // 1 for both.
                int index = working_.TaskSteps.Count - 1;
                working_.TaskSteps[index].TaskLongData = textBoxJson.Text;
                task_.Copy(working_);
                task_.TaskHosts = new Dictionary<string, UHSTaskHost>();
                DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// For both, the page before JSON is the MSI page; for settings only, it is the groups
        /// page.
        /// </summary>
        private void panelStepJson_Back()
        {
            PanelID panel = working_.TaskSteps[0].TaskType == UHSTaskStepType.installUpgrade ? PanelID.panelIDStepMsi : PanelID.panelIDGroups;
            GotoPanel(panel);
        }

        /// <summary>
        /// Fills the name and the type radios from working_. Setting a radio that already matches
        /// TaskType is a no-op in its handler, so no prompt appears.
        /// </summary>
        private void panelTaskName_EnabledChanged(object sender, EventArgs e)
        {
            if (panelTaskName.Enabled && showingPage_)
            {
                textBoxTaskName.Text = working_.TaskDescription;
                if (working_.TaskSteps.Count > 0)
                {
                    radioTypeUpdate.Checked = working_.TaskType == UHSTaskType.applyjson;
                    radioTypeInstall.Checked = working_.TaskType == UHSTaskType.installUpgrade;
                    radioTypeBoth.Checked = working_.TaskType == UHSTaskType.both;
                }
                else
                {
                    // For a new task, checking Update runs radioTypeUpdate_CheckedChanged, which
                    // sets TaskType to applyjson with no prompt because there are no steps yet.
                    radioTypeUpdate.Checked = true;
                    radioTypeInstall.Checked = false;
                    radioTypeBoth.Checked = false;
                }
                textBoxTaskName.Focus();
                textBoxTaskName.Select();
            }
        }
        /// <summary>
        /// Refills the gateway fields from working_. Setting these controls raises their change
        /// handlers, which clear warningShown_, so the value is saved first and put back
        /// afterwards.
        /// </summary>
        private void panelGateway_EnabledChanged(object sender, EventArgs e)
        {
            if (panelGateway.Enabled && showingPage_)
            {
                bool wasShown = warningShown_;
                this.labelVerifyProgress.Text = lastMessage_;
                textBoxStation.Text = working_.TaskGatewayStation;
                // Example: "TCP/IP|2303" splits into protocol TCP/IP and port 2303, while an empty
                // string gives one empty part, so the page falls back to TCP/IP and "<Standard>".
                string[] ptpp = working_.TaskGatewayProtocolAndPort.Split('|');
                comboBoxProtocol.Text = ptpp[0].Length > 0 ? ptpp[0] : "TCP/IP";
                comboBoxPort.Text = ptpp.Count() > 1 ? ptpp[1] : "<Standard>";
                radioAccountDefault.Checked = working_.TaskGatewayPrompt == UHSTaskConnectAs.LoggedInUser;
                radioAccountSpecificUser.Checked = working_.TaskGatewayPrompt == UHSTaskConnectAs.SpecificUser;
                textBoxUsername.Text = working_.TaskGatewayUsername;
                buttonNext.Enabled = true;
                warningShown_ = wasShown;
            }
        }
        /// <summary>
        /// Reloads the groups from the gateway each time this page is entered, ticking the IDs held
        /// in working_.
        /// </summary>
        private void panelGroups_EnabledChanged(object sender, EventArgs e)
        {
            if (panelGroups.Enabled && showingPage_)
            {
                labelLastMessageGroups.Text = lastMessage_;
                int numGroups = LoadGroups();
                buttonNext.Text = "Next >";
                // Next stays disabled for a limited administrator or when no groups were loaded.
                buttonNext.Enabled = !working_.IsLimitedAdmin && numGroups > 0;
            }
        }
        /// <summary>
        /// Loads the last step's JSON text and labels Next as Finish, since this is always the
        /// final page.
        /// </summary>
        private void panelStepJson_EnabledChanged(object sender, EventArgs e)
        {
            if (panelStepJson.Enabled && showingPage_)
            {
                labelLastMessageJson.Text = lastMessage_;
                int index = working_.TaskSteps.Count - 1;
                textBoxJson.Text = working_.TaskSteps[index].TaskLongData;
                buttonNext.Text = "Finish";
            }
        }
        /// <summary>
        /// Loads the image paths from step 0 and labels Next according to whether a JSON step
        /// follows.
        /// </summary>
        private void panelStepMsi_EnabledChanged(object sender, EventArgs e)
        {
            if (panelStepMsi.Enabled && showingPage_)
            {
                labelLastMessageMsi.Text = lastMessage_;
                if (working_.TaskSteps.Count > 0)
                {
                    // Assigning the same text would not raise TextChanged, so the handler is
                    // called directly to refresh the version label.
                    if (textbox32BitImage.Text == working_.TaskSteps[0].TaskData)
                    {
                        textbox32BitImage_TextChanged(null, null);
                    }
                    else
                    {
                        textbox32BitImage.Text = working_.TaskSteps[0].TaskData;
                    }
                    if (textbox64BitImage.Text == working_.TaskSteps[0].TaskLongData)
                    {
                        textbox64BitImage_TextChanged(null, null);
                    }
                    else
                    {
                        textbox64BitImage.Text = working_.TaskSteps[0].TaskLongData;
                    }
                }

                buttonNext.Text = working_.TaskSteps.Count > 1 ? "Next >" : "Finish";
            }
        }

        /// <summary>
        /// Each gateway field's change handler clears warningShown_ so that a changed connection is
        /// warned about again after verification.
        /// </summary>
        private void textBoxStation_TextChanged(object sender, EventArgs e)
        {
            warningShown_ = false;
        }

        private void comboBoxProtocol_SelectionChangeCommitted(object sender, EventArgs e)
        {
            warningShown_ = false;
        }

        private void comboBoxPort_TextUpdate(object sender, EventArgs e)
        {
            warningShown_ = false;
        }

        /// <summary>
        /// The username box is enabled only when a specific user is chosen.
        /// </summary>
        private void radioAccountDefault_CheckedChanged(object sender, EventArgs e)
        {
            warningShown_ = false;
            if (radioAccountDefault.Checked)
            {
                textBoxUsername.Enabled = false;
            }
        }

        private void radioAccountSpecificUser_CheckedChanged(object sender, EventArgs e)
        {
            warningShown_ = false;
            if (radioAccountSpecificUser.Checked)
            {
                textBoxUsername.Enabled = true;
            }
        }

        /// <summary>
        /// Only a real change clears the flag and CachedCredentials; setting the box to the stored
        /// username, as the gateway page does, keeps them.
        /// </summary>
        private void textBoxUsername_TextChanged(object sender, EventArgs e)
        {
            if (textBoxUsername.Text != working_.TaskGatewayUsername)
            {
                warningShown_ = false;
                working_.CachedCredentials = "";
            }
        }

        /// <summary>
        /// Loads a JSON file into the text box and saves its folder under "JsonDir", which sets the
        /// start folder of the next browse; with no saved folder it starts on the Desktop.
        /// </summary>
        private void buttonBrowseJson_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Filter = "json files (*.json)|*.json|txt files (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.CheckPathExists = true;
            string initialDir = MainForm.GetConfigValue("JsonDir");
            openFileDialog1.InitialDirectory = initialDir != "" ? initialDir : System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                MainForm.SetConfigValue("JsonDir", Path.GetDirectoryName(openFileDialog1.FileName));
                textBoxJson.Text = File.ReadAllText(openFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Disconnects any gateway connection so that none stays open once the dialog is cancelled.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (working_ != null && working_.TaskPrxGW != null)
            {
                working_.TaskPrxGW.disconnect();
            }
        }

        /// <summary>
        /// Closing by any route, including the title bar, also disconnects the gateway.
        /// </summary>
        private void EditTaskForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (working_ != null && working_.TaskPrxGW != null)
            {
                working_.TaskPrxGW.disconnect();
            }
        }

        /// <summary>
        /// Sets every descendant of the node to the given state, depth first.
        /// </summary>
        private void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            foreach (TreeNode tn in treeNode.Nodes)
            {
                tn.Checked = nodeChecked;
                if (tn.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the CheckAllChildsNodes method recursively.
                    this.CheckAllChildNodes(tn, nodeChecked);
                }
            }
        }

        private void treeViewGroups_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
        }

        /// <summary>
        /// Checking a node also checks or unchecks its whole subtree. Programmatic changes raise
        /// AfterCheck with TreeViewAction.Unknown, so the cascade from CheckAllChildNodes does not
        /// re-enter this handler's logic.
        /// </summary>
        private void treeViewGroups_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Unknown)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    CheckAllChildNodes(e.Node, e.Node.Checked);
                }
            }
        }

        /// <summary>
        /// Picks the 32-bit MSI and asks for confirmation when the name contains "-x64". If the
        /// 64-bit box is empty, it looks for a sibling with the "-x64" suffix, so "Host.msi" leads
        /// it to "Host-x64.msi".
        /// </summary>
        private void buttonBrowse32_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Filter = "Installer files (*.msi)|*.msi";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.CheckPathExists = true;
            string initialDir = MainForm.GetConfigValue("MsiDir"); 
            openFileDialog1.InitialDirectory = initialDir != "" ? initialDir : System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                string fileSpec = openFileDialog1.FileName.Trim();
                MainForm.SetConfigValue("MsiDir", Path.GetDirectoryName(fileSpec));
                string filename = Path.GetFileNameWithoutExtension(fileSpec);
                // The name is lowered before the test, so "-X64" also triggers the question.
                if(filename.ToLower().Contains("-x64") && MessageBox.Show(string.Format(
                    "Selected filename '{0}' looks like it might be a 64-bit image, are you sure you want to select this file for 32-bit installation?",
                    Path.GetFileName(fileSpec)), Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                textbox32BitImage.Text = fileSpec;
                if(textbox64BitImage.Text.Trim().Length == 0)
                {
                    // Check if there is a file matching 64-bit naming convention and select it for 64-bit installation
                    // if it does exist.
                    filename += "-x64" + Path.GetExtension(fileSpec);
                    string filepath = Path.Combine(Path.GetDirectoryName(fileSpec) , filename);
                    if(File.Exists(filepath))
                    {
                        textbox64BitImage.Text = filepath;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the 64-bit MSI and asks for confirmation when the name lacks "-x64". If the 32-bit
        /// box is empty and the name ends in "-x64", it strips the suffix to find the partner, so
        /// "Host-x64.msi" leads it to "Host.msi".
        /// </summary>
        private void buttonBrowse64_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Filter = "Installer files (*.msi)|*.msi";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.CheckPathExists = true;
            string initialDir = MainForm.GetConfigValue("MsiDir");
            openFileDialog1.InitialDirectory = initialDir != "" ? initialDir : System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                string fileSpec = openFileDialog1.FileName.Trim();
                MainForm.SetConfigValue("MsiDir", Path.GetDirectoryName(fileSpec));
                string filename = Path.GetFileNameWithoutExtension(fileSpec);
                if (!filename.ToLower().Contains("-x64") && MessageBox.Show(string.Format(
                    "Selected filename '{0}' doesn't look like it is a 64-bit image, are you sure you want to select this file for 64-bit installation?",
                    Path.GetFileName(fileSpec)), Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                textbox64BitImage.Text = fileSpec;
                // Uses EndsWith rather than the Contains test above, so a name with "-x64" in its
                // middle is accepted without a prompt but gets no 32-bit partner.
                if(textbox32BitImage.Text.Trim().Length == 0 && filename.ToLower().EndsWith("-x64"))
                {
                    filename = filename.Substring(0, filename.Length - "-x64".Length) + Path.GetExtension(fileSpec);
                    string filepath = Path.Combine(Path.GetDirectoryName(fileSpec), filename);
                    if (File.Exists(filepath))
                    {
                        textbox32BitImage.Text = filepath;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the MSI version under the 32-bit box, the reader's error text, or a placeholder;
        /// an empty box clears the label.
        /// </summary>
        private void textbox32BitImage_TextChanged(object sender, EventArgs e)
        {
            string msi32Image = textbox32BitImage.Text.Trim();

            if (File.Exists(msi32Image))
            {
                string msiErrors = "";
                string msiVersion = UpdateHostSettings.UHSTask.GetHostMsiVersion(msi32Image, false, ref msiErrors);
                if(msiVersion == null || msiVersion.Length == 0)
                {
                    label32BitVersion.Text = msiErrors.Length == 0 ? "<not a valid install image>" : msiErrors;
                }
                else label32BitVersion.Text = string.Format("Version: {0}", msiVersion);
            }
            else if(msi32Image.Length == 0)
            {
                label32BitVersion.Text = "";
            }
            else label32BitVersion.Text = "<Invalid file name or file not found>";
        }

        /// <summary>
        /// Same as the 32-bit handler but reads the file as a 64-bit image for the 64-bit label.
        /// </summary>
        private void textbox64BitImage_TextChanged(object sender, EventArgs e)
        {
            string msi64Image = textbox64BitImage.Text.Trim();

            if (File.Exists(msi64Image))
            {
                string msiErrors = "";
                string msiVersion = UpdateHostSettings.UHSTask.GetHostMsiVersion(msi64Image, true, ref msiErrors);
                if (msiVersion == null || msiVersion.Length == 0)
                {
                    label64BitVersion.Text = msiErrors.Length == 0 ? "<not a valid install image>" : msiErrors;
                }
                else label64BitVersion.Text = string.Format("Version: {0}", msiVersion);
            }
            else if(msi64Image.Length == 0)
            {
                label64BitVersion.Text = "";
            }
            else label64BitVersion.Text = "<Invalid file name or file not found>";
        }

        /// <summary>
        /// Switches the task to settings only. Steps are ordered install first and JSON last, so
        /// switching from both drops step 0, while switching from install replaces the steps with a
        /// single "{}" JSON step.
        /// </summary>
        private void radioTypeUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if(radioTypeUpdate.Checked && working_.TaskType != UHSTaskType.applyjson)
            {
                // When the user declines, clicking the radio for the current type puts the
                // selection back; that radio's handler does nothing because TaskType still matches
                // it.
                if(working_.TaskSteps?.Count > 0 && MessageBox.Show("Changing Task type may result in loss of data, do you want to proceed?", Text,
                    MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    if(working_.TaskType == UHSTaskType.installUpgrade)
                    {
                        radioTypeInstall.PerformClick();
                    }
                    else if(working_.TaskType == UHSTaskType.both)
                    {
                        radioTypeBoth.PerformClick();
                    }
                    return;
                }
                if(working_.TaskType == UHSTaskType.installUpgrade)
                {
                    if(working_.TaskSteps?.Count > 0)
                    {
                        working_.TaskSteps.Clear();
                        working_.TaskSteps.Add(new UHSTaskStep(UHSTaskStepType.applyjson, "", "{}"));
                    }
                }
                else if(working_.TaskType == UHSTaskType.both)
                {
                    if(working_.TaskSteps?.Count == 2)
                    {
                        working_.TaskSteps.RemoveAt(0);
                    }
                }
                working_.TaskType = UHSTaskType.applyjson;
            }
        }

        /// <summary>
        /// Switches the task to install only: from settings it replaces the steps with one empty
        /// install step, and from both it drops the JSON step at index 1. A declined prompt reverts
        /// the radio in the same way as the Update handler.
        /// </summary>
        private void radioTypeInstall_CheckedChanged(object sender, EventArgs e)
        {
            if (radioTypeInstall.Checked && working_.TaskType != UHSTaskType.installUpgrade)
            {
                if(working_.TaskSteps?.Count > 0 && MessageBox.Show("Changing Task type may result in loss of data, do you want to proceed?", Text,
                    MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    if (working_.TaskType == UHSTaskType.applyjson)
                    {
                        radioTypeUpdate.PerformClick();
                    }
                    else if (working_.TaskType == UHSTaskType.both)
                    {
                        radioTypeBoth.PerformClick();
                    }
                    return;
                }
                if (working_.TaskType == UHSTaskType.applyjson)
                {
                    if (working_.TaskSteps?.Count > 0)
                    {
                        working_.TaskSteps.Clear();
                        working_.TaskSteps.Add(new UHSTaskStep(UHSTaskStepType.installUpgrade, "", ""));
                    }
                }
                else if (working_.TaskType == UHSTaskType.both)
                {
                    if (working_.TaskSteps?.Count == 2)
                    {
                        working_.TaskSteps.RemoveAt(1);
                    }
                }
                working_.TaskType = UHSTaskType.installUpgrade;
            }
        }

        /// <summary>
        /// Switches the task to both with no prompt, since no data is lost: it inserts an empty
        /// install step before a JSON step, or appends a "{}" JSON step after an install step.
        /// </summary>
        private void radioTypeBoth_CheckedChanged(object sender, EventArgs e)
        {
            if (radioTypeBoth.Checked && working_.TaskType != UHSTaskType.both)
            {
                if(working_.TaskType == UHSTaskType.applyjson)
                {
                    if (working_.TaskSteps?.Count > 0)
                    {
                        working_.TaskSteps.Insert(0, new UHSTaskStep(UHSTaskStepType.installUpgrade, "", ""));
                    }
                }
                else if (working_.TaskType == UHSTaskType.installUpgrade)
                {
                    if (working_.TaskSteps?.Count > 0)
                    {
                        working_.TaskSteps.Add(new UHSTaskStep(UHSTaskStepType.applyjson, "", "{}"));
                    }
                }
                working_.TaskType = UHSTaskType.both;
            }
        }
        private void buttonTaskHelp_Click(object sender, EventArgs e)
        {
            MainForm.ShowHelp(Text);
        }

        /// <summary>
        /// F1 opens the same help as the Help button, and returning true keeps the key from
        /// reaching the focused control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                MainForm.ShowHelp(Text);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
