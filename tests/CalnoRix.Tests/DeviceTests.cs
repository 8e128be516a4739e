/*
 * Tests device-facing classes against this machine. The static constructor points Mono's
 * file-backed registry at a fresh folder before any registry call, and Seed writes the values each
 * test needs, so registry-backed properties read known data. Clock tests run a one-shot UDP SNTP
 * answerer (AnswerSntp) on a second thread and read the time back through CControlPanel. Other
 * tests check display, IP and wireless settings against raw registry values, a loopback ping,
 * memory figures against /proc/meminfo and the root drive, the colours drawn by the monitor forms,
 * and how long DeviceNotifier takes to start and stop. All tests share one registry folder, so
 * each Seed first empties its key.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CalnoRix.Tests
{
    /// <summary>
    /// Device classes, SmartMemory, the memory monitor forms and DeviceNotifier. The registry is Mono's
    /// file store: HKEY_LOCAL_MACHINE goes to the folder named by MONO_REGISTRY_PATH, read once at the first registry
    /// call of the process, so these tests point it at a new folder beside the test assembly before any registry use.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// Full key paths used both by Seed and by direct Registry.GetValue checks; Interfaces and
        /// NetBt are prefixes that take an interface name appended.
        /// </summary>
        private const string TcpIp = @"HKEY_LOCAL_MACHINE\COMM\DEVICE1\Parms\TcpIp";
        private const string Interfaces = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\Tcpip\Parms\Interfaces\";
        private const string NetBt = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NetBt\Parameters\Interfaces\Tcpip_";

        /// <summary>
        /// Runs before any test in this class, so the registry folder is set before the first
        /// registry call.
        /// </summary>
        static DeviceTests()
        {
            string registry = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry");
            // Deleting the folder from an earlier run makes every run start from an empty store.
            if (Directory.Exists(registry))
                Directory.Delete(registry, true);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
        }

        /// <summary>Empties a HKEY_LOCAL_MACHINE key, then writes the values a device would hold (name, value pairs).</summary>
        private static void Seed(string key, params object[] values)
        {
            // Strips the root prefix because DeleteSubKeyTree works under LocalMachine; false
            // means a missing key is not an error.
            Registry.LocalMachine.DeleteSubKeyTree(key.Substring("HKEY_LOCAL_MACHINE\\".Length), false);
            // Values come as name, value pairs, so the count must be even. An int becomes a DWORD
            // and a string[] a multi-string; with no pairs the key stays deleted.
            for (int i = 0; i < values.Length; i += 2)
                Registry.SetValue(key, (string)values[i], values[i + 1]);
        }

        // ---- CControlPanel -------------------------------------------------------------------------------------

        [Fact]
        public void SetSystemDateTimeIsReadBackFromTheProcessClock()
        {
            Ui.Run(() =>
            {
                var panel = new CControlPanel();
                DateTime machine = DateTime.Now;

                // The new time applies only to what the panel reports: the second check shows the
                // machine's DateTime.Now moved by less than a minute.
                panel.SetSystemDateTime(new DateTime(2021, 5, 6, 7, 8, 9, 500));

                // The upper bound leaves 900 ms for the time that passes between setting and
                // reading.
                Assert.InRange(panel.GetSystemDateTime(), new DateTime(2021, 5, 6, 7, 8, 9, 500), new DateTime(2021, 5, 6, 7, 8, 10, 400));
                Assert.InRange((DateTime.Now - machine).TotalSeconds, 0, 60);
            });
        }

        [Fact]
        public void SyncDateTimeSetsTheClockFromTheSntpAnswer()
        {
            Ui.Run(() =>
            {
                var panel = new CControlPanel();
                // Answers one request at the given time, on a port handed to sync as "127.0.0.1:port".
                bool Sync(DateTime answer, Func<string, bool> sync)
                {
                    // Port 0 lets the system choose a free port, read back from LocalEndPoint.
                    using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                    {
                        // The 5 s timeout lets the answerer give up when no request arrives, so
                        // Join cannot hang.
                        server.Client.ReceiveTimeout = 5000;
                        var answerer = new Thread(() => AnswerSntp(server, answer));
                        answerer.Start();
                        bool synced = sync("127.0.0.1:" + ((IPEndPoint)server.Client.LocalEndPoint).Port);
                        // Joining before the using ends keeps the socket open until the reply has
                        // been sent.
                        answerer.Join();
                        return synced;
                    }
                }
                Assert.False(panel.SyncDateTime());     // no configured server
                var first = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
                Assert.True(Sync(first, panel.SyncDateTime));
                // The reply is UTC while the clock is read in local time. The one-second window
                // covers the reply carrying whole seconds only.
                DateTime local = first.ToLocalTime();
                Assert.InRange(panel.GetSystemDateTime(), local, local.AddSeconds(1));

                // No answer (closed port): false, the clock keeps the answered time.
                int closedPort;
                // Binding and then disposing a socket gives a port with nothing listening.
                using (var closed = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                    closedPort = ((IPEndPoint)closed.Client.LocalEndPoint).Port;
                Assert.False(panel.SyncDateTime("127.0.0.1:" + closedPort));
                // A wider 5 s window, since the failed attempt may wait before giving up.
                Assert.InRange(panel.GetSystemDateTime(), local, local.AddSeconds(5));

                // The configured server: the setting the stand-in reads.
                var second = new DateTime(2031, 6, 7, 8, 9, 10, DateTimeKind.Utc);
                try
                {
                    Assert.True(Sync(second, server =>
                    {
                        // The server is handed over through this environment variable. It is
                        // cleared in finally so later calls see no configured server.
                        Environment.SetEnvironmentVariable("CALNORIX_SNTP_SERVER", server);
                        return panel.SyncDateTime();
                    }));
                }
                finally { Environment.SetEnvironmentVariable("CALNORIX_SNTP_SERVER", null); }
                local = second.ToLocalTime();
                Assert.InRange(panel.GetSystemDateTime(), local, local.AddSeconds(1));
            });
        }

        /// <summary>Answers one SNTP request as a stratum-1 server whose clock reads <paramref name="utc"/>.</summary>
        private static void AnswerSntp(UdpClient server, DateTime utc)
        {
            IPEndPoint client = null;
            byte[] request;
            // ref client receives the sender's endpoint, which the reply is sent back to.
            try { request = server.Receive(ref client); }
            catch (SocketException) { return; }                     // no request came: the sync under test fails
            GC.Collect();                                           // Mono signals the waiting thread: the wait goes on
            // 48 bytes is the basic NTP packet size.
            var reply = new byte[48];
            reply[0] = 0x24;                                        // LI 0, version 4, mode 4 (server)
            reply[1] = 1;                                           // stratum 1
            // Bytes 40..47 of the request are its transmit timestamp; NTP replies carry them back
            // in the originate field at byte 24.
            Array.Copy(request, 40, reply, 24, 8);                  // originate = the client's transmit time
            // NTP counts seconds from the start of 1900 UTC; the cast to uint drops the fraction.
            uint seconds = (uint)(utc - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            for (int i = 0; i < 4; i++)
                reply[40 + i] = (byte)(seconds >> (24 - 8 * i));  // transmit time, whole seconds
            server.Send(reply, reply.Length, client);
        }

        [Fact]
        public void AppletLaunchersStopAtTheirHiddenProgramNames()
        {
            Ui.Run(() =>
            {
                // Each launcher, with and without its numeric argument, must throw before any
                // program starts.
                var panel = new CControlPanel();
                // Each program name is a hidden string (empty here): Process.Start refuses before anything runs.
                foreach (Action launch in new Action[]
                {
                    () => panel.TouchCalibration(), () => panel.TouchCalibration(100),
                    () => panel.DateTimeSet(), () => panel.DateTimeSet(0),
                    () => panel.SystemMemorySet(), () => panel.SystemMemorySet(100),
                    () => panel.SystemVolumeSet(), () => panel.SystemVolumeSet(0),
                })
                    Assert.Throws<InvalidOperationException>(launch);
            });
        }

        // ---- CDisplay ------------------------------------------------------------------------------------------

        [Fact]
        public void DisplaySettingsAreKeptAndReadBack()
        {
            Ui.Run(() =>
            {
                // One device object serves every setting below; each value is read back through
                // the same instance.
                var display = new CDisplay(1);

                display.BacklightControl(CDisplay.OnOff.OFF);
                Assert.Equal(CDisplay.OnOff.OFF, display.BacklightOnOffStatus);
                display.BacklightControl(CDisplay.OnOff.ON);
                Assert.Equal(CDisplay.OnOff.ON, display.BacklightOnOffStatus);
                // Returns nothing; only checked not to throw.
                display.BacklightControlSetTime(30);

                display.MouseCursor = CDisplay.OnOff.OFF;
                Assert.Equal(CDisplay.OnOff.OFF, display.MouseCursor);
                display.SystemFontClearType = true;
                Assert.True(display.SystemFontClearType);
                display.SystemFontClearType = false;
                Assert.False(display.SystemFontClearType);

                // Rotating without saving returns normally; only the saving variant throws.
                display.SetLCDRotation(CDisplay.ROT.ROT90);
                // The save path's registry key is a hidden string (empty here): no valid root, nothing is saved.
                Assert.Throws<ArgumentException>(() => display.SetLCDRotation_Save(CDisplay.ROT.ROT270));
            });
        }

        [Fact]
        public void MouseClickClicksTheControlAtItsPositionInTheForm()
        {
            Ui.Run(() =>
            {
                // A manual start position puts the form at a known place on the screen.
                using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 80), Size = new Size(400, 300) })
                {
                    var panel = new Panel { Location = new Point(10, 20), Size = new Size(300, 200) };
                    var button = new Button { Location = new Point(30, 40), Size = new Size(80, 30) };
                    int clicks = 0;
                    button.Click += (s, e) => clicks++;
                    panel.Controls.Add(button);
                    form.Controls.Add(panel);
                    form.Show();
                    Ui.Pump(300);
                    var display = new CDisplay(1);

                    // Position relative to the form: panel (10, 20) + button (30, 40) = (40, 60).
                    Point inForm = display.GetPositionInForm(button);
                    // Moves 10 px into the 80 x 30 button and converts to the screen coordinates
                    // that MouseClick takes.
                    Point screen = form.PointToScreen(new Point(inForm.X + 10, inForm.Y + 10));
                    display.MouseClick(screen.X, screen.Y);
                    // Pumps so that the injected click is delivered before counting.
                    Ui.Pump(300);

                    Assert.Equal(new Point(40, 60), inForm);
                    Assert.Equal(1, clicks);
                }
            });
        }

        // ---- CIPSetting ----------------------------------------------------------------------------------------

        [Fact]
        public void IpSettingReadsAndWritesStaticAndDhcpValues()
        {
            Ui.Run(() =>
            {
                // Static mode with two-entry multi-strings for DNS and WINS; their first and
                // second entries map to the primary and secondary properties.
                Seed(TcpIp, "EnableDHCP", 0, "IpAddress", new[] { "192.168.0.10" }, "DefaultSubnetMask", new[] { "255.255.255.0" },
                    "DefaultGateway", new[] { "192.168.0.1" }, "NameServer", new[] { "8.8.8.8", "8.8.4.4" },
                    "WINSPrimaryServer", new[] { "10.0.0.1", "10.0.0.2" });
                var ip = new CIPSetting(1);

                Assert.Equal(new[] { "192.168.0.10", "255.255.255.0", "192.168.0.1", "8.8.8.8", "8.8.4.4", "10.0.0.1", "10.0.0.2" },
                    new[] { ip.DeviceIP, ip.SubNetMask, ip.GateWay, ip.PrimaryDNS, ip.SecondaryDNS, ip.PrimaryWINS, ip.SecondaryWINS });
                ip.DeviceIP = "192.168.0.20";
                ip.GateWay = "192.168.0.254";
                ip.SecondaryDNS = "1.1.1.1";
                ip.PrimaryWINS = "10.0.0.3";
                // Setting one entry of a pair leaves the other alone: PrimaryDNS and SecondaryWINS
                // keep their seeded values.
                Assert.Equal(new[] { "192.168.0.20", "192.168.0.254", "8.8.8.8", "1.1.1.1", "10.0.0.3", "10.0.0.2" },
                    new[] { ip.DeviceIP, ip.GateWay, ip.PrimaryDNS, ip.SecondaryDNS, ip.PrimaryWINS, ip.SecondaryWINS });

                // DHCP mode: device 1 keeps plain strings under the DHCP names; WINS is not used.
                ip.DHCPEnable = 1;
                ip.DeviceIP = "10.1.1.5";
                ip.SubNetMask = "255.0.0.0";
                ip.GateWay = "10.1.1.1";
                Assert.Equal(new[] { "10.1.1.5", "255.0.0.0", "10.1.1.1", "" }, new[] { ip.DeviceIP, ip.SubNetMask, ip.GateWay, ip.PrimaryWINS });
                // Device 1 writes a plain string, compared here with the raw registry value.
                Assert.Equal("10.1.1.5", Registry.GetValue(TcpIp, "DhcpIPAddress", null));
                // A new instance reads 1, so the flag is written to the registry at once.
                Assert.Equal(1, new CIPSetting(1).DHCPEnable);
                ip.DHCPEnable = 0;
                Assert.Equal("192.168.0.20", ip.DeviceIP);      // the static address is kept apart
                ip.DHCPEnable = 1;
                // Save and SetApply only need to return without throwing.
                ip.Save();
                ip.SetApply();
            });
        }

        [Fact]
        public void IpSettingBranchesOnTheStoredForms()
        {
            Ui.Run(() =>
            {
                Seed(TcpIp);
                Assert.Throws<InvalidCastException>(() => new CIPSetting(1));   // EnableDHCP must be a DWORD

                // Other device ids keep DHCP values as one-element arrays; a plain-string NameServer is read whole
                // and turned into a two-entry list by SecondaryDNS.
                Seed(TcpIp, "EnableDHCP", 1, "NameServer", "8.8.8.8");
                var ip = new CIPSetting(0);
                ip.DeviceIP = "10.2.2.2";
                // Device 0 writes the DHCP address as a one-element multi-string instead.
                Assert.Equal(new[] { "10.2.2.2" }, Registry.GetValue(TcpIp, "DhcpIPAddress", null));
                Assert.Equal("10.2.2.2", ip.DeviceIP);
                Assert.Equal("8.8.8.8", ip.PrimaryDNS);
                // A single plain-string server gives an empty secondary.
                Assert.Equal("", ip.SecondaryDNS);
                ip.SecondaryDNS = "8.8.4.4";
                // Setting the secondary rewrites the value as a two-entry multi-string.
                Assert.Equal(new[] { "8.8.8.8", "8.8.4.4" }, Registry.GetValue(TcpIp, "NameServer", null));
            });
        }

        [Fact]
        public void PingToLoopbackByAddressOrNameFillsTheResult()
        {
            Ui.Run(() =>
            {
                // The constructor needs EnableDHCP stored as a DWORD, as the test above shows.
                Seed(TcpIp, "EnableDHCP", 0);
                var ip = new CIPSetting(1);
                var info = new CIPSetting.PINGRESULTINFO();
                Assert.True(ip.Ping("127.0.0.1", ref info));
                // The reply reports a 32-byte payload; TTL and round-trip time are only checked
                // against wide ranges.
                Assert.Equal(32, info.iPacketByte);
                Assert.InRange(info.iTTL, 1, 255);
                Assert.InRange(info.dwRoundTripTime, 0, 1000);

                info = new CIPSetting.PINGRESULTINFO();
                Assert.True(ip.PingIP("localhost", ref info));      // a host name, as the DLL takes
                Assert.Equal(32, info.iPacketByte);

                // No reply: false, and the caller's result is left as it was.
                info = new CIPSetting.PINGRESULTINFO { iTTL = -7 };
                // An address that cannot be parsed gives false, and iTTL still reads -7, so the
                // result is not overwritten.
                Assert.False(ip.Ping("not-an-address", ref info));
                Assert.Equal(-7, info.iTTL);
            });
        }

        [Fact]
        public void MacAddressKeepsTheVendorPrefix()
        {
            Ui.Run(() =>
            {
                Seed(TcpIp, "EnableDHCP", 0);
                var ip = new CIPSetting(1);
                var mac = new byte[] { 1, 2, 3, 4, 5, 6 };

                // The first three bytes are replaced by a fixed prefix; only the last three come
                // from the input.
                Assert.True(ip.SetMACAddress(mac));
                Assert.Equal(new byte[] { 0x60, 0xDB, 0x2A, 4, 5, 6 }, ip.GetMACAddress());
                // A five-byte address is refused and the stored address is unchanged.
                Assert.False(ip.SetMACAddress(new byte[] { 1, 2, 3, 4, 5 }));
                Assert.Equal(new byte[] { 0x60, 0xDB, 0x2A, 4, 5, 6 }, ip.GetMACAddress());
            });
        }

        // ---- CWUSBIPSetting ------------------------------------------------------------------------------------

        [Fact]
        public void WirelessSettingReadsAndWritesTheChosenInterface()
        {
            Ui.Run(() =>
            {
                // Two interfaces: one in DHCP mode and one static, with its WINS servers under
                // NetBT.
                Seed(Interfaces + "Ndis0401", "EnableDHCP", 1, "DhcpIPAddress", new[] { "10.0.0.7" },
                    "DhcpSubnetMask", new[] { "255.0.0.0" }, "DhcpDefaultGateway", new[] { "10.0.0.1" });
                Seed(Interfaces + "Ndis0765c1", "EnableDHCP", 0, "IPAddress", new[] { "192.168.1.20" },
                    "SubnetMask", new[] { "255.255.255.0" }, "DefaultGateway", new[] { "192.168.1.1" },
                    "Nameserver", new[] { "1.1.1.1", "1.0.0.1" });
                Seed(NetBt + "Ndis0765c1", "NameServer", new[] { "10.0.0.1", "10.0.0.2" });
                var wlan = new CWUSBIPSetting();

                // The type chooses which interface the properties read: RT2501 reads the DHCP
                // interface and RT2870 the static one, as the values read back show.
                wlan.USBWirelessType = CWUSBIPSetting.USBWLANTYPE.RT2501;
                Assert.Equal(new[] { "1", "10.0.0.7", "255.0.0.0", "10.0.0.1", "" },
                    new[] { wlan.DHCPEnable.ToString(), wlan.DeviceIP, wlan.SubNetMask, wlan.GateWay, wlan.PrimaryWINS });

                wlan.USBWirelessType = CWUSBIPSetting.USBWLANTYPE.RT2870;
                Assert.Equal(new[] { "0", "192.168.1.20", "255.255.255.0", "192.168.1.1", "1.1.1.1", "1.0.0.1", "10.0.0.1", "10.0.0.2" },
                    new[] { wlan.DHCPEnable.ToString(), wlan.DeviceIP, wlan.SubNetMask, wlan.GateWay, wlan.PrimaryDNS, wlan.SecondaryDNS, wlan.PrimaryWINS, wlan.SecondaryWINS });
                wlan.DeviceIP = "192.168.1.30";
                wlan.SecondaryWINS = "10.0.0.9";
                // Writes go to the chosen interface as multi-strings; setting SecondaryWINS keeps
                // the primary entry.
                Assert.Equal(new[] { "192.168.1.30" }, Registry.GetValue(Interfaces + "Ndis0765c1", "IPAddress", null));
                Assert.Equal(new[] { "10.0.0.1", "10.0.0.9" }, Registry.GetValue(NetBt + "Ndis0765c1", "NameServer", null));
                // A single WINS server is the primary one only.
                Seed(NetBt + "Ndis0765c1", "NameServer", "10.0.0.5");
                Assert.Equal(new[] { "10.0.0.5", "" }, new[] { wlan.PrimaryWINS, wlan.SecondaryWINS });
                // Save and SetApply only need to return without throwing.
                wlan.Save();
                wlan.SetApply();
            });
        }

        [Fact]
        public void WirelessLanConfigNeedsTheDeviceSetupTool()
        {
            Ui.Run(() =>
            {
                var wlan = new CWUSBIPSetting();
                // iprundll.exe is a Windows CE program that this machine does not have.
                Assert.Throws<Win32Exception>(() => wlan.SetUSBWirelessLANConfig(CWUSBIPSetting.USBWLANTYPE.RT2870, "Shop"));
                Assert.Throws<Win32Exception>(() => wlan.SetUSBWirelessLANConfig_CheckRetry(CWUSBIPSetting.USBWLANTYPE.RT2501, "Shop", "abcde12345", "127.0.0.1", 1, 1, 10));
            });
        }

        // ---- CPower, SmartMemory and the monitor forms, DeviceNotifier -----------------------------------------

        [Fact]
        public void ReBootReachesThePowerStandInAndReturns()
        {
            // Passes if ReBoot returns without throwing.
            Ui.Run(() => new CPower().ReBoot());
        }

        [Fact]
        public void MemoryStatusAddsUp()
        {
            Ui.Run(() =>
            {
                var memory = new SmartMemory();
                memory.MemoryStatusInformationUpdate();

                // This machine's figures, whatever their size (here well past 4 GB).
                string total = File.ReadAllLines("/proc/meminfo")[0];
                // The first /proc/meminfo line gives the total in kB as its second field; times
                // 1024 gives bytes.
                Assert.Equal(ulong.Parse(total.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024, memory.ProgramMemorySize);
                Assert.Equal((ulong)new DriveInfo("/").TotalSize, memory.StorageMemorySize);
                Assert.True(memory.UseProgramMemorySize > 0 && memory.UseStorageMemorySize > 0);
                // Used plus free must equal the total exactly, for both memory kinds.
                Assert.Equal(memory.ProgramMemorySize, memory.UseProgramMemorySize + memory.FreeProgramMemorySize);
                Assert.Equal(memory.StorageMemorySize, memory.UseStorageMemorySize + memory.FreeStorageMemorySize);
                // Percentages are compared to 6 decimal places; the two kinds' shares and each
                // used/free pair add up to 100.
                Assert.Equal(100, memory.ProgramMemoryPercent + memory.StorageMemoryPercent, 6);
                Assert.Equal(100, memory.UseProgramMemoryPercent + memory.FreeProgramMemoryPercent, 6);
                Assert.Equal(100, memory.UseStorageMemoryPercent + memory.FreeStorageMemoryPercent, 6);
                // Waits briefly before the CPU usage is sampled; the result only has to lie in
                // 0..100.
                Thread.Sleep(200);
                Assert.InRange(memory.GetCPUUsage(), 0, 100);
            });
        }

        [Fact]
        public void MonitorFormsShowTheMemoryFigures()
        {
            Ui.Run(() =>
            {
                var errors = new System.Collections.Generic.List<Exception>();
                // Collects loop errors for the whole test, like LoopErrors but around the forms'
                // lifetime.
                ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
                Application.ThreadException += onError;
                try
                {
                    var memory = new SmartMemory();
                    var monitor = new MemoryMonitor.MemoryMonitorForm();
                    monitor.SetMemory(memory);
                    var info = new MemoryMonitor.MemoryInfoForm();
                    info.SetSmartMemory = memory;
                    // Dock position 1 puts the info form at the screen's top-left corner, as the
                    // bounds check shows.
                    info.SetDockPosition = 1;
                    using (monitor)
                    using (info)
                    {
                        monitor.Show();
                        info.Show();
                        Ui.Pump(300);

                        Size screen = Screen.PrimaryScreen.Bounds.Size;
                        // The monitor is centred: 153 and 36 are 307 / 2 and 73 / 2 rounded down.
                        Assert.Equal(new Rectangle(screen.Width / 2 - 153, screen.Height / 2 - 36, 307, 73), monitor.Bounds);
                        Assert.Equal(new Rectangle(0, 0, 307, 73), info.Bounds);
                        Assert.True(CountPixels(monitor, Color.Red) > 0);     // free figures and CPU (the other rows are white on white)
                        Assert.True(CountPixels(info, Color.Black) > 0);      // totals and used figures
                        Assert.True(CountPixels(info, Color.Blue) > 0);       // free figures and CPU

                        // A double-click answered Yes ends the monitoring and closes the form.
                        var answer = new System.Windows.Forms.Timer { Interval = 100 };
                        answer.Tick += (s, e) =>
                        {
                            foreach (Form box in Application.OpenForms)
                                if (box.Visible && box.Text == "SmartMemory - Developer Mode")
                                    foreach (Control yes in box.Controls)
                                        if (yes is Button && yes.Text == "Yes")
                                        {
                                            // Disposed before clicking so that a later tick cannot
                                            // click again.
                                            answer.Dispose();
                                            ((Button)yes).PerformClick();
                                            return;
                                        }
                        };
                        answer.Start();
                        // OnDoubleClick is protected, so reflection reaches it; the call returns
                        // only after the box is answered.
                        typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(info, new object[] { EventArgs.Empty });
                        Assert.True(info.IsDisposed);
                    }
                    Assert.Empty(errors);
                }
                finally { Application.ThreadException -= onError; }
            });
        }

        /// <summary>
        /// Draws the form into a bitmap and counts pixels whose ARGB matches exactly; anti-aliased
        /// pixels of a nearby shade are not counted.
        /// </summary>
        private static int CountPixels(Form form, Color color)
        {
            using (var bitmap = new Bitmap(form.Width, form.Height))
            {
                form.DrawToBitmap(bitmap, new Rectangle(Point.Empty, form.Size));
                int count = 0;
                for (int y = 0; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                        if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                            count++;
                return count;
            }
        }

        [Fact]
        public void DeviceNotifierStartsAndStopsWithoutADevice()
        {
            Ui.Run(() =>
            {
                var notifier = new DeviceMonitoring.DeviceNotifier();
                bool changed = false;
                // The callback only sets a flag; with no device attached it must stay false.
                notifier.AddDeviceChanged((attached, name) => changed = true);
                var clock = Stopwatch.StartNew();

                // Start, stop, start again, then Shutdown and Dispose: the order checks that
                // stopping twice and restarting work.
                notifier.Start();
                Ui.Pump(200);
                notifier.StopListening();
                notifier.Start();
                notifier.Shutdown();
                notifier.Dispose();     // a second stop must not wait out the 100 s exit timeout

                // Ten seconds is far below the 100 s exit timeout, so no stop waited it out.
                Assert.InRange(clock.Elapsed.TotalSeconds, 0, 10);
                Assert.False(changed);
            });
        }
    }
}
