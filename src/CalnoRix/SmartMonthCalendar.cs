/*
 * Paints a six-week month grid on every repaint. When platform equals ExtractResult.EVC4, it draws
 * off-screen into a bitmap and then copies that bitmap to the screen in one call. DrawCalendar
 * drives each paint: CalculateLayout sizes the headers and cells from the control size,
 * FillDayGrid fills the 42-cell day table, and the draw helpers paint the headers, day boxes and
 * markers from the style fields. The mouse handlers hit-test the navigation buttons and day cells
 * against the same layout fields, so a paint or resize must run before taps can land. A day
 * selection sets a flag that the next paint consumes to raise OnSelectedDayChange once, while a
 * month change raises OnMonthChange directly.
 */
using LicenseGuard;
using App.Imaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#nullable disable
namespace CalnoRix;

public partial class SmartMonthCalendar : Control, SuspendLayoutInitial, IUserImageSetter
{
  private IContainer components;
  private PictureBox backPictureBox;
  /// <summary>
  /// Target of every draw helper. On the EVC4 platform it draws into backBuffer; elsewhere it is a
  /// Graphics created on the control itself.
  /// </summary>
  private Graphics graphics;
  /// <summary>
  /// Created once in the constructor and used only to copy backBuffer onto the control.
  /// </summary>
  private Graphics screenGraphics;
  /// <summary>
  /// Sized to the control and recreated in OnResize on the EVC4 path; unused on other platforms.
  /// </summary>
  private Bitmap backBuffer;
  /// <summary>
  /// Only Year and Month are read for the grid, so the day and time parts have no effect on what is
  /// drawn.
  /// </summary>
  private DateTime currentDate = DateTime.Now;
  /// <summary>
  /// The button geometry and the header and cell sizes below are written by CalculateLayout and
  /// read by both drawing and mouse hit-testing.
  /// </summary>
  private int buttonHeight;
  private int buttonWidth;
  private int prevButtonX;
  private int nextButtonX;
  private int buttonY;
  private int header1Height;
  private int header2Height;
  private int cellWidth;
  private int cellHeight;
  /// <summary>
  /// Refreshed on every OnPaint; it picks which background-image offset rule DrawCalendar uses.
  /// </summary>
  private bool parentIsGroupBox;
  /// <summary>
  /// Stays at its default when ExtractComponents throws. The back buffer, SetLocalTime, the list
  /// creation and the outline and border rounding all branch on whether it equals EVC4.
  /// </summary>
  private LicenseChecker.ExtractResult platform;
  /// <summary>
  /// The order is Sunday first, which matches column 0 of dayGrid; DrawHeader2 indexes this array
  /// by column.
  /// </summary>
  private string[] koreanDayNames = new string[7]
  {
    "일",
    "월",
    "화",
    "수",
    "목",
    "금",
    "토"
  };
  private string[] englishDayNames = new string[7]
  {
    "SUN",
    "MON",
    "TUE",
    "WED",
    "THU",
    "FRI",
    "SAT"
  };
  /// <summary>
  /// FillDayGrid rewrites the February entry for every displayed year, so the table's contents
  /// depend on the last year drawn.
  /// </summary>
  private int[] daysInMonth = new int[12]
  {
    31 /*0x1F*/,
    28,
    31 /*0x1F*/,
    30,
    31 /*0x1F*/,
    30,
    31 /*0x1F*/,
    31 /*0x1F*/,
    30,
    31 /*0x1F*/,
    30,
    31 /*0x1F*/
  };
  /// <summary>
  /// Six rows by seven columns in row-major order, so index = column + row * 7. Only day numbers
  /// are stored; IsCurrentMonthDay recovers which month a cell belongs to.
  /// </summary>
  private int[] dayGrid = new int[42];
  /// <summary>
  /// Backing delegates for the two events. Each is null while it has no subscriber, so every raise
  /// checks for null first.
  /// </summary>
  private SmartMonthCalendar.MonthChangeHandler monthChangeHandler;
  private SmartMonthCalendar.SelectedDayChangeHandler selectedDayChangeHandler;
  private bool header1Visible = true;
  private Color header1Color = Color.FromArgb(26, 67, 143);
  private Color header1TextColor = Color.White;
  private Font header1Font;
  private Color header1ButtonColor = Color.FromArgb(26, 67, 143);
  private Color header1ButtonTextColor = Color.White;
  private Color header1ButtonDownColor = Color.FromArgb(58, 109, 204);
  private Color header1ButtonOutlineColor = Color.White;
  private int headerButtonLeftOffset;
  private int headerButtonTopOffset;
  private int headerButtonWidthOffset;
  private int headerButtonHeightOffset;
  private bool header2Visible = true;
  private Color header2Color = Color.FromArgb(195, 195, 195);
  private Color header2TextColor = Color.Black;
  private Color header2SunTextColor = Color.Red;
  private Color header2SatTextColor = Color.Blue;
  private Font header2Font;
  private SmartMonthCalendar.HeaderLanguage headerLanguage = SmartMonthCalendar.HeaderLanguage.Hangle;
  private Color markerColor = Color.Red;
  private int markerSize = 10;
  private SmartMonthCalendar.MarkerPositions markerPosition;
  private int textOffsetX;
  private int textOffsetY;
  private int markerOffsetX;
  private int markerOffsetY;
  /// <summary>
  /// A marker entry with iImageIndex n greater than 0 draws markerImages[n - 1].
  /// </summary>
  private List<Image> markerImages;
  private bool separateHorLineVisible = true;
  private bool separateVerLineVisible;
  private Color separateLineColor = Color.FromArgb(181, 181, 181);
  private Color dayTextColor = Color.Black;
  /// <summary>
  /// Exposed as DayTextColor1. It colours the leading and trailing days that belong to the
  /// neighbouring months.
  /// </summary>
  private Color otherMonthDayTextColor = Color.Gray;
  private Color dayTextColorSun = Color.FromArgb(177, 0, 0);
  private Color dayTextColorSat = Color.FromArgb(0, 30, 177);
  private Color selectTextColor = Color.FromArgb(58, 109, 204);
  private Color selectFillColor = Color.Transparent;
  private Color selectOutlineColor = Color.FromArgb(58, 109, 204);
  private int selectOutlineWidth = 2;
  private SmartMonthCalendar.SelectShape selectedShape;
  private Color todayTextColor = Color.White;
  private Color todayFillColor = Color.FromArgb(58, 109, 204);
  private Color todayOutlineColor = Color.White;
  private int todayOutlineWidth = 1;
  private SmartMonthCalendar.SelectShape selectedTodayShape;
  private Color backgroundColor = Color.White;
  private Color borderColor = Color.FromArgb(26, 67, 143);
  private int borderLineWidth = 1;
  /// <summary>
  /// -1 means nothing is selected; any other value is a day number in currentDate's month.
  /// </summary>
  private int selectedDay;
  private List<SmartMonthCalendar.MARKERDAYINFOS> markerInfos;
  private bool initVisible = true;
  /// <summary>
  /// These flags make the three background sources mutually exclusive: once one is set, the setters
  /// for the other two return without changing anything.
  /// </summary>
  private bool usesInnerForm;
  private bool usesGroupBox;
  private SmartInnerForm backInnerForm;
  private bool groupBoxHasImage;
  private bool usesPictureBox;
  private SmartGroupBox backGroupBox;
  /// <summary>
  /// Set by the SelectedDay setter and by a day tap, and cleared when DrawCalendar raises
  /// OnSelectedDayChange. The event therefore fires at most once per change, even though painting
  /// repeats.
  /// </summary>
  private bool selectedDayChanged;

  /// <summary>
  /// The add and remove accessors lock on the control so that concurrent subscribe and unsubscribe
  /// calls do not lose delegates from the combined chain.
  /// </summary>
  public event SmartMonthCalendar.MonthChangeHandler OnMonthChange
  {
    add
    {
      lock (this)
        this.monthChangeHandler += value;
    }
    remove
    {
      lock (this)
        this.monthChangeHandler -= value;
    }
  }

  public event SmartMonthCalendar.SelectedDayChangeHandler OnSelectedDayChange
  {
    add
    {
      lock (this)
        this.selectedDayChangeHandler += value;
    }
    remove
    {
      lock (this)
        this.selectedDayChangeHandler -= value;
    }
  }

