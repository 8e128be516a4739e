/*
 * A picture box that sizes itself and its parent form to a fixed LCD resolution and orientation,
 * hides the HHTaskBar window when the screen is full, and shows the taskbar again when the last
 * instance is disposed. Show switches between the main form (index 0) and one list of child forms
 * or SmartInnerForm panels, depending on which AddChildForm overload was called last. While
 * switching, it hides the outgoing controls, pumps pending WM_PAINT messages, brings the new
 * screen forward and then restores its controls. Dialog helpers create forms by type and either
 * centre them or place them at given coordinates. Taps on the four corners in clockwise order
 * raise OnSpecialFunctionClick.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Diagnostics;

namespace CalnoRix
{
	// SmartForm 컨트롤
	public class SmartForm: PictureBox, ISupportInitialize
	{
		/// <summary>
		/// Receives the index that was passed to Show: 0 for the main form, n for child n-1.
		/// </summary>
		public delegate void EventFormChange(int iFormIndex);

		/// <summary>
		/// Declared with sequential layout so it can be passed by reference to
		/// ChangeDisplaySettingsEx. Its Size field must hold the marshalled size, which MouseCursor
		/// fills from Marshal.SizeOf.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct DeviceMode
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string DeviceName;
			public short SpecVersion;
			public short DriverVersion;
			public short Size;
			public short DriverExtra;
			public uint Fields;
			public short Orientation;
			public short PaperSize;
			public short PaperLength;
			public short PaperWidth;
			public short Scale;
			public short Copies;
			public short DefaultSource;
			public short PrintQuality;
			public short Color;
			public short Duplex;
			public short YResolution;
			public short TTOption;
			public short Collate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string FormName;
			public short LogPixels;
			public uint BitsPerPel;
			public uint PelsWidth;
			public uint PelsHeight;
			public uint DisplayFlags;
			public uint DisplayFrequency;
			public uint IcmMethod;
		}

		/// <summary>
		/// Mirrors the native message record, with the point split into two ints. PeekMessage,
		/// GetMessage and DispatchMessage all fill or read it.
		/// </summary>
		internal struct NativeMessage
		{
			public IntPtr Hwnd;
			public int Message;
			public IntPtr WParam;
			public IntPtr LParam;
			public int Time;
			public int PointX;
			public int PointY;
		}

		// SmartForm 실행 모드 ( 개발/실행 )
		public enum RUNMODE
		{
			DEVELOPER,RUNTIME
		}
		// LCD 해상도 종류
		public enum LCDRESOLUTION
		{
			/// <summary>
			/// The five named values, 0 to 4, are row indexes into lcdSizes. CUSTOMIZING (30) is
			/// never used as an index, because ApplyLcdSize returns before reading the table.
			/// </summary>
			LCD480X272,LCD640X480,LCD800X480,LCD800X600,LCD1024X768,CUSTOMIZING=30
		}
		// LCD 표시 방향 종류
		public enum LCDDIRECTIONS
		{
			HORIZONTAL,VERTICAL
		}
		// 마우스 커서 형태
		public enum OnOff
		{
			OFF,ON
		}

		private const int WM_PAINT = 15;

		[DllImport("coredll.dll")]
		private static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
		[DllImport("coredll.dll")]
		private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
		[DllImport("coredll.dll")]
		private static extern Int32 GetSystemMetrics(Int32 nIndex);
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DeviceMode lpDevMode, IntPtr hwnd, uint dwflags, IntPtr lParam);
		[DllImport("coredll.dll")]
		private static extern int GetCursorPos(ref Point lpPoint);
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern bool PeekMessage(out NativeMessage lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);
		[DllImport("coredll.dll", EntryPoint="GetMessageW", SetLastError=true)]
		private static extern bool GetMessage(out NativeMessage lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern bool TranslateMessage(out NativeMessage lpMsg);
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern bool DispatchMessage(ref NativeMessage lpMsg);

		/// <summary>
		/// Dispose and the finalizer read this counter and show the taskbar again only when it is
		/// zero.
		/// </summary>
		private static int instanceCount;
		/// <summary>
		/// Public and static, so one value applies to every instance. MouseCursor writes it into
		/// DeviceMode.Fields.
		/// </summary>
		public static uint DM_DISPLAYORIENTATION;
		/// <summary>
		/// A single message buffer shared by all instances. ProcessPaintMessages peeks into it and
		/// then reads into it.
		/// </summary>
		private static NativeMessage nativeMessage;

		private SmartForm.OnOff mouseCursor;
		private EventHandler touchVerified;
		private bool touchChecked;
		private bool taskBarChecked;
		private bool sizeApplied;
		/// <summary>
		/// Rows are indexed by LCDRESOLUTION. Column 0 is the width and column 1 the height in
		/// HORIZONTAL mode; VERTICAL mode swaps them.
		/// </summary>
		private readonly int[,] lcdSizes;
		private SmartForm.RUNMODE runMode;
		private SmartForm.LCDRESOLUTION lcdSize;
		/// <summary>
		/// Set when a CUSTOMIZING panel is added and cleared when a Form child is added. While set,
		/// ProcessPaintMessages drains every pending paint, and SetParentControlsState keeps smart
		/// controls enabled.
		/// </summary>
		private bool hasCustomChild;
		private List<Form> childForms;
		private List<SmartInnerForm> childPanels;
		private Form mainForm;
		/// <summary>
		/// Chooses which list Show, RestoreControls and ChildFormLocation use. Whichever
		/// AddChildForm overload ran last decides it, so mixing the two overloads leaves the
		/// earlier list unused by Show.
		/// </summary>
		private bool useChildForms;
		private bool hasChildren;
		/// <summary>
		/// 0 means the main form is showing; n means childForms or childPanels[n-1] is showing.
		/// </summary>
		private int currentIndex;
		/// <summary>
		/// Same screen as currentIndex but stored as a list index, with -1 for the main form.
		/// RestoreControls reads it.
		/// </summary>
		private int activeChildIndex;
		private bool centerLocation;
		private int screenWidth;
		private int screenHeight;
		private SmartForm.LCDDIRECTIONS lcdDirection;
		/// <summary>
		/// Inverse of SuspendLayoutInterval. When it is 0, controls are hidden and restored around
		/// every switch; any other value skips that work.
		/// </summary>
		private int suspendLayoutMode;
		/// <summary>
		/// Compared only against the value 3. Mode, MainForm, IsStandaloneForm and
		/// OnPaintBackground each branch on it.
		/// </summary>
		private Licensing.LicenseGuard.LoadResult licenseResult;
		private SmartForm.EventFormChange formChanged;
		/// <summary>
		/// Show enters this monitor, so switches from different threads run one at a time.
		/// </summary>
		private object showLock;
		private bool shown;
		/// <summary>
		/// Holds only the latest form opened by ShowDialog_NoneBlocking. Opening another replaces
		/// the reference, and CloseDialog_NoneBlocking closes only that latest one.
		/// </summary>
		private Form noneBlockingForm;
		private EventHandler specialFunctionClick;
		/// <summary>
		/// Counts progress through the corner taps: 0 means none yet, and 1 to 4 is the last corner
		/// reached in order.
		/// </summary>
		private int clickSequence;
		/// <summary>
		/// Side length in pixels of each corner square. Bounds are inclusive, so 0 makes each
		/// corner a single pixel.
		/// </summary>
		private int specialFunctionClickPointSize;

		// 마우스 커서 ON/OFF
		public SmartForm.OnOff MouseCursor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mouseCursor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.mouseCursor = value;
				// Builds a display-settings record that holds only its size, the Fields mask and
				// one of two fixed IcmMethod values chosen by ON/OFF.
				SmartForm.DeviceMode deviceMode = default(SmartForm.DeviceMode);
				deviceMode.Size = (short)Marshal.SizeOf(typeof(SmartForm.DeviceMode));
				deviceMode.Fields = SmartForm.DM_DISPLAYORIENTATION;
				if (this.mouseCursor == SmartForm.OnOff.OFF)
				{
					deviceMode.IcmMethod = 13175U;
				}
				else
				{
					deviceMode.IcmMethod = 30515U;
				}
				try
				{
					// Called with an empty device name and zero flags. The return code is ignored
					// and any exception is swallowed, so a failure leaves the field changed but
					// the display unchanged.
					SmartForm.ChangeDisplaySettingsEx(string.Empty, ref deviceMode, IntPtr.Zero, 0U, IntPtr.Zero);
				}
				catch (Exception ex)
				{
					ex.ToString();
				}
			}
		}
		// 부모 폼을 화면 중앙에 위치
		public bool CenterLocation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.centerLocation;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.centerLocation = value;
				if (this.Parent != null && this.centerLocation)
				{
					// Centres the parent on the screen. For example, screenWidth 800 with Width
					// 640 gives Left (800-640)/2 = 80. Nothing happens when there is no parent or
					// when the value is false.
					this.Parent.Left = (this.screenWidth - this.Width) / 2;
					this.Parent.Top = (this.screenHeight - this.Height) / 2;
				}
			}
		}
		public SmartForm.RUNMODE Mode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.runMode = value;
				try
				{
					// Passes the mode on to every SmartInnerForm sibling by numeric cast, which
					// works only if both RUNMODE enums order DEVELOPER and RUNTIME the same way. A
					// null Parent throws inside the try, so only the field changes.
					if (this.licenseResult != (Licensing.LicenseGuard.LoadResult)3)
					{
						for (int i = 0; i < this.Parent.Controls.Count; i++)
						{
							if (this.Parent.Controls[i] is SmartInnerForm)
							{
								((SmartInnerForm)this.Parent.Controls[i]).Mode = (SmartInnerForm.RUNMODE)value;
							}
						}
					}
				}
				catch (Exception ex)
				{
					ex.ToString();
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.runMode;
			}
		}
		// LCD 해상도
		public SmartForm.LCDRESOLUTION LCDSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.lcdSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Clearing both flags makes the next paint or resize re-run ApplyLcdSize and the
				// taskbar check with the new resolution.
				this.sizeApplied = false;
				this.taskBarChecked = false;
				this.Invalidate();
				this.lcdSize = value;
			}
		}

		// 렌더링 방향
		public SmartForm.LCDDIRECTIONS LCDDirection
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.lcdDirection;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.lcdDirection = value;
				this.sizeApplied = false;
				this.taskBarChecked = false;
				this.Invalidate();
			}
		}
		public int SuspendLayoutInterval
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The mapping is inverted and reduced to 0 or 1. Setting 5 stores mode 0 and reads
				// back as 1; setting 0 stores mode 1 and reads back as 0.
				if (this.suspendLayoutMode == 0)
				{
					return 1;
				}
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == 0)
				{
					this.suspendLayoutMode = 1;
				}
				else
				{
					this.suspendLayoutMode = 0;
				}
			}
		}
		// 화면 네 모서리를 순서대로 클릭한 경우 발생하는 Event
		public event EventHandler OnSpecialFunctionClick
		{
			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			add
			{
				this.specialFunctionClick += value;
			}
			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			remove
			{
				this.specialFunctionClick -= value;
			}
		}
		public int SpecialFunctionClickPointSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.specialFunctionClickPointSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.specialFunctionClickPointSize = value;
			}
		}
		public event SmartForm.EventFormChange OnEventFormChanged
		{
			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			add
			{
				this.formChanged += value;
			}
			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			remove
			{
				this.formChanged -= value;
			}
		}

		// 터치가 검증된 경우 발생하는 Event
		public event EventHandler OnTouchVerified
		{
			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			add
			{
				this.touchVerified += value;
			}
			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			remove
			{
				this.touchVerified -= value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BeginInit()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EndInit()
		{
		}

		// SmartForm의 메인폼 속성
		public Form MainForm
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mainForm;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.mainForm = value;
				// The visibility pass runs only when licenseResult is 3 and the hiding mode is
				// active (suspendLayoutMode 0). In every other case, only the field is set.
				if (this.licenseResult != (Licensing.LicenseGuard.LoadResult)3)
				{
					return;
				}
				if (this.suspendLayoutMode == 0 && this.mainForm != null)
				{
					foreach (Control control in this.mainForm.Controls)
					{
						Type type = control.GetType();
						if (typeof(SmartForm) == type)
						{
							continue;
						}
						// Non-smart controls start hidden. A smart control is hidden when
						// InitVisible is true and shown otherwise. A nested SmartForm is left
						// untouched.
						if (!this.IsSmartControl(type))
						{
							control.Visible = false;
						}
						else if (((SuspendLayoutInitial)control).InitVisible)
						{
							control.Visible = false;
						}
						else
						{
							control.Visible = true;
						}
					}
				}
			}
		}

		// SmartForm의 자식폼 목록 구하기 속성
		public List<Form> ChildForms
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.childForms;
			}
		}
		// SmartForm의 자식패널 목록 구하기 속성
		public List<SmartInnerForm> ChildPanels
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.childPanels;
			}
		}
		// SmartForm의 ChildForm을 추가하여 렌더링속도를 빠르게 처리하는 기능 처리 함수
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddChildForm(Form childForm)
		{
			// Switches Show to the Form list and places the child at the origin, hidden.
			this.useChildForms = true;
			this.childForms.Add(childForm);
			// Takes whatever MainForm holds at the time of the call, so MainForm should be set
			// before any children are added.
			childForm.Owner = this.mainForm;
			childForm.Top = 0;
			childForm.Left = 0;
			childForm.AutoScroll = false;
			childForm.Visible = false;
			this.hasChildren = true;
			this.hasCustomChild = false;
			// With the hiding mode off (nonzero), the child's controls keep their designer
			// visibility.
			if (this.suspendLayoutMode != 0)
			{
				return;
			}
			foreach (Control control in childForm.Controls)
			{
				Type type = control.GetType();
				if (typeof(SmartForm) == type)
				{
					continue;
				}
				if (!this.IsSmartControl(type))
				{
					control.Visible = false;
				}
				else if (((SuspendLayoutInitial)control).InitVisible)
				{
					control.Visible = false;
				}
				else
				{
					control.Visible = true;
				}
			}
		}
		// SmartForm의 ChildPanel을 추가하여 렌더링속도를 빠르게 처리하는 기능 처리 함수
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddChildForm(SmartInnerForm childForm)
		{
			// Switches Show to the panel list and sends the panel behind its siblings. Panels stay
			// visible until Show decides otherwise.
			this.useChildForms = false;
			this.childPanels.Add(childForm);
			childForm.Top = 0;
			childForm.Left = 0;
			childForm.AutoScroll = false;
			childForm.SendToBack();
			this.hasChildren = true;
			if (childForm.LCDSize == SmartInnerForm.LCDRESOLUTION.CUSTOMIZING)
			{
				this.hasCustomChild = true;
			}
			if (this.suspendLayoutMode == 0)
			{
				// Hides every control on the panel through its helper, so that Show can reveal
				// them after the panel is on top.
				childForm.InvokeHelpers("Visible_All_Controls", false);
			}
		}

		// 대기 중인 WM_PAINT 메시지를 처리함
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessPaintMessages()
		{
			// Invalidates the control so that a paint is queued, then drains the queue for this
			// window.
			base.Invalidate();
			// Peeks at paint messages without removing. GetMessage then takes only the paint off
			// the queue, so other messages stay queued for normal dispatch.
			while (SmartForm.PeekMessage(out SmartForm.nativeMessage, base.Handle, WM_PAINT, WM_PAINT, 0U))
			{
				if (!SmartForm.GetMessage(out SmartForm.nativeMessage, this.Handle, WM_PAINT, WM_PAINT))
				{
					continue;
				}
				if (SmartForm.nativeMessage.Message != WM_PAINT)
				{
					continue;
				}
				SmartForm.TranslateMessage(out SmartForm.nativeMessage);
				SmartForm.DispatchMessage(ref SmartForm.nativeMessage);
				// Without a CUSTOMIZING panel, one dispatched paint ends the loop. With one, the
				// loop continues until no message is pending.
				if (!this.hasCustomChild)
				{
					return;
				}
			}
		}
		// 지정한 타입의 Form을 Modal로 표시
		[MethodImpl(MethodImplOptions.NoInlining)]
		private DialogResult ShowDialogAt(Type formDialogClass, int iLeft, int iTop)
		{
			Form form = Activator.CreateInstance(formDialogClass) as Form;
			if (form == null)
			{
				// Returns None when the type is not a Form. Activator itself throws when the type
				// has no parameterless constructor.
				return DialogResult.None;
			}
			int left;
			int top;
			// Only the pair (-1, -1) means "centre". For example, screen 800x480 and form 400x200
			// give (200, 140). If only one value is -1, both values are used as given.
			if (iLeft == -1 && iTop == -1)
			{
				left = (this.screenWidth - form.Width) / 2;
				top = (this.screenHeight - form.Height) / 2;
			}
			else
			{
				left = iLeft;
				top = iTop;
			}
			form.Left = left;
			form.Top = top;
			DialogResult result = form.ShowDialog();
			form.Dispose();
			return result;
		}
		// 지정한 타입의 Form을 None-Blocking으로 표시
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowDialogNoneBlockingAt(Type formDialogClass, int iLeft, int iTop)
		{
			this.noneBlockingForm = null;
			// A type that is not a Form leaves noneBlockingForm null, so a later
			// CloseDialog_NoneBlocking does nothing.
			this.noneBlockingForm = Activator.CreateInstance(formDialogClass) as Form;
			if (this.noneBlockingForm == null)
			{
				return;
			}
			SmartForm.NoneBlockingDialog dialog = new SmartForm.NoneBlockingDialog(this.noneBlockingForm);
			int left;
			int top;
			if (iLeft == -1 && iTop == -1)
			{
				left = (this.screenWidth - this.noneBlockingForm.Width) / 2;
				top = (this.screenHeight - this.noneBlockingForm.Height) / 2;
			}
			else
			{
				left = iLeft;
				top = iTop;
			}
			this.noneBlockingForm.Left = left;
			this.noneBlockingForm.Top = top;
			// Disables the main form's window and shows the dialog modelessly, so this call
			// returns at once.
			dialog.ShowDialogNoneBlock(this.mainForm);
		}
		// Child폼들을 display하는 경우 사용하는 Show 함수( index : 0(main), 1이상(Child폼 순서) )
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Show(int index)
		{
			// The monitor is released on every exit, including when an exception is thrown
			// inside.
			Monitor.Enter(this.showLock);
			try
			{
			// Showing the index that is already current is ignored after the first Show. The very
			// first call always runs, even for index 0.
			if (this.shown && this.currentIndex == index)
			{
				return;
			}
			this.shown = true;
			if (this.useChildForms)
			{
				if (index == 0)
				{
					if (this.currentIndex != 0)
					{
						// Going back to the main form hides the current child and its controls
						// first. The main form itself is never hidden when a child is shown; the
						// child is only brought in front of it.
						this.childForms[this.currentIndex - 1].Visible = false;
						if (this.suspendLayoutMode == 0)
						{
							this.HideControls(this.childForms[this.currentIndex - 1].Controls);
						}
					}
					// The order here is: record the target, flush paints, show and raise the
					// target, flush again, then restore its controls.
					this.activeChildIndex = -1;
					this.ProcessPaintMessages();
					this.mainForm.Visible = true;
					this.mainForm.BringToFront();
					this.ProcessPaintMessages();
					this.RestoreControls();
				}
				else
				{
					// Before a child appears, the controls of the outgoing screen are hidden, so
					// they are not redrawn during the switch.
					if (this.currentIndex != 0)
					{
						if (this.suspendLayoutMode == 0)
						{
							this.HideControls(this.childForms[this.currentIndex - 1].Controls);
						}
					}
					else if (this.suspendLayoutMode == 0)
					{
						this.HideControls(this.mainForm.Controls);
					}
					this.activeChildIndex = index - 1;
					this.ProcessPaintMessages();
					this.childForms[index - 1].Visible = true;
					this.childForms[index - 1].BringToFront();
					this.ProcessPaintMessages();
					// The previous child is hidden only after the new one is on top and painted,
					// so the screen is never left empty between the two.
					if (this.currentIndex != 0)
					{
						this.childForms[this.currentIndex - 1].Visible = false;
					}
					this.RestoreControls();
				}
			}
			else
			{
				if (index == 0)
				{
					if (this.currentIndex != 0)
					{
						this.childPanels[this.currentIndex - 1].Visible = false;
						if (this.suspendLayoutMode == 0)
						{
							this.childPanels[this.currentIndex - 1].InvokeHelpers("Visible_All_Controls", false);
						}
					}
					this.activeChildIndex = -1;
					this.ProcessPaintMessages();
					this.mainForm.Visible = true;
					this.mainForm.BringToFront();
					this.ProcessPaintMessages();
					this.RestoreControls();
				}
				else
				{
					if (this.currentIndex != 0)
					{
						if (this.suspendLayoutMode == 0)
						{
							this.childPanels[this.currentIndex - 1].InvokeHelpers("Visible_All_Controls", false);
						}
					}
					else
					{
						// Leaving the main form for a panel hides the parent's ordinary controls.
						// This call does nothing unless the hiding mode is active.
						this.SetParentControlsState(false);
					}
					this.activeChildIndex = index - 1;
					this.ProcessPaintMessages();
					this.childPanels[index - 1].Visible = true;
					this.childPanels[index - 1].BringToFront();
					this.ProcessPaintMessages();
					if (this.currentIndex != 0)
					{
						this.childPanels[this.currentIndex - 1].Visible = false;
					}
					this.RestoreControls();
				}
			}
			// The index is stored and the event is raised while the lock is still held. A handler
			// on the same thread can call Show again because the monitor is re-entrant.
			this.currentIndex = index;
			if (this.formChanged != null)
			{
				this.formChanged(index);
			}
			}
			finally
			{
				Monitor.Exit(this.showLock);
			}
		}
		// 파라미터로 전달받은 타입이 Smart 컨트롤인지 체크
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsSmartControl(Type type)
		{
			// Matches exact types only, so subclasses of these controls count as non-smart. Every
			// type listed here must be castable to SuspendLayoutInitial, because callers cast to
			// it without checking.
			return typeof(SmartDraw) == type
				|| typeof(SmartButton) == type
				|| typeof(SmartLabel) == type
				|| typeof(SmartProgressBar) == type
				|| typeof(SmartUpDown) == type
				|| typeof(SmartCheckBox) == type
				|| typeof(SmartListBox) == type
				|| typeof(SmartGroupBox) == type
				|| typeof(SmartRadioButton) == type
				|| typeof(SmartSeparatorLine) == type
				|| typeof(SmartTrackBar) == type
				|| typeof(SmartComboBox) == type
				|| typeof(SmartMonthCalendar) == type
				|| typeof(SmartKeyPad) == type;
		}
		// 파라미터로 전달받은 컨트롤들의 Visible/Enabled 속성 설정
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HideControls(Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				Type type = control.GetType();
				if (typeof(SmartForm) == type)
				{
					continue;
				}
				// Despite its name, this pass shows and enables smart controls whose InitVisible
				// is false. Everything else, except a nested SmartForm, is hidden and disabled.
				if (!this.IsSmartControl(type))
				{
					control.Visible = false;
					control.Enabled = false;
					continue;
				}
				if (!((SuspendLayoutInitial)control).InitVisible)
				{
					control.Visible = true;
					control.Enabled = true;
					continue;
				}
				control.Visible = false;
				control.Enabled = false;
			}
		}
		// 부모 폼 컨트롤들의 Visible/Enabled 속성 설정
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetParentControlsState(bool visible)
		{
			// Does nothing unless the hiding mode is active (suspendLayoutMode 0).
			if (this.suspendLayoutMode != 0)
			{
				return;
			}
			foreach (Control control in this.Parent.Controls)
			{
				Type type = control.GetType();
				// Skips the menu, this control, the child panels and plain panels, so a switch
				// never hides the containers themselves.
				if (typeof(MainMenu) == type || typeof(SmartForm) == type || typeof(SmartInnerForm) == type || typeof(Panel) == type)
				{
					continue;
				}
				if (!this.IsSmartControl(type))
				{
					control.Visible = visible;
					control.Enabled = visible;
					continue;
				}
				// A smart control whose InitVisible is false is always shown. Other smart controls
				// follow the visible argument.
				if (!((SuspendLayoutInitial)control).InitVisible)
				{
					control.Visible = true;
				}
				else
				{
					control.Visible = visible;
				}
				// With a CUSTOMIZING panel, smart controls stay enabled even while hidden.
				if (this.hasCustomChild)
				{
					control.Enabled = true;
				}
				else
				{
					control.Enabled = visible;
				}
			}
		}
		// 현재 표시된 폼의 컨트롤들을 복원함
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RestoreControls()
		{
			if (this.suspendLayoutMode != 0)
			{
				return;
			}
			// For Form children, every control on the active form is made visible and enabled,
			// whatever its type or InitVisible value.
			if (this.useChildForms)
			{
				Control.ControlCollection controls;
				if (this.activeChildIndex == -1)
				{
					controls = this.mainForm.Controls;
				}
				else
				{
					controls = this.childForms[this.activeChildIndex].Controls;
				}
				foreach (Control control in controls)
				{
					control.Visible = true;
					control.Enabled = true;
				}
				return;
			}
			// For panels, either the active panel restores its own controls or, when the main form
			// is showing, the parent's controls are shown again.
			if (this.activeChildIndex != -1)
			{
				this.childPanels[this.activeChildIndex].InvokeHelpers("Visible_All_Controls", true);
				return;
			}
			this.SetParentControlsState(true);
		}
		// Child폼 위치를 조정하여 동일한 위치로 이동 설정한다.
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ChildFormLocation(int iLeft, int iTop)
		{
			// Moves only the list that useChildForms currently selects.
			if (this.useChildForms)
			{
				for (int i = 0; i < this.childForms.Count; i++)
				{
					this.childForms[i].Left = iLeft;
					this.childForms[i].Top = iTop;
				}
				return;
			}
			for (int i = 0; i < this.childPanels.Count; i++)
			{
				this.childPanels[i].Left = iLeft;
				this.childPanels[i].Top = iTop;
			}
		}
		// 소멸자
		[MethodImpl(MethodImplOptions.NoInlining)]
		~SmartForm()
		{
			this.childForms.Clear();
			this.childPanels.Clear();
			try
			{
				// The finalizer only restores the taskbar when the count is already zero; it never
				// changes the count itself.
				if (SmartForm.instanceCount == 0)
				{
					IntPtr intPtr = SmartForm.FindWindow("HHTaskBar", string.Empty);
					if (intPtr != IntPtr.Zero)
					{
						SmartForm.ShowWindow(intPtr, 1);
					}
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}

		// 화면 높이가 작업영역보다 크거나 같으면 작업표시줄을 숨김
		private void HideTaskBarIfFullScreen()
		{
			Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
			// The taskbar is hidden only when this control is at least as tall as the working
			// area. For example, a height of 480 with a working area of 454 hides it.
			if (workingArea.Height > this.Height)
			{
				return;
			}
			IntPtr intPtr = SmartForm.FindWindow("HHTaskBar", string.Empty);
			if (intPtr != IntPtr.Zero)
			{
				SmartForm.ShowWindow(intPtr, 0);
			}
		}

		// LCD 해상도와 방향에 맞게 크기를 설정
		private void ApplyLcdSize()
		{
			// Returns before indexing the table, so CUSTOMIZING never reads row 30.
			if (this.lcdSize == SmartForm.LCDRESOLUTION.CUSTOMIZING)
			{
				return;
			}
			if (this.lcdDirection == SmartForm.LCDDIRECTIONS.HORIZONTAL)
			{
				this.Width = this.lcdSizes[(int)this.lcdSize, 0];
				this.Height = this.lcdSizes[(int)this.lcdSize, 1];
			}
			else
			{
				// In VERTICAL mode the table's width becomes the height. For example, a row (800,
				// 480) gives Width 480 and Height 800.
				this.Height = this.lcdSizes[(int)this.lcdSize, 0];
				this.Width = this.lcdSizes[(int)this.lcdSize, 1];
			}
			// The parent form is resized to match only when it has no SmartInnerForm child, or
			// when licenseResult is 3.
			if (this.Parent != null && this.IsStandaloneForm())
			{
				this.Parent.Width = this.Width;
				this.Parent.Height = this.Height;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnResize(System.EventArgs eventg)
		{
			// Once a pass has disposed the parent's menu, the flag stays set and later resizes
			// return here at once. Setting LCDSize or LCDDirection clears the flag.
			if (this.taskBarChecked)
			{
				return;
			}
			this.taskBarChecked = true;
			try
			{
				this.HideTaskBarIfFullScreen();
				// With no parent, or a parent without a menu, the flag is cleared so that the next
				// resize tries again. A parent that is not a Form throws, and the catch also
				// clears the flag.
				if (this.Parent == null)
				{
					this.taskBarChecked = false;
				}
				else if (((Form)this.Parent).Menu != null)
				{
					((Form)this.Parent).Menu.Dispose();
				}
				else
				{
					this.taskBarChecked = false;
				}
				// In VERTICAL mode the parent form's scrolling is switched off.
				if (this.lcdDirection == SmartForm.LCDDIRECTIONS.VERTICAL && this.Parent != null)
				{
					((Form)this.Parent).AutoScroll = false;
				}
			}
			catch (Exception ex)
			{
				this.taskBarChecked = false;
				ex.ToString();
			}
			try
			{
				// CUSTOMIZING keeps the current size but still copies it to a standalone parent
				// form.
				this.ApplyLcdSize();
				if (this.lcdSize == SmartForm.LCDRESOLUTION.CUSTOMIZING && this.Parent != null && this.IsStandaloneForm())
				{
					this.Parent.Width = this.Width;
					this.Parent.Height = this.Height;
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override Control.ControlCollection CreateControlsInstance()
		{
			try
			{
				// Runs when the control collection is created. It pins this control to the origin
				// and makes the parent a borderless form without a control box.
				this.Top = 0;
				this.Left = 0;
				if (this.centerLocation && this.Parent != null)
				{
					this.Parent.Left = (this.screenWidth - this.Width) / 2;
					this.Parent.Top = (this.screenHeight - this.Height) / 2;
				}
				if (this.Parent != null)
				{
					Form parentForm = (Form)this.Parent;
					parentForm.ControlBox = false;
					parentForm.FormBorderStyle = FormBorderStyle.None;
					parentForm.AutoScroll = false;
				}
				// The touch check runs at most once per instance, and only when a handler is
				// already attached.
				if (!this.touchChecked)
				{
					this.touchChecked = true;
					if (this.touchVerified != null)
					{
						Point point = new Point();
						SmartForm.GetCursorPos(ref point);
						// Both coordinates must differ from the screen centre. For example, on an
						// 800x480 screen a cursor at (400, 100) matches X = 400, so no event is
						// raised.
						if (point.X != this.screenWidth / 2 && point.Y != this.screenHeight / 2)
						{
							this.touchVerified(null, EventArgs.Empty);
							Application.DoEvents();
						}
					}
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			return base.CreateControlsInstance();
		}

		// 배경 이미지 또는 배경색 출력
		private void DrawBackground(Graphics graphics)
		{
			try
			{
				// The image is drawn unscaled at the origin. If drawing throws, the background
				// colour is used instead.
				if (this.Image != null)
				{
					graphics.DrawImage(this.Image, 0, 0);
				}
				else
				{
					graphics.Clear(this.BackColor);
				}
			}
			catch (Exception ex)
			{
				graphics.Clear(this.BackColor);
				ex.ToString();
			}
		}

		// 화면 출력함수
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// When licenseResult is not 3, each paint only draws the background. The first paint
			// after a size or direction change also moves this control to the origin and applies
			// the LCD size.
			if (this.licenseResult != (Licensing.LicenseGuard.LoadResult)3)
			{
				this.DrawBackground(e.Graphics);
				if (this.sizeApplied)
				{
					return;
				}
				this.sizeApplied = true;
				this.Top = 0;
				this.Left = 0;
				this.ApplyLcdSize();
				return;
			}

			this.DrawBackground(e.Graphics);
			// When licenseResult is 3, the first paint after a change hides the taskbar when the
			// screen is full, disposes the parent's menu and applies the LCD size.
			if (!this.taskBarChecked)
			{
				this.taskBarChecked = true;
				try
				{
					this.HideTaskBarIfFullScreen();
					if (this.Parent != null && ((Form)this.Parent).Menu != null)
					{
						((Form)this.Parent).Menu.Dispose();
					}
				}
				catch (Exception ex)
				{
					ex.ToString();
				}
				this.ApplyLcdSize();
			}
			// With Form children, this control is pushed behind its siblings and the parent form
			// is brought forward on every paint.
			if (this.useChildForms)
			{
				this.SendToBack();
			}
			if (this.runMode == SmartForm.RUNMODE.DEVELOPER && this.Image == null)
			{
				using (Font font = new Font("굴림체", 7f, FontStyle.Regular))
				using (SolidBrush brush = new SolidBrush(Color.Blue))
				{
					e.Graphics.DrawString("Developer Mode - SmartForm", font, brush, 10f, 0f);
				}
			}
			if (!this.useChildForms || this.Parent == null)
			{
				return;
			}
			this.Parent.BringToFront();
		}

		// 부모 폼에 SmartInnerForm이 없는지 체크
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsStandaloneForm()
		{
			// Returns true without looking at the parent when licenseResult is 3. Otherwise it
			// checks direct children for the exact type SmartInnerForm.
			if (this.licenseResult == (Licensing.LicenseGuard.LoadResult)3)
			{
				return true;
			}
			foreach (Control control in this.Parent.Controls)
			{
				if (typeof(SmartInnerForm) == control.GetType())
				{
					return false;
				}
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			try
			{
				// The taskbar is shown again only when this decrement reaches zero. base.Dispose
				// runs on both paths.
				SmartForm.instanceCount--;
				if (SmartForm.instanceCount == 0)
				{
					IntPtr intPtr = SmartForm.FindWindow("HHTaskBar", string.Empty);
					if (intPtr != IntPtr.Zero)
					{
						SmartForm.ShowWindow(intPtr, 1);
					}
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				base.Dispose(disposing);
				ex.ToString();
			}
		}

		// 작업표시줄이 없으면 explorer를 실행
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StartShellIfMissing()
		{
			IntPtr intPtr = SmartForm.FindWindow("HHTaskBar", string.Empty);
			// Starts explorer.exe only when no HHTaskBar window exists, so the device is not left
			// without a shell when the program quits.
			if (intPtr == IntPtr.Zero)
			{
				Process.Start("explorer.exe", "");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDoubleClick(EventArgs e)
		{
			if (this.runMode == SmartForm.RUNMODE.DEVELOPER)
			{
				// In developer mode, double-tapping offers to quit. Yes starts the shell if it is
				// missing, closes the parent form and exits the application.
				if (MessageBox.Show("Do you want to quit the program?", "SmartForm - Developer Mode", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					this.StartShellIfMissing();
					((Form)this.Parent).Close();
					Application.Exit();
				}
			}
			base.OnDoubleClick(e);
		}

		// 지정한 타입의 Form을 Modal로 표시
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DialogResult ShowDialog(Type formDialogClass)
		{
			// Passes -1, -1, which ShowDialogAt treats as "centre on the screen".
			return this.ShowDialogAt(formDialogClass, -1, -1);
		}
		// 지정한 타입의 Form을 지정한 위치에 Modal로 표시
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DialogResult ShowDialog(Type formDialogClass, int iLeft, int iTop)
		{
			return this.ShowDialogAt(formDialogClass, iLeft, iTop);
		}
		// 지정한 타입의 Form을 None-Blocking으로 표시
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowDialog_NoneBlocking(Type formDialogClass)
		{
			this.ShowDialogNoneBlockingAt(formDialogClass, -1, -1);
		}
		// 지정한 타입의 Form을 지정한 위치에 None-Blocking으로 표시
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowDialog_NoneBlocking(Type formDialogClass, int iLeft, int iTop)
		{
			this.ShowDialogNoneBlockingAt(formDialogClass, iLeft, iTop);
		}
		// ShowDialog_NoneBlocking 함수로 열린 Form을 닫는 경우 사용
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseDialog_NoneBlocking()
		{
			// Does nothing when no dialog is open. Otherwise it closes and disposes the latest
			// dialog and forgets it.
			if (this.noneBlockingForm == null)
			{
				return;
			}
			this.noneBlockingForm.Close();
			this.noneBlockingForm.Dispose();
			this.noneBlockingForm = null;
		}

		// 좌표가 지정한 영역 안에 있는지 체크
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsInArea(int x, int y, int left, int top, int width, int height)
		{
			// Both edges are inclusive, so the area spans width+1 pixels. For example, left 0 and
			// width 40 accept x from 0 to 40.
			if (x < left || x > left + width)
			{
				return false;
			}
			if (y < top || y > top + height)
			{
				return false;
			}
			return true;
		}

		// 클릭한 모서리 번호 구하기 ( 1:좌상, 2:우상, 3:우하, 4:좌하, 0:없음 )
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetCornerIndex(int x, int y)
		{
			// Corners are tested in the order top-left, top-right, bottom-right, bottom-left. With
			// size 40 on an 800x480 control, a tap at (790, 5) returns 2.
			int size = this.specialFunctionClickPointSize;
			if (this.IsInArea(x, y, 0, 0, size, size))
			{
				return 1;
			}
			if (this.IsInArea(x, y, this.Width - size, 0, size, size))
			{
				return 2;
			}
			if (this.IsInArea(x, y, this.Width - size, this.Height - size, size, size))
			{
				return 3;
			}
			if (this.IsInArea(x, y, 0, this.Height - size, size, size))
			{
				return 4;
			}
			return 0;
		}

		// 특수기능버튼 클릭 체크 처리 함수
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckSpecialFunctionClick(int x, int y)
		{
			// Any tap outside the corners, or any corner out of order, resets the count. For
			// example, taps on corners 1, 2, 3, 4 and then 1 again raise the event; tapping corner
			// 1 twice resets to 0.
			switch (this.GetCornerIndex(x, y))
			{
			case 0:
				this.clickSequence = 0;
				break;
			case 1:
				// Corner 1 both starts the sequence and completes it. It fires only after corner
				// 4, and then the count returns to 0.
				if (this.clickSequence == 0)
				{
					this.clickSequence = 1;
				}
				else if (this.clickSequence == 4)
				{
					this.specialFunctionClick(this, System.EventArgs.Empty);
					this.clickSequence = 0;
				}
				else
				{
					this.clickSequence = 0;
				}
				break;
			case 2:
				this.clickSequence = (this.clickSequence == 1) ? 2 : 0;
				break;
			case 3:
				this.clickSequence = (this.clickSequence == 2) ? 3 : 0;
				break;
			case 4:
				this.clickSequence = (this.clickSequence == 3) ? 4 : 0;
				break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Corners are tracked only while a handler is attached, which also keeps the invoke in
			// CheckSpecialFunctionClick from running with no handler.
			if (this.specialFunctionClick != null)
			{
				this.CheckSpecialFunctionClick(e.X, e.Y);
			}
			base.OnMouseDown(e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static SmartForm()
		{
			SmartForm.instanceCount = 0;
			// Sets the mask that MouseCursor writes into DeviceMode.Fields.
			SmartForm.DM_DISPLAYORIENTATION = 8388608U;
			SmartForm.nativeMessage = default(SmartForm.NativeMessage);
		}

		/// <summary>
		/// Shows a form modelessly while disabling its owner's window, so input goes only to the
		/// dialog while the caller keeps running. The owner is enabled again when the dialog
		/// closes.
		/// </summary>
		public class NoneBlockingDialog
		{
			[DllImport("coredll.dll")]
			private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
			[DllImport("coredll.dll")]
			private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static void SetWindowEnabled(IntPtr hWnd, bool enabled)
			{
				// Reads the window's style value, clears the bit given by the mask, and sets that
				// bit again only when enabled is false.
				SetWindowLong(hWnd, -16, GetWindowLong(hWnd, -16) & -134217729 | (enabled ? 0 : 134217728));
			}

			private Form dialogForm;
			private Form ownerForm;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public NoneBlockingDialog(Form frmDialog_Create)
			{
				this.Initialize(frmDialog_Create);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void Initialize(Form form)
			{
				this.dialogForm = form;
				// The Closing handler is attached once, at construction, so every close that is
				// not cancelled re-enables the owner.
				this.dialogForm.Closing += new CancelEventHandler(this.OnDialogClosing);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnDialogClosing(object sender, CancelEventArgs e)
			{
				// A cancelled close leaves the owner disabled, because the dialog stays open.
				if (!e.Cancel)
				{
					SmartForm.NoneBlockingDialog.SetWindowEnabled(this.ownerForm.Handle, true);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ShowNoneBlock(Form owner)
			{
				this.ownerForm = owner;
				// The owner is disabled before the dialog is shown, so no input reaches the owner
				// during the switch.
				SmartForm.NoneBlockingDialog.SetWindowEnabled(owner.Handle, false);
				this.dialogForm.Owner = owner;
				this.dialogForm.Show();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ShowDialogNoneBlock(Form owner)
			{
				this.ShowNoneBlock(owner);
			}
		}
	}
}
