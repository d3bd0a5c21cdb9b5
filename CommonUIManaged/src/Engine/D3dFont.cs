/*
 * Wraps a Direct3D font as a cached resource. The constructor creates the font on the given
 * device, and Destroy releases it.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.Engine
{
	public class D3dFont : Resource
	{
		public Microsoft.DirectX.Direct3D.Font m_font = null;

		public D3dFont(string szID, FontDescription desc, Device device) : base (szID)
		{
			m_font = new Microsoft.DirectX.Direct3D.Font(device, desc);
			desc = m_font.Description;
		}

		protected override void Destroy()
		{
			// The disposed flag makes repeated Destroy calls no-ops, so the font is disposed only
			// once.
			if (m_bDisposed == false)
			{
				if (m_font != null)
				{
					m_font.Dispose();
				}
				m_font = null;
				m_bDisposed = true;
			}
		}

	} //End of Class
}//End of Namespace.
