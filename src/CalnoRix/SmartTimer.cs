/*
 * Measures elapsed time for a forms application. It reads a high-resolution performance counter on
 * each tick of a Windows Forms timer and moves a current time up or down from a start time toward
 * an end time. Start picks the direction, stores a counter baseline and enables the timer; each
 * tick recomputes elapsed milliseconds minus paused time, updates the current time, fires the
 * interval-series, tick and finish events, and resets and stops once the end is passed. Pause and
 * Start share the pause fields, so paused spans are subtracted on resume. Counting and the
 * current-time parts do nothing unless the value from LicenseChecker.ExtractComponents equals 3.
 */
namespace CalnoRix {
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using System.Threading;
  using System.Windows.Forms;
  using LicenseGuard;

  public class SmartTimer : System.ComponentModel.Component {
    /// <summary>
    /// Signature of OnIntervalSeriesTick; the argument is the index into IntervalSeries of the
    /// interval that has just elapsed.
    /// </summary>
    public delegate void EventHandler1(int iIntervalIndex);

    /// <summary>
    /// Selects the layout used by both formatting methods; numbering starts at 1, and a value
    /// outside the listed names yields an empty string.
    /// </summary>
    public enum FORMATTYPENO {
      M_S = 1,
      H_M,
      M_S_MS,
      H_M_S,
      H_M_S_MS,
      D_H_M,
      D_H_M_S,
    }

    /// <summary>
    /// Selects the unit that SetNowMillisecondInc and SetNowMillisecondDec truncate to and step by;
    /// numbering starts at 1.
    /// </summary>
    public enum SETNOWTIMES {
      HOUR = 1,
      MINUTE,
      SECOND
    } ;

    /// <summary>
    /// A millisecond total split into parts; dwHour is not wrapped at 24, so 50 hours stays 50 and
    /// only the D_ formats split out days.
    /// </summary>
    public struct TIMESFORMAT {
      public long dwHour;
      public long dwMinute;
      public long dwSec;
      public long dwMillisecond;
    }

    #region ◈ PocketPC QueryPerformanceCounter APIs(★) ◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈◈

    /// <summary>
    /// P/Invoke entries into coredll.dll; the counter gives raw counts and the frequency gives
    /// counts per second, and every elapsed-time formula divides one by the other.
    /// </summary>
    [DllImport("coredll.dll")]
    private static extern bool QueryPerformanceCounter(out long param0);

    [DllImport("coredll.dll")]
    private static extern bool QueryPerformanceFrequency(out long param0);

    #endregion

    /// <summary>
    /// Gate for Start and FGetNowTimes, which act only when it equals 3; the constructors set 2 and
    /// then replace it with the LicenseChecker.ExtractComponents result.
    /// </summary>
    private int                           m__iov_nPlatForm;
    /// <summary>
    /// Per-step interval lengths in ms, used cyclically by the tick handler; null turns interval
    /// events off.
    /// </summary>
    private int[]                         m__iIntervalSeries;
    private int                           m__dwIntervalIndex;
    /// <summary>
    /// Cumulative threshold in ms since Start; the next interval event fires when elapsed time
    /// reaches it.
    /// </summary>
    private int                           m__iIntervalMs;
    private long                          m__lStartMillisecond;
    private long                          m__lFinishMillisecond;
    private long                          m__lNowMillisecond;
    /// <summary>
    /// Elapsed ms since Start with paused time removed, refreshed on every tick.
    /// </summary>
    private long                          m__lIncMillisecond;
    private long                          m__lTotalFormatTimeMilliSecond;
    private TIMESFORMAT                   m__stcTimeFormat;
    /// <summary>
    /// True when Start found StartTime &lt;= EndTime, in which case ticks add elapsed time to the
    /// start; false means ticks subtract it.
    /// </summary>
    private bool                          m__bIsDec;
    private System.Windows.Forms.Timer    m___ucTimerControl;
    private bool                          m__bIsStart;
    private bool                          m__bIsPause;
    /// <summary>
    /// Total paused ms, added to at each resume and subtracted by FMilliSecCount; cleared by Stop
    /// and FCountReset.
    /// </summary>
    private long                          m__lPauseMillisecond;
    /// <summary>
    /// Raw counter value captured when Pause was entered.
    /// </summary>
    private long                          m__lPauseTimeOldTimeMillisecond;
    private long                          m__lPauseMillisecondBk;
    /// <summary>
    /// Raw counter baseline captured by FCountStart; elapsed time is measured from it.
    /// </summary>
    private long                          m__lOldTimeMillisecond;
    private long                          m__lMillisecond;
    /// <summary>
    /// Counter frequency in counts per second from QueryPerformanceFrequency; stays 0 if that call
    /// throws.
    /// </summary>
    private long                          m__lTimeFreqMillisecond;
    private long                          m__lWatchStartTime;
    private long                          m__lWatchOldTime;
    private System.ComponentModel.IContainer components;

