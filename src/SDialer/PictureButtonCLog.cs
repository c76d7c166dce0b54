/*
 * Draws a call-type icon over the base button, picked by callType from the square-icon strip
 * bmCLType and centered and scaled, but only when both the button image and the strip are set.
 */
namespace SDialer
{
	using System.Drawing;
	using System.Windows.Forms;
	using OpenNETCF.Phone;

	public class PictureButtonCLog : PictureButton
	{
		public static Image bmCLType = null;										// 4/1 типов
		
		private CallType enCallType = CallType.All;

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

		protected override void PaintArea(Graphics e)
		{
			base.PaintArea(e);

			if ((bmImage != null) && (bmCLType != null))
				e.DrawImage(bmCLType,
					new Rectangle((int)(Width - bmCLType.Width*ScaleFactor.Width)>>1, (int)(Height - bmCLType.Width*ScaleFactor.Height)>>1, (int)(bmCLType.Width*ScaleFactor.Width), (int)(bmCLType.Width*ScaleFactor.Height)),
					0, bmCLType.Width * (int)enCallType, bmCLType.Width, bmCLType.Width, GraphicsUnit.Pixel, attrTransparent );
		}
	}
}
