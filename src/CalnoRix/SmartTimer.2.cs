/*
 * Counts a millisecond value up or down between StartTime and EndTime, paced by a Windows Forms
 * timer and measured with the high-resolution performance counter imported from coredll.dll. Start
 * picks the direction by comparing the two times, takes a counter baseline and enables the timer.
 * The tick handler then turns counter ticks into elapsed milliseconds, subtracts any paused time,
 * updates the current value, and raises Tick, OnIntervalSeriesTick or OnFinishTick. Pause and
 * Start share the pause readings so that paused spans are left out, and Stop clears that state.
 * Helper methods split milliseconds into hours, minutes, seconds and milliseconds, format them as
 * colon-separated strings, and step the current value by whole units so it can be edited.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Licensing;

namespace CalnoRix
{
    public class SmartTimer : System.ComponentModel.Component
    {
        #region Clean Code - PINVOKEs

        /// <summary>
        /// Reads the current high-resolution counter value into p0. The elapsed-time math in this
        /// class divides differences of these readings by iCyclesPerSecond.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private static extern bool QueryPerformanceCounter(out long p0);

        /// <summary>
        /// Reads the rate of that counter in counts per second.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private static extern bool QueryPerformanceFrequency(out long p0);

        #endregion

        #region Clean Code - Destructors

        /// <summary>
        /// Disposes the container made by InitializeComponent only when disposing explicitly, then
        /// lets the base Component release itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion  

        #region Clean Code - Members

        #region Types

        /// <summary>
        /// Holds a duration split into parts. dwHour is not capped at 24, so the day formats derive
        /// days from it.
        /// </summary>
        public struct TIMESFORMAT
        {
            public long dwHour;
            public long dwMinute;
            public long dwSec;
            public long dwMillisecond;
        };

        /// <summary>
        /// Selects a layout for the format methods. Any value not listed gives an empty string.
        /// </summary>
        public enum FORMATTYPENO
        {
            M_S = 1,
            H_M = 2,
            M_S_MS = 3,
            H_M_S = 4,
            H_M_S_MS = 5,
            D_H_M = 6,
            D_H_M_S = 7
        };

        /// <summary>
        /// Selects the unit by which SetNowMillisecondInc and SetNowMillisecondDec step the current
        /// value.
        /// </summary>
        public enum SETNOWTIMES
        {
            HOUR = 1,
            MINUTE = 2,
            SECOND = 3
        }

        #endregion

        #region Private Member Variables

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Start and SetNowFormatTimes return early unless this equals Valid.
        /// </summary>
        private LicenseGuard.LoadResult licenseResult;

        /// <summary>
        /// Cyclic list of millisecond gaps between OnIntervalSeriesTick events. Null turns that
        /// event off.
        /// </summary>
        private int[] iIntervalSeries;
        /// <summary>
        /// Index of the series entry passed with the next OnIntervalSeriesTick. It wraps to 0 after
        /// the last entry.
        /// </summary>
        private int iIntervalIndex;

        // Elapsed milliseconds at which the next interval series tick is raised
        private int iElapsedTicks;

        //Start, End Millisecond
        private long iStartTime;
        private long iEndTime;

        //Now Millisecond
        private long iNowMilliseconds;
        /// <summary>
        /// Milliseconds elapsed since a fresh Start, minus paused time. The tick handler writes it
        /// and NowIncMillisecond exposes it.
        /// </summary>
        private long iNowIncMilliseconds;

        //Now Format Time
        private long iNowFormatTime;
        /// <summary>
        /// Filled from iNowMilliseconds by SetNowFormatTimes, so it is current only right after
        /// that call.
        /// </summary>
        private TIMESFORMAT iNowFormatTimes;

        // Count direction (start time is not greater than end time)
        private bool isCountUp;

        /// <summary>
        /// Its Interval sets how often ticks arrive. The counted time itself comes from the
        /// performance counter, so a late tick does not make the count drift.
        /// </summary>
        private System.Windows.Forms.Timer tTimer;

        //Timer start
        private bool isTimerStart; // = false;

        // Pause
        private bool isTimePause = false;

        /// <summary>
        /// Counter readings taken at Pause and at the Start that follows. Their difference,
        /// converted to milliseconds, is added to iElapseHolder.
        /// </summary>
        private long iCountPauseBeginTicks;
        private long iCountPauseEndTicks;

        /// <summary>
        /// Subtracted from every elapsed reading so that paused spans do not advance the count.
        /// Stop and SetResetCounts clear it.
        /// </summary>
        private long iElapseHolder; // Paused time, in milliseconds

        /// <summary>
        /// Signature of OnIntervalSeriesTick, which receives the index of the series entry just
        /// reached.
        /// </summary>
        public delegate void EventHandler1(int iIntervalIndex);
        /// <summary>
        /// Raised once the count passes EndTime, right after a final Tick.
        /// </summary>
        public event EventHandler OnFinishTick;
        public event EventHandler Tick;
        public event EventHandler1 OnIntervalSeriesTick;

        #endregion

        #region Performance Counter

        /// <summary>
        /// Counter baseline taken when a fresh run starts. Elapsed time is measured from it, and
        /// resuming after a pause leaves it unchanged.
        /// </summary>
        private long iCountTicks;
        /// <summary>
        /// Latest counter reading, taken by GetElapsedTicks.
        /// </summary>
        private long iCountEndTicks;
        /// <summary>
        /// Counts per second, the divisor for every conversion from counter ticks to time.
        /// </summary>
        private long iCyclesPerSecond;

        // Stop Watch
        private long iCountTicks2;
        /// <summary>
        /// Second reading of the separate stopwatch, taken by StopWatch.
        /// </summary>
        private long iCountTicks2BUF;

        #endregion

        #endregion

        #region Clean Code - Methods

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }


        /// <summary>
        /// Returns the component to an idle state after a run finishes. It clears the counter
        /// readings and the pause bookkeeping, marks the component not started, and sets the
        /// current value to EndTime in either direction.
        /// </summary>
        private void SetResetCounts()
        {
            iCountTicks = 0;
            iCountEndTicks = 0;

            if (isCountUp)
            {
                iNowMilliseconds = iEndTime;
            }
            else
            {
                iNowMilliseconds = iEndTime;
            }

            isTimePause = false;
            iElapseHolder = 0;
            iCountPauseBeginTicks = 0;
            iCountPauseEndTicks = 0;
            isTimerStart = false;
        }

        /// <summary>
        /// Prepares a fresh run by zeroing the series position and the elapsed value, then takes
        /// the counter baseline. Sleep(0) gives up the rest of the thread's time slice just before
        /// the reading.
        /// </summary>
        private void setInitElapsedTicks()
        {
            iCountTicks = 0;
            iCountEndTicks = 0;
            iIntervalIndex = 0;
            iElapsedTicks = 0;
            iNowIncMilliseconds = 0;
            System.Threading.Thread.Sleep(0);

            QueryPerformanceCounter(out iCountTicks);
        }

        /// <summary>
        /// Converts counter ticks since the baseline to milliseconds, then subtracts paused time.
        /// Example: at 1,000,000 counts per second, a difference of 2,500,000 counts is 2500 ms,
        /// and with 300 ms paused the result is 2200.
        /// </summary>
        private long GetElapsedTicks()
        {
            // Gets the current counter value
            QueryPerformanceCounter(out iCountEndTicks);

            // Elapsed milliseconds without the paused time
            return (long)((((double)iCountEndTicks - (double)iCountTicks) / iCyclesPerSecond) * 1000.0 - iElapseHolder);
        }

        /// <summary>
        /// Splits iNowMilliseconds into the iNowFormatTimes fields by taking off each larger unit
        /// before dividing. The fields are left as they were when licenseResult is not Valid.
        /// Example: 3,723,456 ms gives 1 h, 2 min, 3 s and 456 ms.
        /// </summary>
        private void SetNowFormatTimes()
        {
            if (licenseResult != LicenseGuard.LoadResult.Valid)
                return;

            // Get Hour
            iNowFormatTimes.dwHour = iNowMilliseconds / (3600 * 1000);

            // Get Minute
            iNowFormatTimes.dwMinute = (iNowMilliseconds - (iNowFormatTimes.dwHour * 60 * 60 * 1000)) / (60 * 1000);

            // Get Second
            iNowFormatTimes.dwSec
                = (iNowMilliseconds
                    - ((iNowFormatTimes.dwHour * 60 * 60 * 1000)
                        + (iNowFormatTimes.dwMinute * 60 * 1000)))
                    / 1000;

            // Get Result of Remain
            iNowFormatTimes.dwMillisecond = (long)(iNowMilliseconds - ((iNowFormatTimes.dwHour * 60 * 60 * 1000)
                                                     + (iNowFormatTimes.dwMinute * 60 * 1000)
                                                     + (iNowFormatTimes.dwSec * 1000)));

        }

        #endregion

        #region Clean Code - Properties

        /// <summary>
        /// Setting a new array does not reset iIntervalIndex or iElapsedTicks. Only a fresh Start
        /// resets them.
        /// </summary>
        public int[] IntervalSeries
        {
            get
            {
                return iIntervalSeries;
            }

            set
            {
                iIntervalSeries = value;
            }
        }

        /// <summary>
        /// Passes straight through to the Forms timer, so it sets in milliseconds how often the
        /// tick handler runs.
        /// </summary>
        public int Interval
        {
            get
            {
                return this.tTimer.Interval;
            }

            set
            {
                this.tTimer.Interval = value;
            }
        }

        //Start, End Millisecond
        public long StartTime
        {
            get
            {
                return iStartTime;
            }

            // Also moves the current value to the new start, so NowMillisecond reads it before
            // Start is called.
            set
            {
                iStartTime = value;
                iNowMilliseconds = iStartTime;
            }
        }

        public long EndTime
        {
            get
            {
                return iEndTime;
            }

            // A change made during a run takes effect at the next tick's finish check.
            set
            {
                iEndTime = value;
            }
        }

        //Now Millisecond
        public long NowMillisecond
        {
            get
            {
                return iNowMilliseconds;
            }

            // Accepted only while isCountUp is false, which holds before the first Start and after
            // a Start that counted down. During a run the next tick overwrites the value.
            set
            {
                if (!isCountUp)
                {
                    iNowMilliseconds = value;
                }
            }
        }

        public long NowIncMillisecond
        {
            get
            {
                return iNowIncMilliseconds;
            }
        }

        //Now Format Time
        public long NowFormatTime
        {
            get
            {
                SetNowFormatTimes();
                // Packs the parts into one decimal number laid out as H MM SS mmm. For example, 1
                // h 2 min 3 s 456 ms gives 10,203,456.
                iNowFormatTime = (iNowFormatTimes.dwHour * 10000000)
                               + (iNowFormatTimes.dwMinute * 100000)
                               + (iNowFormatTimes.dwSec * 1000)
                               + iNowFormatTimes.dwMillisecond;
                return iNowFormatTime;
            }
        }

        public TIMESFORMAT NowFormatTimes
        {
            get
            {
                // Recomputed on every read so that it follows iNowMilliseconds, as long as the
                // license result is Valid.
                SetNowFormatTimes();
                return iNowFormatTimes;
            }
        }

        //Getter / Setter
        public bool IsStart
        {
            get
            {
                // True from Start until Stop or a finished run. A paused run still reports true.
                return (isTimerStart == true);
            }
        }

        #endregion

        #region interface

        /// <summary>
        /// Formats the current value after refreshing the cached parts. The padding sets a minimum
        /// width, so hours above 99 print with more digits.
        /// </summary>
        public string GetNowTimeFormatString(FORMATTYPENO formatNo)
        {
            string result;

            //Get Formats
            SetNowFormatTimes();

            // Format Set
            switch (formatNo)
            {
                // Minutes, seconds
                case FORMATTYPENO.M_S:
                    // Hours are dropped, so the minutes wrap every hour: 3,723,456 ms prints as
                    // 02:03.
                    result = iNowFormatTimes.dwMinute.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwSec.ToString("00");
                    break;

                // Minutes, seconds, and milliseconds
                case FORMATTYPENO.M_S_MS:
                    // Milliseconds follow a colon and always use at least three digits.
                    result = iNowFormatTimes.dwMinute.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwSec.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwMillisecond.ToString("000");
                    break;
                // Hour, minute, seconds, and milliseconds
                case FORMATTYPENO.H_M_S_MS:
                    result = iNowFormatTimes.dwHour.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwMinute.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwSec.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwMillisecond.ToString("000");
                    break;
                case FORMATTYPENO.D_H_M:
                    // Days come from whole hours. For example, 50 hours gives 02 days and 02
                    // hours.
                    long lDay = (iNowFormatTimes.dwHour / 24);
                    long lHour = (iNowFormatTimes.dwHour % 24);

                    result = lDay.ToString("00")
                           + ":"
                           + lHour.ToString("00")
                           + ":" 
                           + iNowFormatTimes.dwMinute.ToString("00");
                    break;

                // Hour and minute
                case FORMATTYPENO.H_M:
                    result = iNowFormatTimes.dwHour.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwMinute.ToString("00");
                    break;

                // Hour, minute, and seconds 
                case FORMATTYPENO.H_M_S:
                    result = iNowFormatTimes.dwHour.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwMinute.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwSec.ToString("00");
                    break;

                case FORMATTYPENO.D_H_M_S:

                    lDay  = (iNowFormatTimes.dwHour / 24);
                    lHour = (iNowFormatTimes.dwHour % 24);

                    result = lDay.ToString("00")
                           + ":"
                           + lHour.ToString("00")
                           + ":" 
                           + iNowFormatTimes.dwMinute.ToString("00")
                           + ":"
                           + iNowFormatTimes.dwSec.ToString("00");
                    break;

                // Any unlisted format number gives an empty string.
                default:
                    result = "";
                    break;
            }
            // Return Format String
            return result;
        }

        /// <summary>
        /// Uses the same layouts as GetNowTimeFormatString but for a duration the caller supplies,
        /// split by the TIMESFORMAT overload. It neither reads nor changes the current value and
        /// does not check the license result.
        /// </summary>
        public string GetTimeFormatString(long dwTotMillisecond, FORMATTYPENO formatNo)
        {
            string result;

            // Split milliseconds into hour, minute, second and millisecond
            TIMESFORMAT _dwTime = GetTimeFormatString(dwTotMillisecond);

            // Format Set
            switch (formatNo)
            {
                // Minutes, seconds
                case FORMATTYPENO.M_S:
                    result = _dwTime.dwMinute.ToString("00")
                           + ":"
                           + _dwTime.dwSec.ToString("00");
                    break;
                // Minutes, seconds, and milliseconds
                case FORMATTYPENO.M_S_MS:
                    result = _dwTime.dwMinute.ToString("00")
                           + ":"
                           + _dwTime.dwSec.ToString("00")
                           + ":"
                           + _dwTime.dwMillisecond.ToString("000");
                    break;
                // Hour, minute, seconds, and milliseconds
                case FORMATTYPENO.H_M_S_MS:
                    result = _dwTime.dwHour.ToString("00")
                           + ":"
                           + _dwTime.dwMinute.ToString("00")
                           + ":"
                           + _dwTime.dwSec.ToString("00")
                           + ":"
                           + _dwTime.dwMillisecond.ToString("000");
                    break;
                case FORMATTYPENO.D_H_M:
                    long lDay = (_dwTime.dwHour / 24);
                    long lHour = (_dwTime.dwHour % 24);

                    result = lDay.ToString("00")
                           + ":"
                           + lHour.ToString("00")
                           + ":"
                           + _dwTime.dwMinute.ToString("00");
                    break;
                // Hour and minute
                case FORMATTYPENO.H_M:
                    result = _dwTime.dwHour.ToString("00")
                           + ":"
                           + _dwTime.dwMinute.ToString("00");
                    break;
                // Hour, minute, and seconds 
                case FORMATTYPENO.H_M_S:
                    result = _dwTime.dwHour.ToString("00")
                           + ":"
                           + _dwTime.dwMinute.ToString("00")
                           + ":"
                           + _dwTime.dwSec.ToString("00");
                    break;

                case FORMATTYPENO.D_H_M_S:
                    lDay = (_dwTime.dwHour / 24);
                    lHour = (_dwTime.dwHour % 24);

                    result = lDay.ToString("00")
                        + ":"
                        + lHour.ToString("00")
                        + ":"
                        + _dwTime.dwMinute.ToString("00")
                        + ":"
                        + _dwTime.dwSec.ToString("00");
                    break;
                default:
                    result = "";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Splits a duration by taking off each larger unit before dividing. C# integer division
        /// truncates toward zero, so a negative input gives parts that are zero or negative: -1500
        /// ms becomes 0 h, 0 min, -1 s and -500 ms.
        /// </summary>
        public TIMESFORMAT GetTimeFormatString(long dwTotMillisecond)
        {
            TIMESFORMAT ts;

            // Get hour
            ts.dwHour = (long)(dwTotMillisecond / (3600 * 1000));

            // Get minutes
            ts.dwMinute = (dwTotMillisecond - (ts.dwHour * 60 * 60 * 1000)) / (60 * 1000);

            //Get seconds
            ts.dwSec = (dwTotMillisecond
                        - ((ts.dwHour * 60 * 60 * 1000)
                        + (ts.dwMinute * 60 * 1000)))
                     / 1000;

            // Get milliseconds
            ts.dwMillisecond = (long)(dwTotMillisecond
                                        - ((ts.dwHour * 60 * 60 * 1000)
                                          + (ts.dwMinute * 60 * 1000)
                                          + (ts.dwSec * 1000)) );

            return ts;
        }

        /// <summary>
        /// I dont know the correct term, but some timer like to count from 15:00 to 00:00.
        /// </summary>
        public bool SetNowMillisecondDec(SmartTimer.SETNOWTIMES setField, long dwMinMillisecond)
        {
            // Steps down by a single unit.
            return SetNowMillisecondDec(setField, dwMinMillisecond, 1);
        }

        /// <summary>
        /// Lowers the current value by iStep units of setField after first truncating it to a whole
        /// unit. It returns false without any change when the value is not above dwMinMillisecond.
        /// Example for MINUTE with step 1: 150,000 ms truncates to 120,000 and becomes 60,000. The
        /// bound is checked before the step and not after it, so the result can end below
        /// dwMinMillisecond.
        /// </summary>
        public bool SetNowMillisecondDec(SmartTimer.SETNOWTIMES setField, long dwMinMillisecond, int iStep)
        {
            switch (setField)
            {
                // Jump to previous Minute
                case SmartTimer.SETNOWTIMES.MINUTE:
                    if (iNowMilliseconds > dwMinMillisecond)
                    {
                        if (iNowMilliseconds % (60 * 1000) != 0)
                            iNowMilliseconds = iNowMilliseconds - (iNowMilliseconds % (60 * 1000));
                        iNowMilliseconds = iNowMilliseconds - (60 * 1000 * iStep);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // Jump to previous Hour
                case SmartTimer.SETNOWTIMES.HOUR:
                    if (iNowMilliseconds > dwMinMillisecond)
                    {
                        if (iNowMilliseconds % (60 * 60 * 1000) != 0)
                            iNowMilliseconds = iNowMilliseconds - (iNowMilliseconds % (60 * 60 * 1000));
                        iNowMilliseconds = iNowMilliseconds - (60 * 60 * 1000 * iStep);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // Jump to previous Second
                case SmartTimer.SETNOWTIMES.SECOND:
                    if (iNowMilliseconds > dwMinMillisecond)
                    {
                        if (iNowMilliseconds % 1000 != 0)
                            iNowMilliseconds = iNowMilliseconds - (iNowMilliseconds % 1000);
                        iNowMilliseconds = iNowMilliseconds - (1000 * iStep);                        
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // Any other setField leaves the value unchanged, but it is still copied below and
                // the method returns true.
                default:
                    break;
            }

            // Copies the edited value into EndTime when the last Start counted up and into
            // StartTime otherwise, so the edit persists as the target or as the starting point of
            // the next run.
            if (isCountUp)
                iEndTime = iNowMilliseconds;
            else
                iStartTime = iNowMilliseconds;

            return true;
        }

        /// <summary>
        /// I dont know the correct term, but some timer like to count from 00:00 to 15:00.
        /// </summary>
        public bool SetNowMillisecondInc(SmartTimer.SETNOWTIMES setField, long dwMaxMillisecond)
        {
            return SetNowMillisecondInc(setField, dwMaxMillisecond, 1);
        }

        /// <summary>
        /// Mirrors SetNowMillisecondDec: it truncates to a whole unit and then adds iStep units,
        /// and it fails when the value is not below dwMaxMillisecond. Example for SECOND: 4,250 ms
        /// becomes 4,000 and then 5,000.
        /// </summary>
        public bool SetNowMillisecondInc(SmartTimer.SETNOWTIMES setField, long dwMaxMillisecond, int iStep)
        {
            switch (setField)
            {
                // Jump to next Minute
                case SmartTimer.SETNOWTIMES.MINUTE:
                    if (iNowMilliseconds < dwMaxMillisecond)
                    {
                        if (iNowMilliseconds % (60 * 1000) != 0)
                            iNowMilliseconds = iNowMilliseconds - (iNowMilliseconds % (60 * 1000));
                        iNowMilliseconds = iNowMilliseconds + (60 * 1000 * iStep);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // Jump to next Hour
                case SmartTimer.SETNOWTIMES.HOUR:
                    if (iNowMilliseconds < dwMaxMillisecond)
                    {
                        if (iNowMilliseconds % (60 * 60 * 1000) != 0)
                            iNowMilliseconds = iNowMilliseconds - (iNowMilliseconds % (60 * 60 * 1000));
                        iNowMilliseconds = iNowMilliseconds + (60 * 60 * 1000 * iStep);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // Jump to next Second
                case SmartTimer.SETNOWTIMES.SECOND:
                    if (iNowMilliseconds < dwMaxMillisecond)
                    {
                        if (iNowMilliseconds % 1000 != 0)
                            iNowMilliseconds = iNowMilliseconds - (iNowMilliseconds % 1000);
                        iNowMilliseconds = iNowMilliseconds + (1000 * iStep);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }

            // Writes back to EndTime or StartTime the same way the decrementing method does.
            if (isCountUp)
                iEndTime = iNowMilliseconds;
            else
                iStartTime = iNowMilliseconds;

            return true;
        }

        /// <summary>
        /// Begins or resumes a run. A fresh run sets the direction, resets the value to StartTime,
        /// enables the timer and takes the counter baseline. A resume after Pause adds the paused
        /// span to iElapseHolder and re-enables the timer without moving the baseline.
        /// </summary>
        public void Start()
        {
            if (licenseResult != LicenseGuard.LoadResult.Valid)
                return;

            // Set before the running check, so calling Start again while running keeps IsStart
            // true and does nothing else.
            isTimerStart = true;

            // Already running
            if (this.tTimer.Enabled)
                return;

            // Equal times count up, and such a run finishes on the first tick at which elapsed
            // time is above zero.
            if (iStartTime <= iEndTime) { this.isCountUp = true; }
            else { this.isCountUp = false; }

            if (isTimePause == false)
            {
                iNowMilliseconds = iStartTime;
                if (this.tTimer != null)
                    this.tTimer.Enabled = true;

                // Resets the series position and takes the baseline that this run's elapsed time
                // is measured from.
                setInitElapsedTicks();
                // The first series event fires once elapsed time reaches the first entry. An empty
                // array throws on this index.
                if (iIntervalSeries != null)
                    iElapsedTicks = iIntervalSeries[iIntervalIndex];
            }
            else
            {
                //- After pause -
                QueryPerformanceCounter(out iCountPauseEndTicks);

                //Unit: Millisecond
                iElapseHolder += (long)((((double)iCountPauseEndTicks - (double)iCountPauseBeginTicks) / iCyclesPerSecond) * 1000.0);
                // Clearing the flag lets a later Pause take a new begin reading.
                isTimePause = false;

                if (this.tTimer != null)
                    this.tTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Acts only while the timer is running. It stops the ticks and records the counter once,
        /// so the next Start can subtract the paused span. Calling it while stopped does nothing.
        /// </summary>
        public void Pause()
        {
            // only when tTimer.Enabled is true, can be paused.
            if (this.tTimer.Enabled)
            {
                this.tTimer.Enabled = false;
                if (isTimePause == false)
                {
                    isTimePause = true;

                    QueryPerformanceCounter(out iCountPauseBeginTicks);
                }
            }
        }

        /// <summary>
        /// Stops ticking and discards the pause bookkeeping while keeping the current value.
        /// Because the pause flag is cleared, the next Start begins a fresh run.
        /// </summary>
        public void Stop()
        {
            if (this.tTimer != null)
                this.tTimer.Enabled = false;

            if (isTimePause)
                isTimePause = false;
            iElapseHolder = 0;
            isTimerStart = false;
        }
        #endregion

        #region Module Operation
        /// <summary>
        /// Separate stopwatch that shares only the counter rate with the timer. StartWatch and
        /// StopWatch each record one reading.
        /// </summary>
        public void StartWatch()
        {
            QueryPerformanceCounter(out iCountTicks2);
        }

        public void StopWatch()
        {
            QueryPerformanceCounter(out iCountTicks2BUF);
        }

        public double StopWatchElapsedMicrosecond
        {
            get
            {
                // Divides the counter difference by iCyclesPerSecond. It uses whatever pair of
                // readings was last recorded, so it has meaning only after both calls.
                return ((double)iCountTicks2BUF - (double)iCountTicks2) / iCyclesPerSecond;
            }
        }
        #endregion

        #region Event Method

        /// <summary>
        /// Handles a timer tick: it computes elapsed time, moves the current value in the run's
        /// direction, and checks for the finish before the interval series.
        /// </summary>
        private void develop_Tick(object sender, System.EventArgs e)
        {
            iNowIncMilliseconds = GetElapsedTicks();

            if (this.isCountUp) // Count-up
            {
                iNowMilliseconds = this.iStartTime + iNowIncMilliseconds;

                // Finishes once the value passes EndTime, not when it equals it. With start 0 and
                // end 5000, a tick at 5,010 ms elapsed finishes the run.
                if (this.iEndTime < iNowMilliseconds) //Stop
                {
                    // Resets state and disables the timer before raising the final Tick and then
                    // OnFinishTick, so handlers see IsStart as false and NowMillisecond at
                    // EndTime.
                    SetResetCounts();

                    this.tTimer.Enabled = false;
                    if (this.Tick != null)
                        Tick(sender, e);
                    if (OnFinishTick != null)
                        OnFinishTick(sender, e);
                    return;
                }
            }
            else // Count-down
            {
                iNowMilliseconds = this.iStartTime - iNowIncMilliseconds;

                // Mirrors the count-up case: the run finishes once the value drops below EndTime.
                // With start 60,000 and end 0, it finishes when elapsed time exceeds 60,000 ms.
                if (this.iEndTime > iNowMilliseconds) //Stop
                {
                    SetResetCounts();

                    this.tTimer.Enabled = false;
                    if (this.Tick != null)
                        Tick(sender, e);
                    if (OnFinishTick != null)
                        OnFinishTick(sender, e);
                    return;
                }
            }

            // Timer, Not Finished
            if (this.iIntervalSeries != null
                && iElapsedTicks <= iNowIncMilliseconds) // elapsed time reached the next interval of the series
            {
                // At most one series event fires per tick. If a late tick crosses several entries,
                // the rest fire on later ticks.
                if (OnIntervalSeriesTick != null)
                    OnIntervalSeriesTick(iIntervalIndex);
                // Advances the index, wrapping it to 0, then adds that entry to the running
                // target. With {1000, 500}, events fire at 1000 ms (index 0), 1500 ms (index 1)
                // and 2500 ms (index 0).
                this.iIntervalIndex = (this.iIntervalIndex < (iIntervalSeries.Length - 1)) ? this.iIntervalIndex + 1 : 0;
                iElapsedTicks += iIntervalSeries[iIntervalIndex];
            }

            // The regular Tick, raised on every tick that does not finish the run, after any
            // series event.
            if (this.Tick != null)
                Tick(sender, e);
        }

        #endregion
    }
}