    public event EventHandler OnFinishTick;

    public event EventHandler Tick;

    /// <summary>
    /// Raised from the tick handler at most once per tick, with the index of the interval that has
    /// elapsed.
    /// </summary>
    public event EventHandler1 OnIntervalSeriesTick;

    /// <summary>
    /// Clears the per-run counters and the interval position, then records the baseline counter;
    /// Thread.Sleep(0) gives up the rest of the current time slice just before that read.
    /// </summary>
    private void FCountStart() {
      this.m__lOldTimeMillisecond = 0;
      this.m__lMillisecond        = 0;
      this.m__dwIntervalIndex     = 0;
      this.m__iIntervalMs         = 0;
      this.m__lIncMillisecond     = 0;

      System.Threading.Thread.Sleep(0);
      QueryPerformanceCounter(out this.m__lOldTimeMillisecond);
    }

    /// <summary>
    /// Returns the run state to idle and clears all pause bookkeeping; the current time becomes
    /// EndTime when m__bIsDec is true and 0 otherwise. The constructors call it before any Start,
    /// while m__bIsDec is still false.
    /// </summary>
    private void FCountReset() {
      if (m__bIsDec == true) {
        this.m__lOldTimeMillisecond = 0;
        this.m__lMillisecond        = 0;
        this.m__lNowMillisecond     = this.m__lFinishMillisecond;
        this.m__bIsPause            = false;
        this.m__lPauseMillisecond   = 0;
        this.m__lPauseTimeOldTimeMillisecond = 0;
        this.m__lPauseMillisecondBk = 0;
      }
      else {
        this.m__lOldTimeMillisecond = 0;
        this.m__lMillisecond        = 0;
        this.m__lNowMillisecond     = 0;
        this.m__bIsPause            = false;
        this.m__lPauseMillisecond   = 0;
        this.m__lPauseTimeOldTimeMillisecond = 0;
        this.m__lPauseMillisecondBk = 0;
      }
    }

    /// <summary>
    /// Returns ms elapsed since the baseline minus paused ms; with frequency 1,000,000, baseline
    /// 2,000,000, reading 5,000,000 and 500 ms paused, it gives 3,000,000 / 1,000,000 * 1000 - 500
    /// = 2500. The raw reading is also left in m__lMillisecond.
    /// </summary>
    private long FMilliSecCount() {
      QueryPerformanceCounter(out this.m__lMillisecond);

      return (Int64) (((double) this.m__lMillisecond -
        (double) this.m__lOldTimeMillisecond) / this.m__lTimeFreqMillisecond *
        1000 - this.m__lPauseMillisecond);
    }

    public SmartTimer() {
      this.m__iov_nPlatForm     = 2;
      // A default end of 100000000000 ms (about 27,778 hours) with StartTime 0 means a fresh
      // instance counts up on Start.
      this.m__lFinishMillisecond = 100000000000;

      this.m___ucTimerControl = new System.Windows.Forms.Timer();
      this.m___ucTimerControl.Tick +=
        new System.EventHandler(this.m___ucTimerControl_Tick);

      // If the frequency call throws, the exception is discarded and the frequency stays 0.
      try {
        QueryPerformanceFrequency(out this.m__lTimeFreqMillisecond);
      }
      catch (Exception ex) {
        ex.ToString();
      }

      this.FCountReset();

      this.m__bIsStart     = false;
      this.m__iIntervalSeries    = null;
      this.InitializeComponent();

      // Any exception from the licence call is discarded, leaving the gate at 2, so Start does
      // nothing.
      try {
        this.m__iov_nPlatForm = (int) LicenseChecker.ExtractComponents();
      }
      catch (Exception ex) {
        ex.ToString();
      }
    }

