/*
 * Track of a horizontal scroll bar that holds the thumb child "scroll.button". A click left or
 * right of the thumb pages once at once, and a timer then repeats the page step until the thumb
 * reaches the click point or the mouse is released. The track also sizes and places the thumb from
 * the parent's step count and step size. On render it moves itself right past the parent's page-up
 * button.
 */
using System;
using System.Collections;
using System.Drawing;
using CommonUIManaged.Engine;
using System.Threading;

using Microsoft.DirectX.Direct3D ; 

namespace CommonUIManaged.UIObjects
{
	public class HorzScrollWell : Pane
	{
		private System.Drawing.Point pClick;
		private bool	m_bStartScroll;
		private System.Threading.Timer stateTimer;

		public HorzScrollWell(UIObject parent, System.Xml.XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}
		
		protected override void OnMouseEnter(object sender, EventArgs e)
		{
			System.Diagnostics.Debug.Write(m_szID + ": OnMouseEnter");
			UIObject obj = UIParent.FindObjectWithFocus(this);
			if (obj != null && (obj != this))
			{
				obj.KillFocus();
			}
			SetFocus();
		}

		/// <summary>
		/// Thumb width is the track width minus Distance steps. If the steps don't fit, the
		/// parent's PerStepSize is shrunk to (width-5)/Distance. Example: width 200, Distance 30,
		/// step 10 gives 300 &gt; 200, so the step becomes 6 and the thumb 200-180 = 20 wide.
		/// </summary>
		public bool resetscrollbuttonsize(int Distance, int perstepsize)
		{
			int wsize = perstepsize;
			if (Distance* perstepsize > OriginalRect.Width)
			{
				HorzScrollBar parent = UIParent as HorzScrollBar;
				parent.PerStepSize = (OriginalRect.Width-5)/Distance;
				wsize = parent.PerStepSize;
			}
			


			int newsize = OriginalRect.Width - Distance*wsize;
			HorzScrollButton btn = m_children[@"scroll.button"] as HorzScrollButton;
			btn.SetNewWidth(newsize);
			return true;
		}

		/// <summary>
		/// The offset is steps times step size, from the track's left edge. The button clamps it
		/// into the track.
		/// </summary>
		public bool resetscrollbuttonPosition(int PageDistance, int perstepsize)
		{
			int newpos = perstepsize*PageDistance;
			HorzScrollButton btn = m_children[@"scroll.button"] as HorzScrollButton;
			btn.SetNewPositonWithValue(newpos);
			return true;
		}

		private void PageDownFunc()
		{
			HorzScrollBar parent = UIParent as HorzScrollBar;
			parent.DoPageDown();
		}

		private void PageUpFunc()
		{
			HorzScrollBar parent = UIParent as HorzScrollBar;
			parent.DoPageUp();
		}

		/// <summary>
		/// Keeps paging while the click point lies right of the thumb. Once the thumb covers or
		/// passes it, scrolling stops and the timer is disposed.
		/// </summary>
		public void DownTimerProc(Object stateInfo)
		{
			if (m_bStartScroll)
			{
				Rectangle r;
				HorzScrollButton btn = m_children[@"scroll.button"] as HorzScrollButton;
				r = btn.CurrentRect;
				if (pClick.X > r.Right)
				{
					PageDownFunc();
				}
				else
				{
					m_bStartScroll = false;
					stateTimer.Dispose();
				}
			}
		}

		/// <summary>
		/// Mirror of DownTimerProc for clicks left of the thumb.
		/// </summary>
		public void UpTimerProc(Object stateInfo)
		{
			if (m_bStartScroll)
			{
				Rectangle r;
				HorzScrollButton btn = m_children[@"scroll.button"] as HorzScrollButton;
				r = btn.CurrentRect;
				if (pClick.X < r.Left)
				{
					PageUpFunc();
				}
				else
				{
					m_bStartScroll = false;
					stateTimer.Dispose();
				}
			}
		}

		protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown (sender, e);
			// This flag is read by the timer callbacks and cleared by mouse-up or when the thumb
			// reaches the click.
			m_bStartScroll = true;
			HorzScrollButton btn = m_children[@"scroll.button"] as HorzScrollButton;
			
			Rectangle r = btn.CurrentRect;
			// Only X is stored. A click within the thumb's horizontal span starts no paging.
			pClick.X = e.X;
			if (pClick.X > r.Right)
			{
				PageDownFunc();
				AutoResetEvent autoEvent = new AutoResetEvent(false);
				TimerCallback timerDelegate = new TimerCallback(DownTimerProc);
				 
				// The first repeat comes after 1000 ms, then one every 50 ms.
				stateTimer = new Timer(timerDelegate, autoEvent, 1000, 50);
			}
			if (pClick.X < r.Left)
			{
				PageUpFunc();
				AutoResetEvent autoEvent = new AutoResetEvent(false);
				TimerCallback timerDelegate = new TimerCallback(UpTimerProc);
				 
				stateTimer = new Timer(timerDelegate, autoEvent, 1000, 50);

			}
		}

		protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (sender, e);
			if (m_bStartScroll)
			{
				m_bStartScroll = false;
				if (stateTimer != null)
				{
					stateTimer.Dispose();
				}
			}
		}

		/// <summary>
		/// Forwards the leave event to each child instead of using the base handling.
		/// </summary>
		protected override void OnMouseLeave(object sender, EventArgs e)
		{
			UIObject item;
			//
			// RISE UIEvents: UIMouseLeave
			//
			foreach(DictionaryEntry entry in this.m_children)
			{
				item = entry.Value as UIObject;
				RaiseMouseLeaveEvent(item, e);
			}
		}

		public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
		{

			// The offset is applied while the left edge still equals the parent's, shifting the
			// track right by the page-up button width and recording that as its left offset.
			if (OriginalRect.Left == UIParent.OriginalRect.Left)
			{
				
				HorzScrollBar parent = UIParent as HorzScrollBar;
				
				Rectangle r = OriginalRect;
				r.Offset( parent.Width_PUBtn , 0 ) ; 			
				m_offsetLeft = parent.Width_PUBtn;
				OriginalRect = r;
			}
			
			base.RenderClient (device);

		}
		public override void Loaded()
        {
            base.Loaded();
			// Drops any focus a child holds after loading.
			if (FocusItem != null)
			{
				FocusItem.KillFocus();
			}
        }
	}
}
