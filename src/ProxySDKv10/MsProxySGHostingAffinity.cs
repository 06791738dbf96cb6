/*
 * Declares delegate types whose signatures match event callbacks of two COM event sets, one set
 * per GUID scope in the TypeIdentifier attributes. TypeIdentifier gives each delegate type
 * equivalence, so the runtime treats delegates with the same scope and identifier in other
 * assemblies as one type. Both sets report connect success, connect failure and disconnect with
 * plain int codes, and the GW set also reports host-control changes and connect progress.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ProxySDKv10
{
    // Delegates

    [TypeIdentifier("F6323011-2910-11E2-A0AC-005056C00008", "ProxySDKv10._ProxyGWEvents_onActiveHostCtrlDataChangedEventHandler")]
    public delegate void _ProxyGWEvents_onActiveHostCtrlDataChangedEventHandler(ActiveHostCtrlConnectionProperty eFlags, [MarshalAs(UnmanagedType.Interface)] IProxyGWHostCtrlConnection pHostCtrlConnection);

    [TypeIdentifier("F6323011-2910-11E2-A0AC-005056C00008", "ProxySDKv10._ProxyGWEvents_onConnectFailedEventHandler")]
    public delegate void _ProxyGWEvents_onConnectFailedEventHandler(int hr);

    [TypeIdentifier("F6323011-2910-11E2-A0AC-005056C00008", "ProxySDKv10._ProxyGWEvents_onConnectProgressEventHandler")]
    public delegate void _ProxyGWEvents_onConnectProgressEventHandler(int nProgress);

    [TypeIdentifier("F6323011-2910-11E2-A0AC-005056C00008", "ProxySDKv10._ProxyGWEvents_onConnectSucceededEventHandler")]
    public delegate void _ProxyGWEvents_onConnectSucceededEventHandler();

    [TypeIdentifier("F6323011-2910-11E2-A0AC-005056C00008", "ProxySDKv10._ProxyGWEvents_onDisconnectEventHandler")]
    public delegate void _ProxyGWEvents_onDisconnectEventHandler(int hrResult);

    /// <summary>
    /// This has the same signature as the GW connect-failed delegate, but its scope and identifier
    /// differ, so the two are distinct types and can't be used in place of each other.
    /// </summary>
    [TypeIdentifier("F6323014-2910-11E2-A0AC-005056C00008", "ProxySDKv10._ProxyHAEvents_onConnectFailedEventHandler")]
    public delegate void _ProxyHAEvents_onConnectFailedEventHandler(int hr);

    [TypeIdentifier("F6323014-2910-11E2-A0AC-005056C00008", "ProxySDKv10._ProxyHAEvents_onConnectSucceededEventHandler")]
    public delegate void _ProxyHAEvents_onConnectSucceededEventHandler();

    [TypeIdentifier("F6323014-2910-11E2-A0AC-005056C00008", "ProxySDKv10._ProxyHAEvents_onDisconnectEventHandler")]
    public delegate void _ProxyHAEvents_onDisconnectEventHandler(int hrResult);
}
