using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Policy;

namespace PROXY.OLE.Interop
{
	/// <summary>
	/// This interface derives from IUnknown, so methods are called by vtable slot and their
	/// declaration order must match the native interface.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("3127CA40-446E-11CE-8135-00AA004BB851")]		// IErrorLog
	public interface IErrorLog
	{
		void AddError([MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] EXCEPINFO[] pExcepInfo);
	}

	/// <summary>
	/// The field order follows the native EXCEPINFO. Reordering the fields changes the marshalled
	/// layout.
	/// </summary>
	public struct EXCEPINFO
	{
		public ushort wCode;
		public ushort wReserved;
		[MarshalAs(UnmanagedType.BStr)] public string bstrSource;
		[MarshalAs(UnmanagedType.BStr)] public string bstrDescription;
		[MarshalAs(UnmanagedType.BStr)] public string bstrHelpFile;
		public uint dwHelpContext;
		public IntPtr pvReserved;
		public IntPtr pfnDeferredFillIn;
		public int scode;
	}

	/// <summary>
	/// This interface derives from IUnknown, so Read, Write, CountProperties, GetPropertyInfo and
	/// LoadObject must keep this order to match their vtable slots.
	/// </summary>
	[Guid("22F55882-280B-11D0-A8A9-00A0C90C2004"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]			// IPropertyBag2
	public interface IPropertyBag2
	{
		void Read(
			// [in] How many properties? This is the count of entries in both the pPropBag
			// and pvarValue arrays.
			 uint cProperties,

			// [in] array of PROPBAG2 structures, one per property
			 [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] PROPBAG2[] pPropBag,

			// [in] optioanl error log for errors that occur while reading the properties.
			 IErrorLog pErrLog,

			// [out] array of variants - one per property, this array supplies storage
			// for the property data.
			 [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] object[] pvarValue,

			// [out] array of HRESULTs - one per property, receives the error HRESULT of
			// the property - S_OK indicates success (errors can mean the property was not
			// found or the data could not be coerced into the specified type).
			 [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] int[] phrError);

		void Write(uint cProperties,
			 PROPBAG2[] pPropBag,
			 ref object pvarValue);

		void CountProperties(
			// [out] Count of properties in this property bag.
			 out uint pcProperties);

		void GetPropertyInfo(
			// [in] Index of first property to retrieve information about
			 uint iProperty,

			// [in] Number of elements in the pPropBag array
			 uint cProperties,

			// [in] Pointer to an array of PROPBAG2 structures into which information
			// is to be written. The array must contain cProperties elements, and should
			// be allocated by the caller.
			 PROPBAG2[] pPropBag,
			// [out] Pointer to a value that receives a count of the properties for which
			// information was written.
			 out uint pcProperties);

		void LoadObject(
			// [in] Pointer to an LPOLESTR that specifies the name of the object in the
			// property bag whose contents are being preserved.
			 string pstrName,

			// [in] dwHint provides hints as to the action to be performed. If LoadObject
			// is called during the loading of a linked object, dwHint can be Read to read
			// from the property bag, or ReadMultiple to read multiple items from it
			 uint dwHint,

			// [in] pUnkObject provides the storage for the object being loaded.
			 object punkObject,

			// [in] The error log interface pointer, which is used to report errors.
			// This parameter can be NULL, although use of the PROPBAG2_EXECUTE wReserved2
			// flag requires a non-NULL IErrorLog interface.
			 IErrorLog pErrLog);
	}

	// PROPERTY SETS

	// This struct is the PROPBAG2 structure, as defined in ocidl.idl
	public struct PROPBAG2
	{
		// The dwType field specified one of the PROPBAG2_TYPE_ values. It is a hint
		// about the data type of the property (although it is not used to force data
		// into that format).
		public uint dwType;

		// THe vt field uses the standard VARIANT tag types (defined in the SDK as VT_ I2,
		// VT_BSTR, VT_R4, etc). It is used as a hint about the format of the property data.
		public ushort vt;

		// The cfType field is the clipboard format used in Read and Write calls. It is only
		// used when dwType is PROPBAG2_TYPE_CLIPBOARD or PROPBAG2_TYPE_MONIKER
		public ushort cfType;

		// The dwHint field (currently unused) is intended to allow property clients to provide
		// hints about preferred read or write methods.
		public uint dwHint;

		// This is the property name.
		public string pstrName;

		// The clsid field holds an object CLSID for the data. It is used in two circumstances.
		// If dwType is PROPBAG2_TYPE_OBJECT or PROPBAG2_TYPE_STREAM or PROPBAG2_TYPE_STORAGE,
		// it is an optional parameter that controls format. For more information, see the
		// LoadObject interface. This CLSID specific is optional, so a NULL GUID is specified
		// where data is not being typed by a CLSID
		public Guid clsid;
	}

	// MIDL_INTERFACE("0000010C-0000-0000-C000-000000000046")
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010C-0000-0000-C000-000000000046")]
	public interface IPersist
	{
		/// <summary>
		/// PreserveSig returns the HRESULT as an int instead of turning failures into exceptions.
		/// </summary>
		[PreserveSig] int GetClassID([Out] out Guid pClassID);
	}

	// MIDL_INTERFACE("22F55881-280B-11D0-A8A9-00A0C90C2004")
	[Guid("22F55881-280B-11D0-A8A9-00A0C90C2004"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPersistPropertyBag2 : IPersist
	{
		/// <summary>
		/// Base interface methods are not inherited into the COM vtable, so GetClassID is declared
		/// again to keep the first slot after IUnknown.
		/// </summary>
		[PreserveSig] new int GetClassID([Out] out Guid pClassID);

		void InitNew();

		void Load(IPropertyBag2 pPropBag, IErrorLog pErrLog);

		void Save(IPropertyBag2 pPropBag, int fClearDirty, int fSaveAllProperties);

		/// <summary>
		/// Per the IPersist contract, this returns S_OK (0) when the object is dirty and S_FALSE
		/// (1) when it is not, so compare against 0 rather than treating the value as a bool.
		/// </summary>
		[PreserveSig] int IsDirty();
	}
}

namespace ProxySDKv10
{
	/// <summary>
	/// These are embedded interop types matched to the type library by GUID and full name. Renaming
	/// a type or changing its namespace breaks the type equivalence.
	/// </summary>
	[TypeIdentifier("F6323011-2910-11E2-A0AC-005056C00008", "ProxySDKv10.ActiveHostCtrlConnectionProperty")]
	public enum ActiveHostCtrlConnectionProperty : int
	{
		controlpropWorkstationID = 1, //00000001  (1)
		controlpropProtocol = 2, //00000002  (2)
		controlpropAddress = 4, //00000004  (4)
		controlpropStationName = 8, //00000008  (8)
		controlpropIsConnected = 16, //00000010  (16)
		controlpropIsEncrypted = 32, //00000020  (32)
		controlpropEncryptionDescription = 64, //00000040  (64)
		controlpropIsControl = 128, //00000080  (128)
		controlpropIsInbound = 256, //00000100  (256)
		controlpropStatus = 512, //00000200  (512)
		controlpropLastUse = 1024, //00000400  (1024)
		/// <summary>
		/// 0x7FF is the OR of the eleven property bits from WorkstationID (1) through LastUse
		/// (1024).
		/// </summary>
		v10_controlpropAll = 2047, //000007FF  (2047)
		controlpropTenant = 2048, //00000800  (2048)
		/// <summary>
		/// This mask adds Tenant (0x800) to the earlier mask: 0x7FF | 0x800 = 0xFFF.
		/// </summary>
		controlpropAll = 4095, //00000FFF  (4095)
		/// <summary>
		/// The high bits mark whether a connection was added or deleted and lie outside both All
		/// masks. Test them separately from the property bits.
		/// </summary>
		controlAdded = 1073741824, //40000000  (1073741824)
		/// <summary>
		/// Written as negative because 0x80000000 does not fit in a positive int.
		/// </summary>
		controlDeleted = - 2147483648, //80000000  (-2147483648)
	}

	[TypeIdentifier("F6323011-2910-11E2-A0AC-005056C00008", "ProxySDKv10.GroupType")]
	public enum GroupType : int
	{
		groupTypeNormal = 0, //00000000  (0)
		/// <summary>
		/// This mask covers the top byte (0xFF000000), which holds the System, ActiveDirectory and
		/// Virtual bits.
		/// </summary>
		groupTypeSystemFlags = - 16777216, //ff000000  (-16777216)
		groupTypeSystem = 1073741824, //40000000  (1073741824)
		groupTypeActiveDirectory = 536870912, //20000000  (536870912)
		groupTypeVirtual = - 2147483648, //80000000  (-2147483648)
		operatorBitFlag = 268435456, //10000000  (268435456)
		/// <summary>
		/// This mask covers bits 16 to 23. Sticky (0x10000) is the lowest bit in that range.
		/// </summary>
		groupTypeUserEditable = 16711680, //00ff0000  (16711680)
		groupTypeSticky = 65536, //00010000  (65536)
		/// <summary>
		/// Built-in groups set the System bit plus one low bit. For example, 0x40000000 | 0x1 =
		/// 0x40000001.
		/// </summary>
		groupTypeManagedHosts = 1073741825, //40000001  (1073741825)
		groupTypeSystemInfo = 1073741826, //40000002  (1073741826)
		groupTypeDebugging = 1073741828, //40000004  (1073741828)
		groupTypeTransientHosts = 1073741832, //40000008  (1073741832)
		groupTypeTerminalServices = 1073741840, //40000010  (1073741840)
		groupTypeUnmanagedHosts = 1073741856, //40000020  (1073741856)
		/// <summary>
		/// This value combines Virtual (0x80000000), System (0x40000000) and 0x40 to give
		/// 0xC0000040, which is negative as an int.
		/// </summary>
		groupTypeMyHosts = - 1073741760, //c0000040  (-1073741760)
	}

	[TypeIdentifier("F6323014-2910-11E2-A0AC-005056C00008", "ProxySDKv10.HostReportProperty")]
	public enum HostReportProperty : int
	{
		hostreportpropStatus = 1, //00000001  (1)
		/// <summary>
		/// The All mask equals Status because the report has only one property.
		/// </summary>
		hostreportpropAll = 1, //00000001  (1)
		hostreportAdded = 1073741824, //40000000  (1073741824)
		hostreportDeleted = - 2147483648, //80000000  (-2147483648)
	}

	[TypeIdentifier("F6323014-2910-11E2-A0AC-005056C00008", "ProxySDKv10.HostReportType")]
	public enum HostReportType : int
	{
		hostreportSysInfo = 1, //00000001  (1)
		hostreportInstall = 2, //00000002  (2)
	}

	/// <summary>
	/// No InterfaceType is given, so the default dual layout applies. Member order fixes the vtable
	/// slots, and the DispIds fix late-bound calls, so neither may change.
	/// </summary>
	[ComImport, TypeIdentifier, DefaultMember("groupName"), Guid("F632333E-2910-11E2-A0AC-005056C00008")]
	public interface IProxyGWGroup
	{
		[DispId(1)]
		string groupID { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(8)]
		string parentGroupID { [return: MarshalAs(UnmanagedType.BStr)] [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] get; }

		/// <summary>
		/// DispId 0 is the default member, which matches DefaultMember("groupName").
		/// </summary>
		[DispId(0)]
		string groupName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] set; }

		[DispId(3)]
		GroupType GroupType { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] set; }

		[DispId(100), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IProxyGWHosts getHosts();

		[DispId(109), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IProxyGWGroups getGroups();
	}

	[ComImport, DefaultMember("Item"), TypeIdentifier]
	[Guid("F632333D-2910-11E2-A0AC-005056C00008")]
	public interface IProxyGWGroups : IEnumerable
	{
		/// <summary>
		/// DispId -4 is DISPID_NEWENUM. The custom marshaler wraps the returned IEnumVARIANT as an
		/// IEnumerator so that foreach works.
		/// </summary>
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// The index is passed as a VARIANT, so any boxed value the server accepts may be used.
		/// </summary>
		[DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IProxyGWGroup Item([MarshalAs(UnmanagedType.Struct), In] object varIndex);

		[DispId(101), MethodImpl(MethodImplOptions.InternalCall)]
		int isItem([MarshalAs(UnmanagedType.Struct), In] object varIndex);
	}

	[ComImport, TypeIdentifier, DefaultMember("key"), Guid("F6323328-2910-11E2-A0AC-005056C00008")]
	public interface IProxyGWHost
	{
		[DispId(0)]
		string key { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(3)]
		string protocol { [return: MarshalAs(UnmanagedType.BStr)] [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(4)]
		string address { [return: MarshalAs(UnmanagedType.BStr)] [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(21)]
		string stationName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(21), MethodImpl(MethodImplOptions.InternalCall)] get; }

		/// <summary>
		/// This value comes back as a VARIANT, so the caller must convert the boxed object.
		/// </summary>
		[DispId(29)]
		object lastUpdate { [return: MarshalAs(UnmanagedType.Struct)] [DispId(29), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(30)]
		int lastStatus { [DispId(30), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(38)]
		int transience { [DispId(38), MethodImpl(MethodImplOptions.InternalCall)] get; }
	}

	[ComImport, TypeIdentifier, DefaultMember("key"), Guid("F6323418-2910-11E2-A0AC-005056C00008")]
	public interface IProxyGWHostCtrlConnection
	{
		[DispId(0)]
		string key { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(6)]
		string workstationID { [return: MarshalAs(UnmanagedType.BStr)] [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(13)]
		int isConnected { [DispId(13), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(15)]
		int isInbound { [DispId(15), MethodImpl(MethodImplOptions.InternalCall)] get; }
	}

	[ComImport, TypeIdentifier, DefaultMember("Item"), Guid("F6323327-2910-11E2-A0AC-005056C00008")]
	public interface IProxyGWHosts : IEnumerable
	{
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
		new IEnumerator GetEnumerator();

		[DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IProxyGWHost Item([MarshalAs(UnmanagedType.Struct), In] object varIndex);
	}

	[ComImport, TypeIdentifier, Guid("F632354B-2910-11E2-A0AC-005056C00008")]
	public interface IProxyHAHostReport
	{
		[DispId(3)]
		object dateTime { [return: MarshalAs(UnmanagedType.Struct)] [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(100), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getContents();
	}

	[ComImport, TypeIdentifier, Guid("F6323353-2910-11E2-A0AC-005056C00008")]
	public interface IProxyHostSettings
	{
		/// <summary>
		/// IndexerName exposes this indexer to COM as isSettingSupported. Pass a SupportedSettings
		/// value to query one setting.
		/// </summary>
		[IndexerName("isSettingSupported")]
		[DispId(98)]
		int this[[In] SupportedSettings dispid] { [DispId(98), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(200)]
		IProxySecurity_v9 settingsSecurity_v9 { [return: MarshalAs(UnmanagedType.Interface)] [DispId(200), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(202)]
		IProxySecurity_v9 adminSecurity_v9 { [return: MarshalAs(UnmanagedType.Interface)] [DispId(202), MethodImpl(MethodImplOptions.InternalCall)] get; }
	}

	[ComImport, TypeIdentifier, Guid("F6323526-2910-11E2-A0AC-005056C00008")]
	public interface IProxySecurity_v9
	{
		[DispId(1)]
		int maxAccess { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }
	}

	[ComImport, TypeIdentifier, Guid("F632334F-2910-11E2-A0AC-005056C00008")]
	public interface IProxyVersion
	{
		[DispId(1)]
		int major { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(2)]
		int minor { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(4)]
		int buildNo { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(5)]
		string version { [return: MarshalAs(UnmanagedType.BStr)] [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; }
	}

	[TypeIdentifier("F6323016-2910-11E2-A0AC-005056C00008", "ProxySDKv10.SupportedSettings")]
	public enum SupportedSettings : int
	{
		/// <summary>
		/// supportFirst shares the value 1 with the first real setting. A loop from supportFirst to
		/// supportLast visits 1 to 69.
		/// </summary>
		supportFirst = 1, //00000001  (1)
		supportPermitKeySuppression = 1, //00000001  (1)
		supportKeySuppressionOnStartup = 2, //00000002  (2)
		supportPermitScreenBlankingOnConnect = 3, //00000003  (3)
		supportPermitScreenBlankingOnStartup = 4, //00000004  (4)
		supportRebootOnDisconnect = 5, //00000005  (5)
		supportLogoutOnDisconnect = 6, //00000006  (6)
		supportGatewayCapabilities = 7, //00000007  (7)
		supportConfigByGateway = 8, //00000008  (8)
		supportUseWindowsSecurity = 9, //00000009  (9)
		supportSecurityProxy = 10, //0000000A  (10)
		supportAllowRemoteAdmin = 11, //0000000B  (11)
		supportNormalizePerformance = 12, //0000000C  (12)
		supportUseEncryption = 13, //0000000D  (13)
		supportLockWorkstationOnDisconnect = 14, //0000000E  (14)
		supportManageVisualEffects = 15, //0000000F  (15)
		supportProtocolTCP = 16, //00000010  (16)
		supportAltPorts = 17, //00000011  (17)
		supportAddressRestrictionsTCP = 18, //00000012  (18)
		supportAddressRestrictionsIP = 19, //00000013  (19)
		supportPreferredCiphers = 20, //00000014  (20)
		supportControlConnections = 21, //00000015  (21)
		supportUserModeProfiles = 22, //00000016  (22)
		supportHostNotifications = 23, //00000017  (23)
		supportLockWorkstationOnDefault = 24, //00000018  (24)
		supportKernelMode = 25, //00000019  (25)
		supportUserModeScreenCapture = 26, //0000001A  (26)
		supportTSSettings = 27, //0000001B  (27)
		supportHextileEncoding = 28, //0000001C  (28)
		supportDropAllowAccessInControlPanel = 29, //0000001D  (29)
		supportTerminalServices = 30, //0000001E  (30)
		supportTSUsers = 31, //0000001F  (31)
		supportDisableAeroGlass = 32, //00000020  (32)
		supportExtensionTags = 33, //00000021  (33)
		supportRunningAsRootInstance = 34, //00000022  (34)
		supportHostActiveUsers = 35, //00000023  (35)
		supportCitrixDesktopOnly = 36, //00000024  (36)
		supportKernelModeAdvSettings = 37, //00000025  (37)
		supportDropProtocolIPX = 38, //00000026  (38)
		supportRemoteSecurity_v9 = 39, //00000027  (39)
		supportWebsocketProtocols = 40, //00000028  (40)
		supportHostServicesEnabled = 41, //00000029  (41)
		supportSensitiveToLockScreen = 42, //0000002A  (42)
		supportStatusReportingProtocol = 43, //0000002B  (43)
		supportShowBugPanel = 44, //0000002C  (44)
		/// <summary>
		/// supportFirstOldThing aliases supportNoSimplePassword at 45.
		/// </summary>
		supportFirstOldThing = 45, //0000002D  (45)
		supportNoSimplePassword = 45, //0000002D  (45)
		supportNoBeep = 46, //0000002E  (46)
		supportNoAppearance = 47, //0000002F  (47)
		supportNoAccess = 48, //00000030  (48)
		supportNoAccessTimes = 49, //00000031  (49)
		supportNoPermissionToConnect = 50, //00000032  (50)
		supportNoConfigureEncryption = 51, //00000033  (51)
		supportNoConnectionRestrictions = 52, //00000034  (52)
		supportNoLicense = 53, //00000035  (53)
		supportNoPeerToPeer = 54, //00000036  (54)
		supportNoUDP = 55, //00000037  (55)
		supportNoAdvancedCaptureSettings = 56, //00000038  (56)
		/// <summary>
		/// The range 45 to 58 ends here, but 57 has no name, so not every value in the range is a
		/// named setting.
		/// </summary>
		supportLastOldThing = 58, //0000003A  (58)
		supportRemoteSysInfoReport = 59, //0000003B  (59)
		supportInstallHostUpgrade = 60, //0000003C  (60)
		supportHostConsoleWatermark = 61, //0000003D  (61)
		supportProxyWin32Product = 62, //0000003E  (62)
		supportProxyWin32Service = 63, //0000003F  (63)
		supportHostPIN = 64, //00000040  (64)
		supportShowHostPinPanel = 65, //00000041  (65)
		supportSecurityModelTLSCertificate = 66, //00000042  (66)
		supportScreenH264Encoding = 67, //00000043  (67)
		supportWatermarkSettings = 68, //00000044  (68)
		supportBlankScreenSettings = 69, //00000045  (69)
		/// <summary>
		/// supportLast aliases the highest setting. It has to move up whenever a setting is added
		/// after 69.
		/// </summary>
		supportLast = 69, //00000045  (69)
	}
}
