/*
 * Reads and writes the TCP/IP and NetBT settings of one wireless adapter interface in the
 * registry, runs a command-line setup tool to join an access point, and confirms the link by ping.
 * Setting USBWirelessType first picks the interface name that every registry path and the driver
 * rebind use, and it caches whether DHCP is on. The address, mask, gateway and WINS properties
 * then use that cached mode to choose which registry values to touch. After property writes, Save
 * flushes the registry and SetApply rebinds the driver so the new values take effect. Every
 * CheckRetry overload goes through one loop that reapplies the access point setup and pings the
 * given address until it answers or the counts run out.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics; // Process 실행을 위한 Namespace. using을 통해 추가 필요

namespace CalnoRix
{
    /// <summary>
    /// IP TimeShare, PlayBox, Nurin와 같은 USB Wireless LAN 단말을 동작 시키기 위한 구동 Class 입니다.
    /// Winsock TCP/IP, DNS, Registry 등에 대한 별도 Library를 추가 하지 않아도 구동이 가능 합니다.
    /// </summary>
    public class CWUSBIPSetting
    {
        /// <summary>
        /// Cached DHCP mode shared by all accessors. The USBWirelessType setter and both DHCPEnable
        /// accessors refresh it, and the address, mask, gateway and WINS accessors read it to pick
        /// a value name. It is false until one of those runs.
        /// </summary>
        private bool m_bIsDHCP;
        /// <summary>
        /// Interface name substituted for %NetCFG% in every registry path and passed to the driver
        /// rebind. It stays null until USBWirelessType is set, so that setter has to run before any
        /// other registry accessor or SetApply.
        /// </summary>
        private string m_strNetCFG;
        /// <summary>
        /// Stored by the USBWirelessType setter and only returned by its getter; the access point
        /// methods take the adapter type as a parameter instead.
        /// </summary>
        private USBWLANTYPE m_eUSBWirelessType;
        
        /// <summary>
        /// Result of USBWLANConfigRetry: CONNECTED as soon as one ping answers, DISCONNECT once
        /// every attempt has run out.
        /// </summary>
        public enum APCONNECTSTATUS
        {
            DISCONNECT, // 연결 실패
            CONNECTED // 성공적으로 연결 됨
        }

        /// <summary>
        /// Selects the interface name used for registry paths and, in ApplyUSBWirelessLANConfig,
        /// the adapter token put into the setup tool's arguments; RT2501 maps to the token RT2500
        /// there.
        /// </summary>
        public enum USBWLANTYPE
        {
            RT2501,
            RT2870
        }

        /// <summary>
        /// 단말의 Wireless Device Type을 설정하거나 확인 합니다.
        /// </summary>
        public USBWLANTYPE USBWirelessType
        {
            get { return m_eUSBWirelessType; }
            set
            {
                m_eUSBWirelessType = value;
                // Every value other than RT2501 takes the second interface name.
                if (value == USBWLANTYPE.RT2501)
                {
                    m_strNetCFG = "Ndis0401";
                }
                else
                {
                    m_strNetCFG = @"Ndis0765c1";
                }

                // Reads EnableDHCP right after the interface name changes, so the cached mode
                // matches the newly chosen interface. The value must exist as a DWORD: when it is
                // absent, GetValue returns the empty-string default and the int cast throws
                // InvalidCastException, after the type and interface name have already been
                // assigned.
                object oDHCPEnabled = Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "EnableDHCP", "");
                // Zero means static addressing; any nonzero DWORD counts as DHCP.
                if ((int)oDHCPEnabled == 0)
                {
                    m_bIsDHCP = false;
                }
                else
                {
                    m_bIsDHCP = true;
                }
            }
        }

        /// <summary>
        /// Native registry flush from coredll; Save uses it to push pending registry writes to
        /// storage.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "RegFlushKey", SetLastError = true)]
        private static extern int RegFlushKey(uint hKey);

        /// <summary>
        /// USB WAN 설정 적용을 위해 단말을 재부팅 시키기 전에 bind된 NDIS를 해제 했다가 재적용 하기 위한 함수 입니다.
        /// </summary>
        /// <param name="strNetCFG">RT2870의 선택 시 "Ndis0765c1" RT2501 선택 시 "Ndis0401"</param>
        [DllImport(@"\Windows\AnimatedGIFDLL.dll", EntryPoint = "NDISDriverReBind")]
        private static extern void NDISDriverReBind(string strNetCFG);

        /// <summary>
        /// Registry 변경사항을 적용(Flush) 합니다.
        /// </summary>
        public void Save()
        {
            // Flushes the key handle 0x80000002 and ignores the return code. Call it after
            // property writes, and before SetApply or a restart, when the values must persist.
            RegFlushKey(0x80000002);
        }

        /// <summary>
        /// 저장된 네트워크 설정을 실제로 적용 합니다.
        /// 호출 후 별도의 단말 재시작을 진행하지 않아도 변경 된 설정이 즉시 반영 됩니다.
        /// </summary>
        public void SetApply()
        {
            // Hands the current interface name to the native rebind so the adapter picks up the
            // registry values. It depends on USBWirelessType having been set, because that setter
            // is the only place m_strNetCFG is assigned.
            NDISDriverReBind(m_strNetCFG);
        }

        /// <summary>
        /// Expands the %NetCFG% placeholder in a registry path template. Example: with RT2501
        /// selected, ...\Interfaces\%NetCFG% becomes ...\Interfaces\Ndis0401, and
        /// ...\Interfaces\Tcpip_%NetCFG% becomes ...\Interfaces\Tcpip_Ndis0401.
        /// </summary>
        private string ReplaceNetCFG(string s)
        {
            string strNew = "";

            strNew = s.Replace("%NetCFG%", m_strNetCFG);

            return strNew;
        }

        /// <summary>
        /// DHCP 연결 여부를 설정하거나 확인 합니다.
        /// 0 == 고정 IP
        /// 1 == DHCP
        /// </summary>
        public int DHCPEnable
        {
            get
            {
                // Same DWORD read as the USBWirelessType setter. The getter also refreshes
                // m_bIsDHCP, so reading DHCPEnable after the registry changed elsewhere brings the
                // address accessors back in line with it. A missing value makes the cast throw
                // InvalidCastException.
                int iDHCPEnable = (int)Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "EnableDHCP", "");
                if (iDHCPEnable == 0)
                {
                    m_bIsDHCP = false;
                }
                else
                {
                    m_bIsDHCP = true;
                }

                return iDHCPEnable;
            }
            set
            {
                // Any nonzero value selects DHCP in the cache, but the raw value is written
                // unchanged, so 2 is stored as 2.
                if (value == 0)
                {
                    m_bIsDHCP = false;
                }
                else
                {
                    m_bIsDHCP = true;
                }
                // The cache is updated before the write, so the address, mask and gateway
                // accessors switch value names at once, even before Save and SetApply are called.
                Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "EnableDHCP", value);
            }
        }

        /// <summary>
        /// IP Address 정보를 설정하거나 확인 합니다.
        /// </summary>
        public string DeviceIP
        {
            get
            {
                // Addresses are stored as multi-string values, and only the first entry is
                // returned.
                string[] strIPAddr = new string[1];
                // Under DHCP the leased address is read from DhcpIPAddress. If that value is
                // absent or is not a multi-string, the cast throws InvalidCastException and an
                // empty string is returned. The static branch has no such catch, so a missing
                // IPAddress throws to the caller.
                if (m_bIsDHCP == true)
                {
                    try
                    {
                        strIPAddr = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "DhcpIPAddress", "");
                        return strIPAddr[0];
                    }
                    catch (System.InvalidCastException)
                    {
                        return "";
                    }
                }
                else
                {
                    strIPAddr = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "IPAddress", "");
                    return strIPAddr[0];
                }
            }
            set
            {
                // Wraps the value in a one-element array so SetValue stores a multi-string; any
                // further addresses already in the value are replaced.
                string[] strNewIPAddr = new string[1];
                strNewIPAddr[0] = value;

                // The value name follows the cached mode, so under DHCP this writes DhcpIPAddress
                // rather than IPAddress.
                if (m_bIsDHCP == true)
                {
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "DhcpIPAddress", strNewIPAddr);
                }
                else
                {
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "IPAddress", strNewIPAddr);
                }
            }
        }

        /// <summary>
        /// Subnet mask 정보를 설정하거나 확인 합니다.
        /// </summary>
        public string SubNetMask
        {
            get
            {
                string[] strSubNetMask = new string[1];
                // Mirrors DeviceIP: under DHCP it reads DhcpSubnetMask and returns an empty string
                // on a bad cast, otherwise it reads SubnetMask with no fallback.
                if (m_bIsDHCP == true)
                {
                    try
                    {
                        strSubNetMask = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "DhcpSubnetMask", "");
                        return strSubNetMask[0];
                    }
                    catch (System.InvalidCastException)
                    {
                        return "";
                    }
                }
                else
                {
                    string[] strGetValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "SubnetMask", "");
                    return strGetValue[0];
                }
            }
            set
            {
                // One-element multi-string, written to DhcpSubnetMask or SubnetMask according to
                // the cached mode; any other stored entries are dropped.
                string[] strNewSubNetMask = new string[1];
                strNewSubNetMask[0] = value;

                if (m_bIsDHCP == true)
                {
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "DhcpSubnetMask", strNewSubNetMask);
                }
                else
                {
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "SubnetMask", strNewSubNetMask);
                }
            }
        }

        /// <summary>
        /// GateWay 정보를 설정하거나 확인 합니다.
        /// </summary>
        public string GateWay
        {
            get
            {
                // The static branch reads DefaultGateway with no catch. The DHCP branch reads
                // DhcpDefaultGateway and catches every exception, not only a bad cast, so an empty
                // list or missing value also returns an empty string.
                if (m_bIsDHCP == false)
                {
                    string[] strGetValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "DefaultGateway", "");
                    return strGetValue[0];
                }
                else
                {
                    try
                    {
                        string[] strGetValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "DhcpDefaultGateway", "");
                        return strGetValue[0];
                    }
                    catch (System.Exception)
                    {
                        return "";
                    }
                }
            }
            set
            {
                string[] strNewGateWay = new string[1];
                strNewGateWay[0] = value;
                
                // Replaces the whole gateway list with one entry, in whichever value the cached
                // mode names.
                if (m_bIsDHCP == false)
                {
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "DefaultGateway", strNewGateWay);
                }
                else
                {
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "DhcpDefaultGateway", strNewGateWay);
                }
            }
        }

        /// <summary>
        /// Primary DNS Server 정보를 설정하거나 확인 합니다.
        /// </summary>
        public string PrimaryDNS
        {
            get
            {
                // Both DNS properties share Nameserver. It may be a multi-string holding the
                // primary then the secondary, or a single string holding only the primary, and
                // both shapes are read here.
                string[] strGetValue = new string[2];
                try
                {
                    // A single-string value makes this cast throw, and the catch rereads it as a
                    // plain string and returns it whole. An empty array would make the index below
                    // throw to the caller.
                    strGetValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", "");
                }
                catch (System.Exception)
                {
                    return (string)Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", "");
                }

                return strGetValue[0];
            }
            set
            {
                string[] strNewGetValue = new string[2];
                strNewGetValue[0] = value;

                string[] strNowValue;

                try
                {
                    strNowValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", "");
                }
                catch (System.Exception)
                {
                    // When the stored value is not a multi-string, the primary is written as a
                    // plain string that replaces it. The single-string shape is kept and no
                    // secondary slot is added.
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", value);
                    return;
                }

                // A one-entry list has no secondary to carry over, so an empty second entry is
                // stored to keep the two-slot layout.
                if (strNowValue.Length == 1)
                {
                    strNewGetValue[1] = "";
                }
                else
                {
                    strNewGetValue[1] = strNowValue[1];
                }

                Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", strNewGetValue);
            }
        }

        /// <summary>
        /// Secondary DNS Server 정보를 설정하거나 확인 합니다.
        /// </summary>
        public string SecondaryDNS
        {
            get
            {
                string[] strGetValue = new string[2];
                try
                {
                    // Returns the second entry of Nameserver. A single-string value, a one-entry
                    // list or any other failure all yield an empty string.
                    strGetValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", "");
                    return strGetValue[1];
                }
                catch (System.Exception)
                {
                    return "";
                }
            }
            set
            {
                string[] strNewGetValue = new string[2];
                strNewGetValue[1] = value;

                string[] strNowValue;

                try
                {
                    strNowValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", "");
                }
                catch (System.Exception)
                {
                    // A single-string Nameserver is read as the primary, and the value is
                    // rewritten as a two-entry multi-string, which changes its shape.
                    strNewGetValue[0] = (string)Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", "");
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", strNewGetValue);
                    return;
                }

                // Carries over the current primary; an empty stored list would make this index
                // throw to the caller.
                strNewGetValue[0] = strNowValue[0];

                Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\%NetCFG%"), "Nameserver", strNewGetValue);
            }
        }

        /// <summary>
        /// Primary WINS Server 정보를 설정하거나 확인 합니다.
        /// </summary>
        public string PrimaryWINS
        {
            get
            {
                string[] strGetValue = new string[2];
                // WINS servers live under the NetBt interface key with the Tcpip_ prefix, in a
                // value named NameServer, and the getter accepts both multi-string and
                // single-string shapes as the DNS one does. Under DHCP it returns an empty string
                // without reading the registry.
                if (m_bIsDHCP == false)
                {
                    try
                    {
                        strGetValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", "");
                        return strGetValue[0];
                    }
                    catch (System.Exception)
                    {
                        return (string)Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", "");
                    }
                }
                else
                {
                    return "";
                }
            }
            set
            {
                string[] strNewGetValue = new string[2];
                // Keeps the stored secondary WINS entry the way PrimaryDNS keeps the secondary DNS
                // entry. Every write is skipped under DHCP, so in that mode the setter only reads.
                strNewGetValue[0] = value;

                string[] strNowValue;

                try
                {
                    strNowValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", "");
                }
                catch (System.Exception)
                {
                    // A single-string NameServer is replaced by the plain value, and only under
                    // static addressing.
                    if (m_bIsDHCP == false)
                    {
                        Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", value);
                    }
                    return;
                }

                // Pads a one-entry list with an empty secondary so the written list always has two
                // entries.
                if (strNowValue.Length == 1)
                {
                    strNewGetValue[1] = "";
                }
                else
                {
                    strNewGetValue[1] = strNowValue[1];
                }

                if (m_bIsDHCP == false)
                {
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", strNewGetValue);
                }
            }
        }

        /// <summary>
        /// Secondary WINS Server 정보를 설정하거나 확인 합니다.
        /// </summary>
        public string SecondaryWINS
        {
            get
            {
                string[] strGetValue = new string[2];
                // For static addressing, returns the second NameServer entry, or empty when there
                // is none, as SecondaryDNS does. Under DHCP the result is always empty.
                if (m_bIsDHCP == false)
                {
                    try
                    {
                        strGetValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", "");
                        return strGetValue[1];
                    }
                    catch (System.Exception)
                    {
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
                string[] strNewGetValue = new string[2];
                // Mirrors SecondaryDNS: the new value goes in slot 1 and the current first entry
                // in slot 0, but nothing is written under DHCP.
                strNewGetValue[1] = value;

                string[] strNowValue;

                try
                {
                    strNowValue = (string[])Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", "");
                }
                catch (System.Exception)
                {
                    // A single-string NameServer becomes the first entry, and under static
                    // addressing the value is rewritten as a two-entry multi-string.
                    strNewGetValue[0] = (string)Registry.GetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", "");
                    if (m_bIsDHCP == false)
                    {
                        Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", strNewGetValue);
                    }
                    return;
                }

                strNewGetValue[0] = strNowValue[0];

                if (m_bIsDHCP == false)
                {
                    Registry.SetValue(ReplaceNetCFG(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_%NetCFG%"), "NameServer", strNewGetValue);
                }
            }
        }
        #region PlayBox 연결

        /// <summary>
        /// Runs the access point setup tool synchronously. It builds the tool's arguments from the
        /// adapter type, network name and optional key, sets PowerLimitEnableUser to -1 while the
        /// tool runs, and sets it back to 0 afterwards. An empty key means an open network (-e
        /// NONE); any other key selects WEP and is passed after -s.
        /// </summary>
        private void ApplyUSBWirelessLANConfig(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey)
        {
            Process p = new Process();

            string strArg = "";
            if (strAPNetworkKey == "") // Encrypt 없는 기존 제품 지정인 경우
            {
                if (eUSBWLANType == USBWLANTYPE.RT2870)
                {
                    strArg = @"-w RT2870:-n ""SSID"" -o infra -e NONE";
                }
                else
                {
                    strArg = @"-w RT2500:-n ""SSID"" -o infra -e NONE";
                }

                // The network name goes inside the quotes of the template. Example: RT2870 with
                // name Shop gives -w RT2870:-n "Shop" -o infra -e NONE.
                strArg = strArg.Replace("SSID", strAPNetworkName);
            }
            else
            {
                // Encrypt 제품 지정
                if (eUSBWLANType == USBWLANTYPE.RT2870)
                {
                    strArg = @"-w RT2870:-n ""SSID"" -o infra -e WEP -- -s Key";
                }
                else
                {
                    strArg = @"-w RT2500:-n ""SSID"" -o infra -e WEP -- -s Key";
                }

                strArg = strArg.Replace("SSID", strAPNetworkName);
                // The name is substituted before the key. Example: RT2501, name Shop and key
                // abcde12345 give -w RT2500:-n "Shop" -o infra -e WEP -- -s abcde12345.
                strArg = strArg.Substring(0, strArg.Length - "Key".Length) + strAPNetworkKey;
            }

            // Registry 수정
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Power\PolicyManager", "PowerLimitEnableUser", (int)-1, RegistryValueKind.DWord);

            p.StartInfo.FileName = @"iprundll.exe";
            p.StartInfo.Arguments = strArg;
            p.Start();
            // WaitForExit blocks the caller until the tool exits, so PowerLimitEnableUser is only
            // reset after the tool finishes. There is no timeout, and the exit code is not
            // checked.
            p.WaitForExit();
            p.Dispose();

            // Registry 원복
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Power\PolicyManager", "PowerLimitEnableUser", 0, RegistryValueKind.DWord);
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 사용하려는 네트워크가 Encrypt 설정이 필요 할 경우 세번째 매개변수(strAPNetworkKey)를 전달해 주십시요. 
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPNetworkKey">연결할 AP의 Encrypt Key (ASCII 10 or 26)</param>
        public void SetUSBWirelessLANConfig(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey)
        {
            // Public entry for a single setup run with no ping check; the call returns when the
            // tool exits.
            ApplyUSBWirelessLANConfig(eUSBWLANType, strAPNetworkName, strAPNetworkKey);
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        public void SetUSBWirelessLANConfig(USBWLANTYPE eUSBWLANType, string strAPNetworkName)
        {
            // Passing an empty key selects the no-encryption arguments.
            ApplyUSBWirelessLANConfig(eUSBWLANType, strAPNetworkName, "");
        }

        /// <summary>
        /// Sends one ping with a 32-byte payload and verification on, and returns only the native
        /// call's boolean result. The reply length, destination address and delay it fills in are
        /// discarded.
        /// </summary>
        private bool PingTo(string strIP)
        {
            int intDataLen = 0;
            int intTimeDelay = 0;
            long intDestAddr = 0;
            if (Ping(strIP, 32, ref intDataLen, ref intDestAddr, ref intTimeDelay, true) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 하고 (연결할 제품에 대한 설청. 예_호환 제품 타입 및 연결할 AP의 SSID) ICMP Ping을 통해 전말기가 연결되었는지 확인 하며 결과를 반환 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 설정 적용 시도 1번, 700(ms) 간격으로 3번 확인 합니다.
        /// 매개변수 설정 방식을 통해 단말기가 목표로 하는 Access Point에 연결되었는지 확인 합니다.
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPIPAddress">연결할 AP의 IP Address</param>
        /// <returns></returns>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPIPAddress)
        {
            // Open network with the defaults: one extra setup attempt, three checks and 700 ms
            // between checks.
            return USBWLANConfigRetry(eUSBWLANType, strAPNetworkName, "", strAPIPAddress, 1, 3, 700);
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 하고 (연결할 제품에 대한 설청. 예_호환 제품 타입 및 연결할 AP의 SSID) ICMP Ping을 통해 전말기가 연결되었는지 확인 하며 결과를 반환 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 매개변수 설정 방식을 통해 단말기가 목표로 하는 Access Point에 연결되었는지 확인 합니다.
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPIPAddress">연결할 AP의 IP Address</param>
        /// <param name="iRetryCount">AP 설정 적용 최대 시도 횟수 (실제로 적용 시도하는 횟수이며 설정 적용 후 확인 하는 횟수는 3회 입니다.)</param>
        /// <param name="iRetryInterval">최대 시도하는 횟수 사이의 Sleep 시간. (ms)</param>
        /// <returns></returns>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPIPAddress, int iRetryCount, int iRetryInterval)
        {
            // Open network; the check count stays at three while the attempt count and interval
            // come from the caller.
            return USBWLANConfigRetry(eUSBWLANType, strAPNetworkName, "", strAPIPAddress, iRetryCount, 3, iRetryInterval);
        }



        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 하고 (연결할 제품에 대한 설청. 예_호환 제품 타입 및 연결할 AP의 SSID) ICMP Ping을 통해 전말기가 연결되었는지 확인 하며 결과를 반환 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 사용하려는 네트워크가 Encrypt 설정이 필요 할 경우 세번째 매개변수(strAPNetworkKey)를 전달해 주십시요. 
        /// 설정 적용 시도 1번, 700(ms) 간격으로 3번 확인 합니다.
        /// 매개변수 설정 방식을 통해 단말기가 목표로 하는 Access Point에 연결되었는지 확인 합니다.
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPNetworkKey">연결할 AP의 Encrypt Key (ASCII 10 or 26)</param>
        /// <param name="strAPIPAddress">연결할 AP의 IP Address (Gateway Server IP)</param>
        /// <returns></returns>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress)
        {
            // Same defaults as the keyless three-argument overload, but with a WEP key.
            return USBWLANConfigRetry(eUSBWLANType, strAPNetworkName, strAPNetworkKey, strAPIPAddress, 1, 3, 700);
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 하고 (연결할 제품에 대한 설청. 예_호환 제품 타입 및 연결할 AP의 SSID) ICMP Ping을 통해 전말기가 연결되었는지 확인 하며 결과를 반환 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 사용하려는 네트워크가 Encrypt 설정이 필요 할 경우 세번째 매개변수(strAPNetworkKey)를 전달해 주십시요. 
        /// 매개변수 설정 방식을 통해 단말기가 목표로 하는 Access Point에 연결되었는지 확인 합니다.
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPNetworkKey">연결할 AP의 Encrypt Key (ASCII 10 or 26)</param>
        /// <param name="strAPIPAddress">연결할 AP의 IP Address (Gateway Server IP)</param>
        /// <param name="iRetryCount">AP 설정 적용 최대 시도 횟수 (실제로 적용 시도하는 횟수이며 설정 적용 후 확인 하는 횟수는 3회 입니다.)</param>
        /// <param name="iRetryInterval">최대 시도하는 횟수 사이의 Sleep 시간. (ms)</param>
        /// <returns></returns>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress, int iRetryCount, int iRetryInterval)
        {
            // WEP key, the caller's attempt count and interval, and three checks.
            return USBWLANConfigRetry(eUSBWLANType, strAPNetworkName, strAPNetworkKey, strAPIPAddress, iRetryCount, 3, iRetryInterval);
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 하고 (연결할 제품에 대한 설청. 예_호환 제품 타입 및 연결할 AP의 SSID) ICMP Ping을 통해 전말기가 연결되었는지 확인 하며 결과를 반환 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 설정 적용 시도 1번, 700(ms) 간격으로 원하는 만큼 Ping 확인 합니다.
        /// 매개변수 설정 방식을 통해 단말기가 목표로 하는 Access Point에 연결되었는지 확인 합니다.
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPIPAddress">연결할 AP의 IP Address</param>
        /// <param name="iFailCheckCount">목표 Access Point 연결 Ping 확인 횟수</param>
        /// <returns></returns>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPIPAddress, int iFailCheckCount)
        {
            // Open network with one extra attempt, a 700 ms interval and the caller's check count.
            return USBWLANConfigRetry(eUSBWLANType, strAPNetworkName, "", strAPIPAddress, 1, iFailCheckCount, 700);
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 하고 (연결할 제품에 대한 설청. 예_호환 제품 타입 및 연결할 AP의 SSID) ICMP Ping을 통해 전말기가 연결되었는지 확인 하며 결과를 반환 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 사용하려는 네트워크가 Encrypt 설정이 필요 할 경우 세번째 매개변수(strAPNetworkKey)를 전달해 주십시요. 
        /// 설정 적용 시도 1번, 700(ms) 간격으로 원하는 만큼 Ping 확인 합니다.
        /// 매개변수 설정 방식을 통해 단말기가 목표로 하는 Access Point에 연결되었는지 확인 합니다.
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPNetworkKey">연결할 AP의 Encrypt Key (ASCII 10 or 26)</param>
        /// <param name="strAPIPAddress">연결할 AP의 IP Address</param>
        /// <param name="iFailCheckCount">목표 Access Point 연결 Ping 확인 횟수</param>
        /// <returns></returns>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress, int iFailCheckCount)
        {
            // Keyed form of the previous overload, with the same defaults.
            return USBWLANConfigRetry(eUSBWLANType, strAPNetworkName, strAPNetworkKey, strAPIPAddress, 1, iFailCheckCount, 700);
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 하고 (연결할 제품에 대한 설청. 예_호환 제품 타입 및 연결할 AP의 SSID) ICMP Ping을 통해 전말기가 연결되었는지 확인 하며 결과를 반환 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 원하는 시도횟수(/), 원하는 확인횟수, 원하는 간격
        /// 매개변수 설정 방식을 통해 단말기가 목표로 하는 Access Point에 연결되었는지 확인 합니다.
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPIPAddress">연결할 AP의 IP Address</param>
        /// <param name="iRetryCount">AP 설정 적용 최대 시도 횟수</param>
        /// <param name="iFailCheckCount">설정 적용 후 Ping 확인 횟수</param>
        /// <param name="iRetryInterval">최대 시도하는 횟수 사이의 Sleep 시간. (ms)</param>
        /// <returns></returns>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPIPAddress, int iRetryCount, int iFailCheckCount, int iRetryInterval)
        {
            // Open network with the attempt count, check count and interval all from the caller.
            return USBWLANConfigRetry(eUSBWLANType, strAPNetworkName, "", strAPIPAddress, iRetryCount, iFailCheckCount, iRetryInterval);
        }

        /// <summary>
        /// USB 무선 단말의 네트워크 설정을 변경 하고 (연결할 제품에 대한 설청. 예_호환 제품 타입 및 연결할 AP의 SSID) ICMP Ping을 통해 전말기가 연결되었는지 확인 하며 결과를 반환 합니다.
        /// 연결할 제품에 대한 설청을 합니다. (예: 호환 제품 타입 및 연결할 AP의 SSID)
        /// 사용하려는 네트워크가 Encrypt 설정이 필요 할 경우 세번째 매개변수(strAPNetworkKey)를 전달해 주십시요. 
        /// 원하는 시도횟수(/), 원하는 확인횟수, 원하는 간격
        /// 매개변수 설정 방식을 통해 단말기가 목표로 하는 Access Point에 연결되었는지 확인 합니다.
        /// </summary>
        /// <param name="eUSBWLANType">USB 무선 단말의 연결 제품군 (예 : 아이피타임쉐어, 플레이박스, 누린)</param>
        /// <param name="strAPNetworkName">연결할 AP의 SSID (AP의 Hidden Mode가 아니어야 함)</param>
        /// <param name="strAPNetworkKey">연결할 AP의 Encrypt Key (ASCII 10 or 26)</param>
        /// <param name="strAPIPAddress">연결할 AP의 IP Address (Gateway Server IP)</param>
        /// <param name="iRetryCount">AP 설정 적용 최대 시도 횟수</param>
        /// <param name="iFailCheckCount">설정 적용 후 Ping 확인 횟수</param>
        /// <param name="iRetryInterval">최대 시도하는 횟수 사이의 Sleep 시간. (ms)</param>
        /// <returns></returns>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress, int iRetryCount, int iFailCheckCount, int iRetryInterval)
        {
            // Keyed overload that passes every argument through unchanged.
            return USBWLANConfigRetry(eUSBWLANType, strAPNetworkName, strAPNetworkKey, strAPIPAddress, iRetryCount, iFailCheckCount, iRetryInterval);
        }

        #endregion

        /// <summary>
        /// Applies the setup once and pings once. If that fails, it runs iRetryCount rounds, and
        /// each round reapplies the setup and then pings up to iFailCheckCount times, sleeping
        /// iRetryInterval ms after every failed ping. Example with the defaults 1, 3 and 700 and an
        /// access point that never answers: the tool runs twice, four pings are sent and 2100 ms is
        /// spent sleeping before DISCONNECT. With iRetryCount 0 only the first attempt is made;
        /// with iFailCheckCount 0 each round reapplies the setup without pinging.
        /// </summary>
        private APCONNECTSTATUS USBWLANConfigRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress, int iRetryCount, int iFailCheckCount, int iRetryInterval)
        {
            // Goes through the public three-argument SetUSBWirelessLANConfig, which treats an
            // empty key as an open network.
            SetUSBWirelessLANConfig(eUSBWLANType, strAPNetworkName, strAPNetworkKey);
            if (PingTo(strAPIPAddress) == true) // 처음 접속하자마자 바로 성공 시
            {
                return APCONNECTSTATUS.CONNECTED; // 연결 됨
            }

            for (int intLoopCount = 0; intLoopCount < iRetryCount; intLoopCount++) // 설정 변경 적용까지 시도 횟수
            {
                SetUSBWirelessLANConfig(eUSBWLANType, strAPNetworkName, strAPNetworkKey);
                for (int intIPSettingCheck = 0; intIPSettingCheck < iFailCheckCount; intIPSettingCheck++) // 설정 적용 후 확인 횟수
                {
                    if (PingTo(strAPIPAddress) == true) // 성공적으로 Ping을 보낼 수 있을 때
                    {
                        return APCONNECTSTATUS.CONNECTED; // 연결 됨
                    }

                    // The sleep also runs after the last check of a round, so the next round's
                    // setup starts one interval later.
                    System.Threading.Thread.Sleep(iRetryInterval);
                }
            }

            return APCONNECTSTATUS.DISCONNECT; // 연결 실패
        }

        #region "Ping 관련 DIIImport"

        /// <summary>
        /// 지정한 대상으로 ICMP Ping을 보냅니다.
        /// </summary>
        /// <param name="sIP">Host Name 이거나 IPv4 Address</param>
        /// <param name="intDataLen">데이터 길이 ICMP 32 Byte 권장</param>
        /// <param name="intReplyLen">결과 값이 반환 되는 곳</param>
        /// <param name="intDestAddr">결과 값이 반환 되는 곳</param>
        /// <param name="intTimeDelay">결과 값이 반환 되는 곳</param>
        /// <param name="blnVerify">응답 확인 여부</param>        
        [DllImport(@"\Windows\SmartSntpCore.dll", EntryPoint = "Ping")]
        private static extern bool Ping(string sIP, int intDataLen, ref int intReplyLen, ref long intDestAddr, ref int intTimeDelay, bool blnVerify);

        #endregion
    }
}
