/*
 * Builds a ScrollWell from an XML node and its parent object.
 */
using System.Xml;

namespace CommonUIManaged.UIObjects
{
	public partial class ScrollWell
	{
		/// <summary>
		/// Adds nothing of its own; all three arguments go unchanged to the base constructor.
		/// </summary>
		public ScrollWell(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}
	}
}
