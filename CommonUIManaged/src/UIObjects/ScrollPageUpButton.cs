/*
 * Each press moves the parent scroll bar's position back by one, and holding the button repeats
 * the step. A thread-pool timer posts each repeat to the UI context captured on press. Release
 * clears the shared flag before disposing the timer, so steps already queued do nothing.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Threading;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for ScrollPageUpButton.
	/// </summary>
	public class ScrollPageUpButton : Button
	{
		private bool m_bStartScroll = false;

		System.Threading.Timer stateTimer;

		private SynchronizationContext m_uiContext;

        public ScrollPageUpButton(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
		{
            // A zero width runs the button to the parent's right edge, less the right offset.
            if (OriginalRect.Width == 0)
			{
				m_originalRect.Width = (UIParent.OriginalRect.Right - m_offsetRight) - m_originalRect.X;
			}
			if (OriginalRect.Height == 0)
			{
				m_originalRect.Height = 40;
			}
			ScrollBar sb = UIParent as ScrollBar;
			sb.Height_PUBtn = m_originalRect.Height;
		}

		private void StepUpFunc()
		{
			ScrollBar sb = UIParent as ScrollBar;
			sb.SetScrollPos(sb.ScrollPos - 1);
		}

		public void TimerProc(Object stateInfo)
		{
			if (m_bStartScroll)
			{
				// With no captured context, the step runs on the timer thread itself.
				SynchronizationContext ctx = m_uiContext;
				if (ctx != null)
				{
					ctx.Post(delegate(object s) { if (m_bStartScroll) StepUpFunc(); }, null);
				}
				else
				{
					StepUpFunc();
				}
			}
		
			else
			{
				return;
			}

		}

		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			base.OnMouseDown(sender, e);
			// Capturing the context here, on the UI thread, lets the timer ticks post back to it.
			m_bStartScroll = true;
			m_uiContext = SynchronizationContext.Current;
			StepUpFunc();
			
			AutoResetEvent autoEvent = new AutoResetEvent(false);
			TimerCallback timerDelegate = new TimerCallback(TimerProc);
			// The first step comes at once; repeats start after one second and then come every 50
			// milliseconds.
			stateTimer = new System.Threading.Timer(timerDelegate, autoEvent, 1000, 50);
		}

		protected override void OnMouseUp(object sender, MouseEventArgs e)
		{
			base.OnMouseUp(sender, e);
			// With the flag cleared, any tick that is still pending does nothing.
			m_bStartScroll = false;
			stateTimer.Dispose();
		}

		protected override void OnMouseLeave(object sender, EventArgs e)
		{
			// Once the mouse is captured, the button keeps its pressed state when the pointer
			// leaves.
			if(!Capture)
			{
				SetState("normal");
			}
		}

		public override void SetFocus()
		{
			base.SetFocus();
			ScrollBar sb = UIParent as ScrollBar;
			sb.SetFocus();
		}

    }
}
