/*
 * Provides the button's timer as a background thread that sleeps for the interval and then runs
 * the tick handlers on the owner control's thread through Control.Invoke, so handlers may touch
 * the control. SetRunning(true) starts the thread once, and SetRunning(false) clears the flag and
 * aborts the thread. The interval is read before each sleep, so SetInterval affects the next wait.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace CalnoRix
{
    public partial class SmartButton
    {
        #region "Wrap Timer"
        internal class RepeatTimer  //Thread based timer raising its tick on the owner's thread
        {
            #region "RepeatTimer.members"
            private System.Threading.Thread m_Thread;
            private int m_iInterval;
            private bool m_bEnabled;
            private Control m_Owner;
            private System.EventHandler m_Tick;
            #endregion

            public RepeatTimer(Control owner)
            {
                m_Owner = owner;
            }

            /// <summary>
            /// Loops until the flag is cleared. Invoke blocks until the handler finishes, so ticks
            /// never overlap.
            /// </summary>
            private void TimerRun()
            {
                while (true)
                {
                    if (!m_bEnabled)
                    {
                        return;
                    }

                    System.Threading.Thread.Sleep(m_iInterval);
                    System.EventHandler tick = m_Tick;
                    if (tick != null)
                    {
                        m_Owner.Invoke(tick, new object[2] { (object)this, System.EventArgs.Empty });
                    }
                }
            }

            #region "RepeatTimer.Properties"
            public void SetInterval(int ivalue)
            {
                m_iInterval = ivalue;
            }

            public int GetInterval()
            {
                return m_iInterval;
            }

            /// <summary>
            /// Starting while a thread exists only sets the flag. Stopping discards the thread, so
            /// the next start creates a new one.
            /// </summary>
            public void SetRunning(bool value)
            {
                m_bEnabled = value;

                if (m_bEnabled)
                {
                    if (m_Thread == null)
                    {
                        m_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(TimerRun));
                        m_Thread.Priority = System.Threading.ThreadPriority.AboveNormal;
                        m_Thread.IsBackground = true;
                        m_Thread.Start();
                    }
                }
                else
                {
                    if (m_Thread != null)
                    {
                        m_Thread.Abort();
                        m_Thread = null;
                    }
                }
            }

            public bool IsRunning()
            {
                return m_bEnabled;
            }

            /// <summary>
            /// Handlers are combined into one multicast delegate, and all of them run on each tick.
            /// </summary>
            public void AddTickHandler(System.EventHandler value)
            {
                m_Tick = (System.EventHandler)System.Delegate.Combine(m_Tick, value);
            }

            public void RemoveTickHandler(System.EventHandler value)
            {
                m_Tick = (System.EventHandler)System.Delegate.Remove(m_Tick, value);
            }
            #endregion
        }
        #endregion
    }
}
