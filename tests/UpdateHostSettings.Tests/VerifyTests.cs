/*
 * Runs UHSTask.VerifyTask against a test gateway from TestEnvironment and checks the status,
 * message and flags it leaves on the task. The Verify helper sets the gateway's reported version
 * and can trim its groups. It then builds a task that connects as the logged-in user or as a named
 * account, appends any steps, and runs verification off the test thread. Each test asserts on
 * TaskStatus, TaskStatusErrorMessage and derived flags such as IsNominal, IsV10, IsLimitedAdmin
 * and HasZeroGroupCount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UpdateHostSettings;
using Xunit;

namespace UpdateHostSettings.Tests
{
    public class VerifyTests
    {
        /// <summary>
        /// The version defaults to a 10.1 build, and the steps are added before VerifyTask runs, so
        /// step checks such as the install image are part of verification.
        /// </summary>
        private static async Task<UHSTask> Verify(string account, string version = "10.1.3478", bool systemGroupsOnly = false, params UHSTaskStep[] steps)
        {
            string gateway = TestEnvironment.Gateway(g =>
            {
                g["version"] = version;
                if (systemGroupsOnly)
                {
                    // Keeps only the groups whose type equals 1073741826. The warning theory
                    // expects this to leave the account with no groups, so HasZeroGroupCount
                    // becomes true.
                    g["groups"] = ((object[])g["groups"]).Cast<Dictionary<string, object>>().Where(x => (int)x["type"] == 1073741826).ToArray();
                }
            });
            // Only a null account selects LoggedInUser and stores an empty username; an empty
            // string still selects SpecificUser, which the last theory expects to fail.
            UHSTask task = new UHSTask("Verify", gateway, "TCP/IP|2303", account == null ? UHSTaskConnectAs.LoggedInUser : UHSTaskConnectAs.SpecificUser) { TaskGatewayUsername = account ?? "" };
            task.TaskSteps.AddRange(steps);
            await Task.Run(() => task.VerifyTask());
            return task;
        }

        [Fact]
        public async Task SystemAccountIsVerifiedAndKeepsItsToken()
        {
            UHSTask task = await Verify("ADMIN");

            Assert.Equal(UHSTaskStatus.verified, task.TaskStatus);
            Assert.True(task.IsNominal);
            Assert.True(task.IsV10);
            Assert.Equal("Task Verified", task.TaskStatusErrorMessage);
            // The account was typed as "ADMIN" and is expected back as "admin" after verification.
            Assert.Equal("admin", task.TaskGatewayUsername);
            Assert.StartsWith("[<Token>]", task.CachedCredentials);

            // A second verify with the cached token still succeeds. Overwriting the token with a
            // made-up value must turn the task into an error.
            await Task.Run(() => task.VerifyTask());
            Assert.Equal("Task Verified", task.TaskStatusErrorMessage);
            task.CachedCredentials = "[<Token>]forged";
            await Task.Run(() => task.VerifyTask());
            Assert.Equal(UHSTaskStatus.error, task.TaskStatus);
        }

        [Fact]
        public async Task LoggedInAccountNeedsNoUserName()
        {
            UHSTask task = await Verify(null);

            Assert.Equal("Task Verified", task.TaskStatusErrorMessage);
        }

        [Theory]
        [InlineData("limited", "10.1.3478", false, "Warning: All concurrent administrative licenses were in use at login time.")]
        [InlineData("operator", "10.1.3478", false, "Warning: User account does not provide guaranteed access to all Hosts.")]
        [InlineData("admin", "10.1.3478", true, "Warning: User account does not have access rights to any groups.")]
        [InlineData("admin", "10.0.3000", false, "Warning: Gateway version does not support guaranteed access to all Hosts.")]
        public async Task WarningsLeaveTheTaskVerifiedButNotNominal(string account, string version, bool systemGroupsOnly, string warning)
        {
            UHSTask task = await Verify(account, version, systemGroupsOnly);

            Assert.Equal(UHSTaskStatus.verified, task.TaskStatus);
            Assert.False(task.IsNominal);
            Assert.StartsWith(warning, task.TaskStatusErrorMessage);
            // Only the "limited" account is expected to set IsLimitedAdmin; the other warnings
            // leave it false.
            Assert.Equal(account == "limited", task.IsLimitedAdmin);
            Assert.Equal(systemGroupsOnly, task.HasZeroGroupCount);
        }

        [Fact]
        public async Task InstallTaskWithOnlyA64BitImageIsVerified()
        {
            string image = MsiTests.MakeMsi("Host-x64.msi", "10.1.3500", "AMD64");
            // A single installUpgrade step whose image is built for AMD64 only must not stop the
            // task from verifying.
            UHSTask task = await Verify("admin", steps: new UHSTaskStep(UHSTaskStepType.installUpgrade, null, image));

            Assert.Equal(UHSTaskStatus.verified, task.TaskStatus);
            Assert.Equal("Task Verified", task.TaskStatusErrorMessage);
        }

        [Fact]
        public async Task Version9GatewayIsVerifiedWithoutTheGroupTree()
        {
            // Unlike the 10.0.3000 case, a 9.5 gateway gives no version warning: the task stays
            // nominal with IsV10 false.
            UHSTask task = await Verify("admin", "9.5.3100");

            Assert.True(task.IsNominal);
            Assert.False(task.IsV10);
        }

        [Theory]
        [InlineData("nobody", "Task failed: The authentication user name or password was not found. (0x8A0C1007)")]
        [InlineData("", "Task failed: The authentication user name or password was not found. (0x8A0C1007)")]
        public async Task UnknownAccountFailsTheConnect(string account, string message)
        {
            UHSTask task = await Verify(account);

            Assert.Equal(UHSTaskStatus.error, task.TaskStatus);
            Assert.Equal(message, task.TaskStatusErrorMessage);
        }
    }
}