    /// <summary>
    /// Same setup as the parameterless constructor, plus registration with the given container so
    /// that the container disposes this component; a null container throws at Add.
    /// </summary>
    public SmartTimer(System.ComponentModel.IContainer container) {
      this.m__iov_nPlatForm     = 2;
      this.m__lFinishMillisecond = 100000000000;

      this.m___ucTimerControl = new System.Windows.Forms.Timer();
      this.m___ucTimerControl.Tick +=
        new System.EventHandler(this.m___ucTimerControl_Tick);

      try {
        QueryPerformanceFrequency(out this.m__lTimeFreqMillisecond);
      }
      catch (Exception ex) {
        ex.ToString();
      }

      this.FCountReset();

      this.m__bIsStart     = false;
      this.m__iIntervalSeries    = null;

      container.Add(this);
      this.InitializeComponent();

      try {
        this.m__iov_nPlatForm = (int) LicenseChecker.ExtractComponents();
      }
      catch (Exception ex) {
        ex.ToString();
      }
    }

    /// <summary>
    /// Splits the current time into parts; 3,723,004 ms gives hour 1, minute 2, second 3 and
    /// millisecond 4. When the gate is not 3 the struct keeps its previous contents, which are
    /// zeros on a new instance.
    /// </summary>
    private void FGetNowTimes() {
      if (this.m__iov_nPlatForm == 3) {
        this.m__stcTimeFormat.dwHour = this.m__lNowMillisecond / 3600000;
        this.m__stcTimeFormat.dwMinute =
          (this.m__lNowMillisecond - this.m__stcTimeFormat.dwHour * 3600000) /
          60000;
        this.m__stcTimeFormat.dwSec =
          (this.m__lNowMillisecond -
            (this.m__stcTimeFormat.dwHour * 3600000 +
              this.m__stcTimeFormat.dwMinute * 60000)) / 1000;
        this.m__stcTimeFormat.dwMillisecond = this.m__lNowMillisecond - (
          this.m__stcTimeFormat.dwHour * 3600000 + this.m__stcTimeFormat.dwMinute * 60000
            + this.m__stcTimeFormat.dwSec * 1000);
      }
    }

    /// <summary>
    /// 인터벌 시간의 int 배열을 지정하거나 반환 합니다. ms 단위
    /// </summary>
    public int[] IntervalSeries {
      // The array is stored by reference, so later edits the caller makes to it change the series
      // a running timer uses.
      get { return this.m__iIntervalSeries; }
      set { this.m__iIntervalSeries = value; }
    }

    /// <summary>
    /// 시간 간격에 대한 이벤트 루프의 간격(ms)을 지정합니다.
    /// </summary>
    public int Interval {
      // Passed straight to the Windows Forms timer, which rejects values below 1 with
      // ArgumentOutOfRangeException.
      get { return this.m___ucTimerControl.Interval; }
      set { this.m___ucTimerControl.Interval = value; }
    }

    /// <summary>
    /// 시작 시간(ms) 지정하거나 반환 합니다.
    /// </summary>
    public long StartTime {
      get { return this.m__lStartMillisecond; }
      // Setting the start also moves the current time to it, so the formatters show the new start
      // before Start is called.
      set {
        this.m__lStartMillisecond = value;
        this.m__lNowMillisecond   = this.m__lStartMillisecond;
      }
    }

    /// <summary>
    /// 종료 시간(ms)을 지정하거나 반환 합니다.
    /// </summary>
    public long EndTime {
      get { return this.m__lFinishMillisecond; }
      set { this.m__lFinishMillisecond = value; }
    }

    /// <summary>
    /// 현재 흐르는 시간(ms)을 반환합니다.
    /// </summary>
    public long NowMillisecond {
      get { return this.m__lNowMillisecond; }
      // Ignored while m__bIsDec is true; only Start changes m__bIsDec, so before the first Start
      // the value is always accepted. A running timer overwrites it on its next tick.
      set {
        if (this.m__bIsDec == false) {
          this.m__lNowMillisecond = value;
        }
      }
    }

    /// <summary>
    /// 현재 흐르는 시간(ms)을 반환합니다.
    /// </summary>
    public long NowIncMillisecond {
      get { return this.m__lIncMillisecond; }
    }

