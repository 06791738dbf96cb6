// Stand-in for the ProxySDKv10 host side (COM): the hosts of a gateway stand-in (ProxyGW.cs), as
// their gateway file describes them. Changes to a host stay in memory and go to the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using PROXY.OLE.Interop;
using Proxy.Log;

namespace ProxySDKv10
{
    /// <summary>
    /// One host of a gateway file: what the gateway lists of it, and what a connection to it finds.
    /// </summary>
    internal class StubHost : IProxyGWHost
    {
        private readonly StubGateway gateway_;

        public bool Is64Bit;
        public string Version;
        public int SettingsAccess;
        public int AdminAccess;
        public HashSet<int> Supported;
        public int ConnectHr;
        public Dictionary<string, object> Settings;
        public List<ProxyHAHostReport> Reports = new List<ProxyHAHostReport>();

        public StubHost(StubGateway gateway, Dictionary<string, object> json)
        {
            gateway_ = gateway;
            key = (string)json["key"];
            stationName = (string)json["station"];
            address = (string)json["address"];
            protocol = (string)json["protocol"];
            lastStatus = Convert.ToInt32(json["lastStatus"]);
            transience = Convert.ToInt32(json["transience"]);
            lastUpdate = DateTime.Now;
            Is64Bit = (bool)json["is64bit"];
            Version = (string)json["version"];
            SettingsAccess = Convert.ToInt32(json["settingsMaxAccess"]);
            AdminAccess = Convert.ToInt32(json["adminMaxAccess"]);
            Supported = new HashSet<int>(((object[])json["supportedSettings"]).Select(Convert.ToInt32));
            ConnectHr = json.ContainsKey("connectHr") ? Convert.ToInt32(json["connectHr"]) : 0;
            Settings = (Dictionary<string, object>)json["settings"];
        }

        public string Gateway
        {
            get { return gateway_.Name; }
        }

        public string key { get; private set; }

        public string protocol { get; private set; }

        public string address { get; private set; }

        public string stationName { get; private set; }

        public object lastUpdate { get; private set; }

        public int lastStatus { get; private set; }

        public int transience { get; private set; }

        /// <summary>
        /// Runs the new version at once and files its report; a moment later the host is back, which
        /// its gateway announces.
        /// </summary>
        public void Upgrade(string imageFile, string imageVersion)
        {
            lock (this)
            {
                Reports.Add(new ProxyHAHostReport(DateTime.Now, string.Format("Install of {0}\r\nVersion {1} replaced version {2}\r\nResult: success", imageFile, imageVersion, Version)));
                Version = imageVersion;
            }
            LogManager.PrxLog.WriteInfo("Host stand-in {0}/{1}: upgraded to {2} from {3}", gateway_.Name, key, imageVersion, imageFile);
            Task.Delay(500).ContinueWith(_ => gateway_.RaiseHostChanged(ActiveHostCtrlConnectionProperty.controlAdded | ActiveHostCtrlConnectionProperty.controlpropIsConnected, new ProxyGWHostCtrlConnection(this)));
        }
    }

    public class ProxyHAHostReport : IProxyHAHostReport
    {
        private readonly string contents_;

        internal ProxyHAHostReport(DateTime time, string contents)
        {
            dateTime = time;
            contents_ = contents;
        }

        public object dateTime { get; private set; }

        public string getContents()
        {
            return contents_;
        }
    }

    public class ProxyHostStatus
    {
        internal ProxyHostStatus(StubHost host)
        {
            platformID = host.Is64Bit ? 0xA000 : 0x8000;
            version = host.Version;
        }

        public int platformID { get; private set; }

        public string version { get; private set; }
    }

    public class ProxySecurity : IProxySecurity_v9
    {
        internal ProxySecurity(int access)
        {
            maxAccess = access;
        }

        public int maxAccess { get; private set; }
    }

    public class ProxyHostSettings : IProxyHostSettings, IPersistPropertyBag2
    {
        private readonly StubHost host_;

        internal ProxyHostSettings(StubHost host)
        {
            host_ = host;
        }

