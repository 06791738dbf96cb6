// Stand-in for Proxy.Log, the maker's logging library: each line, timestamped, goes to a log file
// named after the app in the temporary folder.
using System;
using System.IO;
using System.Reflection;

namespace Proxy.Log
{
    public class LogManager
    {
        private static readonly object lock_ = new object();

        private readonly string path_;

        private LogManager(string app)
        {
            path_ = Path.Combine(Path.GetTempPath(), app + ".log");
        }

        public static LogManager PrxLog { get; private set; } = new LogManager("UpdateHostSettings");

        public static void InitializeDebugLogger(string app, string prefix, Assembly assembly, bool enabled)
        {
            PrxLog = new LogManager(app);
            PrxLog.WriteInfo("{0} {1} started", prefix, assembly.GetName().Version);
        }

        private void Write(string level, string format, object[] args)
        {
            string text = args.Length == 0 ? format : string.Format(format, args);
            lock (lock_)
            {
                File.AppendAllText(path_, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, text, Environment.NewLine));
            }
        }

        public void WriteInfo(string format, params object[] args)
        {
            Write("INFO", format, args);
        }

        public void WriteError(string format, params object[] args)
        {
            Write("ERROR", format, args);
        }

        public void WriteException(Exception exception)
        {
            Write("ERROR", exception.ToString(), new object[0]);
        }
    }
}
