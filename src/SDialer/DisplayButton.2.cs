/*
 * Acts as the dialer's display area and chooses one of four paint states in order of precedence.
 * First come the contact's numbers, which a click cycles through. Next is typed Text, then a
 * running-call timer with caller details from SDRegistry, and finally the last-call summary. The
 * constructor subscribes to MsgWindow.CallInProgress, which starts and stops a one-second tick
 * counter used for the call duration. DisplayEmpty is raised when the display gains or loses
 * content through typed text, added numbers or Clear. CallNumber and ContactName follow the same
 * precedence as painting.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using OpenNETCF;
using OpenNETCF.WindowsCE.Forms;
using WindowsCE.Win32;
using SDialer.Properties;

namespace SDialer
{
//==========================================
// Special Form - Display button
//==========================================
	public class DisplayButton : PictureButton
	{

		// New Event defined for reporting if the display is empty
			public delegate void EventHandlerDB(object sender, bool empty);
			/// <summary>
			/// Raised with true when the display becomes empty and false when content appears.
			/// </summary>
			public event EventHandlerDB DisplayEmpty;

		public bool ContactFound
		{
			get{
				if(alNumber.Count > 0)
					return true;
				else
					return false;
			}
		}

		public string CallNumber
		{
			get {
					// Precedence is the cycled contact number, then typed text, then the stored
					// last-call number.
					if(alNumber.Count >0)
						return ((localData)alNumber[curentlyPressed]).CallNumber ;
					else if(Text.Length > 0)
						return Text;
					else
						return stLastCall.CallNumber;
			}
		}
		public string ContactName
		{
			get {
					if(alNumber.Count >0)
						return strContactName;
					else if(Text.Length > 0)
						return "";
					else
						return stLastCall.CallName;
			}
		}
		
		/// <summary>
		/// Numbers of the current contact, in the order added; curentlyPressed indexes into it.
		/// </summary>
		private ArrayList alNumber = new ArrayList();
		public string strContactName;
		private int curentlyPressed=0;
		/// <summary>
		/// Last emptiness reported from OnTextChanged, so text edits raise DisplayEmpty only on
		/// transitions.
		/// </summary>
		private bool blEmpty = true;

		public Image bmCType=null;
		//ActiveCallTimer
		private Timer ActiveCallTimer =new Timer();
		/// <summary>
		/// Seconds since the current call began; reset when a call starts and advanced by each
		/// one-second tick.
		/// </summary>
		private int intActiveCallTicCount = 0;

		class localData
		{
			public string CallNumber ="";
			public int CallTypePicture= -1;
			public string CallType="";
		}

		class LastCall
		{
			public string CallNumber ="";
			public string CallName = "";
			public string CallType="";
		}
		
		private LastCall stLastCall = new LastCall();

		//-------------------------------------------
		public DisplayButton(MsgWindow wnd)
		{
			ActiveCallTimer.Interval = 1000;
			ActiveCallTimer.Tick +=new EventHandler(ActiveCallTimer_Tick);
			wnd.CallInProgress +=new MsgWindow.EventHandlerCallInProgress(wnd_CallInProgress);
		}

		protected override void Dispose( bool disposing )
		{
			ActiveCallTimer.Dispose();

			base.Dispose (disposing);
		}


		/// <summary>
		/// Starting a call zeroes the counter and starts the timer. Ending it stops the timer and
		/// repaints, so the display leaves the active-call state.
		/// </summary>
		private void wnd_CallInProgress(object sender, bool callinprogress)
		{
			if(callinprogress)
			{// CIP started
				intActiveCallTicCount =0;
				ActiveCallTimer.Enabled = true;
			}
			else
			{//CIP ended
				ActiveCallTimer.Enabled =false;
				Invalidate();
			}
		}

		private void ActiveCallTimer_Tick(object sender,EventArgs e)
		{
			intActiveCallTicCount +=1;
			// Repaints every second so the shown call duration stays current.
			Invalidate();
		}

		//-------------------------------------------
		public void Clear()
		{
			curentlyPressed = 0;
			alNumber.Clear();
			strContactName ="";
			// The control is disabled until AddCallNumber has two numbers to cycle between.
			Enabled = false;
			Invalidate();
			// Emptiness is reported only when no typed text is left behind the cleared contact.
			if(Text.Length == 0)
				DisplayEmptyEvent(this,true);
		}

		//-------------------------------------------
		public void AddCallNumber(string number,int picture,string callType)
		{
			// Empty numbers are ignored; each accepted number raises DisplayEmpty(false), and the
			// second one enables clicking.
			if(number.Length >0)
			{
				localData Dnum = new localData();
				Dnum.CallNumber = number;
				Dnum.CallTypePicture =picture;
				Dnum.CallType = callType;

				alNumber.Add(Dnum);
				if(alNumber.Count == 2)
					Enabled = true;
				DisplayEmptyEvent(this,false);
			}
		}

		//-------------------------------------------
		public void SetLastCallNumber(string number,string name,string callType)
		{
			stLastCall.CallNumber = number;
			stLastCall.CallName = name;
			stLastCall.CallType = callType;
		}

		//-------------------------------------------
		public bool DisplayNext()
		{
			int count = alNumber.Count;
			if(count  > 0)
			{
				// Cycles forward and wraps from the last number to the first; returns false only
				// when there are no numbers.
				if(curentlyPressed < count -1)
					curentlyPressed +=1;
				else
					curentlyPressed = 0;

				Invalidate();
				return true;
			} 
			else
				return false;
		}

		//-------------------------------------------
		public bool DisplayPrevious()
		{
			int count = alNumber.Count;
			// Needs at least two numbers and wraps from the first to the last; with three numbers,
			// index 0 goes to 2.
			if(count  > 1)
			{
				if(curentlyPressed > 0)
					curentlyPressed -=1;
				else
					curentlyPressed = count -1;

				Invalidate();
				return true;
			} 
			else
				return false;
		}

		//-------------------------------------------
		protected virtual void DisplayEmptyEvent(object sender,bool empty)
		{
			if( DisplayEmpty != null) DisplayEmpty(sender, empty); 
		}

		//-------------------------------------------
		protected override void OnTextChanged(System.EventArgs e)
		{
			base.OnTextChanged (e);

			if(Text.Length >0 && blEmpty == true)
			{
				blEmpty = false;
				DisplayEmptyEvent(this,false);
			}
			if(Text.Length==0 && blEmpty == false)
			{
				blEmpty = true;
				DisplayEmptyEvent(this,true);
			}
		}

		//-------------------------------------------
		protected override void OnClick(System.EventArgs e)
		{
			
			// A click moves to the next number only when there is more than one to cycle through.
			if(alNumber.Count > 1)
				DisplayNext();

			base.OnClick (e);
		}

		//-------------------------------------------
		private void PaintCallNuberString(Graphics e,string str,Font fnt,Rectangle rect)
		{
			SizeF textsize;
			string displayString = str;
			bool blWrapped=false;

			string numberstring = str;
			textsize= e.MeasureString(str,fnt);
			// Text that fits is drawn on one line, centered horizontally; wider text is broken
			// into lines by measurement.
			if( textsize.Width > rect.Width)
			{
				displayString="";
				int testlen,offset;
				textsize.Width =0;
				testlen=0;
				offset=0;
				blWrapped = true;
				// Grows a substring one character at a time. When it overflows, everything but the
				// last character is emitted with a line break, and the next line starts at that
				// character. Where five characters fit, twelve become lines of 5, 5 and 2.
				while( offset + testlen < numberstring.Length)
				{
					testlen +=1;
					if(e.MeasureString(numberstring.Substring(offset,testlen),fnt).Width > rect.Width)
					{
						displayString +=numberstring.Substring(offset,testlen-1) + "\r\n";
						offset = offset +testlen-1;
						testlen =0;
					}
				}
				displayString +=numberstring.Substring(offset,testlen);
			}
			// Draw foreground
			SolidBrush fBrush = new SolidBrush(ForeColor);
			if(blWrapped)
			{
				e.DrawString(displayString,fnt,fBrush,rect);
			}
			else
			{
				// Centering: a 40-wide string in a 100-wide rect at Left 0 starts at x=30.
				e.DrawString(displayString,fnt,fBrush,(int)(rect.Left + (rect.Width -textsize.Width)/2),rect.Top);
			}
			fBrush.Dispose();
		}

		//-------------------------------------------
		protected override void PaintArea(Graphics e)
		{
			base.PaintArea (e);
			// Nothing beyond the base painting is drawn until the program reports it is
			// initialized.
			if (!blProgramInitialized)
				return;
			//==============================
			if(alNumber.Count >0)
			{
				// Draw CallType picture
				int pType = ((localData)alNumber[curentlyPressed]).CallTypePicture;
				if(bmCType != null)
				{
					// bmCType is treated as a vertical strip of square icons, each bmCType.Width
					// tall. The picture index selects the row, so with width 16, index 2 reads
					// from y=32.
					e.DrawImage(bmCType,
						new Rectangle((int)(2*ScaleFactor.Width),(int)(Height - (bmCType.Width + 2) * ScaleFactor.Height),(int)(bmCType.Width * ScaleFactor.Width),(int)(bmCType.Width * ScaleFactor.Height)),
						0,bmCType.Width*pType,bmCType.Width,bmCType.Width,
						GraphicsUnit.Pixel,attrTransparent);
				}
								
				// Draw ContactName
				SolidBrush fBrush = new SolidBrush(ForeColor);
				e.DrawString(strContactName,Font,fBrush,new Rectangle((int)(2*ScaleFactor.Width),(int)(2*ScaleFactor.Height),(int)(Width - 4*ScaleFactor.Width),(int)(Height-34*ScaleFactor.Height)));
				
				// Draw CallType text
				string sdate =((localData)alNumber[curentlyPressed]).CallType;
				// ">>" is appended when there is more than one number, marking the display as
				// clickable.
				if(alNumber.Count>1) sdate +=">>";
				Font sFont = new Font(smallFont.Name,smallFont.Size,smallFont.Style|FontStyle.Bold);
				SizeF textsize=e.MeasureString(sdate,sFont);
				e.DrawString(sdate,sFont,fBrush,(int)(Width-textsize.Width-2*ScaleFactor.Width),(int)(Height-textsize.Height-2*ScaleFactor.Height));
				sFont.Dispose();

				//Draw CallNumber
				fBrush.Dispose();
				// The number goes into a strip 32 units high along the bottom, right of the
				// call-type icon.
				PaintCallNuberString(e,((localData)alNumber[curentlyPressed]).CallNumber,smallFont,
					new Rectangle((int)(32*ScaleFactor.Width),(int)(Height-34*ScaleFactor.Height),(int)(Width-34*ScaleFactor.Width),(int)(32 * ScaleFactor.Height)));

			}
			else if(Text.Length>0)
			{
				PaintCallNuberString(e,Text,Font,new Rectangle(0,(int)(20*ScaleFactor.Height),Width,Height));
			} 
			else if(ActiveCallTimer.Enabled)
			{
				SolidBrush fBrush = new SolidBrush(ForeColor);
				Font fnt = new Font(smallFont.Name,smallFont.Size,smallFont.Style|FontStyle.Italic);
				Font fnt2 = new Font(smallFont.Name,smallFont.Size,smallFont.Style|FontStyle.Bold);

				e.DrawString(Resources.String18,fnt,fBrush,(int)(2*ScaleFactor.Width),(int)(5*ScaleFactor.Height));
				SizeF textsize=e.MeasureString(Resources.String18,fnt);
				// The tick count is shown as minutes:seconds with two-digit seconds, so 125 ticks
				// shows 2:05.
				int minutes = intActiveCallTicCount/60;
				int sec = intActiveCallTicCount%60;
				string CallDuration = minutes.ToString() + ":" + sec.ToString("00");
				e.DrawString(CallDuration,fnt2,fBrush,(int)(15*ScaleFactor.Width + textsize.Width),(int)(5*ScaleFactor.Height));
				Rectangle strRect =new Rectangle((int)(2*ScaleFactor.Width),(int)(textsize.Height+5*ScaleFactor.Height),(int)(Width - 4*ScaleFactor.Width),(int)(Height-textsize.Height-37*ScaleFactor.Height));
				string CallerName =SDRegistry.PhoneTalkingCallerName ;
				// With no caller name, the number takes the main area in the large font. Otherwise
				// the name fills it and the number goes to the bottom strip in the small font.
				if(CallerName.Length == 0)
				{//Unknown caller							
					PaintCallNuberString(e,SDRegistry.PhoneTalkingCallerNumber,Font,strRect);
				}
				else
				{// Known caller
					e.DrawString(CallerName,Font,fBrush,strRect);
					PaintCallNuberString(e,SDRegistry.PhoneTalkingCallerNumber,smallFont,new Rectangle((int)(2*ScaleFactor.Width),(int)(Height-34*ScaleFactor.Height),(int)(Width-4*ScaleFactor.Width),(int)(32 * ScaleFactor.Height)));
				}
				fBrush.Dispose();
				fnt.Dispose();
				fnt2.Dispose();
			}
			else
			{
				SolidBrush fBrush = new SolidBrush(ForeColor);
				Font fnt = new Font(smallFont.Name,smallFont.Size,smallFont.Style|FontStyle.Italic);
				string strDisp;
				strDisp = Resources.String10;
				e.DrawString(strDisp,fnt,fBrush,(int)(2*ScaleFactor.Width),(int)(5*ScaleFactor.Height));
	
				SizeF textsize=e.MeasureString(strDisp,fnt);
				Rectangle strRect = new Rectangle((int)(2*ScaleFactor.Width),(int)(textsize.Height+5*ScaleFactor.Height),(int)(Width - 4*ScaleFactor.Width),(int)(Height-textsize.Height-37*ScaleFactor.Height));
				// With no last call at all, a resource message replaces the name and number. With
				// only a number, the number takes the main area.
				if(stLastCall.CallName.Length == 0)
				{
					if(stLastCall.CallNumber.Length == 0)
					{
						e.DrawString(Resources.String21,Font,fBrush,strRect);
					}
					else
					{
						PaintCallNuberString(e,stLastCall.CallNumber,Font,strRect);
					}
				}
				else
				{
					e.DrawString(stLastCall.CallName,Font,fBrush,strRect);
					PaintCallNuberString(e,stLastCall.CallNumber,smallFont,new Rectangle((int)(2*ScaleFactor.Width),(int)(Height-34*ScaleFactor.Height),(int)(Width-4*ScaleFactor.Width),(int)(32 * ScaleFactor.Height)));
				}
				Font sFont = new Font(smallFont.Name,smallFont.Size,smallFont.Style|FontStyle.Bold);
				// The last call's type is drawn in bold at the bottom right corner.
				textsize=e.MeasureString(stLastCall.CallType,sFont);
				e.DrawString(stLastCall.CallType,sFont,fBrush,(int)(Width-textsize.Width-5*ScaleFactor.Width),(int)(Height-textsize.Height-2*ScaleFactor.Height));
				sFont.Dispose();
				fnt.Dispose();
				fBrush.Dispose();
			}

		} //End of PaintArea
		
	} // End of DisplayButton class

}
