/*
 * Displays dialing information in one of four modes chosen at paint time: the matched contact's
 * numbers, a running call timer with the talking party, the typed text, or the last recent call.
 * Callers fill the numbers with AddCallNumber after Clear, and clicks or
 * DisplayNext/DisplayPrevious cycle a selection index through them. The message window's
 * TalkInProgress event starts and stops a one-second timer whose ticks advance an elapsed-seconds
 * counter, while CallInProgress resets that counter when a call begins. DisplayEmpty reports when
 * the display becomes empty or non-empty, raised from text changes, added numbers and Clear.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace SDialer
{
    public class DisplayButton : PictureButton
    {
        /// <summary>
        /// One matched number: its digits, the index of its icon in the call-type image (-1 when
        /// unset), and a call-type label drawn in the bottom-right corner.
        /// </summary>
        private class localData
        {
            public string CallNumber = "";
            public int CallTypePicture = -1;
            public string CallType = "";
            public localData()
            {
             }
        }  
        /// <summary>
        /// Holds localData items in the order added; curentlyPressed indexes into it and has to
        /// stay below Count whenever the list is non-empty.
        /// </summary>
        ArrayList alNumber = new ArrayList();
        int curentlyPressed = 0;
        /// <summary>
        /// Remembers the emptiness last reported by OnTextChanged, so DisplayEmpty fires there only
        /// when Text crosses between empty and non-empty.
        /// </summary>
        bool blEmpty = true;
     
        public delegate void EventHandlerDB(object sender, bool empty);
        public event EventHandlerDB DisplayEmpty;

        public bool ContactFound
        {
                get
                {
                    if(alNumber.Count>0)
                        return true;
                    return false;
                }
        }
        /// <summary>
        /// Resolves in priority order: the selected matched number, then the typed text, then the
        /// last call's number, matching the order PaintArea uses to choose what to show.
        /// </summary>
        public string CallNumber
        {
            get
            {
                if (alNumber.Count > 0)
                    return ((localData)alNumber[curentlyPressed]).CallNumber;
                else if (Text.Length > 0)
                    return Text;
                else
                    return stLastCall.CallNumber;
            }
        }
        /// <summary>
        /// Follows the same priority as CallNumber; typed text carries no name, so an empty string
        /// is returned in that case.
        /// </summary>
        public string ContactName
        {
            get
            {
                if (alNumber.Count > 0)
                    return strContactName;
                else if (Text.Length > 0)
                    return "";
                else
                    return stLastCall.CallName;
            }
        }
        public Image bmCType = null;

        public Image bmContactPicture = null;
        public string strContactName;

        Timer ActiveCallTimer = new Timer();
        /// <summary>
        /// Seconds elapsed in the current call; PaintArea splits it into minutes and seconds, e.g.
        /// 125 ticks shows 2:05.
        /// </summary>
        int intActiveCallTicCount = 0;

        class LastCall
        {
            public string CallNumber = "";
            public string CallName = "";
            public string CallType = "";
            public LastCall()
            {
            }
        }
        LastCall stLastCall = new LastCall();
        public DisplayButton(MsgWindow wnd)
        {
            ActiveCallTimer.Interval = 1000;
            ActiveCallTimer.Tick += new System.EventHandler(ActiveCallTimer_Tick);
            wnd.TalkInProgress += new MsgWindow.EventHandlerTalkInProgress(wnd_TalkInProgress);
            wnd.CallInProgress += new MsgWindow.EventHandlerCallInProgress(wnd_CallInProgress);
        }
        /// <summary>
        /// The timer is created by this control rather than a container, so it is disposed here
        /// before the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ActiveCallTimer.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Only the start of a call resets the counter; the end leaves it untouched, so the value
        /// persists until the next call starts.
        /// </summary>
        void wnd_CallInProgress(object sender, bool callinprogress)
        {
            if (callinprogress)
                intActiveCallTicCount = 0;
        }
        /// <summary>
        /// The timer runs only while talking; when talking stops, one final repaint refreshes the
        /// display because no further ticks will trigger one.
        /// </summary>
        private void wnd_TalkInProgress(object sender, bool callinprogress)
        {
            if (callinprogress)
                ActiveCallTimer.Enabled = true;
            else
            {
                ActiveCallTimer.Enabled = false;
                this.Invalidate();
            }
        }

        void ActiveCallTimer_Tick(object sender, EventArgs e)
        {
            intActiveCallTicCount++;
            Invalidate();
        }

        /// <summary>
        /// Resets the selection and the matched numbers and disables the button. DisplayEmpty(true)
        /// is raised only when no typed text remains, since typed text still fills the display.
        /// </summary>
        public void Clear()
        {
            curentlyPressed = 0;
            alNumber.Clear();
            strContactName = "";
            Enabled = false;
            Invalidate();
            if (Text.Length == 0)
                DisplayEmptyEvent(this, true);
        }
        /// <summary>
        /// Empty numbers are ignored. The button becomes enabled when the second number arrives,
        /// because with one number there is nothing to cycle to. DisplayEmpty(false) is raised for
        /// every added number, not only the first.
        /// </summary>
        public void AddCallNumber(string number, int picture, string callType)
        {
            if (number.Length > 0)
            {
                localData Item = new localData();
                Item.CallNumber = number;
                Item.CallTypePicture = picture;
                Item.CallType = callType;

                alNumber.Add(Item);
                if (alNumber.Count == 2)
                    Enabled = true;
                DisplayEmptyEvent(this, false);
            }
        }
        /// <summary>
        /// Stored for the recent-call view, which PaintArea shows only when there are no matched
        /// numbers, no active call and no typed text.
        /// </summary>
        public void SetLastCallNumber(string number, string name, string callType)
        {
            stLastCall.CallNumber = number;
            stLastCall.CallName = name;
            stLastCall.CallType = callType;
        }
        /// <summary>
        /// Advances with wrap-around, from the last index back to 0. With a single number it stays
        /// at 0 but still repaints and returns true; it returns false only for an empty list.
        /// </summary>
        public bool DisplayNext()
        {
            int cnt;
            cnt = alNumber.Count;
            if (cnt > 0)
            {
                if (curentlyPressed < cnt - 1)
                    curentlyPressed++;
                else
                    curentlyPressed = 0;
                Invalidate();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Steps backwards with wrap-around, e.g. with three numbers index 0 goes to 2. Unlike
        /// DisplayNext it needs at least two numbers before it returns true.
        /// </summary>
        public bool DisplayPrevious()
        {
            int cnt;
            cnt = alNumber.Count;
            if (cnt > 1)
            {
                if (curentlyPressed > 0)
                    curentlyPressed--;
                else
                    curentlyPressed = cnt - 1;
                Invalidate();
                return true;
            }
            return false;
        }
        protected virtual void DisplayEmptyEvent(object sender, bool empty)
        {
            if (DisplayEmpty != null)
                DisplayEmpty(sender, empty);
        }
        /// <summary>
        /// Compares against blEmpty so repeated edits that keep the text non-empty raise no further
        /// events.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Text.Length > 0 && blEmpty)
            {
                blEmpty = false;
                DisplayEmptyEvent(this, false);
            }
            else
                if (Text.Length == 0 && !blEmpty)
                {
                    blEmpty = true;
                    DisplayEmptyEvent(this, true);
                }
        }
        /// <summary>
        /// Cycling happens before the base class's click handling runs, so that handling already
        /// sees the newly selected number.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (alNumber.Count > 1)
                DisplayNext();
            base.OnClick(e);
        }
        /// <summary>
        /// Draws a number centred on one line when it fits. Otherwise it wraps: each line grows one
        /// character at a time until its measured width exceeds the rectangle, then breaks with
        /// CR-LF before that character. E.g. if nine characters fit and the tenth does not, the
        /// first nine form a line and measuring restarts at the tenth.
        /// </summary>
        void PaintCallNuberString(Graphics e, string str, Font fnt, Rectangle rect)
        {
            string strOut = str;
            SizeF size;
            bool multiline = false;
            size = e.MeasureString(str, fnt);
            if (size.Width > rect.Width)
            {
                strOut = "";
                int intLineLength, intLineStart;
                intLineLength = 0;
                intLineStart = 0;
                multiline = true;
                while (intLineStart + intLineLength < str.Length)
                {
                    intLineLength++;
                    if (e.MeasureString(str.Substring(intLineStart, intLineLength), fnt).Width > rect.Width)
                    {
                        strOut += str.Substring(intLineStart, intLineLength - 1) + "\r\n";
                        intLineStart += intLineLength - 1;
                        intLineLength = 0;
                    }
                }
                // Appends whatever remains after the last break as the final line.
                strOut += str.Substring(intLineStart, intLineLength);
            }
            SolidBrush brush = new SolidBrush(this.ForeColor);
            // Wrapped text is drawn into the rectangle, left-aligned. A single line is centred
            // horizontally at the rectangle's top.
            if (multiline)
                e.DrawString(strOut, fnt, brush, rect);
            else
                e.DrawString(strOut, fnt, brush, (int)(rect.Left + (rect.Width - size.Width) / 2), rect.Top);
            brush.Dispose();
        }
        /// <summary>
        /// Picks the view in this order: matched numbers, then an active call (non-zero registry
        /// count), then typed text, then the recent call. Nothing is drawn until
        /// blProgramInitialized is set.
        /// </summary>
        protected override void PaintArea(Graphics e)
        {
            if (!blProgramInitialized)
                return;
            if (alNumber.Count > 0)
            {
                int type;
                type = ((localData)alNumber[curentlyPressed]).CallTypePicture;

                base.PaintArea(e);
                // Screen bounds serve only to detect a square screen. There, when a contact
                // picture exists, the call-type icon is left out and the number shifts right to
                // leave room beside the photo.
                Rectangle rect = Screen.PrimaryScreen.Bounds;
                // Cuts a square whose side is the image width, offset by the selected number's
                // picture index times that width, and draws it scaled in the bottom-left corner.
                if (bmCType != null)
                    if ((rect.Height != rect.Width) || (bmContactPicture == null))
                        e.DrawImage(bmCType,
                            new Rectangle(
                                (int)(2 * ScaleFactor.Width),
                                Height - (int)((bmCType.Width + 2) * ScaleFactor.Height),
                                (int)(bmCType.Width * ScaleFactor.Width),
                                (int)(bmCType.Width * ScaleFactor.Height)),
                            0,
                            bmCType.Width * type, bmCType.Width, bmCType.Width,
                            GraphicsUnit.Pixel, attrTransparent);

                Font fnt = new Font(smallFont.Name, smallFont.Size, smallFont.Style | FontStyle.Bold);
                SolidBrush brush = new SolidBrush(this.ForeColor);
                if (bmContactPicture != null)
                {
                    // Fits the photo into a scaled 51×68 box while keeping its aspect ratio. The
                    // dimension with the smaller image-to-box ratio shrinks. E.g. a 102×68 photo
                    // at scale 1 gives ratios 2 and 1, so PH becomes 68/2 = 34 while PW stays 51.
                    float PW, PH;
                    PW = 51 * ScaleFactor.Width;
                    PH = 68 * ScaleFactor.Height;
                    SizeF size = new SizeF(bmContactPicture.Width / PW, bmContactPicture.Height / PH);
                    if (size.Height > size.Width) PW /= size.Height / size.Width;
                    else
                        if (size.Height < size.Width) PH /= size.Width / size.Height;

                    // Centres the fitted photo horizontally inside the 51-unit column, 3 units
                    // from the top.
                    Rectangle rectPicture = new Rectangle(
                        (int)((3 * ScaleFactor.Width) + ((51 * ScaleFactor.Width) - PW) / 2),
                        (int)(3 * ScaleFactor.Height),
                        (int)(PW),
                        (int)(PH));
                    e.DrawImage(bmContactPicture, rectPicture, new Rectangle(0, 0, bmContactPicture.Width, bmContactPicture.Height), GraphicsUnit.Pixel);
                    // Shifts the frame one pixel up and left and enlarges it by one, so the white
                    // border sits just outside the photo rather than over it.
                    rectPicture.Offset(-1, -1);
                    rectPicture.Height += 1;
                    rectPicture.Width += 1;
                    Pen pn = new Pen(Color.White);
                    e.DrawRectangle(pn, rectPicture);
                    pn.Dispose();

                    // With a photo present, the name goes in the area to its right, in the bold
                    // small font.
                    Rectangle rect4 = new Rectangle(
                        (int)(55 * ScaleFactor.Width),
                        (int)(2 * ScaleFactor.Height),
                        (int)(this.Width - 57 * ScaleFactor.Width),
                        (int)(this.Height - 34 * ScaleFactor.Height));
                    e.DrawString(strContactName, fnt, brush, rect4);
                }
                else
                {
                    Rectangle rect3 = new Rectangle(
                    (int)(2 * ScaleFactor.Width),
                    (int)(2 * ScaleFactor.Height),
                    (int)(this.Width - 4 * ScaleFactor.Width),
                    (int)(this.Height - 34 * ScaleFactor.Height));
                    e.DrawString(strContactName, this.Font, brush, rect3);
                }

                string strCallType = ((localData)alNumber[curentlyPressed]).CallType;
                // Appends ">>" when more than one number exists, as a hint that a click shows
                // another.
                if (alNumber.Count > 1)
                    strCallType += ">>";
                SizeF CTSize = e.MeasureString(strCallType, fnt);
                e.DrawString(
                    strCallType, fnt, brush,
                    (int)(this.Width - CTSize.Width - 2 * ScaleFactor.Width),
                    (int)(this.Height - CTSize.Height - 2 * ScaleFactor.Height));
                fnt.Dispose(); brush.Dispose();
                // Uses the same square-screen test as the icon. The number starts at 32 units when
                // the icon is drawn and at 54 units otherwise, clearing the photo column.
                if (bmCType != null && ((rect.Height != rect.Width) || (bmContactPicture == null)))
                        PaintCallNuberString(e,
                            ((localData)alNumber[curentlyPressed]).CallNumber, this.smallFont,
                            new Rectangle((int)(32 * ScaleFactor.Width), (int)(this.Height - 34 * ScaleFactor.Height),
                                (int)(this.Width - 34 * ScaleFactor.Width), (int)(32 * ScaleFactor.Height)));
                    else
                        PaintCallNuberString(e,
                            ((localData)alNumber[curentlyPressed]).CallNumber, this.smallFont,
                            new Rectangle((int)(54 * ScaleFactor.Width), (int)(this.Height - 34 * ScaleFactor.Height),
                                (int)(this.Width - 56 * ScaleFactor.Width), (int)(32 * ScaleFactor.Height)));
            }
            else
    if (SDRegistry.PhoneActiveCallCount != 0)
                {
                    // Active-call view: a resource heading, the elapsed time beside it, then the
                    // talking party's name and number, or the number alone in the large font when
                    // no name is known.
                    SolidBrush BrushText = new SolidBrush(this.ForeColor);

                    Font fntU = new Font(smallFont.Name, smallFont.Size, smallFont.Style | FontStyle.Underline);
                    Font fntBold = new Font(smallFont.Name, smallFont.Size, smallFont.Style | FontStyle.Bold);
                    e.DrawString(SDialer.Properties.Resources.String11, fntU, BrushText,
                        (int)(2 * ScaleFactor.Width), (int)(5 * ScaleFactor.Height));
                    SizeF TalkingSize = e.MeasureString(SDialer.Properties.Resources.String11, fntU);
                    int CallTimeMin = intActiveCallTicCount / 60;
                    int CallTimeSec = intActiveCallTicCount % 60;
                    // Seconds are padded to two digits while minutes are not, e.g. 65 ticks gives
                    // 1:05.
                    string strCallTime = CallTimeMin.ToString() + ":" + CallTimeSec.ToString("00");
                    e.DrawString(strCallTime, fntBold, BrushText,
                        (int)(15 * ScaleFactor.Width + TalkingSize.Width),
                        (int)(5 * ScaleFactor.Height));
                    Rectangle CallNameRect = new Rectangle(
                        (int)(2 * ScaleFactor.Width),
                        (int)(TalkingSize.Height + 5 * ScaleFactor.Height),
                        (int)(this.Width - 4 * ScaleFactor.Width),
                        (int)(this.Height - TalkingSize.Height - 37 * ScaleFactor.Height));
                    // This local hides the field of the same name; the field still holds the
                    // matched contact's name for the numbers view.
                    string strContactName = SDRegistry.PhoneTalkingCallerName;
                    if (strContactName.Length == 0)
                        PaintCallNuberString(e,
                            SDRegistry.PhoneTalkingCallerNumber, this.Font, CallNameRect);
                    else
                    {
                        e.DrawString(strContactName, this.Font, BrushText, CallNameRect);
                        PaintCallNuberString(e,
                            SDRegistry.PhoneTalkingCallerNumber, this.smallFont,
                            new Rectangle(
                                (int)(2 * ScaleFactor.Width),
                                (int)(this.Height - 34 * ScaleFactor.Height),
                                (int)(this.Width - 4 * ScaleFactor.Width),
                                (int)(32 * ScaleFactor.Height)));
                    }
                    BrushText.Dispose(); 
                    fntU.Dispose(); fntBold.Dispose();
                }
                else
                    if (Text.Length > 0)
                        PaintCallNuberString(e, Text, this.Font, new Rectangle(0, (int)(20 * ScaleFactor.Height), this.Width, this.Height));
                    else
                    {
                        // Recent-call view: a resource heading, then the last call's name and
                        // number (or another resource string when no number is recorded), and its
                        // call type at the bottom right.
                        SolidBrush BrushText = new SolidBrush(this.ForeColor);

                        Font fntU = new Font(smallFont.Name, smallFont.Size, smallFont.Style | FontStyle.Underline);
                        string strRecentCall = SDialer.Properties.Resources.String1;
                        e.DrawString(strRecentCall, fntU, BrushText,
                            (int)(2 * ScaleFactor.Width), (int)(5 * ScaleFactor.Height));
                        SizeF rcSize = e.MeasureString(strRecentCall, fntU);
                        Rectangle CallNameRect = new Rectangle(
                            (int)(2 * ScaleFactor.Width),
                            (int)(rcSize.Height + 5 * ScaleFactor.Height),
                            (int)(this.Width - 4 * ScaleFactor.Width),
                            (int)(this.Height - rcSize.Height - 37 * ScaleFactor.Height));
                        // A null name counts as empty. In that case the number alone is drawn in
                        // the large font in the name area.
                        if ((stLastCall.CallName ?? "").Length == 0)
                            if (stLastCall.CallNumber.Length == 0)
                                e.DrawString(SDialer.Properties.Resources.String12, this.Font, BrushText, CallNameRect);
                            else
                                PaintCallNuberString(e,
                                    stLastCall.CallNumber, this.Font, CallNameRect);
                        else
                        {
                            e.DrawString(stLastCall.CallName, this.Font, BrushText, CallNameRect);
                            PaintCallNuberString(e,
                                stLastCall.CallNumber, this.smallFont,
                                new Rectangle(
                                    (int)(2 * ScaleFactor.Width),
                                    (int)(this.Height - 34 * ScaleFactor.Height),
                                    (int)(this.Width - 4 * ScaleFactor.Width),
                                    (int)(32 * ScaleFactor.Height)));
                        }
                        Font fntBold = new Font(smallFont.Name, smallFont.Size, smallFont.Style | FontStyle.Bold);
                        rcSize = e.MeasureString(stLastCall.CallType, fntBold);
                        e.DrawString(stLastCall.CallType, fntBold, BrushText,
                            (int)(this.Width - rcSize.Width - 5 * ScaleFactor.Width),
                            (int)(this.Height - rcSize.Height - 2 * ScaleFactor.Height));
                        fntBold.Dispose(); fntU.Dispose();
                        BrushText.Dispose();
                    }
        }
    }
}
