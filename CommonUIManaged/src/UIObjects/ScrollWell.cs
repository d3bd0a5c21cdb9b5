/*
 * Track of a ScrollBar holding a child named scroll.button as its thumb. Clicking above or below
 * the thumb pages the parent once, then a timer (one second delay, 50 ms period) keeps paging
 * until the thumb reaches the click point or the button is released. One lock guards the flag,
 * click point and timer shared by the UI handlers and timer callbacks. It also sizes and places
 * the thumb from step counts given by the caller.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for ScrollWell.
	/// </summary>
	public partial class ScrollWell : Pane
	{
		/// <summary>
		/// Only Y is used: the press position, compared with the thumb's current rectangle on each
		/// tick.
		/// </summary>
		private Point pClick;
		private bool m_bStartScroll;
		System.Threading.Timer stateTimer;
		private readonly object m_scrollLock = new object();

		protected override void OnMouseEnter(object sender, EventArgs e)
		{
			 Debug.WriteLine(m_szID + ": OnMouseEnter");
            // Takes focus from whatever object under the parent holds it, then focuses this well
            // and, through SetFocus, the parent bar.
            UIObject parent = UIParent.FindObjectWithFocus( this );

			if (parent != null && parent != this)
			{
				parent.KillFocus();
			}

			SetFocus();
		}

		/// <summary>
		/// Thumb height is the well height minus Distance times the step size. If that product
		/// exceeds the well height, the parent's step size shrinks to (height - 10) / Distance,
		/// leaving a 10-pixel thumb. For example, height 110, Distance 50 and step 3 give 150 &gt;
		/// 110, so the step becomes 2 and the thumb is 10 tall. Returns false when there is no
		/// thumb child.
		/// </summary>
		public bool resetscrollbuttonsize( int Distance, double perstepsize)
		{
			double PerStepSize = perstepsize;
			
			if (Distance*perstepsize > OriginalRect.Height)
			{
				ScrollBar sb = UIParent as ScrollBar;

				sb.PerStepSize = (double)(OriginalRect.Height-10)/(double)Distance;
				PerStepSize = sb.PerStepSize;
			}

			int Height = (int)(OriginalRect.Height - Distance*PerStepSize);

			ScrollButton scrollButton = m_children["scroll.button"] as ScrollButton;

			if (scrollButton == null)
			{
				return false;
			}

			scrollButton.SetNewHeight(Height);
			return true;
		}

		public bool resetscrollbuttonPosition(int PageDistance, double perstepsize)
		{
			// The thumb offset is the step size times the page distance, truncated; 2.5 times 3
			// gives 7.
			int setY = (int)(perstepsize*PageDistance);
			
			ScrollButton scrollButton = m_children["scroll.button"] as ScrollButton;

			if (scrollButton == null)
			{
				return false;
			}

			scrollButton.SetNewPositonWithValue(setY);
			return true;
		}

		private void PageDownFunc()
		{
			ScrollBar sb = UIParent as ScrollBar;
			sb.DoPageDown();
		}

		private void PageUpFunc()
		{
			ScrollBar sb = UIParent as ScrollBar;
			sb.DoPageUp();
		}

		public void DownTimerProc(Object stateInfo)
		{
			lock (m_scrollLock)
			{
			if (m_bStartScroll)
			{
				ScrollButton scrollButton = m_children["scroll.button"] as ScrollButton;

				if (scrollButton == null)
				{
					return;
				}

				Rectangle rectangle = scrollButton.CurrentRect;

				// Paging continues while the click lies below the thumb. Once the thumb covers or
				// passes it, the flag is cleared and the timer disposed, so the thumb stops under
				// the pointer.
				if (pClick.Y > rectangle.Bottom)
				{
					PageDownFunc();
				}
				else
				{
					m_bStartScroll = false;
					stateTimer.Dispose();
				}
			}
				
			else
			{
				return;
			}
			}

		}

		public void UpTimerProc(Object stateInfo)
		{
			lock (m_scrollLock)
			{
			if (m_bStartScroll)
			{
				ScrollButton scrollButton = m_children["scroll.button"] as ScrollButton;

				if (scrollButton == null)
				{
					return;
				}

				Rectangle rectangle = scrollButton.CurrentRect;

				// The mirror of the page-down check: paging continues while the click lies above
				// the thumb's top.
				if (pClick.Y < rectangle.Top)
				{
					PageUpFunc();
				}
				else
				{	
					m_bStartScroll = false;
					stateTimer.Dispose();
				}
			}
		
			else
			{
				return;
			}
			}

		}

		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			base.OnMouseDown(sender, e);
			lock (m_scrollLock)
			{
			m_bStartScroll = true;	
			ScrollButton scrollButton = m_children["scroll.button"] as ScrollButton;

			if (scrollButton == null)
			{
				return;
			}

			Rectangle rectangle = scrollButton.CurrentRect;
			pClick.Y = e.Y;
			// Below the thumb pages down and above pages up. A click within the thumb's vertical
			// span starts no timer, though the flag stays set until release.
			if (pClick.Y > rectangle.Bottom)
			{
				PageDownFunc();
				AutoResetEvent autoEvent = new AutoResetEvent(false);
				TimerCallback timerDelegate = new TimerCallback(DownTimerProc);
				stateTimer = new System.Threading.Timer(timerDelegate, autoEvent, 1000, 50);
			}

			if (pClick.Y < rectangle.Top)
			{
				PageUpFunc();
				AutoResetEvent autoEvent = new AutoResetEvent(false);
				TimerCallback timerDelegate = new TimerCallback(UpTimerProc);
				stateTimer = new System.Threading.Timer(timerDelegate, autoEvent, 1000, 50);
			}
			}

		}

		protected override void OnMouseUp(object sender, MouseEventArgs e)
		{
			base.OnMouseUp(sender, e);
			lock (m_scrollLock)
			{
			if (m_bStartScroll)
			{
				m_bStartScroll = false;
				if (stateTimer != null)
				{
					stateTimer.Dispose();
				}
			}
			}
		}

		protected override void OnMouseLeave(object sender, EventArgs e)
		{
			// Forwards the leave to every child, the thumb included, instead of calling the base
			// handler.
			foreach (DictionaryEntry child in m_children)
			{
				UIObject childObj = child.Value as UIObject;
				RaiseMouseLeaveEvent(childObj, e);
			}
		}

		public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)	
		{
			// A well laid out at the parent's top is shifted down by the up button's height minus
			// one, and that shift is stored as its top offset. Afterwards the tops differ, unless
			// the shift is zero, so later renders skip this.
			if (OriginalRect.Top == UIParent.OriginalRect.Top)
			{
				ScrollBar sb = UIParent as ScrollBar;
				Rectangle r = OriginalRect;
				int iheight = sb.Height_PUBtn - 1;
				r.Offset(0, iheight);
				m_offsetTop = iheight;
				OriginalRect = r;
			}

			base.RenderClient(device);
		}

		public override void Loaded()
		{
			base.Loaded ();
			// Any child holding focus after loading loses it.
			if (FocusItem != null)
			{
				FocusItem.KillFocus();
			}
		}

		public override void SetFocus()
		{
			base.SetFocus();
			ScrollBar sb = UIParent as ScrollBar;
			sb.SetFocus();
		}

		public override void KillFocus()
		{
			// Clears the focus flag and focus item directly, without calling the base method.
			m_bFocus = false;
			m_focusItem = null;
		}

    }
}
