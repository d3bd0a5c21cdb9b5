/*
 * Button on a ScrollBar that advances the bar's position by one per step. A press steps once at
 * once; after one second, a timer then fires every 50 ms while the button is held. Ticks run on a
 * pool thread and post each step to the UI context captured on press. Release clears the flag and
 * disposes the timer.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for ScrollPageDownButton.
	/// </summary>
	public class ScrollPageDownButton : Button
	{
		/// <summary>
		/// Set on press and cleared on release; it is read on the timer thread and again inside the
		/// posted delegate, so a step queued just before release is dropped.
		/// </summary>
		private bool m_bStartScroll = false;
		
		System.Threading.Timer stateTimer;

		SynchronizationContext m_uiContext;

        public ScrollPageDownButton(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
		{
            // A zero width stretches the button to the parent's right edge, less the right offset.
            if (OriginalRect.Width == 0)
			{
				m_originalRect.Width = (UIParent.OriginalRect.Right - m_offsetRight) - m_originalRect.X;
			}
			if (OriginalRect.Height == 0)
			{
				m_originalRect.Height = 40;
			}
			// The parent bar records this height for its own layout.
			ScrollBar sb = UIParent as ScrollBar;
			sb.Height_PDBtn = m_originalRect.Height;
		}

		private void StepDownFunc()
		{
			ScrollBar sb = UIParent as ScrollBar;
			sb.SetScrollPos(sb.ScrollPos + 1);
		}

		/// <summary>
		/// This runs on a thread-pool thread, so it hands the step to the UI thread once the
		/// flag is set.
		/// </summary>
		private void TimerProc(Object stateInfo)
		{
			if (m_bStartScroll)
			{
				SynchronizationContext ctx = m_uiContext;
				if (ctx != null)
				{
					ctx.Post(delegate(object s) { if (m_bStartScroll) StepDownFunc(); }, null);
				}
				else
				{
					StepDownFunc();
				}
			}
			else
			{
				return;
			}
		}
	
		public override void Loaded()
		{
			// A button laid out at the parent's top moves to the bottom. With a parent height of
			// 200 and a button height of 40, the offset is 200 - 41 = 159.
			if (this.OriginalRect.Top == UIParent.OriginalRect.Top)
			{
				Rectangle r = OriginalRect;
				int iheight = UIParent.OriginalRect.Height - (m_originalRect.Height + 1);
				r.Offset(0, iheight);
				m_offsetTop = iheight;
				OriginalRect = r;
			}
			base.Loaded();
		}

		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			m_bStartScroll = true;
			// Captured on the UI thread so that timer ticks can marshal steps back to it; when no
			// context exists, ticks step directly.
			m_uiContext = SynchronizationContext.Current;
			StepDownFunc();
			base.OnMouseDown(sender, e);

			AutoResetEvent autoEvent = new AutoResetEvent(false);
			TimerCallback timerDelegate = new TimerCallback(TimerProc);
			stateTimer = new System.Threading.Timer(timerDelegate, autoEvent, 1000, 50);
		}

		protected override void OnMouseUp(object sender, MouseEventArgs e)
		{
			base.OnMouseUp(sender, e);
			m_bStartScroll = false;
			stateTimer.Dispose();
		}

		protected override void OnMouseLeave(object sender, EventArgs e)
		{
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
