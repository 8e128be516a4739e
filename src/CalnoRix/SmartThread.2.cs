/*
 * Runs a repeating work loop on a background thread and marshals some callbacks to the thread that
 * owns a Windows Forms control. Start creates that control if needed. ThreadWork then repeatedly
 * calls UIThreadFunction on the control's thread (unless WorkerReportsProgress is set) and
 * ThreadFunction on the worker. Both share one ThreadArgs whose bEnd flag ends the loop. End and
 * Dispose stop it through the shared m_bStop flag; every exit path invokes OnEnding and signals
 * m_event, which WaitForThread waits on. Suspend and Resume call native thread functions and
 * record the result in m_state.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;

namespace CalnoRix
{
    public class SmartThread : System.ComponentModel.Component
    {
        /// <summary>
        /// Created anew on every Start and left non-null after the loop ends, so CloseThread uses
        /// m_state, not this reference, to tell whether work is running.
        /// </summary>
        private Thread m_Thread;
        /// <summary>
        /// Set by CloseThread from another thread and checked once per iteration, so a stop takes
        /// effect only after the current handlers return.
        /// </summary>
        private bool m_bStop;
        /// <summary>
        /// Invoke target: UIThreadFunction and OnEnding run on the thread that created its handle.
        /// </summary>
        private System.Windows.Forms.Control m_parent;
        /// <summary>
        /// Signalled by the worker as it leaves the loop; Start resets it so a signal from an
        /// earlier run cannot satisfy a new wait.
        /// </summary>
        private AutoResetEvent m_event = new AutoResetEvent(false);
        public enum ThreadState : int
        {
            Stopped = 0,
            Running = 1,
            SuspendRequested = 2,
            Suspended = 3,
        }
        public delegate void UIThreadHandler(ThreadArgs args);
        public delegate void ThreadHandler(ThreadArgs args);
        public delegate void EndingHandler(ThreadArgs args);

        public event UIThreadHandler UIThreadFunction;
        public event ThreadHandler ThreadFunction;
        public event EndingHandler OnEnding;

        /// <summary>
        /// When true, the loop skips UIThreadFunction and UI updates come only through
        /// ReportProgress.
        /// </summary>
        private bool m_WorkerReportsProgress = false;
        public bool WorkerReportsProgress
        {
            set
            {
                m_WorkerReportsProgress = value;
            }
            get
            {
                return m_WorkerReportsProgress;
            }
        }
        /// <summary>
        /// Calls UIThreadFunction synchronously on the control's thread with a fresh ThreadArgs
        /// whose dwCallCount is 0, so a bEnd set by the handler here is discarded; m_parent exists
        /// only after Start.
        /// </summary>
        public void ReportProgress(int iProgress)
        {
            ThreadArgs e = new ThreadArgs();
            Object[] args = new Object[1];
            args[0] = (Object)e;
            e.bEnd = false;
            e.dwCallCount = 0;
            e.iProgressPercentage = iProgress;
            if (UIThreadFunction != null)
            {
                m_parent.Invoke(UIThreadFunction, args);
            }
        }
        public ThreadState State
        {
            get { return m_state; }
        }
        private ThreadState m_state = ThreadState.Stopped;

        private void ThreadWork()
        {
            // One instance is reused for every iteration and handler, so values a handler stores
            // persist into later calls; dwCallCount is 1 on the first pass.
            ThreadArgs e = new ThreadArgs();//predefine	
            e.bEnd = false;
            e.dwCallCount = 0;
            try
            {
                while (true)
                {
                    e.dwCallCount++;
                    if (!m_WorkerReportsProgress)
                    {
                        if (UIThreadFunction != null)
                        {
                            Object[] args = new Object[1];
                            args[0] = (Object)e;
                            // Invoke blocks the worker until the handler returns on the control's
                            // thread, so whoever waits for the worker on that thread must keep
                            // pumping messages.
                            m_parent.Invoke(UIThreadFunction, args);
                            if (e.bEnd == true)
                            {
                                m_bStop = true;
                                m_state = ThreadState.Stopped;
                                if (OnEnding != null)
                                {
                                    Object[] args2 = new Object[1];
                                    args2[0] = (Object)e;
                                    m_parent.Invoke(OnEnding, args2);
                                }
                                m_event.Set();
                                break;
                            }
                        }
                    }
                    if (ThreadFunction != null)
                    {
                        ThreadFunction?.Invoke(e);
                        if (e.bEnd == true)
                        {
                            m_bStop = true;
                            m_state = ThreadState.Stopped;
                            if (OnEnding != null)
                            {
                                Object[] args2 = new Object[1];
                                args2[0] = (Object)e;
                                m_parent.Invoke(OnEnding, args2);
                            }
                            m_event.Set();
                            break;
                        }
                    }
                    // Checked after both handlers, so a stop requested mid-iteration still lets
                    // that iteration finish.
                    if (m_bStop == true)
                    {
                        // Unlike the bEnd paths, the event is set here before OnEnding is invoked.
                        m_event.Set();
                        m_state = ThreadState.Stopped;
                        if (OnEnding != null)
                        {
                            Object[] args2 = new Object[1];
                            args2[0] = (Object)e;
                            m_parent.Invoke(OnEnding, args2);
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any handler ends the loop like a stop, and OnEnding still
                // receives the shared args.
                m_event.Set();
                m_state = ThreadState.Stopped;
                if (OnEnding != null)
                {
                    Object[] args2 = new Object[1];
                    args2[0] = (Object)e;
                    m_parent.Invoke(OnEnding, args2);
                }
            }
        }
        public void Start()
        {
            m_bStop = false;
            m_event.Reset();
            if (m_parent == null)
            {
                // Reading Handle forces the window handle to be created on the thread calling
                // Start, making it the target of later Invoke calls.
                m_parent = new System.Windows.Forms.Control();
                IntPtr hParent = m_parent.Handle;
            }
            m_Thread = new Thread(ThreadWork);
            m_state = ThreadState.Running;
            m_Thread.Start();
        }
        /// <summary>
        /// From a thread other than the control's, this blocks up to 100000 ms. On the control's
        /// own thread it waits in 10 ms slices (about 10000 over the limit) and calls DoEvents
        /// between them, so the worker's pending Invoke calls can run instead of both threads
        /// waiting on each other.
        /// </summary>
        private bool WaitForThread()
        {
            if (m_parent.InvokeRequired)
                return m_event.WaitOne(100000, true);
            int start = Environment.TickCount;
            while (Environment.TickCount - start < 100000)
            {
                if (m_event.WaitOne(10, true))
                    return true;
                System.Windows.Forms.Application.DoEvents();
            }
            return false;
        }
        /// <summary>
        /// Returns at once if never started or already stopped; otherwise requests a stop and
        /// clears m_bStop only when the wait succeeds. On timeout m_bStop stays true; if waiting
        /// throws, the thread is aborted.
        /// </summary>
        private void CloseThread()
        {
            if (m_Thread == null)
                return;
            if (m_state == ThreadState.Stopped)
                return;
            m_bStop = true;
            try
            {
                if (WaitForThread())
                {
                    m_bStop = false;

                    return;
                }

            }
            catch (Exception ex)
            {
                m_Thread.Abort();
                m_bStop = false;
            }
        }
        public void End()
        {
            CloseThread();
        }
        /// <summary>
        /// Reads Thread's private m_ThreadId field by reflection and casts it to IntPtr; GetValue
        /// throws if that field is not found.
        /// </summary>
        private static IntPtr GetThreadHandle(System.Threading.Thread thread)
        {
            return (IntPtr)typeof(System.Threading.Thread).GetField("m_ThreadId",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(thread);
        }
        /// <summary>
        /// Acts only from Running, passing through SuspendRequested while the native call runs
        /// under a lock on this instance, the same lock Resume takes.
        /// </summary>
        public void Suspend()
        {
            if (this.m_state == ThreadState.Running)
            {
                this.m_state = ThreadState.SuspendRequested;
                Monitor.Enter(this);
                try
                {
                    SuspendThread(GetThreadHandle(m_Thread));
                }
                finally
                {
                    Monitor.Exit(this);
                }
                this.m_state = ThreadState.Suspended;
            }
        }
        /// <summary>
        /// Does nothing unless State is Suspended, so a repeated call or a call before Suspend is
        /// ignored.
        /// </summary>
        public void Resume()
        {

            if (m_state == ThreadState.Suspended)
            {
                Monitor.Enter(this);
                try
                {
                    ResumeThread(GetThreadHandle(m_Thread));
                }
                finally
                {
                    Monitor.Exit(this);
                }
                m_state = ThreadState.Running;
            }
        }
        // The thread's priority.
        public System.Threading.ThreadPriority Priority
        {
            // Falls back to Normal when reading fails, for example before Start while m_Thread is
            // null.
            get
            {
                try
                {
                    return m_Thread.Priority;
                }
                catch (Exception ex)
                {
                    return ThreadPriority.Normal;
                }
            }
            set
            {
                // Ignored while stopped, so a priority set before Start is not kept.
                if (m_state != ThreadState.Stopped)
                {
                    m_Thread.Priority = value;
                }
            }
        }

        [DllImport("coredll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint SuspendThread(IntPtr hThread);
        [DllImport("coredll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint ResumeThread(IntPtr hThread);
        [DllImport("coredll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int CeGetThreadPriority(IntPtr hThread);
        [DllImport("coredll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool CeSetThreadPriority(IntPtr hThread, int priority);
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Stops the worker before disposing m_parent, since the worker may still be invoking
        /// through it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseThread();
                if (m_parent != null)
                    m_parent.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