    /// <summary>
    /// 현재시간(ms)을 숫자(long) 형식으로 표현 합니다.
    /// </summary>
    public long NowFormatTime {
      // Packs the parts into one decimal-looking number laid out as H MM SS mmm; 1 h 2 min 3 s 4
      // ms gives 10,000,000 + 200,000 + 3,000 + 4 = 10,203,004. The result is also kept in
      // m__lTotalFormatTimeMilliSecond.
      get {
        this.FGetNowTimes();

        this.m__lTotalFormatTimeMilliSecond =
          this.m__stcTimeFormat.dwHour * 10000000 +
            this.m__stcTimeFormat.dwMinute * 100000 +
            this.m__stcTimeFormat.dwSec * 1000 + this.m__stcTimeFormat.dwMillisecond;

        return this.m__lTotalFormatTimeMilliSecond;
      }
    }

    /// <summary>
    /// 현재 시간(ms)을 TimeFormat 구조체로 반환 합니다.
    /// </summary>
    public TIMESFORMAT NowFormatTimes {
      // Returns a copy, because TIMESFORMAT is a value type.
      get {
        this.FGetNowTimes();

        return this.m__stcTimeFormat;
      }
    }

    /// <summary>
    /// 타이머가 시작되었는지를 나타내는 값을 반환합니다.
    /// </summary>
    public bool IsStart {
      get { return this.m__bIsStart; }
    }

    /// <summary>
    /// Current time return
    /// </summary>
    /// <remarks>
    /// Format no : M_S, H_M, M_S_MS, H_M_S, H_M_S_MS, D_H_M, D_H_M_S
    /// </remarks>
    /// <returns>Current time string</returns>
    public string GetNowTimeFormatString(FORMATTYPENO formatNo) {
      // Unknown format values match no case and return this empty string.
      string strReturn = "";

      this.FGetNowTimes();

      switch (formatNo) {
        // H_M shows total hours, not hours within a day; only the D_ cases below divide by 24.
        case FORMATTYPENO.H_M:
          strReturn = this.m__stcTimeFormat.dwHour.ToString("00") + ":" +
            this.m__stcTimeFormat.dwMinute.ToString("00");

          break;

        case FORMATTYPENO.H_M_S:
          strReturn =
            this.m__stcTimeFormat.dwHour.ToString("00") + ":" +
            this.m__stcTimeFormat.dwMinute.ToString("00") + ":" +
            this.m__stcTimeFormat.dwSec.ToString("00");

          break;

        case FORMATTYPENO.H_M_S_MS:
          strReturn =
            this.m__stcTimeFormat.dwHour.ToString("00") + ":" +
            this.m__stcTimeFormat.dwMinute.ToString("00") + ":" +
            this.m__stcTimeFormat.dwSec.ToString("00") + ":" +
            this.m__stcTimeFormat.dwMillisecond.ToString("000");

          break;

        // The minute-based formats drop the hour part, so 3,723,004 ms shows minute 2 and second 3
        // and loses the hour.
        case FORMATTYPENO.M_S:
          strReturn = this.m__stcTimeFormat.dwMinute.ToString("00") + ":" +
            this.m__stcTimeFormat.dwSec.ToString("00");

          break;

        case FORMATTYPENO.M_S_MS:
          strReturn =
            this.m__stcTimeFormat.dwMinute.ToString("00") + ":" +
            this.m__stcTimeFormat.dwSec.ToString("00") + ":" +
            this.m__stcTimeFormat.dwMillisecond.ToString("000");

          break;

        // Days and hours within the day come from the hour count; 50 hours gives day 2 and hour 2.
        case FORMATTYPENO.D_H_M:
          long lDay, lHour;

          lDay  = this.m__stcTimeFormat.dwHour / 24;
          lHour = this.m__stcTimeFormat.dwHour % 24;
          strReturn = lDay.ToString("00") + ":" +
            lHour.ToString("00") + ":" +
            this.m__stcTimeFormat.dwMinute.ToString("00");

          break;

        case FORMATTYPENO.D_H_M_S:
          lDay  = this.m__stcTimeFormat.dwHour / 24;
          lHour = this.m__stcTimeFormat.dwHour % 24;
          strReturn =
            lDay.ToString("00") + ":" + lHour.ToString("00") + ":" +
            this.m__stcTimeFormat.dwMinute.ToString("00") + ":" +
            this.m__stcTimeFormat.dwSec.ToString("00");

          break;
      }

      return strReturn;
    }

