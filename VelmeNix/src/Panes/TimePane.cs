/*
 * Shows the current date and time in the pane's "time" text, refreshed by a Windows Forms timer
 * that runs only while the pane is visible.
 */
using System;
using System.Threading;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;

namespace VelmeNix.Panes
{
    public class TimePane : Pane
    {
        private Text mTime;
        private System.Windows.Forms.Timer clocktimer;
  
        public TimePane(UIObject parent, XmlNode node, int iAssembly)
            :base(parent, node, iAssembly)
        {
        }

        public override void Loaded ()
        {
            base.Loaded();

            mTime = this["time"] as Text;

            clocktimer = new System.Windows.Forms.Timer();
            // 1000 ms, so the text changes once a second.
            clocktimer.Interval = 1000;
            clocktimer.Tick += new EventHandler(UpdateProc); 
            clocktimer.Start();

        }

        protected void UpdateProc(object sender, EventArgs arg)
        {
            UpdateTime();
        }

        public override void UpdateTime()
        {
            //don't update the time unless we are visible
            if(!this.Visible)
                return;

            DateTime RightNow = DateTime.Now;
            // "F" is the current culture's full date/time pattern: long date plus long time.
            string time = RightNow.ToString("F");

            if(mTime != null)
                mTime.Name = time;
        }

        public override bool Visible  
        { 
            // Starts or stops the timer along with visibility; the timer exists only after Loaded,
            // so this setter relies on Loaded having run.
            set 
            { 
                base.Visible = value;
                if (value)
                    clocktimer.Start();
                else clocktimer.Stop();
            } 
            
            get 
            { 
                return base.Visible;
            }
        }
    }
}
