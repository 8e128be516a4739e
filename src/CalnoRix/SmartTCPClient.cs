/*
 * Wraps one TCP client socket. _Connect opens the socket, connects it either blocking or
 * asynchronously, and starts a receive thread. That thread polls the socket and hands each chunk
 * of received bytes to OnReceiveHandler on the thread of the Control created in the constructor.
 * SendByte either sends synchronously or starts an asynchronous send, whose completion raises
 * OnSent. Close sets _bEnd, closes the socket, then aborts and joins the receive thread. The
 * receive thread also closes the socket itself when it exits.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.IO;
namespace CalnoRix
{
    public class SmartTCPClient:System.ComponentModel.Component
    {
        private System.ComponentModel.IContainer components;
        private Socket _MySocket;
        private Thread _MyTCPClientThread;
        /// <summary>
        /// Stop flag for the receive thread. The thread checks it after each idle poll timeout and
        /// after each received chunk.
        /// </summary>
        private bool _bEnd;
        private int _iPort;
        private string _strRemoteIP;
        private string _strLocalIP;
        private int _iMaxReceiveBufferSize;
        /// <summary>
        /// Holds milliseconds despite its name. It is multiplied by 1000 because Poll takes
        /// microseconds.
        /// </summary>
        private int _iReceiveTimeOutinSecond;
        /// <summary>
        /// Set true by a successful blocking connect or by ConnectCallback. Set false on a failed
        /// connect, in Close and when the receive thread exits.
        /// </summary>
        private bool _bIsConnected;
        private Control _ctlOwner;
        private ReceiveHandler _OnReceiveHandler;
        private ConnectHandler _OnConnectedHandler;
        private SendHandler _OnSentHandler;
        /// <summary>
        /// Chooses between synchronous and asynchronous connect and send. It is read at each
        /// Connect, at each send and on each receive pass.
        /// </summary>
        private bool _bBlocking;


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        
        public SmartTCPClient():base()
        {
            _ctlOwner = new Control();
            IntPtr hOwner = _ctlOwner.Handle;
            _bEnd = false;
            _strLocalIP = "";
            _bIsConnected = false;
            // The default 3000 makes each Poll wait 3,000,000 µs, that is 3 s.
            _iReceiveTimeOutinSecond =  3000;
            // The receive thread allocates its buffer once, at this size.
            _iMaxReceiveBufferSize =  1000;
            _bBlocking = true;
            InitializeComponent();
        }
        
        public delegate void ReceiveHandler(byte[] datas);
        public delegate void ConnectHandler(bool bConnected);
        public delegate void SendHandler(int iBytesSent);
        /// <summary>
        /// 當有接收資料時呼叫
        /// </summary>
        public event ReceiveHandler OnReceiveHandler
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _OnReceiveHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _OnReceiveHandler -= value; }
        }
        /// <summary>
        /// 當初始連線後呼叫
        /// </summary>
        public event ConnectHandler OnConnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _OnConnectedHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _OnConnectedHandler -= value; }
        }
        /// <summary>
        /// 當送出資料後呼叫
        /// </summary>
        public event SendHandler OnSent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _OnSentHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _OnSentHandler -= value; }
        }
        /// <summary>
        /// 設定是不是 Blocking 模式，預設為 Blocking
        /// </summary>
        /// <param name="bBlocking"></param>
        public void SetBlocking(bool bBlocking)
        {
            // Takes effect at the next Connect or send; the receive thread reads it on every pass.
            _bBlocking = bBlocking;//不需要馬上生效
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            // Runs on a thread-pool thread when the asynchronous connect completes. EndConnect
            // throws on failure, so the catch reports false to OnConnected.
            try
            {
                Socket s = (Socket)ar.AsyncState;
                
                s.EndConnect(ar);
                _bIsConnected = true;

                if (_OnConnectedHandler != null)
                    _ctlOwner.Invoke(_OnConnectedHandler, new object[] { true });
            }
            catch (System.Exception )
            {
                // A failed connect also ends the receive thread, which closes the socket.
                _bEnd = true;
                if (_OnConnectedHandler != null)
                    _ctlOwner.Invoke(_OnConnectedHandler, new object[] { false });
            }
        }
        
        /// <summary>
        /// 啟動連線程序
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        { 
            // The value -1 selects a plain blocking Connect with no timeout.
            return _Connect(-1);
        }
        /// <summary>
        /// 啟動連線程序 (目前這個函式未完全實做，不建議使用，但連線 (connectivity) 不成功時不會拋例外)
        /// </summary>
        /// <param name="iTimeout">Connectivity 逾時時間 (ms)</param>
        /// <returns></returns>
        public bool Connect(int iTimeout)
        {
            return _Connect(iTimeout);
        }
        private bool _Connect(int iTimeout) 
        {
            // An existing connection is kept, and the method returns true without creating a new
            // socket.
            if (IsConnect)
                return true;

            // Every attempt creates a new socket, replacing the one that InnerSocket returned
            // before.
            _MySocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // IPAddress.Parse accepts only a literal address. A malformed or null value throws an
            // exception that the SocketException handler below does not catch, so it reaches the
            // caller.
            IPAddress iPAddress = IPAddress.Parse(_strRemoteIP);
            IPEndPoint endPoint = new IPEndPoint(iPAddress, _iPort);
            // A local bind happens only when a local IP has been set. The default empty string
            // leaves the local endpoint to the system.
            if (_strLocalIP != "")
            {
                IPAddress localIPAddress = IPAddress.Parse(_strLocalIP);
                IPEndPoint localEndpoint = new IPEndPoint(localIPAddress, 0);
                _MySocket.Bind(localEndpoint);
            }

            // The socket itself is always blocking; _bBlocking only selects between the
            // synchronous and asynchronous calls.
            _MySocket.Blocking = true;

            try
            {
                if (_bBlocking)
                {
                    
                    if( iTimeout == -1)
                    {
                        _MySocket.Connect(endPoint);
                    }
                    else//未完成的實驗性功能
                    {
                        // Waits on the handle of an asynchronous connect for up to iTimeout ms.
                        // For example, Connect(2000) gives up after 2 s, closes the socket and
                        // returns false without starting the receive thread.
                        IAsyncResult ar = _MySocket.BeginConnect(endPoint, null, null);
                        System.Threading.WaitHandle wh = ar.AsyncWaitHandle;
                        bool bConnected = wh.WaitOne(iTimeout, false);
                        if (bConnected)
                        {
                            _MySocket.EndConnect(ar);
                        }
                        else
                        {
                            _MySocket.Close();
                            return false;
                        }
                    }
                    _bIsConnected = true;
                }
                else
                {
                    // Returns at once. ConnectCallback sets _bIsConnected later, and the receive
                    // thread started below idles until then.
                    _MySocket.BeginConnect(endPoint, new AsyncCallback(ConnectCallback), _MySocket);
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                _bIsConnected = false;
                return false;
            }

            // The receive thread is started after every successful or pending connect.
            _bEnd = false;
            _MyTCPClientThread = new Thread(new ThreadStart(_MyTCPClientThread_Func));
            _MyTCPClientThread.Start();
            return true;
        }
        
        private void _MyTCPClientThread_Func()
        {
            int iReceiveBytes = 0;
            // The buffer size is fixed when the thread starts, so changing MaxReceiveBufferSize
            // later does not affect a running thread.
            byte[] receiveData = new byte[_iMaxReceiveBufferSize];
            
            try
            {
                while (true)
                {
                    // While an asynchronous connect is pending, the thread waits in 10 ms steps
                    // until the connect succeeds, fails or Close is called.
                    if (_bBlocking == false && _bIsConnected == false)
                    {
                        if (_bEnd == true)
                            break;
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    // Poll with SelectRead returns true when data is waiting and also when the
                    // connection has been closed or reset.
                    bool bRead = _MySocket.Poll(_iReceiveTimeOutinSecond * 1000, SelectMode.SelectRead);//Use Timeout connect flag
                    if (bRead == true)
                    {
                        iReceiveBytes =_MySocket.Receive(receiveData);
                    }
                    else
                    {
                        // When a poll times out with no data, this is the only check of the stop
                        // flag, so Close is noticed within one timeout period.
                        if (_bEnd == true)
                            break;
                        else
                            continue;
                    }

                    // Receive returns 0 when the peer has closed the connection.
                    if (iReceiveBytes != 0)
                    {
                        if (_OnReceiveHandler != null)
                        {
                            // A read that fills the buffer hands the buffer itself to the handler.
                            // A shorter read is copied to an array of exact length: with a
                            // 1000-byte buffer, a 40-byte read yields a 40-byte array.
                            if (_iMaxReceiveBufferSize == iReceiveBytes)
                            {
                                _ctlOwner.Invoke(_OnReceiveHandler, new object[] { receiveData });
                            }
                            else
                            {
                                byte[] abyte = new byte[iReceiveBytes];
                                Array.Copy(receiveData, abyte, iReceiveBytes);
                                _ctlOwner.Invoke(_OnReceiveHandler, new object[] { abyte });
                            }
                        }
                    }
                    else
                    {
                        // After a zero-byte read, the thread waits 300 ms. If nothing is waiting
                        // after that, it treats the connection as closed and leaves the loop.
                        System.Threading.Thread.Sleep(300);	// to avoid superfluous loop
                        if (_MySocket.Available == 0) //for Pocket PC will cause blocking
                        {
                            break;
                        }
                    }
                    // Checked after every chunk, so a stop is noticed even while data keeps
                    // arriving.
                    if (_bEnd == true)
                        break;
                }
            }
            catch (System.Exception )
            {
            }
            // Runs on every exit path, so a thread that has ended always leaves the socket closed
            // and IsConnect false.
            _MySocket.Close();
            _bIsConnected = false;
        }
        /// <summary>
        /// Runs on a thread-pool thread when an asynchronous send completes. It reports the byte
        /// count, or -1 if EndSend throws.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket s = (Socket)ar.AsyncState;

                int iSent = s.EndSend(ar);
                if (_OnSentHandler != null)
                    _ctlOwner.Invoke(_OnSentHandler, new object[] { iSent });
            }
            catch (System.Exception )
            {
                if (_OnSentHandler != null)
                    _ctlOwner.Invoke(_OnSentHandler, new object[] { -1 });
            }
        }
        /// <summary>
        /// 傳送 bytes
        /// </summary>
        /// <param name="sendData">資料</param>
        /// <returns></returns>
        public bool SendByte(byte[] sendData)
        {
            try
            {
                int iSend = 0;
                // A blocking Send returns the number of bytes sent, and 0 is treated as failure.
                if (_bBlocking)
                {
                    iSend = _MySocket.Send(sendData);
                }
                else
                {
                    
			        _MySocket.BeginSend( sendData, 0, sendData.Length, SocketFlags.None,
				        new AsyncCallback( SendCallback ), _MySocket );
			        // No count is known yet, so 1 is used to let the check below pass. The real
			        // count arrives through OnSent.
			        iSend = 1;
                }
                if (iSend == 0 || iSend == -1)
                    return false;
                
            }
            catch (System.Exception)
            {
                // Any exception returns false, including the one thrown when the send is called
                // before Connect has created a socket.
                return false;
            }
            return true;
        }
        /// <summary>
        /// 傳送 ASCII 字串
        /// </summary>
        /// <param name="strSend">字串</param>
        /// <returns></returns>
        public bool SendStringASCII(string strSend)
        {
            // Characters outside 0–127 are encoded as '?', so "é" is sent as one 0x3F byte.
            byte [] b = Encoding.ASCII.GetBytes(strSend);

            return SendByte(b);
        }
        /// <summary>
        /// 傳送 Unicode 字串
        /// </summary>
        /// <param name="strSend">字串</param>
        /// <returns></returns>
        public bool SendStringUnicode(string strSend)
        {
            // Encodes as UTF-16 little-endian with no byte-order mark, two bytes per character, so
            // "AB" becomes 4 bytes.
            byte[] b = Encoding.Unicode.GetBytes(strSend);

            return SendByte(b);
        }
        /// <summary>
        /// 結束關閉連線
        /// </summary>
        public void Close()
        {
            // The flag is set first so the receive thread stops at its next check. Closing the
            // socket also makes a pending Poll or Receive fail.
            _bEnd = true;

            if (_MySocket != null)
            {
                _MySocket.Close(); //this very slow!, for Pocket PC takes 15+1500ms!!!
            }

            if( _MyTCPClientThread!=null )
            {
                // Closing the socket ends the thread; only one still running is aborted (under Mono,
                // aborting a thread that is leaving a socket call aborts the whole process).
                if( !_MyTCPClientThread.Join( 500 ) )
                    _MyTCPClientThread.Abort();//this very slow! for Pocket PC takes 154ms
                Thread.Sleep( 77 );//We sleep 77ms (Total 231)for thread exit instead of 2000ms (1808)
                // Waits at most 3000 ms for the thread to finish.
                _MyTCPClientThread.Join( 3000 );
            }
            _bIsConnected = false;
        }

        /// <summary>
        /// 設定 TCP 連線時所使用的 Local IP 連接埠 (client mode)
        /// </summary>
        public void SetLocalIPAddress( string strLocalIPAddress )
        {
            // The default empty string means no explicit local bind is made.
            _strLocalIP = strLocalIPAddress;
        }
        /// <summary>
        /// 設定 TCP 通訊埠 (client/server mode)
        /// </summary>
        public int Port{
            get{ return _iPort;}
            // Used for the remote endpoint; the local bind takes any free port.
            set{ _iPort = value;}
        }
        /// <summary>
        /// 設定封包的緩衝大小 (client mode)
        /// </summary>
        public int MaxReceiveBufferSize
        {
            get { return _iMaxReceiveBufferSize; }
            // Read only when the receive thread starts.
            set { _iMaxReceiveBufferSize = value; }
        }
        /// <summary>
        /// 設定 TCP 伺服器 IP 連接位址 (client mode)
        /// </summary>
        public string ServerIPAddress
        {
            get { return _strRemoteIP; }
            // Parsed by IPAddress.Parse at each Connect.
            set { _strRemoteIP = value; }
        }
        /// <summary>
        /// 設定接收資料 socket 的逾時時間 (ms) (client/server mode，default 3000 ms)
        /// </summary>
        public int ReceiveTimeout
        {
            // Write-only, in milliseconds, and applied to every Poll call of the receive thread.
            set { _iReceiveTimeOutinSecond = value; }
        }
        /// <summary>
        /// 取得是否已連線 (client/server mode)
        /// </summary>
        public bool IsConnect
        {
            get { 
                // Returns false before the first Connect has created a socket; after that, returns
                // the connected flag.
                if(_MySocket==null)
                    return false;
                
                return _bIsConnected; 
                }
        }
        /// <summary>
        /// 取得內部的 socket 物件
        /// </summary>
        public Socket InnerSocket
        {
            // Null before the first Connect, and replaced by each later connect attempt.
            get { return _MySocket; }
        }
        /// <summary>
        /// 把 ASCII 資料轉為 string
        /// </summary>
        /// <param name="byteData"></param>
        /// <returns></returns>
        public static string ConvertAsciiByteToString(byte [] byteData)
        {
            // Decodes the whole array and pairs with SendStringASCII.
            String uniString =Encoding.ASCII.GetString(byteData, 0, byteData.Length);

            return uniString;
        }
        /// <summary>
        /// 把 Unicode 資料轉為 string
        /// </summary>
        /// <param name="byteData"></param>
        /// <returns></returns>
        public static string ConvertUnicodeByteToString(byte[] byteData)
        {
            // Decodes the whole array as UTF-16 little-endian and pairs with SendStringUnicode.
            String uniString = Encoding.Unicode.GetString(byteData, 0, byteData.Length);

            return uniString;
        }
        /// <summary>
        /// 把 UTF8 資料轉為 string
        /// </summary>
        /// <param name="byteData"></param>
        /// <returns></returns>
        public static string ConvertUTF8ByteToString(byte[] byteData)
        {
            // Decodes the whole array as UTF-8.
            String uniString = Encoding.UTF8.GetString(byteData, 0, byteData.Length);

            return uniString;
        }
    }
}
