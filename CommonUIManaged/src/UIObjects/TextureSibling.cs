/*
 * Draws image pieces as Direct3D quads and adds a few list, COM and shell helpers. TextureSibling
 * holds one texture region and links to a right-hand and a lower neighbour, and most of its
 * methods recurse over those links, so a whole tree of pieces is loaded, sized, filled, drawn and
 * released as a unit. The Texture property must be set before CreateVertexes, and SizeToItemRect
 * should run before vertices are filled, because the fill reads the rectangle current at that
 * moment. RateInfoClass steps an index through a list of named rates and jumps across a normal
 * band. OverlapList and OverlapButton draw item names into an off-screen surface and hand it to a
 * player as an overlay. The utility classes register a COM DLL, make a desktop shortcut,
 * shell-open a file and show the shell folder picker.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using IPersistFile = System.Runtime.InteropServices.ComTypes.IPersistFile;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Permissions;
using System.Text;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// One textured quad in a tree of pieces: SiblingH is placed to the right of this piece and
	/// SiblingV below it. Every recursive method visits this node first, then the horizontal
	/// branch, then the vertical one.
	/// </summary>
	public class TextureSibling
	{
		/// <summary>
		/// Owning object shared by every piece in the tree. It supplies the assembly id for image
		/// lookups, the vertex colour, the alpha and effect, and the extra size given to stretched
		/// pieces.
		/// </summary>
		private Bitmap m_parentBitmap;

		private string m_imgName;
		private TextureSibling m_siblingH = null;
		private TextureSibling m_siblingV = null;

		public DirectUITexture m_texture;
        /// <summary>
        /// Four pre-transformed vertices, enough for one quad drawn as a triangle strip.
        /// </summary>
        private Microsoft.DirectX.Direct3D.VertexBuffer m_vertexes;
        /// <summary>
        /// Screen rectangle of this piece, set by SizeToItemRect and read when the vertices are
        /// filled.
        /// </summary>
        private Rectangle m_vertexRect = new Rectangle();

        /// <summary>
        /// Source region in texels, copied from the texture by GetUVCoordinatesFromTexture. Right
        /// minus left gives the natural width.
        /// </summary>
        private int m_nUVLeft;
        private int m_nUVRight;
        private int m_nUVTop;
        private int m_nUVBottom;
        /// <summary>
        /// A fixed size above zero overrides the UV size. Zero or less means the UV size is used.
        /// </summary>
        private int m_nFixedW;
        private int m_nFixedH;
        private bool m_bStretchW;
        private bool m_bStretchH;
        private bool m_bSizeWithUV;

		private bool m_bAlphaBlendEnable = true;

		public TextureSibling(Bitmap  parent)
		{
			m_parentBitmap = parent;
			m_bAlphaBlendEnable = true;
		}

		/// <summary>
		/// Setting the value pushes it down the whole tree before storing it here. Reading returns
		/// only this node's value.
		/// </summary>
		public bool AlphaBlendEnable
		{
			get
			{
				return m_bAlphaBlendEnable;
			}
			set
			{
				if(m_siblingH != null)
				{
					m_siblingH.AlphaBlendEnable = value;
				}

				if(m_siblingV != null)
				{
					m_siblingV.AlphaBlendEnable = value;
				}

				m_bAlphaBlendEnable = value;			
			}
		}

		public string ImageName
		{
			get
			{
				return m_imgName;
			}
			set
			{
				this.m_imgName = value;
			}
		}

		public TextureSibling SiblingH 
		{
			get
			{
				return m_siblingH;
			}
			set 
			{
				m_siblingH = value;
			}
		}

		public TextureSibling SiblingV
		{
			get
			{
				return m_siblingV;
			}
			set
			{
				m_siblingV = value;
			}
		}
		/// <summary>
		/// Recursive readiness check. It is false if this piece or any piece below it lacks a live
		/// texture or a live vertex buffer, so RenderClient draws nothing at all from this node
		/// down when a single piece is missing.
		/// </summary>
		public bool Ready()
		{
			if(m_texture == null || m_texture.Texture == null || m_texture.Texture.Disposed)
			{
				return false;
			}
			if(m_vertexes == null || m_vertexes.Disposed)
			{
				return false;
			}
			if(m_siblingH != null && !m_siblingH.Ready())
			{
				return false;
			}
			if(m_siblingV != null && !m_siblingV.Ready())
			{
				return false;
			}
			return true;
		}
        /// <summary>
        /// Moves the Direct3D texture held by temp into the existing wrapper after disposing the
        /// old one. The UV and layout values are then re-read from the wrapper. A new sibling is
        /// built for each non-empty sibling name, and the old sibling objects are replaced without
        /// being released here.
        /// </summary>
        public void SetTextureValue(DirectUITexture temp)
        {
			if(m_texture.Texture != null)
			{
                m_texture.Texture.Dispose();
                m_texture.Texture = null;
            }

            m_texture.Texture = temp.Texture;
            if (m_texture != null && m_texture.Texture != null)
            {
				m_texture.AddUsage();
                GetUVCoordinatesFromTexture();

                // The texture names its neighbours by image name. An empty name means there is no
                // neighbour in that direction.
                string s_H = m_texture.SiblingH;
                string s_V = m_texture.SiblingV;

                if (s_H.Length > 0)
                {
                    m_siblingH = new TextureSibling(m_parentBitmap);
                    m_siblingH.Texture = ResourceManager.theResourceManager.GetImage(m_parentBitmap.Assembly,s_H);
                    m_siblingH.ImageName = s_H;
                }
                if (s_V.Length > 0)
                {
					m_siblingV = new TextureSibling(m_parentBitmap);
                    m_siblingV.Texture = ResourceManager.theResourceManager.GetImage(m_parentBitmap.Assembly,s_V);
                    m_siblingV.ImageName = s_V;
                }
            }
        }
        public DirectUITexture Texture
        {
			get
			{
                return this.m_texture;
			}
			set
			{
				// The old texture and the textures of the old siblings are released, and the old
				// siblings with their buffers dropped, before the new one is counted. New sibling
				// objects are built whenever the new texture names siblings.
				ReleaseTexture();
				if(m_siblingH != null)
				{
					m_siblingH.ReleaseVertexes();
				}
				if(m_siblingV != null)
				{
					m_siblingV.ReleaseVertexes();
				}
				m_siblingH = null;
				m_siblingV = null;
                this.m_texture = value;
                // A null value leaves this piece with no texture and no siblings, because both
                // links were already cleared above.
                if (m_texture != null)
                {
					// Raises the usage count of the new texture. ReleaseTexture later hands the
					// image back to the resource manager by name or id.
					m_texture.AddUsage();
                    GetUVCoordinatesFromTexture();

                    string s_H = m_texture.SiblingH;
                    string s_V = m_texture.SiblingV;

                    if (s_H.Length > 0)
                    {
						m_siblingH = new TextureSibling(m_parentBitmap);
                        // Assigning the sibling's Texture runs this same setter on the sibling, so
                        // a chain of named neighbours loads all the way down.
                        m_siblingH.Texture = ResourceManager.theResourceManager.GetImage(m_parentBitmap.Assembly,s_H);
                        m_siblingH.ImageName = s_H;
                    }
                    if (s_V.Length > 0)
                    {
						m_siblingV = new TextureSibling(m_parentBitmap);
                        m_siblingV.Texture = ResourceManager.theResourceManager.GetImage(m_parentBitmap.Assembly,s_V);
                        m_siblingV.ImageName = s_V;
                    }
                }
			}
        }
                                      
		/// <summary>
		/// Loads the texture by this piece's own image name through the Texture property, so the
		/// sibling tree is rebuilt as well.
		/// </summary>
		public void LoadImage()
		{
			this.Texture = ResourceManager.theResourceManager.GetImage(m_parentBitmap.Assembly, this.m_imgName);
		}
		/// <summary>
		/// Reloads the Direct3D texture when it is missing or disposed. The lookup uses this
		/// piece's image name first and falls back to the wrapper's own image name. Returns true
		/// only when a reload ran. Vertices are created or refreshed in every case except a null
		/// wrapper, which returns false at once.
		/// </summary>
		public bool AcquireUIResource()
		{
			if(m_texture == null)
			{
				return false;
			}
			bool ret = false;
			if(m_texture.Texture == null || m_texture.Texture.Disposed)
			{
				if(this.m_imgName != null)
				{
					// The assembly id is read before the wrapper is disposed, because the lookup
					// needs it afterwards.
					int assembly = m_texture.Assembly;
					m_texture.Dispose();
					DirectUITexture temp = ResourceManager.theResourceManager.GetImage(assembly,this.m_imgName);
					SetTextureValue(temp);
					ret = true;
				}
                else if (m_texture.imgName != null)
                {
					string fileName = m_texture.imgName;  
					int assembly = m_texture.Assembly;
					m_texture.Dispose();
					DirectUITexture temp = ResourceManager.theResourceManager.GetImage(assembly,fileName);
					SetTextureValue(temp);
					ret = true;
				}
			}
			this.CreateVertexes();
			return ret;
		}
        /// <summary>
        /// Creates the vertex buffer when it is absent or disposed, then always refills it. Because
        /// of that, calling this on a live buffer still updates positions and colour. Recurses into
        /// both siblings.
        /// </summary>
        public void CreateVertexes()
        {
            if (m_vertexes == null || m_vertexes.Disposed)
            {
                m_vertexes = new VertexBuffer(typeof(CustomVertex.TransformedColoredTextured), 4, D3DApp.theApp.theDevice, Usage.WriteOnly, CustomVertex.TransformedColoredTextured.Format, Pool.Default);
                // The Created handler refills the buffer whenever Direct3D recreates it, so the
                // vertex data comes back without another call.
                m_vertexes.Created += new EventHandler(this.OnVertexBufferCreated);
            }
            OnVertexBufferCreated(m_vertexes, null);

            if (m_siblingH != null)
            {
				m_siblingH.CreateVertexes();
            }
            if (m_siblingV != null)
            {
                m_siblingV.CreateVertexes();
            }
        }
        /// <summary>
        /// Copies UV bounds, fixed sizes and flags from the texture. With a null texture the old
        /// values stay.
        /// </summary>
        public void GetUVCoordinatesFromTexture()
        {
            if (m_texture != null)
            {
                m_nUVRight = m_texture.UVRight;
                m_nUVBottom = m_texture.UVBottom;
                m_nUVLeft = m_texture.UVLeft;
                m_nUVTop = m_texture.UVTop;
                m_nFixedW = m_texture.FixedWidth;
                m_nFixedH = m_texture.FixedHeight;
                m_bStretchW = m_texture.StretchWidth;
                m_bStretchH = m_texture.StretchHeight;
                m_bSizeWithUV = m_texture.SizeWithUV;
            }
            return;
        }
        /// <summary>
        /// Natural width in texels. For example, a UV left of 10 and a UV right of 42 give 32.
        /// </summary>
        private int WidthUV()
        {
            return (m_nUVRight - m_nUVLeft);
        }
        private int HeightUV()
        {
            return (m_nUVBottom - m_nUVTop);
        }

        /// <summary>
        /// Counts the stretchable pieces along the horizontal chain only, adding one for each piece
        /// with the stretch flag. Starting from 0 over pieces flagged yes, no, yes, it returns 2.
        /// </summary>
        public int StretchWidthCount(int nWorkingCount)
        {
            if (m_bStretchW == true)
            {
                nWorkingCount ++;
            }
            if (m_siblingH == null)
            {
                return nWorkingCount;
            }
            return m_siblingH.StretchWidthCount(nWorkingCount);
        }
        public int StretchHeightCount(int nWorkingCount)
        {
			if(m_bStretchH == true)
			{
				nWorkingCount ++;
			}
			if(m_siblingV == null)
			{
				return nWorkingCount;
			}
			return m_siblingV.StretchHeightCount(nWorkingCount);
        }
        /// <summary>
        /// Totals the widths along the horizontal chain, using the fixed width when it is positive
        /// and the UV width otherwise. For example, a piece with UV width 32 followed by a piece
        /// with fixed width 20 sums to 52 from a start of 0.
        /// </summary>
        public int SumOfWidths(int nWorkingSum)
        {
            if (m_nFixedW > 0)
            {
                nWorkingSum += m_nFixedW;
            }
            else
            {
                nWorkingSum += WidthUV();
            }
            if (m_siblingH == null)
            {
                return nWorkingSum;
            }
            return m_siblingH.SumOfWidths(nWorkingSum);
        }
        /// <summary>
        /// Same as SumOfWidths, but for heights down the vertical chain.
        /// </summary>
        public int SumOfHeights(int nWorkingSum)
        {
            if (m_nFixedH > 0)
            {
                nWorkingSum += m_nFixedH;
            }
            else
            {
                nWorkingSum += HeightUV();
            }
            if (m_siblingV == null)
            {
                return nWorkingSum;
            }
            return m_siblingV.SumOfHeights(nWorkingSum);
        }
        /// <summary>
        /// Places this piece at the item origin and sizes it. A lone piece without siblings,
        /// without SizeWithUV and with a positive item size takes the item size exactly. Otherwise
        /// each piece takes its natural size, and the neighbours are placed right of and below it
        /// in turn.
        /// </summary>
        public void SizeToItemRect(Rectangle itemRect)
        {
            // Without a texture the rectangle is left untouched and no sibling is placed.
            if (m_texture == null)
            {
                return;
            }
            m_vertexRect.X = itemRect.X;
            m_vertexRect.Y = itemRect.Y;

            bool bui = false;
            if (m_bSizeWithUV == true)
            {
                bui = true;                
            }
            else if (m_siblingH == null && m_siblingV == null && (itemRect.Width > 0 && itemRect.Height > 0))
            {
                bui = false;
            }
            else
            {
                bui = true;
            }
            if (bui == false)
            {
                m_vertexRect.Width = itemRect.Width;
                m_vertexRect.Height = itemRect.Height;
            }
            else
            {
                if (m_bStretchW == true)
                {
                    // A stretched piece gets its natural width plus the extra share computed by
                    // the owning object.
                    m_vertexRect.Width = m_parentBitmap.StretchSiblingWidth() + WidthUV();
                }
                else if (m_nFixedW > 0)
                {
                    m_vertexRect.Width = m_nFixedW;
                }
                else
                {
                    m_vertexRect.Width = WidthUV();
                }
                if (m_bStretchH == true)
                {
                    m_vertexRect.Height = m_parentBitmap.StretchSiblingHeight() + HeightUV();
                }
                else if (m_nFixedH > 0)
                {
                    m_vertexRect.Height = m_nFixedH;
                }
                else
                {
                    m_vertexRect.Height = HeightUV();
                }

                if (m_siblingH != null)
                {
                    // Siblings are passed a zero size, so they always take the natural-size path.
                    // A piece at X 100 with width 32 puts its right neighbour at X 132.
                    Rectangle nextRect = new Rectangle(m_vertexRect.X + m_vertexRect.Width, m_vertexRect.Y, 0, 0);
                    m_siblingH.SizeToItemRect(nextRect);
                }
                if (m_siblingV != null)
                {
                    Rectangle nextRect = new Rectangle(m_vertexRect.X, m_vertexRect.Y + m_vertexRect.Height, 0, 0);
                    m_siblingV.SizeToItemRect(nextRect);
                }
            }
            return;
        }
        /// <summary>
        /// Fills the four vertices from the current rectangle, the owner's colour and the UV
        /// bounds. Z and Rhw of 1 mark the coordinates as already in screen space.
        /// </summary>
        public void OnVertexBufferCreated(object sender, EventArgs e)
        {
            VertexBuffer vb = (VertexBuffer)sender;
            // A null sender leaves the buffer unfilled.
            if (vb == null)
            {
                return;
            }
            Microsoft.DirectX.Direct3D.Device theDevice = D3DApp.theApp.theDevice;
            CustomVertex.TransformedColoredTextured[] verts = new CustomVertex.TransformedColoredTextured[4];
            for (int k = 0; k < 4; k++)
            {
                verts[k].Z = 1;
                verts[k].Rhw = 1;
                // Alpha values above 255 are folded back down: an alpha of 300 gives 255 - 45 =
                // 210. Any effect other than Normal forces full opacity.
                int alpha = (this.m_parentBitmap.m_alpha);
                if( alpha > 255)
                {
                    alpha = 255 - ((this.m_parentBitmap.m_alpha)-255);
                }
                if(this.m_parentBitmap.m_effect != BitmapDisplayWS.Effect.Normal)
                {
                    alpha = 255;
                }
                verts[k].Color = System.Drawing.Color.FromArgb(alpha, this.m_parentBitmap.m_red, this.m_parentBitmap.m_green, this.m_parentBitmap.m_blue).ToArgb();
            }
            // Vertex order is bottom-left, top-left, bottom-right, top-right, which forms two
            // triangles when drawn as a strip.
            verts[0].X = m_vertexRect.X;
            verts[0].Y = m_vertexRect.Y + m_vertexRect.Height;
            verts[1].X = m_vertexRect.X;
            verts[1].Y = m_vertexRect.Y;
            verts[2].Y = m_vertexRect.Y + m_vertexRect.Height;
            verts[2].X = m_vertexRect.X + m_vertexRect.Width;
            verts[3].X = m_vertexRect.X + m_vertexRect.Width;
            verts[3].Y = m_vertexRect.Y;
            // Half a texel is added to each bound before dividing by the texture size. For
            // example, a left bound of 10 on a 256-wide texture gives 10.5 / 256, about 0.041.
            float fUV_Left = (m_nUVLeft + 0.5f) / (float)m_texture.TextureWidth;
            float fUV_Top = (m_nUVTop + 0.5f) / (float)m_texture.TextureHeight;
            float fUV_Right = (float)(m_nUVRight + 0.5f) / (float)m_texture.TextureWidth;
            float fUV_Bottom = (float)(m_nUVBottom + 0.5f) / (float)m_texture.TextureHeight;

			verts[0].Tu = fUV_Left;
            verts[0].Tv = fUV_Bottom;
            verts[1].Tu = fUV_Left;
            verts[1].Tv = fUV_Top;
            verts[2].Tu = fUV_Right;
            verts[2].Tv = fUV_Bottom;
            verts[3].Tu = fUV_Right;
            verts[3].Tv = fUV_Top;
            vb.SetData(verts, 0, LockFlags.None);
            return;
        }
        /// <summary>
        /// Draws this quad and then its siblings. The device's alpha-blend state is saved before
        /// the draw and restored after it, so each piece's own setting does not leak to later
        /// draws.
        /// </summary>
        public void RenderClient(Microsoft.DirectX.Direct3D.Device device)
        {
			if(!Ready())
			{
				return;
			}
            bool oldAlphaBlend = device.RenderState.AlphaBlendEnable;
            device.RenderState.AlphaBlendEnable = m_bAlphaBlendEnable;

            device.SetTexture(0, m_texture.Texture);
			device.VertexFormat = CustomVertex.TransformedColoredTextured.Format;
			device.SetStreamSource(0, m_vertexes, 0);
            // Two triangles from four strip vertices make the quad.
            device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
			device.RenderState.AlphaBlendEnable = oldAlphaBlend;
            if (m_siblingH != null)
            {
                m_siblingH.RenderClient(device);
            }
            if (m_siblingV != null)
            {
                m_siblingV.RenderClient(device);
            }
        }
        /// <summary>
        /// Hands this texture back to the resource manager under the owner's assembly, by image
        /// name when the wrapper has one and by id otherwise, and then does the same down the tree.
        /// The m_texture reference itself is kept.
        /// </summary>
        public void ReleaseTexture()
        {
            if (m_texture != null)
            {
                if (m_texture.imgName != null)
                {
                    ResourceManager.theResourceManager.ReleaseImage(m_parentBitmap.Assembly, m_texture.imgName);
                }
                else
                {
                    ResourceManager.theResourceManager.ReleaseImage(m_parentBitmap.Assembly, m_texture.ID);
                }
            }
            if (m_siblingH != null)
            {
                m_siblingH.ReleaseTexture();
            }
            if (m_siblingV != null)
            {
                m_siblingV.ReleaseTexture();
            }
        }
        /// <summary>
        /// Frees only the vertex buffers. Textures stay loaded.
        /// </summary>
        public void ReleaseUIResource()
        {
            ReleaseVertexes();
		}

		/// <summary>
		/// Disposes and clears the buffer so that CreateVertexes will build a new one, then
		/// recurses into both siblings.
		/// </summary>
		public void ReleaseVertexes()
		{		
			if(m_vertexes != null && !m_vertexes.Disposed)
			{
				m_vertexes.Dispose();
				m_vertexes = null;
			}

			if(m_siblingH != null)
			{
				m_siblingH.ReleaseVertexes();
			}

			if(m_siblingV != null)
			{
				m_siblingV.ReleaseVertexes();
			}
		}
	}
}



namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Ordered list of named rates with a movable index. Indexes from minNormal to maxNormal form
	/// the normal band. backIndex keeps the index from before the last Get call, so one step can be
	/// undone.
	/// </summary>
	public class RateInfoClass
	{
		public struct RateInfo
		{
			public double rateValue;
			public string rateName;
		}

		private ArrayList m_nRateInfoArray = null;

		private int minNormal = 0;
		private int maxNormal = 0;
		private int currentIndex = 0;
		private int backIndex = 0;
		public RateInfoClass()
		{
			m_nRateInfoArray = new ArrayList();
		}
		/// <summary>
		/// Sets the band and moves the index to its top.
		/// </summary>
		public void SetRange(int min, int max)
		{
			minNormal = min;
			maxNormal = max;
			currentIndex = maxNormal;
		}
		public void AddRateInfo(double rate, string name)
		{
			RateInfo info;
			info.rateName = name;
			info.rateValue = rate;
			m_nRateInfoArray.Add(info);
		}
		public void AddRateInfo(RateInfo info)
		{
			m_nRateInfoArray.Add(info);
		}
		/// <summary>
		/// Puts the index and its backup at the top of the normal band.
		/// </summary>
		public void Reset()
		{
			this.currentIndex = this.maxNormal;
			this.backIndex = this.currentIndex;
		}
		/// <summary>
		/// Undoes only the most recent Get call, because each Get call overwrites the backup.
		/// </summary>
		public void RollbackRateInfo()
		{
			this.currentIndex = this.backIndex;
		}

		/// <summary>
		/// Stays put at the last entry. Without full speed, an index inside the band below its top
		/// jumps straight to maxNormal; otherwise it steps up by one. With a band of 2 to 4, index
		/// 2 goes to 4 and index 4 goes to 5, while full speed takes index 2 to 3.
		/// </summary>
		public RateInfo GetNextRate(bool bfullSpeed)
		{
			backIndex = this.currentIndex;
			if(this.currentIndex == m_nRateInfoArray.Count-1)
			{
				return (RateInfo)m_nRateInfoArray[this.currentIndex];
			}
			if(bfullSpeed == false && this.currentIndex < this.maxNormal&& this.currentIndex >= this.minNormal)
			{
				this.currentIndex = this.maxNormal;
			}
			else
			{
				this.currentIndex ++;
			}
			return (RateInfo)m_nRateInfoArray[this.currentIndex];
		}

		/// <summary>
		/// Mirror of GetNextRate. It stays at 0. Without full speed, an index above minNormal and
		/// up to maxNormal drops to minNormal; otherwise it steps down by one. With a band of 2 to
		/// 4, index 4 goes to 2.
		/// </summary>
		public RateInfo GetPrevRate(bool bfullSpeed)
		{
			backIndex = this.currentIndex;
			if(this.currentIndex == 0)
			{
				return (RateInfo)m_nRateInfoArray[0];
			}
			if(bfullSpeed == false && this.currentIndex <= this.maxNormal && this.currentIndex > this.minNormal)
			{
				this.currentIndex = this.minNormal;
			}
			else
			{
				this.currentIndex --;
			}
			return (RateInfo)m_nRateInfoArray[this.currentIndex];
		}

		/// <summary>
		/// Lifts any index below the band to maxNormal, then steps up by one. From the last entry
		/// it wraps to maxNormal instead. With 7 entries and maxNormal 4, index 1 goes to 5 and
		/// index 6 goes to 4.
		/// </summary>
		public RateInfo GetForwardRate()
		{
			backIndex = this.currentIndex;
			if(this.currentIndex< this.maxNormal)
			{
				this.currentIndex = this.maxNormal;
			}
			if(this.currentIndex != m_nRateInfoArray.Count-1)
			{
				this.currentIndex ++;
			}
			else
			{
				this.currentIndex = this.maxNormal;
			}
			return (RateInfo)m_nRateInfoArray[this.currentIndex];
		}

		/// <summary>
		/// Drops any index above minNormal to minNormal, then steps down by one. At 0 it jumps to
		/// maxNormal instead. With a band of 2 to 4, index 5 goes to 1 and index 0 goes to 4.
		/// </summary>
		public RateInfo GetBackRate()
		{
			backIndex = this.currentIndex;
			if(this.currentIndex > this.minNormal)
			{
				this.currentIndex = this.minNormal;
			}
			if(this.currentIndex != 0)
			{
				this.currentIndex --;
			}
			else
			{
				this.currentIndex = this.maxNormal;
			}
			return (RateInfo)m_nRateInfoArray[this.currentIndex];
		}

	}
}

namespace CommonUIManaged.UIObjects
{
    /// <summary>
    /// List box whose item names are drawn into a render-target surface and passed to a player as
    /// an overlay.
    /// </summary>
    public class OverlapList:ListBoxWS
    {
		/// <summary>
		/// Set once the overlay is drawn and cleared by a selection change or a new list, so
		/// FillOverlapSurface redraws only after something changed.
		/// </summary>
		private bool bNoChanged = false;
		public OverlapList(UIObject parent, System.Xml.XmlNode node, int iAssembly)
			:base(parent,node,iAssembly)
        {
			this.SelectedIndexChanged += new EventHandler(OverlapList_SelectedIndexChanged);
		}
		private void OverlapList_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.bNoChanged = false;
		}
		/// <summary>
		/// Clears the list and adds one button child per name from the list.button template,
		/// followed by a scrollbar. An empty collection leaves the list cleared and without a
		/// scrollbar.
		/// </summary>
		public void CreateList(System.Collections.Specialized.StringCollection list)
		{
			this.bNoChanged = false;
			OverlapButton btn = null;

			this.Clear();
			if(list.Count == 0)
			{
				return;
			}
			foreach(string name in list)
			{
				btn = this.CreateChild("list.button") as OverlapButton;
				btn.Name = name;
			}
			this.CreateScrbar("List.scrollbar");
		}
		/// <summary>
		/// Draws every OverlapButton child into a new surface sized to the list's scaled rectangle
		/// and passes it to the player. The flag is set before the empty checks, so an empty list
		/// is not retried until it changes.
		/// </summary>
		public void FillOverlapSurface(Engine.PlayerBase player, Microsoft.DirectX.Direct3D.Device device)
        {
			if(this.bNoChanged == true)
			{
				return;
			}
			this.bNoChanged = true;
			if(this.Count == 0)
			{
				return;
			}
			OverlapButton item = this[0] as OverlapButton;
			if(item == null)
			{
				return;
			}

			// Scale factors are the current window size over the basis size. For example, 1600 /
			// 800 gives a width factor of 2.
			float wf=(float)Engine.ResourceManager.theResourceManager.ResizeEngine.CurrentWndRect.Width/Engine.ResourceManager.theResourceManager.ResizeEngine.BasisRect.Width;
			float hf=(float)Engine.ResourceManager.theResourceManager.ResizeEngine.CurrentWndRect.Height/Engine.ResourceManager.theResourceManager.ResizeEngine.BasisRect.Height;

			// Colour, font family and string format come from the text child of the first item.
			// The font size is scaled by the width factor only.
			Text txt = item["text"] as Text;
			System.Drawing.SolidBrush ForeBrush = new System.Drawing.SolidBrush(txt.CurrentColor);
			System.Drawing.Font ft = new System.Drawing.Font(txt.CurrentFont.DrawingFont.FontFamily,txt.CurrentFont.DrawingFont.SizeInPoints*wf);

			System.Drawing.Rectangle rect = new Rectangle((int)(OriginalRect.X * wf),(int)(OriginalRect.Y * hf),(int)(OriginalRect.Width * wf),(int)(OriginalRect.Height * hf));

			Microsoft.DirectX.Direct3D.Surface surface = device.CreateRenderTarget(rect.Width,rect.Height,Microsoft.DirectX.Direct3D.Format.X8R8G8B8,
				Microsoft.DirectX.Direct3D.MultiSampleType.None,0,true);
			System.Drawing.Graphics g = surface.GetGraphics();
			// The surface is cleared to black with alpha 1, and the same colour is handed to the
			// player with the surface.
			System.Drawing.Color backColor = System.Drawing.Color.FromArgb(1,System.Drawing.Color.Black);
			g.Clear(backColor);
            foreach (System.Collections.DictionaryEntry box in this.Children)
            {
                UIObject obj = box.Value as UIObject;
                item = obj as OverlapButton;
				if(item != null)
				{
					item.FillOverlapSurface(g,wf,hf,ForeBrush,ft,txt.sf);
				}
            }
			// The GDI graphics are released before the surface goes to the player. The surface is
			// disposed after the call returns.
			g.ResetTransform();
			surface.ReleaseGraphics();
			g.Dispose();
			player.OverlaySurface(surface,backColor,rect,1.0f);

			ForeBrush.Dispose();
			ft.Dispose();
			surface.Dispose();
			surface = null;
		}
    }
}

namespace CommonUIManaged.UIObjects
{
    /// <summary>
    /// List entry that draws its own name into the list's overlay graphics.
    /// </summary>
    public class OverlapButton:Button
    {
        public OverlapButton(UIObject parent, System.Xml.XmlNode node, int iAssembly)
			:base(parent,node,iAssembly)
		{
        }
		/// <summary>
		/// Places the text rectangle relative to the parent list and scales it. With OffsetLeft 10,
		/// a top offset of 40 and both factors at 2, the rectangle starts at (20, 80). A focused
		/// button first draws the text.background image beneath its name.
		/// </summary>
		public void FillOverlapSurface(System.Drawing.Graphics g, float wFactor,float hFactor,System.Drawing.SolidBrush b,System.Drawing.Font ft, System.Drawing.StringFormat sf)
		{
			System.Drawing.Rectangle rc = new Rectangle((int)(this.OffsetLeft * wFactor),(int)((this.OriginalRect.Top - this.UIParent.OriginalRect.Top)*hFactor),
				(int)(this.OriginalRect.Width * wFactor),(int)(this.OriginalRect.Height * hFactor));
			if(this.m_bFocus)
			{
				System.Drawing.Bitmap b1 = Engine.ResourceManager.theResourceManager.GetBitmappedImage(this.Assembly,"text.background");
				g.DrawImage(b1,rc);
                b1.Dispose();
			}
			g.DrawString(this.Name,ft,b,rc,sf);
		}

    }
}

namespace  CommonUIManaged.Utility
{

    /// <summary>
    /// Registers classes for use as COM components.
    /// </summary>
    public class COMRegister
    {
        [DllImport("kernel32")]
        public static extern IntPtr LoadLibrary(string lpLibFileName);

        [DllImport("kernel32")]
        public static extern bool FreeLibrary(IntPtr hLibModule);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

        public COMRegister()
        {
        }

        /// <summary>
        /// Registers a COM DLL by calling its exported DllRegisterServer. It checks that the file
        /// exists, loads the library and confirms the export before the call. Every failure shows
        /// an error box and returns false.
        /// </summary>
        public static bool DllRegisterServer(string path)
        {
            bool registered = false;

            if (File.Exists(path) == false)
            {
                string message = string.Format("Could not find file '{0}'", path);
                Exception ex = new Exception(message);
                ErrorMessageBox.ShowError(ex);
                return registered;
            }

            IntPtr hLib = new IntPtr();

            // The LoadLibrary() function maps the
            // specified executable module into
            // the address space of the calling process.
            hLib = LoadLibrary(path);

            int err;
            err = Marshal.GetLastWin32Error();

            // Loading counts as failed only when the handle is zero and a Win32 error is also set.
            if (hLib.ToInt32() == 0 && err != 0)
            {
                string message = "Error loading dll : " + path;
                Exception ex = new Exception(message);
                ErrorMessageBox.ShowError(ex);
                return registered;
            }

            string entrypoint = "DllRegisterServer";

            IntPtr lpDllEntryPoint;
            lpDllEntryPoint = GetProcAddress(hLib, entrypoint);

            err = Marshal.GetLastWin32Error();

            // A missing export frees the library before the error is reported.
            if (lpDllEntryPoint.ToInt32() == 0 && err != 0)
            {
                string message = string.Format("Error registering dll. {0} has no {1} function.", path, entrypoint);

                FreeLibrary(hLib);

                Exception ex = new Exception(message);
                ErrorMessageBox.ShowError(ex);
                return registered;
            }

            // calling dllRegisterServer will invoke that dll's DLL Entry Point,
            // it is safe to unload the dll now.
            FreeLibrary(hLib);

            err = Marshal.GetLastWin32Error();

            try
            {
                // The entry point is called through a P/Invoke method built at run time. The DLL
                // path is known only then, so a static DllImport cannot name it.
                // DllRegisterServer returns an HRESULT, which is negative on failure.
                registered = (int)InvokeDllFunc(path, entrypoint) >= 0;
                return registered;

            }
            catch (Exception exp)
            {
                string errorMessage = "Error during registration " + exp.Message;
                Exception ex = new Exception(errorMessage);
                ErrorMessageBox.ShowError(ex);
                return registered;
            }
            finally
            {
                if (hLib.ToInt32() != 0)
                {
                    FreeLibrary(hLib);
                }
            }
        }

        /// <summary>
        /// Builds a run-only dynamic assembly and module holding a static P/Invoke method. The
        /// method takes no parameters and returns int from the given DLL, using the Winapi
        /// convention and ANSI strings, and is then invoked. Each call defines a new dynamic
        /// assembly.
        /// </summary>
        protected static object InvokeDllFunc(string dll, string entrypoint)
        {
            Type returntype = typeof(int);
            Type[] parametertypes = null;
            object[] parameters = null;

            string functionName = entrypoint;

            AssemblyName an = new AssemblyName();
            an.Name = "dllRegAssembly";

            // In memory asssembly that the method will be created in 
            AssemblyBuilder dynamicAssembly = System.Threading.Thread.GetDomain().DefineDynamicAssembly(an, System.Reflection.Emit.AssemblyBuilderAccess.Run);

            // In memory module to hold the method
            ModuleBuilder dynamicModule = dynamicAssembly.DefineDynamicModule("tempModule");

            dynamicModule.DefinePInvokeMethod(
                functionName,
                dll,
                System.Reflection.MethodAttributes.Public | System.Reflection.MethodAttributes.Static | System.Reflection.MethodAttributes.PinvokeImpl,
                System.Reflection.CallingConventions.Standard,
                returntype,
                parametertypes,
                System.Runtime.InteropServices.CallingConvention.Winapi,
                System.Runtime.InteropServices.CharSet.Ansi);

            // The global P/Invoke method can be found by GetMethod only after
            // CreateGlobalFunctions runs.
            dynamicModule.CreateGlobalFunctions();

            MethodInfo dynamicMethod = dynamicModule.GetMethod(functionName);
            return dynamicMethod.Invoke(null, parameters);
        }
    }
}

namespace CommonUIManaged.Utility
{
    public class MSShellObject
    {
        [DllImport("shell32", EntryPoint = "ShellExecute")]
        protected static extern int ShellExecute(IntPtr hWnd, string lpOperation,
           string lpFile, string lpParameters, string
           lpDirectory, int nShowCmd);

        /// <summary>
        /// Creates a shell link that points at strUrl and saves it on the desktop, adding .lnk when
        /// the title lacks it: a title of Docs becomes Docs.lnk. It returns silently if the link
        /// object does not expose IShellLinkW.
        /// </summary>
        public static void CreateInternetShortCut(string strTitle,string strUrl)
        {
            CShellLink pLink = new CShellLink();
            IShellLinkW iLink = pLink as IShellLinkW;
            if (iLink == null)
            {
                return ;
            }

            IPersistFile iPflink = iLink as IPersistFile;
            iLink.SetPath(strUrl);
            string strLnkFile;
            if(strTitle.EndsWith(".lnk"))
            {
                strLnkFile=System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)+"\\"+strTitle;
            }
            else
            {
                strLnkFile=System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)+"\\"+strTitle+".lnk";
            }
            iPflink.Save(strLnkFile, true);
            return ;
        }

        public static void ShellOpenFile(string strUrl)
        {
            // An empty path is skipped. The file opens shown normally (show command 1) with no
            // owner window.
            if (strUrl != "")
            {
                IntPtr hWnd = (IntPtr)0;
                ShellExecute(hWnd, "open", strUrl, "", "", 1);
            }
        }
   }
}

namespace CommonUIManaged.Utility
{
	/// <summary>
	/// Wraps the shell folder picker. The owner window and flags are fixed at construction, and
	/// ShowDialog stores the chosen folder's display name and file-system path.
	/// </summary>
	public sealed class SOLDANEXBrowserFolder
	{
		// STRUCTURES
		struct BROWSEINFO
		{
			/// <summary>
			/// Field order and types follow the shell's BROWSEINFO layout. The strings are
			/// marshalled as ANSI.
			/// </summary>
			public IntPtr      hwndOwner;
			public IntPtr      pidlRoot;
			[MarshalAs(UnmanagedType.LPStr)]  public string      pszDisplayName;
			[MarshalAs(UnmanagedType.LPStr)]  public string      lpszTitle;
			public UInt32      ulFlags;
			public IntPtr   lpfn;
			public int         lParam;
			public int         iImage;
		};
		enum BrowseInfoFlag
		{
			BIF_RETURNONLYFSDIRS   =0x00001,  // For finding a folder to start document searching
			BIF_DONTGOBELOWDOMAIN	=0x00002,  // For starting the Find Computer
			BIF_STATUSTEXT	      =0x00004,
			BIF_RETURNFSANCESTORS  =0x00008,
			BIF_EDITBOX		      =0x00010,
			BIF_VALIDATE		      =0x00020,
			BIF_NEWDIALOGSTYLE	   =0x00040,
			BIF_USENEWUI		      =(BIF_NEWDIALOGSTYLE | BIF_EDITBOX),
			BIF_BROWSEINCLUDEURLS  =0x00080,
			BIF_UAHINT		      =0x00100,
			BIF_NONEWFOLDERBUTTON =0x00200,
			BIF_NOTRANSLATETARGETS=0x00400,
			BIF_BROWSEFORCOMPUTER =0x01000, // Browsing for Computers
			BIF_BROWSEFORPRINTER  =0x02000, // Browsing for Printers
			BIF_BROWSEINCLUDEFILES=0x04000, // Browsing for Everything
			BIF_SHAREABLE		   =0x08000  // sharable resources displayed (remote shares, requires BIF_USENEWUI)
		};

		// Import
		[DllImport("user32.dll")]
		private static extern IntPtr GetActiveWindow();
		[DllImport("shell32.dll")]
		private static extern IntPtr SHBrowseForFolder(ref BROWSEINFO lbpi);
		[DllImport("shell32.dll")]
		private static extern int SHParseDisplayName([MarshalAs(UnmanagedType.LPWStr)]string pszName, IntPtr pbc, out IntPtr ppidl, uint sfgaoIn, out uint psfgaoOut);
		[DllImport("shell32.dll")]
		private static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

		// Construction / Destruction
		public SOLDANEXBrowserFolder(IWin32Window hwndParent)
		{
			// With no owner given, the active window becomes the dialog's owner.
			if (hwndParent == null)
				_hwndParent = GetActiveWindow();
			else
				_hwndParent = hwndParent.Handle;

			Title			= "";
			_strFullname	= "";
			_strDisplay		= "";
			// Flags limit the dialog to file-system folders, keep it from browsing below the
			// domain, turn on input validation and hide the new-folder button.
			_flags			= BrowseInfoFlag.BIF_RETURNONLYFSDIRS|BrowseInfoFlag.BIF_DONTGOBELOWDOMAIN|BrowseInfoFlag.BIF_VALIDATE|BrowseInfoFlag.BIF_NONEWFOLDERBUTTON;
		} // ctor

		// Operaciones
		public DialogResult ShowFolderBrowser(IWin32Window hwndParent)
		{
			return ShowDialog();
		} // ShowFolderBrowser

		// hWndOwner represents the owner window for the dialog box that this function creates. This parameter can be NULL.
		// pidlRoot represents the location of the root folder (the folder at which the directory tree begins) relative to the desktop folder.
		// pszDisplayName points to a buffer to receive the display name of the folder selected by the user. 
		// 					The buffer is assumed to be MAX_PATH characters in size, where MAX_PATH is defined in the Shlobj.h header file. 
		//						  This parameter can be NULL.
		// lpszTitle points to a null-terminated string that is displayed above the tree view control in the dialog box. 
		//		  This string can be used to specify instructions to the user.
		// ulFlags specifies the types of folders that will be displayed in the dialog box. This parameter can include the following values. 
		// lpfn specifies the address of an application-defined function that the dialog box calls when an event occurs. 
		//		For more information, see the following Remarks section and the BrowseCallbackProc function. 
		//		This parameter can be NULL. 
		// lParam specifies an application-defined value that the dialog box passes to the callback function, if one is specified. 
		// iImage receives the image associated with the selected folder. The image is specified as an index to the system image list. 
		public DialogResult ShowDialog()
		{
			// Clears the previous results first, so a cancelled dialog leaves both paths empty.
			// The root is the item list that SHParseDisplayName returns for the empty path.
			_strDisplay = "";
			_strFullname = "";
			IntPtr		pidlRoot,pidlBrowse;
			uint	sfgao = 0;
			uint	psfgoOut = 0;
			string	sPath	 = "";
			
			SHParseDisplayName(sPath, IntPtr.Zero, out pidlRoot, sfgao, out psfgoOut);

			// Fill information
			BROWSEINFO bi;
			bi.hwndOwner		= _hwndParent;
			bi.pidlRoot			= pidlRoot;
			bi.lpszTitle		= _strTitle;
			// The display-name field is given 255 spaces of room for the selected name.
			bi.pszDisplayName	= new string(' ', 255);
			bi.ulFlags			= (UInt32)_flags;
			bi.lParam			= 0;
			bi.iImage			= 0;		
			bi.lpfn				= IntPtr.Zero;

			pidlBrowse = SHBrowseForFolder(ref bi);
			// On cancel only the root item list exists, so only it is freed.
			if(pidlBrowse == IntPtr.Zero)
			{
				Marshal.FreeCoTaskMem(pidlRoot);
				return DialogResult.Cancel;
			}
			
			_strDisplay = bi.pszDisplayName.ToString();
			
			// The full path is read into a 256-character buffer. Both item lists are then freed
			// with the COM task allocator.
			StringBuilder sPathFile = new StringBuilder(256);
			SHGetPathFromIDList(pidlBrowse,sPathFile);
			_strFullname = sPathFile.ToString();
			Marshal.FreeCoTaskMem(pidlRoot);
			Marshal.FreeCoTaskMem(pidlBrowse);

			return DialogResult.OK;
		} // ShowDialog

		// Properties
		public string Title
		{
			// Write-only. It is read only when ShowDialog fills the dialog structure.
			set	{ _strTitle = value; }
		} // Title
		public string FullPath
		{
			get { return _strFullname; }
		}
		public string DisplayName
		{
			get { return _strDisplay; }
		}
		/// <summary>
		/// Same value as FullPath.
		/// </summary>
		public string DirectoryPath
		{
			get { return FullPath; }
		}
		// Atributos
		private IntPtr				_hwndParent;
		private string				_strTitle;
		private string 				_strDisplay;
		private string				_strFullname;
		private BrowseInfoFlag		_flags;
	} // class SOLDANEXBrowserFolder
}
