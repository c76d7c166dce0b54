/*
 * Receives window messages on a message window and turns the ones it recognises into .NET events
 * for contact-store changes, key presses and releases, call start and end, and talking state. Each
 * event is backed by a private delegate field that its accessors add to and remove from. WndProc
 * invokes an event only when a handler is attached, then passes every message on to the base
 * MessageWindow.
 */
namespace SDialer
{
    using Microsoft.WindowsCE.Forms;
    using System;
    using System.Windows.Forms;

    public class MsgWindow : MessageWindow
    {
        private const int WM_APP = 32768;
        /// <summary>
        /// The PIM values sit above WM_APP, for example 33024 is 32768 + 256.
        /// </summary>
        private const int PIM_ITEM_CREATED_LOCAL = 33024;
        private const int PIM_ITEM_DELETED_LOCAL = 33025;
        private const int PIM_ITEM_CHANGED_LOCAL = 33026;
        private const int PIM_ITEM_CREATED_REMOTE = 33029;
        private const int PIM_ITEM_DELETED_REMOTE = 33030;
        private const int PIM_ITEM_CHANGED_REMOTE = 33031;
        private const int WM_KEYDOWN = 256;
        private const int WM_KEYUP = 257;
        private const int WM_CALL_DROPED = 1025;
        private const int WM_CALL_ACTIVE = 1026;
        private const int WM_PHONE_CALL_TALKING = 1027;
        private const int WM_SDCAP_HANDLE = 1028;
        /// <summary>
        /// Each backing delegate stays null until a handler is added, so a message with no
        /// subscribers does nothing beyond the base call.
        /// </summary>
        private MsgWindow.EventHandler ContactsChangedEvent;
        private MsgWindow.EventHandlerCallInProgress CallInProgressEvent;
        private MsgWindow.EventHandlerTalkInProgress TalkInProgressEvent;
        private MsgWindow.EventHandlerKeyDownUp KeyDownEvent;
        private MsgWindow.EventHandlerKeyDownUp KeyUpEvent;
        public event MsgWindow.EventHandler ContactsChanged
        {
            add 
            { 
                ContactsChangedEvent += value; 
            }
            remove 
            { 
                ContactsChangedEvent -= value; 
            }
        }

        public event MsgWindow.EventHandlerCallInProgress CallInProgress
        {
            add 
            { 
                CallInProgressEvent += value; 
            }
            remove 
            { 
                CallInProgressEvent -= value; 
            }
        }

        public event MsgWindow.EventHandlerTalkInProgress TalkInProgress
        {
            add 
            { 
                TalkInProgressEvent += value; 
            }
            remove 
            { 
                TalkInProgressEvent -= value; 
            }
        }

        public event MsgWindow.EventHandlerKeyDownUp KeyDown
        {
            add 
            { 
                this.KeyDownEvent += value; 
            }
            remove 
            { 
                this.KeyDownEvent -= value; 
            }
        }

        public event MsgWindow.EventHandlerKeyDownUp KeyUp
        {
            add 
            { 
                this.KeyUpEvent += value; 
            }
            remove 
            { 
                this.KeyUpEvent -= value; 
            }
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            switch (m.Msg)
            {
                case PIM_ITEM_CREATED_LOCAL:
                case PIM_ITEM_DELETED_LOCAL:
                case PIM_ITEM_CHANGED_LOCAL:
                case PIM_ITEM_CREATED_REMOTE:
                case PIM_ITEM_DELETED_REMOTE:
                // All six create, delete and change messages, local or remote, raise the same
                // ContactsChanged event with empty arguments, so handlers cannot tell which kind
                // of change happened.
                case PIM_ITEM_CHANGED_REMOTE:
                    if (this.ContactsChangedEvent != null)
                    {
                        this.ContactsChangedEvent(this, new EventArgs());
                    }
                    break;

                case WM_KEYDOWN:
                    if (this.KeyDownEvent != null)
                    {
                        // WParam carries the key code and is cast directly to Keys, so a WParam of
                        // 13 becomes Keys.Enter.
                        this.KeyDownEvent(this, new KeyEventArgs((Keys)m.WParam.ToInt32()));
                    }
                    break;

                case WM_KEYUP:
                    if (this.KeyUpEvent != null)
                    {
                        this.KeyUpEvent(this, new KeyEventArgs((Keys)m.WParam.ToInt32()));
                    }
                    break;

                // The dropped message reports false and the active message reports true, both
                // through CallInProgress.
                case WM_CALL_DROPED:
                    if (this.CallInProgressEvent != null)
                    {
                        this.CallInProgressEvent(this, false);
                    }
                    break;

                case WM_CALL_ACTIVE:
                    if (this.CallInProgressEvent != null)
                    {
                        this.CallInProgressEvent(this, true);
                    }
                    break;

                case WM_PHONE_CALL_TALKING:
                    if (this.TalkInProgressEvent != null)
                    {
                        // The talking flag given to handlers is read from
                        // SDRegistry.PhoneCallTalking when the message arrives, not taken from the
                        // message.
                        this.TalkInProgressEvent(this, SDRegistry.PhoneCallTalking);
                    }
                    break;

                // These messages are matched but raise no event, and they go on to the base
                // handler like any unmatched message.
                case WM_SDCAP_HANDLE:
                    break;

                case 33027:
                case 33028:
                    break;
            }
            // This runs after every case, so subscribers run before the base MessageWindow sees
            // the message.
            base.WndProc(ref m);
        }

        public delegate void EventHandler(object sender, EventArgs e);

        /// <summary>
        /// The bool carries the new call state in place of event arguments.
        /// </summary>
        public delegate void EventHandlerCallInProgress(object sender, bool callinprogress);

        public delegate void EventHandlerKeyDownUp(object sender, KeyEventArgs e);

        public delegate void EventHandlerTalkInProgress(object sender, bool talkinprogress);
    }

}
