/*
 * A button that reports itself as not selectable. When it loses focus while bSelected is true, it
 * keeps its current look and only clears the focus flag. Otherwise it returns to the normal state,
 * marks its accessibility object focusable, and runs the base focus loss. A disabled button
 * ignores focus loss entirely. This class never sets bSelected itself.
 */
using System.Xml;

using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using System.Windows.Forms;

namespace CommonUIManaged.UIObjects
{
    public class NounButton : Button
    {
        protected bool bSelected = false;
        protected PlugInDll m_plugin = null;
        public PlugInDll Plugin
        {
            get
            {
                return m_plugin;
            }
            set
            {
                m_plugin = value;
            }
        }

        public NounButton(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }

        public override bool b_CanSelected()
        {
            return false;
        }

        public override void KillFocus()
        {
            if ( !Enabled )
                return;

            if (!bSelected)
            {
                SetState("normal");
                m_accessibleObject.SetState(AccessibleStates.Focusable);

                base.KillFocus();
            }
            else
            {
                m_bFocus = false;
            }
        }

    }

}
