using System.Drawing;

namespace SDialer
{
	partial class SmartDialer
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the main screen for 240x320, right-handed: the display and the four contact rows
		/// in the 134-px column, the 53-px keys in two columns of six rows (0/1 ... 8/9, then
		/// clear/call). Uses the images LoadImages has read.
		/// </summary>
		private void InitializeComponent()
		{
			this.imgDisplay = new DisplayButton(msgWindow);
			for (int i=0; i<4; i++) this.imgButtonList[i] = new PictureButtonList();
			for (int i=0; i<10; i++) this.imgButton[i] = new PictureButtonNumPad();
			this.imgButtonClear = new PictureButton();
			this.imgButtonCall = new CallButton(msgWindow);
			this.SuspendLayout();
			// 
			// shared images
			// 
			PictureButton.bmBkg = bmBkg;
			PictureButton.bmSelected = selectedImage;
			PictureButton.bmLongClick = bmLongClick;
			PictureButtonList.bmWork = bmpWork;
			// 
			// imgDisplay
			// 
			this.imgDisplay.Location = new Point(0, 0);
			this.imgDisplay.Size = new Size(134, 108);
			this.imgDisplay.bmImage = bmDisplay;
			this.imgDisplay.bmCType = bmCType;
			// 
			// imgButtonList
			// 
			for (int i=0; i<4; i++)
			{
				this.imgButtonList[i].Location = new Point(0, 108 + 53 * i);
				this.imgButtonList[i].Size = new Size(134, 53);
				this.imgButtonList[i].bmImage = bmBtList;
			}
			// The partial areas of the first and last rows scroll the list.
			this.imgButtonList[0].bmPartialImage = bmArrUpLst;
			this.imgButtonList[0].rectPartialBtn = new Rectangle(110, 0, 24, 53);
			this.imgButtonList[3].bmPartialImage = bmArrDnLst;
			this.imgButtonList[3].rectPartialBtn = new Rectangle(110, 0, 24, 53);
			// 
			// imgButton
			// 
			for (int i=0; i<10; i++)
			{
				this.imgButton[i].Location = new Point(53 * (i % 2) + 134, 53 * (i / 2));
				this.imgButton[i].Size = new Size(53, 53);
				this.imgButton[i].bmImage = bmBtNumPad;
			}
			// 
			// imgButtonClear
			// 
			this.imgButtonClear.Location = new Point(134, 265);
			this.imgButtonClear.Size = new Size(53, 53);
			this.imgButtonClear.bmImage = bmBtClose;
			// 
			// imgButtonCall
			// 
			this.imgButtonCall.Location = new Point(187, 265);
			this.imgButtonCall.Size = new Size(53, 53);
			this.imgButtonCall.bmImageCall = bmBtCall;
			this.imgButtonCall.bmImageCallEnd = bmBtCallEnd;
			// 
			// SmartDialer
			// 
			this.ClientSize = new Size(240, 320);
			this.Controls.Add(this.imgDisplay);
			this.Controls.AddRange(this.imgButtonList);
			this.Controls.AddRange(this.imgButton);
			this.Controls.Add(this.imgButtonClear);
			this.Controls.Add(this.imgButtonCall);
			this.KeyPreview = true;
			this.Location = new Point(0, 0);
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "SDialer";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
