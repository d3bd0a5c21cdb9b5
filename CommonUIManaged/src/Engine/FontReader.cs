/*
 * Resolves font names to Font resources, caching each one and adding a usage count on every
 * lookup. It searches the current language's section before the shared one, and returns null when
 * neither has the element or loading throws.
 */
using System.Xml;

namespace CommonUIManaged.Engine {

	public class FontReader : ResourceReader {

		public FontReader(XmlDocument doc) : base(doc ,true) {}

		public Font this[string szXMLElement] {
			get {
				Font font = null;
				// A cache hit still calls AddUsage, so each lookup should be matched by a Release.
				if(m_cache.Count > 0 && m_cache.Contains(szXMLElement)) {
					font = m_cache[szXMLElement] as Font;
					if(font != null)
						font.AddUsage();
				}
				if(font == null) {
                    string tmpPath2 = string.Format("Fonts/{0}", szXMLElement);
                    // The language-specific path is tried first, and the shared Fonts/<name> path
                    // is used only when it finds no node.
                    string tmpPath1 = string.Format("Fonts/Language.{0}/{1}", D3DApp.theApp.Language, szXMLElement);
					try {
                        if (m_xmlFile != null)
						{
							XmlNode node = m_xmlFile.SelectSingleNode(tmpPath1);
							
							if (node == null) node = m_xmlFile.SelectSingleNode(tmpPath2);
						
							if(node != null) {
								font = new Font(szXMLElement,node);
								if(font != null) {
									m_cache.Add(szXMLElement, font);
									font.AddUsage();
								}
							}
						}
					}catch { }
				}
				return font;
			}
		}
	}
}