  public SmartMonthCalendar()
  {
    this.InitializeComponent();
    // Binds the screen Graphics once; every later back-buffer copy goes through it.
    this.screenGraphics = this.CreateGraphics();
    this.currentDate = DateTime.Now;
    this.backgroundColor = Color.White;
    this.header1Visible = true;
    this.header2Visible = true;
    this.textOffsetX = 0;
    this.textOffsetY = 0;
    this.markerOffsetX = 0;
    this.markerOffsetY = 0;
    this.header1Color = Color.FromArgb(26, 67, 143);
    this.header1TextColor = Color.White;
    this.header1ButtonTextColor = Color.White;
    this.header1ButtonColor = Color.FromArgb(26, 67, 143);
    this.header1ButtonDownColor = Color.FromArgb(58, 109, 204);
    this.header1ButtonOutlineColor = Color.White;
    this.headerButtonTopOffset = 0;
    this.headerButtonLeftOffset = 0;
    this.headerButtonHeightOffset = 0;
    this.headerButtonWidthOffset = 0;
    this.header2Color = Color.FromArgb(195, 195, 195);
    this.header2SunTextColor = Color.Red;
    this.header2SatTextColor = Color.Blue;
    this.header2TextColor = Color.Black;
    this.headerLanguage = SmartMonthCalendar.HeaderLanguage.Hangle;
    this.separateLineColor = Color.FromArgb(181, 181, 181);
    this.separateHorLineVisible = true;
    this.separateVerLineVisible = false;
    this.markerColor = Color.Red;
    this.markerSize = 10;
    this.markerPosition = SmartMonthCalendar.MarkerPositions.LeftTop;
    this.dayTextColor = Color.Black;
    this.otherMonthDayTextColor = Color.Gray;
    this.dayTextColorSun = Color.FromArgb(177, 0, 0);
    this.dayTextColorSat = Color.FromArgb(0, 30, 177);
    this.selectTextColor = Color.FromArgb(58, 109, 204);
    this.selectFillColor = Color.Transparent;
    this.selectOutlineColor = Color.FromArgb(58, 109, 204);
    this.selectOutlineWidth = 2;
    this.selectedShape = SmartMonthCalendar.SelectShape.Rectangle;
    this.todayTextColor = Color.White;
    this.todayFillColor = Color.FromArgb(58, 109, 204);
    this.todayOutlineColor = Color.White;
    this.todayOutlineWidth = 1;
    this.selectedTodayShape = SmartMonthCalendar.SelectShape.Rectangle;
    this.borderColor = Color.FromArgb(26, 67, 143);
    this.borderLineWidth = 1;
    // Bold copies of the control font as it is at construction. Changing the control's Font later
    // does not update the header fonts.
    this.header1Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Bold);
    this.header2Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Bold);
    this.selectedDay = -1;
    // Any exception from ExtractComponents leaves platform at its default, so every platform check
    // then takes the non-EVC4 path.
    try
    {
      this.platform = LicenseChecker.ExtractComponents();
    }
    catch (Exception ex)
    {
    }
    // On other platforms markerImages and markerInfos stay null until a list is assigned through
    // MarkerImages or MarkerInfos. FindMarkerInfo tolerates a null list, but MarkerInfoAdd and
    // MarkerInfoRemoveAll need one to be present.
    if (this.platform != LicenseChecker.ExtractResult.EVC4)
      return;
    this.markerImages = new List<Image>();
    this.markerInfos = new List<SmartMonthCalendar.MARKERDAYINFOS>();
  }

  private void InitializeComponent() => this.components = (IContainer) new System.ComponentModel.Container();

  /// <summary>
  /// Disposes the component container and the drawing surfaces when disposing is true, then lets
  /// the base Control release its own resources.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    if (disposing)
    {
      if (this.graphics != null)
        this.graphics.Dispose();
      if (this.screenGraphics != null)
        this.screenGraphics.Dispose();
      if (this.backBuffer != null)
        this.backBuffer.Dispose();
    }
    base.Dispose(disposing);
  }

  public bool Header1Visible
  {
    get => this.header1Visible;
    set
    {
      this.header1Visible = value;
      this.Invalidate();
    }
  }

  public Color Header1Color
  {
    get => this.header1Color;
    set
    {
      this.header1Color = value;
      this.Invalidate();
    }
  }

  public Color Header1TextColor
  {
    get => this.header1TextColor;
    set
    {
      this.header1TextColor = value;
      this.Invalidate();
    }
  }

  public Font Header1Font
  {
    get => this.header1Font;
    set
    {
      this.header1Font = value;
      this.Invalidate();
    }
  }

  public Color Header1ButtonColor
  {
    get => this.header1ButtonColor;
    set
    {
      this.header1ButtonColor = value;
      this.Invalidate();
    }
  }

  public Color Header1ButtonTextColor
  {
    get => this.header1ButtonTextColor;
    set
    {
      this.header1ButtonTextColor = value;
      this.Invalidate();
    }
  }

  public Color Header1ButtonDownColor
  {
    get => this.header1ButtonDownColor;
    set
    {
      this.header1ButtonDownColor = value;
      this.Invalidate();
    }
  }

  public Color Header1ButtonOutlineColor
  {
    get => this.header1ButtonOutlineColor;
    set
    {
      this.header1ButtonOutlineColor = value;
      this.Invalidate();
    }
  }

  public int HeaderButtonLeftOffset
  {
    get => this.headerButtonLeftOffset;
    set
    {
      this.headerButtonLeftOffset = value;
      this.Invalidate();
    }
  }

  public int HeaderButtonTopOffset
  {
    get => this.headerButtonTopOffset;
    set
    {
      this.headerButtonTopOffset = value;
      this.Invalidate();
    }
  }

  public int HeaderButtonWidthOffset
  {
    get => this.headerButtonWidthOffset;
    set
    {
      this.headerButtonWidthOffset = value;
      this.Invalidate();
    }
  }

  public int HeaderButtonHeightOffset
  {
    get => this.headerButtonHeightOffset;
    set
    {
      this.headerButtonHeightOffset = value;
      this.Invalidate();
    }
  }

  public bool Header2Visible
  {
    get => this.header2Visible;
    set
    {
      this.header2Visible = value;
      this.Invalidate();
    }
  }

  public Color Header2Color
  {
    get => this.header2Color;
    set
    {
      this.header2Color = value;
      this.Invalidate();
    }
  }

  public Color Header2TextColor
  {
    get => this.header2TextColor;
    set
    {
      this.header2TextColor = value;
      this.Invalidate();
    }
  }

  public Color Header2SunTextColor
  {
    get => this.header2SunTextColor;
    set
    {
      this.header2SunTextColor = value;
      this.Invalidate();
    }
  }

  public Color Header2SatTextColor
  {
    get => this.header2SatTextColor;
    set
    {
      this.header2SatTextColor = value;
      this.Invalidate();
    }
  }

  public Font Header2Font
  {
    get => this.header2Font;
    set
    {
      this.header2Font = value;
      this.Invalidate();
    }
  }

  public SmartMonthCalendar.HeaderLanguage HeaderDayOfWeekLanguag
  {
    get => this.headerLanguage;
    set
    {
      this.headerLanguage = value;
      this.Invalidate();
    }
  }

  public Color MarkerColor
  {
    get => this.markerColor;
    set
    {
      this.markerColor = value;
      this.Invalidate();
    }
  }

  public int MarkerSize
  {
    get => this.markerSize;
    set
    {
      this.markerSize = value;
      this.Invalidate();
    }
  }

  public SmartMonthCalendar.MarkerPositions MarkerPosition
  {
    get => this.markerPosition;
    set
    {
      this.markerPosition = value;
      this.Invalidate();
    }
  }

  public int TextOffsetX
  {
    get => this.textOffsetX;
    set
    {
      this.textOffsetX = value;
      this.Invalidate();
    }
  }

  public int TextOffsetY
  {
    get => this.textOffsetY;
    set
    {
      this.textOffsetY = value;
      this.Invalidate();
    }
  }

  public int MarkerOffsetX
  {
    get => this.markerOffsetX;
    set
    {
      this.markerOffsetX = value;
      this.Invalidate();
    }
  }

  public int MarkerOffsetY
  {
    get => this.markerOffsetY;
    set
    {
      this.markerOffsetY = value;
      this.Invalidate();
    }
  }

  public List<Image> MarkerImages
  {
    get => this.markerImages;
    set
    {
      // A null value is ignored. No repaint is requested, so call MarkerInfosUpdate to show the
      // new images.
      if (value == null)
        return;
      this.markerImages = value;
    }
  }

  public bool SeparateHorLineVisible
  {
    get => this.separateHorLineVisible;
    set
    {
      this.separateHorLineVisible = value;
      this.Invalidate();
    }
  }

  public bool SeparateVerLineVisible
  {
    get => this.separateVerLineVisible;
    set
    {
      this.separateVerLineVisible = value;
      this.Invalidate();
    }
  }

  public Color SeparateLineColor
  {
    get => this.separateLineColor;
    set
    {
      this.separateLineColor = value;
      this.Invalidate();
    }
  }

  public Color DayTextColor
  {
    get => this.dayTextColor;
    set
    {
      this.dayTextColor = value;
      this.Invalidate();
    }
  }

  public Color DayTextColor1
  {
    get => this.otherMonthDayTextColor;
    set
    {
      this.otherMonthDayTextColor = value;
      this.Invalidate();
    }
  }

  public Color DayTextColorSun
  {
    get => this.dayTextColorSun;
    set
    {
      this.dayTextColorSun = value;
      this.Invalidate();
    }
  }

  public Color DayTextColorSat
  {
    get => this.dayTextColorSat;
    set
    {
      this.dayTextColorSat = value;
      this.Invalidate();
    }
  }

  public Color SelectTextColor
  {
    get => this.selectTextColor;
    set
    {
      this.selectTextColor = value;
      this.Invalidate();
    }
  }

  public Color SelectFillColor
  {
    get => this.selectFillColor;
    set
    {
      this.selectFillColor = value;
      this.Invalidate();
    }
  }

  public Color SelectOutlineColor
  {
    get => this.selectOutlineColor;
    set
    {
      this.selectOutlineColor = value;
      this.Invalidate();
    }
  }

  public int SelectOutLineWidth
  {
    get => this.selectOutlineWidth;
    set
    {
      this.selectOutlineWidth = value;
      this.Invalidate();
    }
  }

  /// <summary>
  /// This setter only stores the shape. The new shape appears at the next repaint from any other
  /// cause.
  /// </summary>
  public SmartMonthCalendar.SelectShape SelectedShape
  {
    get => this.selectedShape;
    set => this.selectedShape = value;
  }

  public Color TodayTextColor
  {
    get => this.todayTextColor;
    set
    {
      this.todayTextColor = value;
      this.Invalidate();
    }
  }

  public Color TodayFillColor
  {
    get => this.todayFillColor;
    set
    {
      this.todayFillColor = value;
      this.Invalidate();
    }
  }

  public Color TodayOutlineColor
  {
    get => this.todayOutlineColor;
    set
    {
      this.todayOutlineColor = value;
      this.Invalidate();
    }
  }

  public int TodayOutlineWidth
  {
    get => this.todayOutlineWidth;
    set
    {
      this.todayOutlineWidth = value;
      this.Invalidate();
    }
  }

  public SmartMonthCalendar.SelectShape SelectedTodayShape
  {
    get => this.selectedTodayShape;
    set
    {
      this.selectedTodayShape = value;
      this.Invalidate();
    }
  }

  public Color BackgroundColor
  {
    get => this.backgroundColor;
    set
    {
      this.backgroundColor = value;
      this.Invalidate();
    }
  }

  public Color BorderColor
  {
    get => this.borderColor;
    set
    {
      this.borderColor = value;
      this.Invalidate();
    }
  }

  public int BorderLineWidth
  {
    get => this.borderLineWidth;
    set
    {
      this.borderLineWidth = value;
      this.Invalidate();
    }
  }

  /// <summary>
  /// Copies each DateTime component into SystemTime, whose field order follows the Win32 SYSTEMTIME
  /// layout that SetLocalTime reads. The clock is set only on the EVC4 platform; elsewhere the
  /// struct is built and then dropped.
  /// </summary>
  private void SetSystemTime(DateTime e)
  {
    SystemTime o = new SystemTime();
    o.Year = (ushort) e.Year;
    o.Month = (ushort) e.Month;
    o.DayOfWeek = (ushort) e.DayOfWeek;
    o.Day = (ushort) e.Day;
    o.Hour = (ushort) e.Hour;
    o.Minute = (ushort) e.Minute;
    o.Second = (ushort) e.Second;
    o.Millisecond = (ushort) e.Millisecond;
    if (this.platform != LicenseChecker.ExtractResult.EVC4)
      return;
    SmartMonthCalendar.SetLocalTime(ref o);
  }

  /// <summary>
  /// The getter reads the device clock and the setter writes it. Neither touches the displayed
  /// month.
  /// </summary>
  public DateTime Today
  {
    get => DateTime.Now;
    set => this.SetSystemTime(value);
  }

  public SmartMonthCalendar.MONTHYEAR NowYearMonth
  {
    get
    {
      SmartMonthCalendar.MONTHYEAR monthyear = new SmartMonthCalendar.MONTHYEAR();
      monthyear.iYear = this.currentDate.Year;
      monthyear.iMonth = this.currentDate.Month;
      return monthyear;
    }
    // Stores the first day of the given month; an out-of-range month or year throws from the
    // DateTime constructor. Setting it neither repaints nor raises OnMonthChange.
    set
    {
      DateTime dateTime = new DateTime(value.iYear, value.iMonth, 1);
      this.currentDate = dateTime;
    }
  }

  public int SelectedDay
  {
    get => this.selectedDay;
    set
    {
      // Values above 31 are ignored and -1 clears the selection. Any other value is stored, and
      // the flag makes the next paint raise OnSelectedDayChange if that day is drawn as a
      // current-month cell.
      if (value > 31)
        return;
      this.selectedDay = value;
      this.selectedDayChanged = true;
      this.Invalidate();
    }
  }

  public List<SmartMonthCalendar.MARKERDAYINFOS> MarkerInfos
  {
    get => this.markerInfos;
    set
    {
      if (value == null)
        return;
      this.markerInfos = value;
    }
  }

  /// <summary>
  /// Marker list edits do not repaint by themselves; this call requests the repaint.
  /// </summary>
  public void MarkerInfosUpdate() => this.Invalidate();

  public void MarkerInfoAdd(SmartMonthCalendar.MARKERDAYINFOS infoAdd)
  {
    this.MarkerInfoAdd(infoAdd.iYear, infoAdd.iMonth, infoAdd.iDay, infoAdd.iImageIndex);
  }

  /// <summary>
  /// Removing any entry for the same date first keeps one entry per date, so the newest image index
  /// wins.
  /// </summary>
  public void MarkerInfoAdd(int iYear, int iMonth, int iDay, int iMarkerImageIndex)
  {
    this.MarkerInfoRemove(iYear, iMonth, iDay);
    SmartMonthCalendar.MARKERDAYINFOS markerdayinfos = new SmartMonthCalendar.MARKERDAYINFOS();
    markerdayinfos.iYear = iYear;
    markerdayinfos.iMonth = iMonth;
    markerdayinfos.iDay = iDay;
    markerdayinfos.iImageIndex = iMarkerImageIndex;
    this.markerInfos.Add(markerdayinfos);
  }

  public bool MarkerInfoRemove(int iYear, int iMonth, int iDay)
  {
    int iMarkerImageIndex = -1;
    // List.Remove compares structs field by field, so the entry is rebuilt with the stored image
    // index to match the stored one exactly.
    if (this.FindMarkerInfo(iYear, iMonth, iDay, out iMarkerImageIndex))
    {
      SmartMonthCalendar.MARKERDAYINFOS markerdayinfos = new SmartMonthCalendar.MARKERDAYINFOS();
      markerdayinfos.iYear = iYear;
      markerdayinfos.iMonth = iMonth;
      markerdayinfos.iDay = iDay;
      markerdayinfos.iImageIndex = iMarkerImageIndex;
      if (this.markerInfos.Remove(markerdayinfos))
        return true;
    }
    return false;
  }

  public void MarkerInfoRemoveAll() => this.markerInfos.Clear();

  /// <summary>
  /// Returns -1 when the date has no entry. Otherwise it returns the stored index: 0 for the
  /// triangle, n greater than 0 for markerImages[n - 1].
  /// </summary>
  public int MarkerInfoFind(int iYear, int iMonth, int iDay)
  {
    int iMarkerImageIndex = -1;
    this.FindMarkerInfo(iYear, iMonth, iDay, out iMarkerImageIndex);
    return iMarkerImageIndex;
  }

  public bool InitVisible
  {
    get => this.initVisible;
    set => this.initVisible = value;
  }

  public PictureBox BackPictureBox
  {
    get => this.backPictureBox;
    set
    {
      if (this.usesInnerForm || this.usesGroupBox)
        return;
      // A non-null value turns picture-box mode on; null turns it off so another source can be
      // set.
      this.usesPictureBox = value != null;
      this.backPictureBox = value;
      this.Invalidate();
    }
  }

  public SmartInnerForm BackPictureBox1
  {
    get => this.backInnerForm;
    set
    {
      if (this.usesPictureBox || this.usesGroupBox)
        return;
      this.backInnerForm = value;
      try
      {
        // Inner-form mode keeps the form's image in a PictureBox created here. This lets
        // DrawCalendar read all three sources the same way through backPictureBox.
        if (this.backPictureBox == null)
          this.backPictureBox = new PictureBox();
        if (this.backInnerForm != null)
        {
          this.usesInnerForm = true;
          // With no BackImage the mode stays on, but nothing is copied and no repaint is
          // requested.
          if (this.backInnerForm.BackImage == null)
            return;
          this.backPictureBox.Image = this.backInnerForm.BackImage;
          this.Invalidate();
        }
        else
        {
          // Dropping the holder PictureBox makes DrawCalendar fall back to clearing the area with
          // backgroundColor.
          this.backPictureBox = (PictureBox) null;
          this.usesInnerForm = false;
        }
      }
      catch (Exception ex)
      {
        ex.ToString();
      }
    }
  }

  public SmartGroupBox BackPictureBox2
  {
    get => this.backGroupBox;
    set
    {
      if (this.usesPictureBox || this.usesInnerForm)
        return;
      this.backGroupBox = value;
      try
      {
        if (this.backPictureBox == null)
          this.backPictureBox = new PictureBox();
        if (this.backGroupBox != null)
        {
          this.usesGroupBox = true;
          // groupBoxHasImage later decides whether DrawCalendar offsets the image by this
          // control's position alone or also by the parent's position.
          if (this.backGroupBox.Image != null)
          {
            this.groupBoxHasImage = true;
            this.backPictureBox.Image = this.backGroupBox.Image;
            this.Invalidate();
          }
          else
            this.groupBoxHasImage = false;
        }
        else
        {
          this.backPictureBox = (PictureBox) null;
          this.usesGroupBox = false;
        }
      }
      catch (Exception ex)
      {
        ex.ToString();
      }
    }
  }

  /// <summary>
  /// Acts only in group-box mode. It swaps the held image and marks it as the group box's own,
  /// without requesting a repaint.
  /// </summary>
  public void UserNotSupported_SetImage(Image img)
  {
    if (!this.usesGroupBox)
      return;
    this.backPictureBox.Image = img;
    this.groupBoxHasImage = true;
  }

  protected override void OnPaint(PaintEventArgs pe)
  {
    // Parent must be non-null here. The whole control is repainted through DrawCalendar, and
    // pe.Graphics is not used.
    this.parentIsGroupBox = this.Parent.GetType() == typeof (SmartGroupBox);
    this.DrawCalendar(this.currentDate);
  }

  /// <summary>
  /// Left empty so no background erase runs before DrawCalendar covers the whole client area, which
  /// would otherwise show as flicker.
  /// </summary>
  protected override void OnPaintBackground(PaintEventArgs e)
  {
  }

  /// <summary>
  /// SetLocalTime from coredll, the Windows CE system library, receives the struct by reference.
  /// </summary>
  [DllImport("coredll.dll", EntryPoint = "SetLocalTime")]
  private static extern bool SetLocalTime([In] ref SystemTime p0);

  /// <summary>
  /// On EVC4 a new bitmap the size of the control becomes the drawing target and layout is
  /// recalculated. Elsewhere drawing goes straight to a fresh control Graphics. In both cases the
  /// previous Graphics is disposed before it is replaced.
  /// </summary>
  protected override void OnResize(EventArgs e)
  {
    if (this.platform == LicenseChecker.ExtractResult.EVC4)
    {
      Bitmap oldBuffer = this.backBuffer;
      this.backBuffer = new Bitmap(this.Width, this.Height);
      if (this.graphics != null)
      {
        this.graphics.Dispose();
        this.graphics = (Graphics) null;
      }
      this.graphics = Graphics.FromImage(this.backBuffer);
      if (oldBuffer != null)
        oldBuffer.Dispose();
      this.CalculateLayout();
    }
    else
    {
      if (this.graphics != null)
      {
        this.graphics.Dispose();
        this.graphics = (Graphics) null;
      }
      this.graphics = this.CreateGraphics();
    }
    base.OnResize(e);
  }

  /// <summary>
  /// Derives all sizes from the control size. For a 240x240 control: header1Height = (int)(240 /
  /// 7.3) = 32, header2Height = (int)(240 / 7.7) - 4 = 27, cellWidth = 240 / 7 = 34, and cellHeight
  /// = (240 - 58) / 6 = 30.
  /// </summary>
  private void CalculateLayout()
  {
    if (this.header1Visible)
      this.header1Height = (int) ((double) this.Height / 7.3);
    else
      this.header1Height = 0;
    if (this.header2Visible)
      this.header2Height = (int) ((double) this.Height / 7.7) - 4;
    else
      this.header2Height = 0;
    this.cellWidth = this.Width / 7;
    this.cellHeight = (this.Height - (this.header1Height + this.header2Height - 1)) / 6;
    if (this.header1Height != 0 || this.header2Height != 0)
    {
      // The rows plus headers may not add up to Height. The residue, minus 2, goes to the first
      // visible header. In the example, 32 + 27 + 180 = 239, so header1Height becomes 32 + 1 - 2 =
      // 31.
      int num1 = this.header1Height + this.header2Height + this.cellHeight * 6;
      if (this.Height != num1)
      {
        int num2 = this.Height - num1;
        if (this.header1Height != 0)
          this.header1Height = this.header1Height + num2 - 2;
        else if (this.header2Height != 0)
          this.header2Height = this.header2Height + num2 - 2;
      }
    }
    // The buttons sit inside header 1, adjusted by the user offsets. In the example: buttonY = 3,
    // prevButtonX = 4, buttonHeight = 31 - 6 = 25, buttonWidth = (int)(28.8) = 28, and nextButtonX
    // = 240 - 33 = 207.
    this.buttonY = 3 + this.headerButtonTopOffset;
    this.prevButtonX = 4 + this.headerButtonLeftOffset;
    this.buttonHeight = this.header1Height + this.headerButtonHeightOffset - this.buttonY * 2;
    this.buttonWidth = (int) ((double) this.Width * 0.12) + this.headerButtonWidthOffset;
    this.nextButtonX = this.Width - (this.buttonWidth + this.prevButtonX + 1);
  }

  /// <summary>
  /// Gregorian rule: 2024 and 2000 are leap years, 1900 is not.
  /// </summary>
  private bool IsLeapYear(int e) => e % 4 == 0 && e % 100 != 0 || e % 400 == 0;

  /// <summary>
  /// Returns the weekday of the 1st of month e in year o, with 0 for Sunday through 6 for Saturday.
  /// The Zeller-style count treats March as month 1 and moves January and February to months 11 and
  /// 12 of the previous year.
  /// </summary>
  private int GetFirstDayOfWeek(int e, int o)
  {
    int num1 = 1;
    int num2;
    if (e < 3)
      num2 = e + 10;
    else
      num2 = e - 2;
    int num3 = num2 <= 10 ? o : o - 1;
    // Adding 77, a multiple of 7, keeps the sum positive without changing the remainder. For March
    // 2024: 2 + 1 + 24 + 6 - 40 + 5 + 77 = 75, and 75 % 7 = 5, which is Friday.
    int num4 = ((13 * num2 - 1) / 5 + num1 + num3 % 100 + num3 % 100 / 4 - 2 * (num3 / 100) + num3 / 400 + 77 /*0x4D*/) % 7;
    return num4;
  }

  /// <summary>
  /// Fills dayGrid with the previous month's tail, the month itself, and the next month's head. For
  /// March 2024 (starts Friday, February has 29 days): indices 0..4 hold 25..29, indices 5..35 hold
  /// 1..31, and indices 36..41 hold 1..6.
  /// </summary>
  private void FillDayGrid(DateTime e)
  {
    this.daysInMonth[1] = !this.IsLeapYear(e.Year) ? 28 : 29;
    int num1 = this.GetFirstDayOfWeek(e.Month, e.Year);
    // A month starting on Sunday is shifted to index 7, so row 0 always shows at least one
    // previous-month day.
    int num2 = num1 != 0 ? num1 : num1 + 7;
    int num3 = num2;
    int num4 = this.daysInMonth[e.Month - 1];
    // For January the previous month is December. February's length comes from the displayed year,
    // which is the correct year when March is displayed.
    int num5 = e.Month != 1 ? this.daysInMonth[e.Month - 2] : this.daysInMonth[11];
    for (int index = num3 - 1; index >= 0; --index)
      this.dayGrid[index] = num5--;
    int num6 = 1;
    int num7 = 0;
    for (int index = num3; index < num3 + num4; ++index)
    {
      this.dayGrid[index] = num6++;
      num7 = index;
    }
    // num7 is the last index of the month, so the trailing days restart at 1 right after it until
    // all 42 cells are filled.
    int num8 = 1;
    for (int index = num7 + 1; index < this.dayGrid.Length; ++index)
      this.dayGrid[index] = num8++;
  }

  /// <summary>
  /// Measures the text and offsets it inside the box (iPosX, iPosY, iWidth, iHeight) according to
  /// the two alignment flags. num3 is always 0, so LEFT puts the text at the box edge.
  /// </summary>
  private void DrawText(
    string iText,
    Font iFont,
    Color iTextColor,
    int iPosX,
    int iPosY,
    int iWidth,
    int iHeight,
    SmartMonthCalendar.TextHAlign iPosXFlags,
    SmartMonthCalendar.TextVAlign iPosYFlags)
  {
    float num1 = 0.0f;
    float num2 = 0.0f;
    int num3 = 0;
    SizeF sizeF = this.graphics.MeasureString(iText, iFont);
    switch (iPosXFlags)
    {
      case SmartMonthCalendar.TextHAlign.LEFT:
        num1 = (float) num3;
        break;
      case SmartMonthCalendar.TextHAlign.CENTER:
        num1 = ((float) iWidth - sizeF.Width) / 2f;
        break;
      case SmartMonthCalendar.TextHAlign.RIGHT:
        num1 = (float) ((double) (float) iWidth - (double) sizeF.Width - (double) num3);
        break;
    }
    switch (iPosYFlags)
    {
      case SmartMonthCalendar.TextVAlign.TOP:
        num2 = 0.0f;
        break;
      case SmartMonthCalendar.TextVAlign.VCENTER:
        num2 = ((float) iHeight - sizeF.Height) / 2f;
        // Vertical centring and bottom alignment each add a small downward nudge to the measured
        // position.
        num2 += 1.5f;
        break;
      case SmartMonthCalendar.TextVAlign.BOTTOM:
        num2 = (float) ((double) iHeight - (double) sizeF.Height + (double) num3);
        ++num2;
        break;
    }
    SolidBrush solidBrush = new SolidBrush(iTextColor);
    // The final position is truncated to whole pixels. A new brush is created on every call.
    this.graphics.DrawString(iText, iFont, solidBrush, (float) ((int) ((double) iPosX + (double) num1)), (float) ((int) ((double) iPosY + (double) num2)));
    solidBrush.Dispose();
  }

  /// <summary>
  /// updateOption 1 draws only the previous button, 2 only the next button, and 3 both; downFlag
  /// selects the pressed colour. A transparent button colour skips the fill, but the outline and
  /// arrow are still drawn.
  /// </summary>
  private void DrawHeaderButtons(bool downFlag, int updateOption)
  {
    Color color = this.header1ButtonColor;
    if (downFlag)
      color = this.header1ButtonDownColor;
    SolidBrush solidBrush = new SolidBrush(color);
    Pen pen = new Pen(this.header1ButtonOutlineColor);
    if (updateOption == 1 || updateOption == 3)
    {
      if (color != Color.Transparent)
        this.graphics.FillRectangle(solidBrush, this.prevButtonX, this.buttonY, this.buttonWidth, this.buttonHeight);
      this.graphics.DrawRectangle(pen, this.prevButtonX, this.buttonY, this.buttonWidth, this.buttonHeight);
      this.DrawText("<", this.header1Font, this.header1ButtonTextColor, this.prevButtonX, this.buttonY, this.buttonWidth, this.buttonHeight, SmartMonthCalendar.TextHAlign.CENTER, SmartMonthCalendar.TextVAlign.VCENTER);
    }
    if (updateOption == 2 || updateOption == 3)
    {
      if (color != Color.Transparent)
        this.graphics.FillRectangle(solidBrush, this.nextButtonX, this.buttonY, this.buttonWidth, this.buttonHeight);
      this.graphics.DrawRectangle(pen, this.nextButtonX, this.buttonY, this.buttonWidth, this.buttonHeight);
      this.DrawText(">", this.header1Font, this.header1ButtonTextColor, this.nextButtonX, this.buttonY, this.buttonWidth, this.buttonHeight, SmartMonthCalendar.TextHAlign.CENTER, SmartMonthCalendar.TextVAlign.VCENTER);
    }
    solidBrush.Dispose();
    pen.Dispose();
    // Mouse handlers call this outside a paint, so on EVC4 the buffer is copied to the screen at
    // once. With option 3 the caller is DrawCalendar, which copies the buffer itself at the end.
    if (this.platform != LicenseChecker.ExtractResult.EVC4 || updateOption == 3)
      return;
    this.screenGraphics.DrawImage(this.backBuffer, 0, 0);
  }

  /// <summary>
  /// A null image draws a solid right triangle of iMarkerSize pixels in the corner chosen by
  /// markerPosition. Any other image is drawn at its own size from the given top-left point.
  /// </summary>
  private void DrawMarker(
    int iPosX,
    int iPosY,
    int iItemWidth,
    int iItemHeight,
    Color iMarkerColor,
    int iMarkerSize,
    Image iMarkerImage)
  {
    int x;
    int num1;
    int num2;
    int num3;
    int num4;
    switch (iMarkerImage)
    {
      case null:
        Pen pen1 = new Pen(iMarkerColor, 1f);
        SmartMonthCalendar.MarkerPositions markerPosition = this.markerPosition;
        switch (markerPosition)
        {
          case SmartMonthCalendar.MarkerPositions.LeftTop:
            int num5 = iPosX + 1;
            num1 = iPosY + 1;
            // Each line joins two points i pixels from the corner along both edges. The lines
            // stack into a filled triangle, and the 1x1 rectangle covers the corner pixel itself.
            for (x = 0; x < iMarkerSize; ++x)
              this.graphics.DrawLine(pen1, num5 + x, num1, num5, num1 + x);
            this.graphics.DrawRectangle(pen1, num5, num1, 1, 1);
            break;
          case SmartMonthCalendar.MarkerPositions.LeftBottom:
            num2 = iPosX + 1;
            num4 = iPosY - 1;
            for (x = 0; x < iMarkerSize; ++x)
              this.graphics.DrawLine(pen1, num2 + x, num4 + iItemHeight, num2, num4 + iItemHeight - x);
            this.graphics.DrawRectangle(pen1, num2, num4 + iItemHeight, 1, 1);
            break;
          case SmartMonthCalendar.MarkerPositions.RightTop:
            int num6 = iPosX - 1;
            num3 = iPosY + 1;
            for (x = 0; x < iMarkerSize; ++x)
              this.graphics.DrawLine(pen1, num6 + iItemWidth - x, num3, num6 + iItemWidth, num3 + x);
            this.graphics.DrawRectangle(pen1, num6 + iItemWidth - 1, num3, 1, 1);
            break;
          case SmartMonthCalendar.MarkerPositions.RightBottom:
            int num7 = iPosX - 1;
            int num8 = iPosY - 1;
            for (x = 0; x < iMarkerSize; ++x)
              this.graphics.DrawLine(pen1, num7 + iItemWidth - x, num8 + iItemHeight, num7 + iItemWidth, num8 + iItemHeight - x);
            this.graphics.DrawRectangle(pen1, num7 + iItemWidth - 1, num8 + iItemHeight, 1, 1);
            break;
        }
        pen1.Dispose();
        break;
      default:
        // The image's top-left pixel colour is used as the transparency key, so every pixel of
        // that colour is skipped when drawing.
        Bitmap bitmap = new Bitmap(iMarkerImage);
        Color pixel = bitmap.GetPixel(0, 0);
        bitmap.Dispose();
        ImageAttributes imageAttributes = new ImageAttributes();
        imageAttributes.SetColorKey(pixel, pixel);
        this.graphics.DrawImage(iMarkerImage, new Rectangle(iPosX, iPosY, iMarkerImage.Width, iMarkerImage.Height), 0, 0, iMarkerImage.Width, iMarkerImage.Height, GraphicsUnit.Pixel, imageAttributes);
        imageAttributes.Dispose();
        break;
    }
  }

  /// <summary>
  /// The title is the year and month with Korean suffixes, whatever headerLanguage is set to. It is
  /// centred across the full width, and both buttons are drawn afterwards on top of the title band.
  /// </summary>
  private void DrawHeader1()
  {
    SolidBrush solidBrush = new SolidBrush(this.header1Color);
    if (this.header1Color != Color.Transparent)
      this.graphics.FillRectangle(solidBrush, 1, 1, this.Width - 2, this.header1Height);
    solidBrush.Dispose();
    this.DrawText(string.Concat((object) this.currentDate.Year, (object) "년 ", (object) this.currentDate.Month, (object) "월"), this.header1Font, this.header1TextColor, 1, 1, this.Width - 2, this.header1Height, SmartMonthCalendar.TextHAlign.CENTER, SmartMonthCalendar.TextVAlign.VCENTER);
    this.DrawHeaderButtons(false, 3);
  }

  /// <summary>
  /// Draws one weekday label per column. Column 0 uses the Sunday colour and column 6 the Saturday
  /// colour, which matches dayGrid's Sunday-first layout.
  /// </summary>
  private void DrawHeader2()
  {
    int num1 = 0;
    int num2 = this.header1Height + 1;
    SolidBrush solidBrush = new SolidBrush(this.header2Color);
    if (this.header2Color != Color.Transparent)
      this.graphics.FillRectangle(solidBrush, 1, 1 + this.header1Height, this.Width - 2, this.header2Height);
    solidBrush.Dispose();
    for (int index = 0; index < 7; ++index)
    {
      Color color;
      if (index == 0)
        color = this.header2SunTextColor;
      else if (index == 6)
        color = this.header2SatTextColor;
      else
        color = this.header2TextColor;
      if (this.headerLanguage == SmartMonthCalendar.HeaderLanguage.Hangle)
        this.DrawText(this.koreanDayNames[index], this.header2Font, color, num1 + this.cellWidth * index, num2, this.cellWidth, this.header2Height, SmartMonthCalendar.TextHAlign.CENTER, SmartMonthCalendar.TextVAlign.VCENTER);
      else
        this.DrawText(this.englishDayNames[index], this.header2Font, color, num1 + this.cellWidth * index, num2, this.cellWidth, this.header2Height, SmartMonthCalendar.TextHAlign.CENTER, SmartMonthCalendar.TextVAlign.VCENTER);
    }
  }

  /// <summary>
  /// A non-null pen draws an outline; otherwise the brush, if any, fills the shape. A non-square
  /// box gets a circle of the shorter side, centred along the longer side. For 34x30, the offset is
  /// (34 - 30) / 2 = 2, giving a 30x30 circle at x + 2.
  /// </summary>
  private void DrawCircle(Pen iPen, SolidBrush iSolidBrush, int iX, int iY, int iWidth, int iHeight)
  {
    if (iPen != null)
    {
      if (iWidth == iHeight)
        this.graphics.DrawEllipse(iPen, iX, iY, iWidth, iHeight);
      else if (iWidth < iHeight)
      {
        int num3 = (iHeight - iWidth) / 2;
        this.graphics.DrawEllipse(iPen, iX, iY + num3, iWidth, iWidth);
      }
      else
      {
        int num4 = (iWidth - iHeight) / 2;
        this.graphics.DrawEllipse(iPen, iX + num4, iY, iHeight, iHeight);
      }
    }
    else
    {
      if (iSolidBrush == null)
        return;
      if (iWidth == iHeight)
        this.graphics.FillEllipse(iSolidBrush, iX, iY, iWidth, iHeight);
      else if (iWidth < iHeight)
      {
        int num5 = (iHeight - iWidth) / 2;
        this.graphics.FillEllipse(iSolidBrush, iX, iY + num5, iWidth, iWidth);
      }
      else
      {
        int num6 = (iWidth - iHeight) / 2;
        this.graphics.FillEllipse(iSolidBrush, iX + num6, iY, iHeight, iHeight);
      }
    }
  }

  /// <summary>
  /// Draws a highlighted day in three steps: an optional fill inset by 1 pixel, an outline kept
  /// inside the cell, then the bold day number. A transparent fill colour skips the fill step.
  /// </summary>
  private void DrawDayBox(
    int iDateValue,
    int iX,
    int iY,
    int iTextOffX,
    int iTextOffY,
    int iWidth,
    int iHeight,
    Color iFillColor,
    Color iBorderColor,
    Color iDayValueColor,
    int iOutlineWidth,
    SmartMonthCalendar.SelectShape iShapeStyle)
  {
    SolidBrush solidBrush = new SolidBrush(iFillColor);
    Pen pen = new Pen(iBorderColor, (float) iOutlineWidth);
    Font font = new Font(this.Font.Name, this.Font.Size, FontStyle.Bold);
    if (iFillColor != Color.Transparent)
    {
      switch (iShapeStyle)
      {
        case SmartMonthCalendar.SelectShape.Rectangle:
          this.graphics.FillRectangle(solidBrush, iX + 1, iY + 1, iWidth - 1, iHeight - 1);
          break;
        case SmartMonthCalendar.SelectShape.Circle:
          this.DrawCircle((Pen) null, solidBrush, iX + 1, iY + 1, iWidth - 1, iHeight - 1);
          break;
      }
    }
    // A 1-pixel outline is inset 2 pixels on every side.
    if (iOutlineWidth == 1)
    {
      switch (iShapeStyle)
      {
        case SmartMonthCalendar.SelectShape.Rectangle:
          this.graphics.DrawRectangle(pen, iX + 2, iY + 2, iWidth - 4, iHeight - 4);
          break;
        case SmartMonthCalendar.SelectShape.Circle:
          this.DrawCircle(pen, (SolidBrush) null, iX + 2, iY + 2, iWidth - 4, iHeight - 4);
          break;
      }
    }
    else
    {
      // Wider pens are offset by half their width so the stroke stays inside the cell. On EVC4 an
      // even width shrinks the box by one more pixel. For example, width 2 gives iWidth - 4 there
      // and iWidth - 3 elsewhere.
      int num;
      if (this.platform != LicenseChecker.ExtractResult.EVC4)
      {
        num = iOutlineWidth / 2;
        switch (iShapeStyle)
        {
          case SmartMonthCalendar.SelectShape.Rectangle:
            this.graphics.DrawRectangle(pen, iX + num + 1, iY + num + 1, iWidth - (iOutlineWidth + 1), iHeight - (iOutlineWidth + 1));
            break;
          case SmartMonthCalendar.SelectShape.Circle:
            this.DrawCircle(pen, (SolidBrush) null, iX + num + 1, iY + num + 1, iWidth - (iOutlineWidth + 1), iHeight - (iOutlineWidth + 1));
            break;
        }
      }
      else if (iOutlineWidth % 2 == 1)
      {
        num = iOutlineWidth / 2;
        switch (iShapeStyle)
        {
          case SmartMonthCalendar.SelectShape.Rectangle:
            this.graphics.DrawRectangle(pen, iX + num + 1, iY + num + 1, iWidth - (iOutlineWidth + 1), iHeight - (iOutlineWidth + 1));
            break;
          case SmartMonthCalendar.SelectShape.Circle:
            this.DrawCircle(pen, (SolidBrush) null, iX + num + 1, iY + num + 1, iWidth - (iOutlineWidth + 1), iHeight - (iOutlineWidth + 1));
            break;
        }
      }
      else
      {
        num = iOutlineWidth / 2;
        switch (iShapeStyle)
        {
          case SmartMonthCalendar.SelectShape.Rectangle:
            this.graphics.DrawRectangle(pen, iX + num + 1, iY + num + 1, iWidth - (iOutlineWidth + 2), iHeight - (iOutlineWidth + 2));
            break;
          case SmartMonthCalendar.SelectShape.Circle:
            this.DrawCircle(pen, (SolidBrush) null, iX + num + 1, iY + num + 1, iWidth - (iOutlineWidth + 2), iHeight - (iOutlineWidth + 2));
            break;
        }
      }
    }
    this.DrawText(iDateValue.ToString(), font, iDayValueColor, iX + iTextOffX, iY + iTextOffY, iWidth, iHeight, SmartMonthCalendar.TextHAlign.CENTER, SmartMonthCalendar.TextVAlign.VCENTER);
    font.Dispose();
    pen.Dispose();
    solidBrush.Dispose();
  }

  /// <summary>
  /// Linear scan that stops at the first entry matching year, month and day. It returns false, with
  /// index -1, when the list is null or nothing matches.
  /// </summary>
  private bool FindMarkerInfo(int iYear, int iMonth, int iDay, out int iMarkerImageIndex)
  {
    bool flag = false;
    iMarkerImageIndex = -1;
    if (this.markerInfos == null)
      return false;
    foreach (SmartMonthCalendar.MARKERDAYINFOS info in this.markerInfos)
    {
      if (info.iYear == iYear && info.iMonth == iMonth && info.iDay == iDay)
      {
        flag = true;
        iMarkerImageIndex = info.iImageIndex;
        break;
      }
    }
    return flag;
  }

  private void DrawCalendar(DateTime useDateTime)
  {
    Pen pen = new Pen(this.separateLineColor);
    // Layout and the day grid are rebuilt on every paint, so any size or month change takes effect
    // here.
    this.CalculateLayout();
    this.FillDayGrid(useDateTime);
    // With no image, the area is cleared. Otherwise the image is drawn at a negative offset so
    // that the part lying behind this control lines up with it. In group-box mode without the
    // group box's own image, the offset also includes the parent's position.
    if (this.backPictureBox == null || this.backPictureBox.Image == null)
      this.graphics.Clear(this.backgroundColor);
    else if (this.parentIsGroupBox)
    {
      if (this.groupBoxHasImage)
      {
        int top = this.Top;
        int left = this.Left;
        Rectangle rectangle1 = new Rectangle(0, 0, this.backPictureBox.Image.Width, this.backPictureBox.Image.Height);
        Rectangle destRect = new Rectangle(-left, -top, this.backPictureBox.Image.Width, this.backPictureBox.Image.Height);
        this.graphics.DrawImage(this.backPictureBox.Image, destRect, rectangle1, GraphicsUnit.Pixel);
      }
      else
      {
        int num1 = this.Top + this.Parent.Top;
        int num2 = this.Left + this.Parent.Left;
        Rectangle rectangle2 = new Rectangle(0, 0, this.backPictureBox.Image.Width, this.backPictureBox.Image.Height);
        Rectangle destRect = new Rectangle(-num2, -num1, this.backPictureBox.Image.Width, this.backPictureBox.Image.Height);
        this.graphics.DrawImage(this.backPictureBox.Image, destRect, rectangle2, GraphicsUnit.Pixel);
      }
    }
    else
    {
      int top = this.Top - this.backPictureBox.Top;
      int left = this.Left - this.backPictureBox.Left;
      Rectangle rectangle3 = new Rectangle(0, 0, this.backPictureBox.Image.Width, this.backPictureBox.Image.Height);
      Rectangle destRect = new Rectangle(-left, -top, this.backPictureBox.Image.Width, this.backPictureBox.Image.Height);
      this.graphics.DrawImage(this.backPictureBox.Image, destRect, rectangle3, GraphicsUnit.Pixel);
    }
    if (this.header1Visible)
      this.DrawHeader1();
    else
      this.header1Height = 0;
    // The header heights are forced to 0 when hidden, matching CalculateLayout, so the rows start
    // directly under whatever header is visible.
    if (this.header2Visible)
      this.DrawHeader2();
    else
      this.header2Height = 0;
    for (int index1 = 0; index1 < 6; ++index1)
    {
      int num3 = this.header1Height + this.header2Height + this.cellHeight * index1;
      for (int index2 = 0; index2 < 7; ++index2)
      {
        int index3 = index2 + index1 * 7;
        int num4 = this.dayGrid[index3];
        int num5 = this.cellWidth * index2 + 1;
        // Vertical separators are drawn only while painting row 0. Each one runs from that row's
        // top to the bottom of the control, so six lines cover the whole grid.
        if (index1 == 0 && index2 < 6 && this.separateVerLineVisible)
          this.graphics.DrawLine(pen, num5 + this.cellWidth, num3 + 1, num5 + this.cellWidth, this.Height - 2);
        // Row and value decide the month, so leading and trailing cells get the other-month colour
        // and never receive a highlight or a marker.
        if (!this.IsCurrentMonthDay(num4, index1))
          this.DrawText(num4.ToString(), this.Font, this.otherMonthDayTextColor, num5 + this.textOffsetX, num3 + this.textOffsetY, this.cellWidth, this.cellHeight, SmartMonthCalendar.TextHAlign.CENTER, SmartMonthCalendar.TextVAlign.VCENTER);
        else
        {
          int iMarkerImageIndex;
          bool flag = this.FindMarkerInfo(useDateTime.Year, useDateTime.Month, num4, out iMarkerImageIndex);
          Color color = this.dayTextColor;
          if (index2 == 0)
            color = this.dayTextColorSun;
          else if (index2 == 6)
            color = this.dayTextColorSat;
          // The today highlight takes precedence over the selection highlight. The event is still
          // raised when the selected day is today.
          if (useDateTime.Year == DateTime.Now.Year && useDateTime.Month == DateTime.Now.Month && num4 == DateTime.Now.Day)
          {
            this.DrawDayBox(num4, num5, num3, this.textOffsetX, this.textOffsetY, this.cellWidth, this.cellHeight, this.todayFillColor, this.todayOutlineColor, this.todayTextColor, this.todayOutlineWidth, this.selectedTodayShape);
            // The flag makes this event fire once per change and then stay silent on later
            // repaints.
            if (this.selectedDay != -1 && num4 == this.selectedDay && this.selectedDayChangeHandler != null && this.selectedDayChanged)
            {
              this.selectedDayChanged = false;
              this.selectedDayChangeHandler(useDateTime.Year, useDateTime.Month, num4, iMarkerImageIndex);
            }
          }
          else if (this.selectedDay != -1 && num4 == this.selectedDay)
          {
            this.DrawDayBox(num4, num5, num3, this.textOffsetX, this.textOffsetY, this.cellWidth, this.cellHeight, this.selectFillColor, this.selectOutlineColor, this.selectTextColor, this.selectOutlineWidth, this.selectedShape);
            if (this.selectedDayChangeHandler != null && this.selectedDayChanged)
            {
              this.selectedDayChanged = false;
              this.selectedDayChangeHandler(useDateTime.Year, useDateTime.Month, num4, iMarkerImageIndex);
            }
          }
          else
            this.DrawText(num4.ToString(), this.Font, color, num5 + this.textOffsetX, num3 + this.textOffsetY, this.cellWidth, this.cellHeight, SmartMonthCalendar.TextHAlign.CENTER, SmartMonthCalendar.TextVAlign.VCENTER);
          // Index 0 draws the coloured triangle and n greater than 0 draws markerImages[n - 1];
          // negative indices draw nothing.
          if (flag)
          {
            if (iMarkerImageIndex == 0)
              this.DrawMarker(num5 + this.markerOffsetX, num3 + this.markerOffsetY, this.cellWidth, this.cellHeight, this.markerColor, this.markerSize, null);
            else if (iMarkerImageIndex > 0)
              this.DrawMarker(num5 + this.markerOffsetX, num3 + this.markerOffsetY, this.cellWidth, this.cellHeight, this.markerColor, this.markerSize, this.markerImages[iMarkerImageIndex - 1]);
          }
        }
      }
      // Each row's bottom edge gets a horizontal line.
      if (this.separateHorLineVisible)
        this.graphics.DrawLine(pen, 1, num3 + this.cellHeight, this.Width - 2, num3 + this.cellHeight);
    }
    pen.Dispose();
    // The pen is centred on the rectangle edge, so insetting by half its width keeps the stroke
    // inside the control. For width 3: num = 1 and the size is Width - 3. On EVC4 even widths
    // shrink by one more pixel.
    if (this.borderColor != Color.Transparent)
    {
      if (this.platform != LicenseChecker.ExtractResult.EVC4)
      {
        int num = this.borderLineWidth / 2;
        using (Pen borderPen = new Pen(this.borderColor, (float) this.borderLineWidth))
          this.graphics.DrawRectangle(borderPen, num, num, this.Width - this.borderLineWidth, this.Height - this.borderLineWidth);
      }
      else if (this.borderLineWidth % 2 == 1)
      {
        int num = this.borderLineWidth / 2;
        using (Pen borderPen = new Pen(this.borderColor, (float) this.borderLineWidth))
          this.graphics.DrawRectangle(borderPen, num, num, this.Width - this.borderLineWidth, this.Height - this.borderLineWidth);
      }
      else
      {
        int num = this.borderLineWidth / 2;
        using (Pen borderPen = new Pen(this.borderColor, (float) this.borderLineWidth))
          this.graphics.DrawRectangle(borderPen, num, num, this.Width - (1 + this.borderLineWidth), this.Height - (1 + this.borderLineWidth));
      }
    }
    // On EVC4 the finished frame is copied to the screen in a single draw.
    if (this.platform != LicenseChecker.ExtractResult.EVC4)
      return;
    this.screenGraphics.DrawImage(this.backBuffer, 0, 0);
  }

  /// <summary>
  /// Values above 20 in rows 0..2 are treated as previous-month days and values below 14 in rows
  /// 4..5 as next-month days. Row 3 (indices 21..27) always holds current-month days, since the
  /// month starts at index 1..7 and has at least 28 days.
  /// </summary>
  private bool IsCurrentMonthDay(int iDayValue, int iUpdown)
  {
    return (iUpdown > 2 || iDayValue <= 20) && (iUpdown < 4 || iDayValue >= 14);
  }

  /// <summary>
  /// The edges count as inside the rectangle.
  /// </summary>
  private bool IsInRect(int iMouseX, int iMouseY, int iStartX, int iStartY, int iWidth, int iHeight)
  {
    return iMouseX >= iStartX && iMouseX <= iStartX + iWidth && iMouseY >= iStartY && iMouseY <= iStartY + iHeight;
  }

  /// <summary>
  /// iMouseY must already be relative to the top of the grid. The strict comparisons leave cell
  /// borders unmatched, and a tap on a border or on another month's day clears the selection and
  /// returns false.
  /// </summary>
  private bool SelectDayAt(int iMouseX, int iMouseY)
  {
    this.FillDayGrid(this.currentDate);
    for (int index1 = 0; index1 < 6; ++index1)
    {
      for (int index2 = 0; index2 < 7; ++index2)
      {
        int index3 = index2 + index1 * 7;
        int num = this.dayGrid[index3];
        if (iMouseX > this.cellWidth * index2 && iMouseX < this.cellWidth * (index2 + 1) && iMouseY > this.cellHeight * index1 && iMouseY < this.cellHeight * (index1 + 1))
        {
          if (this.IsCurrentMonthDay(num, index1))
          {
            int index4 = index2 + index1 * 7;
            this.selectedDay = this.dayGrid[index4];
            return true;
          }
          this.selectedDay = -1;
          return false;
        }
      }
    }
    this.selectedDay = -1;
    return false;
  }

  /// <summary>
  /// A press on a navigation button repaints only that button in its pressed colour.
  /// </summary>
  protected override void OnMouseDown(MouseEventArgs e)
  {
    if (this.IsInRect(e.X, e.Y, this.prevButtonX, this.buttonY, this.buttonWidth, this.buttonHeight))
      this.DrawHeaderButtons(true, 1);
    if (this.IsInRect(e.X, e.Y, this.nextButtonX, this.buttonY, this.buttonWidth, this.buttonHeight))
      this.DrawHeaderButtons(true, 2);
    base.OnMouseDown(e);
  }

  /// <summary>
  /// A release inside a button restores its colour and changes the month. The month change clears
  /// the selection and requests a full repaint.
  /// </summary>
  protected override void OnMouseUp(MouseEventArgs e)
  {
    if (this.IsInRect(e.X, e.Y, this.prevButtonX, this.buttonY, this.buttonWidth, this.buttonHeight))
    {
      this.DrawHeaderButtons(false, 1);
      this.BackMonth();
    }
    if (this.IsInRect(e.X, e.Y, this.nextButtonX, this.buttonY, this.buttonWidth, this.buttonHeight))
    {
      this.DrawHeaderButtons(false, 2);
      this.NextMonth();
    }
    // A tap below the headers is shifted to grid coordinates. A hit on a current-month day sets
    // the flag and redraws at once, which raises OnSelectedDayChange.
    if (this.IsInRect(e.X, e.Y, 0, this.header1Height + this.header2Height, this.Width, this.Height - (this.header1Height + this.header2Height)))
    {
      int iMouseY = e.Y - (this.header1Height + this.header2Height);
      if (this.SelectDayAt(e.X, iMouseY))
      {
        this.selectedDayChanged = true;
        this.DrawCalendar(this.currentDate);
      }
    }
    base.OnMouseUp(e);
  }

  /// <summary>
  /// Clears the selection, moves one month forward, raises OnMonthChange with the new year and
  /// month, then repaints. AddMonths clamps the day when the target month is shorter.
  /// </summary>
  public void NextMonth()
  {
    this.selectedDay = -1;
    this.currentDate = this.currentDate.AddMonths(1);
    if (this.monthChangeHandler != null)
      this.monthChangeHandler(this.currentDate.Year, this.currentDate.Month);
    this.Invalidate();
  }

  /// <summary>
  /// Same steps as NextMonth, moving one month back.
  /// </summary>
  public void BackMonth()
  {
    this.selectedDay = -1;
    this.currentDate = this.currentDate.AddMonths(-1);
    if (this.monthChangeHandler != null)
      this.monthChangeHandler(this.currentDate.Year, this.currentDate.Month);
    this.Invalidate();
  }

  public enum HeaderLanguage
  {
    Hangle,
    English,
  }

  /// <summary>
  /// iImageIndex 0 selects the triangle marker, n greater than 0 selects markerImages[n - 1], and
  /// negative values show nothing.
  /// </summary>
  public struct MARKERDAYINFOS
  {
    public int iYear;
    public int iMonth;
    public int iDay;
    public int iImageIndex;
  }

  public struct MONTHYEAR
  {
    public int iYear;
    public int iMonth;
  }

  public enum MarkerPositions
  {
    LeftTop,
    LeftBottom,
    RightTop,
    RightBottom,
  }

  public delegate void MonthChangeHandler(int iYear, int iMonth);

  public enum SelectShape
  {
    Rectangle,
    Circle,
  }

  /// <summary>
  /// iDayMarkerIndex is the day's marker image index, or -1 when the day has no marker entry.
  /// </summary>
  public delegate void SelectedDayChangeHandler(
    int iYear,
    int iMonth,
    int iDay,
    int iDayMarkerIndex);

  /// <summary>
  /// The field order must stay as it is, because SetLocalTime reads the struct by position as a
  /// Win32 SYSTEMTIME.
  /// </summary>
  private struct SystemTime
  {
    public ushort Year;
    public ushort Month;
    public ushort DayOfWeek;
    public ushort Day;
    public ushort Hour;
    public ushort Minute;
    public ushort Second;
    public ushort Millisecond;
  }
}
