// Stand-in for the ProxySDKv10 gateway SDK (COM): a plain stand-in for a gateway server, not a
// rebuild of it. Station NAME is served from NAME.json in the folder named by GATEWAY_STUB_DIR
// (see stubs/gateways/example.json); there is no sign-in beyond the accounts the file lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web.Script.Serialization;
using Proxy.Log;

namespace ProxySDKv10
{
    public enum UserCategoryEnum
    {
        usercatUser = 0,
        usercatAdmin = 1,
        usercatLimitedAdmin = 2,
        usercatSystem = 3,
    }

    public enum GatewayPromptType
    {
        TPP_IMPERSONATE_LOGGEDIN = 0,
        TPP_SPECIFIC_ACCOUNT = 1,
    }

    /// <summary>
    /// One gateway as its file describes it, shared by every ProxyGW connected to it for the life of
    /// the process, so host changes stay in memory.
    /// </summary>
    internal class StubGateway
    {
        private static readonly Dictionary<string, StubGateway> loaded_ = new Dictionary<string, StubGateway>(StringComparer.OrdinalIgnoreCase);

        public string Name;
        public string FilePath;
        public ProxyVersion Version;
        public Dictionary<string, object> Accounts;
        public UserCategoryEnum LoggedInCategory;
        public List<ProxyGWGroup> Groups = new List<ProxyGWGroup>();
        public Dictionary<string, StubHost> Hosts = new Dictionary<string, StubHost>();
        public Dictionary<string, string> Tokens = new Dictionary<string, string>();

        public event Action<ActiveHostCtrlConnectionProperty, IProxyGWHostCtrlConnection> HostChanged;

        public static StubGateway Find(string station)
        {
            lock (loaded_)
            {
                // A gateway whose file is gone is gone, even when it was loaded before.
                string file = Path.Combine(Environment.GetEnvironmentVariable("GATEWAY_STUB_DIR") ?? ".", station + ".json");
                if (station.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(file))
                {
                    return null;
                }
                StubGateway gateway;
                if (!loaded_.TryGetValue(station, out gateway))
                {
                    gateway = new StubGateway(station, (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(File.ReadAllText(file)));
                    gateway.FilePath = file;
                    loaded_[station] = gateway;
                }
                return gateway;
            }
        }

        private StubGateway(string name, Dictionary<string, object> json)
        {
            Name = name;
            Version = new ProxyVersion((string)json["version"]);
            Accounts = (Dictionary<string, object>)json["accounts"];
            LoggedInCategory = Category((string)json["loggedInCategory"]);
            foreach (Dictionary<string, object> h in (object[])json["hosts"])
            {
                StubHost host = new StubHost(this, h);
                Hosts[host.key] = host;
            }
            foreach (Dictionary<string, object> g in (object[])json["groups"])
            {
                Groups.Add(new ProxyGWGroup(this, g));
            }
        }

        public static UserCategoryEnum Category(string name)
        {
            return (UserCategoryEnum)Enum.Parse(typeof(UserCategoryEnum), name);
        }

        public void RaiseHostChanged(ActiveHostCtrlConnectionProperty flags, IProxyGWHostCtrlConnection connection)
        {
            HostChanged?.Invoke(flags, connection);
        }
    }

    public class ProxyCustomization
    {
        public string productName { get; set; }

        public string messageCaption { get; set; }
    }

    public class ProxyVersion : IProxyVersion
    {
        public ProxyVersion(string text)
        {
            int[] parts = text.Split('.').Select(int.Parse).ToArray();
            version = text;
            major = parts[0];
            minor = parts[1];
            buildNo = parts[2];
        }

        public int major { get; private set; }

        public int minor { get; private set; }

        public int buildNo { get; private set; }

        public string version { get; private set; }
    }

    public class ProxyGWSettings
    {
        internal ProxyGWSettings(StubGateway gateway)
        {
            gatewayVersion = gateway.Version;
        }

        public IProxyVersion gatewayVersion { get; private set; }
    }

    public class ProxyAuthenticatedUser
    {
        public string userName { get; internal set; }

        public UserCategoryEnum userCategory { get; internal set; }

        public string accessToken { get; internal set; }
    }

    public class ProxyStation
    {
        private readonly ProxyGW gateway_;

        internal ProxyStation(ProxyGW gateway)
        {
            gateway_ = gateway;
        }

        public int isConnected
        {
            get { return gateway_.Gateway != null ? 1 : 0; }
        }
    }

    public class ProxyGW
    {
        /// <summary>HRESULT of a connect to a station that has no gateway file.</summary>
        internal const int E_GATEWAY_NOT_FOUND = unchecked((int)0x80072AF9);

