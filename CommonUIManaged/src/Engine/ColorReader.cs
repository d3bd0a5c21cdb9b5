/*
 * Resolves a color name against the Colors section of an XML document. A matching node can give a
 * named color through its Color attribute, or separate R, G and B values, and in either case an
 * optional alpha in its A attribute. Names with no node fall back to the .NET named colors. Any
 * parse or range error yields Color.Empty, or the named color if one was already read.
 */
using System.Xml;
using System.Drawing;

namespace CommonUIManaged.Engine
{
    public class ColorReader : ResourceReader
    {
        public ColorReader(XmlDocument doc) : base(doc, false)
        {
        }

        public Color this[string color]
        {
            get
            {
                Color retColor = Color.Empty;
                // For example, a key of "Title" looks up the element Colors/Title.
                string path = "Colors/" + color;
                try
                {
                    XmlNode node = (m_xmlFile != null) ? 
                        m_xmlFile.SelectSingleNode(path) : null;
                    if (node != null)
                    {
                        // Alpha defaults to fully opaque (255) when there is no A attribute.
                        int alpha = 0xFF;
                        XmlNode item = node.Attributes.GetNamedItem("A");
                        if (item != null)
                        {
                            alpha = XmlConvert.ToInt32(item.Value);
                        }
                        item = node.Attributes.GetNamedItem("Color");
                        if (item != null)
                        {
                            retColor = Color.FromName(item.Value);
                            // For example, Color="Red" with A="128" gives FromArgb(128, 255, 0,
                            // 0). With no A attribute, the alpha stays 255, so the named color is
                            // returned as it is.
                            if (alpha != retColor.A)
                            {
                                return Color.FromArgb(alpha, 
                                    retColor.R, retColor.G, retColor.B);
                            }
                        }
                        // Reached only when there is no Color attribute. Missing R, G or B
                        // attributes count as 0, so a node with only G="255" gives opaque green.
                        if (retColor.IsEmpty)
                        {
                            int b = 0;
                            int g = 0;
                            int r = 0;
                            item = node.Attributes.GetNamedItem("R");
                            if (item != null)
                            {
                                r = XmlConvert.ToInt32(item.Value);
                            }
                            item = node.Attributes.GetNamedItem("G");
                            if (item != null)
                            {
                                g = XmlConvert.ToInt32(item.Value);
                            }
                            item = node.Attributes.GetNamedItem("B");
                            if (item != null)
                            {
                                b = XmlConvert.ToInt32(item.Value);
                            }
                            return Color.FromArgb(alpha, r, g, b);
                        }
                    }
                    else
                    {
                        // With no node, or no loaded document, the key itself is treated as a
                        // color name.
                        return Color.FromName(color);
                    }
                }
                catch
                {
                }
                // Returns Color.Empty when a non-numeric or out-of-range value made XmlConvert or
                // FromArgb throw before any color was read.
                return retColor;
            }
        }
    }
}
