/*
 * Builds a System.Drawing.Font from an XML node's "font", "size" and "bold" attributes, all three
 * of which must be present. The size is scaled by SettingArgu.FontFactor and truncated, so 11 ×
 * 1.3 = 14.3 gives 14 points.
 */
using System.Xml;
using System.Drawing;
using CommonUIManaged.Utility;

namespace CommonUIManaged.Engine {
	public class Font : Resource {
		private System.Drawing.Font m_font;

		public Font(string szID,XmlNode node) : base(szID) {
			XmlAttributeCollection nodes = node.Attributes;

			XmlNode elementID = nodes.GetNamedItem("font");
			string fontName = elementID.Value;

			int size = 0;
			bool bold = false;

			elementID = nodes.GetNamedItem("size");
            size = (int)(XmlConvert.ToInt32(elementID.Value) * SettingArgu.FontFactor);
            
            elementID = nodes.GetNamedItem("bold");
			bold = XmlConvert.ToBoolean(elementID.Value);

			FontStyle style = FontStyle.Regular;
			if(bold)
				style = FontStyle.Bold;
              


			m_font = new System.Drawing.Font(fontName,size,style,GraphicsUnit.Point);
                               

        }
		/// <summary>
		/// Disposes the GDI+ font at most once; later calls see m_bDisposed and do nothing.
		/// </summary>
		protected override void Destroy() {
			if(!m_bDisposed) {
				if(m_font!=null)
					m_font.Dispose();
				m_font=null;
				m_bDisposed = true;
			}
		}

		public System.Drawing.Font DrawingFont {
			get { return m_font; }
		}
	}
}
