// Stand-in for the ProxySDKv10 error texts (COM): the texts of the HRESULTs the gateway stand-in
// raises and of the program's own codes (UHSErrors); any other code throws, as an unknown one does.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ProxySDKv10
{
    public class ProxyErrorInfo
    {
        private static readonly Dictionary<uint, string> texts_ = new Dictionary<uint, string>
        {
            { 0x0A0D0401, "The Host install has started." },
            { 0x0A0D0402, "The Host is already up to date." },
            { 0x8000FFFF, "Unexpected error." },
            { 0x80004005, "Unspecified error." },
            { 0x80070057, "One or more arguments are invalid." },
            { 0x80070005, "Access denied." },
            { 0x8A0C1007, "The authentication user name or password was not found." },
            { 0x8A0C1008, "The authentication user name or password was not found." },
            { 0x8A0C1009, "Access denied to Host Settings on the gateway." },
            { 0x8A0D020A, "Write access denied to the host settings." },
            { 0x8A0D020B, "Only admin users can change settings." },
            { 0x8A0D0309, "This task is not supported for this host OS." },
            { 0xC004C009, "Net Session: the old password is required." },
            { 0xC004C00A, "Net Session: the username and password are required." },
            { 0xC004C01C, "Access denied to create a session on the host." },
            { 0xC004C054, "Net Session: authentication error." },
            { 0x80072AF9, "The gateway could not be found." },
            { 0x8007089A, "Not connected." },
            { 0x800706BA, "The RPC server is unavailable." },
        };

        internal static string Text(int hr)
        {
            string text;
            return texts_.TryGetValue((uint)hr, out text) ? text : string.Format("Error 0x{0:X}", hr);
        }

        public string MessageForID(uint hr)
        {
            string text;
            if (!texts_.TryGetValue(hr, out text))
            {
                throw new COMException("No message for this code", unchecked((int)0x80070057));
            }
            return text;
        }
    }
}