    /// <summary>
    /// Millisecond parameter time String
    /// </summary>
    /// <returns>parameter format time string</returns>
    public string GetTimeFormatString(long dwTotMillisecond, FORMATTYPENO formatNo) {
      // The same breakdown as FGetNowTimes, but applied to the argument and without the
      // m__iov_nPlatForm check. Negative input gives negative parts because integer division
      // truncates toward zero: -61,000 gives hour 0, minute -1, second -1 and millisecond 0.
      TIMESFORMAT stcReturn = new TIMESFORMAT();
      string      strReturn = "";

      stcReturn.dwHour = dwTotMillisecond / 3600000;
      stcReturn.dwMinute =
        (dwTotMillisecond - stcReturn.dwHour * 3600000) / 60000;
      stcReturn.dwSec =
        (dwTotMillisecond -
          (stcReturn.dwHour * 3600000 + stcReturn.dwMinute * 60000)) / 1000;
      stcReturn.dwMillisecond = dwTotMillisecond - (
        stcReturn.dwHour * 3600000 + stcReturn.dwMinute * 60000 +
          stcReturn.dwSec * 1000);

      switch (formatNo) {
        case FORMATTYPENO.H_M:
          strReturn = stcReturn.dwHour.ToString("00") + ":" +
            stcReturn.dwMinute.ToString("00");

          break;

        case FORMATTYPENO.H_M_S:
          strReturn =
            stcReturn.dwHour.ToString("00") + ":" + stcReturn.dwMinute.ToString("00") +
              ":" + stcReturn.dwSec.ToString("00");

          break;

        case FORMATTYPENO.H_M_S_MS:
          strReturn =
            stcReturn.dwHour.ToString("00") + ":" + stcReturn.dwMinute.ToString("00") +
              ":" + stcReturn.dwSec.ToString("00") + ":" +
              stcReturn.dwMillisecond.ToString("000");

          break;

        case FORMATTYPENO.M_S:
          strReturn = stcReturn.dwMinute.ToString("00") + ":" +
            stcReturn.dwSec.ToString("00");

          break;

        case FORMATTYPENO.M_S_MS:
          strReturn =
            stcReturn.dwMinute.ToString("00") + ":" + stcReturn.dwSec.ToString("00") +
              ":" + stcReturn.dwMillisecond.ToString("000");

          break;

        case FORMATTYPENO.D_H_M:
          long lDay, lHour;

          lDay  = stcReturn.dwHour / 24;
          lHour = stcReturn.dwHour % 24;
          strReturn = lDay.ToString("00") + ":" +
            lHour.ToString("00") + ":" +
            stcReturn.dwMinute.ToString("00");

          break;

        case FORMATTYPENO.D_H_M_S:
          lDay  = stcReturn.dwHour / 24;
          lHour = stcReturn.dwHour % 24;
          strReturn =
            lDay.ToString("00") + ":" + lHour.ToString("00") + ":" +
            stcReturn.dwMinute.ToString("00") + ":" + stcReturn.dwSec.ToString("00");

          break;
      }

      return strReturn;
    }

    /// <summary>
    /// Time information structure return.
    /// </summary>
    /// <param name="dwTotMillisecond">millisecond</param>
    /// <returns>Millisecond parameter in struct time format</returns>
    public TIMESFORMAT GetTimeFormatString(long dwTotMillisecond) {
      // The same split as the formatting overload, returned as a struct; no text is produced
      // despite the method name.
      TIMESFORMAT stcReturn = new TIMESFORMAT();

      stcReturn.dwHour = dwTotMillisecond / 3600000;
      stcReturn.dwMinute =
        (dwTotMillisecond - stcReturn.dwHour * 3600000) / 60000;
      stcReturn.dwSec =
        (dwTotMillisecond -
          (stcReturn.dwHour * 3600000 + stcReturn.dwMinute * 60000)) / 1000;
      stcReturn.dwMillisecond = dwTotMillisecond - (
        stcReturn.dwHour * 3600000 + stcReturn.dwMinute * 60000 +
          stcReturn.dwSec * 1000);

      return stcReturn;
    }

