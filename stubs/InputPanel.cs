// Stand-in for the phone's soft input panel (Microsoft.WindowsCE.Forms.InputPanel): hidden at
// start; showing or hiding it raises EnabledChanged. Its bounds are the phone's keyboard strip at
// the foot of the 240x320 screen.
using System;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        private bool enabled = false;

        public event EventHandler EnabledChanged;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                if (EnabledChanged != null)
                    EnabledChanged(this, EventArgs.Empty);
            }
        }

        public Rectangle Bounds
        {
            get { return new Rectangle(0, 240, 240, 80); }
        }
    }
}
