/*
 * Runs whole tasks through RunTask against gateways built by TestEnvironment.Gateway, whose hosts
 * w=1001 and up can be changed for each test. The tests then check each host's result, the lines
 * the host side writes to the log, and the rows saved in TaskHosts, TaskStats and Tasks. RunTask
 * is started on the thread pool, except in the gateway-loss test. That test calls it on the UI
 * thread so the error dialog can be captured. RunOnePass pauses a task after its first pass, which
 * shows which hosts a later run visits again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Log;
using UpdateHostSettings;
using Xunit;

namespace UpdateHostSettings.Tests
{
    public class RunTests
    {
        /// <summary>
        /// The code these tests expect for an unreachable host, both as its TaskStatus and as its
        /// ConnectStatus. The last test's dialog shows that 0x800706BA reads as "The RPC server is
        /// unavailable."
        /// </summary>
        private const int HostUnavailable = unchecked((int)0x800706BA);

        private static UHSTask Stored(string gateway, string[] groups, params UHSTaskStep[] steps)
        {
            // Each task starts on a fresh database, with gateway user "admin" and only the given
            // groups and steps.
            TestEnvironment.StartDatabase();
            UHSTask task = new UHSTask("Run", gateway, "TCP/IP") { TaskGatewayUsername = "admin" };
            task.TaskGroupIds.AddRange(groups);
            task.TaskSteps.AddRange(steps);
            UHSTaskManager.Instance.AddTask(task);
            return task;
        }

        /// <summary>
        /// Maps each host id to its final TaskStatus. 0 counts as success in these tests.
        /// </summary>
        private static Dictionary<string, int> Results(UHSTask task)
        {
            return task.TaskHosts.ToDictionary(h => h.Key, h => h.Value.TaskStatus);
        }

        private static string Log()
        {
            // An empty info line is written before the file is read. The file is read whole from
            // the temp folder, so the checks include the gateway name to pick out this test's
            // lines.
            LogManager.PrxLog.WriteInfo("");
            return File.ReadAllText(Path.Combine(Path.GetTempPath(), "UpdateHostSettings.log"));
        }

        [Fact]
        public async Task SettingsTaskUpdatesEachHostWhoseRightsAllowIt()
        {
            // Host(g, id) returns the host's JSON entry. Setting adminMaxAccess to 0x20 there
            // changes the AdminAccess that the host reports for w=1002.
            string gateway = TestEnvironment.Gateway(g => TestEnvironment.Host(g, "w=1002")["adminMaxAccess"] = 0x20);
            UHSTask task = Stored(gateway, new[] { "10", "20" }, new UHSTaskStep(UHSTaskStepType.applyjson, "", "{\"ShowBugPanel\": 0}"));

            await Task.Run(() => task.RunTask());

            Assert.Equal(UHSTaskStatus.complete, task.TaskStatus);
            // Only w=1001 may take the setting: w=1002 lacks admin rights, w=1003 lacks write
            // rights and w=1004 does not support it.
            Assert.Equal(new Dictionary<string, int>
            {
                { "w=1001", 0 },
                { "w=1002", (int)UHSErrors.E_HOSTSETTINGS_NOADMIN },
                { "w=1003", (int)UHSErrors.E_HOSTSETTINGS_NOWRITE },
                { "w=1004", (int)UHSErrors.E_HOST_NOT_SUPPORTED },
            }, Results(task));
            // ProxyHostSettings.Load logs one "setting name = value" line per property, so a
            // missing line proves the host was never written.
            Assert.Contains("Host stand-in " + gateway + "/w=1001: setting ShowBugPanel = 0", Log());
            Assert.DoesNotContain("Host stand-in " + gateway + "/w=1002: setting", Log());
            List<string[]> hosts = WizardTests.Rows("SELECT HostId, TaskStatus, TaskStep FROM TaskHosts WHERE TaskId = ? ORDER BY HostId", task.TaskId);
            // Host w=1001 is stored with status 0 and TaskStep 1, meaning its one step is done.
            // There must be four host rows, two GetHosts stats followed by two VisitHosts stats,
            // and a Tasks row holding the complete status.
            Assert.Equal(new[] { "w=1001", "0", "1" }, hosts[0]);
            Assert.Equal(4, hosts.Count);
            Assert.Equal(new[] { "GetHosts", "GetHosts", "VisitHosts", "VisitHosts" }, WizardTests.Rows("SELECT StatName FROM TaskStats WHERE TaskId = ? ORDER BY rowid", task.TaskId).Select(r => r[0]));
            Assert.Equal(((int)UHSTaskStatus.complete).ToString(), WizardTests.Rows("SELECT TaskStatus FROM Tasks WHERE TaskId = ?", task.TaskId).Single()[0]);
        }

        [Fact]
        public async Task InstallTaskUpgradesHostsOfTheImagesBitness()
        {
            // Making w=1003 32-bit matches it to the INTEL image built next.
            string gateway = TestEnvironment.Gateway(g => TestEnvironment.Host(g, "w=1003")["is64bit"] = false);
            string image = MsiTests.MakeMsi("Host.msi", "10.1.3500", "INTEL");
            UHSTask task = Stored(gateway, new[] { "10", "20" }, new UHSTaskStep(UHSTaskStepType.installUpgrade, image, ""));

            await Task.Run(() => task.RunTask());

            Assert.Equal(UHSTaskStatus.complete, task.TaskStatus);
            // w=1002 cannot take this image. w=1003 already runs 10.1.3500, so installHostUpgrade
            // returns S_HOST_ISUPTODATE without upgrading and no report is filed. w=1001 and
            // w=1004 are upgraded.
            Assert.Equal(new Dictionary<string, int>
            {
                { "w=1001", 0 },
                { "w=1002", (int)UHSErrors.E_HOST_NOT_SUPPORTED },
                { "w=1003", (int)UHSErrors.S_HOST_ISUPTODATE },
                { "w=1004", 0 },
            }, Results(task));
            // Upgrade files "Install of X\r\nVersion 10.1.3500 replaced version
            // 10.1.3400\r\nResult: success". TaskExtra holds it with the line break shown as two
            // spaces.
            Assert.StartsWith("Install of " + image + "  Version 10.1.3500 replaced version 10.1.3400", task.TaskHosts["w=1001"].TaskExtra);
            Assert.Equal("", task.TaskHosts["w=1003"].TaskExtra);
        }

        [Fact]
        public async Task BothStepsRunInOrderAndAFailedInstallStopsTheSettings()
        {
            string gateway = TestEnvironment.Gateway();
            string image = MsiTests.MakeMsi("Host.msi", "10.1.3500", "INTEL");
            // Group 10 holds w=1001 and w=1002. The install step comes first and the settings step
            // second.
            UHSTask task = Stored(gateway, new[] { "10" }, new UHSTaskStep(UHSTaskStepType.installUpgrade, image, ""), new UHSTaskStep(UHSTaskStepType.applyjson, "", "{\"ShowBugPanel\": 0}"));

            await Task.Run(() => task.RunTask());

            Assert.Equal(0, task.TaskHosts["w=1001"].TaskStatus);
            // TaskStep 2 means both steps finished on w=1001. On w=1002 the failed install leaves
            // TaskStep at 0, and the settings step never runs.
            Assert.Equal(2, task.TaskHosts["w=1001"].TaskStep);
            Assert.Equal((int)UHSErrors.E_HOST_NOT_SUPPORTED, task.TaskHosts["w=1002"].TaskStatus);
            Assert.Equal(0, task.TaskHosts["w=1002"].TaskStep);
            string log = Log();
            // The upgrade line must come before the setting line for the same host.
            Assert.True(log.IndexOf(gateway + "/w=1001: upgraded") < log.IndexOf(gateway + "/w=1001: setting ShowBugPanel"));
            Assert.DoesNotContain(gateway + "/w=1002: setting", log);
        }

        /// <summary>
        /// Runs the task until its first pass is over, then pauses it.
        /// </summary>
        private static async Task RunOnePass(UHSTask task)
        {
            // The handler is attached before RunTask starts, so the pass-1 message cannot be
            // missed. It releases the semaphore each time a matching message arrives.
            SemaphoreSlim passed = new SemaphoreSlim(0);
            EventHandler<UHSTaskEventArgs> reporter = (s, e) =>
            {
                if (e.Message.StartsWith("Pass 1 complete"))
                {
                    passed.Release();
                }
            };
            task.TaskProgress += reporter;
            Task run = Task.Run(() => task.RunTask());
            Assert.True(await passed.WaitAsync(TimeSpan.FromSeconds(60)));
            // AbortTask is followed by an await on run, so the task has fully stopped before the
            // caller asserts. The handler is then removed so that a second call does not leave two
            // handlers attached.
            task.AbortTask();
            await run;
            task.TaskProgress -= reporter;
        }

        [Fact]
        public async Task HostThatRefusesKeepsTheTaskRunningAndIsTheOnlyOneVisitedAgain()
        {
            string gateway = TestEnvironment.Gateway();
            // In groups 10 and 30, host w=1005 refuses to connect with HostUnavailable, so the
            // first pass cannot finish the task and the abort leaves it paused.
            UHSTask task = Stored(gateway, new[] { "10", "30" }, new UHSTaskStep(UHSTaskStepType.applyjson, "", "{}"));

            await RunOnePass(task);

            Assert.Equal(UHSTaskStatus.paused, task.TaskStatus);
            Assert.Equal(HostUnavailable, task.TaskHosts["w=1005"].TaskStatus);
            Assert.Equal(HostUnavailable, task.TaskHosts["w=1005"].ConnectStatus);
            Assert.Equal(0, task.TaskHosts["w=1001"].TaskStatus);

            await RunOnePass(task);

            Assert.Equal(UHSTaskStatus.paused, task.TaskStatus);
            // The newest VisitHosts stat must end with "1 Visits": the second pass visits only the
            // host that refused, since the others already succeeded.
            Assert.EndsWith("1 Visits", WizardTests.Rows("SELECT StatValue FROM TaskStats WHERE TaskId = ? AND StatName = 'VisitHosts' ORDER BY rowid DESC", task.TaskId).First()[0]);
        }

        [Fact]
        public async Task HostThatFailsWithAFinalCodeEndsTheRunWithoutAnotherPass()
        {
            // This connect code is recorded as UHSErrors.E_FAIL and counts as final, so the run
            // ends by itself as complete.
            string gateway = TestEnvironment.Gateway(g => TestEnvironment.Host(g, "w=1005")["connectHr"] = unchecked((int)0x80004005));
            UHSTask task = Stored(gateway, new[] { "30" }, new UHSTaskStep(UHSTaskStepType.applyjson, "", "{}"));

            Task run = Task.Run(() => task.RunTask());
            bool ended = await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(60))) == run;
            // AbortTask is called after the 60-second race whichever task won, so a run that did
            // not end is still stopped.
            task.AbortTask();

            Assert.True(ended);
            Assert.Equal(UHSTaskStatus.complete, task.TaskStatus);
            Assert.Equal((int)UHSErrors.E_FAIL, task.TaskHosts["w=1005"].TaskStatus);
        }

        [Fact]
        public void GatewayThatGoesAwayEndsTheRunPausedAndTheHostsKeepTheirResults()
        {
            TestEnvironment.OnUiThread(() =>
            {
                string gateway = TestEnvironment.Gateway();
                UHSTask task = Stored(gateway, new[] { "10", "30" }, new UHSTaskStep(UHSTaskStepType.applyjson, "", "{}"));
                bool passed = false;
                task.TaskProgress += (s, e) => passed |= e.Message.StartsWith("Pass 1 complete");
                using (Dialogs dialogs = new Dialogs())
                {
                    // RunTask is called on the UI thread here, and WaitFor pumps messages so that
                    // the run can proceed and its dialog can be captured.
                    Task run = task.RunTask();
                    MainFormTests.WaitFor(() => passed);
                    // Deleting the gateway's JSON file under GATEWAY_STUB_DIR after pass 1 makes
                    // the gateway go away mid-run.
                    File.Delete(Path.Combine(Environment.GetEnvironmentVariable("GATEWAY_STUB_DIR"), gateway + ".json"));
                    MainFormTests.WaitFor(() => run.IsCompleted);

                    // Exactly one dialog must appear, naming the gateway, the code 0x800706BA and
                    // its text.
                    Assert.Equal(new[] { "Connection to Gateway " + gateway + " terminated.\nError code: 0x800706BA\nError text: The RPC server is unavailable." }, dialogs.Messages);
                }
                Assert.Equal(UHSTaskStatus.paused, task.TaskStatus);
                // The hosts keep their pass-1 results. The task is paused both in memory and in
                // its Tasks row, and the gateway's current station reports that it is not
                // connected.
                Assert.Equal(new Dictionary<string, int> { { "w=1001", 0 }, { "w=1002", 0 }, { "w=1005", HostUnavailable } }, Results(task));
                Assert.Equal(((int)UHSTaskStatus.paused).ToString(), WizardTests.Rows("SELECT TaskStatus FROM Tasks WHERE TaskId = ?", task.TaskId).Single()[0]);
                Assert.Equal(0, task.TaskPrxGW.currentStation.isConnected);
            });
        }
    }
}
