/*
 * Keeps a current value in one of three modes and draws it as text beside two child buttons that
 * step it down or up. The modes are a whole number (curVal within minVal..maxVal, moved by
 * stepVal), a decimal (fCurVal, used while fStepValue is positive) and an index into a string
 * array whose entry becomes the shown text. A button's Click handler computes the next value and
 * checks it against the bound. It then pushes the value through the Value or fValue setter, which
 * rebuilds txt and redraws, and finally raises the matching public event. All drawing goes through
 * adaptation, which paints a parent's image, the control's own image or a colour fill, then the
 * text, using a Graphics held by the control. Setting LayoutStyle or resizing re-places the
 * buttons and recomputes the label rectangle and base font.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalnoRix
{
	/// <summary>
	/// UpDown 的摘要描述。
	/// </summary>
	public class SmartUpDown : System.Windows.Forms.UserControl, SuspendLayoutInitial , App.Imaging.IUserImageSetter
	{
		private System.ComponentModel.IContainer components = null;

		#region "Private Member"

		/// <summary>
		/// The two child buttons: button_Dec steps down and button_Inc steps up. They are built in
		/// InitializeComponent, and every Inc/Dec appearance property forwards straight to them.
		/// </summary>
		private SmartButton button_Dec;
		private SmartButton button_Inc;

		#region "textPosition"

		/// <summary>
		/// Top-left of the label rectangle in control coordinates; with textWidth and textHeight it
		/// forms the layout rectangle that DrawString fills.
		/// </summary>
		private Point textPos;
		/// <summary>
		/// Rebuilt whenever TextColor is set, so painting reuses one brush.
		/// </summary>
		private Brush textBrush;
		private Color textColor;
		private TextVerAlign va;
		private TextHorAlign ha;
		private int textWidth;
		private int textHeight;

		#endregion

		#region "valSetting"

		/// <summary>
		/// Bounds for integer and array modes; LabelTextArray overwrites them with 0 and the array
		/// length minus one.
		/// </summary>
		private long maxVal;
		private long minVal;

		/// <summary>
		/// Bounds used only while fFormat is true.
		/// </summary>
		private decimal fMaxVal;
		private decimal fMinVal;

		/// <summary>
		/// In array mode this is also the index into val.
		/// </summary>
		private long curVal;
		private int stepVal;

		private decimal fCurVal;
		/// <summary>
		/// Setting a positive step through fStepValue switches the whole control into decimal mode.
		/// </summary>
		private decimal fStepVal;

		#endregion

		#region "valString"
		/// <summary>
		/// An empty string selects default formatting: plain ToString for longs and "n3" for
		/// decimals.
		/// </summary>
		private string format;
		private bool fFormat;
		/// <summary>
		/// The string actually drawn; TxtValue can set it directly without touching any value.
		/// </summary>
		private	string txt;

		#endregion

		#region "backgroundPicBox"

		/// <summary>
		/// PictureBox whose Image is painted behind the text. It is either the box given to
		/// BackPictureBox or a private one created to carry a form's or group box's image.
		/// </summary>
		private System.Windows.Forms.PictureBox background;
		private System.Drawing.Image image;
		private bool backPicBox;
		/// <summary>
		/// The three plane flags exclude each other: each background setter returns early while
		/// another source's flag is set, so the first non-null source stays until it is cleared
		/// with null.
		/// </summary>
		private bool isPicBoxPlane;//Flag: check the picturebox has back or not
		private bool isSmartformPlane;
		private SmartInnerForm smartForm;
		private bool isGroupBoxPlane;
		private SmartGroupBox groupBox;
		/// <summary>
		/// Text list for array mode; null until LabelTextArray assigns it.
		/// </summary>
		private string[] val=null;
		private bool arrMode;//=true; text==arrList.Item;
		private LAYOUTSTYPES layout;

		#endregion "backgroundPicBox"

		private Font textFont;
		private Font textBtnFont;

		/// <summary>
		/// Delegates behind the four public events; the button handlers below invoke them.
		/// </summary>
		private EventHandler decButParentJob;
		private EventHandler incButParentJob;
		private EventHandler decButMouseUpParentJob;
		private EventHandler incButMouseUpParentJob;

		/// <summary>
		/// Created once in the constructor and reused by adaptation and xSettingTxtSize, so drawing
		/// goes straight to the control rather than through a paint event's Graphics.
		/// </summary>
		private Graphics thisGraphics;
		/// <summary>
		/// If ExtractComponents throws, this keeps its default value, because the exception is
		/// swallowed below.
		/// </summary>
		private LicenseGuard.LicenseChecker.ExtractResult licenseResult;

		#endregion

		#region "Constructor and Destructor"

		/// <summary>
		/// Sets defaults before any value is shown: integer mode with range 0..100 and step 1, and
		/// a decimal step of 0 so fFormat stays false.
		/// </summary>
		public SmartUpDown()
		{
			//set InitVisible
			#region "Method1"
			initVisible = true;

			// 此為 Windows Form 設計工具所需的呼叫。
			InitializeComponent();

			textColor = Color.Black;
			maxVal = 100;
			minVal = 0;
			stepVal = 1;
			curVal = 0;

			fCurVal = 0.0m;
			fMaxVal = 100.0m;
			fMinVal = 0.0m;
			fStepVal = 0.0m;

			format = "";
			fFormat = false;

			base.BorderStyle = BorderStyle.FixedSingle;
			backPicBox = false;

			// Runs after InitializeComponent has sized the control to 165 by 81, so the label
			// starts 165 wide and 15 high.
			textWidth = this.Width;
			textHeight = 15;
			background = null;
			image = null;
			arrMode =false;

			layout = LAYOUTSTYPES.CUSTOM;

			textBrush = new SolidBrush(textColor);

			textFont = new Font("Microsoft Sans Serif", (float)(10), FontStyle.Regular);
			textBtnFont =new Font("Microsoft Sans Serif", (float)(10), FontStyle.Regular);
			#endregion

			// Builds txt as "0"; this runs before licenseResult is read, so the setter sees the
			// field's default.
			this.Value = 0;

			thisGraphics = this.CreateGraphics();

			try
			{
				licenseResult = LicenseGuard.LicenseChecker.ExtractComponents();
			}
			catch (Exception e)
			{
				e.ToString();
			}
		}

		#endregion

		#region "Event Processor"
		/// <summary>
		/// Each event's add and remove only combine into the private delegate; the click events
		/// fire only after an accepted step.
		/// </summary>
		public event EventHandler OnDecButClick
		{
			add
			{
				decButParentJob+=value;
			}
			remove
			{
				decButParentJob-=value;
			}
		}

		public event EventHandler OnIncButClick
		{
			add
			{
				incButParentJob+=value;
			}
			remove
			{
				incButParentJob-=value;
			}
		}

		public event EventHandler OnDecButMouseUp
		{
			add
			{
				decButMouseUpParentJob+=value;
			}
			remove
			{
				decButMouseUpParentJob-=value;
			}
		}

		public event EventHandler OnIncButMouseUp
		{
			add
			{
				incButMouseUpParentJob+=value;
			}
			remove
			{
				incButMouseUpParentJob-=value;
			}
		}

		#endregion

		#region "Method"

		#region " User Code Select "

		public bool InitVisible 
		{
			get
			{
				return this.initVisible;
			}
			set
			{
				this.initVisible = value;
			}
		}

		#endregion

		#region "Clean Resources"

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			if (disposing)
			{
				if (thisGraphics != null)
				{
					thisGraphics.Dispose();
					thisGraphics = null;
				}
				if (textBrush != null)
				{
					textBrush.Dispose();
					textBrush = null;
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region "Component Designer generated code"

		/// <summary>
		/// Places button_Inc above button_Dec at x 93 inside a 165 by 81 control, both 69 by 38.
		/// Click is wired to the step handlers and MouseUp to the forwarding handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.button_Inc = new SmartButton();
			this.button_Dec = new SmartButton();
			this.SuspendLayout();
			// 
			// button_Inc
			// 
			this.button_Inc.BackPictureBox = null;
			this.button_Inc.BackPictureBox1 = null;
			this.button_Inc.BackPictureBox2 = null;
			this.button_Inc.ButtonColor = System.Drawing.Color.Gray;
			this.button_Inc.ButtonImageAutoSize = true;
			this.button_Inc.ColorKeySamplePosition = new System.Drawing.Point(0, 0);
			this.button_Inc.DisableImage = null;
			this.button_Inc.DownImage = null;
			this.button_Inc.GroupID = 0;
			this.button_Inc.InitVisible = true;
			this.button_Inc.Location = new System.Drawing.Point(93, 1);
			this.button_Inc.Mode = SmartButton.BUTTONMODE.NORMAL;
			this.button_Inc.Name = Licensing.ProtectedAssembly.DecodeString(5400);
			this.button_Inc.NestedClickEventPrevent = false;
			this.button_Inc.OutlinePixel = 1;
			this.button_Inc.RepeatInterval = 200;
			this.button_Inc.SafeInterval = 200;
			this.button_Inc.Size = new System.Drawing.Size(69, 38);
			this.button_Inc.SpecialFunction = SmartButton.SPECIALFUNC.NONE;
			this.button_Inc.TabIndex = 1;
			this.button_Inc.Text = Licensing.ProtectedAssembly.DecodeString(2900);
			this.button_Inc.TextColor = System.Drawing.Color.Black;
			this.button_Inc.TextDownColor = System.Drawing.Color.White;
			this.button_Inc.TextHAlign = SmartButton.TextHorAlign.Middle;
			this.button_Inc.TextLocation = new System.Drawing.Point(0, 0);
			this.button_Inc.TextVAlign = SmartButton.TextVerAlign.Middle;
			this.button_Inc.UpImage = null;
			this.button_Inc.Click += new System.EventHandler(this.ptr_IncClick);
			this.button_Inc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ptr_IncMouseUp);
			// 
			// button_Dec
			// 
			this.button_Dec.BackPictureBox = null;
			this.button_Dec.BackPictureBox1 = null;
			this.button_Dec.BackPictureBox2 = null;
			this.button_Dec.ButtonColor = System.Drawing.Color.Gray;
			this.button_Dec.ButtonImageAutoSize = true;
			this.button_Dec.ColorKeySamplePosition = new System.Drawing.Point(0, 0);
			this.button_Dec.DisableImage = null;
			this.button_Dec.DownImage = null;
			this.button_Dec.GroupID = 0;
			this.button_Dec.InitVisible = true;
			this.button_Dec.Location = new System.Drawing.Point(93, 40);
			this.button_Dec.Mode = SmartButton.BUTTONMODE.NORMAL;
			this.button_Dec.Name = Licensing.ProtectedAssembly.DecodeString(5426);
			this.button_Dec.NestedClickEventPrevent = false;
			this.button_Dec.OutlinePixel = 1;
			this.button_Dec.RepeatInterval = 200;
			this.button_Dec.SafeInterval = 200;
			this.button_Dec.Size = new System.Drawing.Size(69, 38);
			this.button_Dec.SpecialFunction = SmartButton.SPECIALFUNC.NONE;
			this.button_Dec.TabIndex = 0;
			this.button_Dec.Text = Licensing.ProtectedAssembly.DecodeString(2254);
			this.button_Dec.TextColor = System.Drawing.Color.Black;
			this.button_Dec.TextDownColor = System.Drawing.Color.White;
			this.button_Dec.TextHAlign = SmartButton.TextHorAlign.Middle;
			this.button_Dec.TextLocation = new System.Drawing.Point(0, 0);
			this.button_Dec.TextVAlign = SmartButton.TextVerAlign.Middle;
			this.button_Dec.UpImage = null;
			this.button_Dec.Click += new System.EventHandler(this.ptr_DecClick);
			this.button_Dec.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ptr_DecMouseUp);
			// 
			// SmartUpDown
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.button_Inc);
			this.Controls.Add(this.button_Dec);
			this.Name = Licensing.ProtectedAssembly.DecodeString(5452);
			this.Size = new System.Drawing.Size(165, 81);
			this.ResumeLayout(false);
		}

		#endregion


		#region "user add property"

		public override System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// The colour is used by adaptation's Clear only when neither a background box nor
				// BackImage is present.
				base.BackColor=value;
				this.Invalidate();
			}

		}//BackColor

		/// <summary>
		///  the picture of the background image
		/// </summary>
		public System.Drawing.Image BackImage
		{
			set
			{
				// A null image is ignored, so this property cannot clear an image once set. Each
				// size assignment below can raise OnResize and reapply a preset layout.
				if(value!=null)
				{
					image = value;

					this.Width=image.Width;
					this.Height=image.Height;
				}
			}
			get
			{
				return image;
			}

		}//Image

		/// <summary>
		/// Control's background picture source.
		/// </summary>
		public System.Windows.Forms.PictureBox BackPictureBox
		{
			get
			{
				return background;
			}
			set
			{
				// Ignored while a form or group box source is active. The same box is handed to
				// both buttons so they can paint the matching part behind themselves.
				if(isSmartformPlane==true)
					return;

				if(isGroupBoxPlane==true)
					return;

				background= value;
				button_Dec.BackPictureBox = value;
				button_Inc.BackPictureBox = value;

				if(value!=null)
				{
					backPicBox = true;
					isPicBoxPlane = true;
				}
				else
				{
					backPicBox = false;
					isPicBoxPlane = false;
				}

				this.Invalidate();
			}

		}// PictureBox

		/// <summary>
		///  the picture of the background smartform
		/// </summary>
		public SmartInnerForm BackPictureBox1
		{
			get
			{
				return smartForm;
			}
			set
			{
				if(isPicBoxPlane==true)
					return;

				if(isGroupBoxPlane==true)
					return;

				smartForm = value;
				button_Dec.BackPictureBox1 = value;
				button_Inc.BackPictureBox1 = value;


				// A private PictureBox carries the form's BackImage, so adaptation can treat every
				// source the same way.
				try
				{
					if (background == null)
					{
						background = new PictureBox();
					}

					if(smartForm!=null)
					{

						isSmartformPlane = true;
						
						if(smartForm.BackImage != null)
						{
							backPicBox=true;
							background.Image = smartForm.BackImage;
							this.Invalidate();
						}
					}
					else
					{
						// Null drops the private box and clears the flag, which lets another
						// source be assigned again.
						background = null;
						backPicBox = false;
						isSmartformPlane =false;
					}
				}
				catch (Exception e)
				{
                    e.ToString();
				}

			}

		}// PictureBox

		/// <summary>
		///  the picture of the background groupbox
		/// </summary>
		public SmartGroupBox BackPictureBox2
		{
			get
			{
				return groupBox;
			}
			set
			{
				if(isPicBoxPlane==true)
					return;

				if(isSmartformPlane==true)
					return;

				groupBox = value;
				button_Dec.BackPictureBox2 = value;
				button_Inc.BackPictureBox2 = value;


				// Follows the same pattern as BackPictureBox1, but a group box without an Image
				// turns backPicBox off explicitly.
				try
				{
					if (background == null)
					{
						background = new PictureBox();
					}

					if(groupBox!=null)
					{

						isGroupBoxPlane = true;
						
						if(groupBox.Image != null)
						{
							backPicBox=true;
							background.Image = groupBox.Image;
							this.Invalidate();
						}
						else
						{
							backPicBox = false;
						}
					}
					else
					{
						background = null;
						backPicBox = false;
						isGroupBoxPlane =false;
					}
				}
				catch (Exception e)
				{
                    e.ToString();
				}

			}

		}// PictureBox

		/// <summary>
		/// Acts only while a group box source is active and only swaps the private box's image; it
		/// calls no Invalidate, so the new image shows at the next draw.
		/// </summary>
		public void UserNotSupported_SetImage(System.Drawing.Image img)
		{
			if(isGroupBoxPlane)
			{
				background.Image=img;
				backPicBox=true;
			}
		}


		protected override void OnEnabledChanged(System.EventArgs e)
		{
			// Keeps both child buttons' Enabled state in step with this control.
			button_Dec.Enabled =this.Enabled;
			button_Inc.Enabled =this.Enabled;
			this.Invalidate();
			base.OnEnabledChanged (e);
		}

		/// <summary>
		/// Returns textFont, which DrawString uses. base.Font is separate: adaptation measures with
		/// it, and layoutChanged resizes it.
		/// </summary>
		public override System.Drawing.Font Font
		{
			get
			{
				return textFont;
			}
			set
			{
				this.textFont = value;
				this.Invalidate();
			}

		}//Font

		public Font ButTextFont
		{
			get
			{
				return textBtnFont;
			}
			set
			{
				textBtnFont=value;
				// One font is shared by both buttons.
				button_Dec.Font=textBtnFont;
				button_Inc.Font=textBtnFont;
			}

		}//Font

		public Color TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				textColor=value;
				if (textBrush != null)
					textBrush.Dispose();
				textBrush = new SolidBrush(textColor);
				this.Invalidate();
			}

		}//TextColor

		public Point TextLocation
		{
			set
			{
				textPos=value;
				this.Invalidate();
			}
			get
			{
				return textPos;
			}

		}//TextPos

		public TextVerAlign TextVAlign
		{
			set
			{
				va=value;
				this.Invalidate();
			}
			get
			{
				return va;
			}

		}//Va

		public TextHorAlign TextHAlign
		{
			set
			{
				ha=value;
				this.Invalidate();
			}
			get
			{
				return ha;
			}

		}//Ha

		/// <summary>
		/// Preset layouts overwrite this on every resize, so a value set here lasts only under
		/// CUSTOM.
		/// </summary>
		public int TextLabelWidth
		{
			set
			{
				textWidth=value;
				this.Invalidate();
			}
			get
			{
				return textWidth;
			}

		}//TextWidth

		public int TextLabelHeight
		{
			set
			{
				textHeight=value;
				this.Invalidate();
			}
			get
			{
				return textHeight;
			}

		}//TextHeight

		public System.Drawing.Point IncButLocation
		{
			get
			{
				return button_Inc.Location;
			}
			set
			{
				button_Inc.Location = value;
			}

		}//BitmapAbsolutePos

		public System.Drawing.Point DecButLocation
		{
			get
			{
				return button_Dec.Location;
			}
			set
			{
				button_Dec.Location = value;
			}

		}//mouseUp_BitmapAbsolutePos

		public System.Drawing.Size IncButSize
		{
			get
			{
				return button_Inc.Size;
			}
			set
			{
				button_Inc.Size = value;
			}

		}//Size

		public System.Drawing.Size DecButSize
		{
			get
			{
				return button_Dec.Size;
			}
			set
			{
				button_Dec.Size = value;
			}

		}//mouseUp_Size

		public System.Drawing.Image IncButUpImage
		{
			get
			{
				return button_Inc.UpImage;
			}
			set
			{
				button_Inc.UpImage = value;
				// A non-null up image removes the control's border; Dec's up image does the same.
				if(value != null)
				{
					this.BorderStyle = System.Windows.Forms.BorderStyle.None;
				}
			}

		}//ButImg

		public System.Drawing.Image IncButDownImage
		{
			get
			{
				return button_Inc.DownImage;
			}
			set
			{
				button_Inc.DownImage = value;
			}

		}

		public System.Drawing.Image IncButDisableImage
		{
			get
			{
				return button_Inc.DisableImage;
			}
			set
			{
				button_Inc.DisableImage = value;
			}
		}

		public System.Drawing.Image DecButUpImage
		{
			get
			{
				return button_Dec.UpImage;
			}
			set
			{
				button_Dec.UpImage = value;
				if(value != null)
				{
					this.BorderStyle = System.Windows.Forms.BorderStyle.None;
				}
			}

		}//mouseUp_ButImg

		public System.Drawing.Image DecButDownImage
		{
			get
			{
				return button_Dec.DownImage;
			}
			set
			{
				button_Dec.DownImage = value;
			}
		}

		public System.Drawing.Image DecButDisableImage
		{
			get
			{
				return button_Dec.DisableImage;
			}
			set
			{
				button_Dec.DisableImage = value;
			}

		}//ButImg

		public string DecButText
		{
			get
			{
				return button_Dec.Text;
			}
			set
			{
				button_Dec.Text = value;
			}

		}//ButText

		public string IncButText
		{
			get
			{
				return button_Inc.Text;
			}
			set
			{
				button_Inc.Text = value;
			}

		}//ButText

		public System.Drawing.Color ButTextColor
		{
			get
			{
				// Reads from Dec alone because the setter keeps both buttons equal; the alignment
				// getters below read from Inc for the same reason.
				return button_Dec.TextColor;
			}
			set
			{
				button_Dec.TextColor = value;
				button_Inc.TextColor = value;
			}

		}//mouseUp_ButTextColor

		public System.Drawing.Color ButDownTextColor
		{
			get
			{
				return button_Dec.TextDownColor;
			}
			set
			{
				button_Dec.TextDownColor = value;
				button_Inc.TextDownColor = value;
			}

		}//mouseUp_ButSelectedTextColor

		public System.Drawing.Point ButTextLocation
		{
			get
			{
				return button_Dec.TextLocation;
			}
			set
			{
				button_Dec.TextLocation = value;
				button_Inc.TextLocation = value;
			}

		}//mouseUp_ButBitmapAbsolutePos

		public SmartButton.TextVerAlign ButTextVAlign
		{
			get
			{
				return button_Inc.TextVAlign;
			}
			set
			{
				button_Dec.TextVAlign = value;
				button_Inc.TextVAlign = value;
			}

		}//mouseUp_ButVa

		public SmartButton.TextHorAlign ButTextHAlign
		{
			get
			{
				return button_Inc.TextHAlign;
			}
			set
			{
				button_Dec.TextHAlign = value;
				button_Inc.TextHAlign = value;
			}

		}//mouseUp_ButHa

		public int StepValue
		{
			get
			{
				return stepVal;
			}
			set
			{
				stepVal=value;
			}
		}

		public decimal fStepValue
		{
			set
			{
				// Example: 0.5 sets fFormat, and from then on Value forwards to fValue and clicks
				// step by 0.5. A value of zero or below returns to integer mode.
				fStepVal = value;
				if (fStepVal > 0)
					fFormat = true;
				else
					fFormat = false;
			}
			get
			{
				return fStepVal;
			}

		}

		public long MaxValue
		{
			set
			{
				// Not clamped against curVal; the new bound applies at the next step or Value
				// assignment.
				maxVal=value;
			}
			get
			{
				return maxVal;
			}
		}

		public decimal fMaxValue
		{
			set
			{
				fMaxVal=value;
			}
			get
			{
				return fMaxVal;
			}
		}

		public long MinValue
		{
			set
			{
				minVal=value;
			}
			get
			{
				return minVal;
			}
		}

		public decimal fMinValue
		{
			set
			{
				fMinVal=value;
			}
			get
			{
				return fMinVal;
			}
		}

		public long Value
		{
			set
			{
				// In decimal mode the long converts to decimal and goes through fValue, bounds
				// included.
				if(fFormat)
				{
					fValue = value;
				}
				else if(!arrMode)
				{
					// Only the upper bound is checked here; the decrement handler checks minVal.
					// Example: with maxVal 100, assigning 150 leaves curVal and txt unchanged, but
					// the control still redraws. With format "D3", the value 7 shows "007".
					if(maxVal>=value)
					{
						curVal=value;
						if(format=="")
							txt=curVal.ToString();
						else
							txt=curVal.ToString(format);
					}
				}
				else
				{
					if(maxVal>=value)
					{
						curVal=value;
						// Array mode: the shown text is the list entry at index curVal.
						txt=val[curVal];
					}
				}

				// With a valid licence the control draws at once; otherwise Invalidate defers the
				// draw to OnPaint.
				if (licenseResult == LicenseGuard.LicenseChecker.ExtractResult.Valid)
				{
					adaptation();
					return ;
				}

				this.Invalidate();
			}

			get
			{
				return curVal;
			}
		}

		public decimal fValue
		{
			set
			{
				// Only fMaxVal is checked. Default "n3" gives three decimals with group
				// separators, e.g. 1234.5 gives "1,234.500" under a culture that uses commas.
				if(fMaxVal>=value)
				{
					fCurVal = value;

					if(format=="")
						txt=fCurVal.ToString("n3");
					else
						txt=fCurVal.ToString(format);

				}

				if (licenseResult == LicenseGuard.LicenseChecker.ExtractResult.Valid)
				{
					adaptation();
					return ;
				}

				this.Invalidate();
			}
			get
			{
				return fCurVal;
			}
		}

		public string FormatString
		{
			set
			{
				// txt is not rebuilt here; the new format appears at the next Value or fValue
				// assignment.
				format=value;
				this.Invalidate();
			}
			get
			{
				return format;
			}
		}

		public string TxtValue
		{
			set
			{
				// Draws immediately whatever the licence, and leaves curVal untouched, so the next
				// step replaces this text.
				txt=value;
				adaptation();
			}
			get
			{
				return txt;
			}
		}

		public SmartButton.SPECIALFUNC SpecialFunction
		{
			set
			{
				button_Dec.SpecialFunction = value;
				button_Inc.SpecialFunction = value;
			}
			get
			{
				return button_Inc.SpecialFunction;
			}
		}

		public int SafeInterval
		{
			set
			{
				button_Dec.SafeInterval= value;
				button_Inc.SafeInterval= value;
			}
			get
			{
				return button_Inc.SafeInterval;
			}
		}

		public int RepeatInterval
		{
			set
			{
				button_Dec.RepeatInterval= value;
				button_Inc.RepeatInterval= value;
			}
			get
			{
				return button_Inc.RepeatInterval;
			}
		}

		public string[] LabelTextArray
		{
			set
			{
				// Acts only with a valid licence. Example: {"Low","Mid","High"} sets maxVal to 2
				// and shows "Low"; two Inc clicks show "Mid", then "High", and further clicks are
				// rejected. A null array keeps the previous mode but still resets the value to 0.
				if(licenseResult == LicenseGuard.LicenseChecker.ExtractResult.Valid)
				{
					if(value!=null)
					{
						val = value;
						arrMode = true;
						stepVal=1;
						maxVal = val.Length -1;
						minVal =0;
					}
					this.Value = 0;
				}


			}
			get
			{
				return val;
			}
		}


		public LAYOUTSTYPES LayoutStyle
		{
			set
			{
				layout = value;
				// Invalidate only queues a repaint, so the repaint sees the button positions that
				// layoutChanged sets next.
				this.Invalidate();
				layoutChanged();
			}
			get
			{
				return layout;
			}
		}

		public SmartButton.RepeatAccelerate[] RepeatIntervalAccelerate
		{
			set
			{
				button_Dec.RepeatIntervalAccelerate = value;
				button_Inc.RepeatIntervalAccelerate = value;
			}
			get
			{
				return button_Inc.RepeatIntervalAccelerate;
			}
		}
		#endregion

		#region "My function"
		/// <summary>
		/// text or number
		/// </summary>
		private void adaptation()
		{
			// Without a valid licence, the held Graphics is disposed and recreated on every draw.
			if(licenseResult != LicenseGuard.LicenseChecker.ExtractResult.Valid)
			{
				if(thisGraphics !=null)
				{
					thisGraphics.Dispose();
					thisGraphics = null;
				}
				thisGraphics= this.CreateGraphics();
			}
			

			Int32 left,top;
			System.Drawing.Rectangle sourceRect,desRect,r2,r3;
			//back ground picture
			if (backPicBox)
			{
				if(background.Image!=null)
				{
					// Shifts the parent image so the part under this control lands at the origin.
					// Example: background at (10,20) and this control at (50,70) give left 40 and
					// top 50, so the image is drawn at (-40,-50).
					top = 0-background.Top+this.Top;
					left = 0-background.Left+this.Left;

					sourceRect = new Rectangle(0,0,background.Image.Width,background.Image.Height);
					desRect = new  Rectangle(0-left,0-top,background.Image.Width,background.Image.Height);
					thisGraphics.DrawImage(background.Image,desRect,sourceRect,GraphicsUnit.Pixel);
				}
			}
			else
			{
				if(image!=null)
				{
					top = 0;
					left = 0;

					r2 = new Rectangle(0,0,image.Width,image.Height);
					r3 = new Rectangle(0-left,0-top,image.Width,image.Height);
					// Draws the control's own image at natural size from the origin. Because
					// OnPaintBackground is empty, the Clear below is the only erase.
					thisGraphics.DrawImage(image,r3,r2,GraphicsUnit.Pixel);
				}
				else
				{
					thisGraphics.Clear(base.BackColor);
				}
			}

			string tmp=this.txt;

			// Gives the buttons this control's position so they can offset their own slice of the
			// background.
			button_Dec.UserNotSupported_SetXYOffset(this.Left,this.Top);
			button_Inc.UserNotSupported_SetXYOffset(this.Left,this.Top);
			
			// An empty text skips text drawing; the background above is still painted.
			if(tmp!="")
			{
                float x = 0, y = 0;
				SizeF ss = thisGraphics.MeasureString(tmp,base.Font);
				switch (ha)
				{
					case TextHorAlign.Left:
						x=0;
						break;

					case TextHorAlign.Middle:
						x=((textWidth)-ss.Width)/2;
						break;

					case TextHorAlign.Right:
						x=((textWidth)-ss.Width)-0;
						break;
				}

				switch (va)
				{
					case TextVerAlign.Top:
						y=0;
						break;

					case TextVerAlign.Middle:

						y=((textHeight)-ss.Height)/2;
						break;

					case TextVerAlign.Bottom:

						y=((textHeight)-ss.Height)+0+1;
						break;
				}

				left = textPos.X+(int)x;
				top  = textPos.Y+(int)y;

				try
				{
					if (textBrush != null)
					{
						RectangleF r = new RectangleF(textPos.X,textPos.Y,textWidth,textHeight);
						// The text is placed by StringFormat alignment inside the label rectangle,
						// and NoClip lets long text run past that rectangle.
						StringFormat sf = new StringFormat(StringFormatFlags.NoClip);

						switch (ha)
						{
							case TextHorAlign.Left:
								sf.Alignment = StringAlignment.Near;
								break;

							case TextHorAlign.Middle:
								sf.Alignment = StringAlignment.Center;
								break;

							case TextHorAlign.Right:
								sf.Alignment = StringAlignment.Far;
								break;
						}

						switch (va)
						{
							case TextVerAlign.Top:
								sf.LineAlignment = StringAlignment.Near;
								break;

							case TextVerAlign.Middle:
								sf.LineAlignment = StringAlignment.Center;
								break;

							case TextVerAlign.Bottom:
								sf.LineAlignment = StringAlignment.Far;
								break;
						}

						// The dashed outline of the label rectangle is drawn only when
						// TextLabelBoundaryLine is on and the licence is not Valid.
						if(sapBoundary && licenseResult != LicenseGuard.LicenseChecker.ExtractResult.Valid)
						{
							Pen pen;
							pen = new Pen(textColor,1);
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
							thisGraphics.DrawRectangle(pen,new Rectangle((int)r.X,(int)r.Y,(int)r.Width,(int)r.Height));
							pen.Dispose();
						}

						thisGraphics.DrawString(tmp,textFont,textBrush,r,sf);
						sf.Dispose();
					}
				}
				catch (Exception e)
				{
                    e.ToString();
				}

			}

		}
		#endregion

		#region "Attribute-Defend"
		#region "Automatic processor"
		//some attribute
		bool initVisible;
		#endregion
		#endregion

		#endregion "Method"

		#region "Item"

		/// <summary>
		/// Label alignment choices, mapped in adaptation to Near, Center or Far; the buttons use
		/// SmartButton's own alignment enums.
		/// </summary>
		public enum TextVerAlign
		{
			Top,
			Middle,
			Bottom
		}
		public enum TextHorAlign
		{
			Left,
			Middle,
			Right
		}

		public enum LAYOUTSTYPES
		{
			/// <summary>
			/// Under CUSTOM, layoutChanged leaves positions as set through IncButLocation and the
			/// other button properties.
			/// </summary>
			CUSTOM,//use it yourself set.
			RIGHT1,//that fitness Line.
			RIGHT2,
			BOTTOM
		}

		public enum SPECIALFUNC
		{
			NONE = 0,
			SAFE = 1,
			REPT = 2,
			SAFE_REPT = 4,
		}

		#endregion "Item"

		#region "event procedures"

		#region "OnPaintBackground"
		/// <summary>
		/// Left empty so no separate erase happens; adaptation paints the whole background itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}//OnPaintBackground

		#endregion

		#region "OnPaint"
		protected override void OnPaint(PaintEventArgs e)
		{
			// Ignores e.Graphics and draws through the held Graphics.
			adaptation();
			base.OnPaint(e);
		}//OnPaint

		#endregion

		#region "OnResize"
		protected override void OnResize(System.EventArgs e)
		{
			// Each resize reapplies the preset layout; CUSTOM changes nothing.
			layoutChanged();
			base.OnResize(e);
		}
		#endregion 


		#region "for override button event"
		private void ptr_DecClick(object ptr,System.EventArgs e)
		{
			if(licenseResult == LicenseGuard.LicenseChecker.ExtractResult.Valid)
			{
				if(!fFormat)
				{
					// A step that would pass minVal is rejected, not clamped. Example: curVal 3,
					// step 2, minimum 0 gives 1; the next click computes -1 and leaves 1 showing.
					// The event receives the button as sender.
					long tmp = curVal-stepVal;
					if(tmp >= minVal)
					{
						curVal = tmp;
						this.Value =curVal;
						if(decButParentJob!=null)
						{
							decButParentJob(ptr,e);
						}
					}
				}
				else
				{
					// Decimal mode steps by fStepVal against fMinVal in the same way.
					decimal tmp = fCurVal-fStepVal;
					if(tmp >= fMinVal)
					{
						fCurVal = tmp;
						this.fValue =fCurVal;
						if(decButParentJob!=null)
						{
							decButParentJob(ptr,e);
						}
					}
				}
			}
		}

		private void ptr_IncClick(object ptr,System.EventArgs e)
		{
			if(licenseResult == LicenseGuard.LicenseChecker.ExtractResult.Valid)
			{
				if(!fFormat)
				{
					// Example: curVal 99, step 5, maximum 100 computes 104, so the value stays 99
					// and no event fires.
					long tmp = curVal+stepVal;
					if(tmp <= maxVal)
					{
						curVal = tmp;
						this.Value=curVal;
						if(incButParentJob!=null)
						{
							incButParentJob(ptr,e);
						}
					}
				}
				else
				{
					decimal tmp = fCurVal+fStepVal;
					if(tmp <= fMaxVal)
					{
						fCurVal = tmp;
						this.fValue=fCurVal;
						if(incButParentJob!=null)
						{
							incButParentJob(ptr,e);
						}
					}
				}
			}
		}


		private void ptr_DecMouseUp(object sender,System.Windows.Forms.MouseEventArgs e)//mouseup
		{
			// Forwarded on every mouse-up, whatever the licence and whether or not a step was
			// accepted.
			if(decButMouseUpParentJob!=null)
			{
				decButMouseUpParentJob(sender,e);
			}
		}

		private void ptr_IncMouseUp(object sender,System.Windows.Forms.MouseEventArgs e)
		{
			if(incButMouseUpParentJob!=null)
			{
				incButMouseUpParentJob(sender,e);
			}
		}

		#endregion


		#endregion

		#region "Private Calculation"

		/// <summary>
		/// Tries point sizes from 3 upward until the measured height of "H" reaches the target,
		/// then returns 67% of that height as the new size. Example: a target of 40 met by a height
		/// of 40 gives 26. If 99 is reached first, the last measured height is returned; with no
		/// Graphics, the return is 10.
		/// </summary>
		private int xSettingTxtSize(Font font,int height)
		{
			int fontSize = 0;
			SizeF szSize = new SizeF(10,10);

			int currentSize=3;
			if (thisGraphics != null)
					{
						while (currentSize < 100)
						{
							Font t = new Font(font.Name,currentSize,font.Style);
							szSize = thisGraphics.MeasureString("H",t); 
							if (szSize.Height >= height) 
							{ 
								fontSize = (int)(szSize.Height*(0.67)); 
								t.Dispose();
								return fontSize;
							} 
							else 
							{ 
								t.Dispose(); 
							} 

							currentSize++; 
						}
					}    
			return (int)szSize.Height;
		}
		#endregion

		#region "Private methods"

		private void layoutChanged()
		{
			switch (layout)
			{
				case LAYOUTSTYPES.RIGHT1:
					// Right column, Inc stacked over Dec. Example at 165 by 81: buttons are 71
					// wide and, since 81 is odd, 39 high. Inc sits at (91,0) and Dec at (91,39),
					// and the label is 94 by 81.
					button_Inc.Width = (int)((float)(this.Width)/2.3);
					if (this.Height%2==1)
					{
						button_Inc.Height = (int)(this.Height/2)-1;
					}
					else
					{
						button_Inc.Height = (int)(this.Height/2)-2;
					}
					button_Dec.Width = button_Inc.Width;
					button_Dec.Height = button_Inc.Height;

					
					button_Inc.Top = 0;
					button_Inc.Left = this.Width - button_Inc.Width - 3;
						button_Dec.Top = this.Height/2 - 1;
					button_Dec.Left = button_Inc.Left;

					textHeight = this.Height;
					textWidth = this.Width - button_Inc.Width;
					base.Font = new Font(base.Font.Name,xSettingTxtSize(base.Font,textHeight),base.Font.Style);
					break;

				case LAYOUTSTYPES.RIGHT2:
					// Buttons side by side at the right. Example at 165 by 81: each is 41 by 78,
					// Inc at x 80 and Dec at x 121, and textWidth becomes 83.
					button_Inc.Width = (int)(this.Width/4.0);
					button_Inc.Height = (int)((float)this.Height-3);
					button_Dec.Width = button_Inc.Width;
					button_Dec.Height = button_Inc.Height;

					button_Inc.Top = 0;
					button_Inc.Left = this.Width - button_Inc.Width*2 - 3;
					button_Dec.Top = 0;
					button_Dec.Left = button_Inc.Left+button_Inc.Width; 

					textHeight = this.Height;
					textWidth = this.Width - button_Inc.Width*2;
					base.Font = new Font(base.Font.Name,xSettingTxtSize(base.Font,textHeight),base.Font.Style);
					break;

				case LAYOUTSTYPES.BOTTOM:
					// Buttons along the bottom, Dec left and Inc right. Example at 165 by 81: 165
					// is odd, so each is 81 wide and 38 high. Both sit at top 40, Inc at x 81, and
					// the label is 165 by 43.
					if(this.Width%2 == 0)
					{
						button_Dec.Width = this.Width/2 - 2;
					}
					else
					{
						button_Dec.Width = this.Width/2 - 1;
					}

					button_Dec.Height = (int)((float)this.Height/2.1);
					button_Inc.Width = button_Dec.Width;
					button_Inc.Height = button_Dec.Height;

					button_Dec.Top = this.Height - button_Dec.Height-3;
					button_Dec.Left = 0;
					button_Inc.Top = button_Dec.Top;
					button_Inc.Left = this.Width - button_Dec.Width-3;

					textHeight = this.Height - button_Dec.Height;
					textWidth = this.Width;
					base.Font = new Font(base.Font.Name,xSettingTxtSize(base.Font,textHeight),base.Font.Style);
					break;

				case LAYOUTSTYPES.CUSTOM:
				default:
					break;
			}
		}
		#endregion "Private methods"



		#region "User-Controlled specification"
		/// <summary>
		/// Defaults to showing the dashed label outline; adaptation draws it only without a valid
		/// licence.
		/// </summary>
		bool sapBoundary = true;
		public bool TextLabelBoundaryLine
		{
			set
			{
				sapBoundary=value;
				this.Invalidate();
			}
			get
			{
				return sapBoundary;
			}
		}
		#endregion

	}
}