        /// <summary>HRESULT of a call that needs a connected gateway.</summary>
        internal const int E_NOT_CONNECTED = unchecked((int)0x8007089A);

        private const int E_USERNAME_NOT_FOUND = unchecked((int)0x8A0C1007);

        /// <summary>HRESULT of a connection ended because its gateway went away.</summary>
        private const int E_RPC_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);

        private readonly SynchronizationContext context_ = SynchronizationContext.Current;

        private readonly object lock_ = new object();

        private StubGateway gateway_;

        private ProxyAuthenticatedUser user_;

        /// <summary>Checks every second, while connected, that the gateway's file is still there.</summary>
        private Timer watch_;

        public ProxyGW()
        {
            customization = new ProxyCustomization();
            currentStation = new ProxyStation(this);
        }

        public event _ProxyGWEvents_onConnectProgressEventHandler onConnectProgress;

        public event _ProxyGWEvents_onConnectSucceededEventHandler onConnectSucceeded;

        public event _ProxyGWEvents_onConnectFailedEventHandler onConnectFailed;

        public event _ProxyGWEvents_onDisconnectEventHandler onDisconnect;

        public event _ProxyGWEvents_onActiveHostCtrlDataChangedEventHandler onActiveHostCtrlDataChanged;

        public string appname { get; set; }

        public ProxyCustomization customization { get; private set; }

        public ProxyStation currentStation { get; private set; }

        internal StubGateway Gateway
        {
            get { lock (lock_) { return gateway_; } }
        }

        private StubGateway Connected
        {
            get
            {
                return Gateway ?? throw new COMException("Not connected to a gateway", E_NOT_CONNECTED);
            }
        }

        /// <summary>
        /// Events go to the context the object was created on, as an apartment-threaded object's do.
        /// </summary>
        internal void Raise(Action raise)
        {
            Raise(context_, raise);
        }

        internal static void Raise(SynchronizationContext context, Action raise)
        {
            if (context != null && context != SynchronizationContext.Current)
            {
                context.Send(_ => raise(), null);
            }
            else
            {
                raise();
            }
        }

        public void connect(string station, string protocol, int port, GatewayPromptType prompt, string username, string credentials)
        {
            Drop();
            Raise(() => onConnectProgress?.Invoke(1));
            StubGateway gateway = StubGateway.Find(station);
            int hr = 0;
            ProxyAuthenticatedUser user = null;
            if (gateway == null)
            {
                hr = E_GATEWAY_NOT_FOUND;
            }
            else if (prompt == GatewayPromptType.TPP_IMPERSONATE_LOGGEDIN)
            {
                user = new ProxyAuthenticatedUser { userName = Environment.UserName, userCategory = gateway.LoggedInCategory, accessToken = "" };
            }
            else
            {
                string account = gateway.Accounts.Keys.FirstOrDefault(a => string.Equals(a, username, StringComparison.OrdinalIgnoreCase));
                string token = null;
                credentials = credentials ?? "";
                lock (gateway.Tokens)
                {
                    if (account != null && credentials.StartsWith("[<Token>]") && !(gateway.Tokens.TryGetValue(credentials.Substring(9), out token) && token == account))
                    {
                        account = null;
                    }
                    if (account != null)
                    {
                        token = Guid.NewGuid().ToString("N");
                        gateway.Tokens[token] = account;
                    }
                }
                if (account == null)
                {
                    hr = E_USERNAME_NOT_FOUND;
                }
                else
                {
                    user = new ProxyAuthenticatedUser { userName = account, userCategory = StubGateway.Category((string)gateway.Accounts[account]), accessToken = token };
                }
            }
            Raise(() => onConnectProgress?.Invoke(999));
            if (hr != 0)
            {
                LogManager.PrxLog.WriteInfo("Gateway stand-in: connect to {0} failed, hr=0x{1:X}", station, hr);
                Raise(() => onConnectFailed?.Invoke(hr));
                throw new COMException(ProxyErrorInfo.Text(hr), hr);
            }
            lock (lock_)
            {
                gateway_ = gateway;
                user_ = user;
                settings = new ProxyGWSettings(gateway);
                watch_ = new Timer(_ => Watch(gateway), null, 1000, 1000);
            }
            gateway.HostChanged += HostChanged;
            LogManager.PrxLog.WriteInfo("Gateway stand-in: {0} connected to {1} as {2}", appname, station, user.userName);
            Raise(() => onConnectSucceeded?.Invoke());
        }

        private void HostChanged(ActiveHostCtrlConnectionProperty flags, IProxyGWHostCtrlConnection connection)
        {
            Raise(() => onActiveHostCtrlDataChanged?.Invoke(flags, connection));
        }

