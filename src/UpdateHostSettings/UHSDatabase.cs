/*
 * Opens the settings database in an Access .mdb file under the user's roaming application-data
 * folder, creating and defining it on first run. It then reads the stored schema version and
 * upgrades an older file step by step to the version this build expects. Initialize must run
 * before anything else uses the shared Instance, because it is what sets ConnectionString. Every
 * other method opens its own short-lived ODBC connection from that string. The upgrade methods and
 * DefineMdb must agree on column names and order, because readers elsewhere pick columns by
 * position.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;
using ADOX;

namespace UpdateHostSettings
{
    public class UHSDatabase
    {
        /// <summary>
        /// Empty until Initialize runs; task code elsewhere builds its own connections from this
        /// string through UHSDatabase.Instance.
        /// </summary>
        public string ConnectionString;

        /// <summary>
        /// Lazily creates the single shared instance on first access; later calls return the same
        /// object.
        /// </summary>
        public static UHSDatabase Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = new UHSDatabase();
                }
                return instance_;
            }
        }

        /// <summary>
        /// Same width as the text(80) Description column that DefineMdb creates in Tasks.
        /// </summary>
        public static int MAXTASKNAMELEN = 80;

        /// <summary>
        /// Same width as the text(80) GatewayStation column in Tasks.
        /// </summary>
        public static int MAXTASKSTATIONLEN = 80;

        private static UHSDatabase instance_;

        /// <summary>
        /// The schema version that DefineMdb writes into a new file and that Initialize requires
        /// after running any upgrades.
        /// </summary>
        private static int databaseversion_ = 5;

        private static string mymdb_;

        /// <summary>
        /// Opened by Initialize for the version check and left open when Initialize returns true.
        /// </summary>
        private OdbcConnection connection_;

        /// <summary>
        /// Returns false after showing a message box if the file cannot be created, defined, read
        /// or brought to databaseversion_; callers should stop using the database in that case.
        /// </summary>
        public bool Initialize()
        {
            // The two folder levels are created one at a time because each Exists check covers
            // only its own level.
            string basefolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Fabrikam Systems";
            DirectoryInfo basedir = new DirectoryInfo(basefolder);
            if (!basedir.Exists)
            {
                basedir.Create();
            }
            string settingsfolder = basefolder + "\\" + "UpdateHostSettings";
            basedir = new DirectoryInfo(settingsfolder);
            if (!basedir.Exists)
            {
                basedir.Create();
            }
            mymdb_ = settingsfolder + "\\UpdateHostSettings.mdb";
            // The doubled braces come out as single braces after string.Format, giving
            // Driver={Microsoft Access Driver (*.mdb)}.
            ConnectionString = string.Format("Driver={{Microsoft Access Driver (*.mdb)}};DBQ={0};", mymdb_);
            FileInfo fileinfo = new FileInfo(mymdb_);
            // A new file is defined directly at the current schema, so its stored version already
            // equals databaseversion_ and the upgrade chain below does nothing.
            if (!fileinfo.Exists)
            {
                try
                {
                    UHSDatabase.CreateMdb(mymdb_);
                }
                catch (Exception exception)
                {
                    Proxy.Log.LogManager.PrxLog.WriteError("UHSDatabase::Initialize error in CreateMdb:");
                    Proxy.Log.LogManager.PrxLog.WriteException(exception);
                    MessageBox.Show(string.Format("Can't create database : {0}", exception.Message), MainForm.brandedname_);
                    return false;
                }
                try
                {
                    UHSDatabase.DefineMdb(ConnectionString);
                }
                catch (Exception exception)
                {
                    Proxy.Log.LogManager.PrxLog.WriteError("UHSDatabase::Initialize error in DefineMdb:");
                    Proxy.Log.LogManager.PrxLog.WriteException(exception);
                    MessageBox.Show(string.Format("Can't create database : {0}", exception.Message), MainForm.brandedname_);
                    return false;
                }
            }
            // Stays 0 if the read fails, but that path returns before the value is used.
            int databaseversion = 0;
            try
            {
                connection_ = new OdbcConnection(ConnectionString);
                connection_.Open();
                OdbcCommand commandTemp = new OdbcCommand("SELECT ConfigValue AS version from Configuration WHERE ConfigName = 'version'", connection_);
                // ConfigValue is a text column, so the scalar is turned into a string and parsed;
                // a missing version row or a non-numeric value throws and is handled by the catch
                // below.
                databaseversion = int.Parse(commandTemp.ExecuteScalar().ToString());
            }
            catch (Exception exception)
            {
                Proxy.Log.LogManager.PrxLog.WriteError("UHSDatabase::Initialize error in verifying version:");
                Proxy.Log.LogManager.PrxLog.WriteException(exception);
                MessageBox.Show(string.Format("Can't verify database version : {0}", exception.Message), MainForm.brandedname_);
                connection_.Close();
                return false;
            }
            // Each step runs only when the version is still below its target, so an old file goes
            // through the remaining steps in order: for example, a version-2 file skips
            // UpgradeMdb2 and runs 3, 4 and 5.
            if (databaseversion < 2)
            {
                UpgradeMdb2(ref databaseversion);
            }
            if (databaseversion < 3)
            {
                UpgradeMdb3(ref databaseversion);
            }
            if (databaseversion < 4)
            {
                UpgradeMdb4(ref databaseversion);
            }
            if (databaseversion < 5)
            {
                UpgradeMdb5(ref databaseversion);
            }
            // Also rejects a file whose version is newer than this build, for example 6 against 5,
            // because no step lowers the version.
            if (databaseversion != databaseversion_)
            {
                MessageBox.Show(string.Format("Wrong database version : {0}\nProgram was compiled for version {1}", databaseversion, databaseversion_), MainForm.brandedname_);
                connection_.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the boolean Tasks.GatewayPrompt with the long column GatewayPrompt2 and sets
        /// version to 2 only when every statement succeeds.
        /// </summary>
        private bool UpgradeMdb2(ref int version)
        {
            try
            {
                using (OdbcConnection connectionTemp = new OdbcConnection(ConnectionString))
                {
                    connectionTemp.Open();
                    OdbcCommand commandTemp = new OdbcCommand("ALTER TABLE Tasks ADD GatewayPrompt2 long", connectionTemp);
                    commandTemp.ExecuteNonQuery();
                    // Copies the old flags into the new column before the old column is dropped:
                    // false becomes 0 and true becomes 2.
                    commandTemp.CommandText = "UPDATE Tasks SET GatewayPrompt2 = 0 WHERE GatewayPrompt = false";
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "UPDATE Tasks SET GatewayPrompt2 = 2 WHERE GatewayPrompt = true";
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "ALTER TABLE Tasks DROP GatewayPrompt";
                    commandTemp.ExecuteNonQuery();
                    // The stored version is written last, so it moves forward only after the
                    // schema statements before it have succeeded.
                    commandTemp.CommandText = "UPDATE Configuration SET ConfigValue = '2' WHERE ConfigName = 'version'";
                    commandTemp.ExecuteNonQuery();
                }
                version = 2;
            }
            catch (Exception caughtException)
            {
                Proxy.Log.LogManager.PrxLog.WriteError("UHSDatabase::UpgradeMdb2 error:");
                Proxy.Log.LogManager.PrxLog.WriteException(caughtException);
                MessageBox.Show(string.Format("Can't upgrade database to version 2 : {0}", caughtException.Message), MainForm.brandedname_);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds GatewayUsername and renumbers prompt values, setting version to 3 on success.
        /// </summary>
        private bool UpgradeMdb3(ref int version)
        {
            try
            {
                using (OdbcConnection connectionTemp = new OdbcConnection(ConnectionString))
                {
                    connectionTemp.Open();
                    OdbcCommand commandTemp = new OdbcCommand("ALTER TABLE Tasks ADD GatewayUsername text(40)", connectionTemp);
                    commandTemp.ExecuteNonQuery();
                    // Existing rows get an empty string instead of NULL, so readers that call
                    // GetString on this column find text.
                    commandTemp.CommandText = "UPDATE Tasks SET GatewayUsername = ''";
                    commandTemp.ExecuteNonQuery();
                    // Remaps the value that UpgradeMdb2 wrote for true: a version-1 row with
                    // GatewayPrompt true becomes 2 after step 2 and 1 after this step.
                    commandTemp.CommandText = "UPDATE Tasks SET GatewayPrompt2 = 1 WHERE GatewayPrompt2 = 2";
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "UPDATE Configuration SET ConfigValue = '3' WHERE ConfigName = 'version'";
                    commandTemp.ExecuteNonQuery();
                }
                version = 3;
            }
            catch (Exception caughtException)
            {
                Proxy.Log.LogManager.PrxLog.WriteError("UHSDatabase::UpgradeMdb3 error:");
                Proxy.Log.LogManager.PrxLog.WriteException(caughtException);
                MessageBox.Show(string.Format("Can't upgrade database to version 3 : {0}", caughtException.Message), MainForm.brandedname_);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Changes Tasks.TaskGroups to longtext, the same type DefineMdb gives it in new files.
        /// </summary>
        private bool UpgradeMdb4(ref int version)
        {
            try
            {
                using (OdbcConnection connectionTemp = new OdbcConnection(ConnectionString))
                {
                    connectionTemp.Open();
                    OdbcCommand commandTemp = new OdbcCommand("ALTER TABLE Tasks ALTER COLUMN TaskGroups longtext", connectionTemp);
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "UPDATE Configuration SET ConfigValue = '4' WHERE ConfigName = 'version'";
                    commandTemp.ExecuteNonQuery();
                }
                version = 4;
            }
            catch (Exception caughtException)
            {
                Proxy.Log.LogManager.PrxLog.WriteError("UHSDatabase::UpgradeMdb4 error:");
                Proxy.Log.LogManager.PrxLog.WriteException(caughtException);
                MessageBox.Show(string.Format("Can't upgrade database to version 4 : {0}", caughtException.Message), MainForm.brandedname_);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds TaskHosts.TaskExtra with an empty string in every existing row and sets version to
        /// 5 on success.
        /// </summary>
        private bool UpgradeMdb5(ref int version)
        {
            try
            {
                using (OdbcConnection connectionTemp = new OdbcConnection(ConnectionString))
                {
                    connectionTemp.Open();
                    // ALTER TABLE ADD appends the column, so in an upgraded file TaskExtra is the
                    // last TaskHosts column, the same position it has in DefineMdb.
                    OdbcCommand commandTemp = new OdbcCommand("ALTER TABLE TaskHosts ADD TaskExtra longtext", connectionTemp);
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "UPDATE TaskHosts SET TaskExtra = ''";
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "UPDATE Configuration SET ConfigValue = '5' WHERE ConfigName = 'version'";
                    commandTemp.ExecuteNonQuery();
                }
                version = 5;
            }
            catch (Exception caughtException)
            {
                Proxy.Log.LogManager.PrxLog.WriteError("UHSDatabase::UpgradeMdb5 error:");
                Proxy.Log.LogManager.PrxLog.WriteException(caughtException);
                MessageBox.Show(string.Format("Can't upgrade database to version 5 : {0}", caughtException.Message), MainForm.brandedname_);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the ADOX Catalog through the Jet OLE DB provider to create an empty database file,
        /// since the ODBC driver needs an existing file to connect to.
        /// </summary>
        private static void CreateMdb(string fileNameWithPath)
        {
            var cat = new Catalog();
            string DBfileString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Engine Type=5";
            cat.Create(string.Format(DBfileString, fileNameWithPath));
        }

        /// <summary>
        /// Builds every table at the current schema on an empty file and stores databaseversion_ as
        /// the version row.
        /// </summary>
        private static void DefineMdb(string connectionstring)
        {
            using (OdbcConnection connectionTemp = new OdbcConnection(connectionstring))
            {
                connectionTemp.Open();
                OdbcCommand commandTemp = new OdbcCommand
                {
                    Connection = connectionTemp,
                    CommandText = "CREATE TABLE Configuration (ConfigName text(80),ConfigValue text(80))"
                };
                commandTemp.ExecuteNonQuery();
                // The version is stored as text because ConfigValue is a text column; Initialize
                // parses it back to an int.
                commandTemp.CommandText = string.Format("INSERT INTO Configuration values ('version', '{0}')", databaseversion_);
                commandTemp.ExecuteNonQuery();
                // Column set matches the result of upgrades 2 to 4 on an older file:
                // GatewayPrompt2 as long, GatewayUsername present, TaskGroups as longtext.
                commandTemp.CommandText = "CREATE TABLE Tasks (TaskId text(40),TaskStatus long,Description text(80),GatewayStation text(80),GatewayProtocolAndPort text(80),GatewayPrompt2 long,GatewayUsername text(40),TaskUpdate datetime,TaskGroups longtext)";
                commandTemp.ExecuteNonQuery();
                // Column order matters: task code inserts rows here without a column list and
                // reads them back by position.
                commandTemp.CommandText = "CREATE TABLE TaskSteps (TaskId text(40),TaskStep long,TaskType long,TaskData text,TaskLongData longtext)";
                commandTemp.ExecuteNonQuery();
                // Column order matters here too: task code reads host rows with SELECT * and takes
                // each field by its position.
                commandTemp.CommandText = "CREATE TABLE TaskHosts (TaskId text(40),HostId text(80),StationName text(80),NetworkAddress text(64),LastStatus long,LastUpdate datetime,ConnectStatus long,TaskStep long,TaskStatus long,TaskUpdate datetime,TaskExtra longtext)";
                commandTemp.ExecuteNonQuery();
                commandTemp.CommandText = "CREATE TABLE TaskStats (TaskId text(40),StatName text(40),StatValue text(255),StatTime datetime)";
                commandTemp.ExecuteNonQuery();
            }
        }
    }
}
