/*
 * Tests the components end to end on a UI thread provided by Ui.Run, whose message loop Ui.Pump
 * drives so that callbacks marshalled back to the creating thread get a chance to run. Many tests
 * capture the managed thread id at the start and compare it with the id seen inside each callback.
 * The TCP tests connect to a loopback TcpListener on a port the OS picks, and read what the client
 * wrote with ReadExactly. The Modbus tests reach private buffers and the parse method by
 * reflection, so one request frame can be driven without a serial port. The timer, print and
 * player tests pin down the values these components report in this environment.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CalnoRix.Tests
{
    /// <summary>SmartThread, SmartTCPClient, SmartModbusSlave, SmartTimer, SmartPrint and SmartPlayer.</summary>
    public class ComponentsTests
    {
        /// <summary>
        /// Managed id of the calling thread. A callback that records the same value as the one
        /// captured at the top of Ui.Run ran on the UI thread.
        /// </summary>
        private static int Tid => Thread.CurrentThread.ManagedThreadId;

        /// <summary>
        /// Pumps the UI message loop in 10 ms steps until done returns true or ms milliseconds
        /// pass. A timeout returns silently, so each caller asserts its condition afterwards. done
        /// is evaluated on the pumping thread between pumps.
        /// </summary>
        private static void PumpUntil(Func<bool> done, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end) Ui.Pump(10);
        }

        /// <summary>
        /// Collects count bytes from peer across as many Receive calls as needed. A result shorter
        /// than count means only that the peer closed the connection, because a 3 s gap with no
        /// data makes Receive throw SocketException instead of returning.
        /// </summary>
        private static byte[] ReadExactly(Socket peer, int count)
        {
            var bytes = new List<byte>();
            var buffer = new byte[count];
            peer.ReceiveTimeout = 3000;
            while (bytes.Count < count)
            {
                // Asks only for the bytes still missing, and always into offset 0 of buffer, so
                // each chunk is copied out before the next Receive overwrites it.
                int n = peer.Receive(buffer, count - bytes.Count, SocketFlags.None);
                if (n == 0) break;
                bytes.AddRange(new ArraySegment<byte>(buffer, 0, n));
            }
            return bytes.ToArray();
        }

        // ---- SmartThread ------------------------------------------------------------------------

        [Fact]
        public void SmartThreadRunsPassesUntilBEndThenOnEndingOnCreatingThread()
        {
            Ui.Run(() =>
            {
                // endedOn stays 0 until OnEnding fires. Managed thread ids start at 1, so 0 can
                // serve as the "not yet" marker.
                int ui = Tid, endedOn = 0;
                var uiPasses = new List<(ulong, int)>();
                // ThreadFunction runs on the worker thread, so its ids go into a ConcurrentQueue
                // rather than the List used for UI passes.
                var workerOn = new ConcurrentQueue<int>();
                var thread = new SmartThread();
                // dwCallCount starts at 1. Setting bEnd on the third UI pass stops the loop, which
                // gives exactly three recorded passes.
                thread.UIThreadFunction += a => { uiPasses.Add((a.dwCallCount, Tid)); if (a.dwCallCount == 3) a.bEnd = true; };
                thread.ThreadFunction += a => workerOn.Enqueue(Tid);
                thread.OnEnding += a => endedOn = Tid;

                thread.Start();
                PumpUntil(() => endedOn != 0);

                Assert.Equal(new[] { (1UL, ui), (2UL, ui), (3UL, ui) }, uiPasses);
                // The worker count is pinned at two against three UI passes. Any change to where
                // bEnd is checked within a pass will show up here.
                Assert.Equal(2, workerOn.Count);
                Assert.DoesNotContain(ui, workerOn);
                Assert.Equal(ui, endedOn);
                Assert.Equal(SmartThread.ThreadState.Stopped, thread.State);

                // End on the UI thread while the worker waits there to run the UI callback.
                var busy = new SmartThread();
                // This UI callback never sets bEnd, so the thread keeps looping until End is
                // called.
                busy.UIThreadFunction += a => { };
                busy.Start();
                // Lets busy get into its loop before End is called.
                Ui.Pump(100);
                var watch = System.Diagnostics.Stopwatch.StartNew();
                busy.End();
                // End is called from the same UI thread that the worker needs in order to run its
                // callback. The 5 s bound turns a hang at that point into a failure instead of a
                // stuck test run.
                Assert.InRange(watch.ElapsedMilliseconds, 0, 5000);
                Assert.Equal(SmartThread.ThreadState.Stopped, busy.State);
            });
        }

        [Fact]
        public void SmartThreadReportProgressSuspendResumeThenEnd()
        {
            Ui.Run(() =>
            {
                int ui = Tid, endedOn = 0, passes = 0;
                var progress = new List<(int, int)>();
                // WorkerReportsProgress is set so that ReportProgress from the worker reaches
                // UIThreadFunction.
                var thread = new SmartThread { WorkerReportsProgress = true };
                // Only progress reports raise this callback here. The final assertion expects
                // exactly two entries, even though the worker keeps running passes.
                thread.UIThreadFunction += a => progress.Add((a.iProgressPercentage, Tid));
                // Passes 1 and 2 report 1*50 = 50 and 2*50 = 100. Every later pass only increments
                // passes and sleeps 5 ms.
                thread.ThreadFunction += a => { if (a.dwCallCount <= 2) thread.ReportProgress((int)a.dwCallCount * 50); passes++; Thread.Sleep(5); };
                thread.OnEnding += a => endedOn = Tid;

                thread.Start();
                try
                {
                    PumpUntil(() => progress.Count == 2);
                    Assert.Equal(SmartThread.ThreadState.Running, thread.State);
                    thread.Suspend();
                    Assert.Equal(SmartThread.ThreadState.Suspended, thread.State);
                    // held is a snapshot of passes. If passes is unchanged after 300 ms of
                    // pumping, no worker pass ran while suspended.
                    int held = passes;
                    Ui.Pump(300);
                    Assert.Equal(held, passes);
                    thread.Resume();
                    Assert.Equal(SmartThread.ThreadState.Running, thread.State);
                    // More than five new passes after Resume show that the worker loop really
                    // restarted.
                    PumpUntil(() => passes > held + 5);
                    Assert.True(passes > held + 5);
                }
                finally { thread.End(); }
                // The finally block has already called End. Pumping lets OnEnding, which runs on
                // the UI thread, fire before the checks.
                PumpUntil(() => endedOn != 0);

                Assert.Equal(new[] { (50, ui), (100, ui) }, progress);
                Assert.Equal(ui, endedOn);
                Assert.Equal(SmartThread.ThreadState.Stopped, thread.State);
            });
        }

        // ---- SmartTCPClient ---------------------------------------------------------------------

        [Fact]
        public void TcpClientSendsAndReceivesOnCreatingThread()
        {
            Ui.Run(() =>
            {
                // Port 0 makes the OS choose a free port, which is then read back from
                // LocalEndpoint for the client.
                var server = new TcpListener(IPAddress.Loopback, 0);
                server.Start();
                var client = new SmartTCPClient { ServerIPAddress = "127.0.0.1", Port = ((IPEndPoint)server.LocalEndpoint).Port, ReceiveTimeout = 50 };
                var received = new List<byte>();
                int receivedOn = 0;
                client.OnReceiveHandler += d => { received.AddRange(d); receivedOn = Tid; };
                try
                {
                    // The listener's backlog completes the handshake, so Connect succeeds before
                    // AcceptSocket is called.
                    Assert.True(client.Connect());
                    using (Socket peer = server.AcceptSocket())
                    {
                        Assert.True(client.IsConnect);
                        Assert.True(client.SendStringASCII("AB"));
                        Assert.True(client.SendStringUnicode("C"));
                        Assert.True(client.SendByte(new byte[] { 1, 2 }));
                        // "AB" in ASCII gives 0x41 0x42. "C" sent as Unicode (UTF-16
                        // little-endian) gives 0x43 0x00. Then come the raw bytes 1 and 2, six
                        // bytes in all.
                        Assert.Equal(new byte[] { 0x41, 0x42, 0x43, 0, 1, 2 }, ReadExactly(peer, 6));

                        peer.Send(Encoding.ASCII.GetBytes("hi"));
                        // Data from the peer arrives through OnReceiveHandler. The pumping lets it
                        // land, and the next assertion checks it ran on this UI thread.
                        PumpUntil(() => received.Count == 2);
                        Assert.Equal("hi", Encoding.ASCII.GetString(received.ToArray()));
                        Assert.Equal(Tid, receivedOn);
                    }
                }
                finally { client.Close(); server.Stop(); }
                // After Close the client reports itself as disconnected.
                Assert.False(client.IsConnect);
            });
        }

        [Fact]
        public void TcpClientNonBlockingRaisesOnConnectedAndOnSent()
        {
            Ui.Run(() =>
            {
                var server = new TcpListener(IPAddress.Loopback, 0);
                server.Start();
                var client = new SmartTCPClient { ServerIPAddress = "127.0.0.1", Port = ((IPEndPoint)server.LocalEndpoint).Port, ReceiveTimeout = 50 };
                bool? connected = null;
                var sent = new List<(int, int)>();
                client.OnConnected += ok => connected = ok;
                client.OnSent += n => sent.Add((n, Tid));
                // In non-blocking mode, Connect returns at once and the outcome is reported later
                // through OnConnected, which is why the test pumps before checking connected.
                client.SetBlocking(false);
                try
                {
                    Assert.True(client.Connect());
                    PumpUntil(() => connected != null);
                    Assert.True(connected);
                    using (Socket peer = server.AcceptSocket())
                    {
                        Assert.True(client.SendStringASCII("xyz"));
                        PumpUntil(() => sent.Count == 1);
                        // OnSent reports the 3 bytes of "xyz" once, on the UI thread.
                        Assert.Equal(new[] { (3, Tid) }, sent);
                        Assert.Equal("xyz", Encoding.ASCII.GetString(ReadExactly(peer, 3)));
                    }
                }
                finally { client.Close(); server.Stop(); }

                // A refused connect reports false and ends the receive thread without Close.
                var refused = new SmartTCPClient { ServerIPAddress = "127.0.0.1", Port = client.Port };
                // The server was stopped in the finally block above, so connecting to client.Port
                // is refused.
                bool? refusedOk = null;
                refused.OnConnected += ok => refusedOk = ok;
                refused.SetBlocking(false);
                // Even for the refused port, the non-blocking Connect returns true. The failure
                // only shows up as OnConnected(false).
                Assert.True(refused.Connect());
                // Reads the private receive-thread field by reflection, so the test can check that
                // the thread exits after the failed connect without Close being called.
                var worker = (Thread)typeof(SmartTCPClient).GetField("_MyTCPClientThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(refused);
                PumpUntil(() => refusedOk != null && !worker.IsAlive);
                Assert.False(refusedOk);
                Assert.False(worker.IsAlive);
            });
        }

        [Fact]
        public void TcpClientLocalAddressBindsAnyPortAndClosedPortFails()
        {
            Ui.Run(() =>
            {
                var server = new TcpListener(IPAddress.Loopback, 0);
                server.Start();
                int port = ((IPEndPoint)server.LocalEndpoint).Port;
                var client = new SmartTCPClient { ServerIPAddress = "127.0.0.1", Port = port, ReceiveTimeout = 50 };
                // Binds the client's local side to loopback without fixing a port. The assertions
                // below check that the port is an ephemeral one and not the server's.
                client.SetLocalIPAddress("127.0.0.1");
                try
                {
                    Assert.True(client.Connect(2000));
                    using (Socket peer = server.AcceptSocket())
                    {
                        var local = (IPEndPoint)client.InnerSocket.LocalEndPoint;
                        // Matching the peer's view of the remote port shows that InnerSocket is
                        // the socket actually connected.
                        Assert.Equal(((IPEndPoint)peer.RemoteEndPoint).Port, local.Port);
                        Assert.NotEqual(port, local.Port);
                    }
                }
                finally { client.Close(); server.Stop(); }

                var refused = new SmartTCPClient { ServerIPAddress = "127.0.0.1", Port = port };
                // Against a refused port, both the blocking Connect and the timed Connect(1000)
                // return false instead of throwing.
                Assert.False(refused.Connect());
                Assert.False(refused.Connect(1000));
                Assert.False(refused.IsConnect);
            });
        }

        // ---- SmartModbusSlave -------------------------------------------------------------------

        [Fact]
        public void ModbusStartThrowsOnHiddenPortNameFormat()
        {
            Ui.Run(() =>
            {
                var slave = new SmartModbusSlave { PortNo = SmartModbusSlave.COMPORTNO.COM1, SlaveAddress = 1, Parity = System.IO.Ports.Parity.Even, StopBits = System.IO.Ports.StopBits.Two };
                // The port name is string.Format(DecodeString(4816), 1): empty here, so the PortName setter refuses it.
                Assert.Throws<ArgumentException>(() => slave.Start());
                // The framing set before Start is the framing the port is opened with.
                Assert.Equal(System.IO.Ports.Parity.Even, slave.Parity);
                Assert.Equal(System.IO.Ports.StopBits.Two, slave.StopBits);
                // After a failed Start, the slave reports neither started nor open, and End still
                // runs on it without error.
                Assert.False(slave.IsStart);
                Assert.False(slave.IsOpen);
                slave.End();
            });
        }

        [Fact]
        public void ModbusParsesRequestOnCreatingThreadAndFlagsExceptionResponse()
        {
            Ui.Run(() =>
            {
                var slave = new SmartModbusSlave { SlaveAddress = 1 };
                // Reflection gives the test the outgoing frame buffer, the incoming byte buffer
                // and the parse step that the receive thread runs.
                var sendData = (List<byte>)typeof(SmartModbusSlave).GetField("_sendData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(slave);
                var recvData = (List<byte>)typeof(SmartModbusSlave).GetField("tmpRecvData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(slave);
                MethodInfo parse = typeof(SmartModbusSlave).GetMethod("RecvParser", BindingFlags.NonPublic | BindingFlags.Instance);
                (int, int, int) request = default;
                // The handler fills in the response: one register's worth of bytes (2) holding
                // 0x002A.
                slave.OnReadHoldingRegisters += d =>
                {
                    request = (d.RequestDatas.iStartAddress, d.RequestDatas.iNumberOfRegisters, Tid);
                    d.ResponDatas.iNumberOfByte = 2;
                    d.ResponDatas.chDatas = new byte[] { 0x00, 0x2A };
                };

                // What the receive thread does with one frame: read holding registers 0..9 of slave 1.
                recvData.AddRange(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0xC5, 0xCD });
                // The frame is slave 1, function 0x03, start address 0x0000, register count 0x000A
                // = 10, followed by the Modbus CRC-16 with its low byte first.
                Exception fault = null;
                // RecvParser runs on a second thread, as it would on the receive thread, while the
                // UI thread keeps pumping so the event marshalled to it can run. Reflection wraps
                // anything thrown in TargetInvocationException, and the inner exception is kept
                // here.
                var receiver = new Thread(() => { try { parse.Invoke(slave, null); } catch (TargetInvocationException e) { fault = e.InnerException; } });
                receiver.Start();
                while (receiver.IsAlive) Ui.Pump(10);

                // The start address and count decoded from the frame reach the handler, and the
                // recorded id shows the handler ran on the UI thread.
                Assert.Equal((0, 10, Tid), request);
                Assert.IsType<InvalidOperationException>(fault); // the reply is built, but no port is open to write it
                // The reply is slave 1, function 3, byte count 2, then data 00 2A taken from the
                // handler. Only the first five bytes are compared, so the trailing CRC is not
                // checked.
                Assert.Equal(new byte[] { 0x01, 0x03, 0x02, 0x00, 0x2A }, sendData.GetRange(0, 5));

                var info = new SmartModbusSlave.EXCEPTIONRESPONSEINFO
                {
                    iSlaveAddress = 1,
                    eFuncCode = SmartModbusSlave.FUNCTIONCODE.READ_HOLDING_REGISTER,
                    eExceptionCode = SmartModbusSlave.EXCEPTIONCODE.ILLEGAL_DATA_ADDRESS,
                };
                // The exception reply is also built before the send fails for lack of an open
                // port.
                Assert.Throws<InvalidOperationException>(() => slave.SendExceptionResponse(info));
                // Function 0x03 with its high bit set gives 0x83, followed by 0x02, the Modbus
                // code for an illegal data address.
                Assert.Equal(new byte[] { 0x01, 0x83, 0x02 }, sendData.GetRange(0, 3));
            });
        }

        // ---- SmartTimer ---------------------------------------------------------------------------

        [Fact]
        public void TimerWithLicenceRefusedNeverStarts()
        {
            Ui.Run(() =>
            {
                using (var timer = new SmartTimer { Interval = 10, StartTime = 1500, EndTime = 1600, IntervalSeries = new[] { 20 } })
                {
                    int events = 0;
                    timer.Tick += (s, e) => events++;
                    timer.OnIntervalSeriesTick += i => events++;
                    timer.OnFinishTick += (s, e) => events++;

                    // All three timer events increment the same counter, so a single zero check
                    // covers Tick, series ticks and the finish tick.
                    timer.Start();
                    Ui.Pump(300);

                    Assert.False(timer.IsStart);
                    Assert.Equal(0, events);
                    // NowMillisecond reads back StartTime, 1500, while the formatted and numeric
                    // current times both read zero.
                    Assert.Equal(1500, timer.NowMillisecond);
                    Assert.Equal("00:00:000", timer.GetNowTimeFormatString(SmartTimer.FORMATTYPENO.M_S_MS));
                    Assert.Equal(0, timer.NowFormatTime);
                    // Pause and Stop on a timer that never started do not throw.
                    timer.Pause();
                    timer.Stop();
                    Assert.False(timer.IsStart);
                }
            });
        }

        [Fact]
        public void TimerFormatsMillisecondsAndStopwatchMeasuresSeconds()
        {
            Ui.Run(() =>
            {
                using (var timer = new SmartTimer())
                {
                    // 1500 ms is 0 minutes, 1 second and 500 ms.
                    Assert.Equal("00:01:500", timer.GetTimeFormatString(1500, SmartTimer.FORMATTYPENO.M_S_MS));
                    // 50 h + 3 s is 2 days, 2 hours, 0 minutes and 3 seconds.
                    Assert.Equal("02:02:00:03", timer.GetTimeFormatString(50 * 3600000L + 3000, SmartTimer.FORMATTYPENO.D_H_M_S));

                    timer.StartWatch();
                    Thread.Sleep(100);
                    timer.StopWatch();
                    // The bound shows the value is in seconds, not microseconds: a 100 ms sleep
                    // reads about 0.1.
                    Assert.InRange(timer.StopWatchElapsedMicrosecond, 0.09, 1.0);
                }
            });
        }

        // ---- SmartPrint ---------------------------------------------------------------------------

        [Fact]
        public void PrintWithLicenceRefusedSetsUpNothingButReachesTheDriver()
        {
            Ui.Run(() =>
            {
                using (var print = new SmartPrint())
                {
                    // Both setup forms return false. The requested DPI600 is not applied either,
                    // since PrintQuality stays DPI300.
                    Assert.False(print.PrintSetup());
                    Assert.False(print.PrintSetup("P1", SmartPrint.PRINTQUALITYS.DPI600, SmartPrint.COLORMODE.MONOCHROME,
                        SmartPrint.PAPERSIZES.B5, SmartPrint.ORGDIRECTION.HORIZON, 2));
                    Assert.Equal(SmartPrint.PRINTQUALITYS.DPI300, print.PrintQuality);

                    // Even with setup refused, the pen, font, drawing, page and output calls all
                    // run without throwing.
                    print.SetPenStyle(Color.Red, 2);
                    print.SetFontCfg("Sans", 12, Color.Black);
                    print.Line(0, 0, 100, 100);
                    print.Rectangle(10, 10, 50, 50);
                    print.TextOut(10, 80, "page {0}", 1);
                    using (var image = new Bitmap(4, 4)) print.ImageDraw(image, 0, 0);
                    print.NewPage();
                    print.PrintOut();

                    Assert.Equal(SmartPrint.PRINTOUTPUTSTATUS.PRINTSTANDBY_PRINTSUCCESS, print.IsPrinting());
                    int width = 0, height = 0;
                    print.GetPaperPixel(ref width, ref height);
                    // 2480 x 3508 matches A4 at 300 dpi (210 mm / 25.4 * 300 ≈ 2480, 297 mm / 25.4
                    // * 300 ≈ 3508), even though B5 was requested.
                    Assert.Equal((2480, 3508), (width, height));
                }
            });
        }

        // ---- SmartPlayer --------------------------------------------------------------------------

        [Fact]
        public void PlayerWithLicenceRefusedPlaysButReportsNothing()
        {
            Ui.Run(() =>
            {
                using (var form = new Form())
                {
                    var player = new SmartPlayer { Size = new Size(240, 180), BackColor = Color.White, ForeColor = Color.Black };
                    form.Controls.Add(player);
                    form.Show();
                    // Pumping once lets the shown form and the player create their window handles
                    // before Initialization.
                    Ui.Pump();

                    player.Initialization();
                    // Open, Play, Pause and Stop all return true even though no clip is loaded.
                    Assert.True(player.Open("clip.wmv", 0, 0));
                    Assert.True(player.Play());
                    player.Volume = 5000;
                    player.CurrentPosition = 10;
                    // The earlier assignments are not kept: Volume and CurrentPosition read back
                    // 0, and MaxPosition is 0 as well.
                    Assert.Equal(0, player.Volume);
                    Assert.Equal(0u, player.CurrentPosition);
                    Assert.Equal(0u, player.MaxPosition);
                    Assert.False(player.IsComplete);
                    Assert.True(player.Pause());
                    Assert.True(player.Stop());
                    player.Release();
                    // Left undisposed on purpose: its finalizer calls Stop at process exit, which must not end ./test.sh.
                    Assert.True(new SmartPlayer().Stop());

                    using (var bitmap = new Bitmap(240, 180))
                    {
                        player.DrawToBitmap(bitmap, new Rectangle(0, 0, 240, 180));
                        // The pixel at the left edge takes ForeColor, while the one at the centre
                        // takes BackColor.
                        Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(0, 90).ToArgb());
                        Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(120, 90).ToArgb());
                    }
                }
            });
        }
    }
}
