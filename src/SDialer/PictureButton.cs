/*
 * Owner-drawn buttons for a Windows CE dialer. PictureButton paints into an off-screen bitmap: a
 * background, the upper or lower half of a two-state sprite, an optional selected overlay, a
 * long-click badge, corner text and a separate "partial" sub-button. OnMouseDown records which
 * area was hit and may start scrollTimer. After three ticks the timer raises the auto-click events
 * and sets the static blLockClickTrigger, which makes OnClick return early. The four subclasses
 * call the base PaintArea first and then draw keypad labels, a call-type icon, a call log entry,
 * or contact names that scroll sideways on a shared timer.
 */
using System;
using System.Text;
using System.Collections; // for ArrayList
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.WindowsCE.Forms;
using WindowsCE.Win32;
using OpenNETCF.Phone;
using OpenNETCF.Win32;

namespace SDialer {
public class PictureButton : Control
{
   public static bool blProgramInitialized = false;
   /// <summary>
   /// Same signature as System.EventHandler, but inside this class the bare name EventHandler means
   /// this nested delegate, so the timer subscriptions below must spell out System.EventHandler.
   /// </summary>
   public delegate void EventHandler(object sender, EventArgs e);
   /// <summary>
   /// Raised once per press: scrollTimer_Tick stops the timer before raising it for a held bitmap
   /// area.
   /// </summary>
   public event EventHandler AutoClick;
   /// <summary>
   /// Raised on the third tick and on every tick after it while the partial area is held, because
   /// the timer keeps running in that case.
   /// </summary>
   public event EventHandler PBPartialAutoClick;
   public event EventHandler PBPartialClick;
   /// <summary>
   /// Static, so every button shares these images. OnPaint copies from bmBkg the region at this
   /// button's Bounds, so a row of buttons looks cut from one picture.
   /// </summary>
   public static Image bmBkg = null;
   public static Image bmSelected = null;
   /// <summary>
   /// A vertical strip of square icons, each bmLongClick.Width tall; the LongClickType value picks
   /// the row. With a 16-pixel-wide strip, SMSType1 (value 2) is read from y = 32.
   /// </summary>
   public static Image bmLongClick = null;
   /// <summary>
   /// The first six values are row indices 0 to 5 in bmLongClick. Nothing (-1) turns the badge off
   /// and keeps a bitmap press from arming the long-press timer on its own.
   /// </summary>
   public enum LongClickBitmapType {Settings, Cprog, SMSType1, NewContactType1, SMSType2, NewContactType2, Nothing=-1};
   public bool blVibrate = false;
   /// <summary>
   /// Upper half is the normal look, lower half the pressed look. The upper half's pixel size also
   /// serves as the hit area in OnMouseDown.
   /// </summary>
   public Image bmImage = null;
   /// <summary>
   /// Uses the same two-half layout as bmImage and is stretched into rectPartialBtn.
   /// </summary>
   public Image bmPartialImage = null;
   /// <summary>
   /// Static, so a long press on any button suppresses the click for all of them until a mouse-up
   /// or loss of focus clears it.
   /// </summary>
   public static bool blLockClickTrigger = false;
   LongClickBitmapType enLongClickType = LongClickBitmapType.Nothing;
   /// <summary>
   /// Its Interval is not set in this class; the long-press delay is three of its ticks, counted in
   /// intTimerWaitCounter.
   /// </summary>
   Timer scrollTimer = new Timer();
   /// <summary>
   /// Reset to 0 on every mouse down.
   /// </summary>
   int intTimerWaitCounter = 0;
   /// <summary>
   /// In client coordinates. With the zero-size default, Contains is always false, so no partial
   /// area exists until a size is set.
   /// </summary>
   public Rectangle rectPartialBtn = new Rectangle(0,0,0,0);
   public bool blSelected = false;
   public bool blLockPartial = false;
   public bool blAutoClick = false;
   protected string strRightTopText = "";
   public Color colorBkgLongClickText = Color.White;
   public bool blColorBkgLongClickTextEnabled = false;
   /// <summary>
   /// After OnMouseDown, at most one of these two flags is true.
   /// </summary>
   protected bool blBitmapPressed=false;
   protected bool blPartialPressed=false;
   /// <summary>
   /// Owned by this button: Dispose and the RightTopFont setter dispose it.
   /// </summary>
   protected Font RTFont = new Font("Tahoma", 7f, FontStyle.Regular);
   /// <summary>
   /// Multiplies the pixel margins and icon sizes used in painting; it starts at 1 by 1.
   /// </summary>
   protected SizeF ScaleFactor = new SizeF(1f, 1f);
   protected Font smallFont = new Font("Tahoma", 6f, FontStyle.Regular);

   // Vars for transparency
   protected static ImageAttributes attrTransparent = new ImageAttributes();

   // bkg color used when control doesn't have bmBkg
   protected static Color clrBkgColor;

   /// <summary>
   /// Sets the fill colour used when bmBkg is null and makes the same colour transparent in every
   /// image drawn with attrTransparent. ClearColorKey first drops the previous key.
   /// </summary>
   public static Color BkgColor
   {
      set
      {
         clrBkgColor = value;
         attrTransparent.ClearColorKey();
         attrTransparent.SetColorKey(value, value);
      }
   }

   public PictureButton()
   {
      // The long-press timer drives AutoClick and PBPartialAutoClick.
      scrollTimer.Tick += new System.EventHandler(scrollTimer_Tick);
   }

