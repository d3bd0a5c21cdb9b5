/*
 * Scroll well of the horizontal list's scroll bar that updates the list's first visible column
 * after each click.
 */
using System.Xml;
using System.Windows.Forms;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for HorzListScrWell.
	/// </summary>
	public class HorzListScrWell : ScrollWell
	{
        public HorzListScrWell(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
		{
		}

		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			// The base handler pages once before returning, so the column set below includes that
			// page; timer-driven pages show up on the next render.
			base.OnMouseDown (sender, e);

			HorzListScr hp = UIParent as HorzListScr;
			int scrollpos  = hp.ScrollPos;
			HorizontalListBox lp = hp.UIParent as HorizontalListBox;
			lp.FirstVisibleColumn = scrollpos;
		}
	}
}
