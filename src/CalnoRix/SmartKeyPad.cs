/*
 * A touch keypad control that draws its keys into an off-screen bitmap, hit-tests taps against key
 * rectangles and turns each released key into synthesized keystrokes for a target control. Keys
 * are KeyInfo entries added through SetKeyInfoAdd and grouped by layer. Only keys whose Layer
 * equals currentLayer are drawn and tapped. A tap goes from OnMouseDown or OnMouseUp to
 * ProcessKeyHit, which redraws the key and, on release only, calls KeyInput, SendKeyCode and
 * SendKeyText; the last presses and releases keys through keybd_event and raises OnKeyDown. Shift
 * and Korean mode are static and shared by every keypad, while Alt and Ctrl are tracked per
 * instance and released after the next other key. For a target that is not a TextBox, keystrokes
 * go into a hidden TextBox whose text is copied back to the target after every key.
 */
using Microsoft.WindowsCE.Forms;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LicenseGuard;
namespace CalnoRix
{
    public partial class SmartKeyPad : Control, SuspendLayoutInitial, App.Imaging.IUserImageSetter
    {
        /// <summary>
        /// Native keybd_event from the Windows CE core library. This class passes a virtual-key
        /// code, a scan byte, flags of 0 to press or 2 to release, and zero extra info; every
        /// ordinary key is sent as a press followed at once by a release.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "keybd_event", SetLastError = true)]
        private static extern void KeybdEvent(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// When true, which is the constructor default, DrawKeys builds color-key attributes and
        /// DrawKeyImage draws every key image with one color left out. When false, key images are
        /// drawn opaque. Changing it does not repaint; the new mode shows at the next full paint.
        /// </summary>
        public bool TransparentKeyImage
        {
            get
            {
                return this.transparentKeyImage;
            }

            set
            {
                this.transparentKeyImage = value;
            }
        }

        /// <summary>
        /// Up image used for keys added without their own KeyUpImage. Its size is also the hit area
        /// of those keys in ProcessKeyHit, so while it is null such keys are neither drawn nor
        /// tappable.
        /// </summary>
        public Image keyUpImageCommon
        {
            get
            {
                return this.keyUpImageCommonField;
            }

            set
            {
                this.keyUpImageCommonField = value;
            }
        }

        /// <summary>
        /// Pressed image that DrawKey uses for keys without their own KeyDownImage. When both are
        /// null, a press redraws nothing, but the key is still typed on release.
        /// </summary>
        public Image keyDownImageCommon
        {
            get
            {
                return this.keyDownImageCommonField;
            }

            set
            {
                this.keyDownImageCommonField = value;
            }
        }

        /// <summary>
        /// Font for key labels. The constructor sets it to a bold copy of the control's font at the
        /// same size; it applies from the next full paint.
        /// </summary>
        public Font KeyTextFont
        {
            get
            {
                return this.keyTextFont;
            }

            set
            {
                this.keyTextFont = value;
            }
        }

        /// <summary>
        /// Brush color for key labels. A new SolidBrush is made from it on every label drawn, and
        /// the default is black.
        /// </summary>
        public Color KeyTextColor
        {
            get
            {
                return this.keyTextColor;
            }

            set
            {
                this.keyTextColor = value;
            }
        }

        /// <summary>
        /// When false, DrawKeys and DrawKey draw key images without their Text labels, while
        /// hit-testing and typing stay the same.
        /// </summary>
        public bool KeyTextVisible
        {
            get
            {
                return this.keyTextVisible;
            }

            set
            {
                this.keyTextVisible = value;
            }
        }

        /// <summary>
        /// Pixels added to each key's Left before the label is centered over the image width, so
        /// the whole label moves. Example: a key at Left 20 with an offset of 3 centers its text as
        /// if the key started at 23.
        /// </summary>
        public int KeyTextLeftOffset
        {
            get
            {
                return this.keyTextLeftOffset;
            }

            set
            {
                this.keyTextLeftOffset = value;
            }
        }

        /// <summary>
        /// Pixels added to each key's Top before the label is centered vertically, working the same
        /// way as the left offset.
        /// </summary>
        public int KeyTextTopOffset
        {
            get
            {
                return this.keyTextTopOffset;
            }

            set
            {
                this.keyTextTopOffset = value;
            }
        }

        /// <summary>
        /// Image drawn over the see-through background on every full paint. Its top-left pixel
        /// color is always keyed out, whatever TransparentKeyImage says.
        /// </summary>
        public Image KeyPadBackImage
        {
            get
            {
                return this.keyPadBackImage;
            }

            set
            {
                // A null value is ignored, so the image cannot be cleared here. Setting Width and
                // Height to the image size runs OnResize when the size changes, which rebuilds the
                // drawing buffer before Invalidate repaints.
                if (value != null)
                {
                    base.Width = value.Width;
                    base.Height = value.Height;
                    this.keyPadBackImage = value;
                    base.Invalidate();
                }
            }
        }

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

        /// <summary>
        /// Source picture whose part lying behind the keypad is drawn as its background, so the
        /// keypad seems see-through. Only one of BackPictureBox, BackPictureBox1 and
        /// BackPictureBox2 can be active at a time.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get
            {
                return this.backPictureBox;
            }

            set
            {
                // Ignored while an inner form or group box source is active; that source must be
                // set to null first.
                if (!this.useInnerForm)
                {
                    if (!this.useGroupBox)
                    {
                        // usePictureBox follows whether a box was given, so assigning null here
                        // frees the other two setters again.
                        if (value != null)
                        {
                            this.usePictureBox = true;
                        }
                        else
                        {
                            this.usePictureBox = false;
                        }
                        this.backPictureBox = value;
                        base.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Uses a SmartInnerForm's BackImage as the see-through source. The setter is ignored while
        /// a picture box or group box source is active. The image is copied into an internal
        /// PictureBox, so DrawKeyPad only ever reads backPictureBox.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get
            {
                return this.backInnerForm;
            }

            set
            {
                if (!this.usePictureBox)
                {
                    if (!this.useGroupBox)
                    {
                        this.backInnerForm = value;
                        try
                        {
                            // A box is created only when none exists. A box left by an earlier
                            // source is reused and its Image is overwritten.
                            if (this.backPictureBox == null)
                            {
                                this.backPictureBox = new PictureBox();
                            }
                            if (this.backInnerForm != null)
                            {
                                this.useInnerForm = true;
                                // Without a BackImage the mode is still switched on, but
                                // backPictureBox keeps whatever image it already had. DrawKeyPad
                                // clears with BackColor only if that image is null.
                                if (this.backInnerForm.BackImage != null)
                                {
                                    this.backPictureBox.Image = this.backInnerForm.BackImage;
                                    base.Invalidate();
                                }
                            }
                            else
                            {
                                // Null switches inner form mode off and drops the internal box, so
                                // DrawKeyPad falls back to clearing with BackColor.
                                this.backPictureBox = null;
                                this.useInnerForm = false;
                            }
                        }
                        catch (Exception e)
                        {
                            // The exception is swallowed and the ToString result is discarded, so
                            // fields assigned before the failure stay as they are.
                            e.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses a SmartGroupBox's Image as the see-through source. The setter is ignored while a
        /// picture box or inner form source is active. groupBoxHasImage records whether an image
        /// was copied, and DrawKeyPad uses it to pick the drawing offset.
        /// </summary>
        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return this.backGroupBox;
            }

            set
            {
                if (!this.usePictureBox)
                {
                    if (!this.useInnerForm)
                    {
                        this.backGroupBox = value;
                        try
                        {
                            if (this.backPictureBox == null)
                            {
                                this.backPictureBox = new PictureBox();
                            }
                            if (this.backGroupBox != null)
                            {
                                this.useGroupBox = true;
                                // With an image, DrawKeyPad offsets only by the keypad's own
                                // position. Without one, it also adds the parent's position.
                                if (this.backGroupBox.Image != null)
                                {
                                    this.groupBoxHasImage = true;
                                    this.backPictureBox.Image = this.backGroupBox.Image;
                                    base.Invalidate();
                                }
                                else
                                {
                                    this.groupBoxHasImage = false;
                                }
                            }
                            else
                            {
                                // Null switches group box mode off and drops the internal box.
                                // groupBoxHasImage keeps its last value, but it is read only in
                                // group box mode.
                                this.backPictureBox = null;
                                this.useGroupBox = false;
                            }
                        }
                        catch (Exception e)
                        {
                            e.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the background image in group box mode and switches DrawKeyPad to the
        /// own-position offset. Outside that mode the call does nothing. It does not repaint, so
        /// the image shows at the next paint.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (this.useGroupBox)
            {
                this.backPictureBox.Image = img;
                this.groupBoxHasImage = true;
            }
        }

        /// <summary>
        /// On every paint, records whether the direct parent is a SmartGroupBox, because DrawKeyPad
        /// chooses its background offset from that, and then redraws the whole keypad. The
        /// PaintEventArgs graphics are not used; drawing goes through bufferGraphics and
        /// screenGraphics.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // The comparison is on the exact type, so a parent of a class derived from
            // SmartGroupBox does not count as a group box here.
            bool inGroupBox = Parent.GetType() == typeof(SmartGroupBox);
            if (inGroupBox)
            {
                this.isInGroupBox = true;
            }
            else
            {
                this.isInGroupBox = false;
            }
            this.DrawKeyPad();
        }

        /// <summary>
        /// Left empty so the base class paints no background before OnPaint. DrawKeyPad fills the
        /// whole area itself, from the background picture or with BackColor.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the drawing target whenever the size changes. DrawKeyPad writes through
        /// bufferGraphics, so a resize must happen before the first paint.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // In the licensed state the frame is drawn into a bitmap of the current size and then
            // copied to the screen in one DrawImage call.
            if (this.licenseState == LicenseChecker.ExtractResult.Licensed)
            {
                Bitmap oldBitmap = this.bufferBitmap;
                this.bufferBitmap = new Bitmap(base.Width, base.Height);
                if (this.bufferGraphics != null)
                {
                    // The previous Graphics wraps the old bitmap or window, so it is disposed
                    // before being replaced.
                    this.bufferGraphics.Dispose();
                    this.bufferGraphics = null;
                }
                if (oldBitmap != null)
                {
                    oldBitmap.Dispose();
                }
                this.bufferGraphics = Graphics.FromImage(this.bufferBitmap);
            }
            else
            {
                if (this.bufferGraphics != null)
                {
                    this.bufferGraphics.Dispose();
                    this.bufferGraphics = null;
                }
                // CreateGraphics draws straight onto the control, so nothing is buffered and the
                // copy steps in DrawKey and DrawKeyPad are skipped in this state.
                this.bufferGraphics = base.CreateGraphics();
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Builds attributes that make one color of an image transparent, or returns null for a
        /// null image. The image is copied into a Bitmap so that GetPixel can be used. The low and
        /// high keys are the same color, so only that exact color is left out. Example: a key image
        /// whose corner pixel is pure white is drawn with every pure white pixel skipped.
        /// </summary>
        private ImageAttributes CreateKeyImageAttributes(int l, int t, Image i)
        {
            ImageAttributes result;
            if (i == null)
            {
                result = null;
            }
            else
            {
                Bitmap bitmap = new Bitmap(i);
                // The pixel at (0, 0) is taken as the color to leave out.
                Color transparentColor = bitmap.GetPixel(0, 0);
                bitmap.Dispose();
                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.SetColorKey(transparentColor, transparentColor);
                result = imageAttributes;
            }
            return result;
        }

        /// <summary>
        /// Draws an image into the buffer at (l, t) at its natural size. In transparent mode it
        /// uses keyImageAttributes from the last DrawKeys run, so up and down images of every key
        /// share the key color of the first key's up image.
        /// </summary>
        private void DrawKeyImage(int l, int t, Image i)
        {
            bool transparent = this.transparentKeyImage;
            if (transparent)
            {
                // The DrawImage overload that takes ImageAttributes needs an explicit destination
                // and source area. Both cover the full image, so nothing is scaled.
                Rectangle screen_rect = new Rectangle(l, t, i.Width, i.Height);
                this.bufferGraphics.DrawImage(i, screen_rect, 0, 0, i.Width, i.Height, GraphicsUnit.Pixel, this.keyImageAttributes);
            }
            else
            {
                this.bufferGraphics.DrawImage(i, l, t);
            }
        }

        /// <summary>
        /// True when (x, y) is inside the rectangle, with both edges included. Example: a key at
        /// Left 10 with width 40 accepts x from 10 to 50, so x = 50 also hits a neighbor starting
        /// at 50; ProcessKeyHit then takes whichever comes first in list order.
        /// </summary>
        private bool HitTest(int x, int y, int nX, int nY, int nWidth, int nHeight)
        {
            return x >= nX && x <= nX + nWidth && y >= nY && y <= nY + nHeight;
        }

        /// <summary>
        /// Draws a label aligned inside an nWidth by nHeight box whose top-left corner is
        /// (nKeyTopX, nKeyTopY). Null or empty text draws nothing. dx is zero, so Left and Right
        /// alignment sit flush against the box edges.
        /// </summary>
        private void DrawKeyText(string strText, Font ftKeyText, Color FontColor, int nKeyTopX, int nKeyTopY, int nWidth, int nHeight, SmartKeyPad.TextHAlign eAlignModeH, SmartKeyPad.TextVAlign eAlignModeV)
        {
            float fx = 0f;
            float fy = 0f;
            int dx = 0;
            if (strText != null)
            {
                if (strText.Length != 0)
                {
                    // The size is measured with the same Graphics that draws, so the alignment
                    // matches the rendered text.
                    SizeF szf = this.bufferGraphics.MeasureString(strText, ftKeyText);
                    SolidBrush FontSolidBrush;
                    switch (eAlignModeH)
                    {
                        case SmartKeyPad.TextHAlign.Left:
                            fx = (float)dx;
                            break;
                        case SmartKeyPad.TextHAlign.Center:
                            // Centered horizontally. Example: nWidth 40 and a text width of 12
                            // give fx = 14.
                            fx = ((float)nWidth - szf.Width) / 2f;
                            break;
                        case SmartKeyPad.TextHAlign.Right:
                            fx = (float)nWidth - szf.Width - (float)dx;
                            break;
                    }
                    switch (eAlignModeV)
                    {
                        case SmartKeyPad.TextVAlign.Top:
                            fy = 0f;
                            break;
                        case SmartKeyPad.TextVAlign.Middle:
                            // Centered vertically and moved down by 1.5 pixels. Example: nHeight
                            // 30 and a text height of 13 give fy = 8.5 + 1.5 = 10.
                            fy = ((float)nHeight - szf.Height) / 2f + 1.5f;
                            break;
                        case SmartKeyPad.TextVAlign.Bottom:
                            // Bottom alignment places the text one pixel below the flush bottom
                            // position.
                            fy = (float)nHeight - szf.Height + (float)dx + 1f;
                            break;
                    }
                    FontSolidBrush = new SolidBrush(FontColor);
                    // The position is truncated to whole pixels. Example: a box at x 20 with fx
                    // 14.6 draws at x 34.
                    this.bufferGraphics.DrawString(strText, ftKeyText, FontSolidBrush, (float)((int)((float)nKeyTopX + fx)), (float)((int)((float)nKeyTopY + fy)));
                    FontSolidBrush.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws every key whose Layer equals currentLayer, in list order, so a later key covers an
        /// earlier one where they overlap. Returns at once when keyInfos is null, which is the case
        /// when the constructor did not create the list.
        /// </summary>
        private void DrawKeys(int iLayer)
        {
            if (this.keyInfos != null)
            {
                // The color-key attributes are recomputed on each full draw from the first key in
                // the list, whatever its layer, or from the common up image when that key has no
                // own image. DrawKey reuses the result for single-key redraws.
                if (this.transparentKeyImage)
                {
                    if (this.keyImageAttributes != null)
                    {
                        this.keyImageAttributes.Dispose();
                    }
                    if (this.keyInfos.Count != 0 && this.keyInfos[0].KeyUpImage != null)
                    {
                        this.keyImageAttributes = this.CreateKeyImageAttributes(0, 0, this.keyInfos[0].KeyUpImage);
                    }
                    else
                    {
                        this.keyImageAttributes = this.CreateKeyImageAttributes(0, 0, this.keyUpImageCommonField);
                    }
                }
                foreach (SmartKeyPad.KeyInfo Key in this.keyInfos)
                {
                    if (Key.Layer == this.currentLayer)
                    {
                        // A key's own up image takes priority. Otherwise the common up image is
                        // used, and with neither the key is not drawn. The label box is the size
                        // of the image actually drawn, so the text centers on it.
                        if (Key.KeyUpImage != null)
                        {
                            this.DrawKeyImage(Key.Left, Key.Top, Key.KeyUpImage);
                            bool textVisible = this.keyTextVisible;
                            if (textVisible)
                            {
                                this.DrawKeyText(Key.Text, this.keyTextFont, this.keyTextColor, Key.Left + this.keyTextLeftOffset, Key.Top + this.keyTextTopOffset, Key.KeyUpImage.Width, Key.KeyUpImage.Height, SmartKeyPad.TextHAlign.Center, SmartKeyPad.TextVAlign.Middle);
                            }
                        }
                        else
                        {
                            if (this.keyUpImageCommonField != null)
                            {
                                this.DrawKeyImage(Key.Left, Key.Top, this.keyUpImageCommonField);
                                bool textVisible2 = this.keyTextVisible;
                                if (textVisible2)
                                {
                                    this.DrawKeyText(Key.Text, this.keyTextFont, this.keyTextColor, Key.Left + this.keyTextLeftOffset, Key.Top + this.keyTextTopOffset, this.keyUpImageCommonField.Width, this.keyUpImageCommonField.Height, SmartKeyPad.TextHAlign.Center, SmartKeyPad.TextVAlign.Middle);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Redraws one key in pressed (bDown true) or released state over the buffer as it stands,
        /// then copies the whole buffer to the screen in the licensed state. The rest of the keypad
        /// is not redrawn, so the buffer must already hold the last full frame from DrawKeyPad.
        /// </summary>
        private void DrawKey(SmartKeyPad.KeyInfo key, bool bDown)
        {
            if (bDown)
            {
                // Pressed state uses the key's own KeyDownImage, then keyDownImageCommon, and
                // draws nothing when both are null.
                if (key.KeyDownImage != null)
                {
                    this.DrawKeyImage(key.Left, key.Top, key.KeyDownImage);
                    bool textVisible = this.keyTextVisible;
                    if (textVisible)
                    {
                        this.DrawKeyText(key.Text, this.keyTextFont, this.keyTextColor, key.Left + this.keyTextLeftOffset, key.Top + this.keyTextTopOffset, key.KeyDownImage.Width, key.KeyDownImage.Height, SmartKeyPad.TextHAlign.Center, SmartKeyPad.TextVAlign.Middle);
                    }
                }
                else
                {
                    if (this.keyDownImageCommonField != null)
                    {
                        this.DrawKeyImage(key.Left, key.Top, this.keyDownImageCommonField);
                        bool textVisible2 = this.keyTextVisible;
                        if (textVisible2)
                        {
                            this.DrawKeyText(key.Text, this.keyTextFont, this.keyTextColor, key.Left + this.keyTextLeftOffset, key.Top + this.keyTextTopOffset, this.keyDownImageCommonField.Width, this.keyDownImageCommonField.Height, SmartKeyPad.TextHAlign.Center, SmartKeyPad.TextVAlign.Middle);
                        }
                    }
                }
            }
            else
            {
                // Released state uses the same order with the up images, which gives the key back
                // the look DrawKeys gave it.
                bool hasKeyUpImage = key.KeyUpImage != null;
                if (hasKeyUpImage)
                {
                    this.DrawKeyImage(key.Left, key.Top, key.KeyUpImage);
                    bool textVisible3 = this.keyTextVisible;
                    if (textVisible3)
                    {
                        this.DrawKeyText(key.Text, this.keyTextFont, this.keyTextColor, key.Left + this.keyTextLeftOffset, key.Top + this.keyTextTopOffset, key.KeyUpImage.Width, key.KeyUpImage.Height, SmartKeyPad.TextHAlign.Center, SmartKeyPad.TextVAlign.Middle);
                    }
                }
                else
                {
                    if (this.keyUpImageCommonField != null)
                    {
                        this.DrawKeyImage(key.Left, key.Top, this.keyUpImageCommonField);
                        bool textVisible4 = this.keyTextVisible;
                        if (textVisible4)
                        {
                            this.DrawKeyText(key.Text, this.keyTextFont, this.keyTextColor, key.Left + this.keyTextLeftOffset, key.Top + this.keyTextTopOffset, this.keyUpImageCommonField.Width, this.keyUpImageCommonField.Height, SmartKeyPad.TextHAlign.Center, SmartKeyPad.TextVAlign.Middle);
                        }
                    }
                }
            }
            // In the other state bufferGraphics already draws on the control, so there is nothing
            // to copy.
            if (this.licenseState == LicenseChecker.ExtractResult.Licensed)
            {
                this.screenGraphics.DrawImage(this.bufferBitmap, 0, 0);
            }
        }

        /// <summary>
        /// Full redraw: the see-through background, then the keypad back image, then, in the
        /// licensed state, all keys of the current layer and a single copy of the buffer to the
        /// screen. In the other state only the background and a fixed text are drawn, directly onto
        /// the control.
        /// </summary>
        private void DrawKeyPad()
        {
            // The background picture is drawn shifted by the keypad's offset from it, so the
            // pixels behind the keypad line up with the picture shown around it.
            if (this.backPictureBox != null && this.backPictureBox.Image != null)
            {
                int y;
                int x;
                bool inGroupBox = this.isInGroupBox;
                if (!inGroupBox)
                {
                    // Sibling case: the offset is the keypad's position relative to the picture
                    // box. Example: keypad Top 200 and box Top 50 give y = 150, and the image is
                    // drawn at -150 so its row 150 lands on the keypad's top row.
                    y = base.Top - this.backPictureBox.Top;
                    x = base.Left - this.backPictureBox.Left;
                }
                else
                {
                    bool hasImage = this.groupBoxHasImage;
                    if (!hasImage)
                    {
                        // Group box without its own image: the group box position is added.
                        // Example: a keypad at Left 10 inside a group box at Left 30 gives x = 40.
                        y = base.Top + this.Parent.Top;
                        x = base.Left + this.Parent.Left;
                    }
                    else
                    {
                        // Group box with its own image: only the keypad's position inside the
                        // group box counts.
                        y = base.Top;
                        x = base.Left;
                    }
                }
                Rectangle srcRect = new Rectangle(0, 0, this.backPictureBox.Image.Width, this.backPictureBox.Image.Height);
                Rectangle destRect = new Rectangle(-x, -y, this.backPictureBox.Image.Width, this.backPictureBox.Image.Height);
                this.bufferGraphics.DrawImage(this.backPictureBox.Image, destRect, srcRect, GraphicsUnit.Pixel);
            }
            else
            {
                // Without a background picture the frame is filled with BackColor, which also
                // erases the previous frame.
                this.bufferGraphics.Clear(base.BackColor);
            }
            if (this.keyPadBackImage != null)
            {
                // Keyed by its own top-left pixel color, separately from the key images.
                ImageAttributes imageAttributes = this.CreateKeyImageAttributes(0, 0, this.keyPadBackImage);
                Rectangle screen_rect = new Rectangle(0, 0, this.keyPadBackImage.Width, this.keyPadBackImage.Height);
                this.bufferGraphics.DrawImage(this.keyPadBackImage, screen_rect, 0, 0, this.keyPadBackImage.Width, this.keyPadBackImage.Height, GraphicsUnit.Pixel, imageAttributes);
                imageAttributes.Dispose();
            }
            if (this.licenseState == LicenseChecker.ExtractResult.Licensed)
            {
                this.DrawKeys(this.currentLayer);
                this.screenGraphics.DrawImage(this.bufferBitmap, 0, 0);
            }
            else
            {
                // In this state the keys are not drawn; the fixed text is written at (3, 3) in an
                // 8-point font of the control's font family.
                using (Font textFont = new Font(this.Font.Name, 8f, System.Drawing.FontStyle.Regular))
                using (SolidBrush textBrush = new SolidBrush(System.Drawing.Color.Navy))
                    this.bufferGraphics.DrawString("calnorix40", textFont, textBrush, 3f, 3f);
            }
        }

        /// <summary>
        /// Finds the first key on the current layer under (x, y) and handles it. eType is true for
        /// a press and false for a release. On a hit it redraws the key, types it on release only,
        /// raises the matching event with the key Text, the layer and the target control, and
        /// stops. Taps outside every key do nothing.
        /// </summary>
        private void ProcessKeyHit(int x, int y, bool eType)
        {
            foreach (SmartKeyPad.KeyInfo Key in this.keyInfos)
            {
                if (Key.Layer == this.currentLayer)
                {
                    if (Key.KeyUpImage != null)
                    {
                        // A key with its own image is tested only against that image's size. A
                        // miss moves on to the next key without trying the common image.
                        if (!this.HitTest(x, y, Key.Left, Key.Top, Key.KeyUpImage.Width, Key.KeyUpImage.Height))
                        {
                            continue;
                        }
                        this.DrawKey(Key, eType);
                        // Typing happens on release and before OnKeyButtonUp is raised, so the key
                        // has already been sent when the up handler runs.
                        if (!eType)
                        {
                            this.KeyInput(Key.Code);
                        }
                        // The down handler fires only on a press and the up handler only on a
                        // release. Each is skipped when nobody has subscribed.
                        if (eType && this.keyButtonDownHandler != null)
                        {
                            this.keyButtonDownHandler(Key.Text, this.currentLayer, this.targetControl);
                        }
                        else
                        {
                            if (!eType && this.keyButtonUpHandler != null)
                            {
                                this.keyButtonUpHandler(Key.Text, this.currentLayer, this.targetControl);
                            }
                        }
                        // Returning at the first hit means overlapping keys never fire twice for
                        // one tap.
                        return;
                    }
                    // Keys without their own image use the common up image's size. With neither
                    // image they can never be hit.
                    if (this.keyUpImageCommonField != null && this.HitTest(x, y, Key.Left, Key.Top, this.keyUpImageCommonField.Width, this.keyUpImageCommonField.Height))
                    {
                        this.DrawKey(Key, eType);
                        if (!eType)
                        {
                            this.KeyInput(Key.Code);
                        }
                        if (eType && this.keyButtonDownHandler != null)
                        {
                            this.keyButtonDownHandler(Key.Text, this.currentLayer, this.targetControl);
                        }
                        else
                        {
                            if (!eType && this.keyButtonUpHandler != null)
                            {
                                this.keyButtonUpHandler(Key.Text, this.currentLayer, this.targetControl);
                            }
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Press and release are hit-tested separately, so the key typed is the one under the point
        /// where the finger lifts.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.ProcessKeyHit(e.X, e.Y, true);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.ProcessKeyHit(e.X, e.Y, false);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Switches which keys are drawn and tapped. Any integer is accepted, and a layer with no
        /// keys shows only the background. Invalidate triggers the full repaint.
        /// </summary>
        public void LayerChange(int iLayer)
        {
            this.currentLayer = iLayer;
            this.Invalidate();
        }

        /// <summary>
        /// Control that receives the typed keys. Null is ignored, so a target cannot be cleared
        /// through this property. The keypad is brought to front first and then the target, so when
        /// they are siblings the target ends up on top.
        /// </summary>
        public Control TargetInputObject
        {
            get
            {
                return this.targetControl;
            }

            set
            {
                if (value != null)
                {
                    this.targetControl = value;
                    base.BringToFront();
                    this.targetControl.BringToFront();
                    // A TextBox target receives keystrokes directly, because SendKeyText focuses
                    // it before each key.
                    if (this.targetControl is TextBox)
                    {
                        this.targetIsTextBox = true;
                    }
                    else
                    {
                        // For any other control, its Text is loaded into the hidden inputLabel,
                        // which is focused and then sent a press and release of virtual key 35.
                        // Later keys go into inputLabel, and SendKeyText copies its text back to
                        // the target after each one.
                        if (value != null)
                        {
                            this.inputLabel.Text = value.Text;
                            this.inputLabel.Focus();
                            SmartKeyPad.KeybdEvent(35, 0, 0, 0);
                            SmartKeyPad.KeybdEvent(35, 0, 2, 0);
                        }
                        this.targetIsTextBox = false;
                    }
                }
            }
        }

        /// <summary>
        /// Public entry point for typing a key by code, also called by ProcessKeyHit. KeyCode.None
        /// is ignored, and a code with no binding sends nothing.
        /// </summary>
        public void KeyInput(SmartKeyPad.KeyCode eKeyName)
        {
            if (eKeyName != SmartKeyPad.KeyCode.None)
            {
                this.SendKeyCode(eKeyName);
            }
        }

        /// <summary>
        /// Sends the first binding's ShiftText for the code through SendKeyText, after first
        /// aligning Shift and Korean mode unless the binding is stateless. Example: UpperA
        /// (NeedsShift true, English) while Shift is up and Korean mode is on sends Shift, then
        /// 한/영, then a, which SendKeyText types as key 65 with Shift held. Shift stays down
        /// afterwards until a binding that needs it up sends Shift again.
        /// </summary>
        private void SendKeyCode(SmartKeyPad.KeyCode eKeyName)
        {
            foreach (SmartKeyPad.KeyBinding item in this.keyBindings)
            {
                if (item.Key == eKeyName)
                {
                    if (!item.IsStateless)
                    {
                        // Shift is a latch, not a momentary press. It is toggled only when the
                        // binding needs the other state, so typing Q then W sends Shift once, and
                        // typing q afterwards sends it again to release it.
                        if (item.NeedsShift != SmartKeyPad.isShiftDown)
                        {
                            this.SendKeyText("Shift");
                        }
                        // Common keys never switch language. English and Korean keys flip Korean
                        // mode whenever isKoreanMode does not match their group.
                        if ((item.Group == SmartKeyPad.KeyGroup.English && SmartKeyPad.isKoreanMode) || (item.Group == SmartKeyPad.KeyGroup.Korean && !SmartKeyPad.isKoreanMode))
                        {
                            this.SendKeyText("한/영");
                        }
                    }
                    // ShiftText is the string actually sent. Example: ㄱ sends r in Korean mode,
                    // and @ sends 2 with Shift held.
                    this.SendKeyText(item.ShiftText);
                    // Only the first matching binding is used, so for a code listed twice the
                    // earlier entry decides.
                    break;
                }
            }
        }

        /// <summary>
        /// Sends one named key or character to the focused receiver. Modifiers toggle and are
        /// tracked, named keys and punctuation map to fixed virtual-key codes, and anything else is
        /// typed as the ASCII code of its upper-cased first character. Afterwards a held Alt or
        /// Ctrl is released unless str was that modifier, and for a non-TextBox target the text of
        /// inputLabel is copied to the target. Nothing happens without a target. Any exception ends
        /// the call silently and skips the steps after it.
        /// </summary>
        private void SendKeyText(string str)
        {
            if (this.targetControl != null)
            {
                try
                {
                    // Focus is set before every key so that the synthesized input reaches the
                    // receiving control and not whatever had focus.
                    bool isTextBox = this.targetIsTextBox;
                    if (isTextBox)
                    {
                        this.targetControl.Focus();
                    }
                    else
                    {
                        this.inputLabel.Focus();
                    }
                    // Names are compared case-insensitively by upper-casing both sides, so shift,
                    // SHIFT and Shift all match.
                    if (str.ToUpper() == "Shift".ToUpper())
                    {
                        // Shift toggles: it is pressed if it was up and released if it was down.
                        // isShiftDown is static, so the state is shared by every keypad.
                        bool shiftDown = SmartKeyPad.isShiftDown;
                        if (shiftDown)
                        {
                            SmartKeyPad.KeybdEvent(160, 69, 2, 0);
                            SmartKeyPad.isShiftDown = false;
                        }
                        else
                        {
                            SmartKeyPad.KeybdEvent(160, 69, 0, 0);
                            SmartKeyPad.isShiftDown = true;
                        }
                        KeyEventArgs e = new KeyEventArgs(Keys.LShiftKey);
                        this.OnKeyDown(e);
                    }
                    else
                    {
                        if (str.ToUpper() == "Alt".ToUpper())
                        {
                            // Alt is pressed and held. The next key other than Alt releases it at
                            // the end of this method, and a second Alt tap also releases it.
                            bool altDown = this.isAltDown;
                            if (!altDown)
                            {
                                SmartKeyPad.KeybdEvent(164, 69, 0, 0);
                                this.isAltDown = true;
                            }
                            else
                            {
                                SmartKeyPad.KeybdEvent(164, 69, 2, 0);
                                this.isAltDown = false;
                            }
                            KeyEventArgs e2 = new KeyEventArgs(Keys.Alt);
                            this.OnKeyDown(e2);
                        }
                        else
                        {
                            if (str.ToUpper() == "Ctrl".ToUpper())
                            {
                                // Ctrl follows the same hold-until-next-key rule as Alt and is
                                // sent with a zero scan byte.
                                bool ctrlDown = this.isCtrlDown;
                                if (!ctrlDown)
                                {
                                    SmartKeyPad.KeybdEvent(162, 0, 0, 0);
                                    this.isCtrlDown = true;
                                }
                                else
                                {
                                    SmartKeyPad.KeybdEvent(162, 0, 2, 0);
                                    this.isCtrlDown = false;
                                }
                                KeyEventArgs e3 = new KeyEventArgs(Keys.LControlKey);
                                this.OnKeyDown(e3);
                            }
                            else
                            {
                                // All three spellings toggle the language. isKoreanMode is flipped
                                // each time this key is sent, and SendKeyCode relies on it to
                                // decide when to send the key again.
                                if (str.ToUpper() == "한/영".ToUpper() || str.ToUpper() == "한_영".ToUpper() || str.ToUpper() == "한영".ToUpper())
                                {
                                    SmartKeyPad.isKoreanMode = !SmartKeyPad.isKoreanMode;
                                    SmartKeyPad.KeybdEvent(21, 0, 0, 0);
                                    SmartKeyPad.KeybdEvent(21, 0, 2, 0);
                                }
                                else
                                {
                                    // From here on, each named key sends a press and release of
                                    // one fixed virtual-key code and then raises OnKeyDown.
                                    if (str.ToUpper() == "Backspace".ToUpper())
                                    {
                                        SmartKeyPad.KeybdEvent(8, 0, 0, 0);
                                        SmartKeyPad.KeybdEvent(8, 0, 2, 0);
                                        KeyEventArgs e4 = new KeyEventArgs(Keys.Back);
                                        this.OnKeyDown(e4);
                                    }
                                    else
                                    {
                                        if (str.ToUpper() == "Tab".ToUpper())
                                        {
                                            SmartKeyPad.KeybdEvent(9, 0, 0, 0);
                                            SmartKeyPad.KeybdEvent(9, 0, 2, 0);
                                            KeyEventArgs e5 = new KeyEventArgs(Keys.Tab);
                                            this.OnKeyDown(e5);
                                        }
                                        else
                                        {
                                            if (str.ToUpper() == "Enter".ToUpper())
                                            {
                                                SmartKeyPad.KeybdEvent(13, 0, 0, 0);
                                                SmartKeyPad.KeybdEvent(13, 0, 2, 0);
                                                KeyEventArgs e6 = new KeyEventArgs(Keys.Return);
                                                this.OnKeyDown(e6);
                                            }
                                            else
                                            {
                                                if (str.ToUpper() == "Esc".ToUpper())
                                                {
                                                    SmartKeyPad.KeybdEvent(27, 0, 0, 0);
                                                    SmartKeyPad.KeybdEvent(27, 0, 2, 0);
                                                    KeyEventArgs e7 = new KeyEventArgs(Keys.Escape);
                                                    this.OnKeyDown(e7);
                                                }
                                                else
                                                {
                                                    // Arrow labels are compared without converting the
                                                    // right side, because upper-casing leaves these
                                                    // symbols unchanged.
                                                    if (str.ToUpper() == "◀")
                                                    {
                                                        SmartKeyPad.KeybdEvent(37, 0, 0, 0);
                                                        SmartKeyPad.KeybdEvent(37, 0, 2, 0);
                                                        KeyEventArgs e8 = new KeyEventArgs(Keys.Left);
                                                        this.OnKeyDown(e8);
                                                    }
                                                    else
                                                    {
                                                        if (str.ToUpper() == "▶")
                                                        {
                                                            SmartKeyPad.KeybdEvent(39, 0, 0, 0);
                                                            SmartKeyPad.KeybdEvent(39, 0, 2, 0);
                                                            KeyEventArgs e9 = new KeyEventArgs(Keys.Right);
                                                            this.OnKeyDown(e9);
                                                        }
                                                        else
                                                        {
                                                            if (str.ToUpper() == "▲")
                                                            {
                                                                SmartKeyPad.KeybdEvent(38, 0, 0, 0);
                                                                SmartKeyPad.KeybdEvent(38, 0, 2, 0);
                                                                KeyEventArgs e10 = new KeyEventArgs(Keys.Up);
                                                                this.OnKeyDown(e10);
                                                            }
                                                            else
                                                            {
                                                                if (str.ToUpper() == "▼")
                                                                {
                                                                    SmartKeyPad.KeybdEvent(40, 0, 0, 0);
                                                                    SmartKeyPad.KeybdEvent(40, 0, 2, 0);
                                                                    KeyEventArgs e11 = new KeyEventArgs(Keys.Down);
                                                                    this.OnKeyDown(e11);
                                                                }
                                                                else
                                                                {
                                                                    // Each punctuation pair shares one physical key and
                                                                    // therefore one code, so the Shift state that
                                                                    // SendKeyCode set up decides which of the two
                                                                    // characters appears.
                                                                    if (str.ToUpper() == "-" || str.ToUpper() == "_")
                                                                    {
                                                                        SmartKeyPad.KeybdEvent(189, 0, 0, 0);
                                                                        SmartKeyPad.KeybdEvent(189, 0, 2, 0);
                                                                        KeyEventArgs e12 = new KeyEventArgs(Keys.Subtract);
                                                                        this.OnKeyDown(e12);
                                                                    }
                                                                    else
                                                                    {
                                                                        if (str.ToUpper() == "[" || str.ToUpper() == "{")
                                                                        {
                                                                            SmartKeyPad.KeybdEvent(219, 0, 0, 0);
                                                                            SmartKeyPad.KeybdEvent(219, 0, 2, 0);
                                                                            KeyEventArgs e13 = new KeyEventArgs(Keys.LWin);
                                                                            this.OnKeyDown(e13);
                                                                        }
                                                                        else
                                                                        {
                                                                            if (str.ToUpper() == "]" || str.ToUpper() == "}")
                                                                            {
                                                                                SmartKeyPad.KeybdEvent(221, 0, 0, 0);
                                                                                SmartKeyPad.KeybdEvent(221, 0, 2, 0);
                                                                                KeyEventArgs e14 = new KeyEventArgs(Keys.Apps);
                                                                                this.OnKeyDown(e14);
                                                                            }
                                                                            else
                                                                            {
                                                                                if (str.ToUpper() == ";" || str.ToUpper() == ":")
                                                                                {
                                                                                    SmartKeyPad.KeybdEvent(186, 0, 0, 0);
                                                                                    SmartKeyPad.KeybdEvent(186, 0, 2, 0);
                                                                                    KeyEventArgs e15 = new KeyEventArgs(Keys.RButton | Keys.Back | Keys.ShiftKey | Keys.Space);
                                                                                    this.OnKeyDown(e15);
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (str.ToUpper() == "\u0027" || str.ToUpper() == "\"")
                                                                                    {
                                                                                        SmartKeyPad.KeybdEvent(222, 0, 0, 0);
                                                                                        SmartKeyPad.KeybdEvent(222, 0, 2, 0);
                                                                                        KeyEventArgs e16 = new KeyEventArgs(Keys.Right);
                                                                                        this.OnKeyDown(e16);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (str.ToUpper() == "￦" || str.ToUpper() == "|")
                                                                                        {
                                                                                            SmartKeyPad.KeybdEvent(220, 0, 0, 0);
                                                                                            SmartKeyPad.KeybdEvent(220, 0, 2, 0);
                                                                                            KeyEventArgs e17 = new KeyEventArgs(Keys.RWin);
                                                                                            this.OnKeyDown(e17);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (str.ToUpper() == "," || str.ToUpper() == "<")
                                                                                            {
                                                                                                SmartKeyPad.KeybdEvent(188, 0, 0, 0);
                                                                                                SmartKeyPad.KeybdEvent(188, 0, 2, 0);
                                                                                                KeyEventArgs e18 = new KeyEventArgs(Keys.Snapshot);
                                                                                                this.OnKeyDown(e18);
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (str.ToUpper() == "." || str.ToUpper() == ">")
                                                                                                {
                                                                                                    SmartKeyPad.KeybdEvent(190, 0, 0, 0);
                                                                                                    SmartKeyPad.KeybdEvent(190, 0, 2, 0);
                                                                                                    KeyEventArgs e19 = new KeyEventArgs(Keys.Delete);
                                                                                                    this.OnKeyDown(e19);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (str.ToUpper() == "/" || str.ToUpper() == "?")
                                                                                                    {
                                                                                                        SmartKeyPad.KeybdEvent(191, 0, 0, 0);
                                                                                                        SmartKeyPad.KeybdEvent(191, 0, 2, 0);
                                                                                                        KeyEventArgs e20 = new KeyEventArgs(Keys.Help);
                                                                                                        this.OnKeyDown(e20);
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if (str.ToUpper() == "`" || str.ToUpper() == "~")
                                                                                                        {
                                                                                                            SmartKeyPad.KeybdEvent(192, 0, 0, 0);
                                                                                                            SmartKeyPad.KeybdEvent(192, 0, 2, 0);
                                                                                                            KeyEventArgs e21 = new KeyEventArgs(Keys.NumPad0);
                                                                                                            this.OnKeyDown(e21);
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (str.ToUpper() == "=" || str.ToUpper() == "+")
                                                                                                            {
                                                                                                                SmartKeyPad.KeybdEvent(187, 0, 0, 0);
                                                                                                                SmartKeyPad.KeybdEvent(187, 0, 2, 0);
                                                                                                                KeyEventArgs e22 = new KeyEventArgs(Keys.LButton | Keys.MButton | Keys.Back | Keys.ShiftKey | Keys.Space);
                                                                                                                this.OnKeyDown(e22);
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // A literal ! and the symbols in the branches below
                                                                                                                // are each typed as their digit key. Example: !
                                                                                                                // becomes 1 and is sent as code 49, so the symbol
                                                                                                                // appears only if Shift is already held.
                                                                                                                if (str.ToUpper() == "!")
                                                                                                                {
                                                                                                                    str = "1";
                                                                                                                    // Encoding.ASCII gives one byte per character, so
                                                                                                                    // bytes[0] is the code of the first character.
                                                                                                                    byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                    SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                    SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                    KeyEventArgs e23 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                    this.OnKeyDown(e23);
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if (str.ToUpper() == "@")
                                                                                                                    {
                                                                                                                        str = "2";
                                                                                                                        byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                        SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                        SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                        KeyEventArgs e24 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                        this.OnKeyDown(e24);
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        if (str.ToUpper() == "#")
                                                                                                                        {
                                                                                                                            str = "3";
                                                                                                                            byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                            SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                            SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                            KeyEventArgs e25 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                            this.OnKeyDown(e25);
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            if (str.ToUpper() == "$")
                                                                                                                            {
                                                                                                                                str = "4";
                                                                                                                                byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                KeyEventArgs e26 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                this.OnKeyDown(e26);
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                if (str.ToUpper() == "%")
                                                                                                                                {
                                                                                                                                    str = "5";
                                                                                                                                    byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                    SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                    SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                    KeyEventArgs e27 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                    this.OnKeyDown(e27);
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    if (str.ToUpper() == "^")
                                                                                                                                    {
                                                                                                                                        str = "6";
                                                                                                                                        byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                        SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                        SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                        KeyEventArgs e28 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                        this.OnKeyDown(e28);
                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                    {
                                                                                                                                        if (str.ToUpper() == "&")
                                                                                                                                        {
                                                                                                                                            str = "7";
                                                                                                                                            byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                            SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                            SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                            KeyEventArgs e29 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                            this.OnKeyDown(e29);
                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                        {
                                                                                                                                            if (str.ToUpper() == "*")
                                                                                                                                            {
                                                                                                                                                str = "8";
                                                                                                                                                byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                                SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                                SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                                KeyEventArgs e30 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                                this.OnKeyDown(e30);
                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                            {
                                                                                                                                                if (str.ToUpper() == "(")
                                                                                                                                                {
                                                                                                                                                    str = "9";
                                                                                                                                                    byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                                    SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                                    SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                                    KeyEventArgs e31 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                                    this.OnKeyDown(e31);
                                                                                                                                                }
                                                                                                                                                else
                                                                                                                                                {
                                                                                                                                                    if (str.ToUpper() == ")")
                                                                                                                                                    {
                                                                                                                                                        str = "0";
                                                                                                                                                        byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                                        SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                                        SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                                        KeyEventArgs e32 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                                        this.OnKeyDown(e32);
                                                                                                                                                    }
                                                                                                                                                    else
                                                                                                                                                    {
                                                                                                                                                        if (str.ToUpper() == "_")
                                                                                                                                                        {
                                                                                                                                                            str = "-";
                                                                                                                                                            byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                                            SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                                            SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                                            KeyEventArgs e33 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                                            this.OnKeyDown(e33);
                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                        {
                                                                                                                                                            // Letters and digits are upper-cased and sent as the
                                                                                                                                                            // ASCII code of their first character. Examples: q
                                                                                                                                                            // becomes Q and key 81, and 7 stays key 55. Only the
                                                                                                                                                            // first character of a longer string is sent.
                                                                                                                                                            str = str.ToUpper();
                                                                                                                                                            byte[] bytes = Encoding.ASCII.GetBytes(str);
                                                                                                                                                            SmartKeyPad.KeybdEvent(bytes[0], 0, 0, 0);
                                                                                                                                                            SmartKeyPad.KeybdEvent(bytes[0], 0, 2, 0);
                                                                                                                                                            KeyEventArgs e34 = new KeyEventArgs((Keys)bytes[0]);
                                                                                                                                                            this.OnKeyDown(e34);
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Every key other than Alt ends a held Alt, so Alt applies to exactly one
                    // following key. OnKeyDown with Keys.Alt is raised here whether or not Alt was
                    // held.
                    if (str.ToUpper() != "Alt".ToUpper())
                    {
                        bool altDown2 = this.isAltDown;
                        if (altDown2)
                        {
                            SmartKeyPad.KeybdEvent(164, 69, 2, 0);
                            this.isAltDown = false;
                        }
                        KeyEventArgs e35 = new KeyEventArgs(Keys.Alt);
                        this.OnKeyDown(e35);
                    }
                    // The same one-key rule applies to Ctrl. Example: Ctrl then c sends C while
                    // Ctrl is down and then releases Ctrl.
                    if (str.ToUpper() != "Ctrl".ToUpper())
                    {
                        bool ctrlDown2 = this.isCtrlDown;
                        if (ctrlDown2)
                        {
                            SmartKeyPad.KeybdEvent(162, 0, 2, 0);
                            this.isCtrlDown = false;
                        }
                        KeyEventArgs e36 = new KeyEventArgs(Keys.LControlKey);
                        this.OnKeyDown(e36);
                    }
                    // The synthesized keys are queued input. DoEvents lets inputLabel process
                    // them, so its Text includes them before it is copied to the target.
                    if (!this.targetIsTextBox)
                    {
                        Application.DoEvents();
                        this.targetControl.Text = this.inputLabel.Text;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Empties the hidden inputLabel, which drops any text loaded from a non-TextBox target.
        /// While Korean mode is on, it also sends a Backspace press and release to whichever
        /// control has focus.
        /// </summary>
        public void LableClear()
        {
            this.inputLabel.Text = "";
            bool koreanMode = SmartKeyPad.isKoreanMode;
            if (koreanMode)
            {
                SmartKeyPad.KeybdEvent(8, 0, 0, 0);
                SmartKeyPad.KeybdEvent(8, 0, 2, 0);
            }
        }

        /// <summary>
        /// Replaces the text of inputLabel. The target only receives it at the end of the next
        /// SendKeyText for a non-TextBox target.
        /// </summary>
        public void LableSetTextChange(string strText)
        {
            this.inputLabel.Text = strText;
        }

        /// <summary>
        /// Sets the selection in inputLabel, which decides where the next synthesized keys insert
        /// text or what they replace.
        /// </summary>
        public void LabelSelect(int iStart, int iLength)
        {
            this.inputLabel.Select(iStart, iLength);
        }

        /// <summary>
        /// Creates the components container that Dispose later releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// Disposes the components container on explicit disposal, then lets the base control
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised on a key press with the key Text, the current layer and the target control as
        /// sender. Add and remove take the instance lock through MethodImplOptions.Synchronized.
        /// </summary>
        public event SmartKeyPad.KeyEventHandler OnKeyButtonDown
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.keyButtonDownHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.keyButtonDownHandler -= value;
            }
        }

        /// <summary>
        /// Raised on a key release, after the key has been sent to the target.
        /// </summary>
        public event SmartKeyPad.KeyEventHandler OnKeyButtonUp
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.keyButtonUpHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.keyButtonUpHandler -= value;
            }
        }

        /// <summary>
        /// Receives the KeyPress events of the hidden inputLabel, with the target control passed as
        /// sender.
        /// </summary>
        public event KeyPressEventHandler OnLabelKeyDown
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.labelKeyDownHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.labelKeyDownHandler -= value;
            }
        }

        /// <summary>
        /// Returns the label of the first binding for the code. An unknown code gives an empty
        /// string, which DrawKeyText skips drawing.
        /// </summary>
        private string GetKeyText(SmartKeyPad.KeyCode KeyCode)
        {
            foreach (SmartKeyPad.KeyBinding item in this.keyBindings)
            {
                if (item.Key == KeyCode)
                {
                    return item.Text;
                }
            }
            return "";
        }

        /// <summary>
        /// Each overload fills the shared keyInfo struct and appends a copy of it to keyInfos.
        /// Fields an overload does not set keep the values from the previous call; this one leaves
        /// Layer, KeyUpImage and KeyDownImage as the last add set them. Example: after adding a key
        /// with images on layer 1, this overload adds another layer-1 key with the same images.
        /// keyInfos must exist, and the constructor creates it only in the licensed state.
        /// </summary>
        public void SetKeyInfoAdd(int left, int top, SmartKeyPad.KeyCode eKey)
        {
            this.keyInfo.Left = left;
            this.keyInfo.Top = top;
            this.keyInfo.Code = eKey;
            this.keyInfo.Text = this.GetKeyText(eKey);
            this.keyInfos.Add(this.keyInfo);
        }

        /// <summary>
        /// Sets the layer, but the images carry over from the previous add. The label comes from
        /// the binding table.
        /// </summary>
        public void SetKeyInfoAdd(int iLayer, int left, int top, SmartKeyPad.KeyCode eKey)
        {
            this.keyInfo.Layer = iLayer;
            this.keyInfo.Left = left;
            this.keyInfo.Top = top;
            this.keyInfo.Code = eKey;
            this.keyInfo.Text = this.GetKeyText(eKey);
            this.keyInfos.Add(this.keyInfo);
        }

        /// <summary>
        /// Takes an explicit label in place of the binding label. Layer and images carry over from
        /// the previous add.
        /// </summary>
        public void SetKeyInfoAdd(int left, int top, string keyText, SmartKeyPad.KeyCode eKey)
        {
            this.keyInfo.Left = left;
            this.keyInfo.Top = top;
            this.keyInfo.Text = keyText;
            this.keyInfo.Code = eKey;
            this.keyInfos.Add(this.keyInfo);
        }

        /// <summary>
        /// Explicit layer and label. Both images carry over from the previous add.
        /// </summary>
        public void SetKeyInfoAdd(int iLayer, int left, int top, string keyText, SmartKeyPad.KeyCode eKey)
        {
            this.keyInfo.Layer = iLayer;
            this.keyInfo.Left = left;
            this.keyInfo.Top = top;
            this.keyInfo.Text = keyText;
            this.keyInfo.Code = eKey;
            this.keyInfos.Add(this.keyInfo);
        }

        /// <summary>
        /// Sets both images, which may be null to use the common images. The layer carries over
        /// from the previous add.
        /// </summary>
        public void SetKeyInfoAdd(int left, int top, Image keyUp, Image keyPress, SmartKeyPad.KeyCode eKey)
        {
            this.keyInfo.Left = left;
            this.keyInfo.Top = top;
            this.keyInfo.KeyUpImage = keyUp;
            this.keyInfo.KeyDownImage = keyPress;
            this.keyInfo.Code = eKey;
            this.keyInfo.Text = this.GetKeyText(eKey);
            this.keyInfos.Add(this.keyInfo);
        }

        /// <summary>
        /// Sets every field, so nothing carries over from earlier calls. The label comes from the
        /// binding table.
        /// </summary>
        public void SetKeyInfoAdd(int iLayer, int left, int top, Image keyUp, Image keyPress, SmartKeyPad.KeyCode eKey)
        {
            this.keyInfo.Layer = iLayer;
            this.keyInfo.Left = left;
            this.keyInfo.Top = top;
            this.keyInfo.KeyUpImage = keyUp;
            this.keyInfo.KeyDownImage = keyPress;
            this.keyInfo.Code = eKey;
            this.keyInfo.Text = this.GetKeyText(eKey);
            this.keyInfos.Add(this.keyInfo);
        }

        /// <summary>
        /// Explicit images and label. The layer carries over from the previous add.
        /// </summary>
        public void SetKeyInfoAdd(int left, int top, Image keyUp, Image keyPress, string keyText, SmartKeyPad.KeyCode eKey)
        {
            this.keyInfo.Left = left;
            this.keyInfo.Top = top;
            this.keyInfo.KeyUpImage = keyUp;
            this.keyInfo.KeyDownImage = keyPress;
            this.keyInfo.Text = keyText;
            this.keyInfo.Code = eKey;
            this.keyInfos.Add(this.keyInfo);
        }

        /// <summary>
        /// Sets every field explicitly, so nothing carries over from earlier calls.
        /// </summary>
        public void SetKeyInfoAdd(int iLayer, int left, int top, Image keyUp, Image keyPress, string keyText, SmartKeyPad.KeyCode eKey)
        {
            this.keyInfo.Layer = iLayer;
            this.keyInfo.Left = left;
            this.keyInfo.Top = top;
            this.keyInfo.KeyUpImage = keyUp;
            this.keyInfo.KeyDownImage = keyPress;
            this.keyInfo.Text = keyText;
            this.keyInfo.Code = eKey;
            this.keyInfos.Add(this.keyInfo);
        }

        /// <summary>
        /// isKoreanMode is static, so it starts false once per process and not once per keypad.
        /// </summary>
        static SmartKeyPad()
        {
            SmartKeyPad.isKoreanMode = false;
        }

        /// <summary>
        /// Builds the binding table, sets the drawing defaults, creates the hidden inputLabel and,
        /// in the licensed state, the key list.
        /// </summary>
        public SmartKeyPad()
        {
            // Each entry holds the code, the label, the string sent, whether Shift must be held,
            // the language group and whether the key is stateless. Shifted symbols send their base
            // key with NeedsShift true; for example, @ sends 2 with Shift. Korean letters send the
            // English letter in their ShiftText while Korean mode is on. Lookups take the first
            // entry for a code.
            this.keyBindings = new SmartKeyPad.KeyBinding[]
            {
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit1, "1", "1", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit2, "2", "2", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit3, "3", "3", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit4, "4", "4", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit5, "5", "5", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit6, "6", "6", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit7, "7", "7", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit8, "8", "8", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit9, "9", "9", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Digit0, "0", "0", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.BackSpace, "←", "Backspace", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LeftBracket, "[", "[", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.RightBracket, "]", "]", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Semicolon, ";", ";", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Apostrophe, "'", "'", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.WonSign, "￦", "￦", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Comma, ",", ",", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Period, ".", ".", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Slash, "/", "/", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Enter, "Enter", "Enter", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Alt, "Alt", "Alt", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Ctrl, "Ctrl", "Ctrl", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.한영, "한/영", "한/영", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.SingleQuotation, "`", "`", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.SpaceBar, "Space", " ", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.EqualSign, "=", "=", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Tab, "Tab", "Tab", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UP, "▲", "▲", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.DOWN, "▼", "▼", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LEFT, "◀", "◀", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.RIGHT, "▶", "▶", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Esc, "Esc", "Esc", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Shift, "Shift", "Shift", false, SmartKeyPad.KeyGroup.Common, true),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Hyphen, "-", "-", false, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ExclamationPoint, "!", "1", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.AtSign, "@", "2", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Sharp, "#", "3", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.DollarSign, "$", "4", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.PercentSign, "%", "5", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Circumflex, "^", "6", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Ampersand, "&", "7", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Asterisk, "*", "8", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LeftParenthesis, "(", "9", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.RightParenthesis, ")", "0", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UnderScore, "_", "-", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LeftBrace, "{", "[", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.RightBrace, "}", "]", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Colon, ":", ";", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.QutationMark, "“", "'", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.VerticalBar, "|", "￦", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LessThanSign, "<", ",", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.GreaterThanSign, ">", ".", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.QuestionMark, "?", "/", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.Tilde, "~", "`", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.PlusSign, "+", "=", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UnderScore, "_", "_", true, SmartKeyPad.KeyGroup.Common, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅕ, "ㅕ", "u", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅑ, "ㅑ", "i", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅋ, "ㅋ", "z", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅌ, "ㅌ", "x", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅊ, "ㅊ", "c", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅍ, "ㅍ", "v", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅠ, "ㅠ", "b", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅜ, "ㅜ", "n", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅡ, "ㅡ", "m", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerQ, "q", "q", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerW, "w", "w", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerE, "e", "e", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerR, "r", "r", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerT, "t", "t", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerY, "y", "y", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerU, "u", "u", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerI, "i", "i", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerO, "o", "o", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerP, "p", "p", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerA, "a", "a", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerS, "s", "s", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerD, "d", "d", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerF, "f", "f", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerG, "g", "g", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerH, "h", "h", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerJ, "j", "j", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerK, "k", "k", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerL, "l", "l", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerZ, "z", "z", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerX, "x", "x", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerC, "c", "c", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerV, "v", "v", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerB, "b", "b", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerN, "n", "n", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.LowerM, "m", "m", false, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperQ, "Q", "q", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperW, "W", "w", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperE, "E", "e", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperR, "R", "r", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperT, "T", "t", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperY, "Y", "y", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperU, "U", "u", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperI, "I", "i", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperO, "O", "o", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperP, "P", "p", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperA, "A", "a", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperS, "S", "s", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperD, "D", "d", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperF, "F", "f", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperG, "G", "g", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperH, "H", "h", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperJ, "J", "j", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperK, "K", "k", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperL, "L", "l", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperZ, "Z", "z", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperX, "X", "x", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperC, "C", "c", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperV, "V", "v", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperB, "B", "b", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperN, "N", "n", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.UpperM, "M", "m", true, SmartKeyPad.KeyGroup.English, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅂ, "ㅂ", "q", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅈ, "ㅈ", "w", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㄷ, "ㄷ", "e", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㄱ, "ㄱ", "r", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅅ, "ㅅ", "t", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅛ, "ㅛ", "y", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅐ, "ㅐ", "o", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅔ, "ㅔ", "p", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅁ, "ㅁ", "a", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㄴ, "ㄴ", "s", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅇ, "ㅇ", "d", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㄹ, "ㄹ", "f", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅎ, "ㅎ", "g", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅗ, "ㅗ", "h", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅓ, "ㅓ", "j", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅏ, "ㅏ", "k", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅣ, "ㅣ", "l", false, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅃ, "ㅃ", "q", true, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅉ, "ㅉ", "w", true, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㄸ, "ㄸ", "e", true, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㄲ, "ㄲ", "r", true, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅆ, "ㅆ", "t", true, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅒ, "ㅒ", "o", true, SmartKeyPad.KeyGroup.Korean, false),
                new SmartKeyPad.KeyBinding(SmartKeyPad.KeyCode.ㅖ, "ㅖ", "p", true, SmartKeyPad.KeyGroup.Korean, false)
            };
            this.initVisible = true;
            this.InitializeComponent();
            // screenGraphics is created once here and kept. DrawKey and DrawKeyPad copy the buffer
            // to the screen through it.
            this.screenGraphics = this.CreateGraphics();
            this.currentLayer = 0;
            this.keyTextFont = new Font(this.Font.Name, this.Font.Size, System.Drawing.FontStyle.Bold);
            this.keyTextColor = System.Drawing.Color.Black;
            this.keyTextVisible = true;
            this.keyTextLeftOffset = 0;
            this.keyTextTopOffset = 0;
            this.keyPadBackImage = null;
            this.transparentKeyImage = true;
            this.targetControl = null;
            // Creating any keypad resets the Shift state for all keypads, because isShiftDown is
            // static.
            SmartKeyPad.isShiftDown = false;
            this.isAltDown = false;
            this.isCtrlDown = false;
            // All fields start at zero or null, so keys added before any layer or image is given
            // land on layer 0 and use the common images.
            this.keyInfo = default(SmartKeyPad.KeyInfo);
            try
            {
                // Any exception from the check is swallowed, and licenseState then keeps its
                // default value.
                this.licenseState = LicenseChecker.ExtractComponents();
            }
            catch (Exception)
            {
            }
            this.targetControl = null;
            // Hidden TextBox that receives the synthesized keys for targets that are not
            // TextBoxes. It is parented to the keypad and placed at Top 2000, out of sight; it
            // stays Visible, because an invisible control cannot take focus.
            this.inputLabel = new TextBox();
            this.inputLabel.Name = "SmartKeyPadLabel";
            this.inputLabel.Left = 0;
            this.inputLabel.Top = 2000;
            this.inputLabel.BringToFront();
            this.inputLabel.Parent = this;
            this.inputLabel.Size = new Size(77, 20);
            // Its KeyPress events are forwarded to OnLabelKeyDown and then to the control's own
            // OnKeyPress.
            this.inputLabel.KeyPress += new KeyPressEventHandler(this.InputLabel_KeyPress);
            // Only in the licensed state is the key list created and the same Shift release that
            // SendKeyText uses sent, so the system Shift state matches isShiftDown being false.
            if (this.licenseState == LicenseChecker.ExtractResult.Licensed)
            {
                this.keyInfos = new System.Collections.Generic.List<SmartKeyPad.KeyInfo>();
                SmartKeyPad.KeybdEvent(160, 69, 2, 0);
            }
        }

        /// <summary>
        /// Forwards inputLabel key presses, first to OnLabelKeyDown subscribers with the target as
        /// sender, then through the control's own KeyPress event.
        /// </summary>
        private void InputLabel_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.labelKeyDownHandler != null)
            {
                this.labelKeyDownHandler(this.targetControl, e);
            }
            this.OnKeyPress(e);
        }

        /// <summary>
        /// One row of the binding table, read only by SendKeyCode and GetKeyText.
        /// </summary>
        private struct KeyBinding
        {
            public SmartKeyPad.KeyCode Key;
            /// <summary>
            /// Label drawn on the key and passed to the key events as strKeyText.
            /// </summary>
            public string Text;
            /// <summary>
            /// Sent to SendKeyText whether or not Shift is needed. For shifted keys it holds the
            /// unshifted base character.
            /// </summary>
            public string ShiftText;
            /// <summary>
            /// The Shift state that SendKeyCode sets up before sending, unless the key is
            /// stateless.
            /// </summary>
            public bool NeedsShift;
            /// <summary>
            /// Language that SendKeyCode switches to first. Common keys are sent in whatever mode
            /// is current.
            /// </summary>
            public SmartKeyPad.KeyGroup Group;
            /// <summary>
            /// True for named and modifier keys, which are sent in the current Shift and language
            /// state without any adjustment.
            /// </summary>
            public bool IsStateless;

            public KeyBinding(SmartKeyPad.KeyCode key, string text, string shiftText, bool needsShift, SmartKeyPad.KeyGroup group, bool isStateless)
            {
                this.Key = key;
                this.Text = text;
                this.ShiftText = shiftText;
                this.NeedsShift = needsShift;
                this.Group = group;
                this.IsStateless = isStateless;
            }
        }

        /// <summary>
        /// Constants equal to the labels in the binding table. These are the same strings that
        /// GetKeyText assigns to keys and that the key events pass as strKeyText.
        /// </summary>
        public class CKeyText
        {
            public const string Digit1 = "1";
            public const string Digit2 = "2";
            public const string Digit3 = "3";
            public const string Digit4 = "4";
            public const string Digit5 = "5";
            public const string Digit6 = "6";
            public const string Digit7 = "7";
            public const string Digit8 = "8";
            public const string Digit9 = "9";
            public const string Digit0 = "0";
            public const string Hyphen = "-";
            /// <summary>
            /// The Backspace label is an arrow, while the binding sends the name Backspace.
            /// </summary>
            public const string BackSpace = "←";
            public const string LowerQ = "q";
            public const string LowerW = "w";
            public const string LowerE = "e";
            public const string LowerR = "r";
            public const string LowerT = "t";
            public const string LowerY = "y";
            public const string LowerU = "u";
            public const string LowerI = "i";
            public const string LowerO = "o";
            public const string LowerP = "p";
            public const string LeftBracket = "[";
            public const string RightBracket = "]";
            public const string LowerA = "a";
            public const string LowerS = "s";
            public const string LowerD = "d";
            public const string LowerF = "f";
            public const string LowerG = "g";
            public const string LowerH = "h";
            public const string LowerJ = "j";
            public const string LowerK = "k";
            public const string LowerL = "l";
            public const string Semicolon = ";";
            public const string Apostrophe = "'";
            public const string WonSign = "￦";
            public const string LowerZ = "z";
            public const string LowerX = "x";
            public const string LowerC = "c";
            public const string LowerV = "v";
            public const string LowerB = "b";
            public const string LowerN = "n";
            public const string LowerM = "m";
            public const string Comma = ",";
            public const string Period = ".";
            public const string Slash = "/";
            public const string ENTER = "Enter";
            public const string Alt = "Alt";
            public const string Ctrl = "Ctrl";
            public const string 한영 = "한/영";
            public const string SingleQuotation = "`";
            public const string Space = "Space";
            public const string Tab = "Tab";
            public const string EqualSign = "=";
            public const string UP = "▲";
            public const string DOWN = "▼";
            public const string LEFT = "◀";
            public const string RIGHT = "▶";
            public const string ESC = "Esc";
            public const string SHIFT = "Shift";
            public const string ExclamationPoint = "!";
            public const string AtSign = "@";
            public const string Sharp = "#";
            public const string DollarSign = "$";
            public const string PercentSign = "%";
            public const string Circumflex = "^";
            public const string Ampersand = "&";
            public const string Asterisk = "*";
            public const string LeftParenthesis = "(";
            public const string RightParenthesis = ")";
            public const string UnderScore = "_";
            public const string UpperQ = "Q";
            public const string UpperW = "W";
            public const string UpperE = "E";
            public const string UpperR = "R";
            public const string UpperT = "T";
            public const string UpperY = "Y";
            public const string UpperU = "U";
            public const string UpperI = "I";
            public const string UpperO = "O";
            public const string UpperP = "P";
            public const string LeftBrace = "{";
            public const string RightBrace = "}";
            public const string UpperA = "A";
            public const string UpperS = "S";
            public const string UpperD = "D";
            public const string UpperF = "F";
            public const string UpperG = "G";
            public const string UpperH = "H";
            public const string UpperJ = "J";
            public const string UpperK = "K";
            public const string UpperL = "L";
            public const string Colon = ":";
            /// <summary>
            /// The label is a typographic quotation mark, while the binding sends the apostrophe
            /// key with Shift.
            /// </summary>
            public const string QutationMark = "“";
            public const string VerticalBar = "|";
            public const string UpperZ = "Z";
            public const string UpperX = "X";
            public const string UpperC = "C";
            public const string UpperV = "V";
            public const string UpperB = "B";
            public const string UpperN = "N";
            public const string UpperM = "M";
            public const string LessThanSign = "<";
            public const string GreaterThanSign = ">";
            public const string QuestionMark = "?";
            public const string Tilde = "~";
            public const string PlusSign = "+";
            public const string ㅂ = "ㅂ";
            public const string ㅈ = "ㅈ";
            public const string ㄷ = "ㄷ";
            public const string ㄱ = "ㄱ";
            public const string ㅅ = "ㅅ";
            public const string ㅛ = "ㅛ";
            public const string ㅕ = "ㅕ";
            public const string ㅑ = "ㅑ";
            public const string ㅐ = "ㅐ";
            public const string ㅔ = "ㅔ";
            public const string ㅁ = "ㅁ";
            public const string ㄴ = "ㄴ";
            public const string ㅇ = "ㅇ";
            public const string ㄹ = "ㄹ";
            public const string ㅎ = "ㅎ";
            public const string ㅗ = "ㅗ";
            public const string ㅓ = "ㅓ";
            public const string ㅏ = "ㅏ";
            public const string ㅣ = "ㅣ";
            public const string ㅋ = "ㅋ";
            public const string ㅌ = "ㅌ";
            public const string ㅊ = "ㅊ";
            public const string ㅍ = "ㅍ";
            public const string ㅠ = "ㅠ";
            public const string ㅜ = "ㅜ";
            public const string ㅡ = "ㅡ";
            public const string ㅃ = "ㅃ";
            public const string ㅉ = "ㅉ";
            public const string ㄸ = "ㄸ";
            public const string ㄲ = "ㄲ";
            public const string ㅆ = "ㅆ";
            public const string ㅒ = "ㅒ";
            public const string ㅖ = "ㅖ";
        }

        /// <summary>
        /// Key identifiers numbered 0 to 140. This class only compares them with KeyBinding.Key and
        /// never sends the numbers as key codes. KeyInput ignores None (0).
        /// </summary>
        public enum KeyCode : int
        {
            None = 0,
            Digit1 = 1,
            Digit2 = 2,
            Digit3 = 3,
            Digit4 = 4,
            Digit5 = 5,
            Digit6 = 6,
            Digit7 = 7,
            Digit8 = 8,
            Digit9 = 9,
            Digit0 = 10,
            Hyphen = 11,
            BackSpace = 12,
            LowerQ = 13,
            LowerW = 14,
            LowerE = 15,
            LowerR = 16,
            LowerT = 17,
            LowerY = 18,
            LowerU = 19,
            LowerI = 20,
            LowerO = 21,
            LowerP = 22,
            LeftBracket = 23,
            RightBracket = 24,
            LowerA = 25,
            LowerS = 26,
            LowerD = 27,
            LowerF = 28,
            LowerG = 29,
            LowerH = 30,
            LowerJ = 31,
            LowerK = 32,
            LowerL = 33,
            Semicolon = 34,
            Apostrophe = 35,
            WonSign = 36,
            LowerZ = 37,
            LowerX = 38,
            LowerC = 39,
            LowerV = 40,
            LowerB = 41,
            LowerN = 42,
            LowerM = 43,
            Comma = 44,
            Period = 45,
            Slash = 46,
            Enter = 47,
            Alt = 48,
            한영 = 49,
            SingleQuotation = 50,
            Ctrl = 51,
            Shift = 52,
            Esc = 53,
            Tab = 54,
            SpaceBar = 55,
            EqualSign = 56,
            UP = 57,
            DOWN = 58,
            LEFT = 59,
            RIGHT = 60,
            ExclamationPoint = 61,
            AtSign = 62,
            Sharp = 63,
            DollarSign = 64,
            PercentSign = 65,
            Circumflex = 66,
            Ampersand = 67,
            Asterisk = 68,
            LeftParenthesis = 69,
            RightParenthesis = 70,
            UnderScore = 71,
            UpperQ = 72,
            UpperW = 73,
            UpperE = 74,
            UpperR = 75,
            UpperT = 76,
            UpperY = 77,
            UpperU = 78,
            UpperI = 79,
            UpperO = 80,
            UpperP = 81,
            LeftBrace = 82,
            RightBrace = 83,
            UpperA = 84,
            UpperS = 85,
            UpperD = 86,
            UpperF = 87,
            UpperG = 88,
            UpperH = 89,
            UpperJ = 90,
            UpperK = 91,
            UpperL = 92,
            Colon = 93,
            QutationMark = 94,
            VerticalBar = 95,
            UpperZ = 96,
            UpperX = 97,
            UpperC = 98,
            UpperV = 99,
            UpperB = 100,
            UpperN = 101,
            UpperM = 102,
            LessThanSign = 103,
            GreaterThanSign = 104,
            QuestionMark = 105,
            Tilde = 106,
            PlusSign = 107,
            ㅂ = 108,
            ㅈ = 109,
            ㄷ = 110,
            ㄱ = 111,
            ㅅ = 112,
            ㅛ = 113,
            ㅕ = 114,
            ㅑ = 115,
            ㅐ = 116,
            ㅔ = 117,
            ㅁ = 118,
            ㄴ = 119,
            ㅇ = 120,
            ㄹ = 121,
            ㅎ = 122,
            ㅗ = 123,
            ㅓ = 124,
            ㅏ = 125,
            ㅣ = 126,
            ㅋ = 127,
            ㅌ = 128,
            ㅊ = 129,
            ㅍ = 130,
            ㅠ = 131,
            ㅜ = 132,
            ㅡ = 133,
            ㅃ = 134,
            ㅉ = 135,
            ㄸ = 136,
            ㄲ = 137,
            ㅆ = 138,
            ㅒ = 139,
            ㅖ = 140,
        }

        /// <summary>
        /// Signature of the key events: the key's label text, the current layer, and the target
        /// control as sender, which is null while no target has been set.
        /// </summary>
        public delegate void KeyEventHandler(string strKeyText, int iLayer, object sender);

        /// <summary>
        /// One placed key. Left and Top are relative to the keypad; the images are optional. The
        /// size of the up image, or of the common up image, is its hit area.
        /// </summary>
        private struct KeyInfo
        {
            public int Left;
            public int Top;
            public Image KeyDownImage;
            public Image KeyUpImage;
            public string Text;
            public int Layer;
            public SmartKeyPad.KeyCode Code;
        }

        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Binding table built in the constructor and searched in order, first match wins.
        /// </summary>
        private SmartKeyPad.KeyBinding[] keyBindings;

        /// <summary>
        /// Source of the see-through background: either the assigned box or an internal box holding
        /// the inner form or group box image.
        /// </summary>
        private PictureBox backPictureBox;

        /// <summary>
        /// Target of all drawing: a Graphics over bufferBitmap in the licensed state, otherwise
        /// over the control itself. It is created in OnResize and is null before the first resize.
        /// </summary>
        private Graphics bufferGraphics;

        /// <summary>
        /// On-screen Graphics created in the constructor, used only to copy bufferBitmap to the
        /// control.
        /// </summary>
        private Graphics screenGraphics;

        /// <summary>
        /// Off-screen frame of the control's size, recreated on each resize in the licensed state.
        /// </summary>
        private Bitmap bufferBitmap;

        /// <summary>
        /// Refreshed at every paint from the parent's exact type, and read by DrawKeyPad.
        /// </summary>
        private bool isInGroupBox;

        /// <summary>
        /// Result of the check in the constructor. It decides between buffered drawing with keys
        /// and direct drawing without keys.
        /// </summary>
        private LicenseChecker.ExtractResult licenseState;

        /// <summary>
        /// Layer whose keys are drawn and tapped. It starts at 0 and changes only through
        /// LayerChange.
        /// </summary>
        private int currentLayer;

        /// <summary>
        /// Control that receives typed keys. Every send is skipped while it is null.
        /// </summary>
        private Control targetControl;

        /// <summary>
        /// Hidden TextBox that collects keys for targets that are not TextBoxes.
        /// </summary>
        private TextBox inputLabel;

        /// <summary>
        /// Chooses between focusing the target itself and focusing inputLabel and copying its text
        /// back.
        /// </summary>
        private bool targetIsTextBox;

        /// <summary>
        /// Static, so language mode is shared by every keypad. It is flipped only when the language
        /// key is sent.
        /// </summary>
        private static bool isKoreanMode;

        /// <summary>
        /// Static latch for Shift, shared by every keypad and flipped on each Shift send.
        /// </summary>
        private static bool isShiftDown;

        /// <summary>
        /// Per-keypad Alt latch, cleared after the next non-Alt key.
        /// </summary>
        private bool isAltDown;

        /// <summary>
        /// Per-keypad Ctrl latch, cleared after the next non-Ctrl key.
        /// </summary>
        private bool isCtrlDown;

        /// <summary>
        /// Backing delegate for OnKeyButtonDown, invoked by ProcessKeyHit on a press.
        /// </summary>
        private SmartKeyPad.KeyEventHandler keyButtonDownHandler;

        /// <summary>
        /// Backing delegate for OnKeyButtonUp, invoked by ProcessKeyHit on a release.
        /// </summary>
        private SmartKeyPad.KeyEventHandler keyButtonUpHandler;

        /// <summary>
        /// Backing delegate for OnLabelKeyDown, invoked from inputLabel's KeyPress.
        /// </summary>
        private KeyPressEventHandler labelKeyDownHandler;

        /// <summary>
        /// Scratch struct reused by every SetKeyInfoAdd call. Its leftover fields carry into the
        /// next added key.
        /// </summary>
        private SmartKeyPad.KeyInfo keyInfo;

        /// <summary>
        /// Placed keys in the order they were added. Later keys draw on top, and earlier keys win
        /// hit tests.
        /// </summary>
        private System.Collections.Generic.List<SmartKeyPad.KeyInfo> keyInfos;

        private bool transparentKeyImage;

        private Image keyUpImageCommonField;

        private Image keyDownImageCommonField;

        private Font keyTextFont;

        private System.Drawing.Color keyTextColor;

        private bool keyTextVisible;

        private int keyTextLeftOffset;

        private int keyTextTopOffset;

        private Image keyPadBackImage;

        private bool initVisible;

        /// <summary>
        /// Set while BackPictureBox holds a box. It blocks the inner form and group box setters.
        /// </summary>
        private bool usePictureBox;

        /// <summary>
        /// Set while an inner form is the background source. It blocks the other two setters.
        /// </summary>
        private bool useInnerForm;

        private SmartInnerForm backInnerForm;

        /// <summary>
        /// Set while a group box is the background source. It blocks the other two setters and
        /// enables UserNotSupported_SetImage.
        /// </summary>
        private bool useGroupBox;

        /// <summary>
        /// Whether the group box source supplied an image. It picks between the two group box
        /// offsets in DrawKeyPad.
        /// </summary>
        private bool groupBoxHasImage;

        private SmartGroupBox backGroupBox;

        /// <summary>
        /// Color-key attributes from the last DrawKeys run, shared by all key images drawn in
        /// transparent mode.
        /// </summary>
        private System.Drawing.Imaging.ImageAttributes keyImageAttributes;
    }
}
