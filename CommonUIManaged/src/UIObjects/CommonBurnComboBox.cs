/*
 * Turns a combo box into a horizontal selector. After loading, the plus button sits at the
 * parent's bottom-left, the minus button at its bottom-right, and the list box fills the gap
 * between them. An optional localised string from the XML node becomes the initial element. Left
 * and right arrow keys map to the plus and minus clicks, which act only when more than one element
 * exists, and the selection key is passed on as a down-arrow event.
 */
using System;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
    public class CommonBurnComboBox : ComboBox
    {
        protected String m_szText = null;

        public CommonBurnComboBox(UIObject parent, XmlNode node, Int32 iAssembly)
            : base(parent, node, iAssembly)
        {
            XmlNode string_attr = node.Attributes.GetNamedItem("string");
            if (string_attr != null)
            {
                // The "string" attribute is a resource key resolved for this assembly; without it
                // no initial element is added.
                m_szText = ResourceManager.theResourceManager.GetString(iAssembly, string_attr.Value);
            }
        }

        public override void Loaded()
        {
            base.Loaded();
            // combobox
            Int32 x, y;
            if (m_plusButton != null)
            {
                x = m_plusButton.UIParent.OriginalRect.X;
                // Bottom-aligns the button with its parent, shifted by OffsetTop: parent Y 100,
                // height 30, OffsetTop 5 and button height 20 give y = 115.
                y = m_plusButton.UIParent.OriginalRect.Y + m_plusButton.UIParent.OriginalRect.Height + m_plusButton.OffsetTop - m_plusButton.OriginalRect.Height;
                m_plusButton.OriginalRect = new Rectangle(x, y, m_plusButton.OriginalRect.Width, m_plusButton.OriginalRect.Height);
            }
            if (m_minusButton != null)
            {
                x = m_minusButton.UIParent.OriginalRect.X + m_minusButton.UIParent.OriginalRect.Width - m_minusButton.OriginalRect.Width;
                y = m_minusButton.UIParent.OriginalRect.Y + m_minusButton.UIParent.OriginalRect.Height + m_minusButton.OffsetTop - m_minusButton.OriginalRect.Height;
                m_minusButton.OriginalRect = new Rectangle(x, y, m_minusButton.OriginalRect.Width, m_minusButton.OriginalRect.Height);
            }
            if (m_listBox != null)
            {
                // Width is the gap between the two buttons' left edges, so a parent at X 0 with
                // width 200 and a 20-wide minus button gives a list from 0 to 180. This reads the
                // button positions set above, so it must stay after them.
                m_listBox.OriginalRect = new Rectangle(m_plusButton.OriginalRect.X, m_listBox.OriginalRect.Y,
                                                       m_minusButton.OriginalRect.X - m_plusButton.OriginalRect.X, m_listBox.OriginalRect.Height);
                if (m_szText != null)
                {
                    base.AddElement(m_szText);
                }
            }
        }

        public override bool Enabled
        {
            set
            {
                if (m_listBox != null)
                {
                    m_listBox.Enabled = value;
                    // The selected element is switched too when it is a Button.
                    Button btn = m_listBox[m_listBox.SelectedIndex] as Button;
                    if (btn != null)
                    {
                        btn.Enabled = value;
                    }
                }
                base.Enabled = value;
            }
        }

        public override ComboBoxElement AddElement(String strText)
        {
            ComboBoxElement element = base.AddElement(strText);

            return element;
        }

        /// <summary>
        /// Left empty so the base class's side-button state refresh does nothing here.
        /// </summary>
        protected override void RefreshSideButtonState()
        {
        }

        protected override void OnPlusClick(object sender, EventArgs e)
        {
            if (this.ElementCount > 1)
            {
                base.OnPlusClick(sender, e);
            }
        }

        protected override void OnMinusClick(object sender, EventArgs e)
        {
            if (this.ElementCount > 1)
            {
                base.OnMinusClick(sender, e);
            }
        }

        public override void OnLeftArrow(object sender, KeyEventArgs e)
        {
            this.OnPlusClick(sender, e);
        }

        public override void OnRightArrow(object sender, KeyEventArgs e)
        {
            this.OnMinusClick(sender, e);
        }

        public override void OnSelectionKey(object sender, KeyEventArgs e)
        {
            this.RaiseDownArrowEvent(this, e);
        }
    }
}
