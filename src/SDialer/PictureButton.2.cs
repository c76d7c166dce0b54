/*
 * A custom-drawn button with a pressed look, an optional secondary hit area, and hold-to-repeat or
 * long-press events. Mouse down hit-tests the secondary rectangle first and then the top half of
 * the main image, and starts the timer when a hold could matter. From the third tick on, the timer
 * raises the auto-click events and blocks the normal click. Painting goes through the virtual
 * PaintArea into an off-screen bitmap that OnPaint copies to the screen, so subclasses call the
 * base first and draw on top.
 */
namespace SDialer
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using Vibration;

	public class PictureButton : Control
	{
		public delegate void EventHandler(object sender, EventArgs e);
		public event EventHandler AutoClick;
		public event EventHandler PBPartialAutoClick;
		public event EventHandler PBPartialClick;

		public static bool blProgramInitialized = false;

		public Image bmImage = null;													// 3/2 основного и выделенного
		public Image bmPartialImage = null;												// 3/2 дополнительного
		public static Image bmSelected = null;											// 1/2 выделения
		public static Image bmLongClick = null;											// 6/1 доп. изображений

		protected static ImageAttributes attrTransparent = new ImageAttributes();

		/// <summary>
		/// Nothing is -1 so the other members run 0 to 5 and serve as row indices into the
		/// bmLongClick strip.
		/// </summary>
		public enum LongClickBitmapType { Settings, Cprog, SMSType1, NewContactType1, SMSType2, NewContactType2, Nothing = -1 };
		private LongClickBitmapType enLongClickType;

		private Timer scrollTimer;
		private int intTimerWaitCounter;

		public Rectangle rectPartialBtn;

		public bool blSelected = false;
		public bool blLockPartial = false;
		
		/// <summary>
		/// Set once a hold reaches the auto-click stage so that OnClick raises nothing for the same
		/// press; cleared on mouse up.
		/// </summary>
		protected bool blLockClickTrigger = false;

		public bool blAutoClick = false;

		protected string strRightTopText = "";
		protected bool blBitmapPressed = false;											// кнопка нажата
		protected bool blPartialPressed = false;										// доп. кнопка нажата

		protected Font RTFont;															// шрифт в правом верхнем углу
		protected SizeF ScaleFactor;
		protected Font smallFont;

		public LongClickBitmapType LongClickType
		{
			set
			{
				enLongClickType = value;
				Invalidate();
			}
		}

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

		public Font RightTopFont
		{
			set
			{
				// The previous font is disposed before the new one is stored, so the control owns
				// the font it is given.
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

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			scrollTimer.Dispose();
			RTFont.Dispose();
			smallFont.Dispose();
		}

		public void SetText(string s)
		{
			Text = s;
			Invalidate();
		}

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

		private void scrollTimer_Tick(object sender, EventArgs e)
		{
			// Ticks 1 and 2 only count, so a hold must outlast two timer intervals; the third tick
			// vibrates once if the press still qualifies.
			intTimerWaitCounter++;

			if (intTimerWaitCounter < 3)
				return;

			if (intTimerWaitCounter == 3)
			{
				if (OnAutoClickVibrateEnable())
					Vibration.TriggerVibrate();
			}

			blLockClickTrigger = true;

			// A held secondary area keeps the timer running and raises PBPartialAutoClick on every
			// later tick, while a held main area fires AutoClick once, stops the timer and drops
			// the pressed look.
			if (blPartialPressed)
			{
				PartialAutoClickEvent(this, e);
			}
			else if (blBitmapPressed)
			{
				scrollTimer.Enabled = false;
				blBitmapPressed = false;
				Invalidate();
				AutoClickEvent(this, e);
			} 
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			blBitmapPressed = false;
			blPartialPressed = false;
			
			intTimerWaitCounter = 0;

			if (rectPartialBtn.Contains(e.X, e.Y) && !blLockPartial)
			{
				blPartialPressed = true;
			}
			else if (bmImage != null)
			{
				// Only the upper half of the image is a hit target, measured in the image's own
				// pixels from the control's top-left corner, not at the stretched size it is
				// drawn.
				Rectangle rectTmp = new Rectangle(0, 0, bmImage.Width, bmImage.Height >> 1);
				if (rectTmp.Contains(e.X, e.Y))
					blBitmapPressed = true;
			}
			Invalidate();
			
			// Any secondary press starts the timer; a main press starts it only if a hold can do
			// something: a long-click icon, top-right text, or blAutoClick.
			if (blPartialPressed || (blBitmapPressed && (enLongClickType != LongClickBitmapType.Nothing || strRightTopText.Length > 0 || blAutoClick)) )
				scrollTimer.Enabled = true;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			blLockClickTrigger = false;

			scrollTimer.Enabled = false;
			blBitmapPressed = false;
			blPartialPressed = false;

			base.OnMouseUp(e);
			Invalidate();
		}
		
		protected virtual bool OnClickVibrateEnable()
		{
			if (blBitmapPressed || blPartialPressed)
				return true;

			return false;
		}

		protected virtual bool OnAutoClickVibrateEnable()
		{
			if (blBitmapPressed || blPartialPressed)
				return true;

			return false;
		}

		protected override void OnClick(EventArgs e)
		{
			// Once an auto-click has fired during this press, the ordinary click is swallowed.
			if (blLockClickTrigger)
				return;
		
			if (blPartialPressed)
			{
				if (OnClickVibrateEnable())
					Vibration.TriggerVibrate();

				PartialClickEvent(this, e);
			}
			else if (blBitmapPressed)
			{
				if (OnClickVibrateEnable())
					Vibration.TriggerVibrate();

				base.OnClick(e);
			}
		}

		protected virtual void PaintArea(Graphics g)
		{
			GraphicsUnit gpuPixel = GraphicsUnit.Pixel;

			if (bmImage != null)
			{
				// The image holds two stacked states: the top half is drawn normally and the
				// bottom half while only the main area is pressed, either way stretched to the
				// whole control.
				if (blBitmapPressed && !blPartialPressed)
					g.DrawImage(bmImage, ClientRectangle, new Rectangle(0, bmImage.Height >> 1, bmImage.Width, bmImage.Height >> 1), gpuPixel);
				else
					g.DrawImage(bmImage, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, bmImage.Width, bmImage.Height >> 1), gpuPixel);
			}

			if ( (bmSelected != null) && blSelected && !blBitmapPressed )
				g.DrawImage(bmSelected, new Rectangle(0, 0, (int)(bmSelected.Width * ScaleFactor.Width), (int)(bmSelected.Height * ScaleFactor.Height)), 
					0, 0, bmSelected.Width, bmSelected.Height, gpuPixel, attrTransparent);

			// bmLongClick is a vertical strip of square icons as tall as the strip is wide; the
			// enum value picks the row, e.g. width 16 and SMSType1 (2) start at y 32. It is drawn
			// unscaled in the top-right corner.
			if ( (bmLongClick != null) && (enLongClickType != LongClickBitmapType.Nothing) )
			{
				g.DrawImage(bmLongClick, new Rectangle(Width - bmLongClick.Width, 0, bmLongClick.Width, bmLongClick.Width),
					0, bmLongClick.Width * (int)enLongClickType, bmLongClick.Width, bmLongClick.Width, gpuPixel, attrTransparent);
			}

			SizeF szFont = g.MeasureString(strRightTopText, RTFont);
			Brush brTemp = new SolidBrush(ForeColor);

			g.DrawString(strRightTopText, RTFont, brTemp, Width - szFont.Width - 5, 1);
			brTemp.Dispose();

			// The secondary image uses the same top/bottom half layout, pressed by
			// blPartialPressed, and is hidden while blLockPartial is set.
			if (!blLockPartial && (bmPartialImage != null) )
			{
				if (blPartialPressed)
					g.DrawImage(bmPartialImage, rectPartialBtn, 0, bmPartialImage.Height >> 1, bmPartialImage.Width, bmPartialImage.Height >> 1, gpuPixel, attrTransparent);
				else
					g.DrawImage(bmPartialImage, rectPartialBtn, 0, 0, bmPartialImage.Width, bmPartialImage.Height >> 1, gpuPixel, attrTransparent);
			}
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Everything is drawn into a full-size temporary bitmap first, so the screen receives
			// the finished image in one DrawImage call.
			Image bmTemp = new Bitmap(Bounds.Width, Bounds.Height);

			Graphics g = Graphics.FromImage(bmTemp);

			PaintArea(g); 

			g.Dispose();
			e.Graphics.DrawImage(bmTemp, 0, 0);
			bmTemp.Dispose();
		}
	}
}
