/*
 * Drives a message-box pane. After the layout loads, it finds the title, body, icon and four
 * buttons (OK, Yes, No, Cancel) by name, records each button's layout top as a slot, and hooks
 * their clicks. A caller sets the texts, the icon and the button set, may arm a one-shot timeout,
 * and then reads Result. SetAvailableButtons hides unused buttons and moves the shown ones up into
 * the lowest free slots so no gaps are left. A click or the timeout writes m_result and stops the
 * timer; the timer callback runs on a thread-pool thread, so the timer fields are guarded by
 * m_timerLock. Reset returns Result to None before the pane is reused.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CommonUIManaged.Utility;

using CommonUIManaged.PlugIn;
using CommonUIManaged;
using CommonUIManaged.Engine;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;



namespace CommonUIManaged.UIObjects
{
    public class MessageBoxPane : Pane
    {
        /// <summary>
        /// None until a button click or the timeout sets it; Reset puts it back to None.
        /// </summary>
        protected DialogResult m_result = DialogResult.None;
        protected MessageBox.SOLDANEXMessageBoxButtons m_msgButons = MessageBox.SOLDANEXMessageBoxButtons.OK;

        protected Text m_title;
        protected Text m_body;
        protected Bitmap m_icon;

        protected Button m_Yes;
        protected Button m_No;
        protected Button m_OK;
        protected Button m_Cancel;

        /// <summary>
        /// Layout tops of the OK, Yes, No and Cancel buttons as loaded, captured in
        /// RegisterButtons. SetAvailableButtons uses them as slots one to four. A slot stays 0 when
        /// its button is missing from the layout.
        /// </summary>
        protected int m_OneTop = 0;
        protected int m_TwoTop = 0;
        protected int m_ThreeTop = 0;
        protected int m_FourTop = 0;

        /// <summary>
        /// One-shot timer armed by SetTimer; null when no timeout is pending.
        /// </summary>
        private System.Threading.Timer m_timer;
        /// <summary>
        /// State object handed to the current timer. TimerProc compares its callback state against
        /// this to ignore ticks from a timer that has since been replaced or stopped.
        /// </summary>
        private object m_timerState;
        /// <summary>
        /// Guards m_timer and m_timerState between the UI thread and the thread-pool timer
        /// callback.
        /// </summary>
        private readonly object m_timerLock = new object();

        /// <summary>
        /// Write-only; Loaded must have found the title element first, since m_title is null before
        /// then.
        /// </summary>
        public string Title
        {
            set
            {
                m_title.Name = value;
            }
        }

        /// <summary>
        /// Same precondition as Title: m_body is only set once Loaded has run.
        /// </summary>
        public string Body
        {
            set
            {
                m_body.Name = value;
            }
        }

        /// <summary>
        /// Read by the caller after showing the pane; Abort means the timeout fired before any
        /// button was pressed.
        /// </summary>
        public DialogResult Result
        {
            get
            {
                return m_result;
            }
        }

        public MessageBoxPane(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }

        /// <summary>
        /// Finds children by name. The as casts leave a field null when the element is absent or of
        /// another type, and RegisterButtons skips null buttons. Must run before the setters or
        /// SetAvailableButtons, which read these fields.
        /// </summary>
        public override void Loaded()
        {
            m_title = this["box.title"] as Text;
            m_body = this["box.body"] as Text;
            m_icon = this["box.icon"] as Bitmap;

            m_Yes = this["yes.button"] as Button;
            m_No = this["no.button"] as Button;
            m_OK = this["ok.button"] as Button;
            m_Cancel = this["cancel.button"] as Button;

            RegisterButtons();
        }

        /// <summary>
        /// Call before showing a reused pane; otherwise Result still holds the previous answer.
        /// </summary>
        public void Reset()
        {
            m_result = DialogResult.None;
        }

        /// <summary>
        /// The tops are read here from the layout as loaded, before SetAvailableButtons starts
        /// moving buttons, so the slots keep the original positions however often the button set
        /// changes later.
        /// </summary>
        private void RegisterButtons()
        {
            if (m_OK != null)
            {
                m_OK.Click += new EventHandler(this.OnOKClick);
                m_OneTop = m_OK.OriginalRect.Top;
            }

            if (m_Yes != null)
            {
                m_Yes.Click += new EventHandler(this.OnYesClick);
                m_TwoTop = m_Yes.OriginalRect.Top;
            }

            if (m_No != null)
            {
                m_No.Click += new EventHandler(this.OnNoClick);
                m_ThreeTop = m_No.OriginalRect.Top;
            }

            if (m_Cancel != null)
            {
                m_Cancel.Click += new EventHandler(this.OnCancelClick);
                m_FourTop = m_Cancel.OriginalRect.Top;
            }
        }

        /// <summary>
        /// A null texture hides the icon rather than clearing its image; a non-null one replaces
        /// the image and shows it.
        /// </summary>
        public void SetIcon(DirectUITexture icon)
        {
            if (icon == null)
            {
                m_icon.Visible = false;
            }
            else
            {
                m_icon.Image = icon;
                m_icon.Visible = true;
            }
        }

        /// <summary>
        /// First puts every button back in its own slot, because an earlier call may have moved it.
        /// Then it shows the requested set and moves later buttons up into free slots. Example,
        /// YesNoCancel: OK is hidden, Yes takes slot one (OK's top), No slot two and Cancel slot
        /// three. Sets already in natural order, such as OK, OKYes and OKYesNoCancel, need no
        /// moves. A value with no case leaves visibility as it was, with positions reset.
        /// </summary>
        public virtual void SetAvailableButtons(MessageBox.SOLDANEXMessageBoxButtons lButtons)
        {
            m_OK.OriginalRect = new Rectangle(m_OK.OriginalRect.Left, m_OneTop, m_OK.OriginalRect.Width, m_OK.OriginalRect.Height);

            m_Yes.OriginalRect = new Rectangle(m_Yes.OriginalRect.Left, m_TwoTop, m_Yes.OriginalRect.Width, m_Yes.OriginalRect.Height);

            m_No.OriginalRect = new Rectangle(m_No.OriginalRect.Left, m_ThreeTop, m_No.OriginalRect.Width, m_No.OriginalRect.Height);

            m_Cancel.OriginalRect = new Rectangle(m_Cancel.OriginalRect.Left, m_FourTop, m_Cancel.OriginalRect.Width, m_Cancel.OriginalRect.Height);

            switch (lButtons)
            {
                case MessageBox.SOLDANEXMessageBoxButtons.OK:        //only "OK button.
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = true;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = false;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = false;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = false;
                        }

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.Cancel:    //only "Cancel" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = false;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = true;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = false;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = false;
                        }

                        // A lone Cancel moves up to slot one, where OK would sit.
                        m_Cancel.OriginalRect = new Rectangle(m_Cancel.OriginalRect.Left, m_OneTop, m_Cancel.OriginalRect.Width, m_Cancel.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.OKCancel:  //"OK" and "Cancel" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = true;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = true;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = false;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = false;
                        }

                        // OK keeps slot one, and Cancel moves up to slot two, in place of the
                        // hidden Yes.
                        m_Cancel.OriginalRect = new Rectangle(m_Cancel.OriginalRect.Left, m_TwoTop, m_Cancel.OriginalRect.Width, m_Cancel.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.Yes:       //only "Yes" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = false;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = false;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = true;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = false;
                        }

                        // A lone Yes takes slot one.
                        m_Yes.OriginalRect = new Rectangle(m_Yes.OriginalRect.Left, m_OneTop, m_Yes.OriginalRect.Width, m_Yes.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.OKYes:         //"OK" and "Yes" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = true;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = false;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = true;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = false;
                        }

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.YesCancel:     //"Yes" and "Cancel" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = false;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = true;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = true;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = false;
                        }

                        // With OK hidden, Yes takes slot one and Cancel slot two.
                        m_Yes.OriginalRect = new Rectangle(m_Yes.OriginalRect.Left, m_OneTop, m_Yes.OriginalRect.Width, m_Yes.OriginalRect.Height);

                        m_Cancel.OriginalRect = new Rectangle(m_Cancel.OriginalRect.Left, m_TwoTop, m_Cancel.OriginalRect.Width, m_Cancel.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.OKCancelYes:       //"OK", "Cancel" and "Yes" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = true;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = true;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = true;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = false;
                        }

                        // Yes keeps its natural slot two, so Cancel takes slot three directly
                        // after it.
                        m_Cancel.OriginalRect = new Rectangle(m_Cancel.OriginalRect.Left, m_ThreeTop, m_Cancel.OriginalRect.Width, m_Cancel.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.No:                // only "No" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = false;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = false;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = false;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = true;
                        }

                        // A lone No takes slot one.
                        m_No.OriginalRect = new Rectangle(m_No.OriginalRect.Left, m_OneTop, m_No.OriginalRect.Width, m_No.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.OKNo:          // "OK" and "No" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = true;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = false;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = false;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = true;
                        }

                        // No moves into slot two, right after OK.
                        m_No.OriginalRect = new Rectangle(m_No.OriginalRect.Left, m_TwoTop, m_No.OriginalRect.Width, m_No.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.NoCancel:          // "No" and "Cancel" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = false;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = true;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = false;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = true;
                        }

                        // With OK and Yes hidden, No takes slot one and Cancel slot two.
                        m_No.OriginalRect = new Rectangle(m_No.OriginalRect.Left, m_OneTop, m_No.OriginalRect.Width, m_No.OriginalRect.Height);

                        m_Cancel.OriginalRect = new Rectangle(m_Cancel.OriginalRect.Left, m_TwoTop, m_Cancel.OriginalRect.Width, m_Cancel.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.OKNoCancel:            // "OK", "No" and "Cancel" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = true;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = true;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = false;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = true;
                        }

                        // No and Cancel each move up one slot to fill the gap left by the hidden
                        // Yes.
                        m_No.OriginalRect = new Rectangle(m_No.OriginalRect.Left, m_TwoTop, m_No.OriginalRect.Width, m_No.OriginalRect.Height);

                        m_Cancel.OriginalRect = new Rectangle(m_Cancel.OriginalRect.Left, m_ThreeTop, m_Cancel.OriginalRect.Width, m_Cancel.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.YesNo:             //"Yes" and "No" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = false;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = false;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = true;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = true;
                        }

                        // With OK hidden, Yes and No fill slots one and two.
                        m_Yes.OriginalRect = new Rectangle(m_Yes.OriginalRect.Left, m_OneTop, m_Yes.OriginalRect.Width, m_Yes.OriginalRect.Height);
                        m_No.OriginalRect = new Rectangle(m_No.OriginalRect.Left, m_TwoTop, m_No.OriginalRect.Width, m_No.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.OKYesNo:               //"OK", "Yes" and "No" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = true;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = false;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = true;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = true;
                        }

                        m_Yes.OriginalRect = new Rectangle(m_Yes.OriginalRect.Left, m_TwoTop, m_Yes.OriginalRect.Width, m_Yes.OriginalRect.Height);
                        m_No.OriginalRect = new Rectangle(m_No.OriginalRect.Left, m_ThreeTop, m_No.OriginalRect.Width, m_No.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.YesNoCancel:                   //"Yes", "No" and "Cancle" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = false;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = true;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = true;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = true;
                        }

                        m_Yes.OriginalRect = new Rectangle(m_Yes.OriginalRect.Left, m_OneTop, m_Yes.OriginalRect.Width, m_Yes.OriginalRect.Height);
                        m_No.OriginalRect = new Rectangle(m_No.OriginalRect.Left, m_TwoTop, m_No.OriginalRect.Width, m_No.OriginalRect.Height);
                        m_Cancel.OriginalRect = new Rectangle(m_Cancel.OriginalRect.Left, m_ThreeTop, m_Cancel.OriginalRect.Width, m_Cancel.OriginalRect.Height);

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.OKYesNoCancel:             // "OK", "Yes", "No" and "Cancle" button
                    {
                        if (m_OK != null)
                        {
                            m_OK.Visible = true;
                        }

                        if (m_Cancel != null)
                        {
                            m_Cancel.Visible = true;
                        }

                        if (m_Yes != null)
                        {
                            m_Yes.Visible = true;
                        }

                        if (m_No != null)
                        {
                            m_No.Visible = true;
                        }

                        break;
                    }

            }

        }

        /// <summary>
        /// Runs on a thread-pool thread when the timeout elapses. The state check drops a tick
        /// whose timer SetTimer or StopTimer has already replaced, so a late tick cannot overwrite
        /// a newer answer with Abort. Calling StopTimer while holding the lock works because C#
        /// locks are re-entrant on the same thread.
        /// </summary>
        private void TimerProc(object stateInfo)
        {
            lock (m_timerLock)
            {
                if (stateInfo != m_timerState)
                    return;
                m_result = DialogResult.Abort;
                StopTimer();
            }
        }

        /// <summary>
        /// With no timer pending it only clears the fields. Clearing m_timerState is what makes any
        /// already-queued callback return without effect.
        /// </summary>
        private void StopTimer()
        {
            lock (m_timerLock)
            {
                if (null != m_timer)
                    m_timer.Dispose();
                m_timer = null;
                m_timerState = null;
            }
        }

        /// <summary>
        /// timeout is in seconds: it is multiplied by 1000 for the timer's millisecond due time, so
        /// 30 gives 30000 ms. The Infinite period makes the timer fire only once. Any earlier timer
        /// is stopped first. The new event object is used here only as a unique state token for
        /// TimerProc's check.
        /// </summary>
        public void SetTimer(long timeout)
        {
            AutoResetEvent autoEvent = new AutoResetEvent(false);

            TimerCallback tcb = this.TimerProc;
            lock (m_timerLock)
            {
                StopTimer();
                m_timer = new System.Threading.Timer(tcb, autoEvent, timeout * 1000, Timeout.Infinite);
                m_timerState = autoEvent;
            }
        }

        /// <summary>
        /// Only the four single-button values change a label; the OKCancel and default cases change
        /// nothing. Each labelled case expects its button to have been found in Loaded.
        /// </summary>
        public void SetButtonText(MessageBox.SOLDANEXMessageBoxButtons buttonID, string strText)
        {
            switch (buttonID)
            {
                case MessageBox.SOLDANEXMessageBoxButtons.OK:
                    {
                        m_OK.Name = strText;

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.Cancel:
                    {
                        m_Cancel.Name = strText;

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.Yes:
                    {
                        m_Yes.Name = strText;

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.No:
                    {
                        m_No.Name = strText;

                        break;
                    }

                case MessageBox.SOLDANEXMessageBoxButtons.OKCancel:
                    {

                        break;
                    }

                default:
                    {

                        break;
                    }
            }

        }

        /// <summary>
        /// Each answer stops the timer before recording the result, so a pending timeout can no
        /// longer turn it into Abort.
        /// </summary>
        private void OnYes()
        {
            StopTimer();
            m_result = DialogResult.Yes;
        }

        private void OnNo()
        {
            StopTimer();
            m_result = DialogResult.No;
        }

        private void OnOK()
        {
            StopTimer();
            m_result = DialogResult.OK;
        }

        private void OnCancel()
        {
            StopTimer();
            m_result = DialogResult.Cancel;
        }

        /// <summary>
        /// Click handlers wired in RegisterButtons; sender and args are ignored.
        /// </summary>
        public void OnYesClick(object sender, EventArgs e)
        {
            OnYes();
        }

        public void OnNoClick(object sender, EventArgs e)
        {
            OnNo();
        }

        public void OnOKClick(object sender, EventArgs e)
        {
            OnOK();
        }

        public void OnCancelClick(object sender, EventArgs e)
        {
            OnCancel();
        }

    }

}
