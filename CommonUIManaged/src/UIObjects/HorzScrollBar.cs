/*
 * Implements a horizontal scroll bar UI object configured from an XML node, holding an integer
 * range, a clamped position, a step size and a page size. Position changes go through
 * SetScrollPos, which clamps the value and tells the child stored under "scroll.well" (a
 * HorzScrollWell) where to put its thumb, then redraws the client area. Each render calls
 * SetScrollRange, which resizes that thumb to the span of the range. Mouse input is hit-tested
 * against child elements and forwarded to them, with m_selectedItem tracking which child gets
 * move, enter and leave events. The wheel and the PageUp/PageDown keys move the position.
 */
#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.Engine;

#endregion

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for HorzScrollBar.
	/// </summary>
	public class HorzScrollBar : UIObject
	{
		/// <summary>
		/// Child most recently entered or pressed; it receives forwarded move and up events and is
		/// cleared when the mouse leaves the bar.
		/// </summary>
		private UIObject m_selectedItem = null;
		private int m_nScrollMax = 100;
		private int m_nScrollMin = 0;
		private int m_nScrollPos = 0;
		private bool m_bIsVertical = false;
		private int m_PerStepSize = 2;
		/// <summary>
		/// Step size read from the "perstepsize" attribute; SetScrollRange copies it back into
		/// PerStepSize, and RenderClient calls SetScrollRange on every render, so a value set
		/// directly on PerStepSize only holds until the next render.
		/// </summary>
		private int Define_SetpSize = 2;
		/// <summary>
		/// Changed only through SetScrollPageSize, which caps it at the width of the range.
		/// </summary>
		private int m_PageSize = 10;

		public int Width_PDBtn = 0;
		public int Width_PUBtn = 0;


		public int ScrollMax
		{
			get
			{
				return m_nScrollMax;
			}
			set
			{
				m_nScrollMax = value;
			}
		}

		public int ScrollMin
		{
			get
			{
				return m_nScrollMin;
			}
			set
			{
				m_nScrollMin = value;
			}
		}

		/// <summary>
		/// Clamps to the range with the max check first and the min check last, so with min 0 and
		/// max 100 a value of 120 becomes 100 and -5 becomes 0; if min exceeds max the result is
		/// always ScrollMin. Changing ScrollMin or ScrollMax later does not re-clamp the stored
		/// position.
		/// </summary>
		public int ScrollPos
		{
			get
			{
				return m_nScrollPos;
			}
			set
			{
				int pos = (int)value;

				if (pos > this.ScrollMax)
				{
					pos = this.ScrollMax;
				}
				if (pos < this.ScrollMin)
				{
					pos = this.ScrollMin;
				}

				m_nScrollPos = pos;
			}
		}

		public int PerStepSize
		{
			get
			{
				return m_PerStepSize;
			}
			set
			{
				m_PerStepSize = value;
			}
		}

		public int PageSize
		{
			get
			{
				return m_PageSize;
			}
		}

		public bool IsVertical
		{
			get
			{
				return m_bIsVertical;
			}
		}

		/// <summary>
		/// Convert.ToInt32 and Convert.ToBoolean throw on attribute text they cannot parse. A zero
		/// width is replaced by the parent's width and a zero height by 50, so UIParent must be set
		/// when the width is zero.
		/// </summary>
		public HorzScrollBar(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			XmlAttributeCollection attrs = node.Attributes;
			XmlNode perStepNode = attrs.GetNamedItem("perstepsize");

			m_szStyle = "HorzScrollbars";

			if (perStepNode != null)
			{
				Define_SetpSize = Convert.ToInt32(perStepNode.Value);
				this.PerStepSize = Define_SetpSize;
			}

			perStepNode = attrs.GetNamedItem("isvertical");
			if (perStepNode != null)
			{
				m_bIsVertical = Convert.ToBoolean(perStepNode.Value);
			}


			//设置滚动条的大小
			if (this.OriginalRect.Width == 0)
			{
				m_originalRect.Width = this.UIParent.OriginalRect.Width;
			}
			if (this.OriginalRect.Height == 0)
			{
				m_originalRect.Height = 50;
			}

			RegisterForMouseMessages();
			RegisterForNavigationMessages();
			RegisterForKeyboardMessages();
		}

		/// <summary>
		/// Children get sequential string IDs "0", "1", and so on, matching the integer indexer.
		/// Each new child is moved so its X equals the previous child's Right edge: a previous rect
		/// at X 0 with width 20 puts the new child at X 20. The child is added before Loaded is
		/// called.
		/// </summary>
		public UIObject CreateChild(string xmlID)
		{
			string xpathExpression = string.Format(
				"descendant::*[@id='{0}']", xmlID);

			// find the child element
			XmlNode elementNode = m_node.SelectSingleNode(xpathExpression);

			// create the object based on it
			UIObject child = ResourceManager.theResourceManager[Assembly].ObjectFactory(
				this, elementNode);

			if (child != null)
			{
				string szPreID = m_children.Count.ToString();
				string szCurID = (m_children.Count - 1).ToString();
				child.ID = m_children.Count.ToString();
				child.KeepFocusOnNavAway = true;

				if (m_children.Count > 0)
				{
					UIObject oPreObj = m_children[szCurID] as UIObject;
					Rectangle rt = oPreObj.OriginalRect;
					Rectangle CurRt = child.OriginalRect;
					CurRt.X = rt.Right;
					child.OriginalRect = CurRt;
				}

				// add to children list
				m_children.Add(child.ID, child);
				child.Loaded();
			}

			return child;

		}

		public override void RenderClient(Device device)
		{
			this.SetScrollRange(ScrollMin,ScrollMax);

			base.RenderClient (device);
		}

		/// <summary>
		/// Returns null when the base hit test finds only the bar itself, so callers get either a
		/// child element or nothing.
		/// </summary>
		public UIObject FindElementHit(Point p)
		{
			UIObject found;

			found = base.FindObjectHit(p);

			if (found == this)
			{
				found = null;
			}

			return found;
		}


		/// <summary>
		/// Because FindElementHit never returns this, the check always passes, and whenever
		/// m_itemRect contains the point the bar itself is returned, even if a child was hit;
		/// otherwise the result is the hit child or null.
		/// </summary>
		public override UIObject FindObjectHit(Point p)
		{
			UIObject found;

			found = this.FindElementHit(p);

			if (found != this)
			{
				if (m_itemRect.Contains(p))
				{
					found = this;
				}
			}

			return found;
		}

		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			UIObject newItem;

			newItem = this.FindElementHit(new Point(e.X, e.Y));
			
			// The hit test runs before this check, but nothing is dispatched unless the bar has
			// focus and the pointer is over a child.
			if(!m_bFocus)
			{
				return;
			}

			if(newItem==null)
			{
				return;
			}

			// can't do much here with these flags going bad
			D3DApp.theApp.CanRender = false;

			// need to turn off any captured items before we move off them or it won't
			// process the mouse leave event correctly
			if(m_selectedItem!=null && m_bFocus)
			{
				if(m_selectedItem.Capture || 
					(m_selectedItem==newItem && m_selectedItem!=this))
				{
					RaiseMouseMoveEvent(m_selectedItem, e);
					D3DApp.theApp.CanRender = true;
					return;
				}
			}

			// if we have moved from one menu item to another then we need to 
			// generate a leave event for the old one
			if(newItem!=m_selectedItem && 
				m_selectedItem!=null && m_bFocus && m_bFocus)
			{
				this.RaiseMouseLeaveEvent (m_selectedItem, e);
			}

			// generate events for new element item
			if(newItem!=null && !newItem.Capture && newItem!=m_selectedItem)
			{
				EventArgs captured=e;
				if(m_bFocus)
				{
					this.RaiseMouseEnterEvent (newItem, captured);
					m_selectedItem=newItem;
				}
			}

			// reset
			D3DApp.theApp.CanRender = true;
		}

		/// <summary>
		/// When no child is under the pointer the method returns before base.OnMouseDown, so clicks
		/// on the bar's empty area do not take focus.
		/// </summary>
		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			UIObject hit;

			// translate the mouse event
			hit=this.FindElementHit (new Point(e.X, e.Y));
			if(hit==null)
			{
				return;
			}

			// fire off mouse event
			if(hit!=this)
			{
				RaiseMouseDownEvent(hit, e);
			}

			if(hit!=m_selectedItem)
			{
				m_selectedItem=hit;
			}

			// mouse down always gets the focus
			base.OnMouseDown (sender, e);
		}

		/// <summary>
		/// A child holding capture receives the release even when the pointer has moved off it;
		/// m_selectedItem is left unchanged.
		/// </summary>
		protected override void OnMouseUp(object sender, MouseEventArgs e)
		{
			UIObject hit=null;

			// if we don't have a selected item just return
			if(m_selectedItem==null)
			{
				return;
			}

			// look for the selected item
			if(m_selectedItem.Capture)
			{
				hit = m_selectedItem;
			}
			else
			{
				hit = this.FindElementHit (new Point(e.X, e.Y));
			}
			
			// raise the mouse up event
			if( hit != null && hit != this )
			{
				RaiseMouseUpEvent(hit, e);
			}

		}


		protected override void OnMouseWheel(object sender, MouseEventArgs e) 
		{
			Rectangle	mrt = Rectangle.Empty;

			D3DApp.theApp.CanRender = false;

			// Moves one unit per wheel notch in either direction whatever the size of Delta; a
			// negative delta increases the position.
			if(e.Delta < 0)
			{
				this.SetScrollPos(this.ScrollPos + 1);
			}
			else if(e.Delta > 0)
			{
				this.SetScrollPos(this.ScrollPos - 1);
			}

			D3DApp.theApp.CanRender = true;
			D3DApp.theApp.RenderArea(m_clientRect);
		}






		/// <summary>
		/// Swaps reversed arguments, so (100, 0) stores min 0 and max 100. The current position is
		/// not re-clamped to the new range. The lookup of "scroll.well" is dereferenced without a
		/// check, so the well must be present.
		/// </summary>
		public void SetScrollRange(int min, int max)
		{
			if (min > max)
			{
				int exc = min;
				min = max;
				max = exc;
			}

			this.ScrollMax = max;
			this.ScrollMin = min;
			this.PerStepSize = Define_SetpSize;

			//重置滑动Well长度
			HorzScrollWell pWell = m_children["scroll.well"] as HorzScrollWell;
			pWell.resetscrollbuttonsize(max -min, PerStepSize);
		}

		public void SetScrollPos(int nPos)
		{
			this.ScrollPos = nPos;

			D3DApp.theApp.CanRender = false;

			HorzScrollWell pWell = m_children["scroll.well"] as HorzScrollWell;
			// The well receives the offset from the minimum: with min 10 and position 25 it gets
			// 15.
			pWell.resetscrollbuttonPosition(m_nScrollPos - this.ScrollMin, PerStepSize);

			D3DApp.theApp.CanRender = true;
			D3DApp.theApp.RenderArea(m_clientRect);
		}

		/// <summary>
		/// Caps the request at the current span, so with range 0 to 30 a request of 50 stores 30;
		/// the range should therefore be set first.
		/// </summary>
		public void SetScrollPageSize(int nPageSize)
		{
			if (nPageSize > (m_nScrollMax - m_nScrollMin))
			{
				this.m_PageSize = m_nScrollMax - m_nScrollMin;
			}
			else
			{
				this.m_PageSize = nPageSize;
			}
		}

		public void SetScrollVisible(bool bVisible)
		{
			D3DApp.theApp.CanRender = false;

			this.Visible = bVisible;

			D3DApp.theApp.CanRender = true;
			D3DApp.theApp.RenderArea(m_clientRect);
		}

		/// <summary>
		/// Disposes every child, the well included; afterwards SetScrollRange and SetScrollPos need
		/// a new "scroll.well" child before they are called.
		/// </summary>
		public void Clear()
		{
			foreach (DictionaryEntry de in m_children)
			{
				UIObject pObj = de.Value as UIObject;
				pObj.Dispose();
			}

			m_children.Clear();
		}

		public void DoPageDown()
		{
			int newPos = this.ScrollPos;

			// With position 95, page 10 and max 100 the new position is 100; when it equals the
			// current one, SetScrollPos and its redraw are skipped.
			newPos = this.ScrollPos + this.PageSize > this.ScrollMax ? this.ScrollMax : this.ScrollPos + this.PageSize;

			if (newPos != this.ScrollPos)
			{
				this.SetScrollPos(newPos);
			}
		}

		public void DoPageUp()
		{
			int newPos = this.ScrollPos;

			newPos = this.ScrollPos - this.PageSize < this.ScrollMin ? this.ScrollMin : this.ScrollPos - this.PageSize;

			if (newPos != this.ScrollPos)
			{
				this.SetScrollPos(newPos);
			}
		}

		public override void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.PageDown)
			{
				this.DoPageDown();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.PageUp)
			{
				this.DoPageUp();
				e.Handled = true;
			}

			// The base handler still runs after a page key has been handled, with Handled already
			// true.
			base.OnKeyDown(sender, e);
		}

		public UIObject this[int nIndex]
		{
			get
			{
				return this[nIndex.ToString()];
			}
			set
			{
				this[nIndex.ToString()] = value;
			}
		}

		public int Count
		{
			get
			{
				return this.m_children.Count;
			}
		}

		/// <summary>
		/// Sends a leave event to every child, not just the selected one, and clears the selection
		/// so the next move raises a fresh enter.
		/// </summary>
		protected override void OnMouseLeave(object sender, EventArgs e)
		{
			foreach (DictionaryEntry de in m_children)
			{
				UIObject obj = de.Value as UIObject;
				this.RaiseMouseLeaveEvent(obj, e);
			}

			m_selectedItem = null;
		}
	}
}
