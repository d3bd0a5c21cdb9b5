/*
 * Gives subclasses an XML document to read from, and optionally a cache of reference-counted
 * Resource objects keyed by ID. Release lowers one resource's count and disposes it when the count
 * reaches zero. ReleaseAll disposes every cached resource, whatever its count, and empties the
 * cache.
 */
using System;
using System.Xml;
using System.Collections.Specialized;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for ResourceReader.
	/// </summary>
	public class ResourceReader
	{
		public ResourceReader(XmlDocument doc, bool bCached)
		{
			if (bCached) 
			{
				m_cache = new HybridDictionary();
			}
			m_xmlFile = doc;
		}

		/// <summary>
		/// Returns true whenever the ID was cached, even if the resource remains in use. Returns
		/// false when caching is off or the ID is unknown.
		/// </summary>
		public bool Release(string szID) 
		{
			bool retVal = false;
			if (null != m_cache && m_cache.Contains(szID)) 
			{
				Resource rc = m_cache[szID] as Resource;
                int nCount = rc.Release();
                string s = String.Format("{0}'s count is {1}", szID, nCount);
                if (nCount == 0)
                {
                    m_cache.Remove(szID);
                    rc.Dispose();
                }
                retVal = true;
			}
            return retVal;
		}

		public void ReleaseAll() 
		{
				string[] keyArray = new string[m_cache.Count];
				// Keys are copied into an array because a dictionary's key collection cannot be
				// read by index.
				m_cache.Keys.CopyTo(keyArray, 0);
				for (int i = 0; i < m_cache.Count; i++) 
				{
					Resource rc = m_cache[keyArray[i]] as Resource;
					rc.Dispose();
				}
				m_cache.Clear();
		}

		protected XmlDocument         m_xmlFile;
		protected HybridDictionary    m_cache;
	}
}