        /// <summary>
        /// A gateway whose file was removed has gone away: the connection to it ends with an error.
        /// </summary>
        private void Watch(StubGateway gateway)
        {
            if (!File.Exists(gateway.FilePath) && Drop(gateway) != null)
            {
                LogManager.PrxLog.WriteInfo("Gateway stand-in: {0} went away, connection of {1} dropped", gateway.Name, appname);
                Raise(() => onDisconnect?.Invoke(E_RPC_SERVER_UNAVAILABLE));
            }
        }

        /// <summary>
        /// Leaves the gateway connected to, if any (and only if it is the given one), and returns it.
        /// </summary>
        private StubGateway Drop(StubGateway only = null)
        {
            StubGateway gateway;
            lock (lock_)
            {
                gateway = gateway_;
                if (only != null && gateway != only)
                {
                    return null;
                }
                gateway_ = null;
                user_ = null;
                watch_?.Dispose();
                watch_ = null;
            }
            if (gateway != null)
            {
                gateway.HostChanged -= HostChanged;
            }
            return gateway;
        }

        public void disconnect()
        {
            if (Drop() != null)
            {
                Raise(() => onDisconnect?.Invoke(0));
            }
        }

        public ProxyAuthenticatedUser currentAuthenticatedUser
        {
            get
            {
                lock (lock_)
                {
                    return gateway_ != null ? user_ : throw new COMException("Not connected to a gateway", E_NOT_CONNECTED);
                }
            }
        }

        public ProxyGWSettings settings { get; private set; }

        public int controlID
        {
            get { return Connected.GetHashCode(); }
        }

        public IProxyGWGroups getAllGroups()
        {
            return new ProxyGWGroups(Connected.Groups);
        }

        public IProxyGWGroups getGroups()
        {
            return new ProxyGWGroups(Connected.Groups.Where(g => g.parentGroupID == ""));
        }
    }

    public class ProxyGWGroups : IProxyGWGroups
    {
        private readonly List<IProxyGWGroup> groups_;

        internal ProxyGWGroups(IEnumerable<ProxyGWGroup> groups)
        {
            groups_ = groups.Cast<IProxyGWGroup>().ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return groups_.GetEnumerator();
        }

        public IProxyGWGroup Item(object varIndex)
        {
            IProxyGWGroup group = groups_.FirstOrDefault(g => g.groupID == varIndex.ToString());
            if (group == null)
            {
                throw new COMException("No such group", unchecked((int)0x80070057));
            }
            return group;
        }

        public int isItem(object varIndex)
        {
            return groups_.Any(g => g.groupID == varIndex.ToString()) ? 1 : 0;
        }
    }

    public class ProxyGWGroup : IProxyGWGroup
    {
        private readonly StubGateway gateway_;

        private readonly List<string> hostKeys_;

        internal ProxyGWGroup(StubGateway gateway, Dictionary<string, object> json)
        {
            gateway_ = gateway;
            groupID = (string)json["id"];
            groupName = (string)json["name"];
            parentGroupID = json.ContainsKey("parent") ? (string)json["parent"] : "";
            GroupType = (GroupType)Convert.ToInt32(json["type"]);
            hostKeys_ = json.ContainsKey("hosts") ? ((object[])json["hosts"]).Cast<string>().ToList() : new List<string>();
        }

        public string groupID { get; private set; }

        public string parentGroupID { get; private set; }

        public string groupName { get; set; }

        public GroupType GroupType { get; set; }

        public IProxyGWHosts getHosts()
        {
            return new ProxyGWHosts(hostKeys_.Select(k => gateway_.Hosts[k]));
        }

        public IProxyGWGroups getGroups()
        {
            return new ProxyGWGroups(gateway_.Groups.Where(g => g.parentGroupID == groupID));
        }
    }

    public class ProxyGWHosts : IProxyGWHosts
    {
        private readonly List<IProxyGWHost> hosts_;

        internal ProxyGWHosts(IEnumerable<StubHost> hosts)
        {
            hosts_ = hosts.Cast<IProxyGWHost>().ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return hosts_.GetEnumerator();
        }

        public IProxyGWHost Item(object varIndex)
        {
            return hosts_.First(h => h.key == varIndex.ToString());
        }
    }

    public class ProxyGWHostCtrlConnection : IProxyGWHostCtrlConnection
    {
        internal ProxyGWHostCtrlConnection(StubHost host)
        {
            key = host.key;
            workstationID = host.key.Substring(2);
            isConnected = 1;
        }

        public string key { get; private set; }

        public string workstationID { get; private set; }

        public int isConnected { get; private set; }

        public int isInbound { get; private set; }
    }
}
