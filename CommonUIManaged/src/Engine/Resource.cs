/*
 * Defines a base class for named resources that counts its users and releases its content through
 * an overridable Destroy, which can run either from Dispose or from the finalizer. DirectUITexture
 * loads a bitmap, a file or a memory stream into a Direct3D texture. Its inclusive pixel bounds
 * (UV) give the drawn size, which is separate from the size of the texture allocation.
 * CommonUIManagedException takes its message from the resource manager's string table.
 */
using System;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.Engine
{
	public class Resource : IDisposable {
        /// <summary>
        /// m_count is a reference to the number of external objects using this object
        /// </summary>
        private int m_count = 0;
        private string m_szID;
        public string ID {
            get { return m_szID;}
        }
        protected bool m_bDisposed = false;
        public Resource(string szID) {
            m_szID = szID;
        }
        /// <summary>
        /// Add 1 to m_count, so another object can use this object
        /// </summary>
        public void AddUsage() { m_count ++; }

        /// <summary>
        /// Decrease 1 to m_count, so the object this object is not used by someone, and return the number of usagecount
        /// </summary>
		public int Release() { return --m_count; }		

		/// <summary>
		/// Overrides must check and set m_bDisposed themselves, because both Dispose and the
		/// finalizer call Destroy and it must run only once.
		/// </summary>
		protected virtual void Destroy() {
			if (m_bDisposed)
				return;
			m_bDisposed = true;
		}
		public void Dispose() {
			Destroy();
			GC.SuppressFinalize(this);
        }
		~Resource(){
			Destroy();
		}
		
	}
		
	public class DirectUITexture : Resource {
        private int m_textureWidth = 0;
        private int m_textureHeight = 0;
        private int m_Assembly = 0;
		public DirectUITexture(string szID, System.Drawing.Bitmap bmp)
            : base(szID) {
            CreateTextureFromImage(bmp);
        }

        /// <summary>
        /// Copies the bitmap into the top-left of a managed A8R8G8B8 texture whose size comes from
        /// GetNearestPow2Rect. The UV bounds are set to the bitmap's own pixel bounds. A failed
        /// copy is ignored, so the texture is still created.
        /// </summary>
        private void CreateTextureFromImage(System.Drawing.Bitmap bmp) {
            System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
            System.Drawing.Rectangle newRect = Utility.RectUtils.GetNearestPow2Rect(srcRect);
            Microsoft.DirectX.Direct3D.Surface surface = null;
            try {
                // Tries a default-pool surface first and falls back to system memory if creating
                // it throws.
                surface = Microsoft.DirectX.Direct3D.Surface.FromBitmap(D3DApp.theApp.theDevice, bmp, Pool.Default);
            } catch {
                surface = Microsoft.DirectX.Direct3D.Surface.FromBitmap(D3DApp.theApp.theDevice, bmp, Pool.SystemMemory);
            }
            m_texture = new Texture(D3DApp.theApp.theDevice, newRect.Width, newRect.Height, 1, 0, Format.A8R8G8B8, Pool.Managed);
            Surface surface_dest = m_texture.GetSurfaceLevel(0);
            try {
                SurfaceLoader.FromSurface(surface_dest, srcRect, surface, srcRect, Filter.Point, 0);
            } catch {
            }
            surface.Dispose();
            surface_dest.Dispose();

            m_nUVLeft = 0;
            m_nUVTop = 0;
            // Bounds are inclusive: a 300x200 bitmap gives UVRight 299 and UVBottom 199, so Width
            // is 299 - 0 + 1 = 300.
            m_nUVRight = bmp.Width - 1;
            m_nUVBottom = bmp.Height - 1;
            m_textureWidth = newRect.Width;
            m_textureHeight = newRect.Height;
        }

        /// <summary>
        /// The file path doubles as the resource ID and the image name; the bitmap is disposed once
        /// its pixels are in the texture.
        /// </summary>
        public DirectUITexture(string szPath)
            : base(szPath) {
            System.Drawing.Bitmap bmp = System.Drawing.Image.FromFile(szPath) as System.Drawing.Bitmap;
            CreateTextureFromImage(bmp);
            bmp.Dispose();
            m_imgName = szPath;
        }

        private int m_nUVLeft;
        private int m_nUVRight;
        private int m_nUVTop;
        private int m_nUVBottom;

        private string m_imgName;            
        public DirectUITexture(string szID, System.IO.MemoryStream imageData)
            : base(szID) {
            // Lets Direct3D decode the stream, then reads the size back from mip level 0, so the
            // UV bounds cover the whole texture as loaded.
            m_texture = new Microsoft.DirectX.Direct3D.Texture(D3DApp.theApp.theDevice, imageData, 0, Pool.Managed);
            Surface srfTmp = m_texture.GetSurfaceLevel(0);
            m_textureWidth = srfTmp.Description.Width;
            m_textureHeight = srfTmp.Description.Height;

            m_nUVLeft = 0;
            m_nUVTop = 0;
            m_nUVRight = m_textureWidth - 1;
            m_nUVBottom = m_textureHeight - 1;
        }
		public int UVLeft{
            get { return m_nUVLeft; }
            set { m_nUVLeft = value; }
        }
        public int UVRight {
            get { return m_nUVRight; }
            set { m_nUVRight = value; }
        }
        public int UVTop
        {
            get { return m_nUVTop; }
            set { m_nUVTop = value; }
        }
        public int UVBottom
        {
            get { return m_nUVBottom; }
            set { m_nUVBottom = value; }
        }
        public int Assembly { get { return m_Assembly; } }
        /// <summary>
        /// Width and Height come from the UV bounds, so they follow any sub-rectangle set through
        /// the UV setters, while TextureWidth and TextureHeight stay at the allocated size.
        /// </summary>
        public int Width { get { return m_nUVRight - m_nUVLeft + 1; ;} }
        public int Height { get { return m_nUVBottom - m_nUVTop + 1; ;} }
        public int TextureWidth { get { return m_textureWidth; }}
        public int TextureHeight { get { return m_textureHeight; } }
        private Texture m_texture;
        /// <summary>
        /// Disposes the Direct3D texture at most once.
        /// </summary>
        protected override void Destroy() {
            if (m_bDisposed == false) {
                if (m_texture != null) {
                    m_texture.Dispose();
                }
                m_texture = null;
                m_bDisposed = true;
            }

        }
        public void SetAssembly(int i) {
            m_Assembly = i;
        }
        public Microsoft.DirectX.Direct3D.Texture Texture{
            get { return m_texture; }
            set { m_texture = value; }
        }

        /// <summary>
        /// Layout of a texture drawn in pieces (TextureSibling): the names of the pieces beside and
        /// below it, a fixed size, and which direction stretches. The skin's images give none.
        /// </summary>
        public string SiblingH { get { return ""; } }
        public string SiblingV { get { return ""; } }
        public int FixedWidth { get { return 0; } }
        public int FixedHeight { get { return 0; } }
        public bool StretchWidth { get { return false; } }
        public bool StretchHeight { get { return false; } }
        public bool SizeWithUV { get { return false; } }

        public String imgName {
            get { return m_imgName; }
            set { m_imgName = value; }
        }

        ~DirectUITexture()
        {Destroy();
        }
	}	

    /// <summary>
    /// Exception whose message is the localised string stored under the given assembly index and
    /// XML ID in ResourceManager.theResourceManager.
    /// </summary>
    public class CommonUIManagedException : Exception
    {
        // the message
        private string szMsg;                 
        public CommonUIManagedException(int iAssembly, string szXMLID){
            szMsg = ResourceManager.theResourceManager.GetString(iAssembly, szXMLID);
        }
        public CommonUIManagedException(int iAssembly, string szXMLID, params Object[] objects)
        {
            string szTmp = ResourceManager.theResourceManager.GetString(iAssembly,szXMLID);
            // The looked-up string is a format pattern; objects fill its {0}, {1}… placeholders,
            // and string.Format throws if a placeholder has no matching argument.
            szMsg = string.Format(szTmp,objects);
        }
        public override string Message
        {
            get { return szMsg; }
        }
    }
}
