/*
 * Runs a Modbus RTU slave on one serial port. Start opens the port and starts a background thread
 * that reads one frame at a time, ending each frame at a 50 ms silence, and passes it to
 * RecvParser. The parser checks the address byte, the length and the CRC, fills a request object
 * and raises the matching event through Control.Invoke. The handler fills a response object that
 * the parser reads back once Invoke returns. Unless the handler skips the reply, the parser builds
 * it, seals it with a CrcTable CRC and writes it after the configured delay. End closes the port
 * to wake the blocked read, then waits for the thread's signal.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using System.ComponentModel;
using System.Collections.Generic;

namespace CalnoRix
{
    /// <summary>
    /// Owns one SerialPort, one receive thread and the two byte buffers that thread uses. Every
    /// event is raised through _ShareControl.Invoke, so handlers never run on the receive thread
    /// itself.
    /// </summary>
    public class SmartModbusSlave : System.ComponentModel.Component
    {
        /// <summary>
        /// Designer container, created in InitializeComponent; Dispose releases it and closes the
        /// port.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Sets defaults of COM3 at 9600 baud, RTU framing and no reply delay. None of these touch
        /// the port until Start calls OpenPort.
        /// </summary>
        public SmartModbusSlave()
        {
            strBuadrate = BUADRATE.CBR_9600;
            strPort = COMPORTNO.COM3;
            _ProtocolType = PROTOCOL.RTU;
            tmpRecvData = new List<byte>();
            _sendData = new List<byte>();
            // _ShareControl is created here, so the thread that constructs the component is the
            // thread that every event handler later runs on through Invoke.
            _ShareControl = new Control();
            IntPtr hShare = _ShareControl.Handle;
            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();
            // Port settings are applied only in OpenPort. Creating the SerialPort here lets
            // Parity, StopBits and IsOpen be read before the first Start.
            _Serial = new SerialPort();            	
            // A single CRC helper serves both request checking and reply building.
            crc = new CrcTable();
            _IResponseInterval = 0;
        }

        #region "Define"

        /// <summary>
        /// RTU is the only member; the parser does not branch on this value.
        /// </summary>
        public enum PROTOCOL
        {
            RTU = 1,
        }

        /// <summary>
        /// OpenPort uses the numeric value, not the name, to build the port name. That is why COM7
        /// is pinned to 7 while COM1 to COM4 count up from 1.
        /// </summary>
        public enum COMPORTNO
        {
            COM1 = 1,
            COM2,
            COM3,
            COM4,
            COM7 = 7,
        }

        /// <summary>
        /// Each member's value is the bit rate itself. OpenPort converts it with Convert.ToInt32,
        /// so CBR_9600 becomes BaudRate 9600.
        /// </summary>
        public enum BUADRATE
        {
            CBR_110 = 110,
            CBR_300 = 300,
            CBR_600 = 600,
            CBR_1200 = 1200,
            CBR_2400 = 2400,
            CBR_4800 = 4800,
            CBR_9600 = 9600,
            CBR_14400 = 14400,
            CBR_19200 = 19200,
            CBR_38400 = 38400,
            CBR_56000 = 56000,
            CBR_57600 = 57600,
            CBR_115200 = 115200
        }

        /// <summary>
        /// Values 0x01 to 0x03 can be put on the wire by SendExceptionResponse. The 0xE0 range is
        /// raised only through OnErrorHandler to report frames the parser rejected, and is never
        /// sent.
        /// </summary>
        public enum EXCEPTIONCODE
        {
            SUCCESS = 0,
            ILLEGAL_FUNCTION = 0x01,
            ILLEGAL_DATA_ADDRESS = 0x02,
            ILLEGAL_DATA_VALUE = 0x03,

            /// <summary>
            /// READDATA_ERROR marks a frame of 7 bytes or fewer. SLAVEADDRESS_ERROR marks a frame
            /// of three or more bytes for another address. READDATACOUNT_ERROR marks a foreign
            /// frame of one or two bytes. CRC16_ERROR marks a checksum mismatch.
            /// </summary>
            READDATA_ERROR = 0xE0,
            SLAVEADDRESS_ERROR = 0xE1,
            READDATACOUNT_ERROR = 0xE2,
            CRC16_ERROR = 0xE3,
        }

        /// <summary>
        /// Backed by byte so SendExceptionMessage can cast it straight into the function byte. The
        /// parser switches on raw byte values, which must stay equal to these.
        /// </summary>
        public enum FUNCTIONCODE : byte
        {
            READ_COIL_STATUS = 0x01,
            READ_INPUT_STATUS = 0x02,
            READ_HOLDING_REGISTER = 0x03,
            READ_INPUT_REGISTER = 0x04,

            WRITE_SINGLE_COIL = 0x05,
            WRITE_SINGLE_REGISTER = 0x06,
            WRITE_MULTIPLE_COIL = 0x0F,
            WRITE_MULTIPLE_REGISTER = 0x10,
        }

        // Define Structure
        public class MODBUSREQUESTDATAS_FC01
        {
            /// <summary>
            /// Filled from the first six bytes of an FC 0x01 or 0x02 frame. Start address and count
            /// are big-endian, so bytes 00 13 00 25 give iStartAddress 19 and iNumberOfCoil 37.
            /// </summary>
            public int iSlave;
            public int iFunctionCode;
            public int iStartAddress;
            public int iNumberOfCoil;
        }

        /// <summary>
        /// Filled by a read handler for FC 0x01 to 0x04. chDatas must hold at least iNumberOfByte
        /// bytes, because the parser copies exactly that many into the reply. A null or short array
        /// ends the request with an ILLEGAL_DATA_VALUE event and no reply. Setting
        /// bSkipSendResponse sends nothing at all.
        /// </summary>
        public class MODBUSRESPONSEDATAS_FC01
        {
            public int iNumberOfByte;
            public byte[] chDatas;
            public bool bSkipSendResponse;
        }

        /// <summary>
        /// Request and response pair passed by reference to OnReadCoilStatus. The parser reads back
        /// whatever the handler wrote into ResponDatas after Invoke returns.
        /// </summary>
        public class READCOILSTATUS
        {
            public MODBUSREQUESTDATAS_FC01 RequestDatas;
            public MODBUSRESPONSEDATAS_FC01 ResponDatas;
        }

        /// <summary>
        /// Same pairing for OnReadInputStatus, reusing the FC01 request and response layouts.
        /// </summary>
        public class READINPUTSTATUS
        {
            public MODBUSREQUESTDATAS_FC01 RequestDatas;
            public MODBUSRESPONSEDATAS_FC01 ResponDatas;
        }

        /// <summary>
        /// Request fields for FC 0x03 and 0x04. iNumberOfRegisters is the raw 16-bit value from
        /// bytes 4 and 5 and is checked against no limit.
        /// </summary>
        public class MODBUSREQUESTDATAS_FC03
        {
            public int iSlave;
            public int iFunctionCode;
            public int iStartAddress;
            public int iNumberOfRegisters;
        }

        /// <summary>
        /// Passed to OnReadHoldingRegisters. The parser copies ResponDatas.chDatas as raw bytes and
        /// never compares iNumberOfByte with iNumberOfRegisters, so the handler sets both the byte
        /// count and the byte order.
        /// </summary>
        public class READHOLDINGREGISTERS
        {
            public MODBUSREQUESTDATAS_FC03 RequestDatas;
            public MODBUSRESPONSEDATAS_FC01 ResponDatas;
        }

        public class READINPUTREGISTERS
        {
            public MODBUSREQUESTDATAS_FC03 RequestDatas;
            public MODBUSRESPONSEDATAS_FC01 ResponDatas;
        }

        // WRITE SINGLE COIL
        public class MODBUSREQUESTDATAS_FC05
        {
            /// <summary>
            /// Used for FC 0x05 and 0x06. iStartAddress comes from bytes 2 and 3 and iWriteValue
            /// from bytes 4 and 5, both big-endian, so FF 00 gives 65280.
            /// </summary>
            public int iSlave;
            public int iFunctionCode;
            public int iStartAddress;
            public int iWriteValue;
        }

        /// <summary>
        /// For FC 0x05 the parser ignores these fields and echoes the request. For FC 0x06 it
        /// echoes the request address but takes the value from iWriteValue here, so that handler
        /// must set it.
        /// </summary>
        public class MODBUSRESPONSEDATAS_FC05
        {
            public int iStartAddress;
            public int iWriteValue;
            public bool bSkipSendResponse;
        }

        /// <summary>
        /// Handed to OnForceSingleCoil; only bSkipSendResponse in ResponDatas affects the reply.
        /// </summary>
        public class FORCESINGLECOIL
        {
            public MODBUSREQUESTDATAS_FC05 RequestDatas;
            public MODBUSRESPONSEDATAS_FC05 ResponDatas;
        }

        /// <summary>
        /// Handed to OnPresetSingleRegister; ResponDatas.iWriteValue becomes the value in the
        /// reply.
        /// </summary>
        public class PRESETSINGLEREGISTER
        {
            public MODBUSREQUESTDATAS_FC05 RequestDatas;
            public MODBUSRESPONSEDATAS_FC05 ResponDatas;
        }


        // WRITE MULTI-COIL
        public class MODBUSREQUESTDATAS_FC15
        {
            /// <summary>
            /// Used for FC 0x0F and 0x10. iNumberOfByte is byte 6 of the frame, and chDatas is a
            /// copy of the next iNumberOfByte bytes, so a count of 4 copies Data[7] to Data[10].
            /// </summary>
            public int iSlave;
            public int iFunctionCode;
            public int iStartAddress;
            public int iNumberOfCoilRegister;
            public int iNumberOfByte;
            public byte[] chDatas;
        }

        /// <summary>
        /// Both the FC 0x0F and FC 0x10 replies are built from these fields, not from the request.
        /// A handler that leaves them at 0 makes the slave acknowledge address 0 and quantity 0.
        /// </summary>
        public class MODBUSRESPONSEDATAS_FC15
        {
            public int iStartAddress;
            public int iNumberOfCoilRegister;
            public bool bSkipSendResponse;
        }

        public class FORCEMULTIPLECOILS
        {
            public MODBUSREQUESTDATAS_FC15 RequestDatas;
            public MODBUSRESPONSEDATAS_FC15 ResponDatas;
        }

        public class PRESETMULTIPLEREGISTER
        {
            public MODBUSREQUESTDATAS_FC15 RequestDatas;
            public MODBUSRESPONSEDATAS_FC15 ResponDatas;
        }

        /// <summary>
        /// Input to SendExceptionResponse. iSlaveAddress must lie in 0 to 255, or Convert.ToByte
        /// throws OverflowException before anything is written.
        /// </summary>
        public class EXCEPTIONRESPONSEINFO
        {
            public int iSlaveAddress;
            public FUNCTIONCODE eFuncCode;
            public EXCEPTIONCODE eExceptionCode;
        }
        // Define Evenet
        public delegate void ErrorCodeHandler(EXCEPTIONCODE errCode, int iSlaveAddress, int iFunctionCode);
        /// <summary>
        /// Each handler gets one fresh mutable object per frame. Because it is called through
        /// Control.Invoke, the receive thread waits for it to return before building the reply.
        /// </summary>
        public delegate void ReadCoilStatusHandler(READCOILSTATUS datas);
        public delegate void ReadInputStatusHandler(READINPUTSTATUS datas);
        public delegate void ReadHoldingRegisterHandler(READHOLDINGREGISTERS datas);
        public delegate void ReadInputRegisterHandler(READINPUTREGISTERS datas);

        public delegate void ForceSingleCoilHandler(FORCESINGLECOIL datas);
        public delegate void PresetSingleRegisterHandler(PRESETSINGLEREGISTER datas);

        public delegate void ForceMultipleCoilsHandler(FORCEMULTIPLECOILS datas);
        public delegate void PresetMultipleRegisterHandler(PRESETMULTIPLEREGISTER datas);

        /// <summary>
        /// Raised once as the receive thread leaves, always after the end signal has been set.
        /// </summary>
        public delegate void EndingHandler();
        #endregion

        #region "Event"
        /// <summary>
        /// 發生Error時
        /// </summary>
        public event ErrorCodeHandler OnErrorHandler;
        /// <summary>
        /// 發生Read Coil Status訊息時
        /// </summary>		
        public event ReadCoilStatusHandler OnReadCoilStatus;
        /// <summary>
        /// 發生Read Input Status訊息時
        /// </summary>
        public event ReadInputStatusHandler OnReadInputStatus;
        /// <summary>
        /// 發生Read Holding Register訊息時
        /// </summary>
        public event ReadHoldingRegisterHandler OnReadHoldingRegisters;
        /// <summary>
        /// 發生Read Input Register訊息時
        /// </summary>
        public event ReadInputRegisterHandler OnReadInputRegisters;
        /// <summary>
        /// 發生Write Coil 訊息時
        /// </summary>
        public event ForceSingleCoilHandler OnForceSingleCoil;
        /// <summary>
        /// 發生Write Preset Register訊息時
        /// </summary>
        public event PresetSingleRegisterHandler OnPresetSingleRegister;

        /// <summary>
        /// 發生多個Write Coil 訊息時
        /// </summary>
        public event ForceMultipleCoilsHandler OnForceMultipleCoils;
        /// <summary>
        /// 發生多個Write Preset Register訊息時
        /// </summary>
        public event PresetMultipleRegisterHandler OnPresetMultipleRegisters;
        /// <summary>
        /// 偵測Close Port時, 結束Thread之後
        /// </summary>
        public event EndingHandler OnEnding;
        #endregion

        #region "Property"
        /// <summary>
        /// 傳輸 Port
        /// </summary>
        public COMPORTNO PortNo
        {
            // Takes effect only at the next OpenPort. Changing it while the port is open leaves
            // the open port unchanged.
            set { strPort = value; }
            get { return strPort; }
        }
        /// <summary>
        /// Buadrate
        /// </summary>
        public BUADRATE Buad_Rate
        {
            // Like PortNo, this is read only by OpenPort when the port is next opened.
            set { strBuadrate = value; }
            get { return strBuadrate; }
        }
        /// <summary>
        /// Parity 格式
        /// </summary>
        public Parity Parity
        {
            set { _Serial.Parity = value; }
            get { return _Serial.Parity; }
        }
        /// <summary>
        /// StopBits 停止位
        /// </summary>
        public StopBits StopBits
        {
            set { _Serial.StopBits = value; }
            get { return _Serial.StopBits; }
        }

        /// <summary>
        /// Slave 位址
        /// </summary>
        public int SlaveAddress
        {
            // Compared with the first byte of every frame. It defaults to 0, so until it is set
            // only frames addressed to 0 are handled. A value outside 0 to 255 can never match,
            // because Data[0] is a byte.
            set { iSlaveAddress = value; }
            get { return iSlaveAddress; }
        }

        /// <summary>
        /// 通訊協定格式, 目動會代入(目前僅含RTU格式)
        /// </summary>
        public PROTOCOL ProtocolType
        {
            set { _ProtocolType = value; }
            get { return _ProtocolType; }
        }

        /// <summary>
        /// Port 是否在開啟狀態
        /// </summary>
        public bool IsOpen
        {
            // Reads the SerialPort directly, so it turns false as soon as EndThread closes the
            // port, even before the thread has finished.
            get { return _Serial.IsOpen; }
        }
        #endregion

        //-------------------------------------
        // Interface	
        //-------------------------------------

        #region "Interface"
        /// <summary>
        /// 開 Port
        /// </summary>
        /// <returns>true: 成功, false: 失敗</returns>
        private bool OpenPort()
        {
            // Returns false when the port is already open and leaves its settings untouched; Start
            // ignores the result.
            if (_Serial.IsOpen == true)
                return false;

            // Framing is 8 data bits and no handshake, with the parity and stop bits set through
            // Parity and StopBits (none and one unless set): 10 bits per character by default.
            // This sets the timing behind the 50 ms frame gap in RecvDataFlush.
            _Serial.DataBits = 8;
            _Serial.Handshake = Handshake.None;
            _Serial.ReadBufferSize = 2048;
            // The port number enum is converted to its number, so COM7 gives 7. That number is
            // passed to string.Format with the format string returned by DecodeString(4816).
            _Serial.PortName = string.Format(Licensing.ProtectedAssembly.DecodeString(4816), System.Convert.ToInt16(strPort));
            _Serial.BaudRate = System.Convert.ToInt32(strBuadrate);
            // Open throws if the port cannot be opened. The exception passes out through Start
            // before any receive thread is created.
            _Serial.Open();

            return true;
        }

        private void ClosePort()
        {
            // Closes only an open port, so a second call does nothing.
            if (_Serial.IsOpen)
                _Serial.Close();
        }

        /// <summary>
        /// 設定 Thread之回應時間
        /// </summary>
        /// <param name="iResponseInterval">接收資料時間,內定0, 單位:ms</param>
        public void SetResponseInterval(int iResponseInterval)
        {
            // Sets the milliseconds each reply waits before it is written. At 0 the call becomes
            // Thread.Sleep(0), which only yields. The value is read on every reply, so a change
            // while running applies to the next reply.
            _IResponseInterval = iResponseInterval;
        }

        /// <summary>
        /// 執行長駐式通訊接收
        /// </summary>
        private void StartRecvThread()
        {
            // A new thread is created on each call. The reference is kept so EndThread can tell
            // whether one was ever started and can abort it.
            RecvThread = new Thread(new ThreadStart(RecvThreadFunction));
            // A background thread, so a read still blocked does not keep the process alive.
            RecvThread.IsBackground = true;
            RecvThread.Start();
        }
        #endregion

        #region "Public Function"

        public bool IsStart
        {
            get { return _IsStart; }
        }

        /// <summary>
        /// 開始接收命令
        /// </summary>
        public void Start()
        {
            // Opens the port only when it is closed, then starts the receive thread unless one is
            // already running or EndRecv is still set from an End whose wait did not complete.
            if (_Serial.IsOpen == false)
                OpenPort();

            if (EndRecv == false && _IsStart == false)
                StartRecvThread();

            _IsStart = true;
            EndRecv = false;
        }

        /// <summary>
        /// 結束接收命令
        /// </summary>
        public void End()
        {
            // Blocks the caller until the receive thread signals or 100 seconds pass. _IsStart is
            // cleared either way.
            EndThread();
            _IsStart = false;
        }

        // Private function
        private void EndThread()
        {
            // End before any Start, or after an End, returns at once.
            if (RecvThread == null || _IsStart == false)
                return;

            // Order matters here. EndRecv must be set before the port is closed, so that when the
            // blocked read fails the thread sees that it is being stopped. Closing the port is
            // what wakes that read, because its timeout is otherwise infinite.
            EndRecv = true;
            _Serial.ReadTimeout = 1;
            _Serial.Close();

            try
            {
                // 100000 ms is 100 seconds. On a signal, EndRecv is cleared so the next Start
                // launches a new thread. The AutoResetEvent resets itself once this wait succeeds.
                if (_waitRecvThreadEnd.WaitOne(100000, true))
                    EndRecv = false;
            }
            catch (Exception excep)
            {
                // If the wait itself throws, the thread is aborted rather than waited on further.
                RecvThread.Abort();
                EndRecv = false;
            }
        }

        #endregion

        #region  "Recv Thread"
        /// <summary>
        /// 正式 Recv Thread 函數
        /// </summary>
        private void RecvThreadFunction()
        {
            // 先清空 data
            ReadFlush();

            // Each pass reads one frame into tmpRecvData and parses it at once, so a slow handler
            // holds back the reading of the next frame. EndRecv is checked only after a frame has
            // been fully handled.
            try
            {
                do
                {
                    RecvDataFlush();
                    RecvParser();
                } while (EndRecv == false);

                // 正常結束此 Thread 時, 需發一個 Event 讓 main thread 知道
                _waitRecvThreadEnd.Set();
                // OnEnding goes out only after the signal is set. If End was called on the thread
                // that owns _ShareControl, that thread sits in WaitOne and could not run this
                // Invoke until signalled.
                if (OnEnding != null)
                    _ShareControl.Invoke(OnEnding);
            }
            // time out 有兩種情況, 一是 ReadTimeout 所產生的, 另則是按 Stop 所產生
            // 按 Stop 時, _Serial.Close() 也會產生 time out error, 此時可不理會
            // ReadTimeout 所產生的, 是程式接收資料有誤
            catch (TimeoutException excep)
            {
                // A timeout seen while EndRecv is set is the expected result of End, so it is
                // treated as a normal finish.
                if (EndRecv == true)
                {
                    _waitRecvThreadEnd.Set();
                    if (OnEnding != null)
                        _ShareControl.Invoke(OnEnding);
                    return;
                }
            }
            // 如 _Serial.Close() 時會產生 IO exception
            catch (Exception excep)
            {
                // Closing the port under a blocked read lands here. The signal is set before
                // OnEnding for the same reason as on the normal exit path.
                _waitRecvThreadEnd.Set();  // 會有一說法: 从 Thread 退出时, 应该要Signal mainthread, 且更改flag
                if (OnEnding != null)
                    _ShareControl.Invoke(OnEnding);
            }
        }

        /// <summary>
        /// 啟動前先Flush Buffer
        /// </summary>
        private void ReadFlush()
        {
            // Raises RTS and drops whatever is already buffered in either direction before the
            // first frame is read.
            _Serial.RtsEnable = true;
            _Serial.DiscardInBuffer();
            _Serial.DiscardOutBuffer();

            // 將buffer的文字先寫進去，就當作沒事啦
            _Serial.ReadTimeout = 100;
            // Waits up to 100 ms for one stray byte and discards it; if none arrives, the timeout
            // is caught. Either way the timeout ends at -1 (infinite), ready for the first frame.
            try
            {
                _Serial.ReadByte();
            }
            catch (TimeoutException excep)
            {
                _Serial.ReadTimeout = -1;
            }
            _Serial.ReadTimeout = -1;
        }

        /// <summary>
        /// 進行接收命令
        /// </summary>
        private void RecvDataFlush()
        {
            // Clears the buffer, then waits without limit for the first byte of the next frame.
            tmpRecvData.Clear(); 
            _Serial.ReadTimeout = -1;
            try
            {
                byte chTemp;
                // At most Max_Length (4096) bytes are gathered. A longer unbroken stream ends the
                // frame at 4096 bytes without any timeout.
                for (int i = 0; i < Max_Length; i++)
                {
                    chTemp = (byte)_Serial.ReadByte();
                    // After the first byte the timeout drops to 50 ms, so a silence of that length
                    // ends the frame by throwing TimeoutException. At 9600 baud with 10-bit
                    // characters one byte takes about 1.04 ms, so the gap is about 48 character
                    // times. Frames sent with shorter pauses between them are read as one frame.
                    _Serial.ReadTimeout = 50;
                    tmpRecvData.Add(chTemp);
                }
            }
            catch (TimeoutException excep)
            {
                // This timeout is the normal end of a frame. The timeout is reset to infinite so
                // the next frame's first read waits without limit.
                _Serial.ReadTimeout = -1;
            }
        }

        #endregion

        #region "Recv Parser"

        /// <summary>
        /// Check Function Code are processed
        /// </summary>
        /// <param name="chFunction"></param>
        /// <returns></returns>
        bool FunctionCodeCheck(byte chFunction)
        {
            // Lists the same eight codes the parser's switch handles. It is consulted only when
            // exactly two bytes arrived, to tell an unknown function from a short frame.
            switch (chFunction)
            {
                case 0x01:
                case 0x02:
                case 0x03:
                case 0x04:
                case 0x05:
                case 0x06:
                case 0x0F:
                case 0x10:
                    return true;
                default:
                    return false;
            }
        }

        void RecvParser()
        {
            // Works on a copy of the received bytes. Every index below assumes Data[0] is the
            // address and Data[1] the function code.
            byte[] Data = tmpRecvData.ToArray();
            if (Data.Length == 0)
                return;

            // Frames for other addresses are never answered. With three or more bytes, the error
            // event reports their address and function; with one or two bytes it reports
            // READDATACOUNT_ERROR with zeros.
            if (iSlaveAddress != Data[0])
            {
                if (OnErrorHandler != null)
                {
                    if (Data.Length > 2)
                        _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.SLAVEADDRESS_ERROR,Data[0],Data[1]});
                    else
                        _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.READDATACOUNT_ERROR,0,0});
                }
                return;
            }

            // Every handled request needs at least 8 bytes: address, function, four data bytes and
            // a two-byte CRC. Anything shorter is rejected here, before any CRC check.
            if (Data.Length <= 7)
            {
                if (OnErrorHandler != null)
                {
                    // 異常 Error
                    if ((Data.Length == 2) && (!FunctionCodeCheck(Data[1])))
                    {
                        _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_FUNCTION,Data[0],Data[1]});
                        return;
                    }
                    // A two-byte frame with an unknown function gives ILLEGAL_FUNCTION. Every
                    // other short frame gives READDATA_ERROR, with 0 as the function byte when
                    // only the address arrived.
                    _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.READDATA_ERROR,Data[0],(Data.Length > 1) ? Data[1] : (byte)0});
                }
                return;
            }
            // Cleared once here; the chosen case then appends one whole reply to it.
            _sendData.Clear();

            // Frames of 8 or more bytes with an unknown function reach the default case.
            // Fixed-length requests (0x01 to 0x06) read only bytes 0 to 7, and any extra bytes are
            // ignored.
            switch (Data[1])
            {
                case 0x01:
                    #region "Read Coil Status"
                    READCOILSTATUS coilStatus = new READCOILSTATUS();
                    coilStatus.RequestDatas = new MODBUSREQUESTDATAS_FC01();
                    coilStatus.ResponDatas = new MODBUSRESPONSEDATAS_FC01();
                    coilStatus.RequestDatas.iSlave = Data[0];
                    coilStatus.RequestDatas.iFunctionCode = Data[1];
                    // Big-endian, so bytes 00 6B give start address 107.
                    coilStatus.RequestDatas.iStartAddress = (Data[2] << 8) | Data[3];
                    coilStatus.RequestDatas.iNumberOfCoil = (Data[4] << 8) | Data[5];

                    // 檢查 CRC-16
                    int crc16add = (Data[6] << 8) | Data[7];
                    // The CRC covers bytes 0 to 5 and is compared with bytes 6 and 7 read high
                    // byte first, which is the byte order Crc16 returns. Bytes 0x84 0x0A are
                    // compared as 0x840A.
                    int crc16result = crc.Crc16(Data, 0, 6);
                    if (crc16add != crc16result)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.CRC16_ERROR, Data[0], Data[1]});
                        return;
                    }

                    // With no subscriber, the request passes every check but nothing is sent back.
                    if (OnReadCoilStatus != null)
                    {
                        // Invoke waits for the handler, so ResponDatas already holds its values on
                        // the next line.
                        _ShareControl.Invoke(OnReadCoilStatus, new object[1] { coilStatus });

                        if (coilStatus.ResponDatas.bSkipSendResponse == true)
                            return;

                        // Reply layout: the address and function echoed from the request, then the
                        // byte count, then the data bytes. With iNumberOfByte 2 the frame is 3 + 2
                        // + 2 CRC = 7 bytes.
                        _sendData.Add((byte)coilStatus.RequestDatas.iSlave);
                        _sendData.Add((byte)coilStatus.RequestDatas.iFunctionCode);
                        _sendData.Add((byte)coilStatus.ResponDatas.iNumberOfByte);
                        try
                        {
                            // A null chDatas, or one shorter than iNumberOfByte, throws here. The
                            // partial reply is dropped and only the error event is raised.
                            for (int i = 0; i < coilStatus.ResponDatas.iNumberOfByte; i++)
                                _sendData.Add((byte)coilStatus.ResponDatas.chDatas[i]);
                        }
                        catch (Exception excep)
                        {
                            if (OnErrorHandler != null)
                                _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_DATA_VALUE, Data[0], Data[1]});
                            return;
                        }

                        _sendData.Add((byte)0); // CRC16 are calculateing later
                        _sendData.Add((byte)0);

                        // The two placeholder bytes give the array its final length. The CRC is
                        // computed over every byte before them and written high byte first. For a
                        // 7-byte frame, Crc16 covers indexes 0 to 4 and fills 5 and 6.
                        byte[] sendata = _sendData.ToArray();
                        crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
                        sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
                        sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
                        // Delays every reply by the configured interval, holding the receive
                        // thread for that time.
                        System.Threading.Thread.Sleep(_IResponseInterval);
                        _Serial.Write(sendata, 0, sendata.Length);
                    }
                    #endregion
                    break;
                case 0x02:
                    #region "Read Input Status"
                    // Same checks and reply layout as Read Coil Status; only the event raised
                    // differs.
                    READINPUTSTATUS inputStatus = new READINPUTSTATUS();
                    inputStatus.RequestDatas = new MODBUSREQUESTDATAS_FC01();
                    inputStatus.ResponDatas = new MODBUSRESPONSEDATAS_FC01();
                    inputStatus.RequestDatas.iSlave = Data[0];
                    inputStatus.RequestDatas.iFunctionCode = Data[1];
                    inputStatus.RequestDatas.iStartAddress = (Data[2] << 8) | Data[3];
                    inputStatus.RequestDatas.iNumberOfCoil = (Data[4] << 8) | Data[5];

                    // 檢查 CRC-16
                    crc16add = (Data[6] << 8) | Data[7];
                    // crc16add and crc16result were declared in the first case. C# scopes a switch
                    // section's locals to the whole switch, so removing or moving that case breaks
                    // every later one.
                    crc16result = crc.Crc16(Data, 0, 6);

                    if (crc16add != crc16result)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.CRC16_ERROR,Data[0],Data[1]});
                        return;
                    }

                    if (OnReadInputStatus != null)
                    {
                        _ShareControl.Invoke(OnReadInputStatus, new object[1] { inputStatus });

                        if (inputStatus.ResponDatas.bSkipSendResponse == true)
                            return;

                        _sendData.Add((byte)inputStatus.RequestDatas.iSlave);
                        _sendData.Add((byte)inputStatus.RequestDatas.iFunctionCode);
                        _sendData.Add((byte)inputStatus.ResponDatas.iNumberOfByte);
                        try
                        {
                            for (int i = 0; i < inputStatus.ResponDatas.iNumberOfByte; i++)
                                _sendData.Add((byte)inputStatus.ResponDatas.chDatas[i]);
                        }
                        catch (Exception excep)
                        {
                            if (OnErrorHandler != null)
                                _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_DATA_VALUE,Data[0],Data[1]});
                            return;
                        }

                        _sendData.Add((byte)0); // CRC16 are calculateing later
                        _sendData.Add((byte)0);

                        byte[] sendata = _sendData.ToArray();
                        crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
                        sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
                        sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
                        System.Threading.Thread.Sleep(_IResponseInterval);
                        _Serial.Write(sendata, 0, sendata.Length);
                    }
                    #endregion
                    break;
                case 0x03:
                    #region "Read Holding Register"
                    // Same flow as FC 0x01. Register values go out exactly as the handler lays
                    // them in chDatas.
                    READHOLDINGREGISTERS hdRegister = new READHOLDINGREGISTERS();
                    hdRegister.RequestDatas = new MODBUSREQUESTDATAS_FC03();
                    hdRegister.ResponDatas = new MODBUSRESPONSEDATAS_FC01();
                    hdRegister.RequestDatas.iSlave = Data[0];
                    hdRegister.RequestDatas.iFunctionCode = Data[1];
                    hdRegister.RequestDatas.iStartAddress = (Data[2] << 8) | Data[3];
                    hdRegister.RequestDatas.iNumberOfRegisters = (Data[4] << 8) | Data[5];

                    // 檢查 CRC-16
                    crc16add = (Data[6] << 8) | Data[7];
                    crc16result = crc.Crc16(Data, 0, 6);
                    if (crc16add != crc16result)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.CRC16_ERROR, Data[0], Data[1]});
                        return;
                    }

                    if (OnReadHoldingRegisters != null)
                    {
                        _ShareControl.Invoke(OnReadHoldingRegisters, new object[1] { hdRegister });

                        if (hdRegister.ResponDatas.bSkipSendResponse == true)
                            return;

                        _sendData.Add((byte)hdRegister.RequestDatas.iSlave);
                        _sendData.Add((byte)hdRegister.RequestDatas.iFunctionCode);
                        _sendData.Add((byte)hdRegister.ResponDatas.iNumberOfByte);
                        try
                        {
                            for (int i = 0; i < hdRegister.ResponDatas.iNumberOfByte; i++)
                                _sendData.Add((byte)hdRegister.ResponDatas.chDatas[i]);
                        }
                        catch (Exception excep)
                        {
                            if (OnErrorHandler != null)
                                _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_DATA_VALUE,Data[0],Data[1]});
                            return;
                        }

                        _sendData.Add((byte)0); // CRC16 are calculateing later
                        _sendData.Add((byte)0);

                        byte[] sendata = _sendData.ToArray();
                        crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
                        sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
                        sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
                        System.Threading.Thread.Sleep(_IResponseInterval);
                        _Serial.Write(sendata, 0, sendata.Length);
                    }
                    #endregion
                    break;
                case 0x04:
                    #region "Read Input Register"
                    // Identical to Read Holding Register apart from the event raised.
                    READINPUTREGISTERS inRegister = new READINPUTREGISTERS();
                    inRegister.RequestDatas = new MODBUSREQUESTDATAS_FC03();
                    inRegister.ResponDatas = new MODBUSRESPONSEDATAS_FC01();
                    inRegister.RequestDatas.iSlave = Data[0];
                    inRegister.RequestDatas.iFunctionCode = Data[1];
                    inRegister.RequestDatas.iStartAddress = (Data[2] << 8) | Data[3];
                    inRegister.RequestDatas.iNumberOfRegisters = (Data[4] << 8) | Data[5];

                    // 檢查 CRC-16
                    crc16add = (Data[6] << 8) | Data[7];
                    crc16result = crc.Crc16(Data, 0, 6);
                    if (crc16add != crc16result)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.CRC16_ERROR, Data[0],Data[1]});
                        return;
                    }

                    if (OnReadInputRegisters != null)
                    {
                        _ShareControl.Invoke(OnReadInputRegisters, new object[1] { inRegister });

                        if (inRegister.ResponDatas.bSkipSendResponse == true)
                            return;

                        _sendData.Add((byte)inRegister.RequestDatas.iSlave);
                        _sendData.Add((byte)inRegister.RequestDatas.iFunctionCode);
                        _sendData.Add((byte)inRegister.ResponDatas.iNumberOfByte);
                        try
                        {
                            for (int i = 0; i < inRegister.ResponDatas.iNumberOfByte; i++)
                                _sendData.Add((byte)inRegister.ResponDatas.chDatas[i]);
                        }
                        catch (Exception excep)
                        {
                            if (OnErrorHandler != null)
                                _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_DATA_VALUE,Data[0],Data[1]});
                            return;
                        }

                        _sendData.Add((byte)0); // CRC16 are calculateing later
                        _sendData.Add((byte)0);

                        byte[] sendata = _sendData.ToArray();
                        crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
                        sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
                        sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
                        System.Threading.Thread.Sleep(_IResponseInterval);
                        _Serial.Write(sendata, 0, sendata.Length);
                    }
                    #endregion
                    break;
                case 0x05:
                    #region "Write Single Coil"
                    // The handler applies iWriteValue, and the reply echoes the request.
                    FORCESINGLECOIL forceCoil = new FORCESINGLECOIL();
                    forceCoil.RequestDatas = new MODBUSREQUESTDATAS_FC05();
                    forceCoil.ResponDatas = new MODBUSRESPONSEDATAS_FC05();
                    forceCoil.RequestDatas.iSlave = Data[0];
                    forceCoil.RequestDatas.iFunctionCode = Data[1];
                    forceCoil.RequestDatas.iStartAddress = (Data[2] << 8) | Data[3];
                    forceCoil.RequestDatas.iWriteValue = (Data[4] << 8) | Data[5];

                    // 檢查 CRC-16
                    crc16add = (Data[6] << 8) | Data[7];
                    crc16result = crc.Crc16(Data, 0, 6);
                    if (crc16add != crc16result)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.CRC16_ERROR,Data[0],Data[1]});
                        return;
                    }

                    if (OnForceSingleCoil != null)
                    {
                        _ShareControl.Invoke(OnForceSingleCoil, new object[1] { forceCoil });

                        if (forceCoil.ResponDatas.bSkipSendResponse == true)
                            return;

                        // The reply repeats the request's address and value, not ResponDatas, so a
                        // handler cannot change what is echoed. Address 0x00AC with value 0xFF00
                        // goes out as 00 AC FF 00.
                        _sendData.Add((byte)forceCoil.RequestDatas.iSlave);
                        _sendData.Add((byte)forceCoil.RequestDatas.iFunctionCode);
                        _sendData.Add((byte)((forceCoil.RequestDatas.iStartAddress >> 8) & 0xFF));
                        _sendData.Add((byte)((forceCoil.RequestDatas.iStartAddress) & 0xFF));
                        _sendData.Add((byte)((forceCoil.RequestDatas.iWriteValue >> 8) & 0xFF));
                        _sendData.Add((byte)((forceCoil.RequestDatas.iWriteValue) & 0xFF));

                        _sendData.Add((byte)0); // CRC16 are calculateing later
                        _sendData.Add((byte)0);

                        // This reply is always 8 bytes: six echoed bytes plus a CRC over indexes 0
                        // to 5.
                        byte[] sendata = _sendData.ToArray();
                        crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
                        sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
                        sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
                        System.Threading.Thread.Sleep(_IResponseInterval);
                        _Serial.Write(sendata, 0, sendata.Length);
                    }
                    #endregion
                    break;
                case 0x06:
                    #region "Write Preset Single Register"
                    // Same frame checks as Write Single Coil, but the echoed value comes from the
                    // handler.
                    PRESETSINGLEREGISTER presetSingle = new PRESETSINGLEREGISTER();
                    presetSingle.RequestDatas = new MODBUSREQUESTDATAS_FC05();
                    presetSingle.ResponDatas = new MODBUSRESPONSEDATAS_FC05();
                    presetSingle.RequestDatas.iSlave = Data[0];
                    presetSingle.RequestDatas.iFunctionCode = Data[1];
                    presetSingle.RequestDatas.iStartAddress = (Data[2] << 8) | Data[3];
                    presetSingle.RequestDatas.iWriteValue = (Data[4] << 8) | Data[5];

                    // 檢查 CRC-16
                    crc16add = (Data[6] << 8) | Data[7];
                    crc16result = crc.Crc16(Data, 0, 6);
                    if (crc16add != crc16result)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.CRC16_ERROR, Data[0],Data[1]});
                        return;
                    }

                    if (OnPresetSingleRegister != null)
                    {
                        _ShareControl.Invoke(OnPresetSingleRegister, new object[1] { presetSingle });

                        if (presetSingle.ResponDatas.bSkipSendResponse == true)
                            return;

                        _sendData.Add((byte)presetSingle.RequestDatas.iSlave);
                        _sendData.Add((byte)presetSingle.RequestDatas.iFunctionCode);
                        // Masking with 0xFF00 and then shifting gives the same high byte as the >>
                        // 8 form used in the other cases.
                        _sendData.Add((byte)((presetSingle.RequestDatas.iStartAddress & 0xFF00) >> 8));
                        _sendData.Add((byte)(presetSingle.RequestDatas.iStartAddress & 0x00FF));
                        // The value comes from ResponDatas, which OnPresetSingleRegister fills; if
                        // it is left unset, it goes out as 00 00.
                        _sendData.Add((byte)((presetSingle.ResponDatas.iWriteValue & 0xFF00) >> 8));
                        _sendData.Add((byte)(presetSingle.ResponDatas.iWriteValue & 0x00FF));

                        _sendData.Add((byte)0); // CRC16 are calculateing later
                        _sendData.Add((byte)0);

                        byte[] sendata = _sendData.ToArray();
                        crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
                        sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
                        sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
                        System.Threading.Thread.Sleep(_IResponseInterval);
                        _Serial.Write(sendata, 0, sendata.Length);
                    }
                    #endregion
                    break;
                case 0x0F:
                    #region "Write Multiple Coil"
                    // The frame length depends on the byte count N in Data[6], so unlike the
                    // fixed-length cases, every read past byte 6 can run off the end of the frame.
                    FORCEMULTIPLECOILS forceCoils = new FORCEMULTIPLECOILS();
                    forceCoils.RequestDatas = new MODBUSREQUESTDATAS_FC15();
                    forceCoils.ResponDatas = new MODBUSRESPONSEDATAS_FC15();
                    forceCoils.RequestDatas.iSlave = Data[0];
                    forceCoils.RequestDatas.iFunctionCode = Data[1];
                    forceCoils.RequestDatas.iStartAddress = (Data[2] << 8) | Data[3];
                    forceCoils.RequestDatas.iNumberOfCoilRegister = (Data[4] << 8) | Data[5];
                    // The byte count is a single byte, 0 to 255, and it fixes where the CRC sits:
                    // data bytes occupy indexes 7 to 6 + N.
                    forceCoils.RequestDatas.iNumberOfByte = Data[6];
                    try
                    {
                        // A frame shorter than its count claims throws IndexOutOfRangeException
                        // during the copy, which is reported as ILLEGAL_DATA_VALUE.
                        forceCoils.RequestDatas.chDatas = new byte[forceCoils.RequestDatas.iNumberOfByte];
                        for (int i = 0; i < forceCoils.RequestDatas.iNumberOfByte; i++)
                            forceCoils.RequestDatas.chDatas[i] = Data[7 + i];
                    }
                    catch (Exception excep)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_DATA_VALUE ,Data[0],Data[1]});
                        return;
                    }

                    // 檢查 CRC-16
                    try
                    {
                        // With N = 2, the CRC is read from Data[9] and Data[10] and computed over
                        // Data[0] to Data[8]. The frame must therefore hold at least 9 + N bytes,
                        // or this line throws into the catch below.
                        crc16add = (Data[7 + forceCoils.RequestDatas.iNumberOfByte] << 8) | Data[8 + forceCoils.RequestDatas.iNumberOfByte];
                        crc16result = crc.Crc16(Data, 0, 7 + forceCoils.RequestDatas.iNumberOfByte);
                        if (crc16add != crc16result)
                        {
                            if (OnErrorHandler != null)
                                _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.CRC16_ERROR, Data[0], Data[1]});
                            return;
                        }

                        // This try also wraps the handler call and the write, so an exception from
                        // either is also reported as ILLEGAL_DATA_VALUE.
                        if (OnForceMultipleCoils != null)
                        {
                            _ShareControl.Invoke(OnForceMultipleCoils, new object[1] { forceCoils });

                            if (forceCoils.ResponDatas.bSkipSendResponse == true)
                                return;

                            _sendData.Add((byte)forceCoils.RequestDatas.iSlave);
                            _sendData.Add((byte)forceCoils.RequestDatas.iFunctionCode);
                            // The address and quantity in the reply come from ResponDatas, so the
                            // handler decides what is acknowledged.
                            _sendData.Add((byte)((forceCoils.ResponDatas.iStartAddress >> 8) & 0xFF));
                            _sendData.Add((byte)((forceCoils.ResponDatas.iStartAddress) & 0xFF));
                            _sendData.Add((byte)((forceCoils.ResponDatas.iNumberOfCoilRegister >> 8) & 0xFF));
                            _sendData.Add((byte)((forceCoils.ResponDatas.iNumberOfCoilRegister) & 0xFF));

                            _sendData.Add((byte)0); // CRC16 are calculateing later
                            _sendData.Add((byte)0);

                            // The 8-byte acknowledgement is sealed like every other reply, with
                            // the CRC computed over its first six bytes.
                            byte[] sendata = _sendData.ToArray();
                            crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
                            sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
                            sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
                            System.Threading.Thread.Sleep(_IResponseInterval);
                            _Serial.Write(sendata, 0, sendata.Length);
                        }
                    }
                    catch (Exception excep)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_DATA_VALUE, Data[0],Data[1]});
                        return;
                    }
                    #endregion
                    break;
                case 0x10:
                    #region "Write Multiple Register"
                    // Follows the same layout and checks as Write Multiple Coil. chDatas holds
                    // register values as raw bytes in frame order and is not checked against
                    // iNumberOfCoilRegister.
                    PRESETMULTIPLEREGISTER presetMultiRegister = new PRESETMULTIPLEREGISTER();
                    presetMultiRegister.RequestDatas = new MODBUSREQUESTDATAS_FC15();
                    presetMultiRegister.ResponDatas = new MODBUSRESPONSEDATAS_FC15();

                    presetMultiRegister.RequestDatas.iSlave = Data[0];
                    presetMultiRegister.RequestDatas.iFunctionCode = Data[1];
                    presetMultiRegister.RequestDatas.iStartAddress = (Data[2] << 8) | Data[3];
                    presetMultiRegister.RequestDatas.iNumberOfCoilRegister = (Data[4] << 8) | Data[5];
                    presetMultiRegister.RequestDatas.iNumberOfByte = Data[6];
                    try
                    {
                        presetMultiRegister.RequestDatas.chDatas = new byte[presetMultiRegister.RequestDatas.iNumberOfByte];
                        for (int i = 0; i < presetMultiRegister.RequestDatas.iNumberOfByte; i++)
                            presetMultiRegister.RequestDatas.chDatas[i] = Data[7 + i];
                    }
                    catch (Exception excep)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_DATA_VALUE ,Data[0],Data[1]});
                        return;
                    }

                    // 檢查 CRC-16
                    try
                    {
                        // The CRC position follows the same rule. For 3 registers with N = 6, the
                        // CRC sits at Data[13] and Data[14] and is computed over Data[0] to
                        // Data[12].
                        crc16add = (Data[7 + presetMultiRegister.RequestDatas.iNumberOfByte] << 8) | Data[8 + presetMultiRegister.RequestDatas.iNumberOfByte];
                        crc16result = crc.Crc16(Data, 0, 7 + presetMultiRegister.RequestDatas.iNumberOfByte);
                        if (crc16add != crc16result)
                        {
                            if (OnErrorHandler != null)
                                _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.CRC16_ERROR, Data[0], Data[1]});
                            return;
                        }

                        if (OnPresetMultipleRegisters != null)
                        {
                            _ShareControl.Invoke(OnPresetMultipleRegisters, new object[1] { presetMultiRegister });

                            if (presetMultiRegister.ResponDatas.bSkipSendResponse == true)
                                return;

                            _sendData.Add((byte)presetMultiRegister.RequestDatas.iSlave);
                            _sendData.Add((byte)presetMultiRegister.RequestDatas.iFunctionCode);
                            _sendData.Add((byte)((presetMultiRegister.ResponDatas.iStartAddress >> 8) & 0xFF));
                            _sendData.Add((byte)((presetMultiRegister.ResponDatas.iStartAddress) & 0xFF));
                            _sendData.Add((byte)((presetMultiRegister.ResponDatas.iNumberOfCoilRegister >> 8) & 0xFF));
                            _sendData.Add((byte)((presetMultiRegister.ResponDatas.iNumberOfCoilRegister) & 0xFF));

                            _sendData.Add((byte)0); // CRC16 are calculateing later
                            _sendData.Add((byte)0);

                            byte[] sendata = _sendData.ToArray();
                            crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
                            sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
                            sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
                            System.Threading.Thread.Sleep(_IResponseInterval);
                            _Serial.Write(sendata, 0, sendata.Length);
                        }
                    }
                    catch (Exception excep)
                    {
                        if (OnErrorHandler != null)
                            _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_DATA_VALUE,Data[0],Data[1]});
                        return;
                    }
                    #endregion
                    break;
                // An unknown function in a full-length frame raises ILLEGAL_FUNCTION to the
                // handler but sends nothing. An exception frame goes out only when application
                // code calls SendExceptionResponse.
                default:
                    if (OnErrorHandler != null)
                        _ShareControl.Invoke(OnErrorHandler, new object[3] {
					EXCEPTIONCODE.ILLEGAL_FUNCTION, Data[0], Data[1]});
                    break;
            }
        }

        // 傳送 Exception Code
        public void SendExceptionResponse(EXCEPTIONRESPONSEINFO sendResponse)
        {
            // Public entry for sending an exception frame; the write happens on the calling
            // thread.
            SendExceptionMessage(sendResponse);
        }

        void SendExceptionMessage(EXCEPTIONRESPONSEINFO info)
        {
            // The frame is address, function and exception code followed by the CRC, 5 bytes in
            // all; address 1, function 0x03 and code 0x02 start 01 83 02.
            _sendData.Clear();
            // Convert.ToByte throws OverflowException for an address outside 0 to 255, before
            // anything is written.
            _sendData.Add(Convert.ToByte(info.iSlaveAddress));
            _sendData.Add(Convert.ToByte((byte)info.eFuncCode | 0x80));
            _sendData.Add(Convert.ToByte((byte)info.eExceptionCode));

            _sendData.Add((byte)0); // CRC16 are calculateing later
            _sendData.Add((byte)0);

            byte[] sendata = _sendData.ToArray();
            // The CRC covers the first three bytes and is placed high byte first, as in every
            // reply.
            int crc16result = crc.Crc16(sendata, 0, sendata.Length - 2);
            sendata[sendata.Length - 2] = (byte)((crc16result >> 8) & 0xFF);
            sendata[sendata.Length - 1] = (byte)((crc16result) & 0xFF);
            // The same reply delay used by the parser applies here.
            System.Threading.Thread.Sleep(_IResponseInterval);
            _Serial.Write(sendata, 0, sendata.Length);
        }

        // Dispose - resource
        protected override void Dispose(bool disposing)
        {
            // When called with disposing true, releases the designer container and closes the port,
            // then lets the base class finish.
            if (disposing && components != null)
            {
                components.Dispose();
                ClosePort();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container the designer expects; the constructor calls this before the
        /// SerialPort exists.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        #region "Class CRC"

        /// <summary>
        /// Table-driven CRC-16 of the kind Modbus RTU uses: one lookup per byte into two 256-entry
        /// tables, indexed by the running low byte XORed with the data byte.
        /// </summary>
        class CrcTable
        {
            /* Table of CRC values for high-order byte */
            byte[] auchCRCHi = new byte[256] {
                                                 0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,
                                                 0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,
                                                 0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,
                                                 0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,
                                                 0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,
                                                 0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,
                                                 0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,
                                                 0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,
                                                 0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,
                                                 0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,
                                                 0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,
                                                 0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,
                                                 0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,
                                                 0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,
                                                 0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40,0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,
                                                 0x00,0xC1,0x81,0x40,0x01,0xC0,0x80,0x41,0x01,0xC0,0x80,0x41,0x00,0xC1,0x81,0x40
			                                };

            /* Table of CRC values for low-order byte */
            byte[] auchCRCLo = new byte[256] {
                                                 0x00,0xC0,0xC1,0x01,0xC3,0x03,0x02,0xC2,0xC6,0x06,0x07,0xC7,0x05,0xC5,0xC4,0x04,
                                                 0xCC,0x0C,0x0D,0xCD,0x0F,0xCF,0xCE,0x0E,0x0A,0xCA,0xCB,0x0B,0xC9,0x09,0x08,0xC8,
                                                 0xD8,0x18,0x19,0xD9,0x1B,0xDB,0xDA,0x1A,0x1E,0xDE,0xDF,0x1F,0xDD,0x1D,0x1C,0xDC,
                                                 0x14,0xD4,0xD5,0x15,0xD7,0x17,0x16,0xD6,0xD2,0x12,0x13,0xD3,0x11,0xD1,0xD0,0x10,
                                                 0xF0,0x30,0x31,0xF1,0x33,0xF3,0xF2,0x32,0x36,0xF6,0xF7,0x37,0xF5,0x35,0x34,0xF4,
                                                 0x3C,0xFC,0xFD,0x3D,0xFF,0x3F,0x3E,0xFE,0xFA,0x3A,0x3B,0xFB,0x39,0xF9,0xF8,0x38,
                                                 0x28,0xE8,0xE9,0x29,0xEB,0x2B,0x2A,0xEA,0xEE,0x2E,0x2F,0xEF,0x2D,0xED,0xEC,0x2C,
                                                 0xE4,0x24,0x25,0xE5,0x27,0xE7,0xE6,0x26,0x22,0xE2,0xE3,0x23,0xE1,0x21,0x20,0xE0,
                                                 0xA0,0x60,0x61,0xA1,0x63,0xA3,0xA2,0x62,0x66,0xA6,0xA7,0x67,0xA5,0x65,0x64,0xA4,
                                                 0x6C,0xAC,0xAD,0x6D,0xAF,0x6F,0x6E,0xAE,0xAA,0x6A,0x6B,0xAB,0x69,0xA9,0xA8,0x68,
                                                 0x78,0xB8,0xB9,0x79,0xBB,0x7B,0x7A,0xBA,0xBE,0x7E,0x7F,0xBF,0x7D,0xBD,0xBC,0x7C,
                                                 0xB4,0x74,0x75,0xB5,0x77,0xB7,0xB6,0x76,0x72,0xB2,0xB3,0x73,0xB1,0x71,0x70,0xB0,
                                                 0x50,0x90,0x91,0x51,0x93,0x53,0x52,0x92,0x96,0x56,0x57,0x97,0x55,0x95,0x94,0x54,
                                                 0x9C,0x5C,0x5D,0x9D,0x5F,0x9F,0x9E,0x5E,0x5A,0x9A,0x9B,0x5B,0x99,0x59,0x58,0x98,
                                                 0x88,0x48,0x49,0x89,0x4B,0x8B,0x8A,0x4A,0x4E,0x8E,0x8F,0x4F,0x8D,0x4D,0x4C,0x8C,
                                                 0x44,0x84,0x85,0x45,0x87,0x47,0x46,0x86,0x82,0x42,0x43,0x83,0x41,0x81,0x80,0x40
			                                };

            /// <summary>
            /// Length is an end position, not a count: bytes from Index up to Length - 1 are folded
            /// in, and every call here starts at 0. An empty range returns 0xFFFF, the initial
            /// value.
            /// </summary>
            public UInt16 Crc16(byte[] ptrBuffer, int Index, int Length)
            {
                UInt32 TmpIndex;
                UInt32 uchCRCHi = 0xFF;	// high byte of CRC initialized 
                UInt32 uchCRCLo = 0xFF;	// low byte of CRC initialized 
                UInt32 uIndex;		//CRC cycle index

                // For each byte, the index is uchCRCLo XOR the byte. The new uchCRCLo combines the
                // old uchCRCHi with one table entry, and the new uchCRCHi is taken from the other
                // table. Both values stay within 0 to 255 because the table entries are bytes.
                for (TmpIndex = (UInt32)Index; TmpIndex < Length; TmpIndex++)
                {
                    uIndex = uchCRCLo ^ ptrBuffer[TmpIndex];
                    uchCRCLo = (uchCRCHi ^ auchCRCHi[uIndex]);
                    uchCRCHi = auchCRCLo[uIndex];
                }
                // uchCRCLo goes into the high byte of the result. Callers send the high byte
                // first, so this byte leads on the wire.
                return (UInt16)((uchCRCLo << 8) | uchCRCHi);
            }

            /// <summary>
            /// CRC over the whole array, starting at index 0.
            /// </summary>
            public UInt16 ComputeCrc(byte[] ptrBuffer)
            {
                return Crc16(ptrBuffer, 0, ptrBuffer.Length);
            }
        };
        #endregion

        #region "Modbus Attribute"

        /// <summary>
        /// 程式接收緩衝區最大長度
        /// </summary>
        private const int Max_Length = 4096;

        #endregion

        #region "Property"
        private PROTOCOL _ProtocolType;
        #endregion

        #region "Private Method"
        /// <summary>
        /// Crc16 keeps no state between calls beyond its two tables, so one instance serves both
        /// parsing and replies.
        /// </summary>
        CrcTable crc;
        /// <summary>
        /// These hold enum values that only OpenPort reads when the port is opened.
        /// </summary>
        COMPORTNO strPort;
        BUADRATE strBuadrate;

        /// <summary>
        /// Save device address
        /// </summary>
        int iSlaveAddress;

        /// <summary>
        /// The one port used both for reading on the receive thread and for writing replies.
        /// SendExceptionResponse also writes to it, from the caller's thread.
        /// </summary>
        private SerialPort _Serial;
        #endregion

        #region "Data"

        /// <summary>
        /// Recv Thread 是否結束
        /// </summary>
        private bool _IsStart = false;
        /// <summary>
        /// EndThread sets it on the caller's thread, and the receive loop checks it after each
        /// frame. Start also reads it to decide whether to launch a new thread.
        /// </summary>
        private bool EndRecv = false;
        /// <summary>
        /// Set by the receive thread as it exits and consumed by EndThread's WaitOne. It is
        /// auto-reset, so each signal releases exactly one wait.
        /// </summary>
        static AutoResetEvent _waitRecvThreadEnd = new AutoResetEvent(false);
        /// <summary>
        /// Hold the Receive Data
        /// </summary>
        private List<byte> tmpRecvData;
        /// <summary>
        /// Hold Send Data
        /// </summary>
        private List<byte> _sendData;
        /// <summary>
        /// 用來同步處理一些相關的 Event
        /// </summary>
        private Control _ShareControl;
        /// <summary>
        /// Thread
        /// </summary>
        private Thread RecvThread;

        /// <summary>
        /// Reply delay in milliseconds, 0 by default, changed through SetResponseInterval.
        /// </summary>
        private int _IResponseInterval;
        #endregion
    }
}
