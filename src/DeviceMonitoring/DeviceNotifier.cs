/*
 * Listens on a background thread for Windows CE device attach and detach notifications and passes
 * a fixed set of device names to registered handlers. Start creates a message queue, registers it
 * with RequestDeviceNotifications for all device classes, and starts ListenThread only when both
 * handles are valid. The thread polls the queue, decodes each message into an attached flag and a
 * name, filters and de-duplicates it, and calls the handlers through invokeControl. Shutdown, also
 * reached from Dispose and the finalizer, sets stopRequested, releases both handles and waits on
 * threadExited for the thread to end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeviceMonitoring
{
	/// <summary>
	/// USB notification class.
	/// </summary>
	internal partial class DeviceNotifier : IDisposable
	{
		#region VARIABLES
		//---------------------------------------------------------------
		//---------------------------------------------------------------

		private IntPtr msgQueue;
		/// <summary>
		/// Handle from RequestDeviceNotifications; it stays zero until Start registers the queue.
		/// </summary>
		private IntPtr notificationHandle;
		private bool disposed;

		private Thread listenerThread;
		/// <summary>
		/// Checked by ListenThread at the end of every loop pass. StopListening sets it and clears
		/// it again once the thread has exited.
		/// </summary>
		private bool stopRequested;

		[DllImport("coredll.dll", EntryPoint = "RequestDeviceNotifications")]
		private static extern IntPtr RequestDeviceNotifications(byte[] deviceClass, IntPtr queueHandle, bool all);
		//---------------------------------------------------------------
		[DllImport("coredll.dll", EntryPoint = "StopDeviceNotifications")]
		private static extern bool StopDeviceNotifications(IntPtr notification);
		//---------------------------------------------------------------
		[DllImport("coredll.dll", EntryPoint = "WaitForSingleObject")]
		private static extern int WaitForSingleObject(IntPtr handle, int milliseconds);
		//---------------------------------------------------------------
		[DllImport("coredll.dll", EntryPoint = "CreateMsgQueue")]
		private static extern IntPtr CreateMsgQueue(string name, ref MsgQueueOptions options);
		
		//---------------------------------------------------------------
		[DllImport("coredll.dll", EntryPoint = "ReadMsgQueue")]
		private static extern unsafe bool ReadMsgQueue(IntPtr queueHandle, byte* buffer, uint bufferSize, ref uint bytesRead, uint timeout, ref uint flags);
		//---------------------------------------------------------------
		[DllImport("coredll.dll", EntryPoint = "CloseMsgQueue")]
		private static extern bool CloseMsgQueue(IntPtr queueHandle);




		/// <summary>
		/// DeviceStatus.
		/// </summary>
		private struct DeviceNotificationData
		{
			/// <summary>
			/// Overlaid on the start of each queue message by an unsafe pointer cast; only Attached
			/// is read from it.
			/// </summary>
			public Guid ClassGuid;
			public uint Flags;
			public bool Attached;   // DeviceConnected
			public int Code;
			public char DriveLetter;
		}
		//---------------------------------------------------------------
		//---------------------------------------------------------------
		private struct MsgQueueOptions
		{
			/// <summary>
			/// Size must hold the struct size in bytes; StartListening fills it with Marshal.SizeOf
			/// before creating the queue.
			/// </summary>
			public uint Size;
			public uint MsgFlags;
			public uint MaxMessages;
			public uint MaxMessageSize;
			public uint ReadAccess;
		}
		//---------------------------------------------------------------
		//---------------------------------------------------------------
		private Control invokeControl;
		//---------------------------------------------------------------
		private static AutoResetEvent threadExited = new AutoResetEvent(false);


		/// <summary>
		/// USB attached event type.
		/// </summary>
		/// <param name="bAttached"></param>
		/// <param name="strDeviceName"></param>
		public delegate void DeviceChangedHandler(bool bAttached, string strDeviceName);



		/// <summary>
		/// Multicast handler list. It is changed only through the synchronized Add and Remove
		/// methods, which lock on this instance; the listener thread reads it directly.
		/// </summary>
		private DeviceChangedHandler deviceChanged;
		//---------------------------------------------------------------
		//---------------------------------------------------------------
		private string lastDeviceName;
		//---------------------------------------------------------------
		private bool lastAttached;
		//---------------------------------------------------------------
		//---------------------------------------------------------------
		#endregion

		//---------------------------------------------------------------
		//---------------------------------------------------------------
		#region CONSTRUCTOR
		//---------------------------------------------------------------
		/// <summary>
		/// USBNotifier constructor.
		/// </summary>
		public DeviceNotifier()
		{
			msgQueue = IntPtr.Zero;
			notificationHandle = IntPtr.Zero;
		    
			// Control.Invoke runs handlers on the thread that owns this control's handle, so the
			// notifier should be constructed on the UI thread.
			invokeControl = new Control();
		}
		//---------------------------------------------------------------
		/// <summary>
		/// Destructor.
		/// </summary>
		~DeviceNotifier()
		{
			// The finalizer runs the same shutdown path as Dispose, including the wait for the
			// listener thread.
			Dispose();
		}
		//---------------------------------------------------------------
		/// <summary>
		/// Disposer.
		/// </summary>
		public void Dispose()
		{
			// The disposed flag makes every call after the first do nothing.
			if (!disposed)
			{
				Shutdown();
				disposed = true;
				GC.SuppressFinalize(this);
			}
		}
		//---------------------------------------------------------------
		//---------------------------------------------------------------
		#endregion

		#region EVENT

		/// <summary>
		/// Adds a USB attached handler.
		/// </summary>
		//**************************************************************
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void AddDeviceChanged(DeviceChangedHandler handler)
		{
			// Combining with a null list returns the handler itself; removing a handler that is
			// absent leaves the list unchanged.
			deviceChanged = (DeviceChangedHandler)Delegate.Combine( deviceChanged, handler );
		}
		//**************************************************************
		/// <summary>
		/// Removes a USB attached handler.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void RemoveDeviceChanged(DeviceChangedHandler handler)
		{
			deviceChanged = (DeviceChangedHandler)Delegate.Remove( deviceChanged, handler );
		}
		//**************************************************************
		

		#endregion


		#region METHOD
		//---------------------------------------------------------------
		//---------------------------------------------------------------

		/// <summary>
		/// Enables USB notification .
		/// </summary>
		public void Start()
		{
			StartListening();
		}
		//---------------------------------------------------------------
		private void StartListening()
		{
			// threadExited is reset first, so a signal left from an earlier run cannot satisfy the
			// next StopListening wait. The event is static and shared by every DeviceNotifier
			// instance.
			stopRequested = false;
			threadExited.Reset();
			
			
			MsgQueueOptions options = new MsgQueueOptions();
			
			//----
			options.Size = (uint)Marshal.SizeOf(options);
			// Up to 32 messages of at most 512 bytes each; ReadAccess 1 opens this handle for
			// reading.
			options.MsgFlags = 1;
			options.MaxMessages = 32;
			options.MaxMessageSize = 512;
			options.ReadAccess = 1;
			//----
			msgQueue = CreateMsgQueue(Licensing.ProtectedAssembly.DecodeString(8300), ref options);
			//----
			notificationHandle = RequestDeviceNotifications(null, msgQueue, true);
			

			

			// A null device class with all set to true requests every device class, including
			// devices already present. The thread starts only when both calls succeeded; otherwise
			// listenerThread stays null and StopListening returns at once.
			if (msgQueue != IntPtr.Zero && notificationHandle != IntPtr.Zero)
			{
				listenerThread = new Thread(ListenThread);
				listenerThread.Start();
			}
			else if (msgQueue != IntPtr.Zero)
			{
				CloseMsgQueue(msgQueue);
				msgQueue = IntPtr.Zero;
			}
		}
		//---------------------------------------------------------------
		/// <summary>
		/// Disables USB notification.
		/// </summary>
		public void Shutdown()
		{
			StopListening();
		}
		//---------------------------------------------------------------
		public void StopListening()
		{
			// Nothing was started, so there is nothing to stop.
			if (listenerThread == null) return;

			// The flag is set before the handles are released, so the thread leaves its loop once
			// its current wait or read returns.
			stopRequested = true;

			//----
			if (notificationHandle != IntPtr.Zero)
			{
				StopDeviceNotifications(notificationHandle);
			}
			//----
			if (msgQueue != IntPtr.Zero)
			{
				CloseMsgQueue(msgQueue);
			}

			

			// Waits up to 100000 ms for ListenThread to signal. On success the flag is cleared and
			// the thread forgotten, so a later Start can run and a second stop (Dispose after
			// Shutdown) returns at once; on a timeout the method returns with stopRequested still true.
			try
			{
				if (threadExited.WaitOne(100000, true))
				{
					stopRequested = false;
					listenerThread = null;
					return;
				}
			}
			catch(Exception ex)
			{
				// Reached only if the wait itself throws; the thread is then aborted.
				listenerThread.Abort();
				stopRequested = false;
                ex.ToString();
            }
		}
		//---------------------------------------------------------------
		/// <summary>
		/// Thread funtion
		/// </summary>
		private unsafe void ListenThread()
		{
			try
			{
				// Reset so that the first matching message is always reported.
				lastDeviceName = "";
				lastAttached = false;

				do
				{
					// Waits at most 1000 ms on the queue handle, so stopRequested is checked at
					// least that often while idle.
					WaitResult waitResult = (WaitResult)WaitForSingleObject(msgQueue, 1000);

					

					//--------------------------------
					switch (waitResult)
					{
						//---------------
						// WAIT_OBJECT_0
						case WaitResult.Object0:
							DeviceNotificationData data;
							// 260-byte read buffer; the read below uses a zero timeout because the
							// wait has already reported data.
							UInt32 bufferSize	= 260;
							UInt32 bytesRead	= 0;
							UInt32 readFlags	= 0;
							byte[] buffer	= new byte[ (int) bufferSize ];
							//----
							fixed (byte* bufferPtr = buffer)
							{
								if( ReadMsgQueue(msgQueue, bufferPtr, bufferSize, ref bytesRead, 0, ref readFlags) )
								{
									// The name is a null-terminated UTF-16 string starting 28
									// bytes into the message, after the 16-byte class GUID and
									// three 4-byte fields.
									string deviceName = new string( (char*) (bufferPtr+28) );
									data =	*( (DeviceNotificationData*)bufferPtr );
									bool attached = data.Attached;
									
									// Names shorter than three characters are ignored; longer ones
									// are reported only if they equal one of six fixed strings.
									if( deviceName.Length >= 3 )
									{
										if(    deviceName == Licensing.ProtectedAssembly.DecodeString(8356)
											|| deviceName == Licensing.ProtectedAssembly.DecodeString(8374) 
											|| deviceName == Licensing.ProtectedAssembly.DecodeString(8390)
											|| deviceName == Licensing.ProtectedAssembly.DecodeString(4254)
											|| deviceName == Licensing.ProtectedAssembly.DecodeString(8412)
											|| deviceName == Licensing.ProtectedAssembly.DecodeString(8430) ) 
										{	
											// A message is reported only when its name or attached
											// state differs from the last one reported. A repeated
											// attach of the same device is dropped until some
											// other change has been reported.
											if(		lastDeviceName !=	deviceName  ||
												lastAttached	!= 		attached	)
											{
												lastDeviceName = deviceName;
												lastAttached = attached;
												
												if (deviceChanged != null)
												{
													// Invoke blocks this thread until the handlers have
													// returned on the owning thread; the array elements
													// map to bAttached and strDeviceName.
													invokeControl.Invoke((DeviceChangedHandler) deviceChanged, new object[]{ attached, deviceName });
												}
											}
										}
									}
								}
							}
							break;
						//---------------
						// WAIT_ABANDONNED_0
						case WaitResult.Abandoned:
							break;
						//---------------
						// WAIT_TIMEOUT
						case WaitResult.Timeout:
							// After a timeout the loop sleeps another 500 ms, so an idle pass
							// lasts about 1.5 s and a stop request can take that long to be seen.
							Thread.Sleep(500);
							break;
						//---------------
						// WAIT_FAIL
						case WaitResult.Failed:
							break;
					}
					//--------------------------------

				}
				while( !stopRequested );
				// Thread exit ... release ...
				
				threadExited.Set();
			}
			catch(Exception ex)
			{
				// Signals exit even on failure, so StopListening does not have to wait out its
				// full timeout.
				threadExited.Set();
                ex.ToString();
            }
		}

		#endregion
		//---------------------------------------------------------------
		//---------------------------------------------------------------
	}

}