    /// <summary>
    /// NowTime minus second or minute
    /// </summary>
    /// <param name="setField">Change Time type</param>
    /// <param name="dwMinMillisecond">Minimum value</param>
    /// <returns>Success is true</returns>
    public bool SetNowMillisecondDec(SETNOWTIMES setField, long dwMinMillisecond) {
      // Steps by one unit.
      return this.SetNowMillisecondDec(setField, dwMinMillisecond, 1);
    }

    /// <summary>
    /// NowTime minus second or minute
    /// </summary>
    /// <param name="setField">Change Time type(Setup HOUR, MINUTE, SECOND)</param>
    /// <param name="dwMinMillisecond">Minimum value</param>
    /// <param name="iStep">Correction value</param>
    /// <returns>Success is true</returns>
    public bool SetNowMillisecondDec(SETNOWTIMES setField, long dwMinMillisecond, int iStep) {
      // Each case first truncates the current time down to a whole unit and then subtracts iStep
      // units; MINUTE with 125,500 ms gives 120,000 and then 60,000. The bound is tested against
      // the value before the change, and false means nothing changed.
      switch (setField) {
        case SETNOWTIMES.MINUTE:
          if (this.m__lNowMillisecond > dwMinMillisecond) {
            if (this.m__lNowMillisecond % 60000 != 0) {
              this.m__lNowMillisecond -= this.m__lNowMillisecond % 60000;
            }

            this.m__lNowMillisecond -= (60000 * iStep);
          }
          else {
            return false;
          }

          break;

        case SETNOWTIMES.HOUR:
          if (this.m__lNowMillisecond > dwMinMillisecond) {
            if (this.m__lNowMillisecond % 3600000 != 0) {
              this.m__lNowMillisecond -= this.m__lNowMillisecond % 3600000;
            }

            this.m__lNowMillisecond -= (3600000 * iStep);
          }
          else {
            return false;
          }

          break;

        case SETNOWTIMES.SECOND:
          if (this.m__lNowMillisecond > dwMinMillisecond) {
            if (this.m__lNowMillisecond % 1000 != 0) {
              this.m__lNowMillisecond -= this.m__lNowMillisecond % 1000;
            }

            this.m__lNowMillisecond -= (1000 * iStep);
          }
          else {
            return false;
          }

          break;
      }

      // The new value is copied into the end time when m__bIsDec is true, otherwise into the start
      // time. A setField outside the three cases changes nothing but still reaches this copy and
      // returns true.
      if (this.m__bIsDec == true) {
        this.m__lFinishMillisecond = this.m__lNowMillisecond;
      }
      else {
        this.m__lStartMillisecond = this.m__lNowMillisecond;
      }

      return true;
    }

    /// <summary>
    /// NowTime addition second or minute
    /// </summary>
    /// <param name="setField">Change Time type(Setup HOUR, MINUTE, SECOND)</param>
    /// <param name="dwMaxMillisecond">Maximum value</param>
    /// <returns>Success is true</returns>
    public bool SetNowMillisecondInc(SETNOWTIMES setField, long dwMaxMillisecond) {
      return this.SetNowMillisecondInc(setField, dwMaxMillisecond, 1);
    }

    /// <summary>
    /// NowTime addition second or minute
    /// </summary>
    /// <param name="setField">Change Time type</param>
    /// <param name="dwMaxMillisecond">Maximum value</param>
    /// <param name="iStep">Correction value</param>
    /// <returns>Success is true</returns>
    public bool SetNowMillisecondInc(SETNOWTIMES setField, long dwMaxMillisecond, int iStep) {
      // Truncates down to a whole unit before adding, so SECOND with 4,700 ms gives 4,000 and then
      // 5,000; a time already at or above dwMaxMillisecond returns false unchanged.
      switch (setField) {
        case SETNOWTIMES.MINUTE:
          if (this.m__lNowMillisecond < dwMaxMillisecond) {
            if (this.m__lNowMillisecond % 60000 != 0) {
              this.m__lNowMillisecond -= this.m__lNowMillisecond % 60000;
            }

            this.m__lNowMillisecond += (60000 * iStep);
          }
          else {
            return false;
          }

          break;

        case SETNOWTIMES.HOUR:
          if (this.m__lNowMillisecond < dwMaxMillisecond) {
            if (this.m__lNowMillisecond % 3600000 != 0) {
              this.m__lNowMillisecond -= this.m__lNowMillisecond % 3600000;
            }

            this.m__lNowMillisecond += (3600000 * iStep);
          }
          else {
            return false;
          }

          break;

        case SETNOWTIMES.SECOND:
          if (this.m__lNowMillisecond < dwMaxMillisecond) {
            if (this.m__lNowMillisecond % 1000 != 0) {
              this.m__lNowMillisecond -= this.m__lNowMillisecond % 1000;
            }

            this.m__lNowMillisecond += (1000 * iStep);
          }
          else {
            return false;
          }

          break;
      }

      if (this.m__bIsDec == true) {
        this.m__lFinishMillisecond = this.m__lNowMillisecond;
      }
      else {
        this.m__lStartMillisecond = this.m__lNowMillisecond;
      }

      return true;
    }