   /// <summary>
   /// Frees the timer and both fonts, including any fonts handed over through the RightTopFont and
   /// SmallFont setters.
   /// </summary>
   protected override void Dispose(bool disposing)
   {
      base.Dispose(disposing);
      scrollTimer.Dispose();
      RTFont.Dispose();
      smallFont.Dispose();
   }

   /// <summary>
   /// Any value other than Nothing also lets a bitmap press start the long-press timer.
   /// </summary>
   public LongClickBitmapType LongClickType
   {
      set
      {
         enLongClickType = value;
         Invalidate();
      }
   }

   public void SetText(string s)
   {
      Text = s;
      Invalidate();
   }

   /// <summary>
   /// Moves the partial area to the left edge or flush with the right edge. It uses the current
   /// Width and rectPartialBtn.Width, so set both before setting this.
   /// </summary>
   public bool LeftHand
   {
      set
      {
         if (value)
            rectPartialBtn.X = 0;
         else
            rectPartialBtn.X = Width - rectPartialBtn.Width;
      }
   }

   /// <summary>
   /// A non-empty value also lets a bitmap press start the long-press timer, and PaintArea draws it
   /// right-aligned at the top.
   /// </summary>
   public string RightTopText
   {
      get
      {
         return strRightTopText;
      }
      set
      {
         strRightTopText = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Disposes the old font and takes ownership of the new one. A font passed to two buttons would
   /// be disposed twice.
   /// </summary>
   public Font RightTopFont
   {
      set
      {
         RTFont.Dispose();
         RTFont = value;
      }
   }
   public Font SmallFont
   {
      set
      {
         smallFont.Dispose();
         smallFont = value;
      }
   }

   /// <summary>
   /// The three raise helpers are virtual so subclasses can intercept the events before handlers
   /// see them.
   /// </summary>
   protected virtual void PartialAutoClickEvent(object sender, EventArgs e)
   {
      if (PBPartialAutoClick != null)
         PBPartialAutoClick(sender, e);
   }

   protected virtual void PartialClickEvent(object sender, EventArgs e)
   {
      if (PBPartialClick != null)
         PBPartialClick(sender, e);
   }

   protected virtual void AutoClickEvent(object sender, EventArgs e)
   {
      if (AutoClick != null)
         AutoClick(sender, e);
   }

   /// <summary>
   /// Ticks 1 and 2 only count. From tick 3 on, a held partial area raises PBPartialAutoClick on
   /// every tick. A held bitmap area stops the timer, clears its pressed look and raises AutoClick
   /// once.
   /// </summary>
   private void scrollTimer_Tick(object sender, EventArgs e)
   {
      intTimerWaitCounter++;
      if (intTimerWaitCounter < 3)
         return;

      // Vibrates only on tick 3, so repeated partial auto-clicks buzz once per press.
      if ((intTimerWaitCounter == 3) && OnAutoClickVibrateEnable()) {
         Vibration.Vibration.TriggerVibrate();  // AutoClick
      }

      // Set before raising the events, so OnClick ignores the click that belongs to this press.
      blLockClickTrigger = true;

      if (blPartialPressed) {
         PartialAutoClickEvent(this, e);
      } else if (blBitmapPressed) {
         // The pressed state is cleared before AutoClick runs, so the button repaints as released
         // even if a handler opens another window.
         scrollTimer.Enabled = false;
         blBitmapPressed = false;
         Invalidate();
         AutoClickEvent(this, e);
      }
   }

   /// <summary>
   /// Resets the press state, so a press cut short by a focus change leaves neither a running timer
   /// nor a pressed look.
   /// </summary>
   protected override void OnLostFocus(EventArgs e)
   {
      base.OnLostFocus(e);
      blLockClickTrigger = false;
      scrollTimer.Enabled = false;
      blBitmapPressed = false;
      blPartialPressed = false;
      Invalidate();
   }

   /// <summary>
   /// Left empty because OnPaint covers the whole client area with its off-screen bitmap. Erasing
   /// the background first would only cause flicker.
   /// </summary>
   protected override void OnPaintBackground(PaintEventArgs e)
   {
   }

   /// <summary>
   /// The partial area wins over the bitmap area. The bitmap hit area is the sprite's upper half
   /// measured in image pixels, not the control size: an 80x120 sprite gives an 80x60 area at the
   /// origin.
   /// </summary>
   protected override void OnMouseDown(MouseEventArgs e)
   {
      base.OnMouseDown(e);
      // Taking focus ensures that a later focus loss reaches OnLostFocus and resets the press.
      Focus();
      blBitmapPressed = false;
      blPartialPressed = false;
      intTimerWaitCounter = 0;

      if (rectPartialBtn.Contains(e.X, e.Y) && !blLockPartial) {
         blPartialPressed = true;
      } else if (bmImage != null) {
         Rectangle rect = new Rectangle(0, 0, bmImage.Width, bmImage.Height / 2);
         if ( rect.Contains(e.X, e.Y) )
            blBitmapPressed = true;
      }

      Invalidate();
      // A partial press always arms the timer. A bitmap press arms it only when a badge, corner
      // text or blAutoClick is present; otherwise the button has no long press.
      if (blPartialPressed ||
         (blBitmapPressed &&
         (enLongClickType != LongClickBitmapType.Nothing || strRightTopText.Length > 0 || blAutoClick)
         ))
         scrollTimer.Enabled = true;
   }

   /// <summary>
   /// Clears all press state before base.OnMouseUp, so MouseUp handlers already see the button as
   /// released.
   /// </summary>
   protected override void OnMouseUp(MouseEventArgs e)
   {
      blLockClickTrigger = false;
      scrollTimer.Enabled = false;
      blBitmapPressed = false;
      blPartialPressed = false;
      base.OnMouseUp(e);

      // if mouse over our title bar (parent) then put the focus on the parent
		//  allows to release the edit box from being active
      // this allows the menu button to allow menu to be shown
      if (WindowsCE.Win32.Windows.GetActiveWindow() == WindowsCE.Win32.Windows.GetHWnd(Parent))
         Parent.Focus();

      Invalidate();
   }

   /// <summary>
   /// Vibrates only when blVibrate is on and an area was pressed; PictureButtonList overrides this
   /// to drop the blVibrate check.
   /// </summary>
   protected virtual bool OnClickVibrateEnable()
   {
      if (blVibrate) {
         if (blBitmapPressed || blPartialPressed)
            return true;
      }
      return false;
   }

   protected virtual bool OnAutoClickVibrateEnable()
   {
      if (blVibrate) {
         if (blBitmapPressed || blPartialPressed)
            return true;
      }
      return false;
   }

   /// <summary>
   /// Sends the click to PBPartialClick or to the standard Click event, depending on which area was
   /// pressed. A press outside both areas produces no click at all.
   /// </summary>
   protected override void OnClick(EventArgs e)
   {
      if (blLockClickTrigger)
         return;

      if (blPartialPressed) {
         if (OnClickVibrateEnable()) {
            Vibration.Vibration.TriggerVibrate();  // Click
         }
         PartialClickEvent(this, e);
      } else if (blBitmapPressed) {
         if (OnClickVibrateEnable()) {
            Vibration.Vibration.TriggerVibrate();  // Click
         }
         base.OnClick(e);
      }
   }

   /// <summary>
   /// Draws in this order: sprite, selected overlay, badge, corner text, partial image. It then
   /// sets the clip, which affects only what a subclass override draws after calling this.
   /// </summary>
   protected virtual void PaintArea(Graphics g)
   {
      if (bmImage != null) {
         // The pressed half is shown only for a bitmap press; a partial press keeps the main
         // sprite in its normal look.
         if (blBitmapPressed && !blPartialPressed) {
            g.DrawImage(bmImage, this.ClientRectangle,
                        0, bmImage.Height / 2, bmImage.Width, bmImage.Height / 2,
                        GraphicsUnit.Pixel, attrTransparent);
         } else {
            g.DrawImage(bmImage, this.ClientRectangle,
                        0, 0, bmImage.Width, bmImage.Height / 2,
                        GraphicsUnit.Pixel, attrTransparent);
         }
      }

      // The selected overlay is hidden while the bitmap is held down, so the pressed half shows
      // through.
      if ((bmSelected != null) && blSelected && !blBitmapPressed) {
         g.DrawImage(bmSelected, this.ClientRectangle,
                     0, 0, bmSelected.Width, bmSelected.Height,
                     GraphicsUnit.Pixel, attrTransparent);
      }

      // A square badge at the top right, 2*scale in from the edge, with its source row chosen by
      // enLongClickType.
      if ((bmLongClick != null) && enLongClickType != LongClickBitmapType.Nothing) {
         g.DrawImage(bmLongClick,
                     new Rectangle((int)(Width - bmLongClick.Width - 2 * ScaleFactor.Width),
                                   (int)ScaleFactor.Height, bmLongClick.Width, bmLongClick.Width),
                     0, bmLongClick.Width * (int)enLongClickType, bmLongClick.Width, bmLongClick.Width,
                     GraphicsUnit.Pixel, attrTransparent);
      }

      // Measured even when the text is empty. The box is right-aligned 3*scale from the right edge
      // and 2*scale from the top.
      SizeF sz = g.MeasureString(strRightTopText, RTFont);
      SolidBrush sbBrush = new SolidBrush(ForeColor);
      Rectangle rectRightTopText = 
        new Rectangle((int)(Width - sz.Width - 3 * ScaleFactor.Width), (int)(2 * ScaleFactor.Height), (int)sz.Width, (int)sz.Height);

      // Two fills make a rounded-looking backing. A 20x10 box at (50,2) is filled, then (49,3)
      // sized 22x8, which adds one pixel on each side except at the corners.
      if (blColorBkgLongClickTextEnabled) {
         SolidBrush sbBkg = new SolidBrush(colorBkgLongClickText);
         g.FillRectangle(sbBkg, rectRightTopText);
         g.FillRectangle(sbBkg,
                         rectRightTopText.Left - 1, rectRightTopText.Top + 1,       // rect position
                         rectRightTopText.Width + 2, rectRightTopText.Height - 2);  // new rect size
         sbBkg.Dispose();
      }

      g.DrawString(strRightTopText, RTFont, sbBrush, rectRightTopText);
      sbBrush.Dispose();

      // Partial image
      if (!blLockPartial && bmPartialImage != null) {
         if( blPartialPressed ) { 
            g.DrawImage(bmPartialImage, rectPartialBtn,
                        0, bmPartialImage.Height / 2, bmPartialImage.Width, bmPartialImage.Height / 2,
                        GraphicsUnit.Pixel, attrTransparent);
         } else {
            g.DrawImage(bmPartialImage, rectPartialBtn,
                        0, 0, bmPartialImage.Width, bmPartialImage.Height / 2,
                        GraphicsUnit.Pixel, attrTransparent);
         }
      }

      // clip out 2 bezel regions of width; the Graphics keeps its own copy of the region
      using (Region rgnClip = new Region( new Rectangle( (int)(2 * ScaleFactor.Width),
                                    (int)(1 * ScaleFactor.Height),
                                    (int)(ClientSize.Width - 4 * ScaleFactor.Width),
                                    (int)(ClientSize.Height - 2 * ScaleFactor.Width)) ))
         g.Clip = rgnClip;
   }

   /// <summary>
   /// Draws the background and PaintArea into a fresh bitmap, then copies it to the screen in one
   /// call.
   /// </summary>
   protected override void OnPaint(PaintEventArgs e)
   {
      // Create image.
      Image bmOut = new Bitmap(Width, Height);

      // Create graphics object for alpha blending.
      using (Graphics g = Graphics.FromImage(bmOut)) {
         if (bmBkg != null) {
            // The source rectangle is Bounds, so the part of bmBkg behind this button's position
            // in its parent is used.
            g.DrawImage(bmBkg, ClientRectangle, this.Bounds, GraphicsUnit.Pixel);
         } else {
            Brush brush = new SolidBrush(clrBkgColor);
            g.FillRectangle(brush, ClientRectangle);
            brush.Dispose();
         }

         PaintArea(g);
      }

      // Create smooth graphics for painting.
      e.Graphics.DrawImage(bmOut, 0, 0);

      // Cleanup.
      bmOut.Dispose();
   }
}

/// <summary>
/// A keypad key: a digit in the corner plus letter labels for the keyboard layout in
/// SmartDialer.enKeybInUse.
/// </summary>
public class PictureButtonNumPad : PictureButton
{
   /// <summary>
   /// In KEYB_AB mode, when one label is empty, switches to the larger control Font and drops the
   /// downward nudge.
   /// </summary>
   public static bool blKeybAutoScale = true;
   public static Color colorNum = Color.White;
   public static Color colorA = Color.White;
   public static Color colorB = Color.Black;
   public static Color colorBkgA = Color.White;
   public static Color colorBkgB = Color.White;
   public static bool blColorBkgAEnabled = true;
   public static bool blColorBkgBEnabled = true;
   public static bool blNumberSizeScale = false;
   /// <summary>
   /// Index 0 is the label for layout A and index 1 for layout B. Both must be non-null, because
   /// their Length is read.
   /// </summary>
   public String[] TextAB = { "", "" };
   /// <summary>
   /// -1 hides the digit.
   /// </summary>
   public int intButtonNum = -1;

   protected override void PaintArea(Graphics g)
   {
      base.PaintArea(g);

      SolidBrush brushNum = new SolidBrush(colorNum);
      SolidBrush brushA = new SolidBrush(colorA);
      SolidBrush brushB = new SolidBrush(colorB);
      SolidBrush bkgA = new SolidBrush(colorBkgA);
      SolidBrush bkgB = new SolidBrush(colorBkgB);

      if (intButtonNum != -1) {
         // Draws the digit at (5,1) in the control Font when blNumberSizeScale is set, otherwise
         // in smallFont.
         if (blNumberSizeScale)
            g.DrawString(intButtonNum.ToString(), this.Font, brushNum, 5, 1);
         else
            g.DrawString(intButtonNum.ToString(), smallFont, brushNum, 5, 1);
      }

      SizeF szA, szB;
      // KEYB_AB stacks both labels, A above B; any other mode shows one label.
      if (SmartDialer.enKeybInUse == KBDINUSE.KEYB_AB) {
         Font fontKeybAbyAB = smallFont;
         int intYposAdj = 6;
         if (blKeybAutoScale) {
            if (TextAB[0].Length == 0 || TextAB[1].Length == 0) {
               fontKeybAbyAB = this.Font;
               intYposAdj = 0;
            }
         }
         szA = g.MeasureString(TextAB[0], fontKeybAbyAB);
         szB = g.MeasureString(TextAB[1], fontKeybAbyAB);

         // Centres the two lines vertically, with intYposAdj pushing them down half of its value.
         // With height 60 and two 12-pixel lines: (6+60-24)>>1 = 21.
         int yPos = (intYposAdj + (int)(this.Height - szA.Height - szB.Height)) >> 1;
         int xPos = (int)(this.Width - szA.Width) >> 1;
         if (TextAB[0].Length > 0) {
            if (blColorBkgAEnabled) {
               g.FillRectangle(bkgA, xPos, yPos, (int)szA.Width, (int)szA.Height);
               g.FillRectangle(bkgA, xPos-1, yPos+1, (int)(szA.Width+2), (int)(szA.Height-2));
            }
            g.DrawString(TextAB[0], fontKeybAbyAB, brushA, xPos, yPos);
         }

         // B is centred on its own width and drawn one A-line height below the top of the pair.
         xPos = (int)(this.Width - szB.Width) >> 1;
         if (TextAB[1].Length > 0) {
            if (blColorBkgBEnabled) {
               g.FillRectangle(bkgB, xPos, yPos + (int)szA.Height, (int)szB.Width, (int)szB.Height);
               g.FillRectangle(bkgB, xPos-1, yPos+1 + (int)szA.Height, (int)(szB.Width+2), (int)(szB.Height-2));
            }
            g.DrawString(TextAB[1], fontKeybAbyAB, brushB, xPos, yPos + (int)szA.Height);
         }

      } else {
         string s;
         SolidBrush brush, brushBkg;
         bool blColor;

         // KEYB_A shows label A; every other mode shows label B.
         if (SmartDialer.enKeybInUse == KBDINUSE.KEYB_A) {
            s = TextAB[0];
            brush = brushA;
            brushBkg = bkgA;
            blColor = blColorBkgAEnabled;
         } else {
            s = TextAB[1];
            brush = brushB;
            brushBkg = bkgB;
            blColor = blColorBkgBEnabled;
         }

         // Labels longer than four characters are split after the fourth: "ABCDEF" becomes "ABCD"
         // and "EF", drawn from 15*scale below the top.
         if (s.Length > 4) {
            String s1, s2;
            s1 = s.Substring(0, 4);
            s2 = s.Substring(4, s.Length-4);
            szA = g.MeasureString(s1, Font);
            szB = g.MeasureString(s2, Font);

            float yPos = 15 * ScaleFactor.Height;
            float xPos1 = (ClientSize.Width - szA.Width) / 2;
            float xPos2 = (ClientSize.Width - szB.Width) / 2;

            // The backing covers the wider line, starting at the leftmost line start, with the
            // same two-fill rounding.
            if (blColor) {
               int iWidth = (int)(szA.Width > szB.Width ? szA.Width : szB.Width);
               int iLeft = (int)(xPos1 < xPos2 ? xPos1 : xPos2);
               g.FillRectangle(brushBkg, iLeft, (int)yPos, iWidth, (int)(szA.Height + szB.Height));
               g.FillRectangle(brushBkg, iLeft-1, (int)yPos+1, iWidth+2, (int)(szA.Height + szB.Height)-2);
            }

            g.DrawString(s1, Font, brush, xPos1, yPos);
            g.DrawString(s2, Font, brush, xPos2, yPos + szB.Height);
         } else {
            // Up to four characters are centred in both directions.
            szA = g.MeasureString(s, Font);
            float xPos = ((ClientSize.Width - szA.Width) / 2);
            float yPos = ((ClientSize.Height - szA.Height) / 2);

            if (blColor) {
               g.FillRectangle(brushBkg, (int)xPos, (int)yPos, (int)(szA.Width), (int)szA.Height);
               g.FillRectangle(brushBkg, (int)xPos - 1, (int)yPos + 1, (int)(szA.Width) + 2, (int)szA.Height - 2);
            }

            g.DrawString(s, Font, brush, xPos, yPos);
         }
      }

      // Disposes the five brushes created at the top of this method.
      brushNum.Dispose();
      bkgA.Dispose();
      bkgB.Dispose();
      brushA.Dispose();
      brushB.Dispose();
   }

}

/// <summary>
/// Adds a call-type icon centred on the button, drawn only when both bmImage and bmCLType are set.
/// </summary>
public class PictureButtonCLog : PictureButton
{
   /// <summary>
   /// A strip of square icons indexed by CallType value. It is a separate static field from
   /// PictureButtonCLList.bmCLType.
   /// </summary>
   public static Image bmCLType = null;
   CallType enCallType = CallType.All;
   public CallType callType
   {
      get
      {
         return enCallType;
      }
      set
      {
         enCallType = value;
         Invalidate();
      }
   }

   protected override void PaintArea(Graphics g)
   {
      base.PaintArea(g);

      if (bmImage != null && bmCLType != null) {
         // A scaled square centred on the button. Its source row starts at Width*(int)enCallType;
         // a 20-pixel strip and a type whose value is 2 read from y = 40.
         g.DrawImage(bmCLType,
                     new Rectangle((int)(Width - bmCLType.Width * ScaleFactor.Width) >> 1,
                                   (int)(Height - bmCLType.Width * ScaleFactor.Height) >> 1,
                                   (int)(bmCLType.Width * ScaleFactor.Width), (int)(bmCLType.Width * ScaleFactor.Height)),
                     0, bmCLType.Width * (int)enCallType, bmCLType.Width, bmCLType.Width,
                     GraphicsUnit.Pixel, attrTransparent);
      }
   }
}

/// <summary>
/// Shows one call log entry: start time at top left, name or number in the middle, an info line at
/// bottom right, and the number at bottom left when a name exists.
/// </summary>
public class PictureButtonCLList : PictureButton
{
   public static Image bmCLType = null;
   public static Color SmallFontTextColor = Color.Black;
   public static Color colorActiveText = Color.Black;
   /// <summary>
   /// Wraps a private field declared below; it is distinct from PictureButtonNumPad.intButtonNum.
   /// </summary>
   public int ButtonNumber
   {
      get
      {
         return intButtonNum;
      }
      set
      {
         intButtonNum = value;
      }
   }
   /// <summary>
   /// These two getters read CallData directly, so ItemData must be set first or they throw
   /// NullReferenceException.
   /// </summary>
   public string DialString
   {
      get
      {
         return CallData.Number;
      }
   }
   public string ContactName
   {
      get
      {
         return CallData.Name;
      }
   }
   protected OpenNETCF.Phone.CallLogEntry CallData=null;
   /// <summary>
   /// Measured in 100-nanosecond ticks, as the division in PaintArea shows; it appears as whole
   /// minutes only when positive.
   /// </summary>
   public long lngCallLenght = 0;
   private int intButtonNum = 0;

   public CallLogEntry ItemData
   {
      set
      {
         CallData = value;
         Invalidate();
      }
   }

   protected override void PaintArea(Graphics g)
   {
      base.PaintArea(g);

      // Without an entry, only the base sprite is shown.
      if (CallData == null)
         return;

      Brush brushMainText, brushTimeText;
      if (blSelected)
         brushMainText = new SolidBrush(colorActiveText);
      else
         brushMainText = new SolidBrush(ForeColor);
      brushTimeText = new SolidBrush(SmallFontTextColor);

      // Shows the time as H:mm; the day, month and year are appended when the call was not today.
      StringBuilder strTime = new StringBuilder(CallData.StartTime.ToString("H:mm"));
      if (CallData.StartTime.Date != DateTime.Now.Date)
         strTime.Append(CallData.StartTime.ToString(", dd/MM/yy"));
      String strStart = strTime.ToString();
      g.DrawString(strStart, smallFont, brushTimeText,
                   (int)(25 * ScaleFactor.Width), (int)(2 * ScaleFactor.Height));

      // The phone's log gives no name (null) for an unknown caller.
      string strDisplay = CallData.Name ?? "";
      // With a name, the info line starts with NameType. Without a name, calls other than missed
      // ones get a resource prefix, and the main text becomes the number or, if that is empty,
      // another resource string.
      StringBuilder strInfo = new StringBuilder();
      if (strDisplay.Length > 0) {
         strInfo.Append(CallData.NameType);
         strInfo.Append(" ");
      } else {
         if (CallData.CallType != CallType.Missed)
            strInfo.Append(SDialer.Properties.Resources.String10);
         if (CallData.Number.Length > 0)
            strDisplay = CallData.Number;
         else
            strDisplay = SDialer.Properties.Resources.String12;
      }

      if (CallData.CallType != CallType.Missed) {
         // The tick difference wrapped in a DateTime is formatted as minutes and seconds with a
         // literal s: 95 seconds becomes "1:35s".
         strInfo.Append(new DateTime(CallData.EndTime.Ticks - CallData.StartTime.Ticks).ToString(@"m:ss\s"));
         if (lngCallLenght > 0) {
            // Integer division truncates: 1,800,000,000 ticks is 180 s, shown as "3m", and 90 s is
            // shown as "1m". In the "0m" format, m is a literal character.
            long lngMinutes = lngCallLenght / (10000000 * 60); // 10M ticks = 1s 
            strInfo.Append("/");
            strInfo.Append(lngMinutes.ToString("0m"));
         }
      }

      string s = strInfo.ToString();
      SizeF sz = g.MeasureString(s, smallFont);
      // Bottom-right anchor for the info line, 8*scale from the right and 2*scale from the bottom.
      Point ptStart = new Point((int)(Width - sz.Width - (8 * ScaleFactor.Width)),
                                (int)(Height - sz.Height - (2 * ScaleFactor.Height)));
      g.DrawString(s, smallFont, brushTimeText, ptStart.X, ptStart.Y);

      // The number fills the space left of the info line and is clipped 3*scale before it.
      if ((CallData.Name ?? "").Length > 0) {
         g.DrawString(CallData.Number, smallFont, brushTimeText,
                      new Rectangle((int)(2 * ScaleFactor.Width), ptStart.Y,
                                    (int)(ptStart.X - (3 * ScaleFactor.Width)), (int)sz.Height));
      }

      // The icon is drawn at the left edge, vertically centred, with its row chosen by
      // CallData.CallType.
      if (bmCLType != null)
         g.DrawImage(bmCLType,
                     new Rectangle(0, (int)(this.Size.Height - bmCLType.Width * ScaleFactor.Width) >> 1,
                                   (int)(bmCLType.Width * ScaleFactor.Width), (int)(bmCLType.Width * ScaleFactor.Height)),
                     0, bmCLType.Width * (int)CallData.CallType, bmCLType.Width, bmCLType.Width,
                     GraphicsUnit.Pixel, attrTransparent);

      // Measured so the main text can be centred vertically.
      sz = g.MeasureString(strDisplay, this.Font);
      // The main text starts right of the call-type icon column, or at the left edge without
      // the icons.
      g.DrawString(strDisplay, Font, brushMainText, (bmCLType == null) ? 0 : (int)(bmCLType.Width * ScaleFactor.Width),
                  (int)(this.Size.Height - sz.Height) >> 1);
      brushMainText.Dispose();
      brushTimeText.Dispose();
   }
}

/// <summary>
/// A contact row showing Name1 and Name2 with the matched part underlined, plus a company line with
/// the bmWork icon. Names too wide for the button slide left on a shared timer.
/// </summary>
public class PictureButtonList : PictureButton
{
   /// <summary>
   /// Static: switches scrolling on or off for every list button at once and restarts the scroll
   /// position.
   /// </summary>
   public static bool AutoscrollLongNames
   {
      get
      {
         return HScrollTimer.Enabled;
      }
      set
      {
         HScrollTimer.Enabled = value;
         intTicCount = 0;
      }
   }
   public int intButtonNum = 0;

   /// <summary>
   /// intTicCount is static, so setting any button's text restarts scrolling on all of them.
   /// </summary>
   public string Name1
   {
      set
      {
         strName1 = value;
         intTicCount = 0;
      }
   }
   public string Name2
   {
      set
      {
         strName2 = value;
         intTicCount = 0;
      }
   }
   public string CName
   {
      set
      {
         strCompany = value;
         intTicCount = 0;
      }
   }

   string strName1 = "";
   string strName2 = "";
   string strCompany = "";
   /// <summary>
   /// One timer shared by all instances. Each button adds its own Tick handler, so with N buttons
   /// one 300 ms tick raises intTicCount by N.
   /// </summary>
   static Timer HScrollTimer = new Timer();
   static uint intTicCount = 0;
   /// <summary>
   /// The start index of the underline in each string, or -1 for none. The shared
   /// intUnderlineLength must keep index plus length inside the string, or Substring throws
   /// ArgumentOutOfRangeException.
   /// </summary>
   public int intName1Underline = -1;
   public int intName2Underline = -1;
   public int intCompanyUnderline = -1;
   public int intUnderlineLength = 0;
   /// <summary>
   /// Must be set before painting any button with company text, because its size is read without a
   /// null check.
   /// </summary>
   public static Image bmWork = null;

   public static Color colorUnredline = Color.LightGray;
   public static Color colorActiveText = Color.Black;
   public static int intUnderlineHeight = 2;

   /// <summary>
   /// Every new instance resets the interval and enables the shared timer.
   /// </summary>
   public PictureButtonList()
   {
      HScrollTimer.Interval = 300;
      HScrollTimer.Tick += new System.EventHandler(HScrollTimer_Tick);
      HScrollTimer.Enabled = true;
   }

   /// <summary>
   /// HScrollTimer is shared, so only this button's handler is taken off it.
   /// </summary>
   protected override void Dispose(bool disposing)
   {
      HScrollTimer.Tick -= new System.EventHandler(HScrollTimer_Tick);
      base.Dispose(disposing);
   }

   void HScrollTimer_Tick(object sender, EventArgs e)
   {
      intTicCount++;
      this.Invalidate();
   }

   /// <summary>
   /// Hides the button and empties its text and underlines; the shared scroll count is left as it
   /// is.
   /// </summary>
   public void Clear()
   {
      strName1 = "";
      strName2 = "";
      strCompany = "";
      intName1Underline = -1;
      intName2Underline = -1;
      intCompanyUnderline = -1;
      intUnderlineLength = 0;
      Visible = false;
   }

   /// <summary>
   /// Vibrates on any press, without the blVibrate check the base class applies.
   /// </summary>
   protected override bool OnClickVibrateEnable()
   {
      if (blBitmapPressed || blPartialPressed)
         return true;
      return false;
   }

   /// <summary>
   /// A partial long press always vibrates; a bitmap long press vibrates only under the base rule.
   /// </summary>
   protected override bool OnAutoClickVibrateEnable()
   {
      if (blPartialPressed)
         return true;
      return base.OnAutoClickVibrateEnable();
   }

   protected override void PaintArea(Graphics g)
   {
      base.PaintArea(g);

      SizeF szName1 = g.MeasureString(strName1, this.Font);
      SizeF szName2 = g.MeasureString(strName2, this.Font);
      SizeF szCompany = g.MeasureString(strCompany, this.Font);

      // The separator is used only when both names have a measured width.
      string strSeparator = (szName1.Width > 0 && szName2.Width > 0) ? ", " : "";
      float floatSparatorSzWidth = g.MeasureString(strSeparator, this.Font).Width;

      float yPos = 0f;
      float xPos = 0f;
      int intXScroll=0, intWidthScroll=0;
      int intUnderlineHeight1 = (int)(intUnderlineHeight * ScaleFactor.Height);

      Brush brushText, brushUnderline;
      if (blSelected)
         brushText = new SolidBrush(colorActiveText);
      else
         brushText = new SolidBrush(ForeColor);
      brushUnderline = new SolidBrush(PictureButtonList.colorUnredline);

      // One-line mode is used when both names and the separator fit with a 4*scale margin.
      if ((szName1.Width + szName2.Width + floatSparatorSzWidth + 4 * ScaleFactor.Width) < ClientSize.Width) {
         if (szName1.Height > szName2.Height)
            yPos = (ClientSize.Height - szName1.Height - szCompany.Height) / 2;
         else
            yPos = (ClientSize.Height - szName2.Height - szCompany.Height) / 2;

         // The pair is centred as a block and kept at least 2*scale from the left edge.
         xPos = (ClientSize.Width - szName1.Width - szName2.Width - floatSparatorSzWidth) / 2;
         if (xPos < 2 * ScaleFactor.Width)
            xPos = 2 * ScaleFactor.Width;

         // Name1 underline
         if (intName1Underline != -1) {
            // The underline starts at the width of the text before the match and is as wide as the
            // matched substring. It sits at the bottom of the line: with a 14-pixel line at y = 10
            // and height 2, it covers y = 22 to 23.
            g.FillRectangle(brushUnderline,
                            (int)xPos + (int)g.MeasureString(strName1.Substring(0, intName1Underline), this.Font).Width,
                            (int)(yPos + szName1.Height - intUnderlineHeight1),
                            (int)g.MeasureString(strName1.Substring(intName1Underline, intUnderlineLength), this.Font).Width,
                            intUnderlineHeight1);
         }

         // Name1
         g.DrawString(strName1, this.Font, brushText, xPos, yPos);

         // Seperator
         g.DrawString(strSeparator, this.Font, brushText, xPos + szName1.Width, yPos);

         // Name2 underline
         if (intName2Underline != -1) {
            g.FillRectangle(brushUnderline,
                            (int)(xPos + szName1.Width + floatSparatorSzWidth) + (int)g.MeasureString(strName2.Substring(0, intName2Underline), this.Font).Width,
                            (int)(yPos + szName2.Height - intUnderlineHeight1),
                            (int)g.MeasureString(strName2.Substring(intName2Underline, intUnderlineLength), this.Font).Width,
                            intUnderlineHeight1);
         }

         // Name2
         g.DrawString(strName2, this.Font, brushText, xPos + szName1.Width + floatSparatorSzWidth, yPos);

         // newline
         if (szName1.Height > szName2.Height)
            yPos += szName1.Height;
         else
            yPos += szName2.Height;
      } else {
         // Name1
         yPos = (ClientSize.Height - szName1.Height - szName2.Height - szCompany.Height) / 2;
         // Two-line mode: each name is centred on its own line and scrolled on its own when wider
         // than the client area.
         xPos = (ClientSize.Width - szName1.Width) / 2;
         if (xPos < 2 * ScaleFactor.Width)
            xPos = 2 * ScaleFactor.Width;

         intXScroll = 0;
         // intXScroll cycles from 0 to overflow + 15*scale - 1 as ticks pass, so the text slides
         // left, runs past its end, then jumps back. A 150-pixel name in a 100-pixel button has
         // overflow 50, modulus 65, and at tick 70 a shift of 5.
         intWidthScroll = (int)(szName1.Width - ClientSize.Width);
         if (intWidthScroll > 0)
            intXScroll = (int)(intTicCount % (uint)(intWidthScroll + 15 * ScaleFactor.Width));

         // Name1 underline
         if (intName1Underline != -1)
         {
            g.FillRectangle(brushUnderline,
                            (int)xPos + (int)g.MeasureString(strName1.Substring(0, intName1Underline), this.Font).Width - intXScroll,
                            (int)(yPos + szName1.Height - intUnderlineHeight1),
                            (int)g.MeasureString(strName1.Substring(intName1Underline, intUnderlineLength), this.Font).Width,
                            intUnderlineHeight1);
         }

         // Name1
         g.DrawString(strName1, this.Font, brushText, xPos - intXScroll, yPos);

         // Seperator
         if(strSeparator.Length > 0)
            g.DrawString(strSeparator, this.Font, brushText, xPos + szName1.Width - intXScroll, yPos);

         // newline
         yPos += szName1.Height;

         // Name2
         xPos = (ClientSize.Width - szName2.Width) / 2;
         if (xPos < 2 * ScaleFactor.Width)
            xPos = 2 * ScaleFactor.Width;

         intXScroll = 0;
         // Name2 gets its own overflow and scroll offset from the same tick count.
         intWidthScroll = (int)(szName2.Width - ClientSize.Width);
         if (intWidthScroll > 0)
            intXScroll = (int)(intTicCount % (uint)(intWidthScroll + 15 * ScaleFactor.Width));

         // Name2 underline
         if (intName2Underline != -1)
         {
            g.FillRectangle(brushUnderline,
                            (int)xPos + (int)g.MeasureString(strName2.Substring(0, intName2Underline), this.Font).Width - intXScroll,
                            (int)(yPos + szName2.Height - intUnderlineHeight1),
                            (int)g.MeasureString(strName2.Substring(intName2Underline, intUnderlineLength), this.Font).Width,
                            intUnderlineHeight1);
         }

         // Name2
         g.DrawString(strName2, this.Font, brushText, xPos - intXScroll, yPos);

         // newline
         yPos += szName2.Height;
      }

      // Company name
      if (szCompany.Width > 0) {
         // The left margin keeps room for the bmWork icon, which is drawn just left of the text
         // and scrolls with it.
         xPos = (ClientSize.Width - szCompany.Width) / 2;
         if (xPos < (bmWork.Width + 2) * ScaleFactor.Width)
            xPos = ( bmWork.Width + 2) * ScaleFactor.Width;

         intXScroll = 0;
         // The overflow includes the icon width, so the icon and text scroll as one unit.
         intWidthScroll = (int)(szCompany.Width + bmWork.Width - ClientSize.Width);
         if (intWidthScroll > 0)
            intXScroll = (int)(intTicCount % (uint)(intWidthScroll + 15 * ScaleFactor.Width));

         g.DrawImage(bmWork,
                     new Rectangle((int)(xPos - bmWork.Width * ScaleFactor.Width - intXScroll), (int)(yPos + 1 * ScaleFactor.Height),
                                   (int)(bmWork.Width * ScaleFactor.Width), (int)(bmWork.Height * ScaleFactor.Height)),
                     0, 0, bmWork.Width, bmWork.Height,
                     GraphicsUnit.Pixel, attrTransparent);

         // Company underline
         if (intCompanyUnderline != -1) {
            g.FillRectangle(brushUnderline,
                            (int)xPos + (int)g.MeasureString(strCompany.Substring(0, intCompanyUnderline), this.Font).Width - intXScroll,
                            (int)(yPos + szCompany.Height - intUnderlineHeight1),
                            (int)g.MeasureString(strCompany.Substring(intCompanyUnderline, intUnderlineLength), this.Font).Width,
                            intUnderlineHeight1);
         }

         // Company
         g.DrawString(strCompany, this.Font, brushText, xPos - intXScroll, yPos);
      }
      // Disposes the two brushes created in this method.
      brushText.Dispose();
      brushUnderline.Dispose();
   }
}
}
