/*
 * Button whose label is copied into a child Text element named "shadow", so both show the same
 * string. Loaded finds that child before base loading. Names set before then reach only the button
 * itself.
 */
using System.Xml;
using Microsoft.DirectX.Direct3D;

using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

namespace SOLDANEX.Controls
{
	public class ShadowTextButton : Button
	{
		protected Text m_shadow;

		public ShadowTextButton(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		public override string Name
		{
			get { return base.Name;}
			set
			{
				base.Name = value;
				// Before Loaded has found the shadow child, only the button's own name changes.
				if(m_shadow != null)
					m_shadow.Name = value;
			}
		}

		public override void Loaded()
		{
			m_shadow = this["shadow"] as Text;
			base.Loaded ();
		}
	}
}
