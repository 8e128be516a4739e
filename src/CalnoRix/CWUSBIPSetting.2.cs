/*
 * Reads and writes the TCP/IP settings of a USB wireless adapter in the registry and drives its
 * connection to an access point. Assigning USBWirelessType picks a driver name, which CorrectReg
 * substitutes for the "~~~" token in every registry path, and it also caches the DHCP flag; the
 * address properties rely on both having been set first. With DHCP on, the address properties use
 * the Dhcp* value names, and the WINS properties only return "" and write nothing. DNS and WINS
 * lists are rewritten as two-element arrays, so changing one entry keeps the other.
 * ConnectWithRetry runs wzctool through ApplyWirelessConfig and then pings the access point,
 * repeating both until a ping succeeds or the counts run out.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace CalnoRix
{
    public class CWUSBIPSetting
    {
        /// <summary>
        /// Result of ConnectWithRetry: CONNECTED as soon as one ping to the access point succeeds,
        /// DISCONNECT once every round has failed.
        /// </summary>
        public enum APCONNECTSTATUS
        {
            DISCONNECT,
            CONNECTED
        }

        /// <summary>
        /// Selects the driver instance name used both in the registry paths (through strDriverName)
        /// and in the -c argument passed to wzctool.
        /// </summary>
        public enum USBWLANTYPE
        {
            RT2501,
            RT2870
        }

        /// <summary>
        /// Cached copy of EnableDHCP, refreshed only by the USBWirelessType setter and by both
        /// DHCPEnable accessors; the address properties branch on it without re-reading the
        /// registry.
        /// </summary>
        private bool _DHCPEnable;

        /// <summary>
        /// Null until USBWirelessType is assigned; CorrectReg puts it into registry paths and
        /// SetApply passes it to NDISDriverReBind.
        /// </summary>
        private string strDriverName;

        private USBWLANTYPE _WirelessType;

        public USBWLANTYPE USBWirelessType
        {
            get
            {
                return this._WirelessType;
            }
            set
            {
                this._WirelessType = value;
                // Any value other than RT2501 falls through to the RT28701 name.
                if (value == USBWLANTYPE.RT2501)
                {
                    this.strDriverName = "RT2501USB1";
                }
                else
                {
                    this.strDriverName = "RT28701";
                }
                // Reads EnableDHCP under the newly chosen adapter's key so the cached flag matches
                // it; zero means static addressing and any other number means DHCP.
                int num = (int)Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "EnableDHCP", "");
                if (num == 0)
                {
                    this._DHCPEnable = false;
                    return;
                }
                this._DHCPEnable = true;
            }
        }

        /// <summary>
        /// Exposes the raw EnableDHCP number; reading it also resyncs _DHCPEnable, so a read picks
        /// up changes made outside this object.
        /// </summary>
        public int DHCPEnable
        {
            get {
                int iRet;
                iRet = (int)Registry.GetValue(CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "EnableDHCP", "");
                if (iRet == 0)
                {
                    _DHCPEnable = false;
                }
                else
                {
                    _DHCPEnable = true;
                }
                return iRet;
            }
            set
            {
                // An int passed to Registry.SetValue is stored as a DWORD; the cache is updated at
                // once, so later address reads and writes switch between Dhcp* and static value
                // names immediately.
                Registry.SetValue(CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "EnableDHCP", value);
                if (value == 0)
                {
                    this._DHCPEnable = false;
                    return;
                }
                this._DHCPEnable = true;
            }
        }

        /// <summary>
        /// Both address values are multi-string entries and only the first element is returned.
        /// </summary>
        public string DeviceIP
        {
            get
            {
                string[] devIP = new string[1];

                if (this._DHCPEnable)
                {
                    try
                    {
                        // If the value is not a string array, for example when it is absent and
                        // the "" default comes back, the cast throws and the getter returns "".
                        devIP = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DhcpIPAddress", "");
                        return devIP[0];
                    }
                    catch (InvalidCastException ex)
                    {
                        return "";
                    }
                }
                // The static branch has no catch, so a failed cast here reaches the caller.
                devIP = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "IpAddress", "");
                return devIP[0];
            }
            set
            {
                // Wrapping the address in a one-element array makes Registry.SetValue store it as
                // a multi-string, the same shape the getter casts back to.
                string[] strIP = new string[1];
                strIP[0] = value;
                if (this._DHCPEnable)
                {
                    Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DhcpIPAddress", strIP);
                    return;
                }
                Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "IpAddress", strIP);
            }
        }

        /// <summary>
        /// Same DHCP/static split as DeviceIP, using DhcpSubnetMask and Subnetmask.
        /// </summary>
        public string SubNetMask
        {
            get
            {
                string[] strSubMask;

                if (this._DHCPEnable)
                {
                    try
                    {
                        strSubMask = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DhcpSubnetMask", "");
                        return strSubMask[0];
                    }
                    catch (InvalidCastException ex)
                    {
                        return "";
                    }
                }
                strSubMask = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "Subnetmask", "");
                return strSubMask[0];
            }
            set
            {
                string[] strSubMark = new string[1];
                strSubMark[0] = value;
                if (this._DHCPEnable)
                {
                    Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DhcpSubnetMask", strSubMark);
                    return;
                }
                Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "Subnetmask", strSubMark);
            }
        }

        public string GateWay
        {
            get
            {
                string[] strGW;

                if (!this._DHCPEnable)
                {
                    strGW = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DefaultGateway", "");
                    return strGW[0];
                }

                // This catch takes any exception, so an empty DhcpDefaultGateway array, whose
                // index 0 is out of range, also yields "".
                try
                {
                    strGW = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DhcpDefaultGateway", "");
                    return strGW[0];
                }
                catch (Exception ex)
                {
                    return "";
                }
            }
            set
            {
                string[] strGW = new string[1];
                strGW[0] = value;
                if (this._DHCPEnable)
                {
                    Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DhcpDefaultGateway", strGW);
                    return;
                }
                Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DefaultGateway", strGW);
            }
        }

        /// <summary>
        /// DNS is read from the same value name whether or not DHCP is on, and it may hold either a
        /// multi-string or a plain string.
        /// </summary>
        public string PrimaryDNS
        {
            get
            {
                string[] strDNS = new string[2];
                try
                {
                    strDNS = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", "");
                }
                catch (Exception ex)
                {
                    // When the value is not a string array, it is read again and returned as a
                    // single string.
                    return (string)Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", "");
                }
                return strDNS[0];
            }
            set
            {
                // Two slots: the new primary goes in slot 0 and slot 1 is filled from the current
                // list, so the secondary survives.
                string[] strPriDNS = new string[2];
                strPriDNS[0] = value;
                string[] strDNS;
                try
                {
                    strDNS = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", "");
                }
                catch (Exception ex)
                {
                    // If the current value is not a string array, it is replaced by the new
                    // address as a plain string.
                    Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", value);
                    return;
                }
                if (strDNS.Length == 1)
                {
                    strPriDNS[1] = "";
                }
                else
                {
                    strPriDNS[1] = strDNS[1];
                }
                Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", strPriDNS);
            }
        }

        /// <summary>
        /// Returns the second DNS entry; a non-array value or a one-entry list throws inside the
        /// try and ends in "".
        /// </summary>
        public string SecondaryDNS
        {
            get
            {
                string[] strDNS = new string[2];
                try
                {
                    strDNS = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", "");
                    return strDNS[1];
                }
                catch (Exception ex)
                {
                }
                return "";
            }
            set
            {
                // Mirror of PrimaryDNS: the new value goes in slot 1 and slot 0 is copied from the
                // current first entry.
                string[] strSecDNS = new string[2];
                strSecDNS[1] = value;
                string[] strDNS;
                try
                {
                    strDNS = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", "");
                }
                catch (Exception ex)
                {
                    // A plain-string DNS value becomes the primary, and the pair is stored as a
                    // two-element multi-string.
                    strSecDNS[0] = (string)Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", "");
                    Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", strSecDNS);
                    return;
                }
                strSecDNS[0] = strDNS[0];
                Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "DNS", strSecDNS);
            }
        }

        /// <summary>
        /// When DHCP is on, WINS is always reported as ""; otherwise the same array-or-string
        /// fallback as PrimaryDNS applies.
        /// </summary>
        public string PrimaryWINS
        {
            get
            {
                string[] strWINS = new string[2];
                if (this._DHCPEnable)
                {
                    return "";
                }
                try
                {
                    strWINS = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", "");
                    return strWINS[0];
                }
                catch (Exception ex)
                {
                    return (string)Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", "");
                }
            }
            set
            {
                // Merges the new primary with the current secondary like PrimaryDNS, but every
                // write is skipped while DHCP is on, so the value is discarded.
                string[] strPriWINS = new string[2];
                strPriWINS[0] = value;
                string[] strWINS;
                try
                {
                    strWINS = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", "");
                }
                catch (Exception ex)
                {
                    if (!this._DHCPEnable)
                    {
                        Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", value);
                    }
                    return;
                }
                // A one-entry WINS list gets an empty secondary; with more entries only index 1 is
                // carried over.
                if (strWINS.Length == 1)
                {
                    strPriWINS[1] = "";
                }
                else
                {
                    strPriWINS[1] = strWINS[1];
                }
                if (!this._DHCPEnable)
                {
                    Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", strPriWINS);
                }
            }
        }

        /// <summary>
        /// Returns the second WINS entry only in static mode; DHCP mode and any read failure both
        /// give "".
        /// </summary>
        public string SecondaryWINS
        {
            get
            {
                string[] strWINS = new string[2];
                if (!this._DHCPEnable)
                {
                    try
                    {
                        strWINS = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", "");
                        return strWINS[1];
                    }
                    catch (Exception ex)
                    {
                        return "";
                    }
                }
                return "";
            }
            set
            {
                // Mirror of SecondaryDNS, with each write suppressed while DHCP is on.
                string[] strSecWINS = new string[2];
                strSecWINS[1] = value;
                string[] strWINS;
                try
                {
                    strWINS = (string[])Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", "");
                }
                catch (Exception ex)
                {
                    // A plain-string WINS value becomes the primary, and the pair is stored as a
                    // two-element multi-string.
                    strSecWINS[0] = (string)Registry.GetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", "");
                    if (!this._DHCPEnable)
                    {
                        Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", strSecWINS);
                    }
                    return;
                }
                strSecWINS[0] = strWINS[0];
                if (!this._DHCPEnable)
                {
                    Registry.SetValue(this.CorrectReg("HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp"), "WINS", strSecWINS);
                }
            }
        }

        /// <summary>
        /// Imported registry flush; Save passes it a fixed key handle so the values written by the
        /// setters are committed.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int RegFlushKey(uint key);

        /// <summary>
        /// Call after the setters; the flush result is ignored.
        /// </summary>
        public void Save()
        {
            CWUSBIPSetting.RegFlushKey(0x80000002u);
        }

        [DllImport("\\Windows\\AnimatedGIFDLL.dll")]
        private static extern void NDISDriverReBind(string strDriverName);

        /// <summary>
        /// Rebinds the driver named by strDriverName so it reloads its settings; this needs
        /// USBWirelessType to be set, or a null name is passed.
        /// </summary>
        public void SetApply()
        {
            CWUSBIPSetting.NDISDriverReBind(this.strDriverName);
        }

        /// <summary>
        /// Example: with RT2501, "HKEY_LOCAL_MACHINE\\Comm\\~~~\\Parms\\TcpIp" becomes
        /// "HKEY_LOCAL_MACHINE\\Comm\\RT2501USB1\\Parms\\TcpIp".
        /// </summary>
        private string CorrectReg(string strText)
        {
            string result = "";
            result = strText.Replace("~~~", this.strDriverName);
            return result;
        }

        /// <summary>
        /// Builds a wzctool command line from a template and runs it to completion. It takes the
        /// adapter type as a parameter, so it neither reads nor changes strDriverName.
        /// </summary>
        private void ApplyWirelessConfig(USBWLANTYPE eWLANType, string strWifiName, string strWifiKey)
        {
            Process process = new Process();
            string arg = "";
            if (eWLANType == USBWLANTYPE.RT2501)
            {
                arg = "-c RT2501USB1 -ssid ###77###";
            }
            else
            {
                arg = "-c RT28701 -ssid ###77###";
            }
            // An empty key selects an open network with only -ssid; any other key switches to the
            // template with wpa2-psk authentication and aes encryption.
            if (strWifiKey != "")
            {
                if (eWLANType == USBWLANTYPE.RT2501)
                {
                    arg = "-c RT2501USB1 -ssid ###77### -auth wpa2-psk -encr aes -key ###33###";
                }
                else
                {
                    arg = "-c RT28701 -ssid ###77### -auth wpa2-psk -encr aes -key ###33###";
                }
                // The SSID and key are wrapped in quotes so a value with spaces stays one
                // argument: SSID My AP and key abc produce -ssid "My AP" ... -key "abc".
                arg = arg.Replace("###77###", "\"" + strWifiName + "\"");
                arg = arg.Replace("###33###", "\"" + strWifiKey + "\"");
            }
            else
            {
                arg = arg.Replace("###77###", "\"" + strWifiName + "\"");
            }
            // Console OutputTo is set to -1 while the tool runs and back to 0 afterwards. If Start
            // or WaitForExit throws, the finally block still disposes the process, but the reset
            // to 0 is skipped.
            Registry.SetValue("HKEY_LOCAL_MACHINE\\Drivers\\Console", "OutputTo", -1, RegistryValueKind.DWord);
            process.StartInfo.FileName = "\\Windows\\wzctool.exe";
            process.StartInfo.Arguments = arg;
            try
            {
                process.Start();
                // Waits with no timeout, so each configure step in ConnectWithRetry blocks for as
                // long as wzctool runs.
                process.WaitForExit();
            }
            finally
            {
                process.Dispose();
            }
            Registry.SetValue("HKEY_LOCAL_MACHINE\\Drivers\\Console", "OutputTo", 0, RegistryValueKind.DWord);
        }

        public void SetUSBWirelessLANConfig(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey)
        {
            this.ApplyWirelessConfig(eUSBWLANType, strAPNetworkName, strAPNetworkKey);
        }

        /// <summary>
        /// Open-network form: passes "" as the key, which selects the template without
        /// authentication.
        /// </summary>
        public void SetUSBWirelessLANConfig(USBWLANTYPE eUSBWLANType, string strAPNetworkName)
        {
            this.ApplyWirelessConfig(eUSBWLANType, strAPNetworkName, "");
        }

        /// <summary>
        /// Defaults used by these overloads: one retry round, three pings per round and 700 ms
        /// between pings. Overloads with a key connect with WPA2-PSK, the rest connect to an open
        /// network.
        /// </summary>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPIPAddress)
        {
            return this.ConnectWithRetry(eUSBWLANType, strAPNetworkName, "", strAPIPAddress, 1, 3, 700);
        }

        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPIPAddress, int iRetryCount, int iRetryInterval)
        {
            return this.ConnectWithRetry(eUSBWLANType, strAPNetworkName, "", strAPIPAddress, iRetryCount, 3, iRetryInterval);
        }

        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress)
        {
            return this.ConnectWithRetry(eUSBWLANType, strAPNetworkName, strAPNetworkKey, strAPIPAddress, 1, 3, 700);
        }

        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress, int iRetryCount, int iRetryInterval)
        {
            return this.ConnectWithRetry(eUSBWLANType, strAPNetworkName, strAPNetworkKey, strAPIPAddress, iRetryCount, 3, iRetryInterval);
        }

        /// <summary>
        /// Careful with overloads: this four-argument form sets the fail-check count, not the retry
        /// count, and keeps the default one round.
        /// </summary>
        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPIPAddress, int iFailCheckCount)
        {
            return this.ConnectWithRetry(eUSBWLANType, strAPNetworkName, "", strAPIPAddress, 1, iFailCheckCount, 700);
        }

        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPIPAddress, int iRetryCount, int iFailCheckCount, int iRetryInterval)
        {
            return this.ConnectWithRetry(eUSBWLANType, strAPNetworkName, "", strAPIPAddress, iRetryCount, iFailCheckCount, iRetryInterval);
        }

        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress, int iFailCheckCount)
        {
            return this.ConnectWithRetry(eUSBWLANType, strAPNetworkName, strAPNetworkKey, strAPIPAddress, 1, iFailCheckCount, 700);
        }

        public APCONNECTSTATUS SetUSBWirelessLANConfig_CheckRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress, int iRetryCount, int iFailCheckCount, int iRetryInterval)
        {
            return this.ConnectWithRetry(eUSBWLANType, strAPNetworkName, strAPNetworkKey, strAPIPAddress, iRetryCount, iFailCheckCount, iRetryInterval);
        }

        [DllImport("\\Windows\\SmartSntpCore.dll")]
        private static extern bool Ping(string strURL, int num, ref int iPing, ref long iDelay, ref int iTTL, bool DNSConfig);

        /// <summary>
        /// Only the boolean result is used; the delay and TTL outputs are discarded.
        /// </summary>
        private bool PingAccessPoint(string strIP)
        {
            int iPing = 0;
            int iTTL = 0;
            long num = 0L;
            if (CWUSBIPSetting.Ping(strIP, 32, ref iPing, ref num, ref iTTL, DNSConfig: true))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Configures and pings once, then runs iRetryCount rounds that each reconfigure and ping
        /// up to iFailCheckCount times, sleeping iRetryInterval ms after each failed ping. With the
        /// defaults that is at most 4 pings, 2 wzctool runs and 2100 ms of sleep. A retry count of
        /// zero or less leaves only the first attempt.
        /// </summary>
        private APCONNECTSTATUS ConnectWithRetry(USBWLANTYPE eUSBWLANType, string strAPNetworkName, string strAPNetworkKey, string strAPIPAddress, int iRetryCount, int iFailCheckCount, int iRetryInterval)
        {
            int iCount = 0;
            this.SetUSBWirelessLANConfig(eUSBWLANType, strAPNetworkName, strAPNetworkKey);
            if (this.PingAccessPoint(strAPIPAddress))
            {
                return APCONNECTSTATUS.CONNECTED;
            }
            for (iCount = 0; iCount < iRetryCount; iCount++)
            {
                this.SetUSBWirelessLANConfig(eUSBWLANType, strAPNetworkName, strAPNetworkKey);
                for (int i = 0; i < iFailCheckCount; i++)
                {
                    if (this.PingAccessPoint(strAPIPAddress))
                    {
                        return APCONNECTSTATUS.CONNECTED;
                    }
                    // The sleep also follows the last failed ping of the last round, just before
                    // DISCONNECT is returned.
                    Thread.Sleep(iRetryInterval);
                }
            }
            return APCONNECTSTATUS.DISCONNECT;
        }
    }
}