    /// <summary>
    /// 타이머 이벤트를 시작
    /// </summary>
    public void Start() {
      // Nothing happens when the gate is not 3. IsStart becomes true even if the timer is already
      // running.
      if (this.m__iov_nPlatForm == 3) {
        this.m__bIsStart = true;

        if (!this.m___ucTimerControl.Enabled) {
          // The direction is fixed here on every start or resume: StartTime <= EndTime sets
          // m__bIsDec, so ticks add elapsed time to the start.
          if (this.m__lStartMillisecond <= this.m__lFinishMillisecond) {
            this.m__bIsDec = true;
          }
          else {
            this.m__bIsDec = false;
          }

          // A fresh start resets the current time to StartTime, takes a new baseline and loads the
          // first interval length as the first threshold; an empty IntervalSeries throws
          // IndexOutOfRangeException here.
          if (this.m__bIsPause == false) {
            this.m__lNowMillisecond = this.m__lStartMillisecond;
            if (this.m___ucTimerControl != null) {
              this.m___ucTimerControl.Enabled = true;
            }

            this.FCountStart();
            if (this.m__iIntervalSeries != null) {
              this.m__iIntervalMs = this.m__iIntervalSeries[(int) this.m__dwIntervalIndex];
            }
          }
          else {
            // On resume, the paused span in ms is added to m__lPauseMillisecond; with frequency
            // 1,000,000, a pause at 5,000,000 and a resume at 7,500,000 add 2500. The baseline is
            // kept, so elapsed time continues from where it stopped.
            QueryPerformanceCounter(out this.m__lPauseMillisecondBk);
            this.m__lPauseMillisecond +=
              (Int64) (((double) this.m__lPauseMillisecondBk - (double) this.m__lPauseTimeOldTimeMillisecond)
                / this.m__lTimeFreqMillisecond * 1000);

            this.m__bIsPause = false;
            if (this.m___ucTimerControl != null) {
              this.m___ucTimerControl.Enabled = true;
            }
          }
        }
      }
    }

    /// <summary>
    ///  타이머를 일시 중지 상태로 진입
    /// </summary>
    public void Pause() {
      // Does nothing unless the timer is running; the counter reading taken here is what Start
      // later subtracts from to size the pause.
      if (this.m___ucTimerControl.Enabled == true) {
        this.m___ucTimerControl.Enabled = false;
        if (this.m__bIsPause == false) {
          this.m__bIsPause = true;
          QueryPerformanceCounter(out this.m__lPauseTimeOldTimeMillisecond);
        }
      }
    }

    /// <summary>
    /// 타이머 이벤트 종료
    /// </summary>
    public void Stop() {
      // Clears the pause total and flag but leaves the current time and interval position; because
      // the pause flag is false, the next Start begins a new run from StartTime.
      if (this.m___ucTimerControl != null) {
        this.m___ucTimerControl.Enabled = false;
      }

      if (this.m__bIsPause == true) {
        this.m__bIsPause = false;
      }

      this.m__lPauseMillisecond = 0;
      this.m__bIsStart          = false;
    }

    /// <summary> Stop Watch Performance start(★) </summary>
    public void StartWatch() {
      // Independent of the timer; this and StopWatch only record raw counter values.
      QueryPerformanceCounter(out this.m__lWatchStartTime);
    }

    /// <summary> Stop Watch Performance end(★) </summary>
    public void StopWatch() {
      QueryPerformanceCounter(out this.m__lWatchOldTime);
    }

