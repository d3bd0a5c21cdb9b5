// Stands in for Managed DirectX 1.1 (Microsoft.DirectX.Direct3D.Device): a GDI+ back buffer shown in the window.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	/// <summary>
	/// Draws textured quads and text into a back buffer the size of the window's client area,
	/// clipped to the viewport, and copies it to the window on Present. The device is never lost
	/// by itself: DeviceLost and DeviceReset are raised by Reset only.
	/// </summary>
	public class Device
	{
		private Control m_window;
		private System.Drawing.Bitmap m_backBuffer;
		internal Graphics m_graphics;
		private Viewport m_viewport;
		private BaseTexture m_texture;
		private VertexBuffer m_stream;
		private VertexFormats m_vertexFormat;
		private RenderStates m_renderState = new RenderStates();
		private SamplerStateManagerCollection m_samplerState = new SamplerStateManagerCollection();
		private TextureStateManagerCollection m_textureState = new TextureStateManagerCollection();
		private bool m_bDisposed = false;

		public event EventHandler DeviceLost;
		public event EventHandler DeviceReset;
		public event EventHandler Disposing;
		/// <summary>
		/// Not raised: the back buffer follows the window's size without a reset.
		/// </summary>
		public event CancelEventHandler DeviceResizing;

		public Device(int adapter, DeviceType deviceType, Control window, CreateFlags flags, params PresentParameters[] presentParameters)
		{
			m_window = window;
			CreateBackBuffer();
		}

		public bool Disposed
		{
			get { return m_bDisposed; }
		}

		public Viewport Viewport
		{
			get { return m_viewport; }
			set
			{
				m_viewport = value;
				m_graphics.SetClip(new Rectangle(value.X, value.Y, value.Width, value.Height));
			}
		}

		public RenderStates RenderState
		{
			get { return m_renderState; }
		}

		public SamplerStateManagerCollection SamplerState
		{
			get { return m_samplerState; }
		}

		public TextureStateManagerCollection TextureState
		{
			get { return m_textureState; }
		}

		public VertexFormats VertexFormat
		{
			get { return m_vertexFormat; }
			set { m_vertexFormat = value; }
		}

		public bool CheckCooperativeLevel()
		{
			return true;
		}

		public void TestCooperativeLevel()
		{
		}

		/// <summary>
		/// Makes a new back buffer of the window's client size, with a viewport over all of it.
		/// </summary>
		public void Reset(params PresentParameters[] presentParameters)
		{
			if (DeviceLost != null)
				DeviceLost(this, EventArgs.Empty);
			CreateBackBuffer();
			if (DeviceReset != null)
				DeviceReset(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			if (m_bDisposed)
				return;
			if (Disposing != null)
				Disposing(this, EventArgs.Empty);
			m_bDisposed = true;
			m_graphics.Dispose();
			m_backBuffer.Dispose();
		}

		public Surface CreateRenderTarget(int width, int height, Format format, MultiSampleType multiSample, int multiSampleQuality, bool lockable)
		{
			return new Surface(new System.Drawing.Bitmap(width, height, Resource.ToPixelFormat(format)), true);
		}

		public void BeginScene()
		{
			FollowWindowSize();
		}

		public void EndScene()
		{
		}

		/// <summary>
		/// Fills the viewport with the colour.
		/// </summary>
		public void Clear(ClearFlags flags, int color, float zdepth, int stencil)
		{
			FollowWindowSize();
			m_graphics.CompositingMode = CompositingMode.SourceCopy;
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(color)))
			{
				m_graphics.FillRectangle(brush, 0, 0, m_backBuffer.Width, m_backBuffer.Height);
			}
			m_graphics.CompositingMode = CompositingMode.SourceOver;
		}

		public void SetTexture(int stage, BaseTexture texture)
		{
			m_texture = texture;
		}

		public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
		{
			m_stream = streamData;
		}

		/// <summary>
		/// Draws a quad (two triangles over four transformed vertices) with the texture. The
		/// vertices are pixel centres and Tu/Tv the matching points of the texture, so the corners
		/// nearest to and farthest from the origin give the mapping; the quad is widened by half a
		/// pixel on each side to cover its edge pixels. The alpha of the colour is the opacity.
		/// </summary>
		public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
		{
			Texture texture = m_texture as Texture;
			CustomVertex.TransformedColoredTextured[] verts = m_stream == null ? null : m_stream.m_data as CustomVertex.TransformedColoredTextured[];
			if (texture == null || texture.Disposed || verts == null || primitiveCount != 2 || startVertex + 4 > verts.Length)
				return;

			int first = startVertex;
			int last = startVertex;
			for (int i = startVertex; i < startVertex + 4; i++)
			{
				if (verts[i].X + verts[i].Y < verts[first].X + verts[first].Y)
					first = i;
				if (verts[i].X + verts[i].Y > verts[last].X + verts[last].Y)
					last = i;
			}
			CustomVertex.TransformedColoredTextured a = verts[first];
			CustomVertex.TransformedColoredTextured b = verts[last];
			int alpha = (a.Color >> 24) & 0xFF;
			if (b.X <= a.X || b.Y <= a.Y || alpha == 0)
				return;

			float width = texture.m_bitmap.Width;
			float height = texture.m_bitmap.Height;
			float halfU = (b.Tu - a.Tu) * width / (b.X - a.X) / 2;
			float halfV = (b.Tv - a.Tv) * height / (b.Y - a.Y) / 2;
			RectangleF source = new RectangleF(a.Tu * width - halfU, a.Tv * height - halfV,
				(b.Tu - a.Tu) * width + 2 * halfU, (b.Tv - a.Tv) * height + 2 * halfV);
			PointF[] dest = new PointF[] { new PointF(a.X, a.Y), new PointF(b.X + 1, a.Y), new PointF(a.X, b.Y + 1) };

			using (ImageAttributes attributes = new ImageAttributes())
			{
				attributes.SetWrapMode(WrapMode.TileFlipXY);
				if (alpha < 255)
				{
					ColorMatrix matrix = new ColorMatrix();
					matrix.Matrix33 = alpha / 255f;
					attributes.SetColorMatrix(matrix);
				}
				m_graphics.DrawImage(texture.m_bitmap, dest, source, GraphicsUnit.Pixel, attributes);
			}
		}

		public void Present()
		{
			Rectangle all = new Rectangle(Point.Empty, m_backBuffer.Size);
			Present(all, all, null);
		}

		/// <summary>
		/// Copies the source part of the back buffer to the destination part of the window
		/// (the device's window when none is given); a window that no longer exists gets nothing.
		/// </summary>
		public void Present(Rectangle sourceRectangle, Rectangle destRectangle, Control overrideWindow)
		{
			Control window = overrideWindow != null ? overrideWindow : m_window;
			if (window.IsDisposed || !window.IsHandleCreated)
				return;
			using (Graphics g = window.CreateGraphics())
			{
				g.DrawImage(m_backBuffer, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
			}
		}

		private void CreateBackBuffer()
		{
			Size size = m_window.ClientSize;
			if (m_graphics != null)
			{
				m_graphics.Dispose();
				m_backBuffer.Dispose();
			}
			m_backBuffer = new System.Drawing.Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), PixelFormat.Format32bppRgb);
			m_graphics = Graphics.FromImage(m_backBuffer);
			m_graphics.InterpolationMode = InterpolationMode.Bilinear;
			m_graphics.PixelOffsetMode = PixelOffsetMode.Half;
			Viewport port = new Viewport();
			port.Width = m_backBuffer.Width;
			port.Height = m_backBuffer.Height;
			Viewport = port;
		}

		/// <summary>
		/// A new client size gets a new back buffer; a minimised window keeps the last one.
		/// </summary>
		private void FollowWindowSize()
		{
			Size size = m_window.ClientSize;
			if (size.Width > 0 && size.Height > 0 && size != m_backBuffer.Size)
				CreateBackBuffer();
		}
	}
}
