/*
 * Creates a named system message queue, registers it for device notifications and, when both
 * handles are valid, starts a listener thread running ListenThread. Subscribers are kept in one
 * multicast DeviceChangedHandler, which AddDeviceChanged and RemoveDeviceChanged edit under the
 * instance lock. StopListening sets the stopping flag, unregisters the notifications, closes the
 * queue, then waits up to 100 seconds on the static threadExitedEvent, aborting the thread if the
 * wait throws. StopListening has no effect until Start has created a thread, because it returns at
 * once while listenerThread is null.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeviceNotifications
{
    partial class DeviceNotifier : IDisposable
    {
        public delegate void DeviceChangedHandler( bool bAttached, string strDeviceName );

        // Static initialization
        readonly static private AutoResetEvent threadExitedEvent = new AutoResetEvent(false);

        /// <summary>
        /// Passed by reference to CreateMsgQueue; Size must hold the marshaled size of this struct,
        /// which StartListening fills in before the call.
        /// </summary>
        struct MsgQueueOptions
        {
            public uint Size;
            public uint AccessFlags;
            public uint MaxMessages;
            public uint MaxMessageSize;
            public uint IsReadAccess;
        }

        /// <summary>
        /// Structs default to sequential layout, so the fields sit in declaration order and
        /// reordering them changes how marshaled bytes map onto them.
        /// </summary>
        struct DeviceBroadcastHeader
        {
            public Guid ClassGuid;
            public uint Size;
            public bool IsAttached;
            public int Reserved;
            public char FirstChar;
        }

        [DllImport("coredll.dll", EntryPoint = "RequestDeviceNotifications")]         private static extern IntPtr RequestDeviceNotifications( byte[] deviceClass, IntPtr queueHandle, bool all );
        [DllImport("coredll.dll", EntryPoint = "StopDeviceNotifications")]		private static extern bool	StopDeviceNotifications( IntPtr notificationHandle );
        [DllImport("coredll.dll", EntryPoint = "WaitForSingleObject")]		private static extern int	WaitForSingleObject( IntPtr hHandle, int dwMilliseconds );
        [DllImport("coredll.dll", EntryPoint = "CreateMsgQueue")]		private static extern IntPtr CreateMsgQueue( string name, ref MsgQueueOptions options );
        /// <summary>
        /// Unsafe because it reads straight into a caller-supplied byte pointer; bytesRead and
        /// flags are written back by reference.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "ReadMsgQueue")]		private unsafe static extern bool	ReadMsgQueue( IntPtr queueHandle, byte* buffer, uint bufferSize, ref uint bytesRead, uint timeout, ref uint flags );
        [DllImport("coredll.dll", EntryPoint = "CloseMsgQueue")]		private static extern bool	CloseMsgQueue( IntPtr queueHandle );
        
        private IntPtr queueHandle;
        private IntPtr notificationHandle;
        private bool disposed;
        private Thread listenerThread;
        private bool stopping;
        private Control invokeControl;
        private DeviceChangedHandler deviceChanged;
        private string deviceName;
        private bool attached;

        public DeviceNotifier()
        {
            queueHandle = IntPtr.Zero;
            notificationHandle = IntPtr.Zero;
            // The control is created on the constructing thread, before Initialize runs with this
            // instance.
            invokeControl = new Control();
            Initialize( this );
        }

        ~DeviceNotifier()
        {
            // The finalizer goes through Dispose, so the same disposed flag guards against a
            // second shutdown.
            this.Dispose();
        }

        public void Dispose()
        {
            // Repeated calls do nothing once disposed is set; SuppressFinalize keeps the finalizer
            // from running Shutdown again after an explicit Dispose.
            if ( !this.disposed )
            {
                this.Shutdown();
                this.disposed = true;
                GC.SuppressFinalize( this );
            }
        }

        // ------------------------------------------------------------------------------------------------------
        // Public
        // ------------------------------------------------------------------------------------------------------

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddDeviceChanged( DeviceChangedHandler value )
        {
            // Synchronized locks on this instance; Delegate.Combine with a null list returns value
            // alone, so the first subscriber needs no special case.
            this.deviceChanged = (DeviceChangedHandler) Delegate.Combine( this.deviceChanged, value );
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveDeviceChanged( DeviceChangedHandler value )
        {
            // Removing a handler that was never added leaves the list unchanged; removing the last
            // one sets it back to null.
            this.deviceChanged -= value;
        }

        // ------------------------------------------------------------------------------------------------------

        public void Start()
        {
            this.StartListening();
        }

        private void StartListening()
        {
            MsgQueueOptions structure = new MsgQueueOptions();

            // The flag is cleared and the event reset before the queue exists, so a restart does
            // not see the stop request or signal left by the previous run.
            this.stopping = false;

            DeviceNotifier.threadExitedEvent.Reset();

            structure.Size = (uint) Marshal.SizeOf(structure);
            structure.AccessFlags = 1;
            // Example: 0x20 messages of at most 0x200 bytes gives a queue of 32 messages, each up
            // to 512 bytes.
            structure.MaxMessages = 0x20;
            structure.MaxMessageSize = 0x200;
            structure.IsReadAccess = 1;

            this.queueHandle = CreateMsgQueue( "CalnoRix_DeviceNotifications", ref structure );
            this.notificationHandle = RequestDeviceNotifications( null, this.queueHandle, true );

            // If either handle is zero, no new thread is started and nothing reports the failure
            // to the caller.
            if ( this.queueHandle == IntPtr.Zero || this.notificationHandle == IntPtr.Zero )
            {
                if ( this.queueHandle != IntPtr.Zero )
                {
                    CloseMsgQueue( this.queueHandle );
                    this.queueHandle = IntPtr.Zero;
                }
                return;
            }

            this.listenerThread = new Thread( new ThreadStart( this.ListenThread ) );
            this.listenerThread.Start();
        }

        public void Shutdown()
        {
            this.StopListening();
        }

        public void StopListening()
        {
            if ( this.listenerThread == null )
            {
                return;
            }

            this.stopping = true;

            if ( this.notificationHandle != IntPtr.Zero )
            {
                StopDeviceNotifications( this.notificationHandle );
            }

            // The handles are not reset to zero here; StartListening overwrites them on the next
            // start.
            if ( this.queueHandle != IntPtr.Zero )
            {
                CloseMsgQueue( this.queueHandle );
            }

            try
            {
                // Waits up to 100000 ms, leaving the synchronization context first; stopping is
                // cleared only when the event is signaled, so a timeout leaves it true.
                if ( DeviceNotifier.threadExitedEvent.WaitOne( 100000, true ) )
                {
                    this.stopping = false;
                }
            }
            catch ( Exception )
            {
                // Reached only when the wait throws; the thread is then aborted instead of
                // awaited.
                this.listenerThread.Abort();
                this.stopping = false;
            }

            this.listenerThread = null;
        }

        // ------------------------------------------------------------------------------------------------------
        // static Helper
        // ------------------------------------------------------------------------------------------------------

        internal static Boolean CanContinue() { return true; }
        /// <summary>
        /// Returns false regardless of state, just as CanContinue above always returns true.
        /// </summary>
        internal static Boolean IsShutdown() { return false; }
        /// <summary>
        /// NoInlining keeps each wrapper a separate call; each one casts its Object arguments, so
        /// passing the wrong type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object CombineDelegates( Object first, Object second ) { return Delegate.Combine( (Delegate) first, (Delegate) second ); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean WaitForSignal( Object waitHandle, Int32 milliseconds, Boolean exitContext ) { return ( (WaitHandle) waitHandle ).WaitOne( milliseconds, exitContext ); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepThread( Int32 milliseconds ) { Thread.Sleep( milliseconds ); }
        /// <summary>
        /// Uses the string == operator, so equal contents match and two nulls also match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean AreStringsEqual( Object first, Object second ) { return (String) first == (String) second; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean SignalEvent( Object waitHandle ) { return ( (EventWaitHandle) waitHandle ).Set(); }
    }
}
