/*
 * Shows one of two images depending on whether a call is active, and can overlay a centered marker
 * text. The call state starts from the registry's active-call count and is then updated by the
 * message window's CallInProgress event, and each change triggers a repaint.
 */
namespace SDialer
{
	using System.Drawing;
	using System.Windows.Forms;

	public class CallButton : PictureButton
	{
		public Image bmImageCall = null;
		public Image bmImageCallEnd = null;
		public static Color colorText = Color.Red;
		private bool blCallInProgress = (SDRegistry.PhoneActiveCallCount > 0);

		public CallButton(MsgWindow wnd)
		{
			wnd.CallInProgress += new MsgWindow.EventHandlerCallInProgress(msgWindow_CallInProgress);
		}
		
		private void msgWindow_CallInProgress(object sender, bool callinprogress)
		{
			blCallInProgress = callinprogress;
			Invalidate();
		}
		
		public bool CallInProgress
		{
			get
			{
				return blCallInProgress;
			}
		}

		public bool NeedClick
		{
			get
			{
				return Text.Length > 0;
			}
			set
			{
				if (value)
					Text = "!";
				else
					Text = "";
			}
		}


		protected override void PaintArea(Graphics e)
		{
			// The image is chosen just before base painting, so the state current at paint time
			// decides which image is drawn.
			if (blCallInProgress)
				bmImage = bmImageCallEnd;
			else
				bmImage = bmImageCall;
			
			base.PaintArea(e);
			if (Text.Length > 0)
			{
				SizeF szFont = e.MeasureString(Text, Font);

				Brush textB = new SolidBrush(colorText);

				e.DrawString(Text, Font, textB, (int)(ClientRectangle.Width - szFont.Width) >> 1, (int)(ClientRectangle.Height - szFont.Height) >> 1);
				textB.Dispose();
			}
		}
	}
}
