/*
 * Scroll bar pieces for ListBoxWS. The bar reports its width to the list box and, on each render,
 * makes the current scroll position the first visible row. The page-down, page-up and well
 * subclasses copy the position into FirstVisibleRow right after their base mouse-down handling
 * changes it.
 */
using System.Xml;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for ListScr.
	/// </summary>
	public class ListScr:ScrollBar
	{
		/// <summary>
		/// Gives the list box the bar's width; the parent must be a ListBoxWS.
		/// </summary>
		public ListScr(UIObject parent, XmlNode node, int iAssembly):base(parent, node, iAssembly)
		{
			ListBoxWS wsparent = UIParent as ListBoxWS;
			wsparent.ScrBarWidth = OriginalRect.Width;
		}

		public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
		{
			// Runs every frame, so the list tracks positions set by any means, including thumb
			// drags.
			int scrpos = ScrollPos;
			ListBoxWS wsparent = UIParent as ListBoxWS;
			wsparent.SetFirstVisibleRow(scrpos);
			base.RenderClient (device);
		}
	}

	public class ListScrDB: ScrollPageDownButton
	{
		public ListScrDB(UIObject parent, XmlNode node, int iAssembly):base(parent, node, iAssembly)
		{
		}
		/// <summary>
		/// ScrollPos is read after the base handler has paged, so the list updates at once instead
		/// of on the next render.
		/// </summary>
		protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown (sender,e);
			ListScr parent = UIParent as ListScr;
			int pos = parent.ScrollPos;
			ListBoxWS listboxws = parent.UIParent as ListBoxWS;
			listboxws.FirstVisibleRow = pos;
		}
	}

	public class ListScrUB: ScrollPageUpButton
	{
		public ListScrUB(UIObject parent, XmlNode node, int iAssembly):base(parent, node, iAssembly)
		{
		}
		protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown (sender,e);
			ListScr parent = UIParent as ListScr;
			int pos = parent.ScrollPos;
			ListBoxWS listboxws = parent.UIParent as ListBoxWS;
			listboxws.FirstVisibleRow = pos;
		}
	}

	public class ListScrWell: ScrollWell
	{
		public ListScrWell(UIObject parent, XmlNode node, int iAssembly):base(parent, node, iAssembly)
		{
		}
		protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(sender, e);
			ListScr parent = UIParent as ListScr;
			int pos = parent.ScrollPos;
			ListBoxWS listboxws = parent.UIParent as ListBoxWS;
			listboxws.FirstVisibleRow = pos;
		}
	}
}
