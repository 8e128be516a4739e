/*
 * Turns a picture box into the full-screen background of a touch-panel operator screen and decides
 * which page of the application is visible. On paint and resize it sizes itself and its parent
 * form from the chosen resolution and orientation, hides the window of class HHTaskBar and
 * disposes the parent's menu, using one-shot flags that the LCDSize and LCDDirection setters
 * reset. Pages are registered through one of two AddChildForm overloads, either as separate
 * full-screen forms or as SmartInnerForm panels. Show(index) then switches between index 0, the
 * main form, and child n at list position n-1, pumping paint messages between steps and raising
 * OnEventFormChanged. Dialogs are built from a type and shown modally or through
 * NoneBlockingDialog, which disables the owner window until the dialog closes. A tap sequence
 * around the four corners raises OnSpecialFunctionClick, and a static instance count shows the
 * taskbar again when the last instance is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Microsoft.WindowsCE.Forms;
using LicenseGuard;

namespace CalnoRix
{
    /// <summary>
    /// 客制化表單
    /// </summary>
    public class SmartForm : PictureBox, System.ComponentModel.ISupportInitialize
    {
        #region 成員與型別定義

        /// <summary>
        /// 已建立的表單數量
        /// </summary>
        static int nChildProcess = 0;

        /// <summary>
        /// LCD開關
        /// </summary>
        public enum OnOff
        {
            /// <summary>LCD關閉</summary>
            OFF,
            /// <summary>LCD開啟</summary>
            ON
        };

        /// <summary>
        /// LCD顯示方向
        /// </summary>
        public enum LCDDIRECTIONS
        {
            /// <summary>水平顯示</summary>
            HORIZONTAL,
            /// <summary>垂直顯示</summary>
            VERTICAL
        };

        /// <summary>
        /// LCD解析度
        /// </summary>
        public enum LCDRESOLUTION
        {
            /// <summary>480 x 272</summary>
            LCD480X272,
            /// <summary>640 x 480</summary>
            LCD640X480,
            /// <summary>800 x 480</summary>
            LCD800X480,
            /// <summary>800 x 600</summary>
            LCD800X600,
            /// <summary>1024 x 768</summary>
            LCD1024X768,
            /// <summary>自定義大小</summary>
            CUSTOMIZING = 0x1e
        };

        /// <summary>
        /// 執行模式
        /// </summary>
        public enum RUNMODE
        {
            /// <summary>模擬開發者模式</summary>
            DEVELOPER,
            /// <summary>執行時期模式</summary>
            RUNTIME
        };

        /// <summary>
        /// 哪一個表單的Event被觸發
        /// </summary>
        /// <param name="iFormIndex">被觸發的表單Index</param>
        public delegate void EventFormChange(int iFormIndex);

        /// <summary>
        /// 重設顯卡結構
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        struct DeviceMode
        {
            /// <summary>
            /// Sequential mirror of the native display-mode record; the two names are inline
            /// 32-character strings, and CharSet.Auto marshals them as Unicode on Windows CE.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            public short SpecVersion;
            public short DriverVersion;
            /// <summary>
            /// Must hold the marshalled size of this struct before the struct is passed to
            /// ChangeDisplaySettingsEx, as MouseCursor does with Marshal.SizeOf.
            /// </summary>
            public short Size;
            public short DriverExtra;
            /// <summary>
            /// Bitmask naming which members carry meaningful values; MouseCursor sets only the
            /// DM_DISPLAYORIENTATION flag here.
            /// </summary>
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
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FormName;
            public short LogPixels;
            public uint BitsPerPel;
            public uint PelsWidth;
            public uint PelsHeight;
            public uint DisplayFlags;
            public uint DisplayFrequency;
            /// <summary>
            /// Carries the fixed number MouseCursor picks for the on or off state.
            /// </summary>
            public uint ICMMethod;
        }
        
        /// <summary>
        /// 旋轉螢幕顯示方向
        /// </summary>
        public static uint DM_DISPLAYORIENTATION = (uint)0x00800000;

        /// <summary>
        /// 繪圖訊息
        /// </summary>
        const int WM_PAINT = 0x000F;

        /// <summary>
        /// 滑鼠游標開關
        /// </summary>
        OnOff m_mouseCursor = OnOff.ON;

        /// <summary>
        /// 系統預設解析度 ( index 0:寬   index 1:高 )
        /// 480X272,640X480,800X480,800X600,1024X768 由左而右
        /// </summary>
        readonly int[,] m_resolutions = { {480,272} , {640,480} , {800,480} ,{800,600} , {1024,768} };

        /// <summary>
        /// Backing delegate for OnTouchVerified; invoked at most once per instance, from
        /// CreateControlsInstance.
        /// </summary>
        System.EventHandler m_touchVerified;

        /// <summary>
        /// 執行模式
        /// </summary>
        RUNMODE m_runMode;

        /// <summary>
        /// LCD解析度
        /// </summary>
        LCDRESOLUTION m_lcdSize;

        /// <summary>
        /// When true, the parent form is centred on the screen both when CenterLocation is set and
        /// each time CreateControlsInstance runs.
        /// </summary>
        bool m_centerLocation;
        /// <summary>
        /// Raised at the end of every Show call that really switches pages, with the new index (0
        /// is the main form).
        /// </summary>
        public event SmartForm.EventFormChange OnEventFormChanged;
        /// <summary>
        /// Lock taken by Show so that two threads cannot interleave a page switch; nothing else
        /// locks it.
        /// </summary>
        object m_syncRoot = new object();
        /// <summary>
        /// Page shown for index 0 in full-screen mode and owner of non-blocking dialogs; Show and
        /// ShowNoneBlockingDialog dereference it, so it must be set before either is used.
        /// </summary>
        System.Windows.Forms.Form m_mainForm;
        /// <summary>
        /// One-shot flag for the taskbar, menu and size work shared by OnResize and the licensed
        /// branch of OnPaintBackground; the LCDSize and LCDDirection setters clear it so the work
        /// is redone.
        /// </summary>
        bool m_menuReleased;
        /// <summary>
        /// Index last passed to Show: 0 is the main form, n is list entry n-1.
        /// </summary>
        int m_currentIndex;
        List<Form> m_childForms = new List<Form>();
        List<SmartInnerForm> m_childPanels = new List<SmartInnerForm>();
        /// <summary>
        /// Selects the list that Show, EnableActiveControls and ChildFormLocation use; whichever
        /// AddChildForm overload ran last sets it, so mixing the two overloads moves every page to
        /// that overload's list.
        /// </summary>
        bool m_fullScreenChildren;
        bool m_hasChildForms;
        /// <summary>
        /// False until the first Show, so the first call is never skipped even though
        /// m_currentIndex already starts at 0.
        /// </summary>
        bool m_shown = false;
        /// <summary>
        /// Makes the touch check in CreateControlsInstance run at most once per instance.
        /// </summary>
        bool m_touchChecked = false;
        /// <summary>
        /// Set when a SmartInnerForm of CUSTOMIZING size is added. It makes PumpPaintMessages drain
        /// the whole queue and keeps main-page smart controls enabled in SetMainControls. The Form
        /// overload of AddChildForm clears it.
        /// </summary>
        bool m_hasCustomInnerForm = false;
        /// <summary>
        /// -1 while the main form is active, otherwise the zero-based list position of the visible
        /// child; EnableActiveControls reads it.
        /// </summary>
        int m_activeChildIndex;
        /// <summary>
        /// 0 means this class manages control visibility when pages change; 1 (set through
        /// SuspendLayoutInterval = 0) skips all of that management.
        /// </summary>
        int m_suspendMode;
        LCDDIRECTIONS m_lcdDirection;
        /// <summary>
        /// Starts as Failed, so a license check that throws leaves the non-Extracted paths of
        /// MainForm, OnPaintBackground, CanResizeParent and Mode in effect.
        /// </summary>
        LicenseChecker.ExtractResult m_licenseResult = LicenseChecker.ExtractResult.Failed;
        /// <summary>
        /// Static, so every instance shares one message buffer in PumpPaintMessages.
        /// </summary>
        static NativeMessage msg_;
        /// <summary>
        /// Screen size in pixels, read once in the constructor; used to centre dialogs and the
        /// parent form and by the touch check.
        /// </summary>
        int m_screenWidth;
        int m_screenHeight;
        /// <summary>
        /// Backing delegate for OnSpecialFunctionClick; OnMouseDown tracks corner taps only while
        /// it has subscribers.
        /// </summary>
        System.EventHandler m_specialFunctionClick;
        /// <summary>
        /// Progress through the corner sequence: 0 is idle, and 1 to 4 mean that corner was the
        /// last one tapped in the correct order.
        /// </summary>
        int m_iClickStep;

        /// <summary>
        /// FindWindow locates the taskbar by its class name; ShowWindow is called with 0 to hide it
        /// and 1 to show it.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern IntPtr FindWindow(string param0, string param1);
        [DllImport("coredll.dll")]
        private static extern bool ShowWindow(IntPtr param0, int param1);
        /// <summary>
        /// Called with indices 0 and 1, the standard metrics for screen width and height.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int GetSystemMetrics(int index);

        /// <summary>
        /// Used only by MouseCursor; the device mode is passed by reference.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DeviceMode lpDevMode, IntPtr hwnd, uint dwflags, IntPtr lParam);
        /// <summary>
        /// Used only by the one-time touch check to read the current cursor position.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int GetCursorPos(ref Point cursor);
        /// <summary>
        /// Message-pump primitives for PumpPaintMessages; PeekMessage is called with remove flag 0,
        /// so it only tests the queue and GetMessage does the removal.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool PeekMessage(out NativeMessage lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);
        [DllImport("coredll.dll", EntryPoint = "GetMessageW", SetLastError = true)]
        private static extern bool GetMessage(out NativeMessage lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool TranslateMessage(out NativeMessage lpMsg);
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool DispatchMessage(ref NativeMessage lpMsg);

        /// <summary>
        /// 窗體外觀大小
        /// </summary>
        private bool m_fixedLayoutDone = false;

        /// <summary>
        /// Side length in pixels of the square tap zone in each corner; the constructor sets 100.
        /// </summary>
        int m_iSpecialPointSize;

        #endregion

        #region 螢幕點擊測試
        /// <summary>
        /// ISupportInitialize lets designer code bracket property setting; both methods are empty,
        /// so each property takes effect as soon as it is set.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// 螢幕點擊測試
        /// </summary>
        public event System.EventHandler OnTouchVerified
        {
            // Add and remove are synchronized on the instance so concurrent subscriptions cannot
            // lose a delegate; Delegate.Combine and Delegate.Remove accept a null field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_touchVerified = (System.EventHandler)System.Delegate.Combine(m_touchVerified, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_touchVerified = (System.EventHandler)System.Delegate.Remove(m_touchVerified, value);
            }
        }
        #endregion

        #region 全螢幕表單
        /// <summary>
        /// 增加子表單
        /// </summary>
        /// <param name="childForm">要增加的表單</param>
        public void AddChildForm(System.Windows.Forms.Form childForm)
        {
            // Switches to full-screen mode; Show indexes m_childForms from 1, so the first form
            // added here becomes index 1.
            m_fullScreenChildren = true;
            m_childForms.Add(childForm);
            // Takes the main form as it is at this moment; if MainForm has not been set yet, the
            // child is left without an owner.
            childForm.Owner = m_mainForm;
            childForm.Top = 0;
            childForm.Left = 0;
            childForm.AutoScroll = false;
            // Starts hidden; Show makes it visible when its index is chosen.
            childForm.Visible = false;
            m_hasChildForms = true;
            // Adding a full-screen form clears any custom-size inner form state set earlier by the
            // other overload.
            m_hasCustomInnerForm = false;

            // When visibility management is on, the child's direct controls are preset. Smart
            // controls with InitVisible false become visible; smart controls with InitVisible true
            // and all other types are hidden. Nested SmartForm instances are left alone, and
            // Enabled is not touched here.
            if (m_suspendMode == 0)
            {
                foreach (Control c in childForm.Controls)
                {
                    Type type = c.GetType();

                    if (type != typeof(SmartForm))
                    {
                        // IsSmartControl compares exact types, so a subclass of a listed control
                        // falls into the hide branch and is never cast to SuspendLayoutInitial.
                        if (IsSmartControl(type))
                        {
                            if (((SuspendLayoutInitial)c).InitVisible == false)
                            {
                                c.Visible = true;
                            }
                            else
                            {
                                c.Visible = false;
                            }
                        }
                        else
                        {
                            c.Visible = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region 階層表單
        /// <summary>
        /// 增加子表單
        /// </summary>
        /// <param name="childForm">要增加的表單</param>
        public void AddChildForm(SmartInnerForm childForm)
        {
            // Switches to layered mode; Show will index m_childPanels from 1.
            m_fullScreenChildren = false;
            m_childPanels.Add(childForm);
            childForm.Top = 0;
            childForm.Left = 0;
            childForm.AutoScroll = false;
            // Sent behind its siblings so it does not cover the main page until Show brings it to
            // the front.
            childForm.SendToBack();
            m_hasChildForms = true;

            // A custom-size panel changes how PumpPaintMessages and SetMainControls behave for
            // every later page switch.
            if (childForm.LCDSize == SmartInnerForm.LCDRESOLUTION.CUSTOMIZING)
            {
                m_hasCustomInnerForm = true;
            }

            if (m_suspendMode == 0)
            {
                // Same call Show makes on a panel it is leaving; EnableActiveControls passes true
                // when the panel becomes active.
                childForm.InvokeHelpers("ControlLocal", false);
            }
        }
        #endregion

        #region 節點主表單
        /// <summary>
        /// 主表單節點樹
        /// </summary>
        public System.Windows.Forms.Form MainForm
        {
            get
            {
                return m_mainForm;
            }
            set
            {
                // The reference is stored whatever the license result.
                m_mainForm = value;

                // Controls are only preset when license extraction returned Extracted; otherwise
                // only the reference is stored.
                if (m_licenseResult == LicenseChecker.ExtractResult.Extracted)
                {
                #region 調整畫面排版
                    // Same preset rule as the Form overload of AddChildForm, applied to the main
                    // form's direct controls.
                    if (m_suspendMode == 0 && m_mainForm != null)
                    {
                        foreach (Control c in m_mainForm.Controls)
                        {
                            Type type = c.GetType();

                            if (type != typeof(SmartForm))
                            {
                                if (IsSmartControl(type))
                                {
                                    if (((SuspendLayoutInitial)c).InitVisible == false)
                                    {
                                        c.Visible = true;
                                    }
                                    else
                                    {
                                        c.Visible = false;
                                    }
                                }
                                else
                                {
                                    c.Visible = false;
                                }
                            }
                        }
                    }
                #endregion

                }
            }
        }
        #endregion

        #region 子表單群結構
        /// <summary>
        /// 全螢幕子表單群結構
        /// </summary>
        public List<Form> ChildForms
        {
            // Returns the live list, so callers that add or remove entries shift the indices Show
            // uses.
            get
            {
                return m_childForms;
            }
        }

        /// <summary>
        /// 階層式子表單群結構
        /// </summary>
        public List<SmartInnerForm> ChildPanels
        {
            get
            {
                return m_childPanels;
            }
        }
        #endregion
        
        #region Show全螢幕子表單
        /// <summary>
        /// Invalidates this control, then works through this window's paint messages: only WM_PAINT
        /// is peeked, removed, translated and dispatched, and other messages stay queued. Without a custom-size inner form the loop stops after the first paint,
        /// forcing exactly one repaint; with one, it runs until the queue for this handle is empty.
        /// </summary>
        void PumpPaintMessages()
        {
            this.Invalidate();
            while (PeekMessage(out msg_, this.Handle, WM_PAINT, WM_PAINT, 0))
            {
                if (GetMessage(out msg_, this.Handle, WM_PAINT, WM_PAINT))
                {
                    if (msg_.Message == WM_PAINT)
                    {
                        TranslateMessage(out msg_);

                        DispatchMessage(ref msg_);
                        if (!m_hasCustomInnerForm)
                        {
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        #region Show任一形式的表單
        /// <summary>
        /// Passes -1, -1, which ShowNoneBlockingDialog treats as a request to centre the dialog on
        /// the screen.
        /// </summary>
        public void ShowDialog_NoneBlocking(Type formDialogClass)
        {
            ShowNoneBlockingDialog(formDialogClass, -1, -1);
        }

        /// <summary>
        /// Places the dialog at iLeft, iTop; passing -1 for both still centres it.
        /// </summary>
        public void ShowDialog_NoneBlocking(Type formDialogClass, int iLeft, int iTop)
        {
            ShowNoneBlockingDialog(formDialogClass, iLeft, iTop);
        }

        /// <summary>
        /// Closes only the dialog most recently opened through ShowNoneBlockingDialog. Close raises
        /// Closing, whose NoneBlockingDialog handler re-enables the owner; the form is then
        /// disposed and forgotten. Does nothing when no dialog is recorded.
        /// </summary>
        public void CloseDialog_NoneBlocking()
        {
            if (m_noneBlockingForm != null)
            {
                m_noneBlockingForm.Close();
                m_noneBlockingForm.Dispose();
                m_noneBlockingForm = null;
            }
        }

        /// <summary>
        /// 非鎖定式
        /// </summary>
        /// <param name="formType">表單型別</param>
        /// <param name="left">左移量，-1 時置中</param>
        /// <param name="top">上移量，-1 時置中</param>
        private void ShowNoneBlockingDialog(Type formType, int left, int top)
        {
            // The previous reference is dropped before the new one is created, so only the newest
            // dialog can be closed through CloseDialog_NoneBlocking.
            m_noneBlockingForm = null;
            int x1;
            int y1;

            // formType needs a public parameterless constructor; a type that is not a Form gives
            // null from the cast, and then nothing is shown.
            object originalFormClassInstance = Activator.CreateInstance(formType);
            m_noneBlockingForm = originalFormClassInstance as System.Windows.Forms.Form;

            if (m_noneBlockingForm != null)
            {
                NoneBlockingDialog no1 = new NoneBlockingDialog(m_noneBlockingForm);

                // Both values must be -1 to centre. For example, an 800 x 480 screen and a 400 x
                // 300 dialog give (200, 90), and a dialog larger than the screen gets negative
                // coordinates. If only one value is -1, both are used as given.
                if (left == -1 && top == -1)
                {
                    x1 = ((m_screenWidth - m_noneBlockingForm.Width) / 2);
                    y1 = ((m_screenHeight - m_noneBlockingForm.Height) / 2);
                }
                else
                {
                    x1 = left;
                    y1 = top;
                }

                // Position is set before showing, and kept by a manual start position. The helper
                // then disables m_mainForm's window and shows the dialog owned by it, so MainForm
                // must not be null here.
                m_noneBlockingForm.StartPosition = FormStartPosition.Manual;
                m_noneBlockingForm.Left = x1;
                m_noneBlockingForm.Top = y1;

                // 非鎖定式
                no1.ShowDialogNoneBlock(m_mainForm);
            }
        }

        /// <summary>
        /// 鎖定式
        /// </summary>
        /// <param name="formType">表單型別</param>
        /// <param name="left">左移量，-1 時置中</param>
        /// <param name="top">上移量，-1 時置中</param>
        /// <returns>表單的回傳結果</returns>
        DialogResult ShowModalDialog(Type formType, int left, int top)
        {
            // Stays None when the type does not produce a Form.
            DialogResult ret = DialogResult.None;
            int x1;
            int y1;

            System.Windows.Forms.Form form = null;

            object originalFormClassInstance = Activator.CreateInstance(formType);
            form = originalFormClassInstance as System.Windows.Forms.Form;

            if (form != null)
            {


                // Same centring rule as the non-blocking path: both -1 centres, anything else is
                // used as given.
                if (left == -1 && top == -1)
                {
                    x1 = ((m_screenWidth - form.Width) / 2);
                    y1 = ((m_screenHeight - form.Height) / 2);
                }
                else
                {
                    x1 = left;
                    y1 = top;
                }

                // ShowDialog blocks this thread until the dialog closes and returns its
                // DialogResult; the form is disposed after it closes. A manual start position
                // keeps the place set here.
                form.StartPosition = FormStartPosition.Manual;
                form.Left = x1;
                form.Top = y1;

                // 鎖定式
                ret = form.ShowDialog();
                form.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// 以 Modal 方式 Show 任意表單的實體
        /// </summary>
        /// <param name="formDialogClass">表單實體</param>
        /// <returns>傳回被 Show 出來的表單</returns>
        public DialogResult ShowDialog(Type formDialogClass)
        {
            return ShowModalDialog(formDialogClass, -1, -1);
        }

        /// <summary>
        /// 以 Modal 方式 Show 任意表單的實體
        /// </summary>
        /// <param name="formDialogClass">表單實體</param>
        /// <param name="iLeft">左移量</param>
        /// <param name="iTop">上移量</param>
        /// <returns>傳回被 Show 出來的表單</returns>
        public DialogResult ShowDialog(Type formDialogClass,int iLeft, int iTop)
        {
            return ShowModalDialog(formDialogClass, iLeft, iTop);
        }

        /// <summary>
        /// Shows a form without blocking the caller while still keeping the owner from taking
        /// input. Before the dialog is shown, the owner's window style gets the WS_DISABLED bit,
        /// and the dialog's Closing event clears it again. The constructor attaches the Closing
        /// handler, and ShowDialogNoneBlock does the rest.
        /// </summary>
        public class NoneBlockingDialog
        {
            /// <summary>
            /// 設定視窗是否可用
            /// </summary>
            /// <param name="hWnd">視窗代碼</param>
            /// <param name="fEnabled">是否可用</param>
            private static void SetWindowEnabled(IntPtr hWnd, bool fEnabled)
            {
                // GWL_STYLE selects the window style word. The style is read, only the WS_DISABLED
                // bit is changed, and it is written back, so all other style bits are kept.
                const int GWL_STYLE = -16;
                const int WS_DISABLED = 0x8000000;

                // Get the window styles.  
                int style;
                style = NoneBlockingDialog.GetWindowLong(hWnd, GWL_STYLE);

                // Adjust the appropriate bit (WS_DISABLED).
                if (fEnabled)
                {
                    style &= ~WS_DISABLED;
                }
                else
                {
                    style |= WS_DISABLED;
                }

                // Set the new window styles.  
                NoneBlockingDialog.SetWindowLong(hWnd, GWL_STYLE, style);

                // The desktop keeps the form's enabled state apart from its style word.
                Control.FromHandle(hWnd).Enabled = fEnabled;

            }
            [DllImport("coredll.dll")]
            private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
            [DllImport("coredll.dll")]
            private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

            /// <summary>
            /// 建構子
            /// </summary>
            /// <param name="frmDialog_Create">要以非鎖定方式顯示的表單</param>
            public NoneBlockingDialog(System.Windows.Forms.Form frmDialog_Create)
            {
                // Attaching Closing at construction means the owner is re-enabled however the
                // dialog is closed, including by the dialog itself.
                AttachDialog(frmDialog_Create);

            }
            /// <summary>
            /// 釋放非鎖定型表單時，也校正主表單
            /// </summary>
            /// <param name="sender">關閉中的表單</param>
            /// <param name="e">關閉事件參數</param>
            private void DialogClosing(object sender, CancelEventArgs e)
            {
                // Re-enables the owner only if the close has not been cancelled when this handler
                // runs; a cancelled close leaves the owner disabled while the dialog stays open.
                if (!e.Cancel)
                {
                    SetWindowEnabled(m_ownerForm.Handle, true); 
                }
            }

            /// <summary>
            /// 以非鎖定的型態顯示表單
            /// </summary>
            /// <param name="owner">擁有者表單</param>
            private void ShowNoneBlock(System.Windows.Forms.Form owner)
            {
                // Remembered for DialogClosing. Reading Handle creates the owner's window handle
                // if it does not exist yet; a null owner throws.
                m_ownerForm = owner;
                SetWindowEnabled(owner.Handle, false);

                //非鎖定型表單
                m_dialogForm.Owner = owner;  

                //顯示
                m_dialogForm.Show();
            }
            /// <summary>
            /// 以非鎖定的型態顯示表單
            /// </summary>
            /// <param name="owner">擁有者表單</param>
            public void ShowDialogNoneBlock(System.Windows.Forms.Form owner)
            {
                // Public entry point; all of the work is in ShowNoneBlock.
                ShowNoneBlock(owner);

            }
            /// <summary>
            /// Form being shown; fixed once by AttachDialog during construction.
            /// </summary>
            private System.Windows.Forms.Form m_dialogForm;/// <summary>
            /// 引動
            /// </summary>
            /// <param name="dialog">非鎖定型表單</param>
            private void AttachDialog(System.Windows.Forms.Form dialog)
            {
                m_dialogForm = dialog;
                m_dialogForm.Closing += new CancelEventHandler(DialogClosing);
            }
            //呼叫端的擁有者表單
            private System.Windows.Forms.Form m_ownerForm;
        } 
        #endregion

        #region Show子表單
        /// <summary>
        /// 表單選擇顯示
        /// </summary>
        /// <param name="index">
        /// index=0,顯示主表單
        /// index=1,顯示第一層子表單
        /// index=2,顯示第二層子表單
        /// </param>
        public void Show(int index)
        {
            // The whole switch runs under m_syncRoot, which is released on every exit, including
            // when an exception is thrown inside.
            Monitor.Enter(m_syncRoot);
            try
            {
            // Showing the current page again does nothing and raises no event; the first call
            // always runs because m_shown is still false.
            if (m_shown && m_currentIndex == index)
            {
                return;
            }

            m_shown = true;

            // Full-screen mode: pages are separate Form objects in m_childForms.
            if (m_fullScreenChildren)
            {
                #region 全螢幕 ChildForm處理

                // Returning to the main page: the previous child form is hidden first, unlike a
                // child-to-child switch, which hides it only after the new page is up.
                if (index == 0)
                {
                    if (m_currentIndex != 0)
                    {
                        m_childForms[m_currentIndex - 1].Visible = false;
                        if (m_suspendMode == 0)
                        {
                            HideControls(m_childForms[m_currentIndex - 1].Controls);
                        }
                    }
                    // Paint messages are pumped before and after the new page is raised, so each
                    // step is drawn at once instead of waiting for the message loop.
                    m_activeChildIndex = -1;
                    PumpPaintMessages();
                    m_mainForm.Visible = true;
                    m_mainForm.BringToFront();
                    PumpPaintMessages();
                    EnableActiveControls();
                }
                else
                {
                    // The page being left goes through HideControls. Despite the name, that makes
                    // controls with InitVisible false visible and enabled, and hides and disables
                    // the others.
                    if (m_currentIndex != 0)
                    {
                        if (m_suspendMode == 0)
                        {
                            HideControls(m_childForms[m_currentIndex - 1].Controls);
                        }
                    }
                    else if (m_suspendMode == 0)
                    {
                        HideControls(m_mainForm.Controls);
                    }
                    // Child n is list entry n-1, so Show(2) raises m_childForms[1]; an index past
                    // the list count throws ArgumentOutOfRangeException.
                    m_activeChildIndex = index - 1;
                    PumpPaintMessages();
                    m_childForms[index - 1].Visible = true;
                    m_childForms[index - 1].BringToFront();
                    PumpPaintMessages();
                    // The old child is hidden only after the new one is visible and on top, so the
                    // screen never shows only the background between the two.
                    if (m_currentIndex != 0)
                    {
                        m_childForms[m_currentIndex - 1].Visible = false;
                    }
                    EnableActiveControls();
                }
                #endregion
            }
            else
            {
                #region 階層式 ChildForm處理

                // Layered mode: pages are SmartInnerForm panels in m_childPanels, switched the
                // same way as full-screen forms.
                if (index == 0)
                {
                    if (m_currentIndex != 0)
                    {
                        m_childPanels[m_currentIndex - 1].Visible = false;
                        if (m_suspendMode == 0)
                        {
                            // A panel that is being left gets InvokeHelpers with false, just as
                            // AddChildForm does when the panel is registered.
                            m_childPanels[m_currentIndex - 1].InvokeHelpers("ControlLocal", false);
                        }
                    }
                    m_activeChildIndex = -1;
                    PumpPaintMessages();
                    m_mainForm.Visible = true;
                    m_mainForm.BringToFront();
                    PumpPaintMessages();
                    EnableActiveControls();
                }
                else
                {
                    if (m_currentIndex != 0)
                    {
                        if (m_suspendMode == 0)
                        {
                            m_childPanels[m_currentIndex - 1].InvokeHelpers("ControlLocal", false);
                        }
                    }
                    else
                    {
                        // When coming from the main page, the controls of this SmartForm's parent
                        // form are switched off through SetMainControls(false) before the panel is
                        // raised.
                        SetMainControls(false);//將主表單元件全IsVisible與IsAccess設為false
                    }
                    m_activeChildIndex = index - 1;
                    PumpPaintMessages();
                    m_childPanels[index - 1].Visible = true;
                    m_childPanels[index - 1].BringToFront();
                    PumpPaintMessages();
                    if (m_currentIndex != 0)
                    {
                        m_childPanels[m_currentIndex - 1].Visible = false;
                    }
                    EnableActiveControls();
                }
                #endregion
            }

            // The index is recorded only after the page is on screen. OnEventFormChanged handlers
            // run while m_syncRoot is still held; Monitor is re-entrant, so a handler on the same
            // thread may call Show again.
            m_currentIndex = index;

            if (OnEventFormChanged != null)
            {
                OnEventFormChanged(index);
            }
            }
            finally
            {
                Monitor.Exit(m_syncRoot);
            }
        }

        /// <summary>
        /// 目前表單屬於LCD或繪圖元件
        /// </summary>
        private bool IsSmartControl(Type rtype)
        {
            // Compares exact types against the fourteen listed control types, so subclasses do not
            // match; callers cast a matching control to SuspendLayoutInitial to read InitVisible.
            if ((typeof(SmartDraw) == rtype) ||
                (typeof(SmartButton) == rtype) ||
                (typeof(SmartLabel) == rtype) ||
                (typeof(SmartProgressBar) == rtype) ||
                (typeof(SmartUpDown) == rtype) ||
                (typeof(SmartCheckBox) == rtype) ||
                (typeof(SmartListBox) == rtype) ||
                (typeof(SmartGroupBox) == rtype) ||
                (typeof(SmartRadioButton) == rtype) ||
                (typeof(SmartSeparatorLine) == rtype) ||
                (typeof(SmartTrackBar) == rtype) ||
                (typeof(SmartComboBox) == rtype) ||
                (typeof(SmartMonthCalendar) == rtype) ||
                (typeof(SmartKeyPad) == rtype)
               )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 將表單元件隱藏並停用 (初始即顯示的元件除外)
        /// </summary>
        /// <param name="controls">表單元件集合</param>
        private void HideControls(Control.ControlCollection controls)
        {
            Type type;

            // Visits only the direct children in the collection and skips nested SmartForm
            // instances. A smart control with InitVisible false stays shown and enabled; one with
            // InitVisible true, or any other control type, is hidden and disabled.
            foreach (Control c in controls)
            {
                type = c.GetType();

                if (type != typeof(SmartForm))
                {
                    if (IsSmartControl(type))
                    {
                        if (((SuspendLayoutInitial)c).InitVisible == false)
                        {
                            c.Visible = true;
                            c.Enabled = true;
                        }
                        else
                        {
                            c.Visible = false;
                            c.Enabled = false;
                        }
                    }
                    else
                    {
                        c.Visible = false;
                        c.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// 主表單元件全IsVisible與IsAccess設為flag
        /// </summary>
        /// <param name="flag">是否顯示與啟用</param>
        private void SetMainControls(bool flag)
        {
            // Does nothing while visibility management is off.
            if (m_suspendMode != 0)
            {
                return;
            }

            Type type;
            int j = 0;

            // Walks the controls of the form that hosts this SmartForm, not m_mainForm, so a
            // parent is required. MainMenu, SmartForm, SmartInnerForm and Panel controls (exact
            // types) are skipped.
            foreach (Control c in this.Parent.Controls)
            {
                type = c.GetType();

                if ((type != typeof(System.Windows.Forms.MainMenu))
                    &&
                    (type != typeof(SmartForm))
                    &&
                    (type != typeof(SmartInnerForm))
                    &&
                    (type != typeof(Panel))
                   )
                {
                    j++;
                    if (IsSmartControl(type))
                    {
                        // Smart controls with InitVisible false are always shown; the rest follow
                        // flag.
                        if (((SuspendLayoutInitial)c).InitVisible == false)
                        {
                            c.Visible = true;
                        }
                        else
                        {
                            c.Visible = flag;
                        }

                        // While a custom-size inner form exists, smart controls on the main page
                        // stay enabled even when flag is false; other control types always follow
                        // flag.
                        if (m_hasCustomInnerForm)
                        {
                            c.Enabled = true;
                        }
                        else
                        {
                            c.Enabled = flag;
                        }
                    }
                    else
                    {
                        c.Visible = flag;
                        c.Enabled = flag;
                    }
                }
            }
        }

        /// <summary>
        /// 啟動子表單元件
        /// </summary>
        private void EnableActiveControls()
        {
            // Does nothing while visibility management is off, matching SetMainControls and the
            // hide steps in Show.
            if (m_suspendMode != 0)
            {
                return;
            }

            if (m_fullScreenChildren)//全螢幕
            {
                #region 全螢幕 啟動元件
                // Full-screen mode turns on every direct control of the active form with no type
                // or InitVisible filtering, undoing what HideControls did to that page.
                if (m_activeChildIndex == -1)//將主表單內所有元件全IsVisible與IsAccess設為true
                {
                    foreach (Control c in m_mainForm.Controls)
                    {
                        c.Visible = true;
                        c.Enabled = true;
                    }
                }
                else //將index代表的表單內所有元件全IsVisible與IsAccess設為true
                {
                    foreach (Control c in m_childForms[m_activeChildIndex].Controls)
                    {
                        c.Visible = true;
                        c.Enabled = true;
                    }
                }
                #endregion
            }
            else
            {
                #region 階層式 啟動元件

                // Layered mode brings the main page back through SetMainControls(true) and
                // activates a panel by calling InvokeHelpers with true.
                if (m_activeChildIndex == -1)//將主表單內所有元件全IsVisible與IsAccess設為true
                {
                    SetMainControls(true);
                }
                else //將index代表的表單內所有元件全IsVisible與IsAccess設為true
                {
                    m_childPanels[m_activeChildIndex].InvokeHelpers("ControlLocal", true);
                }
                #endregion
            }
        }

        /// <summary>
        /// 子表單位置(左,上)
        /// </summary>
        /// <param name="iLeft">左移量</param>
        /// <param name="iTop">上移量</param>
        public void ChildFormLocation(int iLeft, int iTop)
        {
            // Moves every page in the list chosen by the latest AddChildForm overload; pages in
            // the other list keep their positions.
            int i;
            if (m_fullScreenChildren)//全螢幕
            {
                for (i = 0; i < m_childForms.Count; i++)
                {
                    m_childForms[i].Left = iLeft;
                    m_childForms[i].Top = iTop;
                }

            }
            else //階層式
            {
                for (i = 0; i < m_childPanels.Count; i++)
                {
                    m_childPanels[i].Left = iLeft;
                    m_childPanels[i].Top = iTop;
                }
            }
        } 
        #endregion

        /// <summary>
        /// 建構元
        /// </summary>
        public SmartForm()
        {
            // Each step has its own catch and the whole body is wrapped again, so no failure
            // escapes the constructor; exceptions are discarded.
            try
            {
                m_iSpecialPointSize = 100;

                // Counts live instances; Dispose decrements it and shows the taskbar again when it
                // reaches zero.
                nChildProcess++;
                m_menuReleased = false;
                m_fixedLayoutDone = false;
                m_touchChecked = false;
                // Full-screen mode is the default until an AddChildForm overload sets a mode.
                m_fullScreenChildren = true;
                m_hasChildForms = false;
                m_currentIndex = 0;
                m_centerLocation = false;
                m_lcdDirection = LCDDIRECTIONS.HORIZONTAL;
                m_hasCustomInnerForm = false;

                try
                {
                    //取得螢幕解析度
                    m_screenWidth = GetSystemMetrics(0);
                    m_screenHeight = GetSystemMetrics(1);                   
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

                try
                {
                    // Anything other than Extracted selects the unlicensed paths elsewhere in this
                    // class; an exception is recorded as Failed.
                    m_licenseResult = LicenseChecker.ExtractComponents();
                }
                catch (Exception ex)
                {
                    m_licenseResult = LicenseChecker.ExtractResult.Failed;
                    ex.ToString();
                }

                m_suspendMode = 0;

                try
                {
                    //當此表單的高度大於或等於螢幕的工作顯示區，就給他隱藏相當於工作區表單的高度
                    if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height <= (this.Height))
                    {
                        // The taskbar window is hidden only when this control is at least as tall
                        // as the primary screen's working area.
                        IntPtr hTakTaskbar = FindWindow("HHTaskBar", string.Empty);
                        if (hTakTaskbar != IntPtr.Zero)
                        {
                            ShowWindow(hTakTaskbar, 0);
                        }
                    }
                    //將此容器(PARENT)指為Form
                    Form parentForm;
                    //將此表單設定給parentForm
                    parentForm = this.Parent as Form;

                    
                    //當parentForm.Menu存在時，就給他完全釋放
                    if (parentForm != null && parentForm.Menu != null)
                    {
                        // Disposing the parent form's menu removes its menu bar; this only happens
                        // when the control already sits on a Form that has a Menu.
                        parentForm.Menu.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Finalizer: empties both page lists and shows the taskbar if the instance count is zero.
        /// The count itself only changes in the constructor and Dispose.
        /// </summary>
        ~SmartForm()
        {
            m_childForms.Clear();
            m_childPanels.Clear();
            try
            {
                if (nChildProcess == 0)
                {
                    IntPtr hTakTaskbar = FindWindow("HHTaskBar", string.Empty);
                    if (hTakTaskbar != IntPtr.Zero)
                    {
                        ShowWindow(hTakTaskbar, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }            
        }

        /// <summary>
        /// 變更表單尺寸事件
        /// </summary>
        /// <param name="eventg">事件參數</param>
        protected override void OnResize(EventArgs eventg)
        {
            // Does the taskbar, menu and size work once. m_menuReleased is cleared again when
            // there is no parent or the parent has no menu, so the next resize retries; the
            // LCDSize and LCDDirection setters also clear it.
            if (false == m_menuReleased)
            {
                m_menuReleased = true;
                try
                {
                    //當此表單的高度大於或等於螢幕的工作顯示區，就給他隱藏相當於工作區表單的高度
                    if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height <= (this.Height))
                    {
                        IntPtr hTakTaskbar = FindWindow("HHTaskBar", string.Empty);
                        if (hTakTaskbar != IntPtr.Zero)
                        {
                            ShowWindow(hTakTaskbar, 0);
                        }
                    }
                    if (this.Parent != null)
                    {
                        Form parentForm;
                        //將此容器(PARENT)指為Form，並設定給parentForm
                        parentForm = this.Parent as Form;

                        //當parentForm.Menu存在時，就給他完全釋放
                        if (parentForm.Menu != null)
                        {                            
                            parentForm.Menu.Dispose();
                        }
                        else
                        {
                            m_menuReleased = false;
                        }
                    }
                    else
                    {
                        m_menuReleased = false;
                    }
                    //----------------------------------------------
                    //當LCD是垂直方向時
                    if (m_lcdDirection == LCDDIRECTIONS.VERTICAL)
                    {
                        // In vertical orientation the parent form's scrolling is turned off.
                        if (this.Parent != null)
                        {                      
                            //將自動滾軸設為關閉
                            (this.Parent as Form).AutoScroll = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_menuReleased = false;
                    ex.ToString();
                }
                try
                {
                    // Applies the table size. Horizontal uses (width, height) as listed and
                    // vertical swaps them: LCD800X480 is row 2, giving 800 x 480 horizontally and
                    // 480 x 800 vertically. CUSTOMIZING (0x1e) never indexes the table, which has
                    // rows only for the first five values.
                    switch (m_lcdDirection)
                    {
                        //當LCD是水平方向時
                        case LCDDIRECTIONS.HORIZONTAL:
                            {
                                //是自訂大小，不調整寬高
                                if (m_lcdSize != LCDRESOLUTION.CUSTOMIZING)
                                {
                                    //本身表單給他設定預設的寬,高
                                    this.Width = m_resolutions[(int)m_lcdSize, 0];
                                    this.Height = m_resolutions[(int)m_lcdSize, 1];
                                    // The parent form is resized to match only when
                                    // CanResizeParent allows it.
                                    if (this.Parent != null && CanResizeParent() == true)
                                    {
                                        (this.Parent as Form).Width = this.Width;
                                        (this.Parent as Form).Height = this.Height;
                                    }
                                }
                                break;
                            }//當LCD是垂直方向時
                        case LCDDIRECTIONS.VERTICAL:
                            {
                                if (m_lcdSize != LCDRESOLUTION.CUSTOMIZING)
                                {
                                    //本身表單給他設定預設的寬,高
                                    this.Height = m_resolutions[(int)m_lcdSize, 0];
                                    this.Width = m_resolutions[(int)m_lcdSize, 1];
                                    
                                    if (this.Parent != null && CanResizeParent() == true)
                                    {
                                        (this.Parent as Form).Width = this.Width;
                                        (this.Parent as Form).Height = this.Height;
                                    }
                                }
                                break;
                            }
                    }
                    //是自訂大小，則調整寬高
                    if (m_lcdSize == LCDRESOLUTION.CUSTOMIZING)
                    {

                        // With a custom size the control keeps its own size and the parent follows
                        // it, again only when CanResizeParent allows.
                        if (this.Parent != null && CanResizeParent() == true)
                        {
                            (this.Parent as Form).Width = this.Width;
                            (this.Parent as Form).Height = this.Height;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
            base.OnResize(eventg);
        }

        /// <summary>
        /// 解決Headless自動增加兩個表單物件
        /// </summary>
        /// <returns>控制項集合</returns>
        protected override ControlCollection CreateControlsInstance()
        {
            // Each time the control collection is created, this pins the control to (0, 0),
            // centres the parent if asked, and removes the parent's control box, border and
            // scrolling. It also runs the one-time touch check; the base collection is returned
            // whatever happens.
            try
            {
                this.Top = 0;
                this.Left = 0;

                // Example: an 800 x 480 screen and a 640 x 480 control put the parent form at (80,
                // 0).
                if (m_centerLocation)
                {
                    if (this.Parent != null)
                    {
                        (this.Parent as Form).Left = (m_screenWidth - this.Width) / 2;
                        (this.Parent as Form).Top = (m_screenHeight - this.Height) / 2;
                    }
                }
                if (this.Parent != null)
                {
                    (this.Parent as Form).ControlBox = false;
                    (this.Parent as Form).FormBorderStyle = FormBorderStyle.None;
                    (this.Parent as Form).AutoScroll = false;
                }
                // Raised once, only when someone has subscribed and the cursor is off-centre on
                // both axes. On an 800 x 480 screen, (400, 100) and (10, 240) do not raise it, but
                // (10, 100) does. DoEvents then processes pending messages before continuing.
                if (!m_touchChecked)
                {
                    m_touchChecked = true;

                    if (null != m_touchVerified)
                    {
                        Point ipt = new Point();
                        GetCursorPos(ref ipt);
                        if ((ipt.X != (m_screenWidth / 2)) && (ipt.Y != (m_screenHeight / 2)))
                        {
                            m_touchVerified(null, EventArgs.Empty);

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

        /// <summary>
        /// 繪製表單事件
        /// </summary>
        /// <param name="e">繪圖事件參數</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Licensed branch: draws the image at the origin or clears to BackColor, repeats the
            // one-shot taskbar, menu and size work guarded by m_menuReleased, then handles z-order
            // and the developer label. A drawing failure falls back to a clear.
            if (m_licenseResult == LicenseChecker.ExtractResult.Extracted)
            {
                try
                {
                    //當圖片不是null時
                    if (this.Image != null)
                    {
                        //啟用畫面繪圖
                        e.Graphics.DrawImage(this.Image, 0, 0);
                    }
                    else
                    {
                        //當圖片是null時就執行自動清除
                        e.Graphics.Clear(BackColor);
                    }
                }
                catch (Exception ex)
                {
                    e.Graphics.Clear(BackColor);
                    //do nothing.
                    ex.ToString();
                }

                if (!m_menuReleased)
                {
                    m_menuReleased = true;
                    try
                    {
                        //當此表單的高度大於或等於螢幕的工作顯示區，就給他隱藏相當於工作區表單的高度
                        if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height <= (this.Height))
                        {
                            IntPtr hTakTaskbar = FindWindow("HHTaskBar", string.Empty);
                            if (hTakTaskbar != IntPtr.Zero)
                            {
                                ShowWindow(hTakTaskbar, 0);
                            }
                        }
                        if (this.Parent != null)
                        {
                            // A direct cast is used here, so a parent that is not a Form throws
                            // InvalidCastException, which the catch discards.
                            Form parentForm;

                            //將此容器(PARENT)指為Form，並設定給parentForm
                            parentForm = (Form)this.Parent;
                            //當parentForm.Menu存在時，就給他完全釋放
                            if (parentForm.Menu != null)
                            {
                                parentForm.Menu.Dispose();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //do nothing.
                        ex.ToString();
                    }

                    // Same size rule as OnResize: table row by enum value, with width and height
                    // swapped when vertical.
                    if (m_lcdDirection == LCDDIRECTIONS.HORIZONTAL)
                    {

                        if (m_lcdSize != LCDRESOLUTION.CUSTOMIZING)
                        {
                            //本身表單給他設定預設的寬,高
                            this.Width = m_resolutions[(int)m_lcdSize, 0];
                            this.Height = m_resolutions[(int)m_lcdSize, 1];
                            if (this.Parent != null && CanResizeParent() == true)
                            {
                                (this.Parent as Form).Width = this.Width;
                                (this.Parent as Form).Height = this.Height;
                            }
                        }
                    }
                    else//m_lcdDirection == LCDDIRECTIONS.VERTICAL
                    {
                        if (m_lcdSize != LCDRESOLUTION.CUSTOMIZING)
                        {
                            //本身表單給他設定預設的寬,高
                            this.Height = m_resolutions[(int)m_lcdSize, 0];
                            this.Width = m_resolutions[(int)m_lcdSize, 1];
                            if (this.Parent != null && CanResizeParent() == true)
                            {
                                (this.Parent as Form).Width = this.Width;
                                (this.Parent as Form).Height = this.Height;
                            }
                        }
                    }
                }
                // In full-screen mode this surface goes to the back of its siblings on every
                // paint, and after the label the parent form is brought to the front.
                if (m_fullScreenChildren)
                {
                    this.SendToBack();
                }

                //當mode是developer，且圖片是null時才啟動
                if ((m_runMode == RUNMODE.DEVELOPER) && (this.Image == null))
                {
                    // In developer mode with no image, the text CalnoRix is drawn in blue at (10,
                    // 0).
                    using (Font font = new Font("細明體", 7, FontStyle.Regular))
                    using (SolidBrush brush = new SolidBrush(Color.Blue))
                    {
                        e.Graphics.DrawString("CalnoRix", font, brush, 10,0);
                    }
                }

                if (m_fullScreenChildren)
                {
                    if (this.Parent != null)
                    {
                        //當此表單具有父層的事件時，將會觸發此事件
                        (this.Parent as Form).BringToFront();
                    }
                }
            }
            else
            {
                // Unlicensed branch: the same image-or-clear drawing, then a one-shot layout
                // guarded by m_fixedLayoutDone. That layout moves this control to (0, 0) and
                // applies the table size but leaves the taskbar and menu alone.
                try
                {
                    //當圖片不是null時
                    if (this.Image != null)
                    {
                        //啟用畫面繪圖
                        e.Graphics.DrawImage(this.Image, 0, 0);
                    }
                    else
                    {
                        //當圖片是null時就執行自動清除
                        e.Graphics.Clear(BackColor);
                    }
                }
                catch (Exception ex)
                {
                    e.Graphics.Clear(BackColor);
                    ex.ToString();
                }
                if (m_fixedLayoutDone == false)
                {
                    m_fixedLayoutDone = true;

                    //當此窗口停於左上角
                    this.Top = 0;
                    this.Left = 0;
                    if (m_lcdDirection == LCDDIRECTIONS.HORIZONTAL)
                    {

                        if (m_lcdSize != LCDRESOLUTION.CUSTOMIZING)
                        {
                            //本身表單給他設定預設的寬,高
                            this.Width = m_resolutions[(int)m_lcdSize, 0];
                            this.Height = m_resolutions[(int)m_lcdSize, 1];
                            if (this.Parent != null && CanResizeParent() == true)
                            {
                                (this.Parent as Form).Width = this.Width;
                                (this.Parent as Form).Height = this.Height;
                                return;
                            }
                        }
                    }
                    else//m_lcdDirection == LCDDIRECTIONS.VERTICAL
                    {

                        if (m_lcdSize != LCDRESOLUTION.CUSTOMIZING)
                        {
                            //本身表單給他設定預設的寬,高
                            this.Height = m_resolutions[(int)m_lcdSize, 0];
                            this.Width = m_resolutions[(int)m_lcdSize, 1];
                            if (this.Parent != null && CanResizeParent() == true)
                            {
                                (this.Parent as Form).Width = this.Width;
                                (this.Parent as Form).Height = this.Height;
                            }
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// Dialog last opened by ShowNoneBlockingDialog; null when none is open or after
        /// CloseDialog_NoneBlocking.
        /// </summary>
        private Form m_noneBlockingForm;

        /// <summary>
        /// 判斷父表單內是否沒有階層子表單，可一併調整父表單大小
        /// </summary>
        /// <returns>可調整父表單大小時為true</returns>
        private bool CanResizeParent()
        {
            // When licensed, the parent is always resizable. Otherwise any direct child of the
            // parent whose type is exactly SmartInnerForm blocks resizing. A parent is required,
            // and every caller checks for one first.
            if (m_licenseResult == LicenseChecker.ExtractResult.Extracted)
            {
                return true;
            }
            foreach (Control c in this.Parent.Controls)
            {
                Type type = c.GetType();

                if (type == typeof(SmartInnerForm))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 解構函式
        /// </summary>
        /// <param name="disposing">是否釋放受控資源</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Each Dispose call decrements the shared count, and reaching zero shows the
                // taskbar again; base.Dispose runs on both the normal and the exception path.
                nChildProcess--;
                if (nChildProcess == 0)
                {
                    IntPtr hWndTaskbar = FindWindow("HHTaskBar", string.Empty);
                    if (hWndTaskbar != IntPtr.Zero)
                    {
                        ShowWindow(hWndTaskbar, 1);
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

        /// <summary>
        /// 特殊事件
        /// </summary>
        private void ShowDesktop()
        {
            //打開WINCE桌面

            IntPtr hWndTaskbar = FindWindow("HHTaskBar", string.Empty);

            // desktop.exe is started only when no HHTaskBar window exists; if the taskbar window
            // is found, nothing is launched.
            if (hWndTaskbar == IntPtr.Zero)
            {
                Process.Start(@"\Windows\desktop.exe", "");
            }
        }         

        /// <summary>
        /// 特殊事件
        /// 直接在外框雙擊即可執行
        /// </summary>
        /// <param name="e">事件參數</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            // Acts only in developer mode and only after the user answers Yes: it starts the
            // desktop if needed, closes the parent form and exits the application.
            // base.OnDoubleClick runs in every case, so DoubleClick handlers still fire.
            if ((m_runMode == RUNMODE.DEVELOPER) && (DialogResult.Yes == MessageBox.Show("關閉 CalnoRix 專案? (yes/no) ",
                "關閉 CalnoRix", MessageBoxButtons.YesNo, MessageBoxIcon.Question,MessageBoxDefaultButton.Button1)))
            {
                //解除win ce作業系統
                ShowDesktop();
                (this.Parent as Form).Close();
                Application.Exit();
            }

            base.OnDoubleClick(e);
        }

        /// <summary>
        /// LCD解析度
        /// </summary>
        public LCDRESOLUTION LCDSize
        {
            get
            {
                return m_lcdSize;
            }
            set
            {
                // Clearing both one-shot flags makes the next paint and resize apply size and
                // taskbar handling again. Invalidate only queues the repaint, so the new value is
                // already stored when painting happens.
                m_fixedLayoutDone = false;
                m_menuReleased = false;
                this.Invalidate();

                m_lcdSize = value;
            }
        }

        /// <summary>
        /// LCD顯示方向
        /// </summary>
        public LCDDIRECTIONS LCDDirection
        {
            get
            {
                return m_lcdDirection;
            }
            set
            {
                // Same reset as LCDSize: the swapped or unswapped size is applied on the next
                // paint or resize, not immediately.
                m_lcdDirection = value;
                m_fixedLayoutDone = false;
                m_menuReleased = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 顯示模式
        /// </summary>
        public RUNMODE Mode
        {
            get
            {
                return m_runMode;
            }
            set
            {
                // The value is always stored, but it is pushed to SmartInnerForm children of the
                // parent only when license extraction did not return Extracted. The enum is
                // converted by its number, and errors such as a missing parent are discarded.
                m_runMode = value;

                try
                {
                    if (m_licenseResult != LicenseChecker.ExtractResult.Extracted)
                    {
                        for (int i = 0; i < (this.Parent as Form).Controls.Count; i++)
                        {
                            if ((this.Parent as Form).Controls[i] is SmartInnerForm)
                            {
                                ((SmartInnerForm)((this.Parent as Form).Controls[i])).Mode = (SmartInnerForm.RUNMODE)value;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// 設定滑鼠(觸控筆)圖示
        /// </summary>
        public OnOff MouseCursor
        {
            get
            {
                return m_mouseCursor;
            }
            set
            {
                // The state is stored before the display call, so the getter reports it even if
                // the call fails. A DeviceMode is built with only Size, the orientation flag and
                // ICMMethod filled in. It is passed with an empty device name and flags 0; the
                // return value is not checked and exceptions are discarded.
                m_mouseCursor = value;

                DeviceMode devMode = new DeviceMode();
                devMode.Size = (short)Marshal.SizeOf(typeof(DeviceMode));
                devMode.Fields = DM_DISPLAYORIENTATION;
                switch (m_mouseCursor)
                {
                    case OnOff.OFF:
                        devMode.ICMMethod = 13175;
                        break;
                    case OnOff.ON:
                        devMode.ICMMethod = 30515;
                        break;
                    default: break;
                }

                try
                {
                    ChangeDisplaySettingsEx("", ref devMode, IntPtr.Zero, 0, IntPtr.Zero);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// 是否將此表單置於螢幕中心
        /// </summary>
        public bool CenterLocation
        {
            get
            {
                return m_centerLocation;
            }
            set
            {
                m_centerLocation = value;

                // Applies at once when the parent is a Form; e.g. a 480 x 272 control on an 800 x
                // 480 screen puts the parent at (160, 104).
                if (((this.Parent as Form) != null) && (m_centerLocation == true))
                {
                    (this.Parent as Form).Left = (m_screenWidth - this.Width) / 2;
                    (this.Parent as Form).Top = (m_screenHeight - this.Height) / 2;
                }
            }
        }

        /// <summary>
        /// 是否隱藏子表單的元件
        /// </summary>
        public int SuspendLayoutInterval
        {
            // Inverted mapping: the property reads 1 while visibility management is on
            // (m_suspendMode 0) and 0 while it is off. Setting 0 turns management off, and any
            // other value, negatives included, turns it on.
            get
            {
                if (m_suspendMode == 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            set
            {
                if (value == 0)
                {
                    m_suspendMode = 1;
                }
                else
                {
                    m_suspendMode = 0;
                }
            }
        }

        #region 自訂特殊點擊功能
        /// <summary>
        /// 特殊功能點擊事件處理
        /// </summary>
        /// <param name="e">滑鼠事件參數</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Corner taps are tracked only while OnSpecialFunctionClick has subscribers;
            // base.OnMouseDown always runs, so MouseDown handlers still fire.
            if (null != m_specialFunctionClick)
            {
                HandleSpecialClick(e.X, e.Y);
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// 懶人時後特殊功能執行事件
        /// </summary>
        public event System.EventHandler OnSpecialFunctionClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_specialFunctionClick = (System.EventHandler)System.Delegate.Combine(m_specialFunctionClick, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_specialFunctionClick = (System.EventHandler)System.Delegate.Remove(m_specialFunctionClick, value);
            }
        }

        /// <summary>
        /// 設定特殊功能區域
        /// </summary>
        public int SpecialFunctionClickPointSize
        {
            get
            {
                return m_iSpecialPointSize;
            }
            set
            {
                // Any value is accepted; corner zones are recomputed from it on each tap, using
                // the control's current Width and Height.
                m_iSpecialPointSize = value;
            }
        }

        /// <summary>
        /// 判斷是否點剛在区域内
        /// </summary>
        /// <param name="mx">點擊X座標</param>
        /// <param name="my">點擊Y座標</param>
        /// <param name="rx">區域左邊</param>
        /// <param name="ry">區域上邊</param>
        /// <param name="rw">區域寬度</param>
        /// <param name="rh">區域高度</param>
        /// <returns>在區域內時為true</returns>
        private bool IsInRect(int mx, int my, int rx, int ry, int rw, int rh)
        {
            // Edges are inclusive, so a zone of size 100 at origin 0 covers x from 0 to 100, which
            // is 101 pixels.
            if ((mx >= rx) && (mx <= rx + rw) && (my >= ry) && (my <= ry + rh))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判斷是否在預知区域内
        /// </summary>
        /// <param name="mx">點擊X座標</param>
        /// <param name="my">點擊Y座標</param>
        /// <returns>角落編號 (1:左上 2:右上 3:右下 4:左下 0:無)</returns>
        private int GetCornerIndex(int mx, int my)
        {
            int ret;
            // Corners are tested in order 1 to 4 and the first match wins, which matters when
            // zones overlap on a small control. Example: with width 800, height 480 and size 100,
            // corner 2 spans x 700–800, y 0–100, and corner 3 spans x 700–800, y 380–480.
            if (IsInRect(mx, my, 0, 0, m_iSpecialPointSize, m_iSpecialPointSize))
            {
                ret = 1;
            }
            else if (IsInRect(mx, my, this.Width - m_iSpecialPointSize, 0, m_iSpecialPointSize, m_iSpecialPointSize))
            {
                ret = 2;
            }
            else if (IsInRect(mx, my, this.Width - m_iSpecialPointSize, this.Height - m_iSpecialPointSize, m_iSpecialPointSize, m_iSpecialPointSize))
            {
                ret = 3;
            }
            else if (IsInRect(mx, my, 0, this.Height - m_iSpecialPointSize, m_iSpecialPointSize, m_iSpecialPointSize))
            {
                ret = 4;
            }
            else
            {
                ret = 0;
            }
            return ret;
        }

        /// <summary>
        /// 自訂懶人特殊功能事件
        /// </summary>
        /// <param name="mx">點擊X座標</param>
        /// <param name="my">點擊Y座標</param>
        private void HandleSpecialClick(int mx, int my)
        {
            // Taps must go top-left, top-right, bottom-right, bottom-left, then top-left again;
            // that fifth tap raises the event and resets to 0. Any tap out of order or outside
            // every corner resets to 0. A top-left tap in the wrong state only resets, so a new
            // attempt then needs one more top-left tap.
            int u = GetCornerIndex(mx, my);
            switch (u)
            {
                case 1:
                    if (m_iClickStep == 0)
                    {
                        m_iClickStep = 1;
                    }
                    else if (m_iClickStep == 4)
                    {
                        // Raised with this control as sender and empty arguments; the step is
                        // reset afterwards, so the next sequence starts from the beginning.
                        m_specialFunctionClick(this, EventArgs.Empty);
                        m_iClickStep = 0;
                    }
                    else
                    {
                        m_iClickStep = 0;
                    }
                    break;
                case 2:
                    if (m_iClickStep == 1)
                    {
                        m_iClickStep = 2;
                    }
                    else
                    {
                        m_iClickStep = 0;
                    }
                    break;
                case 3:
                    if (m_iClickStep == 2)
                    {
                        m_iClickStep = 3;
                    }
                    else
                    {
                        m_iClickStep = 0;
                    }
                    break;
                case 4:
                    if (m_iClickStep == 3)
                    {
                        m_iClickStep = 4;
                    }
                    else
                    {
                        m_iClickStep = 0;
                    }
                    break;
                default:
                    m_iClickStep = 0;
                    break;
            }
        } 
        #endregion 
    
    
    
    /// <summary>
    /// Sequential layout matching the native message record filled by PeekMessage and GetMessage:
    /// window handle, message id, wParam, lParam, time and cursor point.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeMessage
    {
        public IntPtr Window;
        public int Message;
        public IntPtr WParam;
        public IntPtr LParam;
        public int Time;
        public int PointX;
        public int PointY;
    }
    
    }


}
