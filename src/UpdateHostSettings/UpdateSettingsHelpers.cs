/*
 * Helpers and plain data holders for updating host settings. Static functions turn proxy error
 * codes into one-line messages and decide which group types are supported. The other classes hold
 * a task step, one host's connection and task state, and a message with a code for task events.
 * All error lookups share one error-info object, created once by the static constructor.
 */
using ProxySDKv10;
using System;
using System.Runtime.InteropServices;

namespace UpdateHostSettings
{
    public class UHSHelpers
    {
        /// <summary>
        /// Created in the static constructor and used by every call to ConvertHresultToErrorString.
        /// </summary>
        private static ProxyErrorInfo prxcmn;

        static UHSHelpers()
        {
            prxcmn = new ProxyErrorInfo();
        }

        public static string StripCRLF(string input)
        {
            // Each CR and LF becomes a space before trimming, so "a\r\nb\r\n" becomes "a  b  " and
            // then "a  b", with two spaces left inside.
            return input.Replace('\r', ' ').Replace('\n', ' ').Trim();
        }

        public static string ConvertHresultToErrorString(int hr)
        {
            // The cast keeps the bits, so a negative code such as -1 is looked up as 0xFFFFFFFF.
            return ConvertHresultToErrorString((uint)hr);
        }

        public static string ConvertHresultToErrorString(uint hr)
        {
            try
            {
                return StripCRLF(prxcmn.MessageForID(hr));
            }
            catch (System.Exception)
            {
            }
            // If the lookup throws, the exception is dropped and the code is shown in hex instead,
            // so 0x80004005 gives "Error 0x80004005".
            return String.Format("Error 0x{0:X}", hr);
        }

        /// <summary>
        /// The operator flag is cleared first, so two types that differ only by that flag get the
        /// same answer.
        /// </summary>
        public static bool IsSupportedGroupType(GroupType type)
        {
            //remove operator flag for checks
            type &= (~GroupType.operatorBitFlag);

            if (type == GroupType.groupTypeManagedHosts) return true;
            if (type == GroupType.groupTypeTransientHosts) return true;
            if (type == GroupType.groupTypeTerminalServices) return true;

            // Apart from the three types listed above, a type is accepted only if it shares no
            // bits with groupTypeSystem.
            if ((type & GroupType.groupTypeSystem) == 0) return true;

            return false;
        }
    }

    public class UHSTaskStep
    {
        public UHSTaskStepType TaskType;
        public string TaskData;
        public string TaskLongData;

        public UHSTaskStep() { }

        public UHSTaskStep(UHSTaskStepType Type, string Data, string LongData)
        {
            TaskType = Type;
            TaskData = Data;
            TaskLongData = LongData;
        }

        public UHSTaskStep(UHSTaskStep other)
        {
            TaskType = other.TaskType;
            TaskData = other.TaskData;
            TaskLongData = other.TaskLongData;
        }
    }

    public class UHSTaskHost
    {
        public string HostId;
        public string StationName;
        public string NetworkAddress;

        public int LastStatus;
        public DateTime LastUpdate;

        public int ConnectStatus;

        public bool HasVisitor;

        public int TaskStep;
        public int TaskStatus;
        public DateTime TaskUpdate;

        public string TaskExtra;

        public UHSTaskHost() { }

        /// <summary>
        /// Connect status, task step and task status start at -1, and TaskUpdate takes the local
        /// time at construction rather than the Update argument.
        /// </summary>
        public UHSTaskHost(string Id, string Station, string Address, int Status, DateTime Update)
        {
            HostId = Id;
            StationName = Station;
            NetworkAddress = Address;

            LastStatus = Status;
            LastUpdate = Update;
            ConnectStatus = -1;

            TaskStep = -1;

            HasVisitor = false;

            TaskStatus = -1;
            TaskUpdate = DateTime.Now;
            TaskExtra = "";
        }
    }

    public class UHSTaskEventArgs : EventArgs
    {
        public string Message;
        public int Code;

        public UHSTaskEventArgs() { }

        /// <summary>
        /// Code stays at 0 with this constructor.
        /// </summary>
        public UHSTaskEventArgs(string Msg)
        {
            Message = Msg;
        }
    }
}
