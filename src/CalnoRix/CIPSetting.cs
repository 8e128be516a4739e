/*
 * Reads and writes one network adapter's TCP/IP settings in the registry, then flushes and applies
 * them through native calls, pings hosts, and reads or sets the MAC address. Every property goes
 * to the registry on each access, except DHCP mode, which is cached in dhcpEnabled. The address,
 * mask, gateway and WINS properties pick different value names, or skip the write entirely, based
 * on that cache, so set DHCPEnable before the other values. deviceID decides whether DHCP-mode
 * values are stored as a plain string or as a one-element string array. Setters write at once;
 * Save flushes the registry and SetApply rebinds the adapter so the values take effect.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using LicenseGuard;

namespace CalnoRix
{
	public class CIPSetting
	{

		/// <summary>
		/// Cached copy of EnableDHCP, where any nonzero value counts as enabled. Only the
		/// constructor and DHCPEnable update it, so a change made to the registry elsewhere is not
		/// seen until DHCPEnable is read again.
		/// </summary>
		private bool dhcpEnabled = false;
		/// <summary>
		/// Compared only with Device1. That device keeps the DHCP-mode DhcpIPAddress, SubnetMask
		/// and GateWay as plain strings; every other case uses one-element string arrays.
		/// </summary>
		private LicenseChecker.ProbeResult deviceID;




		public int DHCPEnable
		{
			get
			{
				// The stored value is unboxed to int, so it must be a DWORD; if EnableDHCP is
				// absent, the "" default comes back and the cast throws InvalidCastException.
				int iDHCPEnable = (int)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "EnableDHCP", "");
				if((int)iDHCPEnable == 0)
					dhcpEnabled = false;
				else
					dhcpEnabled = true;
				return iDHCPEnable;
			}
			set
			{
				// The cache is updated before the write, so later property calls on this instance
				// follow the new mode even before Save or SetApply.
				if((int)value == 0)
					dhcpEnabled = false;
				else
					dhcpEnabled = true;
				// Passed as an int, which Registry.SetValue stores as a DWORD.
				Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "EnableDHCP", value);
			}

		}



		#region RegFlushKey
		/// <summary>
		/// Flushes a registry key to storage; Save, RegSave and SetMACAddress call it with a fixed
		/// handle after writing.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		static extern int RegFlushKey(uint hKey);
		#endregion

		#region NETWORKAPPLY

		/// <summary>
		/// Native routine that rebinds the named adapter, used by SetApply so the values already
		/// written are picked up.
		/// </summary>
		[DllImport(@"\Windows\AnimatedGIFDLL.dll")]
		static extern void NDISDriverReBind(string AdapderDeviceName);

		#endregion


		#region Ping
		/// <summary>
		/// Fills the packet size, round-trip time and TTL through its ref arguments and returns
		/// whether the ping succeeded; the public Ping and PingIP wrappers differ only in the
		/// isICMP flag.
		/// </summary>
		[DllImport(@"\Windows\SmartSntpCore.dll")]
		static extern bool Ping(string siteIp, int dataSize, ref int iPacketByte, ref long dwRoundTripTime, ref int iTTL, bool isICMP);


		/// <summary>
		/// Ping에 대한 정보를 담기 위해 선언된 구조체
		/// </summary>
		public struct PINGRESULTINFO
		{
			/// <summary>
			/// These fields are filled only when a ping succeeds; on failure the caller's struct is
			/// left as it was passed in.
			/// </summary>
			public int iPacketByte;
			public long dwRoundTripTime;
			public int iTTL;
		}
		#endregion

		public string DeviceIP
		{
			get
			{
				string[] strIPAddress = new string[1];

				// In DHCP mode the address is DhcpIPAddress, kept apart from the static IpAddress.
				// Device1 reads it as a plain string, while other devices read element 0 of a string
				// array; a value stored in the other form makes the array cast throw
				// InvalidCastException.
				if(dhcpEnabled == true)
				{
					if(deviceID == LicenseChecker.ProbeResult.Device1)
						return Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "DhcpIPAddress", "").ToString();
					else
					{
						strIPAddress = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "DhcpIPAddress", "");
						return strIPAddress[0];
					}
				}
				else
				{
					strIPAddress = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "IpAddress", "");
					return strIPAddress[0];
				}
			}
			set
			{
				// The one-element array is the multi-string form that the getter's array branches
				// expect; only Device1 in DHCP mode gets the plain string.
				string[] strIPAddress = new string[1];
				strIPAddress[0] = value;

				if(dhcpEnabled == true)
				{
					if(deviceID == LicenseChecker.ProbeResult.Device1)
						Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "DhcpIPAddress", value);
					else
						Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "DhcpIPAddress", strIPAddress);
				}
				else
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "IpAddress", strIPAddress);
				
			}
		}

		public string SubNetMask
		{
			get
			{
				// Same split as DeviceIP: a plain string for Device1 in DHCP mode, element 0 of a
				// string array otherwise, with DefaultSubnetMask used when DHCP is off.
				if(dhcpEnabled == true)
				{
					if(deviceID == LicenseChecker.ProbeResult.Device1)
						return Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "SubnetMask", "").ToString();
					else
					{
						string[] strTemp0 = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "SubnetMask", "");
						return (string)strTemp0[0];
					}
				}
				else
				{
					string[] strSubnetMask = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "DefaultSubnetMask", "");
					return (string)strSubnetMask[0];
				}
			}
			set
			{
				// Writes the same form the getter reads, so a value set here reads back unchanged.
				string[] strSubnetMask = new string[1];
				strSubnetMask[0] = value;

				if(dhcpEnabled == true)
				{
					if(deviceID == LicenseChecker.ProbeResult.Device1)
						Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "SubnetMask", value);
					else
						Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "SubnetMask", strSubnetMask); 
				}
				else
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "DefaultSubnetMask", strSubnetMask);
				
			}
		}
		public string GateWay
		{
				
			get
			{
				// Static mode reads DefaultGateway; DHCP mode reads GateWay with the same Device1
				// plain-string split as DeviceIP.
				if(dhcpEnabled == false)
				{
					string[] sGateway = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "DefaultGateway", "");
					return (string)sGateway[0];
				}
				else
				{
					if(deviceID == LicenseChecker.ProbeResult.Device1)
						return Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "GateWay", "").ToString();
					else
					{
						// Unlike the other branches, any failure here, such as a plain-string
						// value or an empty array, returns "" instead of throwing.
						try
						{
							string[] strTemp1 = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "GateWay", "");
							return strTemp1[0];
						}
						catch(System.Exception ex)
						{
							ex.ToString();
							return "";
						}
					}
				}
			}
			set
			{
				// strSubnetMask holds the gateway here; the one-element array is written in static
				// mode and for every device except Device1.
				string[] strSubnetMask =new string[1];
				strSubnetMask[0] = value;
				if(dhcpEnabled == false)
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "DefaultGateway", strSubnetMask);
				else
				{
					if(deviceID == LicenseChecker.ProbeResult.Device1)
						Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "GateWay", value);
					else
						Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "GateWay", strSubnetMask);
				}
			}
		}
		public string PrimaryDNS
		{
			get
			{
				string[] str = new string[2];
				// NameServer may be a multi-string or a plain string: the array cast throws
				// InvalidCastException for a plain string, and the catch reads the same value
				// again as a string.
				try
				{
					str = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", "");
				}
				catch(System.Exception ex)
				{
					ex.ToString();
					string strTemp1;
					strTemp1 = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", "");
					return strTemp1;
				}
				return str[0];
			}
			set
			{
				// Builds a two-entry array that keeps the current second server. For example,
				// stored {"a","b"} with value "c" gives {"c","b"}, and stored {"a"} gives
				// {"c",""}.
				string[] strTemp =new string[2];
				strTemp[0] = value;
				string[] strSubnetMask;
				try
				{
					strSubnetMask = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", "");
				}
				catch(System.Exception ex)
				{
					// A plain-string NameServer is replaced by the new value as a plain string, so
					// no second entry is created.
					ex.ToString();

					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", value);
					return;
				}
				if(strSubnetMask.Length == 1)
					strTemp[1] = "";
				else
					strTemp[1] = strSubnetMask[1];
				Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", strTemp);
			}
		}
		public string SecondaryDNS
		{
			get
			{
				string[] str = new string[2];
				// Any failure returns "" instead of throwing, whether a one-element array (index 1
				// out of range) or a plain string (failed cast).
				try
				{
					str = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", "");
					return str[1];
				}
				catch(System.Exception ex)
				{
					ex.ToString();
					return "";
				}
			}
			set
			{
				// Keeps the current first server: stored {"a","b"} with value "c" gives {"a","c"}.
				string[] strTemp =new string[2];
				strTemp[1] = value;
				string[] strSubnetMask;
				try
				{
					strSubnetMask = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", "");
				}
				catch(System.Exception ex)
				{
					// A plain-string NameServer becomes the first entry, which turns the value
					// into a two-entry multi-string.
					strTemp[0] = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", "");
					ex.ToString();
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", strTemp);
					return;
				}
				strTemp[0] = strSubnetMask[0];
				Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "NameServer", strTemp);
			}
		}

		public string PrimaryWINS
		{
			get
			{
				string[] str = new string[2];
				string returnValue;
				// WINS is handled only in static mode: with DHCP on, the getter returns "" and the
				// setter writes nothing.
				if(dhcpEnabled == false)
				{
					try
					{
						str = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", "");
						returnValue = str[0];
					}
					catch(System.Exception ex)
					{
						ex.ToString();
						string strTemp1 = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", "");
						returnValue = strTemp1;
					}
				}
				else
				{
					return "";
				}
				return returnValue;
			}
			set
			{
				// Same merge as PrimaryDNS, applied to WINSPrimaryServer: the second entry is
				// kept, or set to "" when only one exists.
				string[] strTemp =new string[2];
				strTemp[0] = value;
				string[] strSubnetMask;
				try
				{
					strSubnetMask = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", "");
				}
				catch(System.Exception ex)
				{
					ex.ToString();
					if(dhcpEnabled == false)
						Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", value);
					return;
				}
				if(strSubnetMask.Length == 1)
					strTemp[1] = "";
				else
					strTemp[1] = strSubnetMask[1];

				if(dhcpEnabled == false)
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", strTemp);
			}
		}

		public string SecondaryWINS
		{
			get
			{
				string[] str = new string[2];
				// The secondary server is the second entry of WINSPrimaryServer, not a separate
				// value.
				if(dhcpEnabled == false)
				{
					try
					{
						str = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", "");
						return str[1];
					}
					catch(System.Exception ex)
					{
						ex.ToString();
						// For a one-element array, the index error leads here, and the string cast
						// of that array also fails, so the inner catch makes the result "".
						try
						{
							return (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", "");
						}
						catch(System.Exception exx)
						{
							exx.ToString();
						}
						return "";
					}
				}
				else
				{
					return "";
				}
			}
			set
			{
				// Mirrors SecondaryDNS on WINSPrimaryServer: it keeps the first entry and skips
				// the write when DHCP is on.
				string[] strTemp =new string[2];
				strTemp[1] = value;
				string[] strSubnetMask;
				try
				{
					strSubnetMask = (string[])Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", "");
				}
				catch(System.Exception ex)
				{
					strTemp[0] = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", "");
					ex.ToString();

					if(dhcpEnabled == false)
						Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", strTemp);

					return;
				}
				strTemp[0] = strSubnetMask[0];

				if(dhcpEnabled == false)
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "WINSPrimaryServer", strTemp);

			}
		}




		#region Register Save

		public void Save()
		{
			// The setters have already written their values; this only flushes them to storage
			// with a fixed key handle.
			RegFlushKey(0x80000002);
		}

		/// <summary>
		/// Save without an instance: flushes HKEY_LOCAL_MACHINE the same way.
		/// </summary>
		public static void RegSave()
		{
			RegFlushKey(0x80000002);
		}
		#endregion

		#region Network Apply

		public void SetApply()
		{
			// Call after the setters, so the adapter is rebound with the values now in the
			// registry.
			NDISDriverReBind("Drivers\\BuiltIn\\NE2000_PCI1");
		}

		#endregion

		#region Ping
		/// <summary>
		/// Sends a 32-byte ping with isICMP false; the two-argument signature keeps this apart from
		/// the six-argument extern Ping. It returns false and leaves pingInfos unchanged on
		/// failure.
		/// </summary>
		public bool Ping(string strIPAddress, ref CIPSetting.PINGRESULTINFO pingInfos)
		{
			int iPacketByte = 0;
			int iTTL = 0;
			long dwRoundTripTime = 0;  
			bool bResult;
			bResult = Ping(strIPAddress, 32, ref iPacketByte, ref dwRoundTripTime, ref iTTL,false);
			if(bResult == true) 
			{
				pingInfos.iPacketByte =iPacketByte;
				pingInfos.dwRoundTripTime = dwRoundTripTime;
				pingInfos.iTTL =iTTL;
				return true;
			}
			return false;
		}

		#endregion


		#region PingIP
		/// <summary>
		/// Same as Ping except that isICMP is passed as true.
		/// </summary>
		public bool PingIP(string strIPAddress, ref CIPSetting.PINGRESULTINFO pingInfos)
		{
			int iPacketByte = 0;
			int iTTL =0;
			long dwRoundTripTime = 0;
			bool bResult;
			bResult = Ping(strIPAddress, 32, ref iPacketByte, ref dwRoundTripTime, ref iTTL, true);

			if(bResult == true) 
			{
				pingInfos.iPacketByte =iPacketByte;
				pingInfos.dwRoundTripTime = dwRoundTripTime;
				pingInfos.iTTL =iTTL;
				return true;
			}
			return false;
		}
		#endregion PingIP

		/// <summary>
		/// Key name shared by GetMACAddress and SetMACAddress.
		/// </summary>
		private string GetRegistryPathName()
		{
			string mKey = "";
			mKey = "HKEY_LOCAL_MACHINE\\Drivers\\BuiltIn\\NE2000_PCI1";
			return mKey;
		}
		public byte[] GetMACAddress()
		{
			// Returns the stored LocalMAC bytes as they are; the byte[] cast throws
			// InvalidCastException if the value is not binary.
			byte[] bArea = (byte[])Microsoft.Win32.Registry.GetValue(GetRegistryPathName(),"LocalMAC","");
			return bArea;
		}
		public bool SetMACAddress(byte[] baMACAddress)
		{
			// Only a 6-byte array is accepted; any other length returns false without writing, and
			// a null array throws NullReferenceException.
			if(baMACAddress.Length == 6)
			{
				// The first three bytes are overwritten in the caller's own array with fixed
				// values, so only the caller's last three bytes are kept, and the caller sees the
				// change after the call.
				baMACAddress[0] = 0x60; 
				baMACAddress[1] = 0xdb;
				baMACAddress[2] = 0x2a;
				Microsoft.Win32.Registry.SetValue(GetRegistryPathName(),"LocalMAC",baMACAddress);
				// Flushed right away, unlike the TcpIp setters, which rely on Save.
				RegFlushKey(0x80000002);
				return true;

			}
			return false;
		}

		public CIPSetting(int DeviceID)
		{
			// DeviceID is cast to the enum without a range check, and EnableDHCP is read once to
			// seed dhcpEnabled, the same way the DHCPEnable getter does.
			deviceID = (LicenseChecker.ProbeResult)DeviceID;

			int iDHCPEnable = (int)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\COMM\\DEVICE1\\Parms\\TcpIp", "EnableDHCP", "");
			if((int)iDHCPEnable == 0)
				dhcpEnabled = false;
			else
				dhcpEnabled = true;

		}
	}
}
