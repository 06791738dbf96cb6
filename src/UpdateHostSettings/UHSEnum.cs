namespace UpdateHostSettings
{
  /// <summary>
  /// Zero means ok and negative values mark states not yet finished, so a check for less than zero
  /// catches both init and inprogress.
  /// </summary>
  public enum UHSHostTaskStatus
  {
    ok = 0,
    init = -1,
    inprogress = -2,
  }
  /// <summary>
  /// Uses the same convention as the task status: ok is 0 and init is -1.
  /// </summary>
  public enum UHSHostConnectStatus
  {
    ok = 0,
    init = -1,
  }
  public enum UHSGatewayConnectStatus
  {
    ok = 0,
    init = -1,
  }

  /// <summary>
  /// Host task results as the int that UHSTaskHost.TaskStatus holds.
  /// </summary>
  public static class UHSTaskHostStatus
  {
    public const int complete = (int)UHSHostTaskStatus.ok;
    public const int notyetattempted = (int)UHSHostTaskStatus.init;
    public const int unsupportedplatform = (int)UHSErrors.E_HOST_NOT_SUPPORTED;
    public const int uptodate = (int)UHSErrors.S_HOST_ISUPTODATE;
  }

  public static class UHSTaskGWStatus
  {
    public const int Success = (int)UHSGatewayConnectStatus.ok;
  }

  /// <summary>
  /// Unlike the host statuses, init is 0 here and the later members count up from it in declaration
  /// order.
  /// </summary>
  public enum UHSTaskStatus
  {
    init = 0,
    verified,
    running,
    paused,
    error,
    complete
  }

  public enum UHSBuildNos
  {
    v9min = 3098,
    v10min = 3478,
  }

  /// <summary>
  /// both is applyjson | installUpgrade (1 | 2 = 3), and the single values match UHSTaskStepType,
  /// so a task type can be tested bit by bit against each step.
  /// </summary>
  public enum UHSTaskType
  {
    applyjson = 1,
    installUpgrade = 2,
    both = 3,
  }

  public enum UHSTaskStepType
  {
    applyjson = 1,
    installUpgrade = 2,
  }
  
  public enum UHSTaskConnectAs
  {
    LoggedInUser = 0,
    SpecificUser = 1,
  }

  /// <summary>
  /// Error members have the high bit set and so are negative as a signed int; for example
  /// 0x8A0C1007 is -1978920953. Success members stay positive. Keep each decimal literal equal to
  /// its hex comment.
  /// </summary>
  public enum UHSErrors
  {
    /// <summary>
    /// Success
    /// </summary>
    S_HOST_INSTALLSTARTED = 0x0A0D0401,	
    
    /// <summary>
    /// Success
    /// </summary>
    S_HOST_ISUPTODATE = 0x0A0D0402,

    /// <summary>
    /// Unexpected Error
    /// </summary>
    E_UNEXPECTED = (-2147418113), /* 0x8000FFFF */ //(0x8000FFFF)
    /// <summary>
    /// Unspecified error
    /// </summary>
    E_FAIL = (-2147467259), /* 0x80004005 */ //(0x80004005)
    /// <summary>
    /// One or more arguments are invalid
    /// </summary>
    E_INVALIDARG = (-2147024809), /* 0x80070057 */ //(0x80070057)
    /// <summary>
    /// General access denied error
    /// </summary>
    E_ACCESSDENIED = (-2147024891), /* 0x80070005 */ //(0x80070005)

    //////////////////////////
    // UHS VALND_HOST Errors

    /// <summary>
    /// The authentication user name or password was not found.
    /// </summary>
    E_GATEWAY_HOST_REQUIRED_USERNAME = (-1978920953), /* 0x8A0C1007 */ //(0x8A0C1007)
    
    /// <summary>
    /// The authentication user name or password was not found.
    /// </summary>
    E_GATEWAY_HOST_REQUIRED_PASSWORD = (-1978920952), /* 0x8A0C1008 */ //(0x8A0C1008)
    
    /// <summary>
    /// Access denied to Host Settings on the gateway.
    /// </summary>
    E_GATEWAY_HOST_ACCESS_DENIED = (-1978920951), /* 0x8A0C1009 */ //(0x8A0C1009)
    
    /// <summary>
    /// Write access denied to the host settings
    /// </summary>
    E_HOSTSETTINGS_NOWRITE = (-1978858998), /* 0x8A0D020A */ //(0x8A0D020A)
    
    /// <summary>
    /// Only admin users can change settings
    /// </summary>
    E_HOSTSETTINGS_NOADMIN = (-1978858997), /* 0x8A0D020B */ //(0x8A0D020B)
    
    /// <summary>
    /// This task is not supported for this host OS
    /// </summary>
    E_HOST_NOT_SUPPORTED = (-1978858743), /* 0x8A0D0309 */ //(0x8A0D0309)


    /////////////////////////////////
    // HostAffinity SDK Error Codes

    /// <summary>
    /// Error - requires the old password for NetSessionConnect
    /// </summary>
    E_NETSESSION_REQUIRES_OLD_PASSWORD = (-1073430519), /* 0xC004C009 */ //(0xC004C009)
    
    /// <summary>
    /// Error - requires the username and password for NetSessionConnect
    /// </summary>
    E_NETSESSION_REQUIRES_USERNAME_PASSWORD = (-1073430518), /* 0xC004C00A */ //(0xC004C00A)
    
    /// <summary>
    /// Error - Access denied to create session on host
    /// </summary>
    E_NETSESSION_CONNECT_ACCESS_DENIED = (-1073430500), /* 0xC004C01C */ //(0xC004C01C)
    
    /// <summary>
    /// Error - Net Session: authentication error
    /// </summary>
    E_NETSESSION_END2ENDAUTH_FAILURE = (-1073430444), /* 0xC004C054 */ //(0xC004C054)
  }

  public enum UHSHostSettingsRights
  {
    //See winnt.h
    WRITE_DAC = 0x00040000,

    //See winnt.h
    WRITE_OWNER = 0x00080000,

    /// <summary>
    /// Includes WRITE_DAC | WRITE_OWNER (0x00040000 | 0x00080000 = 0x000C0000) plus 0x256 in the
    /// low bits.
    /// </summary>
    HOSTSETTINGSWRITE = 0x000C0256,
        
    HOSTINSTALLUPGRADE = 0x00000020,
  }
}
