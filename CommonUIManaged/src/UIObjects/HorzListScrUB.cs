/*
 * Page-up button on the horizontal list's scroll bar that updates the list's first visible column
 * after each press.
 */
using System.Xml;
using System.Windows.Forms;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for HorzListScrUB.
	/// </summary>
	public class HorzListScrUB : ScrollPageUpButton
	{
        public HorzListScrUB(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
		{
		}
		
		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			// The base handling runs first, so the position read afterwards reflects any change it
			// made to the bar.
			base.OnMouseDown(sender, e);
			HorzListScr hp = UIParent as HorzListScr;
			int scrollpos  = hp.ScrollPos;
			HorizontalListBox lp = hp.UIParent as HorizontalListBox;
			lp.FirstVisibleColumn = scrollpos;
		}

    }
}
