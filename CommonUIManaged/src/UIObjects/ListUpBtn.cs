/*
 * A Button subclass that adds nothing, passing parent, node and iAssembly to Button.
 */
using System.Xml;

namespace CommonUIManaged.UIObjects
{
    public class ListUpBtn : Button
    {
        public ListUpBtn(UIObject parent, XmlNode node, int iAssembly)
            : base (parent, node, iAssembly)
        {

        }
    }
}
