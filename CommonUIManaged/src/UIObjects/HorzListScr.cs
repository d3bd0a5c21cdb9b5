/*
 * Scroll bar owned by a HorizontalListBox: when built it reports its height to the list, and on
 * every render it copies its scroll position into the list's first visible column.
 */
using System.Xml;
using System.Windows.Forms;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for HorzListScr.
	/// </summary>
	public class HorzListScr : ScrollBar
	{
        public HorzListScr(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
		{
			HorizontalListBox lp = UIParent as HorizontalListBox;
			lp.ScrBarHeight = OriginalRect.Height;
		}

		public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
		{
			int scrollpos = ScrollPos;
			HorizontalListBox lp = UIParent as HorizontalListBox;
			lp.FirstVisibleColumn = scrollpos;
			base.RenderClient(device);
		}

    }
}
