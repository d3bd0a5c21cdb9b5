using System;
using System.Xml;
using Microsoft.DirectX.Direct3D;


namespace CommonUIManaged.Engine
{
	public class D3DFontReader : ResourceReader
	{
		public D3DFontReader(XmlDocument doc) : base (doc, true)
		{
		}

		public D3DFontReader() : base (null, true)
		{
		}

		/// <summary>
		/// Reuses a cached font only when device, face name, height, italic and quality all match.
		/// Weight and other fields are not compared.
		/// </summary>
		public Microsoft.DirectX.Direct3D.Font GetD3dFont( FontDescription desc, Device device )
		{
			Microsoft.DirectX.Direct3D.Font font = null;

			//////iterate through all the items that are currently in the cache
			//and return one if it exists.
			if (m_cache.Count > 0)
			{
				D3dFont [ ] dFonts = new D3dFont[m_cache.Count];
				// Copied into an array so the loop does not walk the live cache collection.
				m_cache.Values.CopyTo( dFonts, 0 );
			
				for (int nIndex = 0; nIndex < dFonts.Length; ++nIndex)
				{
					D3dFont dFont = dFonts[nIndex];

					try
					{
						// A font that throws while being inspected is skipped rather than aborting
						// the search.
						if (dFont != null && !dFont.m_font.Disposed && dFont.m_font.Device != null && dFont.m_font.Device == device )
						{
							if ( dFont.m_font.Description.FaceName == desc.FaceName )
							{
								if ( dFont.m_font.Description.Height == desc.Height )
								{
									if ( dFont.m_font.Description.IsItalic == desc.IsItalic )
									{
										if ( dFont.m_font.Description.Quality == desc.Quality )
										{
											font = dFont.m_font;
											break;
										}
									}
								}
							}
						}
					}
					catch {}
				}
			}

			///////Create the resource if it doesn't already exist
			if (font == null)
			{
				D3dFont dFontNew = new D3dFont("D3dFont", desc, device);
				if (dFontNew != null)
				{
					// The new font counts one usage on behalf of the caller.
					dFontNew.AddUsage();
					//ID needs to be unique.
					string id = DateTime.Now.Ticks.ToString();
					int nIndex = 0;
					while (m_cache.Contains(id))
					{
						// Tick strings can repeat within one clock tick, so a counter suffix is
						// appended until the key is unused.
						id = (DateTime.Now.Ticks.ToString()) + nIndex.ToString();
						nIndex ++;
					}
					m_cache.Add(id, dFontNew);

					font = dFontNew.m_font;
				}
			}
			return font;
		}
	} //End of Class
}//End of Namespace
