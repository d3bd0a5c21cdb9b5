/*
 * Draggable thumb of a horizontal scroll bar. A drag turns mouse movement into an offset in
 * original (unscaled) coordinates and keeps the thumb inside its parent's original rectangle. It
 * then writes the resulting scroll position to the grandparent HorzScrollBar. The allowed area is
 * copied from the parent on every render, so positioning and dragging use the bounds from the last
 * frame drawn.
 */
using System;
using System.Drawing;
using System.Xml;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
	public class HorzScrollButton : Button
	{

		protected Rectangle movionarea;
		int MousePositionX;
		public HorzScrollButton(UIObject parent, XmlNode node, int iAssembly) 
			: base(parent, node, iAssembly)
		{
			// A missing width defaults to 40, and a missing height fills the parent down to its
			// bottom offset.
			if (OriginalRect.Width == 0)
			{
				m_originalRect.Width = 40;
			}
			if (OriginalRect.Height == 0)
			{
				m_originalRect.Height = UIParent.OriginalRect.Bottom - m_offsetBottom - m_originalRect.Y;
			}
		}

		/// <summary>
		/// Returns true only when the shifted thumb fits. Otherwise the thumb is pinned to the
		/// nearer edge and false tells the drag not to move its anchor. Example: area 0..200, thumb
		/// 40 wide at X=150, offset +20 gives right 210, so it is pulled back 10 to X=160 and the
		/// method returns false.
		/// </summary>
		bool SetNewPostionbyOffset(int xoffset)
		{
            Rectangle r = OriginalRect;
			r.Offset(xoffset,0);
			if (r.Left >= movionarea.Left  && r.Right <= movionarea.Right)
			{
				OriginalRect = r;
				return true;
			}
			else
			{
				if (r.Left < movionarea.Left)
					r.Offset(movionarea.Left - r.Left,0);
				else if (r.Right > movionarea.Right)
					r.Offset(movionarea.Right - r.Right,0);
				OriginalRect = r;
				return false;
			}
			
		}

		/// <summary>
		/// xpos is measured from the area's left edge. Out-of-range values are clamped to the
		/// nearer edge in the same way as a drag.
		/// </summary>
		public void SetNewPositonWithValue(int xpos)
		{
            Rectangle r = OriginalRect;
			r.X = xpos + movionarea.Left;
			if (r.Left >= movionarea.Left  && r.Right <= movionarea.Right)
			{
				OriginalRect = r;
			}
			else
			{
				if (r.Left < movionarea.Left)
					r.Offset(movionarea.Left - r.Left,0);
				else if (r.Right > movionarea.Right)
					r.Offset(movionarea.Right - r.Right,0);
				OriginalRect = r;
			}
			
		}

		public void SetNewWidth(int newwidth)
		{
            Rectangle r = OriginalRect;
			r.Width = newwidth;
			OriginalRect = r;
		}

		protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (false == Enabled)
				return;

			if (System.Windows.Forms.MouseButtons.Left == e.Button)
			{
				Capture = true;
				SetState("down");
				// Anchor for the drag; later moves measure their offset from this X.
				MousePositionX = e.X;
			}

		}

		protected override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (false == Enabled)
				return;
			if (Capture && System.Windows.Forms.MouseButtons.Left == e.Button)
			{
				int xpos = e.X;
				SetState("down");
				// Scales screen pixels to original coordinates. A thumb 40 wide in original units
				// but drawn 80 wide turns a 10-pixel move into an offset of 5.
				int xoffset = (xpos - MousePositionX)*OriginalRect.Width/CurrentRect.Width;
				if (SetNewPostionbyOffset(xoffset))
                    MousePositionX = xpos;

				HorzScrollBar parent = UIParent.UIParent as HorzScrollBar;
				// Uses integer division. With the thumb 30 px in from the area's left edge,
				// PerStepSize 10 and ScrollMin 0, the position is 3.
				parent.ScrollPos = parent.ScrollMin + (OriginalRect.Left - movionarea.Left)/parent.PerStepSize;

			}
		}
		protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (sender, e);
		}
		protected override void OnMouseLeave(object sender, System.EventArgs e)
		{
			base.OnMouseLeave (sender, e);
			if (false == Capture)
			{
				SetState("normal");
			}
		}
		protected override void OnMouseEnter(object sender, System.EventArgs e)
		{
			// The enter event is raised on the parent well before the base handling runs.
			RaiseMouseEnterEvent(UIParent, e);

			base.OnMouseEnter (sender, e);
		}
		public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
		{

			movionarea = UIParent.OriginalRect;
			base.RenderClient (device);
		}






	}
}