        public int this[SupportedSettings dispid]
        {
            get { return host_.Supported.Contains((int)dispid) ? 1 : 0; }
        }

        public IProxySecurity_v9 settingsSecurity_v9
        {
            get { return new ProxySecurity(host_.SettingsAccess); }
        }

        public IProxySecurity_v9 adminSecurity_v9
        {
            get { return new ProxySecurity(host_.AdminAccess); }
        }

        public int GetClassID(out Guid pClassID)
        {
            pClassID = GetType().GUID;
            return 0;
        }

        public void InitNew()
        {
        }

        /// <summary>
        /// Applies each property of the bag to the host's settings.
        /// </summary>
        public void Load(IPropertyBag2 pPropBag, IErrorLog pErrLog)
        {
            uint count;
            pPropBag.CountProperties(out count);
            for (uint i = 0; i < count; i++)
            {
                PROPBAG2[] info = new PROPBAG2[1];
                uint got;
                pPropBag.GetPropertyInfo(i, 1, info, out got);
                object[] value = new object[1];
                pPropBag.Read(1, info, pErrLog, value, new int[1]);
                lock (host_)
                {
                    host_.Settings[info[0].pstrName] = value[0];
                }
                LogManager.PrxLog.WriteInfo("Host stand-in {0}/{1}: setting {2} = {3}", host_.Gateway, host_.key, info[0].pstrName, new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(value[0]));
            }
        }

        public void Save(IPropertyBag2 pPropBag, int fClearDirty, int fSaveAllProperties)
        {
            throw new NotSupportedException();
        }

        public int IsDirty()
        {
            return 1;
        }
    }

    public class ProxyHA
    {
        /// <summary>Success codes of installHostUpgrade.</summary>
        private const int S_HOST_INSTALLSTARTED = 0x0A0D0401, S_HOST_ISUPTODATE = 0x0A0D0402;

        private readonly SynchronizationContext context_ = SynchronizationContext.Current;

        private StubHost host_;

        public event _ProxyHAEvents_onConnectSucceededEventHandler onConnectSucceeded;

        public event _ProxyHAEvents_onConnectFailedEventHandler onConnectFailed;

        public event _ProxyHAEvents_onDisconnectEventHandler onDisconnect;

        private StubHost Host
        {
            get { return host_ ?? throw new COMException("Not connected to a host", ProxyGW.E_NOT_CONNECTED); }
        }

        public void connect(ProxyGW gateway, string hostKey)
        {
            StubGateway connected = gateway.Gateway;
            StubHost host = null;
            int hr = connected == null ? ProxyGW.E_NOT_CONNECTED
                : !connected.Hosts.TryGetValue(hostKey, out host) ? ProxyGW.E_GATEWAY_NOT_FOUND
                : host.ConnectHr;
            if (hr != 0)
            {
                ProxyGW.Raise(context_, () => onConnectFailed?.Invoke(hr));
                throw new COMException(ProxyErrorInfo.Text(hr), hr);
            }
            host_ = host;
            ProxyGW.Raise(context_, () => onConnectSucceeded?.Invoke());
        }

        public void disconnect()
        {
            if (host_ != null)
            {
                host_ = null;
                ProxyGW.Raise(context_, () => onDisconnect?.Invoke(0));
            }
        }

        public ProxyHostStatus status
        {
            get { return new ProxyHostStatus(Host); }
        }

        public IProxyHostSettings hostSettings
        {
            get { return new ProxyHostSettings(Host); }
        }

        public int installHostUpgrade(string imageFile, string imageVersion)
        {
            StubHost host = Host;
            if (host.Version == imageVersion)
            {
                return S_HOST_ISUPTODATE;
            }
            host.Upgrade(imageFile, imageVersion);
            return S_HOST_INSTALLSTARTED;
        }

        public IEnumerable getHostReports(HostReportType type)
        {
            StubHost host = Host;
            lock (host)
            {
                return type == HostReportType.hostreportInstall ? host.Reports.ToList() : new List<ProxyHAHostReport>();
            }
        }
    }
}
