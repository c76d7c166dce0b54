/*
 * Paints a keypad key: an optional number at the top-left, Text centered, and the two TextAB
 * strings stacked and centered, the second in colorB over an optional background box. The colors
 * and options are static, so they apply to every key at once.
 */
namespace SDialer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Vibration;

	public class PictureButtonNumPad : PictureButton
	{
		public static bool blKeybAutoScale = true;

		public static Color colorA = Color.White;
		public static Color colorB = Color.Black;
		public static Color colorBkgB = Color.White;

		public static bool blColorBkgBEnabled = true;
		public static bool blNumberSizeIncriment = false;
		
		public string[] TextAB = new string[2]{"",""};
		public int intButtonNum = -1;

		protected override void PaintArea(Graphics e)
		{
			base.PaintArea(e);
			SolidBrush scbA = new SolidBrush(colorA);
			SolidBrush scbB = new SolidBrush(colorB);
			SolidBrush scbBkgB = new SolidBrush(colorBkgB);

			if (intButtonNum !=-1)
			{
				if (blNumberSizeIncriment)
					e.DrawString(intButtonNum.ToString(), Font, scbA, 5, 1);
				else
					e.DrawString(intButtonNum.ToString(), smallFont, scbA, 5, 1);
			}

			SizeF szFont = e.MeasureString(this.Text, Font);

			Rectangle mr = new Rectangle(this.ClientRectangle.Left + (int)(this.ClientRectangle.Width - szFont.Width) >> 1,
				this.ClientRectangle.Top + (int)(this.ClientRectangle.Height - szFont.Height) >> 1, (int)szFont.Width, (int)szFont.Height);

			e.DrawString(this.Text, Font, scbA, mr);

			Font FCurr = smallFont;
			const int c_intXOffset = 6;
			int intYOffset = c_intXOffset;
			// With autoscale on and either string empty, the main font is used and the vertical
			// offset is dropped.
			if (blKeybAutoScale)
			{
				if ((TextAB[0].Length == 0) || (TextAB[1].Length == 0))
				{
					FCurr = Font;
					intYOffset = 0;	
				}
			}

			SizeF szA = e.MeasureString(TextAB[0], FCurr);
			SizeF szB = e.MeasureString(TextAB[1], FCurr);

			// The offset is added before the shift, so an offset of 6 moves the pair down about 3
			// pixels.
			int intYLocation = intYOffset + (int)(Height - szA.Height - szB.Height) >> 1;

			e.DrawString(TextAB[0], FCurr, scbA, (int)(Width-szA.Width) >> 1, intYLocation);

			int intXLocation = (int)(Width-szB.Width) >> 1;
			
			// The box reaches 3 pixels past the second string on each side.
			if (blColorBkgBEnabled)
				e.FillRectangle(scbBkgB, intXLocation-3, intYLocation + (int)szA.Height, (int)szB.Width+6, (int)szB.Height);

			e.DrawString(TextAB[1], FCurr, scbB, intXLocation, intYLocation + (int)szA.Height);

			scbBkgB.Dispose();
			scbA.Dispose();
			scbB.Dispose();
		}
	}
}
