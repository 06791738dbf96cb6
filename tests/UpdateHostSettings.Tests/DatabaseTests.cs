/*
 * Tests UHSDatabase startup against an ODBC database in a fresh configuration folder. A first
 * start must create the file at version 5, and a version-1 file must be upgraded with its rows
 * still loadable through UHSTaskManager. A version that is not a number, or one above 5, must make
 * Initialize return false after exactly one dialog message. Config values must survive a second
 * Initialize. The helpers open their own OdbcConnection for each call, so the rows they write or
 * read never go through the code under test. OldFile must run before Initialize, because it builds
 * the old schema that the upgrade starts from.
 */
using System;
using System.Data.Odbc;
using System.Linq;
using UpdateHostSettings;
using Xunit;

namespace UpdateHostSettings.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// All statements share one connection and run in order, with no transaction around them. A
        /// failing statement throws, leaves the later ones unrun and keeps the earlier ones
        /// applied.
        /// </summary>
        private static void Execute(params string[] statements)
        {
            using (OdbcConnection connection = new OdbcConnection(TestEnvironment.ConnectionString))
            {
                connection.Open();
                foreach (string sql in statements)
                {
                    new OdbcCommand(sql, connection).ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row. The version checks compare this value with
        /// the string "5", so ConfigValue is expected to come back as text.
        /// </summary>
        private static object Scalar(string sql)
        {
            using (OdbcConnection connection = new OdbcConnection(TestEnvironment.ConnectionString))
            {
                connection.Open();
                return new OdbcCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// Builds the tables a pre-upgrade file would hold: Tasks has GatewayPrompt as a bit and
        /// TaskGroups as one text field, and TaskHosts has no TaskExtra column. The version text is
        /// placed in the INSERT exactly as passed, so values such as "x" reach the Configuration
        /// row unchanged.
        /// </summary>
        private static void OldFile(string version)
        {
            TestEnvironment.NewConfigFolder();
            // Makes sure the folder of DatabaseFile exists before the first connection to it is
            // opened.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(TestEnvironment.DatabaseFile));
            Execute("CREATE TABLE Configuration (ConfigName text(80),ConfigValue text(80))",
                "INSERT INTO Configuration VALUES ('version', '" + version + "')",
                "CREATE TABLE Tasks (TaskId text(40),TaskStatus long,Description text(80),GatewayStation text(80),GatewayProtocolAndPort text(80),GatewayPrompt bit,TaskUpdate datetime,TaskGroups text(255))",
                "CREATE TABLE TaskSteps (TaskId text(40),TaskStep long,TaskType long,TaskData text,TaskLongData longtext)",
                "CREATE TABLE TaskHosts (TaskId text(40),HostId text(80),StationName text(80),NetworkAddress text(64),LastStatus long,LastUpdate datetime,ConnectStatus long,TaskStep long,TaskStatus long,TaskUpdate datetime)",
                "CREATE TABLE TaskStats (TaskId text(40),StatName text(40),StatValue text(255),StatTime datetime)");
        }

        /// <summary>
        /// On an empty folder, StartDatabase must create the file, write the version row "5" and
        /// load no tasks.
        /// </summary>
        [Fact]
        public void FirstStartCreatesTheFileAtVersion5()
        {
            TestEnvironment.StartDatabase();

            Assert.True(System.IO.File.Exists(TestEnvironment.DatabaseFile));
            Assert.Equal("5", Scalar("SELECT ConfigValue FROM Configuration WHERE ConfigName = 'version'"));
            Assert.Empty(UHSTaskManager.Instance.tasks_);
        }

        /// <summary>
        /// Traces the upgrade of the old rows. For t1, GatewayPrompt 1 becomes SpecificUser, the
        /// stored status 2 loads as paused, and "10,20" is split at the comma into two group ids.
        /// For t2, GatewayPrompt 0 becomes LoggedInUser. TaskLongData "{}" is kept, and the host
        /// row gets an empty TaskExtra because the old table had no such column.
        /// </summary>
        [Fact]
        public void Version1FileIsUpgradedWithItsRowsKept()
        {
            OldFile("1");
            Execute("INSERT INTO Tasks VALUES ('t1', 2, 'Old task', 'example', 'TCP/IP|2303', 1, '2025-03-01 10:00:00', '10,20')",
                "INSERT INTO Tasks VALUES ('t2', 1, 'Logged in', 'example', 'TCP/IP', 0, '2025-03-01 10:00:00', '10')",
                "INSERT INTO TaskSteps VALUES ('t1', 1, 1, '', '{}')",
                "INSERT INTO TaskHosts VALUES ('t1', 'w=1001', 'SALES-01', 'sales-01', 0, '2025-03-01 10:00:00', 0, 1, 0, '2025-03-01 10:00:00')");

            // Initialize performs the upgrade. LoadTasks is then called on its own to fill tasks_
            // from the upgraded tables.
            Assert.True(UHSDatabase.Instance.Initialize());
            UHSTaskManager.Instance.LoadTasks();

            Assert.Equal("5", Scalar("SELECT ConfigValue FROM Configuration WHERE ConfigName = 'version'"));
            UHSTask task = UHSTaskManager.Instance.tasks_.Single(t => t.TaskId == "t1");
            Assert.Equal(UHSTaskConnectAs.SpecificUser, task.TaskGatewayPrompt);
            Assert.Equal(UHSTaskStatus.paused, task.TaskStatus);
            Assert.Equal(new[] { "10", "20" }, task.TaskGroupIds);
            Assert.Equal("{}", task.TaskSteps.Single().TaskLongData);
            Assert.Equal("", task.TaskHosts["w=1001"].TaskExtra);
            Assert.Equal(UHSTaskConnectAs.LoggedInUser, UHSTaskManager.Instance.tasks_.Single(t => t.TaskId == "t2").TaskGatewayPrompt);
        }

        /// <summary>
        /// "x" cannot be read as a version, and "6" is newer than 5. Each case must produce one
        /// dialog whose text starts with the given message. The body runs through OnUiThread inside
        /// a Dialogs scope so that the message is captured rather than left waiting on screen.
        /// </summary>
        [Theory]
        [InlineData("x", "Can't verify database version")]
        [InlineData("6", "Wrong database version : 6")]
        public void UnusableVersionStopsTheStart(string version, string message)
        {
            TestEnvironment.OnUiThread(() =>
            {
                OldFile(version);
                using (Dialogs dialogs = new Dialogs())
                {
                    Assert.False(UHSDatabase.Instance.Initialize());
                    Assert.StartsWith(message, dialogs.Messages.Single());
                }
            });
        }

        /// <summary>
        /// An unset key reads as "". After two writes to the same key and a fresh Initialize, the
        /// later value must be the one read back, and the version row must still be "5".
        /// </summary>
        [Fact]
        public void ConfigValuesAreKeptAcrossStarts()
        {
            TestEnvironment.StartDatabase();
            Assert.Equal("", MainForm.GetConfigValue("JsonDir"));

            MainForm.SetConfigValue("JsonDir", "/srv/settings");
            MainForm.SetConfigValue("JsonDir", "/srv/json");
            Assert.True(UHSDatabase.Instance.Initialize());

            Assert.Equal("/srv/json", MainForm.GetConfigValue("JsonDir"));
            Assert.Equal("5", MainForm.GetConfigValue("version"));
        }
    }
}
