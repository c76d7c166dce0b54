/*
 * Paints a contact row of up to two names and a company, drawing a bar in colorUnredline under a
 * marked substring of each and sliding text left when it is wider than the row. One static 300 ms
 * timer drives the sliding: each row subscribes in its constructor and bumps the shared
 * intTicCount, and setting any text resets that count so scrolling starts over. The names share
 * one line when they fit and stack otherwise, and the company comes last with the bmWork icon on
 * its left.
 */
namespace SDialer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class PictureButtonList : PictureButton
	{
		public static Image	bmWork = null;								// 1/2 работы
		public static Color colorUnredline = Color.LightGray;
		public static int intUnderlineHeight = 2;
		
		private static System.Windows.Forms.Timer HScrollTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Shared by all rows and incremented once per subscribed row on each tick, so scrolling
		/// speeds up as more rows exist.
		/// </summary>
		private static uint intTicCount = 0;
		
		public int intButtonNum = 0;

		private string strName1 = "";
		private string strName2 = "";
		private string strCompany = "";

		/// <summary>
		/// Start index of the marked substring in each text, or -1 for none; index plus
		/// intUnderlineLength must stay within the string, or Substring throws.
		/// </summary>
		public int intName1Underline = -1;
		public int intName2Underline = -1;
		public int intCompanyUnderline = -1;

		public int intUnderlineLength = 0;

		public string Name1
		{
			set { strName1 = value; intTicCount = 0; }
		}
		
		public string Name2
		{
			set { strName2 = value; intTicCount = 0; }
		}
		
		public string CName
		{
			set { strCompany = value; intTicCount = 0; }
		}

		public PictureButtonList()
		{
			HScrollTimer.Interval = 300;
			HScrollTimer.Tick += new System.EventHandler(HScrollTimer_Tick);
			HScrollTimer.Enabled = true;
		}

		/// <summary>
		/// HScrollTimer is shared, so only this row's handler is taken off it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			HScrollTimer.Tick -= new System.EventHandler(HScrollTimer_Tick);
			base.Dispose(disposing);
		}	

		private void HScrollTimer_Tick(object sender, EventArgs e)
		{
			intTicCount ++;
			Invalidate();
		}

		/// <summary>
		/// Hides the row without disposing it, so it stays subscribed to the shared timer.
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
		/// Holding the main area still auto-clicks, but only the secondary area vibrates at the
		/// third tick.
		/// </summary>
		protected override bool OnAutoClickVibrateEnable()
		{
			if (blPartialPressed)
				return true;

			return false;
		}

		protected override void PaintArea(Graphics e)
		{
			base.PaintArea(e);

			// The Graphics keeps its own copy of the region.
			using (Region rgnClip = new Region(new Rectangle(2, 0, ClientSize.Width - 4, ClientSize.Height)))
				e.Clip = rgnClip;
			GraphicsUnit gpuPixel = GraphicsUnit.Pixel;

			SizeF szFont1 = e.MeasureString(strName1, Font);
			SizeF szFont2 = e.MeasureString(strName2, Font);
			SizeF szFontC = e.MeasureString(strCompany, Font);

			Brush scbA = new SolidBrush(ForeColor);
			Brush scbUnderline = new SolidBrush(colorUnredline);

			// The ", " separator is drawn only when both names are non-empty.
			string strPad = (szFont1.Width > 0 && szFont2.Width > 0) ? ", " : "";	
			float fltPadLenght = e.MeasureString(strPad, Font).Width;

			float fltSPos = 0;
			float fltHPos = 0;
			int intStringOffset = 0;
			int blalwaysoffsetlen = 0;
	
			// Single-line case: both names, the separator and 4 pixels of margin fit, e.g. 40 + 50
			// + 8 + 4 = 102 in a row 110 wide.
			if (szFont1.Width + szFont2.Width + fltPadLenght + 4 < ClientSize.Width)
			{
				// The name line and the company line are centered together vertically, using the
				// taller of the two names.
				if (szFont1.Height > szFont2.Height)
					fltSPos = ClientSize.Height - szFont1.Height -szFontC.Height;
				else
					fltSPos = ClientSize.Height - szFont2.Height -szFontC.Height;

				fltSPos = fltSPos / 2;
				fltHPos = (ClientSize.Width - szFont1.Width - szFont2.Width -fltPadLenght) / 2;
				
				if (fltHPos < 2)
					fltHPos = 2;

				// The bar starts after the measured width of the text before the match, spans the
				// measured match, and sits intUnderlineHeight pixels tall at the bottom of the
				// text line.
				if (intName1Underline != -1)
				{
					e.FillRectangle(scbUnderline, (int)fltHPos + (int)(e.MeasureString(strName1.Substring(0, intName1Underline), Font)).Width, 
						(int)(fltSPos + szFont1.Height - intUnderlineHeight),
						(int)e.MeasureString(strName1.Substring(intName1Underline, intUnderlineLength), Font).Width, intUnderlineHeight);
				}

				e.DrawString(strName1, Font, scbA, fltHPos, fltSPos);
				e.DrawString(strPad, Font, scbA, fltHPos + szFont1.Width, fltSPos);

				if (intName2Underline != -1)
				{
					e.FillRectangle(scbUnderline, (int)(fltHPos + szFont1.Width + fltPadLenght) + (int)(e.MeasureString(strName2.Substring(0, intName2Underline), Font)).Width, 
						(int)(fltSPos + szFont2.Height - intUnderlineHeight),
						(int)e.MeasureString(strName2.Substring(intName2Underline, intUnderlineLength), Font).Width, intUnderlineHeight);
				}

				e.DrawString(strName2, Font, scbA, fltHPos + szFont1.Width + fltPadLenght, fltSPos);

				if (szFont1.Height > szFont2.Height)
					fltSPos += szFont1.Height;
				else
					fltSPos += szFont2.Height;
			}
			else
			{
				// Two-line case: each name gets its own centered line, kept at least 2 pixels from
				// the left edge.
				fltSPos = ClientSize.Height - szFont1.Height - szFont2.Height - szFontC.Height;
				fltSPos = fltSPos / 2;

				fltHPos = (ClientSize.Width - szFont1.Width) / 2;
				
				if (fltHPos < 2)
					fltHPos = 2;

				intStringOffset = 0;
				// Overflow is the text width minus the row width; when it is positive, the offset
				// cycles from 0 to overflow + 14. For example, 130 pixels of text in a 100 pixel
				// row gives offsets 0 to 44, so the text slides 30 pixels and 14 more before
				// jumping back.
				blalwaysoffsetlen = (int)szFont1.Width - ClientSize.Width;
				if (blalwaysoffsetlen > 0)
					intStringOffset = (int)(intTicCount % (blalwaysoffsetlen + 15));

				if (intName1Underline != -1)
				{
					e.FillRectangle(scbUnderline, (int)fltHPos + (int)(e.MeasureString(strName1.Substring(0, intName1Underline), Font)).Width - intStringOffset, 
						(int)(fltSPos + szFont1.Height - intUnderlineHeight),
						(int)e.MeasureString(strName1.Substring(intName1Underline, intUnderlineLength), Font).Width, intUnderlineHeight);
				}

				e.DrawString(strName1, Font, scbA, fltHPos - intStringOffset, fltSPos);
				// Here the separator also follows the first name and scrolls with it.
				e.DrawString(strPad, Font, scbA, fltHPos + szFont1.Width - intStringOffset, fltSPos);

				fltSPos += szFont1.Height;

				fltHPos = (ClientSize.Width - szFont2.Width) / 2;
				
				if (fltHPos < 2)
					fltHPos = 2;

				intStringOffset = 0;
				blalwaysoffsetlen = (int)szFont2.Width - ClientSize.Width;
				if (blalwaysoffsetlen > 0)
					intStringOffset = (int)(intTicCount % (blalwaysoffsetlen + 15));

				if (intName2Underline != -1)
				{
					e.FillRectangle(scbUnderline, (int)fltHPos + (int)(e.MeasureString(strName2.Substring(0, intName2Underline), Font)).Width - intStringOffset, 
						(int)(fltSPos + szFont2.Height - intUnderlineHeight),
						(int)e.MeasureString(strName2.Substring(intName2Underline, intUnderlineLength), Font).Width, intUnderlineHeight);
				}

				e.DrawString(strName2, Font, scbA, fltHPos - intStringOffset, fltSPos);

				fltSPos += szFont2.Height;
			}

			if (szFontC.Width > 0)
			{
				fltHPos = (ClientSize.Width - szFontC.Width) / 2;
				// The company is pushed right to leave room for bmWork, which is dereferenced
				// here, so it must be set whenever a company name is.
				if (fltHPos < (bmWork.Width + 2))
					fltHPos = bmWork.Width + 2;

				intStringOffset = 0;
				// The icon's width counts toward the overflow, and the icon scrolls together with
				// the text.
				blalwaysoffsetlen = (int)szFontC.Width + bmWork.Width - ClientSize.Width;
				if (blalwaysoffsetlen > 0)
					intStringOffset = (int)(intTicCount % (blalwaysoffsetlen + 15));

				e.DrawImage(bmWork, new Rectangle((int)fltHPos - bmWork.Width - intStringOffset, (int)fltSPos + 1, bmWork.Width, bmWork.Height), 
					0, 0, bmWork.Width, bmWork.Height, gpuPixel, attrTransparent);

				if (intCompanyUnderline != -1)
				{
					e.FillRectangle(scbUnderline, (int)fltHPos + (int)(e.MeasureString(strCompany.Substring(0, intCompanyUnderline), Font)).Width - intStringOffset, 
						(int)(fltSPos + szFontC.Height - intUnderlineHeight),
						(int)e.MeasureString(strCompany.Substring(intCompanyUnderline, intUnderlineLength), Font).Width, intUnderlineHeight);
				}

				e.DrawString(strCompany, Font, scbA, fltHPos - intStringOffset, fltSPos);
			}

			scbA.Dispose();
			scbUnderline.Dispose();

		}
	}
}
