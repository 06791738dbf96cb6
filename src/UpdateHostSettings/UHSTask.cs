/*
 * Runs one host update task against a gateway. VerifyTask connects once, sharing a pending
 * connection between callers, and reads the gateway version, account category and group access
 * into the flags behind IsNominal and TaskGatewayStatusDescription; it also checks any installer
 * images. GetHosts gathers hosts from the task's groups into TaskHosts, keyed by host key.
 * VisitHosts then runs visits in parallel, with a limit, over hosts whose status still needs one,
 * in passes until none are left or the task aborts. The abort_ flag, abortEv_ and hostEv_ (set
 * from the gateway connection callback) are the state these loops and event handlers share.
 */
using ProxySDKv10;
using Proxy.Log;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace UpdateHostSettings
{
	public partial class UHSTask
	{
		/// <summary>
		/// Host statuses that end a host's visits: IsWorthVisiting rejects any host whose
		/// TaskStatus equals one of these codes. The static constructor fills it.
		/// </summary>
		private static int[] DontBother_;

		/// <summary>
		/// Bit mask of the connection property flags that TaskPrxGW_onActiveHostCtrlDataChanged
		/// reacts to. Flag changes with none of these bits set are ignored.
		/// </summary>
		private static int s_InterestingActiveHostCtrlConnectionProperties;

		/// <summary>
		/// Limits how many VisitHost calls run at once. VisitHosts creates it fresh on each run,
		/// with MaxVisitors slots.
		/// </summary>
		private SemaphoreSlim visit_;

		/// <summary>
		/// The connection task of a verification in progress, or null. It is read and written only
		/// under the lock on TaskPrxGW, so concurrent VerifyTask calls await one ConnectToGateway
		/// run instead of starting several.
		/// </summary>
		private Task<int> verify_;

		public string TaskId;

		public UHSTaskStatus TaskStatus;

		public string TaskDescription;

		public string TaskGatewayStation;

		public string TaskGatewayProtocolAndPort;

		public UHSTaskConnectAs TaskGatewayPrompt;

		public string TaskGatewayUsername;

		public DateTime TaskUpdate;

		public List<string> TaskGroupIds;

		public List<UHSTaskStep> TaskSteps;

		/// <summary>
		/// Hosts gathered from the task's groups, keyed by the gateway host key. The gateway
		/// callback matches entries whose key has the form "w=" plus workstation ID. GetHosts
		/// refreshes existing entries in place, so their TaskStatus survives a refresh.
		/// </summary>
		public Dictionary<string, UHSTaskHost> TaskHosts;

		/// <summary>
		/// 0 after a successful connection, -1 when the task could not be verified, and otherwise
		/// an HRESULT or other error code. Connection callbacks, GetHosts failures and VerifyTask
		/// all write it.
		/// </summary>
		public int TaskGatewayStatus;

		public UHSTaskType TaskType;

		public string TaskStatusErrorMessage;

		private ProxyGW prxgw_;

		/// <summary>
		/// Set once by AbortTask and polled by GetHosts and VisitHosts between steps. Nothing shown
		/// here resets it to false.
		/// </summary>
		private bool abort_;

		/// <summary>
		/// Signalled together with abort_, so that a VisitHosts wait between passes wakes at once
		/// instead of waiting out its timeout.
		/// </summary>
		private ManualResetEvent abortEv_;

		/// <summary>
		/// Auto-reset event that the connection callback sets when a host still worth visiting
		/// connects. One wake-up releases a single wait between passes, then the event resets
		/// itself.
		/// </summary>
		private AutoResetEvent hostEv_;

		private static string CREDENTIALS_ACCESS_TOKEN_FOLLOWS_NOPIPE;

		/// <summary>
		/// These four flags hold VerifyTask's findings. VerifyTask clears them before each new
		/// connection. IsNominal and TaskGatewayStatusDescription read them.
		/// </summary>
		private bool versionsupport_;

		private bool accountsupport_;

		private bool limitedadmin_;

		private bool zerogroupcount_;

		/// <summary>
		/// Lock object for every read and write of credentials_ through CachedCredentials.
		/// </summary>
		private object credentialsLock_;

		private SecureString credentials_;

		public bool IsV10
		{
			get;
			private set;
		}

		/// <summary>
		/// True only when the task is verified, the gateway version is supported, the account is in
		/// the system category, the account is not limited admin and at least one supported group
		/// is visible. If any one of these fails, the result is false.
		/// </summary>
		public bool IsNominal
		{
			get
			{
				if (TaskStatus == UHSTaskStatus.verified && versionsupport_ && accountsupport_ && !limitedadmin_)
				{
					return !zerogroupcount_;
				}
				return false;
			}
			private set
			{
			}
		}

		public bool IsLimitedAdmin
		{
			get
			{
				return limitedadmin_;
			}
			private set
			{
			}
		}

		public bool HasZeroGroupCount
		{
			get
			{
				return zerogroupcount_;
			}
			private set
			{
			}
		}

		/// <summary>
		/// P/Invoke bindings to the Windows Installer API. Each call returns 0 on success, and
		/// every handle these calls hand out must be released with MsiCloseHandle.
		/// </summary>
		[DllImport("msi.dll", CharSet=CharSet.Unicode, ExactSpelling=false)]
		public static extern uint MsiOpenDatabase(string szDatabasePath, IntPtr phPersist, out IntPtr phDatabase);

		[DllImport("msi.dll", CharSet=CharSet.Unicode, ExactSpelling=false)]
		public static extern uint MsiDatabaseOpenView(IntPtr hProduct, string szQuery, out IntPtr phView);

		[DllImport("msi.dll", CharSet=CharSet.Unicode, ExactSpelling=false)]
		public static extern uint MsiViewExecute(IntPtr hView, IntPtr hRecord);

		[DllImport("msi.dll", CharSet=CharSet.Unicode, ExactSpelling=false)]
		public static extern uint MsiViewFetch(IntPtr hView, out IntPtr hRecord);

		[DllImport("msi.dll", CharSet=CharSet.Unicode, ExactSpelling=false)]
		public static extern uint MsiRecordGetString(IntPtr hRecord, uint iField, [Out] StringBuilder szValueBuf, ref uint pchValueBuf);

		[DllImport("msi.dll", CharSet=CharSet.Unicode, ExactSpelling=false)]
		public static extern uint MsiViewClose(IntPtr hView);

		[DllImport("msi.dll", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern uint MsiCloseHandle(IntPtr hProduct);

		public event EventHandler<UHSTaskEventArgs> TaskProgress;

		/// <summary>
		/// Picks the number of concurrent visits from the processor count. For example, 6
		/// processors fall in the "&gt;= 4" band and give 10 visitors; 8 or more give 16; a single
		/// processor gives 1.
		/// </summary>
		private static int MaxVisitors()
		{
			int processorCount = Environment.ProcessorCount;
			if (processorCount >= 8)
			{
				return 16;
			}
			if (processorCount >= 4)
			{
				return 10;
			}
			if (processorCount >= 2)
			{
				return 4;
			}
			return 1;
		}

		/// <summary>
		/// A status of 0 and any status in DontBother_ both mean the host needs no further visit.
		/// Every other value, positive or negative, keeps the host in VisitHosts' queue.
		/// </summary>
		private static bool IsWorthVisiting(int HostStatus)
		{
			if (HostStatus == 0)
			{
				return false;
			}
			return !DontBother_.Any(e => e == HostStatus);
		}

		/// <summary>
		/// Runs the parameterless constructor first, then stores the gateway connection details.
		/// The account prompt defaults to SpecificUser.
		/// </summary>
		public UHSTask(string Description, string GatewayStation, string GatewayProtocolAndPort, UHSTaskConnectAs PromptForAccount = UHSTaskConnectAs.SpecificUser) : this()
		{
			this.TaskDescription = Description;
			this.TaskGatewayStation = GatewayStation;
			this.TaskGatewayProtocolAndPort = GatewayProtocolAndPort;
			this.TaskGatewayPrompt = PromptForAccount;
		}

		/// <summary>
		/// Builds a new task from the settings and step list of another task, through Copy.
		/// </summary>
		public UHSTask(UHSTask other) : this()
		{
			this.Copy(other);
		}

		/// <summary>
		/// Copies the settings, status flags and group IDs. Each step is copied through its own
		/// copy constructor. TaskId, TaskHosts, TaskGatewayStatus and the gateway object are not
		/// copied. credentials_ is the same SecureString instance in both tasks, so setting
		/// CachedCredentials on one changes the other.
		/// </summary>
		public void Copy(UHSTask other)
		{
			this.TaskType = other.TaskType;
			this.TaskDescription = other.TaskDescription;
			this.TaskGatewayStation = other.TaskGatewayStation;
			this.TaskGatewayProtocolAndPort = other.TaskGatewayProtocolAndPort;
			this.TaskGatewayPrompt = other.TaskGatewayPrompt;
			this.TaskGatewayUsername = other.TaskGatewayUsername;
			this.TaskStatus = other.TaskStatus;
			this.TaskGroupIds = new List<string>(other.TaskGroupIds);
			this.TaskSteps = new List<UHSTaskStep>();
			this.TaskSteps.Capacity = other.TaskSteps.Count;
			other.TaskSteps.ForEach((UHSTaskStep step) => this.TaskSteps.Add(new UHSTaskStep(step)));
			this.accountsupport_ = other.accountsupport_;
			this.limitedadmin_ = other.limitedadmin_;
			this.zerogroupcount_ = other.zerogroupcount_;
			this.versionsupport_ = other.versionsupport_;
			this.IsV10 = other.IsV10;
			this.credentials_ = other.credentials_;
		}

		/// <summary>
		/// Logs the statistic, then inserts one TaskStats row stamped with local time. Any database
		/// error is logged and swallowed, so a failed statistic never stops the task.
		/// </summary>
		public void RecordStat(string StatName, string StatValue)
		{
			string message = string.Format("RecordStat({0}, {1})", StatName, StatValue);
			LogManager.PrxLog.WriteInfo(message);
			using (OdbcConnection odbcConnection = new OdbcConnection(UHSDatabase.Instance.ConnectionString))
			{
				try
				{
					odbcConnection.Open();
					// ODBC binds "?" placeholders by position and not by name. The parameters must
					// therefore be added in the column order TaskId, StatName, StatValue,
					// StatTime.
					OdbcCommand odbcCommand = new OdbcCommand("INSERT into TaskStats (TaskId, StatName, StatValue, StatTime) VALUES (?, ?, ?, ?)", odbcConnection)
					{
						Parameters = { { "TaskId", OdbcType.Text } }
					};
					odbcCommand.Parameters["TaskId"].Value = this.TaskId;
					odbcCommand.Parameters.Add("StatName", OdbcType.Text);
					odbcCommand.Parameters["StatName"].Value = StatName;
					odbcCommand.Parameters.Add("StatValue", OdbcType.Text);
					odbcCommand.Parameters["StatValue"].Value = StatValue;
					odbcCommand.Parameters.Add("StatTime", OdbcType.DateTime);
					odbcCommand.Parameters["StatTime"].Value = DateTime.Now;
					odbcCommand.ExecuteNonQuery();
				}
				catch (Exception exception)
				{
					LogManager.PrxLog.WriteError("RecordStat error:");
					LogManager.PrxLog.WriteException(exception);
				}
			}
		}

		/// <summary>
		/// Copies the secure string into unmanaged memory to build a managed string. The finally
		/// block zeroes and frees the unmanaged copy even if the conversion throws; the plain
		/// string returned stays in managed memory.
		/// </summary>
		private string SecureStringToString(SecureString value)
		{
			IntPtr unmanaged = IntPtr.Zero;
			string plain;
			try
			{
				unmanaged = Marshal.SecureStringToGlobalAllocUnicode(value);
				plain = Marshal.PtrToStringUni(unmanaged);
			}
			finally
			{
				Marshal.ZeroFreeGlobalAllocUnicode(unmanaged);
			}
			return plain;
		}

		/// <summary>
		/// Adds or refreshes TaskHosts entries for one group. Visited is shared across all of
		/// GetHosts' calls, so a group ID that is listed twice, or that does not exist on the
		/// gateway, is processed at most once or skipped.
		/// </summary>
		private void RecursiveGetHostsForGroup(IProxyGWGroups Groups, string Groupid, SortedSet<string> Visited)
		{
			if (Groups.isItem(Groupid) != 0 && !Visited.Contains(Groupid))
			{
				Visited.Add(Groupid);
				IProxyGWHosts hosts = Groups.Item(Groupid).getHosts();
				// The abort check comes after the host list has been fetched, so an abort during
				// that fetch skips the merge.
				if (this.abort_)
				{
					return;
				}
				foreach (IProxyGWHost host in hosts)
				{
					// Hosts with the "internal" protocol or a negative transience are never added
					// to TaskHosts.
					if (host.protocol == "internal" || host.transience < 0)
					{
						continue;
					}
					if (!this.TaskHosts.ContainsKey(host.key))
					{
						// lastUpdate is cast straight to DateTime, so a host whose lastUpdate does
						// not convert throws. GetHosts then catches the error.
						UHSTaskHost newHost = new UHSTaskHost(host.key, host.stationName, host.address, host.lastStatus, (DateTime)host.lastUpdate);
						this.TaskHosts.Add(host.key, newHost);
					}
					else
					{
						// Existing entries keep their TaskStatus and visit state. Only the
						// gateway-side fields are refreshed.
						UHSTaskHost item = this.TaskHosts[host.key];
						item.StationName = host.stationName;
						item.NetworkAddress = host.address;
						item.LastStatus = host.lastStatus;
						item.LastUpdate = (DateTime)host.lastUpdate;
					}
				}
			}
		}

		/// <summary>
		/// Builds TaskHosts from every group ID in TaskGroupIds, with statistics recorded before
		/// and after. A failure is logged and its HResult stored in TaskGatewayStatus. The closing
		/// statistic is still written, with the hosts gathered so far.
		/// </summary>
		private void GetHosts()
		{
			this.RecordStat("GetHosts", string.Format("Start: {0} GroupIDs, {1} Hosts", this.TaskGroupIds.Count, this.TaskHosts.Count));
			try
			{
				// All groups are fetched once, and each task group ID is then looked up in that
				// one collection.
				IProxyGWGroups allGroups = this.TaskPrxGW.getAllGroups();
				if (this.abort_)
				{
					return;
				}
				SortedSet<string> visited = new SortedSet<string>();
				foreach (string taskGroupId in this.TaskGroupIds)
				{
					this.RecursiveGetHostsForGroup(allGroups, taskGroupId, visited);
					if (this.abort_)
					{
						break;
					}
				}
			}
			catch (Exception exception)
			{
				LogManager.PrxLog.WriteError("GetHosts error:");
				LogManager.PrxLog.WriteException(exception);
				this.TaskGatewayStatus = exception.HResult;
			}
			this.RecordStat("GetHosts", string.Format("Complete: {0} Hosts, {1} Status(-1), {2} Status(-2), {3} Status(0)", this.TaskHosts.Count, this.TaskHosts.Count(pr => pr.Value.TaskStatus == -1), this.TaskHosts.Count(pr => pr.Value.TaskStatus == -2), this.TaskHosts.Count(pr => pr.Value.TaskStatus == 0)));
		}

        /// <summary>
        /// Keeps the install report with the strictly latest timestamp; on a tie the first one seen
        /// stays. Reports dated at or before 1 January 1970 are never chosen. If no report
        /// qualifies, Host.TaskExtra is left unchanged.
        /// </summary>
        private void GetLatestInstallReport(ProxyHA prxha, UHSTaskHost Host)
        {
            IProxyHAHostReport latestReport = null;
            DateTime latestTime = new DateTime(1970, 1, 1);
            foreach (IProxyHAHostReport hostReport in prxha.getHostReports(ProxySDKv10.HostReportType.hostreportInstall))
            {
                DateTime reportTime = (DateTime)hostReport.dateTime;
                if (reportTime <= latestTime)
                {
                    continue;
                }
                latestReport = hostReport;
                latestTime = reportTime;
            }
            if (latestReport != null)
            {
                Host.TaskExtra = UHSHelpers.StripCRLF(latestReport.getContents());
            }
        }

        /// <summary>
        /// Masks platformID with 57344 and returns true only when the masked bits equal 40960. A
        /// masked value of 32768, any other value, or an exception while reading status all give
        /// false.
        /// </summary>
        private bool ComputeHostBitness(ProxyHA prxha)
        {
            bool is64bit = false;
            try
            {
                int platform = prxha.status.platformID;
                if ((platform & 57344) == 40960)
                {
                    is64bit = true;
                }
                else if ((platform & 57344) == 32768)
                {
                    is64bit = false;
                }
            }
            catch (Exception)
            {
            }
            return is64bit;
        }

        /// <summary>
        /// Reads one record field into a buffer of 1024 characters plus a terminator. Any nonzero
        /// return, such as a value too long for the buffer, gives null. Callers treat null as a
        /// field to skip.
        /// </summary>
        private static string GetRecordString(IntPtr hRecord, uint id)
        {
            uint size = 1024;
            StringBuilder stringBuilder = new StringBuilder((int)(size + 1));
            if (UHSTask.MsiRecordGetString(hRecord, id, stringBuilder, ref size) != 0)
            {
                return null;
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Scans the installer's Property table for four properties, matched case-insensitively,
        /// then validates them. It returns ProductVersion, or "" with errMsg set when the file
        /// can't be opened, the UpgradeCode differs from the fixed value, or the platform doesn't
        /// match the bitness asked for. If the checks pass but ProductVersion is absent, the result
        /// is "" and errMsg stays empty.
        /// </summary>
        public static string GetHostMsiVersion(string lpszFilename, bool bWant64Bit, ref string errMsg)
        {
            string upgradeCode = "";
            string platform = "";
            string productName = "";
            errMsg = "";
            IntPtr hDatabase = IntPtr.Zero;
            uint rc = UHSTask.MsiOpenDatabase(lpszFilename, IntPtr.Zero, out hDatabase);
            if (rc != 0)
            {
                errMsg = string.Format("Cannot open MSI file, error code = {0}", rc);
                return "";
            }
            string productVersion = "";
            IntPtr hView = IntPtr.Zero;
            rc = UHSTask.MsiDatabaseOpenView(hDatabase, "SELECT * FROM Property", out hView);
            if (rc == 0)
            {
                rc = UHSTask.MsiViewExecute(hView, IntPtr.Zero);
                if (rc == 0)
                {
                    IntPtr hRecord = IntPtr.Zero;
                    while (UHSTask.MsiViewFetch(hView, out hRecord) == 0)
                    {
                        string name = UHSTask.GetRecordString(hRecord, 1);
                        string value = UHSTask.GetRecordString(hRecord, 2);
                        // Each record handle is closed right after its two fields are read, before
                        // any continue, so every fetched record is released.
                        UHSTask.MsiCloseHandle(hRecord);
                        if (name == null || value == null)
                        {
                            continue;
                        }
                        if (string.Compare(name, "ProductVersion", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            productVersion = value;
                        }
                        else if (string.Compare(name, "UpgradeCode", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            upgradeCode = value;
                        }
                        else if (string.Compare(name, "AUTHOREDPLATFORM", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            platform = value;
                        }
                        else if (string.Compare(name, "ProductName", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            continue;
                        }
                        else
                        {
                            productName = value;
                        }
                    }
                    // The view is closed and its handle released before the database handle. The
                    // database handle is released even when opening the view failed.
                    UHSTask.MsiViewClose(hView);
                }
                UHSTask.MsiCloseHandle(hView);
            }
            UHSTask.MsiCloseHandle(hDatabase);
            if (upgradeCode.ToUpper() != "{EA621266-B692-11D4-8526-00A0243F43C0}")
            {
                errMsg = string.Format("This MSI is not a Host installer, product name is '{0}'", productName);
                return "";
            }
            // For a 32-bit request the platform must be "INTEL". For example, AUTHOREDPLATFORM
            // "Intel" passes this check, and the next condition returns the version because
            // bWant64Bit is false.
            if (!bWant64Bit && platform.ToUpper() != "INTEL")
            {
                errMsg = string.Format("Expected 32-bit installer for {0}, but MSI is wrong bitness/architecture.", productName);
                return "";
            }
            // For a 64-bit request only "AMD64" passes. For example, a value of "x64" or "Intel"
            // falls through to the 64-bit error message.
            if (!bWant64Bit || platform.ToUpper() == "AMD64")
            {
                return productVersion;
            }
            errMsg = string.Format("Expected 64-bit installer for {0}, but MSI is wrong bitness/architecture.", productName);
            return "";
        }

        /// <summary>
        /// Returns the first ProductVersion property of any MSI, with no UpgradeCode or platform
        /// check. Unlike GetHostMsiVersion, the name match here is case-sensitive. An open failure
        /// gives "" and an errMsg that names the file and the return code.
        /// </summary>
        public static string GetMsiVersion(string lpszFilename, ref string errMsg)
        {
            errMsg = "";
            IntPtr hDatabase = IntPtr.Zero;
            uint rc = UHSTask.MsiOpenDatabase(lpszFilename, IntPtr.Zero, out hDatabase);
            if (rc != 0)
            {
                errMsg = string.Format("GetMsiVersion({0}) cannot open MSI, rc = {1}", lpszFilename, rc);
                return "";
            }
            string productVersion = "";
            IntPtr hView = IntPtr.Zero;
            rc = UHSTask.MsiDatabaseOpenView(hDatabase, "SELECT * FROM Property", out hView);
            if (rc == 0)
            {
                rc = UHSTask.MsiViewExecute(hView, IntPtr.Zero);
                if (rc == 0)
                {
                    IntPtr hRecord = IntPtr.Zero;
                    while (UHSTask.MsiViewFetch(hView, out hRecord) == 0)
                    {
                        string name = UHSTask.GetRecordString(hRecord, 1);
                        string value = UHSTask.GetRecordString(hRecord, 2);
                        UHSTask.MsiCloseHandle(hRecord);
                        if (name == null || name != "ProductVersion")
                        {
                            continue;
                        }
                        productVersion = value;
                        break;
                    }
                    UHSTask.MsiViewClose(hView);
                }
                UHSTask.MsiCloseHandle(hView);
            }
            UHSTask.MsiCloseHandle(hDatabase);
            return productVersion;
        }

        /// <summary>
        /// For example, a 32-bit host with TaskData set gets TaskData. A 32-bit host with TaskData
        /// null falls back to TaskLongData. A 64-bit host always gets TaskLongData.
        /// </summary>
        private string SelectMsi(bool is64bit, UHSTaskStep step)
        {
            if (!is64bit && step.TaskData != null)
            {
                return step.TaskData;
            }
            return step.TaskLongData;
        }

        /// <summary>
        /// Runs visits in passes. Each pass starts VisitHost for every host worth visiting that has
        /// no visitor, within the semaphore limit, and waits for those visits to finish. If hosts
        /// remain, it waits up to five minutes for an abort or a host connection before the next
        /// pass. Passes repeat until nothing is left to visit or abort_ is set.
        /// </summary>
        private async Task VisitHosts()
        {
            int maxVisitors = UHSTask.MaxVisitors();
            // Initial and maximum count are equal, so each WaitAsync takes one of maxVisitors visit
            // slots. VisitHost is expected to release its slot when it finishes, because the drain
            // loop at the end waits for all of them.
            this.visit_ = new SemaphoreSlim(maxVisitors, maxVisitors);
            int visits = 0;
            int outerloops = 0;
            LogManager.PrxLog.WriteInfo("VisitHosts: starting, with {0} visitors", maxVisitors);
            this.RecordStat("VisitHosts", string.Format("Start: {0} Hosts, {1} Status(-1), {2} Status(-2), {3} Status(0)", this.TaskHosts.Count, this.TaskHosts.Count(pr => pr.Value.TaskStatus == -1), this.TaskHosts.Count(pr => pr.Value.TaskStatus == -2), this.TaskHosts.Count(pr => pr.Value.TaskStatus == 0)));
            // A lazy query: each Any, Count or foreach evaluates it again over TaskHosts, so
            // statuses changed by finished visits are seen without rebuilding the list.
            IEnumerable<KeyValuePair<string, UHSTaskHost>> toVisit = from pr in this.TaskHosts
                                                                     where UHSTask.IsWorthVisiting(pr.Value.TaskStatus)
                                                                     select pr;
            while (!this.abort_ && toVisit.Any())
            {
                LogManager.PrxLog.WriteInfo("VisitHosts: top of outer loop");
                List<Task> running = new List<Task>();
                foreach (KeyValuePair<string, UHSTaskHost> keyValuePair in from pr in toVisit
                                                                           where !pr.Value.HasVisitor
                                                                           select pr)
                {
                    LogManager.PrxLog.WriteInfo("VisitHosts: top of inner loop");
                    // Blocks the loop once maxVisitors visits are running, until one releases its
                    // slot.
                    await this.visit_.WaitAsync();
                    LogManager.PrxLog.WriteInfo("VisitHosts: inner loop acquired visit token");
                    visits++;
                    // keyValuePair is declared inside the foreach, so each lambda captures its own
                    // host and not the loop's last one.
                    Task task = Task.Run(() => this.VisitHost(keyValuePair.Value));
                    running.Add(task);
                    LogManager.PrxLog.WriteInfo("VisitHosts: inner loop added visitor");
                    if (this.abort_)
                    {
                        break;
                    }
                    // Completed tasks are pruned as the loop goes, so running only holds visits
                    // still running. Its count is what the progress message reports.
                    int removed = running.RemoveAll(t => t.IsCompleted);
                    LogManager.PrxLog.WriteInfo("VisitHosts: inner loop removed {0} completed visitor(s)", removed);
                }
                if (this.abort_)
                {
                    break;
                }
                // outerloops is incremented here, so the first pass is reported as Pass 1.
                TaskProgress?.Invoke(this, new UHSTaskEventArgs(string.Format("Pass {0}, waiting for {1} new update(s) to complete", ++outerloops, running.Count)));
                LogManager.PrxLog.WriteInfo("VisitHosts: bottom of outer loop awaiting {0} visitor(s)", running.Count);
                // Each completed task is removed after WhenAny returns. Progress is reported after
                // every completion until this pass's list is empty.
                while (running.Count > 0)
                {
                    await Task.WhenAny(running);
                    running.RemoveAll(t => t.IsCompleted);
                    TaskProgress?.Invoke(this, new UHSTaskEventArgs(string.Format("Pass {0}, waiting for {1} new update(s) to complete", outerloops, running.Count)));
                }
                toVisit = from pr in this.TaskHosts
                          where UHSTask.IsWorthVisiting(pr.Value.TaskStatus)
                          select pr;
                LogManager.PrxLog.WriteInfo("VisitHosts: bottom of outer loop found {0} Host(s) left to visit", toVisit.Count());
                if (toVisit.Any())
                {
                    TaskProgress?.Invoke(this, new UHSTaskEventArgs(string.Format("Pass {0} complete, {1} Hosts left to visit, waiting for an external event or {2} minute timeout", outerloops, toVisit.Count(), 5)));
                    LogManager.PrxLog.WriteInfo("VisitHosts: bottom of outer loop waiting for abort or new Host ctrl connection, up to {0} minutes", 5);
                    // WaitAny returns 0 for abortEv_, 1 for hostEv_, or WaitTimeout after 300000
                    // ms (5 minutes). Only an abort ends the loop; a host event or the timeout
                    // starts another pass.
                    if (await Task.Run(delegate
                    {
                        return WaitHandle.WaitAny(new WaitHandle[] { this.abortEv_, this.hostEv_ }, 300000);
                    }) == 0)
                    {
                        break;
                    }
                }
            }
            LogManager.PrxLog.WriteInfo("VisitHosts: exited outer loop");
            // Takes all maxVisitors slots back. This returns only after every visitor started above has
            // released its slot, so statistics and status are read after all visits have finished.
            int i = 0;
            while (i < maxVisitors)
            {
                await this.visit_.WaitAsync();
                i++;
            }
            // Status(-2) is counted in the start statistic but not in this one.
            this.RecordStat("VisitHosts", string.Format("Complete: {0} Hosts, {1} Status(-1), {2} Status(0), {3} Visits", this.TaskHosts.Count, this.TaskHosts.Count(pr => pr.Value.TaskStatus == -1), this.TaskHosts.Count(pr => pr.Value.TaskStatus == 0), visits));
        }

        /// <summary>
        /// Wakes VisitHosts between passes when a host that is still worth visiting connects. The
        /// key is built as "w=" plus the workstation ID to match TaskHosts keys. Changes without
        /// any interesting flag, and connections that are neither connected nor inbound, are
        /// ignored.
        /// </summary>
        private void TaskPrxGW_onActiveHostCtrlDataChanged(ActiveHostCtrlConnectionProperty eFlags, IProxyGWHostCtrlConnection pHostCtrlConnection)
        {
            string hostKey = string.Concat("w=", pHostCtrlConnection.workstationID);
            if (((int)eFlags & UHSTask.s_InterestingActiveHostCtrlConnectionProperties) == 0)
            {
                return;
            }
            if (pHostCtrlConnection.isConnected == 0 && pHostCtrlConnection.isInbound == 0)
            {
                return;
            }
            int waiting = this.TaskHosts.Where(pr =>
            {
                if (pr.Key != hostKey)
                {
                    return false;
                }
                return UHSTask.IsWorthVisiting(pr.Value.TaskStatus);
            }).Count();
            if (waiting > 0)
            {
                this.hostEv_.Set();
            }
        }

        /// <summary>
        /// An HRESULT of 0 is ignored. Any other value is logged, aborts the task, and then shows a
        /// modal message box on the calling thread with the error text.
        /// </summary>
        private void TaskPrxGW_onDisconnect(int hrResult)
        {
            if (hrResult != 0)
            {
                LogManager.PrxLog.WriteInfo("TaskPrxGW_onDisconnect: Gateway ({1}) disconnected, hr=0x{0:x}", hrResult, this.TaskGatewayStation);
                this.AbortTask();
                MessageBox.Show(string.Format("Connection to Gateway {0} terminated.\nError code: 0x{1:X}\nError text: {2}", this.TaskGatewayStation, hrResult, UHSHelpers.ConvertHresultToErrorString(hrResult)));
            }
        }

        /// <summary>
        /// Connects to the gateway, unless a connection is already pending, and derives the
        /// verification flags, the task type and installer checks. It then sets TaskStatus,
        /// TaskStatusErrorMessage and TaskGatewayStatus and raises TaskProgress with the message.
        /// When bVerifyGatewayConnectivityOnly is true the installer images are not checked.
        /// </summary>
        public async Task VerifyTask(bool bVerifyGatewayConnectivityOnly = false)
        {
            int result;
            string message = "";
            Task<int> task = null;
            // TaskStatus becomes running and verify_ is either joined or created in one locked
            // step. This way two calls can't both see null and connect twice. The flags are reset
            // only when a new connection starts.
            lock (this.TaskPrxGW)
            {
                this.TaskStatus = UHSTaskStatus.running;
                if (this.verify_ != null)
                {
                    task = this.verify_;
                }
                else
                {
                    this.IsV10 = false;
                    this.versionsupport_ = false;
                    this.accountsupport_ = false;
                    this.limitedadmin_ = false;
                    this.zerogroupcount_ = false;
                    task = Task.Run(this.ConnectToGateway);
                    this.verify_ = task;
                }
            }
            result = await task;
            // Every caller that awaited the shared task runs the rest of this method itself, with
            // the same connection result.
            this.TaskGatewayStatus = result;
            if (result == 0)
            {
                try
                {
                    IProxyVersion gatewayVersion = this.TaskPrxGW.settings.gatewayVersion;
                    Console.WriteLine(string.Format("Gateway {0} version: {1}.{2}.{3}", this.TaskGatewayStation, gatewayVersion.major, gatewayVersion.minor, gatewayVersion.buildNo));
                    this.IsV10 = gatewayVersion.major >= 10;
                    // Supported when major is above 10; when major is 10 and the build is at least
                    // v10min; when minor is at least 1 with build 42; or when major is 9 and the
                    // build is at least v9min. For example, 10.1 build 42 is supported even below
                    // v10min.
                    this.versionsupport_ = gatewayVersion.major > 10
                        || (this.IsV10 && (gatewayVersion.buildNo >= (int)UHSBuildNos.v10min || (gatewayVersion.minor >= 1 && gatewayVersion.buildNo == 42)))
                        || (gatewayVersion.major == 9 && gatewayVersion.buildNo >= (int)UHSBuildNos.v9min);
                    this.accountsupport_ = this.TaskPrxGW.currentAuthenticatedUser.userCategory == UserCategoryEnum.usercatSystem;
                    this.limitedadmin_ = this.TaskPrxGW.currentAuthenticatedUser.userCategory == UserCategoryEnum.usercatLimitedAdmin;
                    // zerogroupcount_ starts true and is cleared by the first group of a supported
                    // type. A gateway with no groups, or only unsupported ones, leaves it true.
                    IProxyGWGroups groups = (this.IsV10 ? this.TaskPrxGW.getAllGroups() : this.TaskPrxGW.getGroups());
                    this.zerogroupcount_ = true;
                    foreach (IProxyGWGroup group in groups)
                    {
                        if (!UHSHelpers.IsSupportedGroupType(group.GroupType))
                        {
                            continue;
                        }
                        this.zerogroupcount_ = false;
                        break;
                    }
                    Console.WriteLine(string.Format("User category: {0}", this.TaskPrxGW.currentAuthenticatedUser.userCategory));
                    // One applyjson step gives applyjson, one installUpgrade step gives
                    // installUpgrade, and exactly two steps give both. Any other layout leaves
                    // TaskType as it was.
                    if (this.TaskSteps != null && this.TaskSteps.Count > 0)
                    {
                        if (this.TaskSteps.Count == 1 && this.TaskSteps[0].TaskType == UHSTaskStepType.applyjson)
                        {
                            this.TaskType = UHSTaskType.applyjson;
                        }
                        else if (this.TaskSteps.Count == 1 && this.TaskSteps[0].TaskType == UHSTaskStepType.installUpgrade)
                        {
                            this.TaskType = UHSTaskType.installUpgrade;
                        }
                        else if (this.TaskSteps.Count == 2)
                        {
                            this.TaskType = UHSTaskType.both;
                        }
                    }
                    if (!bVerifyGatewayConnectivityOnly && (this.TaskType == UHSTaskType.installUpgrade || this.TaskType == UHSTaskType.both))
                    {
                        // Installer paths are read from the first step. TaskData holds the 32-bit
                        // image and TaskLongData the 64-bit image. An empty or missing path skips
                        // that check.
                        string taskData = this.TaskSteps[0].TaskData ?? "";
                        if (taskData.Length > 0 && !File.Exists(taskData))
                        {
                            message = string.Format("32-bit Install Image file {0} does not exist or is inaccessible.", taskData);
                            // Result 2 marks a missing or inaccessible image file and makes the
                            // task status error.
                            result = 2;
                        }
                        else if (taskData.Length > 0)
                        {
                            string msiErrors = "";
                            if (UHSTask.GetHostMsiVersion(taskData, false, ref msiErrors) == "")
                            {
                                message = string.Format("32-bit Install Image file {0} is invalid. {1}", taskData, msiErrors);
                                // The same value is in DontBother_.
                                result = (int)UHSErrors.E_INVALIDARG;
                            }
                        }
                        string taskLongData = this.TaskSteps[0].TaskLongData ?? "";
                        // The 64-bit image is checked only if the 32-bit checks left the result at
                        // 0, so the message names the first failure found.
                        if (result == 0 && taskLongData.Length > 0)
                        {
                            if (!File.Exists(taskLongData))
                            {
                                message = string.Format("64-bit Install Image file {0} does not exist or is inaccessible.", taskLongData);
                                result = 2;
                            }
                            else
                            {
                                string msiErrors = "";
                                if (UHSTask.GetHostMsiVersion(taskLongData, true, ref msiErrors) == "")
                                {
                                    message = string.Format("64-bit Install Image file {0} is invalid. {1}", taskLongData, msiErrors);
                                    result = (int)UHSErrors.E_INVALIDARG;
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any exception while reading gateway data or checking images becomes the
                    // result through its HResult. The message then comes from
                    // TaskGatewayStatusDescription, although TaskGatewayStatus keeps the
                    // connection result.
                    result = exception.HResult;
                }
            }
            // -1 puts the task back to init, any other nonzero result gives error, and 0 gives
            // verified.
            if (result != -1)
            {
                if (result != 0)
                {
                    this.TaskStatus = UHSTaskStatus.error;
                }
                else
                {
                    this.TaskStatus = UHSTaskStatus.verified;
                }
            }
            else
            {
                this.TaskStatus = UHSTaskStatus.init;
            }
            if (message == "")
            {
                message = this.TaskGatewayStatusDescription();
            }
            this.TaskStatusErrorMessage = message;
            // verify_ is cleared only after all results have been stored, so a later VerifyTask
            // call connects again instead of reusing this finished task.
            lock (this.TaskPrxGW)
            {
                this.verify_ = null;
            }
            TaskProgress?.Invoke(this, new UHSTaskEventArgs(message));
        }

        /// <summary>
        /// The checks run in order of precedence: not verified (-1), then any error code, then the
        /// warnings for version, limited admin and zero groups, and then the account category. For
        /// example, with status 0, the version supported, no limited admin, a visible group and a
        /// non-system account, the result is the final generic warning.
        /// </summary>
        public string TaskGatewayStatusDescription()
        {
            string description;
            if (this.TaskGatewayStatus == -1)
            {
                description = "Task could not be verified";
            }
            else if (this.TaskGatewayStatus != 0)
            {
                description = string.Format("Task failed: {0} (0x{1:X})", UHSHelpers.ConvertHresultToErrorString(this.TaskGatewayStatus), this.TaskGatewayStatus);
            }
            else if (!this.versionsupport_)
            {
                description = "Warning: Gateway version does not support guaranteed access to all Hosts.";
            }
            else if (this.limitedadmin_)
            {
                description = "Warning: All concurrent administrative licenses were in use at login time. User account is running in restricted administrative mode and does not provide guaranteed access to all Hosts.";
            }
            else if (this.zerogroupcount_)
            {
                description = "Warning: User account does not have access rights to any groups. Please use a different account.";
            }
            else if (this.accountsupport_)
            {
                description = "Task Verified";
            }
            else
            {
                description = "Warning: User account does not provide guaranteed access to all Hosts.";
            }
            return description;
        }

        /// <summary>
        /// Sets the flag before signalling the event, so a loop woken by abortEv_ already sees
        /// abort_ as true.
        /// </summary>
        public void AbortTask()
        {
            LogManager.PrxLog.WriteInfo("AbortTask() called - interrupting task processing");
            this.abort_ = true;
            this.abortEv_.Set();
        }

        private void PrxGW_onDisconnect(int hrResult)
        {
            this.TaskGatewayStatus = hrResult;
            TaskProgress?.Invoke(this, new UHSTaskEventArgs($"Connection to Gateway lost 0x{hrResult:X}"));
        }

        private void PrxGW_onConnectProgress(int nProgress)
        {
            // A progress value of 999 gives an empty message; every other value is reported as a
            // number.
            TaskProgress?.Invoke(this, new UHSTaskEventArgs(nProgress == 999 ? "" : string.Format("Connect to Gateway: progress = {0}", nProgress)));
        }

        private void PrxGW_onConnectFailed(int hr)
        {
            this.TaskGatewayStatus = hr;
            TaskProgress?.Invoke(this, new UHSTaskEventArgs($"Connection to Gateway failed 0x{hr:X}"));
        }

        private void PrxGW_onConnectSucceeded()
        {
            this.TaskGatewayStatus = 0;
            TaskProgress?.Invoke(this, new UHSTaskEventArgs("Connection to Gateway succeeded."));
        }

        public bool Aborting
        {
            get
            {
                return this.abort_;
            }
        }

        /// <summary>
        /// Creates the gateway object on first use and sets its application name and captions to
        /// the product name followed by " Host Updater". The setter replaces the instance. The
        /// getter creates a new one only when the field is null.
        /// </summary>
        public ProxyGW TaskPrxGW
        {
            get
            {
                if (this.prxgw_ == null)
                {
                    this.prxgw_ = new ProxyGW();
                    string name = $"{BrandInfoManaged.Resource1.ProductName} Host Updater";
                    this.prxgw_.appname = name;
                    this.prxgw_.customization.productName = name;
                    this.prxgw_.customization.messageCaption = name;
                }
                return this.prxgw_;
            }
            set
            {
                this.prxgw_ = value;
            }
        }

        /// <summary>
        /// The getter returns a plain managed copy of the stored credentials. The setter clears the
        /// stored value and appends the new one character by character under the same lock. A null
        /// value throws when enumerated, after Clear has already emptied the stored credentials.
        /// </summary>
        public string CachedCredentials
        {
            get
            {
                lock (this.credentialsLock_)
                {
                    return this.SecureStringToString(this.credentials_);
                }
            }
            set
            {
                lock (this.credentialsLock_)
                {
                    this.credentials_.Clear();
                    foreach (char ch in value)
                    {
                        this.credentials_.AppendChar(ch);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the static tables before first use of the class: the final statuses that end
        /// visits, and the bit mask of the connection flags the host callback reacts to.
        /// </summary>
        static UHSTask()
        {
            UHSTask.DontBother_ = new int[] { (int)UHSErrors.E_ACCESSDENIED, (int)UHSErrors.E_FAIL, (int)UHSErrors.E_UNEXPECTED, (int)UHSErrors.E_INVALIDARG, (int)UHSErrors.E_HOST_NOT_SUPPORTED, (int)UHSErrors.S_HOST_ISUPTODATE, (int)UHSErrors.E_GATEWAY_HOST_REQUIRED_USERNAME, (int)UHSErrors.E_GATEWAY_HOST_REQUIRED_PASSWORD, (int)UHSErrors.E_GATEWAY_HOST_ACCESS_DENIED, (int)UHSErrors.E_HOSTSETTINGS_NOWRITE, (int)UHSErrors.E_HOSTSETTINGS_NOADMIN, (int)UHSErrors.E_NETSESSION_REQUIRES_OLD_PASSWORD, (int)UHSErrors.E_NETSESSION_REQUIRES_USERNAME_PASSWORD, (int)UHSErrors.E_NETSESSION_CONNECT_ACCESS_DENIED, (int)UHSErrors.E_NETSESSION_END2ENDAUTH_FAILURE };
            UHSTask.s_InterestingActiveHostCtrlConnectionProperties = (int)(ActiveHostCtrlConnectionProperty.controlAdded | ActiveHostCtrlConnectionProperty.controlpropIsControl | ActiveHostCtrlConnectionProperty.controlpropIsConnected);
            UHSTask.CREDENTIALS_ACCESS_TOKEN_FOLLOWS_NOPIPE = "[<Token>]";
        }
    }
}
