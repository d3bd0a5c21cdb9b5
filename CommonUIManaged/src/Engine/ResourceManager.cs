/*
 * Holds the loaded skins and resolves resources against them. The base skin takes key 0, and each
 * plugin skin added later gets the next integer key. Every getter first asks the skin for the
 * requested assembly index and, if that gives nothing, asks the base skin, so plugins only need to
 * ship what they override. The last instance constructed is published through theResourceManager,
 * and its constructor must run before AddPluginSkin because it creates the cache.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Xml;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using Bitmap = System.Drawing.Bitmap;


namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for ResourceManager.
	/// </summary>
	public class ResourceManager
	{
		/// <summary>
		/// A static counter, so it is shared by every instance. Each ResourceManager constructor
		/// restarts it at 0, so its base skin always gets key 0.
		/// </summary>
		private static int skinEngineIndex = 0;
		private static int GetNextArrayIndex()
		{
			int ret = skinEngineIndex;
			skinEngineIndex++;
			return ret;
		}

		private static ResourceManager resourceManager = null; 
		protected ResizeEngine resizeEngine = null;
		public static ResourceManager theResourceManager
		{
			get{return resourceManager;}
		}
		public ResizeEngine ResizeEngine
		{
			get {return resizeEngine;}
			set {resizeEngine = value;}
		}

		/// <summary>
		/// Assembly index of GetString for strings of the base skin.
		/// </summary>
		public class RESOURCE_TYPE
		{
			public const int RT_STRING = 0;
		}

		protected string m_strLangID;
		public ResourceManager( string szSkinPath, string szLangID)
		{
			// This is a static singleton, so constructing a second manager replaces the first for
			// every caller of theResourceManager.
			resourceManager = this;
			m_strLangID = szLangID;


			m_skinEngineCache = new HybridDictionary();
			skinEngineIndex = 0;
			int index = GetNextArrayIndex();
			SkinEngine se = new SkinEngine(szSkinPath, null, index, null, m_strLangID);
			m_skinEngineCache.Add(index, se);
		}
		protected HybridDictionary m_skinEngineCache;
		public int AddPluginSkin(string szSkinPath, string szAssembly)
		{
			// Keys continue from the counter, so after the base skin the first plugin gets 1 and
			// the next gets 2; the returned key is what callers later pass as iAssembly.
			int index = GetNextArrayIndex();
			SkinEngine se = new SkinEngine(szSkinPath, null, index, szAssembly, m_strLangID);
			m_skinEngineCache.Add(index, se);
			return index; 
		}
		public SkinEngine this[int iAssembly]
		{
			get
			{
				SkinEngine se = null;
				// Returns null when no skin has this index.
				if(m_skinEngineCache.Count > 0)
				{
					if(m_skinEngineCache.Contains(iAssembly))
						se = m_skinEngineCache[iAssembly] as SkinEngine;
				}
				return se;
			}
		}
		public Bitmap GetBitmappedImage(int iAssembly, string szXMLElement)
		{
			Bitmap ret = null;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			ret = se.Image.NativeImage(szXMLElement);
			if(ret == null)
			{
				//try to find in base 
				se = m_skinEngineCache[0] as SkinEngine;
				ret = se.Image.NativeImage(szXMLElement);
			}
			return ret;
		}
		public DirectUITexture GetImage(int iAssembly, string szXMLElement)
		{
			DirectUITexture ret = null;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			ret = se.Image[szXMLElement];
			if(ret == null)
			{
				//try to find in base 
				se = m_skinEngineCache[0] as SkinEngine;
				ret = se.Image[szXMLElement];
			}
			// A texture still reporting Assembly 0 is set to the requested index, for example 2
			// when the plugin with key 2 asked for it.
			if(ret != null && ret.Assembly == 0)
				ret.SetAssembly(iAssembly);
			return ret;
		}
		public void ReleaseImage(int iAssembly, string szID)
		{
			// A negative index, such as the -1 that SettingItem's short constructor stores, means
			// no skin and is ignored.
			if(iAssembly < 0)
				return;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			// When this skin's Release returns false, the same ID is released from the base skin,
			// matching the fallback in GetImage.
			if(!se.Image.Release(szID))
			{
				se = m_skinEngineCache[0] as SkinEngine;
				se.Image.Release(szID);
			}
		}
		public void ReleaseAllImage(int iAssembly)
		{
			if(iAssembly < 0)
				return;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			se.Image.ReleaseAll();
		}
		public void ReleaseAllImage()
		{
			// Keys are consecutive from 0, so the loop index also serves as the key and reaches
			// every skin.
			for(int i=0; i<m_skinEngineCache.Count; i++)
			{
				SkinEngine se =  m_skinEngineCache[i] as SkinEngine;
				se.Image.ReleaseAll();
			}
		}
		public string GetString(int iAssembly, string szXMLPath)
		{
			string ret = null;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			SkinEngine baseSE = m_skinEngineCache[0] as SkinEngine;
			// The lookup order is the chosen skin's language text, then the base skin's language
			// text, then the chosen skin's Text.xml, then the base skin's. With language "ENU" no
			// language reader is built, so String is null and the search starts at the Text.xml
			// readers.
			if(se.String != null)
				ret = se.String[szXMLPath];

			if(ret == null)
				if(baseSE.String != null)
					ret = baseSE.String[szXMLPath];

			if(ret == null)
				if(se.DefaultString != null)
					ret = se.DefaultString[szXMLPath];

			if(ret == null)
				if(baseSE.DefaultString != null)
					ret = baseSE.DefaultString[szXMLPath];

			if( ret != null )
			{
				// Turns a literal backslash-r-backslash-n in the skin text into a real newline and
				// unescapes &gt;.
				ret = ret.Replace("\\r\\n", Environment.NewLine);
				ret = ret.Replace("&gt;", ">");
			}

			return ret;
		}
		public Font GetFont(int iAssembly, string szXMLElement)
		{
			Font ret = null;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			ret = se.Font[szXMLElement];
			if(ret ==null)
			{
				se = m_skinEngineCache[0] as SkinEngine;
				ret = se.Font[szXMLElement];
			}

			return ret;
		}
		public void ReleaseFont(int iAssembly, string szID)
		{
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			if(!se.Font.Release(szID))
			{
				se = m_skinEngineCache[0] as SkinEngine;
				se.Font.Release(szID);
			}
		}

		public Color GetColor(int iAssembly, string szColor)
		{
			Color ret = Color.Empty;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			ret = se.Color[szColor];
			// Color.Empty from the chosen skin is what triggers the base-skin lookup.
			if(ret.IsEmpty)
			{
				se = m_skinEngineCache[0] as SkinEngine;
				ret = se.Color[szColor];
			}
			return ret;
		}

		public string GetRemoteChars(int iAssembly, string szKey)
		{
			string ret ;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			ret = se.Remote[szKey];
			if(ret == null)
			{
				se = m_skinEngineCache[0] as SkinEngine;
				ret = se.Remote[szKey];
			}
			return ret;
		}


		public XmlNode GetControlStyle(int iAssembly, string szStyle)
		{
			XmlNode ret = null;
			SkinEngine se = m_skinEngineCache[iAssembly] as SkinEngine;
			if(se.ControlStyle != null)
				ret = se.ControlStyle[szStyle];

			if(ret == null)
			{
				se = m_skinEngineCache[0] as SkinEngine;
				ret = se.ControlStyle[szStyle];
			}

			return ret;
		}

		public void Release(int iAssembly)
		{
		}
		public int getAssembly(string m_skinAssembly)
		{
			//use case ignored search
			string search = m_skinAssembly.ToLower();

			//HybridDictionary will not reorganize sort order, so this is a simple loop
			for (int i=0;i<m_skinEngineCache.Count;i++)
			{
				// Keys run from 0 to Count-1, so i is used as the key. The base skin was created
				// with no assembly name, so its null SkinAssembly is skipped.
				SkinEngine se = m_skinEngineCache[i] as SkinEngine;

				string key = se.SkinAssembly;

				// be sure not to compare null entries
				if (null != key)
				{
					// first check to see if there exists a direct match between the
					// search term and the current key (ignoring case)
					if (key.ToLower() == search)
					{
						return i;
					}
				}
			}

			// When nothing matches, the result falls back to key 0, the base skin, so callers get
			// base resources and no error.
			return 0;
		}
	}
}
