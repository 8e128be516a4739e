using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

using Licensing;

namespace CalnoRix
{
    /// <summary>
    /// 카드에 맞는 IP를 설정하는 클래스 입니다. LAN 드라이버는 CS8900(FromScratch, FromScratch4), SMSC9118(FromScratch2) 입니다.
    /// 셋 IP - Subnet Mask- GateWay Primary, SecondaryDNS, Primary, Secondary WINS 레지스트리에 나와있는 위치에 설정하고 
    /// void() Save() -> 레지스트리 저장(영구)
    /// 설정시 카드 종류 맞게 레지스트리 고정 할당위치에 설정을 변경 하고 Save함수를 부르면 영구 설정을 할 수 있다.
    /// 레지스트리 값을 얻어올 때 ~~~으로 표기한 부분은 카드 종류에 따라 달라지므로 CS8900 일 때는 ~~~기호가 쓰인 문자열이 CS89001로 대체 된다.
    /// SMSC9118인 경우 SMSC91181로 대체되어 처리 되는 방식이다. 
    /// </summary>
    public class CIPSetting
    {
        /// <summary>
        /// RegFlushKey에 넘기는 HKEY_LOCAL_MACHINE 핸들 값
        /// </summary>
        private const uint HKEY_LOCAL_MACHINE = 0x80000002;
        /// <summary>
        /// DHCP 인지 아닌지의 대한 bool 형 변수
        /// </summary>
        private bool m_bDHCPEnable;
        /// <summary>
        /// Run Ping
        /// </summary>
        [DllImport("\\Windows\\SmartSntpCore.dll")]
        private static extern bool Ping(string szAddress, int iPacketByte, ref int iPacket, ref long dwRoundTripTime, ref int iTTL, bool bPingIP);

        public struct PINGRESULTINFO
        {
            public int iPacketByte;
            public long dwRoundTripTime;
            public int iTTL;
        }

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int RegFlushKey(UInt32 hKey);

        [DllImport("\\Windows\\AnimatedGIFDLL.dll")]
        private static extern void NDISDriverReBind(string szDevice);

        private LicenseGuard.LicenseStatus m_iCardType;

		/// <summary>
		/// 카드 종류에 따라 대체 문자열을 레지스트리 경로 ~~~에 대입한다.
		/// </summary>
		/// <param name="Value">레지스트리 경로</param>
		/// <returns></returns>
		private string returnHardwareString(string Value)
        {
            string tempStr;
            switch (m_iCardType)
            {
                case LicenseGuard.LicenseStatus.FromScratch2:
                    tempStr = Value.Replace("~~~", "SMSC91181");
                    break;
                case LicenseGuard.LicenseStatus.FromScratch:
                    tempStr = Value.Replace("~~~", "CS89001");
                    break;
                case LicenseGuard.LicenseStatus.FromScratch4:
                    tempStr = Value.Replace("~~~", "CS89001");
                    break;
                default:
                    tempStr = "";
                    break;
            }

            return tempStr;
        }

        /// <summary>
        /// SMSC9118 카드인지 구별하는 함수
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSMSCCard()
        {
            return m_iCardType == LicenseGuard.LicenseStatus.FromScratch2;
        }
        