    /// <summary> Stop watch elapse time second return(★) </summary>
    public double StopWatchElapsedMicrosecond {
      // Divides the counter difference by counts per second, so the value is in seconds; 3,000,000
      // counts at 1,000,000 per second gives 3.0.
      get { return ((double) this.m__lWatchOldTime - this.m__lWatchStartTime) / this.m__lTimeFreqMillisecond; }
    }

    /// <summary>
    /// Runs on each Windows Forms timer tick. Tick fires once per tick, including the last one, and
    /// OnFinishTick fires after it only when the end has been passed.
    /// </summary>
    private void m___ucTimerControl_Tick(object sender, System.EventArgs e) {
      this.m__lIncMillisecond = this.FMilliSecCount();

      if (this.m__bIsDec == true) {
        this.m__lNowMillisecond = this.m__lStartMillisecond +
          this.m__lIncMillisecond;

        if (this.m__lFinishMillisecond >= this.m__lNowMillisecond) {
          if (this.m__iIntervalSeries != null) {
            // At most one interval event fires per tick; if a tick arrives after two thresholds
            // have passed, the second fires on the following tick.
            if (this.m__iIntervalMs <= this.m__lIncMillisecond) {
              if (this.OnIntervalSeriesTick != null) {
                this.OnIntervalSeriesTick(this.m__dwIntervalIndex);
              }

              // The pre-increment plus the assignment advance the index by one and wrap it to 0
              // after the last element. With series {1000, 500} the thresholds are 1000, 1500,
              // 2500 and 3000, and the events carry indexes 0, 1, 0 and 1.
              this.m__dwIntervalIndex = this.m__dwIntervalIndex <
                (this.m__iIntervalSeries.Length - 1) ?
                  ++this.m__dwIntervalIndex : 0;
              this.m__iIntervalMs += this.m__iIntervalSeries[(int) this.m__dwIntervalIndex];
            }
          }
        }
        else {
          // Past the end, the state is reset (the current time becomes EndTime here) and the timer
          // is disabled before the handlers run, so a handler that calls Start begins a new run.
          this.FCountReset();
          this.m___ucTimerControl.Enabled = false;
          this.m__bIsStart = false;
          if (this.Tick != null) {
            this.Tick(sender, e);
          }

          if (this.OnFinishTick != null) {
            this.OnFinishTick(sender, e);
          }

          return;
        }
      }
      else {
        // When counting down, ticks subtract elapsed ms from StartTime and finish once the result
        // drops below EndTime; StartTime 10,000, EndTime 0 and 10,050 ms elapsed give -50, which
        // ends the run.
        this.m__lNowMillisecond = this.m__lStartMillisecond -
          this.m__lIncMillisecond;

        if (this.m__lFinishMillisecond <= this.m__lNowMillisecond) {
          if (this.m__iIntervalSeries != null) {
            if (this.m__iIntervalMs <= this.m__lIncMillisecond) {
              if (this.OnIntervalSeriesTick != null) {
                this.OnIntervalSeriesTick(this.m__dwIntervalIndex);
              }

              this.m__dwIntervalIndex = this.m__dwIntervalIndex <
                (this.m__iIntervalSeries.Length - 1) ?
                  ++this.m__dwIntervalIndex : 0;
              this.m__iIntervalMs += this.m__iIntervalSeries[(int) this.m__dwIntervalIndex];
            }
          }
        }
        else {
          // The same finish sequence as above; in this direction FCountReset sets the current time
          // to 0.
          this.FCountReset();
          this.m___ucTimerControl.Enabled = false;
          this.m__bIsStart = false;
          if (this.Tick != null)
            this.Tick(sender, e);
          if (this.OnFinishTick != null) {
            this.OnFinishTick(sender, e);
          }

          return;
        }
      }

      if (this.Tick != null) {
        this.Tick(sender, e);
      }
    }

    /// <summary>
    /// 사용하는 모든 리소스를 정리합니다.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // Disposes the components container created by InitializeComponent and the forms timer, then
      // the base component.
      if (disposing == true) {
        if (this.components != null) {
          (this.components as IDisposable).Dispose();
        }

        if (this.m___ucTimerControl != null) {
          this.m___ucTimerControl.Enabled = false;
          this.m___ucTimerControl.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the container that Dispose later releases.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
    }

  }
}
