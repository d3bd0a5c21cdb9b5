/*
 * Page-down button on the horizontal list's scroll bar that updates the list's first visible
 * column after each press.
 */
using System.Xml;
using System.Windows.Forms;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for HorzListScrDB.
	/// </summary>
	public class HorzListScrDB : ScrollPageDownButton
	{
        public HorzListScrDB(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
		{
		}

		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			// The base call steps the bar first, so the position read below includes this press;
			// later steps from the held-button timer reach the list through
			// HorzListScr.RenderClient instead.
			base.OnMouseDown(sender, e);
			HorzListScr hp = UIParent as HorzListScr;
			int scrollpos  = hp.ScrollPos;
			HorizontalListBox lp = hp.UIParent as HorizontalListBox;
			lp.FirstVisibleColumn = scrollpos;
		}

	}
}
