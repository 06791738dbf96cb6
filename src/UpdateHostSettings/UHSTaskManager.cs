/*
 * Keeps the in-memory list of tasks and mirrors each change to the Tasks, TaskSteps, TaskHosts and
 * TaskStats tables through ODBC connections built from the UHSDatabase connection string.
 * LoadTasks fills the list from the database in three passes: task rows, then each task's steps,
 * then each task's hosts. AddTask and SaveTask first make the task's description unique among the
 * listed tasks, then write the task. SaveTask rewrites the task's steps and hosts by deleting them
 * and inserting them again. DeleteTask removes the task from memory and deletes its rows from all
 * four tables. The database must already be initialized, and LoadTasks must run before the other
 * methods, because it creates tasks_.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Windows.Forms;
using Proxy.Log;

namespace UpdateHostSettings
{
    public class UHSTaskManager
    {
        /// <summary>
        /// Lazily creates the single shared manager on first access.
        /// </summary>
        public static UHSTaskManager Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = new UHSTaskManager();
                }
                return instance_;
            }
        }

        private static UHSTaskManager instance_;

        /// <summary>
        /// Null until LoadTasks runs. It is replaced by a new list only after the connection opens,
        /// and AddTask and DeleteTask change it directly.
        /// </summary>
        public List<UHSTask> tasks_;

        /// <summary>
        /// Database errors are only logged here. The in-memory removal happens before any database
        /// work, so it holds even if the deletes fail.
        /// </summary>
        public void DeleteTask(UHSTask Task)
        {
            if (Task.TaskPrxGW != null)
            {
                // Closes the task's gateway connection, if it has one, before the task is dropped.
                Task.TaskPrxGW.disconnect();
            }

            tasks_.Remove(Task);
            using (OdbcConnection connectionTemp = new OdbcConnection(UHSDatabase.Instance.ConnectionString))
            {
                try
                {
                    connectionTemp.Open();
                    // Each of the four statements has a single ? for TaskId, so the one parameter
                    // added here is reused as the command text changes. Child tables are cleared
                    // before the Tasks row.
                    OdbcCommand commandTemp = new OdbcCommand("DELETE FROM TaskStats WHERE TaskId = ?", connectionTemp);
                    commandTemp.Parameters.Add("TaskId", OdbcType.Text);
                    commandTemp.Parameters["TaskId"].Value = Task.TaskId;
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "DELETE FROM TaskHosts WHERE TaskId = ?";
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "DELETE FROM TaskSteps WHERE TaskId = ?";
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "DELETE FROM Tasks WHERE TaskId = ?";
                    commandTemp.ExecuteNonQuery();
                }
                catch (Exception exception)
                {
                    LogManager.PrxLog.WriteError("UHSTaskManager::DeleteTask updating database error:");
                    LogManager.PrxLog.WriteException(exception);
                }
                connectionTemp.Close();
            }
        }

        // returns true if template parsed
        private bool ParseTemplate(ref string name, ref int nFileTitleIterator, ref int nSpaces)
        {
            // Splits a trailing "(n)" counter off a name. For "Report (3)" it returns true with
            // nFileTitleIterator 3, nSpaces 1 and name "Report". For "Report(3)" it gives nSpaces
            // 0 and name "Report". For a name with no such counter it returns false and leaves
            // name unchanged.
            nFileTitleIterator = 0;
            nSpaces = 0;
            bool bParsed = false;
            int len = name.Length;
            if (len > 0)
            {
                int indx = len - 1;
                int ndigits = 0;
                // The post-decrement tests the last character and leaves indx on the one before
                // it, so the digit scan starts just left of the ')'.
                if (name[indx--] == ')')
                {
                    // The indx > 0 checks stop the scan before index 0, so a name that is only
                    // "(3)" is not parsed.
                    while (indx > 0 && char.IsNumber(name[indx]))
                    {
                        indx--;
                        ndigits++;
                    }
                    if (indx > 0 && name[indx] == '(')
                    {
                        int nfiletitleiterator;
                        // With no digits, as in "Report()", the substring is empty, TryParse fails
                        // and the method returns false.
                        if (int.TryParse(name.Substring(indx + 1, ndigits), out nfiletitleiterator))
                        {
                            nFileTitleIterator = nfiletitleiterator;
                            // Counts the spaces between the name and "(" so the caller can rebuild
                            // the name with the same spacing.
                            while (indx > 0 && name[indx - 1] == ' ')
                            {
                                nSpaces++;
                                indx--;
                            }
                            name = name.Substring(0, indx);
                            bParsed = true;
                        }
                    }
                }
            }
            return bParsed;
        }

        /// <summary>
        /// Changes Task.TaskDescription in place until no other task (a different TaskId) has the
        /// same description, ignoring case. The task itself is skipped, so saving a task under its
        /// own name keeps that name.
        /// </summary>
        private void ValidateTaskName(UHSTask Task)
        {
            string name = Task.TaskDescription;
            int nFileTitleIterator = 0;
            int nSpaces = 0;
            bool bparsed = ParseTemplate(ref name, ref nFileTitleIterator, ref nSpaces);
            string newname = Task.TaskDescription;
            // The lambda reads newname on each pass, so every new candidate is checked against the
            // whole list again. Example: with "Report" and "Report (1)" already present, a new
            // "Report" first becomes "Report (1)", which is taken, and then "Report (2)".
            while (tasks_.Where(t => t.TaskId != Task.TaskId && string.Equals(t.TaskDescription, newname, StringComparison.OrdinalIgnoreCase)).Count() > 0)
            {
                // A parsed name keeps its original spacing and counts up from its own number:
                // "Report  (4)" with a clash becomes "Report  (5)".
                if (bparsed && nSpaces > 0)
                {
                    newname = string.Format("{0}{1}({2})", name, new string(' ', nSpaces), ++nFileTitleIterator);
                }
                else if (bparsed)
                {
                    // A parsed name with no spaces stays without one: "Report(4)" becomes
                    // "Report(5)".
                    newname = string.Format("{0}({1})",    name,                          ++nFileTitleIterator);
                }
                else
                {
                    // An unparsed name gets a space and a counter starting at 1: "Report" becomes
                    // "Report (1)".
                    newname = string.Format("{0} ({1})",    name,                          ++nFileTitleIterator);
                }
            }
            Task.TaskDescription = newname;
        }

        /// <summary>
        /// Writes only the Tasks row and the steps. Hosts are written by SaveTask. A database error
        /// is logged and shown in a message box, but the task stays in tasks_ because it was added
        /// first.
        /// </summary>
        public void AddTask(UHSTask Task)
        {
            ValidateTaskName(Task);
            tasks_.Add(Task);
            using (OdbcConnection connectionTemp = new OdbcConnection(UHSDatabase.Instance.ConnectionString))
            {
                try
                {
                    connectionTemp.Open();
                    // ODBC binds ? placeholders by position, so the parameters must be added in
                    // the same order as the column list; the names are used only to set values.
                    OdbcCommand commandTemp = new OdbcCommand("INSERT into Tasks (TaskId, TaskStatus, Description, GatewayStation, GatewayProtocolAndPort, GatewayPrompt2, GatewayUsername, TaskUpdate, TaskGroups) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", connectionTemp);
                    commandTemp.Parameters.Add("TaskId", OdbcType.Text);
                    commandTemp.Parameters["TaskId"].Value = Task.TaskId;
                    commandTemp.Parameters.Add("TaskStatus", OdbcType.Int);
                    commandTemp.Parameters["TaskStatus"].Value = Task.TaskStatus;
                    commandTemp.Parameters.Add("Description", OdbcType.Text);
                    commandTemp.Parameters["Description"].Value = Task.TaskDescription;
                    commandTemp.Parameters.Add("GatewayStation", OdbcType.Text);
                    commandTemp.Parameters["GatewayStation"].Value = Task.TaskGatewayStation;
                    commandTemp.Parameters.Add("GatewayProtocolAndPort", OdbcType.Text);
                    commandTemp.Parameters["GatewayProtocolAndPort"].Value = Task.TaskGatewayProtocolAndPort;
                    commandTemp.Parameters.Add("GatewayPrompt2", OdbcType.Int);
                    commandTemp.Parameters["GatewayPrompt2"].Value = Task.TaskGatewayPrompt;
                    commandTemp.Parameters.Add("GatewayUsername", OdbcType.Text);
                    commandTemp.Parameters["GatewayUsername"].Value = Task.TaskGatewayUsername;
                    commandTemp.Parameters.Add("TaskUpdate", OdbcType.DateTime);
                    commandTemp.Parameters["TaskUpdate"].Value = Task.TaskUpdate;
                    commandTemp.Parameters.Add("TaskGroups", OdbcType.Text);
                    // Group ids are stored as one comma-separated string, and LoadTasks splits it
                    // on commas. An empty list is stored as "" and reads back as a list holding
                    // one empty string.
                    commandTemp.Parameters["TaskGroups"].Value = string.Join(",", Task.TaskGroupIds);
                    commandTemp.ExecuteNonQuery();
                    commandTemp.CommandText = "INSERT into TaskSteps VALUES (?, ?, ?, ?, ?)";
                    commandTemp.Parameters.Clear();
                    commandTemp.Parameters.Add("TaskId", OdbcType.Text);
                    commandTemp.Parameters.Add("TaskStep", OdbcType.Int);
                    commandTemp.Parameters.Add("TaskType", OdbcType.Int);
                    commandTemp.Parameters.Add("TaskData", OdbcType.Text);
                    commandTemp.Parameters.Add("TaskLongData", OdbcType.Text);
                    // Steps are numbered 1, 2, 3 and so on in list order each time they are
                    // written, so stored numbers always run from 1 with no gaps.
                    int lastStep = 1;
                    foreach (UHSTaskStep taskStep in Task.TaskSteps)
                    {
                        commandTemp.Parameters["TaskId"].Value = Task.TaskId;
                        commandTemp.Parameters["TaskStep"].Value = lastStep;
                        commandTemp.Parameters["TaskType"].Value = taskStep.TaskType;
                        commandTemp.Parameters["TaskData"].Value = taskStep.TaskData;
                        commandTemp.Parameters["TaskLongData"].Value = taskStep.TaskLongData;
                        commandTemp.ExecuteNonQuery();
                        lastStep++;
                    }
                }
                catch (Exception exception)
                {
                    LogManager.PrxLog.WriteError("UHSTaskManager::AddTask updating database error:");
                    LogManager.PrxLog.WriteException(exception);
                    // The first statement that fails ends the try, so any steps after that point
                    // are not inserted.
                    MessageBox.Show(string.Format("Error adding task : {0}", exception.Message));
                }
                connectionTemp.Close();
            }
        }

        /// <summary>
        /// Does not touch tasks_; the task object is expected to be the one already in the list.
        /// The Tasks row is updated in place, and the steps and hosts are replaced.
        /// </summary>
        public void SaveTask(UHSTask Task)
        {
            ValidateTaskName(Task);
            using (OdbcConnection connectionTemp = new OdbcConnection(UHSDatabase.Instance.ConnectionString))
            {
                try
                {
                    connectionTemp.Open();
                    // TaskId is the last ? because it belongs to the WHERE clause, so its
                    // parameter is added after the eight SET parameters.
                    OdbcCommand commandTemp = new OdbcCommand("UPDATE Tasks SET TaskStatus = ?, Description = ?, GatewayStation = ?, GatewayProtocolAndPort = ?, GatewayPrompt2 = ?, GatewayUsername = ?, TaskUpdate = ?, TaskGroups = ? WHERE TaskId = ?", connectionTemp);
                    commandTemp.Parameters.Add("TaskStatus", OdbcType.Int);
                    commandTemp.Parameters["TaskStatus"].Value = Task.TaskStatus;
                    commandTemp.Parameters.Add("Description", OdbcType.Text);
                    commandTemp.Parameters["Description"].Value = Task.TaskDescription;
                    commandTemp.Parameters.Add("GatewayStation", OdbcType.Text);
                    commandTemp.Parameters["GatewayStation"].Value = Task.TaskGatewayStation;
                    commandTemp.Parameters.Add("GatewayProtocolAndPort", OdbcType.Text);
                    commandTemp.Parameters["GatewayProtocolAndPort"].Value = Task.TaskGatewayProtocolAndPort;
                    commandTemp.Parameters.Add("GatewayPrompt2", OdbcType.Int);
                    commandTemp.Parameters["GatewayPrompt2"].Value = Task.TaskGatewayPrompt;
                    commandTemp.Parameters.Add("GatewayUsername", OdbcType.Text);
                    commandTemp.Parameters["GatewayUsername"].Value = Task.TaskGatewayUsername;
                    commandTemp.Parameters.Add("TaskUpdate", OdbcType.DateTime);
                    commandTemp.Parameters["TaskUpdate"].Value = Task.TaskUpdate;
                    commandTemp.Parameters.Add("TaskGroups", OdbcType.Text);
                    commandTemp.Parameters["TaskGroups"].Value = string.Join(",", Task.TaskGroupIds);
                    commandTemp.Parameters.Add("TaskId", OdbcType.Text);
                    commandTemp.Parameters["TaskId"].Value = Task.TaskId;
                    commandTemp.ExecuteNonQuery();
                    // A separate command keeps commandTemp free to be reset for the step inserts.
                    // Old steps must be deleted first, or the new ones would be added to them.
                    OdbcCommand commandTemp2 = new OdbcCommand("DELETE FROM TaskSteps WHERE TaskId = ?", connectionTemp)
                    {
                        Parameters = { { "TaskId", OdbcType.Text } }
                    };
                    commandTemp2.Parameters["TaskId"].Value = Task.TaskId;
                    commandTemp2.ExecuteNonQuery();
                    // No column list is given, so the five values fill TaskSteps columns in the
                    // order DefineMdb creates them: TaskId, TaskStep, TaskType, TaskData,
                    // TaskLongData.
                    commandTemp.CommandText = "INSERT INTO TaskSteps VALUES (?, ?, ?, ?, ?)";
                    commandTemp.Parameters.Clear();
                    commandTemp.Parameters.Add("TaskId", OdbcType.Text);
                    commandTemp.Parameters.Add("TaskStep", OdbcType.Int);
                    commandTemp.Parameters.Add("TaskType", OdbcType.Int);
                    commandTemp.Parameters.Add("TaskData", OdbcType.Text);
                    commandTemp.Parameters.Add("TaskLongData", OdbcType.Text);
                    int lastStep = 1;
                    foreach (UHSTaskStep taskStep in Task.TaskSteps)
                    {
                        commandTemp.Parameters["TaskId"].Value = Task.TaskId;
                        commandTemp.Parameters["TaskStep"].Value = lastStep;
                        commandTemp.Parameters["TaskType"].Value = taskStep.TaskType;
                        commandTemp.Parameters["TaskData"].Value = taskStep.TaskData;
                        commandTemp.Parameters["TaskLongData"].Value = taskStep.TaskLongData;
                        commandTemp.ExecuteNonQuery();
                        lastStep++;
                    }
                    // Clears the task's host rows so that the loop below writes exactly the hosts
                    // now in Task.TaskHosts.
                    OdbcCommand commandTemp4 = new OdbcCommand("DELETE FROM TaskHosts WHERE TaskId = ?", connectionTemp)
                    {
                        Parameters = { { "TaskId", OdbcType.Text } }
                    };
                    commandTemp4.Parameters["TaskId"].Value = Task.TaskId;
                    commandTemp4.ExecuteNonQuery();
                    // With an explicit column list, TaskId and HostId can sit ninth and tenth; the
                    // parameters below are added in that same order.
                    commandTemp.CommandText = "INSERT INTO TaskHosts (StationName, NetworkAddress, LastStatus, LastUpdate, ConnectStatus, TaskStep, TaskStatus, TaskUpdate, TaskId, HostId, TaskExtra) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                    commandTemp.Parameters.Clear();
                    commandTemp.Parameters.Add("StationName", OdbcType.Text);
                    commandTemp.Parameters.Add("NetworkAddress", OdbcType.Text);
                    commandTemp.Parameters.Add("LastStatus", OdbcType.Int);
                    commandTemp.Parameters.Add("LastUpdate", OdbcType.DateTime);
                    commandTemp.Parameters.Add("ConnectStatus", OdbcType.Int);
                    commandTemp.Parameters.Add("TaskStep", OdbcType.Int);
                    commandTemp.Parameters.Add("TaskStatus", OdbcType.Int);
                    commandTemp.Parameters.Add("TaskUpdate", OdbcType.DateTime);
                    commandTemp.Parameters.Add("TaskId", OdbcType.Text);
                    commandTemp.Parameters.Add("HostId", OdbcType.Text);
                    commandTemp.Parameters.Add("TaskExtra", OdbcType.Text);
                    // TaskId is the same for every host row, so it is set once before the loop,
                    // while the other values change on each pass.
                    commandTemp.Parameters["TaskId"].Value = Task.TaskId;
                    int lastHostStep = 1;
                    foreach (KeyValuePair<string, UHSTaskHost> taskHostkey in Task.TaskHosts)
                    {
                        commandTemp.Parameters["HostId"].Value = taskHostkey.Value.HostId;
                        commandTemp.Parameters["StationName"].Value = taskHostkey.Value.StationName;
                        commandTemp.Parameters["NetworkAddress"].Value = taskHostkey.Value.NetworkAddress;
                        commandTemp.Parameters["LastStatus"].Value = taskHostkey.Value.LastStatus;
                        commandTemp.Parameters["LastUpdate"].Value = taskHostkey.Value.LastUpdate;
                        commandTemp.Parameters["ConnectStatus"].Value = taskHostkey.Value.ConnectStatus;
                        commandTemp.Parameters["TaskStep"].Value = taskHostkey.Value.TaskStep;
                        commandTemp.Parameters["TaskStatus"].Value = taskHostkey.Value.TaskStatus;
                        commandTemp.Parameters["TaskUpdate"].Value = taskHostkey.Value.TaskUpdate;
                        commandTemp.Parameters["TaskExtra"].Value = taskHostkey.Value.TaskExtra;
                        commandTemp.ExecuteNonQuery();
                        lastHostStep++;
                    }
                }
                catch (Exception exception)
                {
                    LogManager.PrxLog.WriteError("UHSTaskManager::SaveTask updating database error:");
                    LogManager.PrxLog.WriteException(exception);
                    MessageBox.Show(string.Format("Error saving task : {0}", exception.Message));
                }
                connectionTemp.Close();
            }
        }

        public void UnloadTasks()
        {
            try
            {
                if (tasks_ != null)
                {
                    foreach (UHSTask taskitem in tasks_)
                    {
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.PrxLog.WriteError("UHSTaskManager::UnloadTasks caught exception:");
                LogManager.PrxLog.WriteException(exception);
            }
        }

        /// <summary>
        /// Replaces tasks_ with the database contents in three passes. If a pass fails, a message
        /// is shown and the method returns, leaving tasks_ with whatever was read by then; for
        /// example, a failure in the hosts pass leaves later tasks without a TaskHosts dictionary.
        /// </summary>
        public void LoadTasks()
        {
            using (OdbcConnection connectionTemp = new OdbcConnection(UHSDatabase.Instance.ConnectionString))
            {
                try
                {
                    connectionTemp.Open();
                    // Created after Open succeeds, so a failed open leaves the previous tasks_ in
                    // place.
                    tasks_ = new List<UHSTask>();
                    // Naming the columns keeps the GetXxx positions below fixed, whatever column
                    // order an upgraded Tasks table has.
                    OdbcCommand commandTemp = new OdbcCommand("SELECT TaskId, TaskStatus, Description, GatewayStation, GatewayProtocolAndPort, GatewayPrompt2, GatewayUsername, TaskUpdate, TaskGroups from Tasks", connectionTemp);
                    OdbcDataReader dataReaderTemp = commandTemp.ExecuteReader();
                    if (dataReaderTemp.HasRows)
                    {
                        while (dataReaderTemp.Read())
                        {
                            // GetString and GetInt32 throw on a NULL field, so one row with a NULL
                            // in any of these columns sends control to the catch and stops the
                            // load.
                            UHSTask taskItem = new UHSTask
                            {
                                TaskId = dataReaderTemp.GetString(0),
                                TaskStatus = (UHSTaskStatus)dataReaderTemp.GetInt32(1),
                                TaskDescription = dataReaderTemp.GetString(2),
                                TaskGatewayStation = dataReaderTemp.GetString(3),
                                TaskGatewayProtocolAndPort = dataReaderTemp.GetString(4),
                                TaskGatewayPrompt = (UHSTaskConnectAs)dataReaderTemp.GetInt32(5),
                                TaskGatewayUsername = dataReaderTemp.GetString(6),
                                TaskUpdate = dataReaderTemp.GetDateTime(7),
                                TaskGroupIds = dataReaderTemp.GetString(8).Split(',').ToList()
                            };
                            // Tasks stored as running come back paused, so a restart does not
                            // treat them as still running.
                            if (taskItem.TaskStatus == UHSTaskStatus.running)
                            {
                                taskItem.TaskStatus = UHSTaskStatus.paused;
                            }
                            tasks_.Add(taskItem);
                        }
                    }
                    dataReaderTemp.Close();
                }
                catch (Exception exception)
                {
                    LogManager.PrxLog.WriteError("UHSTaskManager::LoadTasks reading database error:");
                    LogManager.PrxLog.WriteException(exception);
                    MessageBox.Show(string.Format("Error loading tasks : {0}", exception.Message));
                    connectionTemp.Close();
                    return;
                }
                try
                {
                    foreach (UHSTask taskItem in tasks_)
                    {
                        taskItem.TaskSteps = new List<UHSTaskStep>();
                        // SELECT * returns columns in TaskSteps table order, which the positions 2
                        // to 4 below rely on.
                        OdbcCommand commandTemp = new OdbcCommand("SELECT * from TaskSteps WHERE TaskId = ?", connectionTemp);
                        commandTemp.Parameters.Add("TaskId", OdbcType.Text);
                        commandTemp.Parameters["TaskId"].Value = taskItem.TaskId;
                        OdbcDataReader dataReaderTemp = commandTemp.ExecuteReader();
                        if (dataReaderTemp.HasRows)
                        {
                            while (dataReaderTemp.Read())
                            {
                                // Column 1, the stored step number, is not read; each step's
                                // position in TaskSteps comes from the order in which the rows are
                                // returned.
                                UHSTaskStep taskStepItem = new UHSTaskStep
                                {
                                    TaskType = (UHSTaskStepType)dataReaderTemp.GetInt32(2),
                                    TaskData = dataReaderTemp.GetString(3),
                                    TaskLongData = dataReaderTemp.GetString(4)
                                };
                                taskItem.TaskSteps.Add(taskStepItem);
                            }
                        }
                        dataReaderTemp.Close();
                    }
                }
                catch (Exception exception)
                {
                    LogManager.PrxLog.WriteError("UHSTaskManager::LoadTasks reading task steps error:");
                    LogManager.PrxLog.WriteException(exception);
                    MessageBox.Show(string.Format("Error loading task steps : {0}", exception.Message));
                    connectionTemp.Close();
                    return;
                }
                try
                {
                    foreach (UHSTask taskItem in tasks_)
                    {
                        // The row count only sets the dictionary's starting capacity; the same
                        // command is then reused, with its TaskId parameter, for the actual read.
                        OdbcCommand commandTemp = new OdbcCommand("SELECT Count(*) from TaskHosts WHERE TaskId = ?", connectionTemp);
                        commandTemp.Parameters.Add("TaskId", OdbcType.Text);
                        commandTemp.Parameters["TaskId"].Value = taskItem.TaskId;
                        int rows = int.Parse(commandTemp.ExecuteScalar().ToString());
                        taskItem.TaskHosts = new Dictionary<string, UHSTaskHost>(rows);
                        commandTemp.CommandText = "SELECT * from TaskHosts WHERE TaskId = ?";
                        OdbcDataReader dataReaderTemp = commandTemp.ExecuteReader();
                        if (dataReaderTemp.HasRows)
                        {
                            while (dataReaderTemp.Read())
                            {
                                // Positions 1 to 10 follow the TaskHosts order from DefineMdb.
                                // Position 10 is TaskExtra, which UpgradeMdb5 appends last in
                                // upgraded files, so it lines up there too.
                                UHSTaskHost taskHostItem = new UHSTaskHost
                                {
                                    HostId = dataReaderTemp.GetString(1),
                                    StationName = dataReaderTemp.GetString(2),
                                    NetworkAddress = dataReaderTemp.GetString(3),
                                    LastStatus = dataReaderTemp.GetInt32(4),
                                    LastUpdate = dataReaderTemp.GetDateTime(5),
                                    ConnectStatus = dataReaderTemp.GetInt32(6),
                                    TaskStep = dataReaderTemp.GetInt32(7),
                                    TaskStatus = dataReaderTemp.GetInt32(8),
                                    TaskUpdate = dataReaderTemp.GetDateTime(9),
                                    TaskExtra = dataReaderTemp.GetString(10)
                                };
                                // Dictionary.Add throws if a task has two host rows with the same
                                // HostId, which ends this pass through the catch below.
                                taskItem.TaskHosts.Add(taskHostItem.HostId, taskHostItem);
                            }
                        }
                        dataReaderTemp.Close();
                    }
                }
                catch (Exception exception)
                {
                    LogManager.PrxLog.WriteError("UHSTaskManager::LoadTasks reading task Hosts error:");
                    LogManager.PrxLog.WriteException(exception);
                    MessageBox.Show(string.Format("Error loading task Hosts : {0}", exception.Message));
                    connectionTemp.Close();
                    return;
                }
                connectionTemp.Close();
            }
        }
    }
}
