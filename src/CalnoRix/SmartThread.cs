/*
 * Runs a caller-supplied worker callback over and over on a background thread, and runs UI work,
 * progress and a final ending callback on the thread of the Control created in the constructor,
 * through Control.Invoke. Start creates a new thread that runs _thread_func. Each pass of that
 * loop raises dwCallCount, may call the UI callback, then calls the worker callback, and either
 * callback can end the loop by setting bEnd on the shared ThreadArgs. End sets _bEnd and waits on
 * _threadSynchronizer, which the loop signals when it leaves through the stop flag or an exception
 * path. Suspend, Resume and Priority act on the live Thread and keep _state in step, so they
 * depend on Start having been called.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;
namespace CalnoRix
{
    public class SmartThread:System.ComponentModel.Component
    {
        /// <summary>
        /// Native Windows CE thread calls from coredll.dll. They take a raw thread handle, which
        /// GetThreadHandle supplies.
        /// </summary>
        [DllImport("coredll.dll",EntryPoint="SuspendThread",SetLastError=true)]
        extern static private uint SuspendThread(IntPtr hThread);

        [DllImport("coredll.dll",EntryPoint="ResumeThread",SetLastError=true)]
        extern static private uint ResumeThread(IntPtr hThread);

        [DllImport("coredll.dll",EntryPoint="CeGetThreadPriority",SetLastError=true)]
        extern static private int CeGetThreadPriority(IntPtr hThread);

        [DllImport("coredll.dll",EntryPoint="CeSetThreadPriority",SetLastError=true)]
        extern static private bool CeSetThreadPriority(IntPtr hThread,int dwpriority);

        /// <summary>
        /// Stopped holds before Start and after the loop exits. Running holds after Start or
        /// Resume. SuspendRequested holds only while the thread is being suspended, and Suspended
        /// holds after it returns.
        /// </summary>
        public enum ThreadState
        {
            Stopped=0,
            Running=1,
            SuspendRequested=2,
            Suspended=3,
        };
        private System.ComponentModel.IContainer components;
        private Thread _thread;
        /// <summary>
        /// Stop flag that the loop tests at the end of each pass. End sets it, and the loop sets it
        /// itself when a callback sets bEnd.
        /// </summary>
        private bool _bEnd;
        /// <summary>
        /// Invoke runs delegates on the thread that created this control, so constructing the
        /// component on the UI thread is what puts the callbacks there.
        /// </summary>
        private Control _ctlOwner;
        private UIThreadHandler _uiThreadFunction;
        private ThreadHandler _threadFunction;
        private EndingHandler _onEnding;
        private bool _bWorkerReportsProgress;
        /// <summary>
        /// Each SmartThread instance has its own event. Start resets it, the loop's exit
        /// paths Set it, and _End waits on it.
        /// </summary>
        private AutoResetEvent _threadSynchronizer = new AutoResetEvent(false);
        private ThreadState _state;



        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                _End();
                _ctlOwner.Dispose();
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        public SmartThread()
        {
            _ctlOwner = new Control();
            IntPtr hOwner = _ctlOwner.Handle;
            _state = ThreadState.Stopped;
            _bWorkerReportsProgress = false;
            InitializeComponent();
        }
        /// <summary>
        /// Designer constructor. It adds the component to the container, so disposing the container
        /// also disposes the component.
        /// </summary>
        public SmartThread( IContainer container )
        {
            _ctlOwner = new Control();
            IntPtr hOwner = _ctlOwner.Handle;
            _state = ThreadState.Stopped;
            _bWorkerReportsProgress = false;
            container.Add(this);
            InitializeComponent();
        }

        public delegate void UIThreadHandler(ThreadArgs args);
        public delegate void ThreadHandler(ThreadArgs args);
        public delegate void EndingHandler( ThreadArgs args );
        

        /// <summary>
        /// 因為若不是「UI 執行緒建立的控制項」，在 Pocket PC 上會發生錯誤(這點和 .NET Framework 不一樣)，
        /// 所以需要使用此事件
        /// </summary>
        public event UIThreadHandler UIThreadFunction
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _uiThreadFunction += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _uiThreadFunction -= value; }
        }
        /// <summary>
        /// 此事件為工作執行緒執行的函式
        /// </summary>
        public event ThreadHandler ThreadFunction
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _threadFunction += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _threadFunction -= value; }
        }
        /// <summary>
        /// 此事件為結束程序(停止執行緒前)會執行的函式
        /// </summary>
        public event EndingHandler OnEnding
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onEnding += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onEnding -= value; }
        }
        /// <summary>
        /// 工作執行緒是否回報執行進度，若有需要，請設為 true
        /// </summary>
        public bool WorkerReportsProgress
        {
            get { return _bWorkerReportsProgress;  }
            set { _bWorkerReportsProgress = value; }
        }
        /// <summary>
        /// 回報工作執行緒的執行進度
        /// </summary>
        /// <param name="iProgress">回報的執行進度值</param>
        public void ReportProgress(int iProgress)
        {
            // Builds a fresh ThreadArgs with dwCallCount 0. Invoke blocks the calling worker
            // thread until the UI callback returns. When WorkerReportsProgress is true the loop no
            // longer calls the UI callback itself, so this is the only route to it.
            ThreadArgs e = new ThreadArgs();
            e.bEnd = false;
            e.dwCallCount = 0;
            e.iProgressPercentage = iProgress;
            if (_uiThreadFunction != null)
                _ctlOwner.Invoke(_uiThreadFunction, new object[] { e });
        }

        public ThreadState State {get{return _state;}}
        private void _thread_func()
        {
            // One ThreadArgs is reused for every pass, so values that a callback writes into it
            // are still there on the next pass and in OnEnding.
            ThreadArgs e = new ThreadArgs();
            e.bEnd = false;
            e.dwCallCount = 0;
            try
            {
                do
                {
                    // Counting starts at 1 on the first pass, so the third pass sees dwCallCount
                    // 3.
                    e.dwCallCount++;

                    // With progress reporting off, the UI callback runs once per pass before the
                    // worker callback, and the loop waits for it through Invoke.
                    if (_bWorkerReportsProgress == false)
                    {
                        if (_uiThreadFunction != null)
                        {
                            _ctlOwner.Invoke(_uiThreadFunction, new object[] { e });
                            if (e.bEnd == true)
                            {
                                // A callback asked to stop. The loop marks itself stopped, runs
                                // OnEnding on the UI thread and returns from the thread straight
                                // away.
                                _bEnd = true;
                                _state = ThreadState.Stopped;
                                if (_onEnding != null)
                                    _ctlOwner.Invoke(_onEnding, new object[] { e });
                                _threadSynchronizer.Set();
                                return;
                            }
                        }
                    }

                    if (_threadFunction != null)
                    {
                        _threadFunction(e);
                        if (e.bEnd == true)
                        {
                            _bEnd = true;
                            _state = ThreadState.Stopped;
                            if (_onEnding != null)
                                _ctlOwner.Invoke(_onEnding, new object[] { e });
                            _threadSynchronizer.Set();
                            return;
                        }
                    }
                } while (_bEnd == false);

                // Reached after End set _bEnd. Set releases the waiting _End after OnEnding runs.
                _state = ThreadState.Stopped;
                if (_onEnding != null)
                    _ctlOwner.Invoke(_onEnding, new object[] { e });
                _threadSynchronizer.Set(); 
            }
            catch (System.Exception )
            {
                // Any exception, a TimeoutException too, ends the thread the same way a normal stop
                // does: it signals the event, marks the state Stopped and runs OnEnding.
                _threadSynchronizer.Set();
                _state = ThreadState.Stopped;
                if (_onEnding != null)
                    _ctlOwner.Invoke(_onEnding, new object[] { e });
            }
        }
        /// <summary>
        /// 開始執行緒
        /// </summary>
        public void Start()
        {
            // The stop flag is cleared and this instance's event reset before the new thread can
            // signal it. Each call creates a new Thread.
            _bEnd = false;
            _threadSynchronizer.Reset();
            _thread = new Thread(new ThreadStart(_thread_func));
            _state = ThreadState.Running;
            _thread.Start();
        }
        private bool _WaitForThread()
        {
            if (_ctlOwner.InvokeRequired)
                return _threadSynchronizer.WaitOne(100000, true);
            int start = Environment.TickCount;
            while (Environment.TickCount - start < 100000)
            {
                if (_threadSynchronizer.WaitOne(10, true))
                    return true;
                Application.DoEvents();
            }
            return false;
        }
        private void _End()
        {
            // Returns at once when the thread was never started or has already stopped.
            if (_thread == null)
                return;
            if (this._state == ThreadState.Stopped)
                return;
            // The loop sees this flag only at the end of its current pass, so a long worker
            // callback delays the stop.
            _bEnd = true;
            try
            {
                // Waits up to 100000 ms (100 s) for the loop's signal. When the signal arrives,
                // the flag is cleared again. On the UI thread, messages are processed while waiting.
                if (_WaitForThread())
                {
                    _bEnd = false;
                }
            }
            catch (System.Exception )
            {
                // If waiting throws, the thread is aborted.
                _thread.Abort();
                _bEnd = false;
            }
        }
        /// <summary>
        /// 結束執行緒
        /// </summary>
        public void End()
        {
            _End();
        }
        /// <summary>
        /// 用來取得執行緒 handle 的 helper function
        /// </summary>
        /// <param name="e">執行緒物件</param>
        /// <returns>執行緒 handle</returns>
        private static IntPtr GetThreadHandle( Thread e )
        {
            // Reads a nonpublic instance field of Thread through reflection and casts its value to
            // the native handle. GetField returns null when no such field exists, and the GetValue
            // call then throws.
            return (IntPtr)typeof( Thread ).GetField( "DONT_USE_InternalThread",  BindingFlags.Instance|BindingFlags.NonPublic).GetValue( e );
        }

        /// <summary>
        /// 暫時停止執行緒
        /// </summary>
        public void Suspend()
        {
            // Acts only from Running. The lock on this instance keeps Suspend and Resume calls
            // from overlapping. The desktop's Thread is suspended by itself: it has no CE handle.
            if (_state == ThreadState.Running)
            {
                _state = ThreadState.SuspendRequested;
                lock ( this )
                {
                    _thread.Suspend();
                }

                _state = ThreadState.Suspended;
            }
        }
        /// <summary>
        /// 繼續執行已停止執行的執行緒
        /// </summary>
        public void Resume()
        {
            // Acts only from Suspended, so a Resume without a prior Suspend does nothing.
            if (_state == ThreadState.Suspended)
            {
                lock (this)
                {
                    _thread.Resume();
                }
                _state = ThreadState.Running;
            }
        }

        /// <summary>
        /// 取得與設定執行緒的優先權，使用 System.Threading.ThreadPriority
        /// </summary>
        public ThreadPriority Priority
        {
            get
            {
                // Falls back to Normal when _thread is null, because the resulting exception is
                // caught, or when reading the property throws for any other reason.
                try
                {
                    return _thread.Priority;
                }
                catch (System.Exception )
                {
                    return ThreadPriority.Normal;
                }
            }
            set
            {
                // Ignored while Stopped, so a priority set before Start is not kept.
                if (_state != ThreadState.Stopped)
                    _thread.Priority = value;
            }
        }


    }
}
