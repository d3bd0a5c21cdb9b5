/*
 * Button used as a menu entry. Its selection string is its Name, it is always selectable, and
 * focusing it also focuses the parent menu.
 */
using System.Xml;


using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;

using CommonUIManaged.Engine;
using System.Windows.Forms;

namespace CommonUIManaged.UIObjects
{
    /// <summary>
    /// Summary description for MenuButton.
    /// </summary>
    public class MenuButton : Button
    {
        private bool bSelected = false;
        public MenuButton(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }
        
        public override string GetItemSelectString()
        {
            return Name;
        }

		public override void KillFocus ()
		{
			// Disabled or selected buttons keep their look. Only an enabled, unselected button
			// goes back to normal, is marked focusable for accessibility and loses focus.
			if (!Enabled)
			{
				return;
			}
			if (!bSelected)
			{
				SetState (@"normal");
				m_accessibleObject.SetState (System.Windows.Forms.AccessibleStates.Focusable);
				base.KillFocus ();
			}
		}

        public override void SetFocus()
        {
            base.SetFocus();
            // Focus is pushed up to the parent only when the parent lacks it.
            if (!UIParent.HasFocus)
            {
                UIParent.SetFocus();
            }
        }

        public override bool b_CanSelected()
        {
            return true;
        }

		public override void OnRightArrow(object sender, KeyEventArgs e)
		{
			base.OnRightArrow (sender, e);
		}
    }
}