        /// <summary>
        /// 현재 장비의 IP가 DHCP인지 아닌지 구별하는 함수 
        /// </summary>
        public int DHCPEnable
        {
            get
            {
                int iDHCPEnable = (int)Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "EnableDHCP", "");

                if (iDHCPEnable == 0)
                {
                    m_bDHCPEnable = false;
                }
                else
                {
                    m_bDHCPEnable = true;
                }

                return iDHCPEnable;
            }
            set
            {
                if (value == 0)
                {
                    m_bDHCPEnable = false;
                }
                else
                {
                    m_bDHCPEnable = true;
                }

                Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "EnableDHCP", value);
            }
        }

        /// <summary>
        /// DHCP 일 경우와 아닌 경우의 Device IP를 구분해서 설정 및 얻어오는 함수
        /// </summary>
        public string DeviceIP
        {
            get	
            {
                string[] tmpDeviceIP = new string[1];
                string tmpStr = null;
                
                // DHCP ?
                if (m_bDHCPEnable)
                {
                    // Get DHCP IP
                    try
                    {
                        if (m_iCardType != LicenseGuard.LicenseStatus.FromScratch)
                        {
                            tmpDeviceIP = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpIPAddress", "");
                            tmpStr = tmpDeviceIP[0];
                        }
                        else
                        {
                            // for CS8900 driver
                            tmpStr = Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpIPAddress", "").ToString();
                        }
                    }
                    catch (InvalidCastException e) 
                    {
                        e.ToString();
                        tmpStr = "";
                    }
                }
                else
                {	// Get static IP
                    tmpDeviceIP = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "IpAddress", "");
                    return tmpDeviceIP[0];
                }

                return tmpStr;
            }
            set
            {
                string[] tmpDeviceIP = new string[1];

                if(m_bDHCPEnable)
                {
                    if (m_iCardType == LicenseGuard.LicenseStatus.FromScratch)
                    {
                        Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpIPAddress", value);
                    }
                    else
                    {
                        tmpDeviceIP[0] = value;
                        Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpIPAddress", tmpDeviceIP);
                    }
                }
                else
                {
                    tmpDeviceIP[0] = value;
                    Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "IpAddress", tmpDeviceIP);  // REG_MULTI_SZ
                }
            }
        }       
        /// <summary>
        /// DHCP 일 경우와 아닌 경우의 Device SubnetMask 설정 및 얻어오는 함수
        /// 서브넷 마스크는 이더넷을 이루는 네트워크의 고유 번호의 부분에 
        /// 해당되는 비트는 ‘1’로, 호스트 번호 부분에 해당되는 비트는 
        /// ‘0’으로 나타내는 번호입니다. 
        /// </summary>
        /// <value>IP Subnet Mask</value>
        /// <remarks></remarks>
        public string SubNetMask
        {
            get
            {
                string[] tmpSubNetMask = new string[1];
                string tmpString;

                if (m_bDHCPEnable)
                {
                    // DHCP
                    try
                    {
                        if (m_iCardType != LicenseGuard.LicenseStatus.FromScratch)
                        {
                            tmpSubNetMask = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpSubnetMask", "");
                            tmpString = tmpSubNetMask[0];
                        }
                        else
                        {
                            tmpString = Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpSubnetMask", "").ToString();
                        }
                    }
                    catch (InvalidCastException e)
                    {
                        e.ToString();
                        tmpString = "";
                    }
                    return tmpString;
                }
                else
                {
                    tmpSubNetMask = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "Subnetmask", "");
                }

                return tmpSubNetMask[0];
            }
            set
            {
                string[] tmpStr = new string[1];

                if(m_bDHCPEnable)
                {
                    // DHCP
                    if (m_iCardType == LicenseGuard.LicenseStatus.FromScratch)
                    {
                        Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpSubnetMask", value);
                    }
                    else
                    {
                        tmpStr[0] = value;
                        Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpSubnetMask", tmpStr);
                    }
                }
                else
                {
                    tmpStr[0] = value;
                    Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "Subnetmask", tmpStr);
                }
            }
        }
        /// <summary>
        /// DHCP 일 경우와 아닌 경우의 IP Gateway 설정 및 얻어오는 함수
        /// </summary>
        public string GateWay
        {
            get
            {
                string[] tmpGateWay;
                
                // DHCP ?
                if(m_bDHCPEnable)
                {
                    try
                    {
                        if (m_iCardType == LicenseGuard.LicenseStatus.FromScratch)
                        {
                            // For CS8900
                            return Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpDefaultGateway", "").ToString();
                        }
                        else
                        {
                            try
                            {
                                tmpGateWay = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpDefaultGateway", "");
                                return tmpGateWay[0];
                            }
                            catch (Exception ex)
                            {
                                ex.ToString();
                                return "";
                            }
                        }
                    }
                    catch (InvalidCastException e)
                    {
                        e.ToString();
                        return "";
                    }
                }

                tmpGateWay = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DefaultGateway", "");
                
                return tmpGateWay[0];
            }
            set
            {
                string[] tmpGateWay = new string[1];
                tmpGateWay[0] = value;
                if(m_bDHCPEnable)
                {
                    if (m_iCardType == LicenseGuard.LicenseStatus.FromScratch)
                    {
                        Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpDefaultGateway", value);
                    }
                    else
                    {
                        Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DhcpDefaultGateway", tmpGateWay);
                    }
                }
                else
                {
                    Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DefaultGateway", tmpGateWay);
                }
            }
        }

        /// <summary>
        /// DHCP 일 경우와 아닌 경우의 Primary DNS 설정 및 얻어오는 함수  
        /// </summary>
        public string PrimaryDNS
        {
            get
            {
                string[] tmpDNS = new string[2];
                try
                {
                    tmpDNS = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", "");
                }
                catch (Exception e)
                {
                    e.ToString();
                    return (string)Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", "");
                }
                return tmpDNS[0];
            }
            set
            {
                // Get : PrimaryDNS and SecondaryDNS -> string[2] Type
                // 기존 DNS에 Primary DNS만 따로 변경
                // 2번째 인덱스(Secondary DNS)는 유지

                string[] tmpDNS = new string[2];
                tmpDNS[0] = value;

                string[] tmpString;
                try
                {
                    tmpString = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", "");
                }
                catch (Exception e)
                {
                    e.ToString();
                    Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", value);
                    return;
                }
                if (tmpString.Length == 1)
                {
                    tmpDNS[1] = "";
                }
                else
                {
                    tmpDNS[1] = tmpString[1];
                }

                Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", tmpDNS);
            }
        }
        /// <summary>
        /// DHCP 일 경우와 아닌 경우의 Secondary DNS 설정 및 얻어오는 함수       
        /// </summary>
        public string SecondaryDNS
        {
            get	
            {
                string[] tmpDNS = new string[2];
                try
                {
                    tmpDNS = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", "");
                    return tmpDNS[1];
                }
                catch (Exception e)
                {
                    e.ToString();
                    return "";
                }
            }
            set
            {
                // Get : PrimaryDNS and SecondaryDNS -> string[2] Type
                // 기존 DNS에 SecondaryDNS만 따로 변경
                // 1번째 인덱스(Primary DNS)는 유지

                string[] tmpDNS = new string[2];
                tmpDNS[1] = value;

                string[] tmpString;
                try
                {
                    tmpString = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", "");
                }
                catch (Exception e)
                {
                    tmpDNS[0] = (string)Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", "");
                    e.ToString();
                    Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", tmpDNS);
                    return;
                }
                tmpDNS[0] = tmpString[0];

                Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "DNS", tmpDNS);
                    
            }
        }

        /// <summary>
        /// DHCP 일 경우와 아닌 경우의 Primary WINS 설정 및 얻어오는 함수       
        /// </summary>
        public string PrimaryWINS
        {
            get
            {
                string[] tmpWINS = new string[2];

                if (m_bDHCPEnable)
                {
                    return "";
                }
                else
                {
                    try
                    {
                        tmpWINS = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", "");
                        return tmpWINS[0];
                    }
                    catch (Exception e)
                    {
                        e.ToString();
                        return (string)Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", "");
                    }
                }
            }
            set
            {
                // Get : PrimaryDNS and SecondaryDNS -> string[2] Type
                // 기존 WINS에 Primary WINS만 따로 변경
                // 2번째 인덱스(Secondary WINS)는 유지

                string[] tmpWINS = new string[2];
                tmpWINS[0] = value;

                string[] tmpString;
                try
                {
                    tmpString = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", "");
                }
                catch (Exception e)
                {
                    e.ToString();
                    if (!m_bDHCPEnable)
                    {
                        Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", value);
                    }
                    return;
                }
                if (tmpString.Length == 1)
                {
                    tmpWINS[1] = "";
                }
                else
                {
                    tmpWINS[1] = tmpString[1];
                }

                if (!m_bDHCPEnable)
                {
                    Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", tmpWINS);
                }
            }
        }

        /// <summary>
        /// DHCP 일 경우와 아닌 경우의 Secondary Win s  의 문자열을 설정 및 설정된 값을 얻어옵니다.       
        /// </summary>
        public string SecondaryWINS
        {
            get
            {
                string[] tmpWINS = new string[2];
                if (m_bDHCPEnable)
                {
                    return "";
                }
                else
                {
                    try
                    {
                        tmpWINS = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", "");
                        return tmpWINS[1];
                    }
                    catch (Exception e)
                    {
                        e.ToString();

                        try
                        {
                            return (string)Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", ""); 
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();
                        }
                        
                        return "";
                    }
                }
            }
            set
            {
                // Get : PrimaryDNS and SecondaryDNS -> string[2] Type
                // 기존 WINS에 SecondaryWINS만 따로 변경
                // 1번째 인덱스(Primary WINS)는 유지
                string[] tmpWINS = new string[2];

                tmpWINS[1] = value;

                string[] tmpString;
                try
                {
                    tmpString = (string[])Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", "");
                }
                catch (Exception e)
                {
                    tmpWINS[0] = (string)Registry.GetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", "");

                    e.ToString();
                    if (!m_bDHCPEnable)
                    {
                        Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", tmpWINS); // REG_MULTI_SZ
                    }
                    return;
                }
                tmpWINS[0] = tmpString[0];

                if (!m_bDHCPEnable)
                {
                    Registry.SetValue(returnHardwareString(@"HKEY_LOCAL_MACHINE\Comm\~~~\Parms\TcpIp"), "WINS", tmpWINS); // REG_MULTI_SZ
                }
            }
        }
        /// <summary>
        /// 원도우 설정에 맞게 임베디드 시스템에 장치의 IP 설정이 저장되도록 운영체제 RAM 위치에 파티션방식으로 저장하는 메서드 입니다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegSave()
        {
            // 원도우 설정에 맞게 저장되도록 운영체제 RAM 위치의 파티션 영역에 저장하는 것을 처리하는 메서드 입니다.
            RegFlushKey(HKEY_LOCAL_MACHINE);
        }

        /// <summary>
        /// 원도우 설정에 맞게 임베디드 시스템에 장치의 IP 설정이 저장되도록 운영체제 RAM 위치에 파티션방식으로 저장하는 메서드 입니다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save()
        {
            // 원도우 설정에 맞게 저장되도록 운영체제 RAM 위치의 파티션 영역에 저장하는 것을 처리하는 메서드 입니다.
            RegFlushKey(HKEY_LOCAL_MACHINE);
        }

        /// <summary>
        /// 카드 종류에 맞는 NDIS 드라이버를 다시 바인딩하여 설정을 적용하는 메서드입니다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetApply()
        {
            // 카드별 식별을 담당하는 부분   
            string szCardDriver = "";

            if (m_iCardType == LicenseGuard.LicenseStatus.FromScratch2)
            {
                szCardDriver = "SMSC91181";
            }
            else if (m_iCardType == LicenseGuard.LicenseStatus.FromScratch || m_iCardType == LicenseGuard.LicenseStatus.FromScratch4)
            {
                szCardDriver = "CS89001";
            }
            NDISDriverReBind(szCardDriver);
        }
        /// <summary>
        /// 네이티브 Ping 함수를 호출하여 결과를 pingInfos에 채우는 Ping 메서드 입니다.
        /// </summary>
        /// <param name="strIPAddress">Ping을 보낼 주소</param>
        /// <param name="pingInfos">Ping 결과</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Ping(string strIPAddress, ref PINGRESULTINFO pingInfos)
        {
            int iPacketByte = 0;
            long dwRoundTripTime = 0;
            int iTTL = 0;

            if (Ping(strIPAddress, 32, ref iPacketByte, ref dwRoundTripTime, ref iTTL, false))
            {
                pingInfos.iPacketByte = iPacketByte;
                pingInfos.dwRoundTripTime = dwRoundTripTime;
                pingInfos.iTTL = iTTL;

                return true;
            }
            return false;
        }
        /// <summary>
        /// IP 주소 방식으로 Ping을 보내고 결과를 pingInfos에 채우는 Ping 메서드 입니다.
        /// </summary>
        /// <param name="strIPAddress">기준이 되는 IP Address</param>
        /// <param name="pingInfos">Ping 결과</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PingIP(string strIPAddress, ref PINGRESULTINFO pingInfos)
        {
            int iPacketByte = 0;
            int iTTL = 0;

            long dwMilliseconds = 0;

            if (Ping(strIPAddress, 32, ref iPacketByte, ref dwMilliseconds, ref iTTL, true))
            {
                pingInfos.iPacketByte = iPacketByte;
                pingInfos.dwRoundTripTime = dwMilliseconds;
                pingInfos.iTTL = iTTL;

                return true;
            }
            return false;
        }
        /// <summary>
        /// 드라이버 종류에 따라 MAC 주소가 저장된 레지스트리 경로를 반환하는 메서드 입니다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDriverMacAddrRegistryString()
        {
            string strMacRegPath;
            switch (m_iCardType)
            {
                case LicenseGuard.LicenseStatus.FromScratch2:
                    strMacRegPath = @"HKEY_LOCAL_MACHINE\Drivers\SMSC9118";
                    return strMacRegPath;
                case LicenseGuard.LicenseStatus.FromScratch4:
                    strMacRegPath = @"HKEY_LOCAL_MACHINE\Drivers\CS8900";
                    return strMacRegPath;
                case LicenseGuard.LicenseStatus.FromScratch:
                    strMacRegPath = @"HKEY_LOCAL_MACHINE\Drivers\CS8900";
                    return strMacRegPath;
                default:
                    strMacRegPath = "";
                    return strMacRegPath;
            }
        }
        /// <summary>
        /// 카드의 MAC 주소를 얻어오는 메서드 입니다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetMACAddress()
        {
            byte[] GetBytes = (byte[])Registry.GetValue(GetDriverMacAddrRegistryString(), "MACADD", "");
            return GetBytes;
        }
        /// <summary>
        /// 카드의 MAC 주소를 시스템에 등록하는 메서드 입니다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetMACAddress(byte[] baMACAddress)
        {
            if (baMACAddress.Length == 6)
            {
                baMACAddress[0] = 96;   // 60
                baMACAddress[1] = 219; // db
                baMACAddress[2] = 42;    // 2a

                Registry.SetValue(GetDriverMacAddrRegistryString(), "MACADD", baMACAddress);
                RegFlushKey(HKEY_LOCAL_MACHINE);

                return true;
            }
            return false;
        }
    }
}
