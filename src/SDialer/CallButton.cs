/*
 * Shows a picture button whose image switches between a call picture and an end-call picture
 * depending on whether a call is active, and can overlay a centred red marker text. The active
 * state starts from the registry's active-call count. After that, the message window's
 * CallInProgress event keeps it current and forces a repaint, so PaintArea picks the matching
 * image before the base class draws it.
 */
using System.Drawing;
using System.Windows.Forms;


namespace SDialer
{
    public class CallButton : PictureButton
    {
        public Image bmImageCall = null;
        public Image bmImageCallEnd = null;

        /// <summary>
        /// Seeded once at construction from the number of active calls; afterwards only the event
        /// handler changes it.
        /// </summary>
        bool blCallInProgress = SDRegistry.PhoneActiveCallCount>0;

        public CallButton(MsgWindow wnd)
        {
            wnd.CallInProgress += new MsgWindow.EventHandlerCallInProgress(this.msgWindow_CallInProgress);
        }

        private void msgWindow_CallInProgress(object sender, bool callinprogress)
        {
            blCallInProgress = callinprogress;
            this.Invalidate();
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
                return this.Text.Length > 0;
            }
            set
            {
                if (value)
                    this.Text = "!";
                else
                    this.Text = "";
            }
        }
        public static Color colorText = Color.Red;
        protected override void PaintArea(Graphics e)
        {
            if (blCallInProgress)
                this.bmImage = bmImageCallEnd;
            else
                this.bmImage = bmImageCall;
            base.PaintArea(e);
            if (this.Text.Length > 0)
            {
                SizeF size = e.MeasureString(this.Text, this.Font);
                SolidBrush brush = new SolidBrush(colorText);
                // Shifting right by one halves the free space to centre the text; e.g. a 100-pixel
                // client with 40-pixel text starts at 30.
                e.DrawString(this.Text, this.Font, brush,
                    (this.ClientRectangle.Width - (int)size.Width) >> 1,
                    (this.ClientRectangle.Height - (int)size.Height) >> 1
                    );
                brush.Dispose();
            }
        }
    }
}
