/*
 * Looks up text by XPath under the Strings root of a language file.
 */
using System.Xml;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for StringReader.
	/// </summary>
	/// 
	public class StringReader:ResourceReader
	{
		public StringReader(XmlDocument doc):
			base(doc, false)
		{
		}

		public string this[string szXMLPath]
		{
			get
			{
				string sXpath = @"Strings/" + szXMLPath;
				XmlNode itemNode = null; 
				try{
					// A null document or a bad path throws, and the exception is swallowed, giving
					// null so that ResourceManager.GetString tries its next reader.
					itemNode = m_xmlFile.SelectSingleNode(sXpath);
				}
				catch{}
				if(itemNode == null)
					return null;
				return itemNode.InnerXml;
			}
		}
	}
}
