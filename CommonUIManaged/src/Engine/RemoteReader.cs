/*
 * Reads remote-control key mappings from a skin's Remote.xml and caches them by key.
 */
using System;
using System.Xml;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for RemoteReader.
	/// </summary>
	public class RemoteReader:ResourceReader
	{
		public RemoteReader(XmlDocument doc):
			base(doc, true)
		{
			// Only Button.0 through Button.9 are cached, under the keys "0" to "9". Any other key
			// returns null, which lets ResourceManager.GetRemoteChars fall back to the base skin.
			for(int i=0; i<=9; i++)
			{
				//we need to scan all number
				string sXpath = @"Remote/Button." + i;
				XmlNode itemNode = null; 
				if(m_xmlFile != null)
				{
					itemNode = m_xmlFile.SelectSingleNode(sXpath);
				}
				if(itemNode != null)
				{
					m_cache[i.ToString()] = itemNode.InnerXml;
				}
			}

		}

		public string this[string remoteKey]
		{
			get 
			{
				if(m_cache.Contains(remoteKey))
					return m_cache[remoteKey] as string;
				return null;
			}
		}
	}
}
