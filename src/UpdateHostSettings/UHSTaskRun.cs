using ProxySDKv10;
using PROXY.OLE.Interop;
using Proxy.Log;
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace UpdateHostSettings
{
	public partial class UHSTask
	{
		public UHSTask()
		{
			this.TaskId = Guid.NewGuid().ToString();
			this.TaskStatus = UHSTaskStatus.init;
			this.TaskDescription = "";
			this.TaskGatewayStation = "";
			this.TaskGatewayProtocolAndPort = "";
			this.TaskGatewayUsername = "";
			this.TaskStatusErrorMessage = "";
			this.TaskType = UHSTaskType.applyjson;
			this.TaskGroupIds = new List<string>();
			this.TaskSteps = new List<UHSTaskStep>();
			this.TaskHosts = new Dictionary<string, UHSTaskHost>();
			this.TaskGatewayStatus = -1;
			this.TaskUpdate = DateTime.Now;
			this.abortEv_ = new ManualResetEvent(false);
			this.hostEv_ = new AutoResetEvent(false);
			this.credentialsLock_ = new object();
			this.credentials_ = new SecureString();
		}

		/// <summary>
		/// Connects TaskPrxGW as the logged-in account or as TaskGatewayUsername. A specific account's
		/// name and token are taken back, so the next connect needs no password. Returns 0 or the
		/// HRESULT of the failure.
		/// </summary>
		private int ConnectToGateway()
		{
			ProxyGW prxGW = this.TaskPrxGW;
			prxGW.onConnectProgress += this.PrxGW_onConnectProgress;
			prxGW.onConnectSucceeded += this.PrxGW_onConnectSucceeded;
			prxGW.onConnectFailed += this.PrxGW_onConnectFailed;
			prxGW.onDisconnect += this.PrxGW_onDisconnect;
			try
			{
				string[] protocolAndPort = this.TaskGatewayProtocolAndPort.Split('|');
				int port = protocolAndPort.Length > 1 ? int.Parse(protocolAndPort[1]) : 0;
				if (this.TaskGatewayPrompt == UHSTaskConnectAs.LoggedInUser)
				{
					prxGW.connect(this.TaskGatewayStation, protocolAndPort[0], port, GatewayPromptType.TPP_IMPERSONATE_LOGGEDIN, "", "");
				}
				else
				{
					prxGW.connect(this.TaskGatewayStation, protocolAndPort[0], port, GatewayPromptType.TPP_SPECIFIC_ACCOUNT, this.TaskGatewayUsername, this.CachedCredentials);
					this.TaskGatewayUsername = prxGW.currentAuthenticatedUser.userName;
					this.CachedCredentials = UHSTask.CREDENTIALS_ACCESS_TOKEN_FOLLOWS_NOPIPE + prxGW.currentAuthenticatedUser.accessToken;
				}
				return 0;
			}
			catch (Exception exception)
			{
				LogManager.PrxLog.WriteError("ConnectToGateway error:");
				LogManager.PrxLog.WriteException(exception);
				return exception.HResult;
			}
			finally
			{
				prxGW.onConnectProgress -= this.PrxGW_onConnectProgress;
				prxGW.onConnectSucceeded -= this.PrxGW_onConnectSucceeded;
				prxGW.onConnectFailed -= this.PrxGW_onConnectFailed;
				prxGW.onDisconnect -= this.PrxGW_onDisconnect;
			}
		}

		/// <summary>
		/// Verifies the task, then collects the hosts of its groups and visits them until none is worth
		/// a visit or the task is aborted. The task ends complete, or paused when aborted.
		/// </summary>
		public async Task RunTask()
		{
			this.abort_ = false;
			this.abortEv_.Reset();
			await this.VerifyTask();
			if (this.TaskStatus != UHSTaskStatus.verified)
			{
				UHSTaskManager.Instance.SaveTask(this);
				return;
			}
			this.TaskPrxGW.onActiveHostCtrlDataChanged += this.TaskPrxGW_onActiveHostCtrlDataChanged;
			this.TaskPrxGW.onDisconnect += this.TaskPrxGW_onDisconnect;
			this.TaskStatus = UHSTaskStatus.running;
			this.TaskUpdate = DateTime.Now;
			await Task.Run(this.GetHosts);
			UHSTaskManager.Instance.SaveTask(this);
			await this.VisitHosts();
			this.TaskStatus = this.abort_ ? UHSTaskStatus.paused : UHSTaskStatus.complete;
			this.TaskUpdate = DateTime.Now;
			UHSTaskManager.Instance.SaveTask(this);
			this.TaskPrxGW.onActiveHostCtrlDataChanged -= this.TaskPrxGW_onActiveHostCtrlDataChanged;
			this.TaskPrxGW.onDisconnect -= this.TaskPrxGW_onDisconnect;
			TaskProgress?.Invoke(this, new UHSTaskEventArgs(string.Format("Task {0}", this.TaskStatus)));
		}

		/// <summary>
		/// True when every right in rights is among the host's maximum access.
		/// </summary>
		private static bool Grants(IProxySecurity_v9 security, UHSHostSettingsRights rights)
		{
			return (security.maxAccess & (int)rights) == (int)rights;
		}

		/// <summary>
		/// Runs the task's steps on one host from the step it stopped at. The host ends with 0 when
		/// every step is done, or with the code that stopped it; S_HOST_INSTALLSTARTED has it visited
		/// again once it reconnects. The visit slot is released whatever happens.
		/// </summary>
		private void VisitHost(UHSTaskHost host)
		{
			ProxyHA prxha = new ProxyHA();
			int previous = host.TaskStatus;
			int result = 0;
			bool uptodate = false;
			try
			{
				host.HasVisitor = true;
				host.TaskStatus = (int)UHSHostTaskStatus.inprogress;
				try
				{
					prxha.connect(this.TaskPrxGW, host.HostId);
					host.ConnectStatus = 0;
				}
				catch (Exception exception)
				{
					host.ConnectStatus = exception.HResult;
					result = exception.HResult;
				}
				for (int step = Math.Max(host.TaskStep, 0); result == 0 && step < this.TaskSteps.Count && !this.abort_; step++)
				{
					host.TaskStep = step;
					UHSTaskStep taskStep = this.TaskSteps[step];
					try
					{
						IProxyHostSettings hostSettings = prxha.hostSettings;
						if (taskStep.TaskType == UHSTaskStepType.installUpgrade)
						{
							string msi = this.SelectMsi(this.ComputeHostBitness(prxha), taskStep);
							string errMsg = "";
							string version;
							if (hostSettings[SupportedSettings.supportInstallHostUpgrade] == 0 || string.IsNullOrEmpty(msi))
							{
								result = (int)UHSErrors.E_HOST_NOT_SUPPORTED;
							}
							else if (!UHSTask.Grants(hostSettings.adminSecurity_v9, UHSHostSettingsRights.HOSTINSTALLUPGRADE))
							{
								result = (int)UHSErrors.E_ACCESSDENIED;
							}
							else if ((version = UHSTask.GetMsiVersion(msi, ref errMsg)) == "")
							{
								LogManager.PrxLog.WriteError(errMsg);
								result = (int)UHSErrors.E_INVALIDARG;
							}
							else
							{
								result = prxha.installHostUpgrade(msi, version);
								this.GetLatestInstallReport(prxha, host);
								// A host found current after the install this task started is done;
								// one that was current before keeps that result unless a later step fails.
								if (result == (int)UHSErrors.S_HOST_ISUPTODATE)
								{
									uptodate = previous != (int)UHSErrors.S_HOST_INSTALLSTARTED;
									result = 0;
								}
							}
						}
						else if (hostSettings[SupportedSettings.supportRemoteSecurity_v9] == 0)
						{
							result = (int)UHSErrors.E_HOST_NOT_SUPPORTED;
						}
						else if (!UHSTask.Grants(hostSettings.settingsSecurity_v9, UHSHostSettingsRights.HOSTSETTINGSWRITE))
						{
							result = (int)UHSErrors.E_HOSTSETTINGS_NOWRITE;
						}
						else if (!UHSTask.Grants(hostSettings.adminSecurity_v9, UHSHostSettingsRights.WRITE_DAC | UHSHostSettingsRights.WRITE_OWNER))
						{
							result = (int)UHSErrors.E_HOSTSETTINGS_NOADMIN;
						}
						else
						{
							ProxyJsonPropertyBag bag = new ProxyJsonPropertyBag();
							string errors;
							bag.SetContentsAsJsonString(taskStep.TaskLongData, out errors);
							if (errors.Length > 0)
							{
								result = (int)UHSErrors.E_INVALIDARG;
							}
							else
							{
								((IPersistPropertyBag2)hostSettings).Load(bag, null);
							}
						}
					}
					catch (Exception exception)
					{
						LogManager.PrxLog.WriteError("VisitHost {0} error:", host.HostId);
						LogManager.PrxLog.WriteException(exception);
						result = exception.HResult;
					}
					if (result == 0)
					{
						host.TaskStep = step + 1;
					}
				}
				if (this.abort_ && result == 0 && host.TaskStep < this.TaskSteps.Count)
				{
					result = previous;
				}
				else if (uptodate && result == 0)
				{
					result = (int)UHSErrors.S_HOST_ISUPTODATE;
				}
				host.TaskStatus = result;
				host.TaskUpdate = DateTime.Now;
				TaskProgress?.Invoke(this, new UHSTaskEventArgs(string.Format("Host {0}: {1}", host.StationName, result == 0 ? "updated" : UHSHelpers.ConvertHresultToErrorString(result))));
			}
			finally
			{
				try
				{
					prxha.disconnect();
				}
				catch (Exception)
				{
				}
				host.HasVisitor = false;
				this.visit_.Release();
			}
		}
	}
}
