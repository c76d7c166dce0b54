/*
 * Paints one call-log entry as a row: a call-type icon at the left, the name or number centered
 * vertically beside it, the start time near the top-left in the small font, and a details line at
 * the bottom-right. The entry is set through ItemData, which repaints; without one, only the base
 * button is drawn.
 */
namespace SDialer
{
	using System;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using OpenNETCF.Phone;

	public class PictureButtonCLList : PictureButton
	{
		public static Image bmCLType = null;											// 4/1 типов звонков

		public static Color SmallFontTextColor = Color.Black;

		protected CallLogEntry CallData = null;

		public long lngCallLenght = 0;
		private int intButtonNum = 0;

		public int ButtonNumber
		{
			get
			{
				return this.intButtonNum;
			}
			set
			{
				this.intButtonNum = value;
			}
		}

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

		public CallLogEntry ItemData
		{
			set
			{
				CallData = value;
				Invalidate();
			}
		}

		protected override void PaintArea(Graphics e)
		{
			// The base image is drawn before the clip is set, so only this row's own text and icon
			// are kept 2 scaled pixels inside each side.
			base.PaintArea(e);
			
			// The Graphics keeps its own copy of the region.
			using (Region rgnClip = new Region(new Rectangle((int)(2*ScaleFactor.Width), 0, (int)(Width - 4*ScaleFactor.Width), ClientSize.Height)))
				e.Clip = rgnClip;

			if (CallData == null)
				return;

			Brush bClText = new SolidBrush(ForeColor);
			Brush bSmallFont = new SolidBrush(SmallFontTextColor);

			StringBuilder sTmp = new StringBuilder(CallData.StartTime.ToString("H:mm"));
			// The date is appended only for calls not made today, so a call today at 9:05 reads
			// just "9:05".
			if (CallData.StartTime.Date != DateTime.Now.Date)
				sTmp.Append(CallData.StartTime.ToString(", dd/MM/yy"));
			string sFirstRow = sTmp.ToString();

			e.DrawString(sFirstRow, smallFont, bSmallFont, (int)(25*ScaleFactor.Width), (int)(2*ScaleFactor.Height));

			// The phone's log gives no name (null) for an unknown caller.
			string strCName = CallData.Name ?? "";
			StringBuilder sbSTmp = new StringBuilder();

			// With a known name, the details line starts with the number and NameType; otherwise
			// the number becomes the main text and, except for missed calls, String20 heads the
			// details.
			if (strCName.Length > 0)
			{
				sbSTmp.Append(CallData.Number);
				sbSTmp.Append(CallData.NameType);
				sbSTmp.Append(" ");
			}
			else
			{
				if (CallData.CallType != CallType.Missed)
					sbSTmp.Append(Properties.Resources.String20);

				strCName = CallData.Number;
			}

			if (CallData.CallType != CallType.Missed)
			{
				// The duration is end minus start formatted as a DateTime, so 95 seconds reads
				// "1:35s".
				sbSTmp.Append(new DateTime(CallData.EndTime.Ticks - CallData.StartTime.Ticks).ToString("m:ss\\s"));
				if (lngCallLenght > 0)
				{
					// Dividing by 600,000,000 (ticks per minute) gives whole minutes, e.g.
					// 900,000,000 appends "/1m".
					long lngCRint = (lngCallLenght/(10000000L*60));
					sbSTmp.Append("/");
					sbSTmp.Append(lngCRint.ToString("0m"));
				}
			}

			string sSecondRow = sbSTmp.ToString();
			SizeF szFont = e.MeasureString(sSecondRow, smallFont);

			e.DrawString(sSecondRow, smallFont, bSmallFont, Width - szFont.Width - 8*ScaleFactor.Width, Height - szFont.Height - 4*ScaleFactor.Height);

			Graphics gTemp = e;

			// bmCLType is a strip of square icons indexed by CallType, drawn scaled and vertically
			// centered at the left edge.
			if (bmCLType != null)
				gTemp.DrawImage(bmCLType, new Rectangle(0, (int)(this.Size.Height-bmCLType.Width*ScaleFactor.Width)>>1, (int)(bmCLType.Width*ScaleFactor.Width), (int)(bmCLType.Width*ScaleFactor.Height)), 
					0, bmCLType.Width*(int)CallData.CallType, bmCLType.Width, bmCLType.Width, GraphicsUnit.Pixel, attrTransparent );

			szFont = e.MeasureString(strCName, Font);
			// Without the icons the name starts at the left edge.
			e.DrawString(strCName, Font, bClText, (bmCLType == null) ? 0 : (int)(bmCLType.Width * ScaleFactor.Width), (int)(this.Size.Height - szFont.Height) >> 1);
			bClText.Dispose();
			bSmallFont.Dispose();
		}
	}
}
