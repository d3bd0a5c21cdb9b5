using System.Xml;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for ControlStyleReader.
	/// </summary>
	public class ControlStyleReader : ResourceReader
	{
		public ControlStyleReader(XmlDocument doc) : base(doc, false)
		{

		}

		/// <summary>
		/// Returns the Controls/&lt;style&gt; node, or null when it is absent or the lookup fails.
		/// </summary>
		public XmlNode this[string szStyle]
		{
			get
			{
				// get the desired control style
				XmlNode styleNode = null;
				string controlStylePath = string.Format("Controls/{0}", szStyle);
				try 
				{
					styleNode = m_xmlFile.SelectSingleNode(controlStylePath);
				} 
				catch 
				{
				}
	            return styleNode;
			}
		}
	}
}
